// Stands in for AppKit: NSApplication and its window stack, and the text-mode host that replaces
// the Cocoa run loop and the screen (commands read from standard input, windows printed as text).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Foundation;

namespace AppKit
{
	public class NSApplication : NSResponder
	{
		// The open windows, front (key) window last.
		static readonly List<NSWindow> windows = new List<NSWindow>();

		public static NSApplication SharedApplication { get; } = new NSApplication();

		/// <summary>
		/// The window brought to front most recently counts as key, where AppKit gives the window
		/// that takes keyboard input.
		/// </summary>
		public NSWindow KeyWindow => windows.LastOrDefault();

		/// <summary>
		/// Empty in this stub; in Xamarin.Mac, Init sets up the runtime and must come before any
		/// AppKit use.
		/// </summary>
		public static void Init()
		{
		}

		/// <summary>
		/// Unlike AppKit, which runs the Cocoa event loop, this shows the "Main" storyboard's
		/// initial window controller, runs queued blocks once, then hands over to the text host
		/// until "quit" or the end of input.
		/// </summary>
		public static void Main(string[] args)
		{
			var controller = (NSWindowController)NSStoryboard.FromName("Main", null).InstantiateInitialController();
			controller.ShowWindow(null);
			MainQueue.RunPending();
			Host.Run(controller.Window);
		}

		internal static void BringToFront(NSWindow window)
		{
			if (window != null)
			{
				windows.Remove(window);
				windows.Add(window);
			}
		}

		internal static void Close(NSWindow window) => windows.Remove(window);
	}

	internal static class HostOutput
	{
		internal static void Print(string line)
		{
			Console.Out.WriteLine(line);
			Console.Out.Flush();
		}

		internal static string OneLine(Exception ex) => ex.GetType().Name + ": " + Escape(ex.Message);

		internal static string Escape(string text) => (text ?? "").Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");
	}

	// The input lines: fed by the host's reader thread while the host runs, else Console.In.
	internal static class HostInput
	{
		internal static BlockingCollection<string> lines;

		internal static string ReadLine()
		{
			if (lines == null)
			{
				return Console.In.ReadLine();
			}
			return lines.TryTake(out string line, Timeout.Infinite) ? line : null;
		}
	}

	internal static class Host
	{
		internal static void Run(NSWindow mainWindow)
		{
			HostInput.lines = new BlockingCollection<string>();
			var reader = new Thread(() =>
			{
				string input;
				while ((input = Console.In.ReadLine()) != null)
				{
					HostInput.lines.Add(input);
				}
				HostInput.lines.CompleteAdding();
			});
			reader.IsBackground = true;
			reader.Start();
			Show(NSApplication.SharedApplication.KeyWindow);
			while (!HostInput.lines.IsCompleted)
			{
				if (!HostInput.lines.TryTake(out string line, 20))
				{
					MainQueue.RunPending();
					continue;
				}
				string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length > 0 && parts[0] == "quit")
				{
					break;
				}
				try
				{
					if (parts.Length > 0)
					{
						Execute(parts[0], parts.Length > 1 ? parts[1].Trim() : "");
					}
				}
				catch (Exception ex)
				{
					HostOutput.Print("error: " + HostOutput.OneLine(ex));
				}
				MainQueue.RunPending();
			}
			// Pressing the close button: the program ends itself in ViewWillDisappear.
			mainWindow.StandardWindowButton(NSWindowButton.CloseButton).State = NSCellStateValue.On;
			mainWindow.ContentViewController?.ViewWillDisappear();
			NSApplication.Close(mainWindow);
		}

		static void Execute(string command, string rest)
		{
			NSWindow window = NSApplication.SharedApplication.KeyWindow;
			NSViewController controller = window?.ContentViewController;
			if (command == "show")
			{
				Show(window);
				return;
			}
			if (command == "set")
			{
				Set(controller, rest);
				return;
			}
			if (command != "click" && command != "check" && command != "expand")
			{
				HostOutput.Print("unknown command: " + command);
				return;
			}
			// NAME [ROW]: a trailing integer is the row when the name before it exists.
			string name = rest;
			nint? row = null;
			int space = rest.LastIndexOf(' ');
			if (space > 0 && int.TryParse(rest.Substring(space + 1), out int number))
			{
				name = rest.Substring(0, space).Trim();
				row = number;
			}
			NSObject target = Find(controller, name);
			if (target == null && row.HasValue && Find(controller, rest) is NSObject whole)
			{
				(target, name, row) = (whole, rest, null);
			}
			if (target == null)
			{
				HostOutput.Print("unknown name: " + name);
			}
			else if (command != "click" && target is NSTableView rows && row.HasValue && (row < 0 || row >= rows.RowCount()))
			{
				HostOutput.Print("no row: " + name + " " + row);
			}
			else if (command == "expand" && target is NSOutlineView outline && row.HasValue)
			{
				NSObject item = outline.ItemAtRow(row.Value);
				if (outline.IsItemExpanded(item))
				{
					outline.CollapseItem(item);
				}
				else
				{
					outline.ExpandItem(item, false);
				}
			}
			else if (command == "click" && target is NSTableView table && row.HasValue)
			{
				table.ClickRow(row.Value);
			}
			else if (command == "check" && target is NSTableView rowTable && row.HasValue)
			{
				if (rowTable.CellView(rowTable.columns.FirstOrDefault(), row.Value) is NSButton checkbox)
				{
					checkbox.PerformClick(checkbox);
				}
				else
				{
					HostOutput.Print("no checkbox: " + name + " " + row);
				}
			}
			else if (command != "expand" && target is NSButton button && !row.HasValue)
			{
				if (button.Enabled)
				{
					button.PerformClick(button);
				}
				else
				{
					HostOutput.Print("disabled: " + name);
				}
			}
			else if (command == "click" && target is NSTabViewItem tab && tab.tabView != null)
			{
				tab.tabView.Select(tab);
			}
			else
			{
				HostOutput.Print("cannot " + command + ": " + rest);
			}
		}

		// set NAME VALUE: the longest leading words that name something; the rest is the value.
		static void Set(NSViewController controller, string rest)
		{
			string[] words = rest.Split(' ');
			int n = words.Length;
			while (n > 0 && Find(controller, string.Join(" ", words.Take(n))) == null)
			{
				n--;
			}
			NSObject target = n > 0 ? Find(controller, string.Join(" ", words.Take(n))) : null;
			string value = string.Join(" ", words.Skip(n)).Trim();
			if (target is NSPopUpButton popUp)
			{
				string title = popUp.items.FirstOrDefault(i => string.Equals(i, value, StringComparison.OrdinalIgnoreCase));
				if (title == null)
				{
					HostOutput.Print("unknown item: " + value);
				}
				popUp.SelectItem(title ?? popUp.TitleOfSelectedItem);
			}
			else if (target is NSDatePicker picker)
			{
				picker.DateValue = (NSDate)DateTime.Parse(value, CultureInfo.InvariantCulture);
			}
			else if (target is NSTextField field)
			{
				field.StringValue = value;
			}
			else
			{
				HostOutput.Print(target == null ? "unknown name: " + words[0] : "cannot set: " + string.Join(" ", words.Take(n)));
			}
		}

		// A name is an element id, an outlet property, or a button's title or tab's label.
		static NSObject Find(NSViewController controller, string name)
		{
			if (controller == null || name.Length == 0)
			{
				return null;
			}
			if (controller.elements.TryGetValue(name, out NSObject element))
			{
				return element;
			}
			if (controller.GetType().GetProperty(name, NSStoryboard.AnyInstance)?.GetValue(controller) is NSObject value)
			{
				return value;
			}
			return controller.elements.Values.FirstOrDefault(o => string.Equals(o is NSTabViewItem i ? i.Label : o is NSButton b && !(o is NSPopUpButton) ? b.Title : null, name, StringComparison.OrdinalIgnoreCase));
		}

		internal static void Show(NSWindow window)
		{
			HostOutput.Print("== " + window?.Title + " ==");
			ShowView(window?.ContentViewController?.View);
		}

		// Prints a visible view and its visible descendants (of a tab view: the selected item's).
		static void ShowView(NSView view)
		{
			if (view == null || view.Hidden)
			{
				return;
			}
			string id = view.StoryboardId + ": ";
			switch (view)
			{
				case NSTabView tabView:
					HostOutput.Print("tab " + id + tabView.Selected?.Label);
					ShowView(tabView.Selected?.View);
					break;
				case NSPopUpButton popUp:
					HostOutput.Print(id + popUp.TitleOfSelectedItem);
					break;
				case NSButton button:
					HostOutput.Print("button \"" + button.Title + "\" " + (button.Enabled ? "enabled" : "disabled") + (button.IsCheckbox ? " " + Mark(button) : ""));
					break;
				case NSDatePicker picker:
					HostOutput.Print(id + ((DateTime)picker.DateValue).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
					break;
				case NSTableView table:
					HostOutput.Print("table " + id + string.Join(" | ", table.columns.Select(c => c.Title)));
					for (nint row = 0, count = table.RowCount(); row < count; row++)
					{
						string indent = table is NSOutlineView outline ? new string(' ', 2 * (int)outline.LevelForRow(row)) : "";
						HostOutput.Print("  " + row + ": " + indent + string.Join(" | ", table.columns.Select(c => Cell(table.CellView(c, row)))));
					}
					break;
				case NSTextField field:
					HostOutput.Print(id + HostOutput.Escape(field.StringValue));
					break;
				case NSTextView textView:
					HostOutput.Print(id + HostOutput.Escape(textView.TextStorage.MutableString.ToString()));
					break;
			}
			foreach (NSView child in view.subviews.ToList())
			{
				ShowView(child);
			}
		}

		static string Cell(NSView view)
		{
			if (view is NSButton button)
			{
				return (button.IsCheckbox ? Mark(button) + " " : "") + button.Title;
			}
			return view is NSControl control ? HostOutput.Escape(control.StringValue) : "";
		}

		static string Mark(NSButton button) => button.State == NSCellStateValue.On ? "[x]" : "[ ]";
	}
}
