// Stands in for AppKit: windows, window and view controllers (with sheets), and the modal
// alert and open panel, which print their prompt and read the answer from the input lines.
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;

namespace AppKit
{
	public enum NSWindowButton
	{
		CloseButton = 0
	}

	public enum NSModalResponse
	{
		Cancel = 0,
		OK = 1
	}

	public enum NSAlertStyle
	{
		Warning = 0,
		Informational = 1,
		Critical = 2
	}

	public enum NSAlertButtonReturn
	{
		First = 1000,
		Second = 1001
	}

	public class NSWindow : NSResponder
	{
		readonly Dictionary<NSWindowButton, NSButton> standardButtons = new Dictionary<NSWindowButton, NSButton>();

		public string Title { get; set; } = "";

		public NSViewController ContentViewController
		{
			get => field;
			set
			{
				field = value;
				if (value != null)
				{
					value.View ??= new NSView();
					value.View.window = this;
				}
			}
		}

		public NSButton StandardWindowButton(NSWindowButton b)
		{
			// Makes a new button the first time each kind is asked for, where AppKit returns the
			// window's own button or null.
			standardButtons.TryAdd(b, new NSButton());
			return standardButtons[b];
		}
	}

	public class NSWindowController : NSResponder
	{
		public NSWindow Window { get; set; }

		public NSViewController ContentViewController { get; set; }

		public void ShowWindow(NSObject sender)
		{
			ContentViewController?.Appear();
			NSApplication.BringToFront(Window);
		}
	}

	public class NSViewController : NSResponder
	{
		bool viewLoaded;
		// The storyboard elements by id, for the host to find them by name.
		internal readonly Dictionary<string, NSObject> elements = new Dictionary<string, NSObject>();

		public NSViewController()
		{
		}

		protected NSViewController(IntPtr handle) : base(handle)
		{
		}

		public NSView View { get; set; }

		public virtual NSObject RepresentedObject { get; set; }

		public virtual void AwakeFromNib()
		{
		}

		public virtual void ViewDidLoad()
		{
		}

		public virtual void ViewWillAppear()
		{
		}

		public virtual void ViewWillDisappear()
		{
		}

		public void PresentViewControllerAsSheet(NSViewController viewController)
		{
			// Unlike AppKit, the sheet gets a window of its own that is not attached to the
			// presenting controller's window.
			var window = new NSWindow { ContentViewController = viewController };
			viewController.Appear();
			NSApplication.BringToFront(window);
		}

		public void DismissViewController(NSViewController viewController)
		{
			viewController.ViewWillDisappear();
			NSApplication.Close(viewController.View?.Window);
		}

		// ViewDidLoad on the first showing only, then ViewWillAppear.
		internal void Appear()
		{
			if (!viewLoaded)
			{
				viewLoaded = true;
				ViewDidLoad();
			}
			ViewWillAppear();
		}
	}

	public class NSAlert : NSObject
	{
		readonly List<NSButton> buttons = new List<NSButton>();

		public NSAlertStyle AlertStyle { get; set; }

		public NSImage Icon { get; set; }

		public string MessageText { get; set; } = "";

		public string InformativeText { get; set; } = "";

		public NSButton AddButton(string title)
		{
			var button = new NSButton { Title = title };
			buttons.Add(button);
			return button;
		}

		public nint RunModal()
		{
			HostOutput.Print("[alert] " + MessageText + (string.IsNullOrEmpty(InformativeText) ? "" : ": " + InformativeText));
			string[] titles = buttons.Count > 0 ? buttons.Select(b => b.Title).ToArray() : new[] { "OK" };
			HostOutput.Print(string.Concat(titles.Select((t, i) => "  " + (i + 1) + ") " + t)));
			// Input is read only when there are two or more buttons; an empty or ended input picks
			// the first button (1000), where AppKit waits for a click.
			while (titles.Length >= 2)
			{
				string line = HostInput.ReadLine()?.Trim();
				if (string.IsNullOrEmpty(line))
				{
					break;
				}
				if (int.TryParse(line, out int number) && number >= 1 && number <= titles.Length)
				{
					return 999 + number;
				}
				int index = Array.FindIndex(titles, t => string.Equals(t, line, StringComparison.OrdinalIgnoreCase));
				if (index >= 0)
				{
					return 1000 + index;
				}
				HostOutput.Print("unknown answer: " + line);
			}
			return 1000;
		}
	}

	public class NSOpenPanel : NSObject
	{
		public static NSOpenPanel OpenPanel => new NSOpenPanel();

		public bool CanChooseFiles { get; set; } = true;

		public bool CanChooseDirectories { get; set; }

		public bool AllowsMultipleSelection { get; set; }

		public string[] AllowedFileTypes { get; set; }

		public NSUrl[] Urls { get; private set; } = new NSUrl[0];

		public nint RunModal()
		{
			string what = CanChooseFiles && CanChooseDirectories ? "files or folders" : CanChooseDirectories ? "folders" : "files";
			string types = AllowedFileTypes != null && AllowedFileTypes.Length > 0 ? " of type " + string.Join(", ", AllowedFileTypes) : "";
			HostOutput.Print("[open panel] choose " + what + types + " (paths separated by ;):");
			string line = HostInput.ReadLine();
			// Paths are taken as typed, with no check that they exist or are folders, unlike the
			// AppKit panel.
			string[] paths = (line ?? "").Split(';').Select(p => p.Trim()).Where(p => p.Length > 0).ToArray();
			if (paths.Length == 0)
			{
				return (int)NSModalResponse.Cancel;
			}
			Urls = (AllowsMultipleSelection ? paths : paths.Take(1)).Select(p => new NSUrl(p)).ToArray();
			return (int)NSModalResponse.OK;
		}
	}
}
