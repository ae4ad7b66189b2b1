// Stands in for AppKit: NSStoryboard, a loader for the plain Interface Builder subset the
// program's Main.storyboard is written in (scenes of window and view controllers, their view
// trees, outlets, actions and sheet segues).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Foundation;

namespace AppKit
{
	public class NSStoryboard : NSObject
	{
		internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		readonly XDocument document;

		NSStoryboard(XDocument document) => this.document = document;

		/// <summary>
		/// The bundle argument is ignored and the XML storyboard source is read from the
		/// application's base directory, whereas AppKit loads the compiled storyboard from the
		/// given bundle, or from the main bundle when the argument is null.
		/// </summary>
		public static NSStoryboard FromName(string name, NSBundle storyboardBundleOrNil)
		{
			return new NSStoryboard(XDocument.Load(Path.Combine(AppContext.BaseDirectory, name + ".storyboard")));
		}

		public NSObject InstantiateInitialController()
		{
			XElement element = Scene((string)document.Root.Attribute("initialViewController"));
			if (element.Name.LocalName != "windowController")
			{
				return Instantiate(element);
			}
			XElement windowElement = element.Element("window");
			var controller = new NSWindowController
			{
				Window = new NSWindow { Title = (string)windowElement?.Attribute("title") ?? "" }
			};
			string content = element.Descendants("segue")
				.FirstOrDefault(s => (string)s.Attribute("kind") == "relationship")
				?.Attribute("destination")?.Value;
			controller.ContentViewController = content == null ? null : Instantiate(Scene(content));
			controller.Window.ContentViewController = controller.ContentViewController;
			return controller;
		}

		/// <summary>
		/// This stub searches only viewController elements, so a window controller with a matching
		/// storyboardIdentifier is not found and an ArgumentException is thrown, unlike AppKit,
		/// which can instantiate either kind of controller by identifier.
		/// </summary>
		public NSObject InstantiateControllerWithIdentifier(string identifier)
		{
			return Instantiate(document.Descendants("viewController").FirstOrDefault(e => (string)e.Attribute("storyboardIdentifier") == identifier)
				?? throw new ArgumentException("no controller with identifier " + identifier));
		}

		XElement Scene(string id)
		{
			return document.Descendants().FirstOrDefault(e => e.Name.LocalName.EndsWith("Controller") && (string)e.Attribute("id") == id)
				?? throw new ArgumentException("no scene controller with id " + id);
		}

		// Builds a new controller for a viewController element: views, outlets, actions, segues.
		NSViewController Instantiate(XElement element)
		{
			NSViewController controller = CreateController((string)element.Attribute("customClass"));
			controller.StoryboardId = (string)element.Attribute("id");
			Walk(element, controller, controller);
			foreach (XElement outlet in element.Elements("connections").Elements("outlet"))
			{
				if (controller.elements.TryGetValue((string)outlet.Attribute("destination") ?? "", out NSObject value))
				{
					controller.GetType().GetProperty((string)outlet.Attribute("property"), AnyInstance)?.SetValue(controller, value);
				}
			}
			controller.AwakeFromNib();
			return controller;
		}

		void Walk(XElement parent, NSObject owner, NSViewController controller)
		{
			foreach (XElement child in parent.Elements())
			{
				string tag = child.Name.LocalName;
				string id = (string)child.Attribute("id");
				string title = (string)child.Attribute("title");
				if (tag == "connections")
				{
					Connect(child, owner, controller);
				}
				else if (tag == "menuItem")
				{
					(owner as NSPopUpButton)?.AddItem(title);
				}
				else if (tag == "tableColumn")
				{
					var column = new NSTableColumn { Title = title ?? "", StoryboardId = id };
					Register(controller, column);
					(owner as NSTableView)?.columns.Add(column);
				}
				else if (tag == "tabViewItem")
				{
					var item = new NSTabViewItem { Label = (string)child.Attribute("label") ?? "", StoryboardId = id };
					Register(controller, item);
					(owner as NSTabView)?.AddItem(item);
					Walk(child, item, controller);
				}
				else if (CreateView(child) is NSView view)
				{
					Register(controller, view);
					if ((string)child.Attribute("key") == "view" && owner is NSTabViewItem item)
					{
						item.View = view;
					}
					else if (owner is NSViewController)
					{
						controller.View = view;
					}
					else
					{
						(owner as NSView)?.AddSubview(view);
					}
					Walk(child, view, controller);
				}
				else
				{
					Walk(child, owner, controller);
				}
			}
		}

		void Connect(XElement connections, NSObject owner, NSViewController controller)
		{
			foreach (XElement connection in connections.Elements())
			{
				string kind = connection.Name.LocalName;
				if (kind == "action" && owner is NSControl control)
				{
					control.ActionSelector = (string)connection.Attribute("selector");
					control.ActionTarget = controller;
				}
				else if (kind == "segue" && (string)connection.Attribute("kind") == "sheet" && owner is NSControl source)
				{
					string destination = (string)connection.Attribute("destination");
					source.Segue = () => controller.PresentViewControllerAsSheet(Instantiate(Scene(destination)));
				}
			}
		}

		static void Register(NSViewController controller, NSObject obj) => controller.elements[obj.StoryboardId ?? ""] = obj;

		static NSView CreateView(XElement element)
		{
			string title = (string)element.Attribute("title") ?? "";
			NSView view;
			switch (element.Name.LocalName)
			{
				case "view": view = new NSView(); break;
				case "button": view = new NSButton { Title = title }; break;
				case "popUpButton": view = new NSPopUpButton(); break;
				case "textField": view = new NSTextField { StringValue = title }; break;
				case "tableView": view = new NSTableView(); break;
				case "outlineView": view = new NSOutlineView(); break;
				case "tabView": view = new NSTabView(); break;
				case "scrollView": view = new NSScrollView(); break;
				case "textView": view = new NSTextView(); break;
				case "progressIndicator": view = new NSProgressIndicator(); break;
				case "box": view = new NSBox { Title = title }; break;
				case "splitView": view = new NSSplitView(); break;
				case "datePicker": view = new NSDatePicker(); break;
				default: return null;
			}
			view.StoryboardId = (string)element.Attribute("id");
			view.Hidden = (string)element.Attribute("hidden") == "YES";
			if (view is NSControl control)
			{
				control.Enabled = (string)element.Attribute("enabled") != "NO";
			}
			if (view is NSButton button)
			{
				button.SetButtonType((string)element.Attribute("type") == "check" ? NSButtonType.Switch : NSButtonType.MomentaryLight);
				button.State = (string)element.Attribute("state") == "on" ? NSCellStateValue.On : NSCellStateValue.Off;
			}
			return view;
		}

		static NSViewController CreateController(string customClass)
		{
			if (customClass == null)
			{
				return new NSViewController();
			}
			Type type = FindClass(customClass);
			if (type == null)
			{
				foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
				{
					try
					{
						Assembly.LoadFrom(dll);
					}
					catch (Exception)
					{
					}
				}
				type = FindClass(customClass) ?? throw new TypeLoadException("no class registered as " + customClass);
			}
			return (NSViewController)Activator.CreateInstance(type, AnyInstance, null, new object[] { IntPtr.Zero }, null);
		}

		static Type FindClass(string name)
		{
			IEnumerable<Type> types = AppDomain.CurrentDomain.GetAssemblies().SelectMany(LoadableTypes)
				.Where(t => typeof(NSViewController).IsAssignableFrom(t));
			return types.FirstOrDefault(t => t.GetCustomAttribute<RegisterAttribute>(false)?.Name == name);
		}

		static IEnumerable<Type> LoadableTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException ex)
			{
				return ex.Types.Where(t => t != null);
			}
		}
	}
}
