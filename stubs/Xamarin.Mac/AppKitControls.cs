// Stands in for AppKit: the responder and view tree and the plain controls (buttons, text
// fields, text views, boxes, split and scroll views, progress indicators, tab views, pop-ups,
// date pickers) with their enums, and NSImage.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Foundation;

namespace AppKit
{
	public enum NSButtonType
	{
		MomentaryLight = 0,
		Switch = 3
	}

	public enum NSCellStateValue
	{
		Mixed = -1,
		Off = 0,
		On = 1
	}

	public enum NSImageName
	{
		Caution,
		StatusAvailable
	}

	public class NSImage : NSObject
	{
		internal NSImageName name;

		/// <summary>
		/// Only the name is kept; this stub loads no image, where AppKit returns the named system
		/// image.
		/// </summary>
		public static NSImage ImageNamed(NSImageName name) => new NSImage { name = name };
	}

	public class NSResponder : NSObject
	{
		public NSResponder()
		{
		}

		protected NSResponder(IntPtr handle) : base(handle)
		{
		}
	}

	public class NSView : NSResponder
	{
		internal readonly List<NSView> subviews = new List<NSView>();
		// The enclosing view (for a tab item's view: its tab view); the root view holds the window.
		internal NSView superview;
		internal NSWindow window;

		public bool Hidden { get; set; }

		public string ToolTip { get; set; }

		public NSWindow Window => superview != null ? superview.Window : window;

		public NSView[] Subviews => subviews.ToArray();

		internal void AddSubview(NSView view)
		{
			view.superview = this;
			subviews.Add(view);
		}
	}

	public class NSControl : NSView
	{
		string stringValue = "";
		// The action wired in the storyboard, or the sheet segue to perform instead.
		internal string ActionSelector;
		internal NSObject ActionTarget;
		internal Action Segue;

		public bool Enabled { get; set; } = true;

		public string StringValue
		{
			get => stringValue;
			set => stringValue = value ?? "";
		}

		public double DoubleValue
		{
			get => double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;
			set => StringValue = value.ToString(CultureInfo.InvariantCulture);
		}

		public event EventHandler Activated;

		internal void RaiseActivated() => Activated?.Invoke(this, EventArgs.Empty);

		// Invokes on the target the method carrying [Action(selector)] (private ones too), passing
		// this control as sender.
		internal bool SendAction(string selector, NSObject target)
		{
			// A null target makes this return false, where AppKit's action sending would search
			// the responder chain instead.
			if (selector == null || target == null)
			{
				return false;
			}
			MethodInfo[] methods = target.GetType().GetMethods(NSStoryboard.AnyInstance);
			MethodInfo method = methods.FirstOrDefault(m => m.GetCustomAttribute<ActionAttribute>()?.Selector == selector);
			method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, new object[] { this }, null);
			return method != null;
		}
	}

	public class NSButton : NSControl
	{
		internal NSButtonType buttonType;

		public string Title { get; set; } = "";

		public NSCellStateValue State { get; set; }

		internal bool IsCheckbox => buttonType == NSButtonType.Switch;

		public void SetButtonType(NSButtonType aType) => buttonType = aType;

		public void PerformClick(NSObject sender)
		{
			if (IsCheckbox)
			{
				State = State == NSCellStateValue.On ? NSCellStateValue.Off : NSCellStateValue.On;
			}
			RaiseActivated();
			if (ActionSelector != null)
			{
				SendAction(ActionSelector, ActionTarget);
			}
			else
			{
				Segue?.Invoke();
			}
		}
	}

	public class NSTextField : NSControl
	{
	}

	public class NSTextStorage : NSObject
	{
		public NSMutableString MutableString { get; } = new NSMutableString();
	}

	public class NSTextView : NSView
	{
		public NSTextStorage TextStorage { get; } = new NSTextStorage();
	}

	public class NSScrollView : NSView
	{
	}

	public class NSBox : NSView
	{
		public string Title { get; set; } = "";
	}

	public class NSSplitView : NSView
	{
	}

	public class NSProgressIndicator : NSView
	{
		public double DoubleValue { get; set; }

		/// <summary>
		/// Empty in this stub, as is StopAnimation; AppKit starts and stops the indicator's
		/// animation.
		/// </summary>
		public void StartAnimation(NSObject sender)
		{
		}

		public void StopAnimation(NSObject sender)
		{
		}
	}

	public class NSTabViewItem : NSObject
	{
		NSView view;
		internal NSTabView tabView;

		public string Label { get; set; } = "";

		public NSView View
		{
			get { return view; }
			set
			{
				view = value;
				if (view != null)
				{
					view.superview = tabView;
				}
			}
		}
	}

	public class NSTabView : NSView
	{
		internal readonly List<NSTabViewItem> items = new List<NSTabViewItem>();

		public NSTabViewItem Selected { get; private set; }

		public NSTabViewItem Item(nint index) => items[(int)index];

		/// <summary>
		/// Only records the selection; unlike AppKit, no delegate is told and no view is swapped
		/// in.
		/// </summary>
		public void Select(NSTabViewItem tab) => Selected = tab;

		internal void AddItem(NSTabViewItem item)
		{
			item.tabView = this;
			if (item.View != null)
			{
				item.View.superview = this;
			}
			items.Add(item);
			Selected ??= item;
		}
	}

	public class NSPopUpButton : NSButton
	{
		internal readonly List<string> items = new List<string>();
		int selectedIndex = -1;

		public nint IndexOfSelectedItem => selectedIndex;

		public string TitleOfSelectedItem => selectedIndex >= 0 ? items[selectedIndex] : null;

		public void SelectItem(string title) => selectedIndex = items.IndexOf(title);

		public void SelectItem(nint index) => selectedIndex = index >= 0 && index < items.Count ? (int)index : -1;

		internal void AddItem(string title)
		{
			items.Add(title ?? "");
			selectedIndex = Math.Max(selectedIndex, 0);
		}
	}

	public class NSDatePicker : NSControl
	{
		public NSDate DateValue { get; set; } = NSDate.Now;
	}
}
