using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using AppKit;
using Foundation;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MsgViewer.Tests
{
	/// <summary>
	/// The main window as the program builds it (storyboard, then ShowWindow), shared by every test:
	/// ViewController registers its notifications once, and Constants and the main queue are static.
	/// HOME is a fresh folder with a Desktop. Dialog answers come from Console.In, and what alerts
	/// print is caught in Printed.
	/// </summary>
	static class App
	{
		public static readonly string Home = Path.Combine(Path.GetTempPath(), "msgviewer-tests-" + Guid.NewGuid().ToString("N"));
		public static readonly StringWriter Printed = new StringWriter();
		public static readonly ViewController VC;

		static App()
		{
			Directory.CreateDirectory(Path.Combine(Home, "Desktop"));
			Environment.SetEnvironmentVariable("HOME", Home);
			Console.SetOut(TextWriter.Synchronized(Printed));
			NSWindowController window = (NSWindowController)NSStoryboard.FromName("Main", null).InstantiateInitialController();
			window.ShowWindow(null);
			VC = (ViewController)window.ContentViewController;
		}

		public static T Outlet<T>(string name, object owner = null)
		{
			owner = owner ?? VC;
			return (T)owner.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
		}

		public static string Text(string name)
		{
			return Outlet<NSTextField>(name).StringValue;
		}

		public static NSOutlineView Tree
		{
			get { return Outlet<NSOutlineView>("TreeOutlineView"); }
		}

		/// <summary>
		/// Empties the tree through Remove, and forgets what was printed.
		/// </summary>
		public static void Reset()
		{
			if (Tree.ItemAtRow(1) != null)
			{
				Check("Desktop");
				Answer("Yes");
				Click("Remove");
			}
			Run();
			Printed.GetStringBuilder().Clear();
		}

		public static void Answer(params string[] lines)
		{
			Console.SetIn(new StringReader(string.Join("\n", lines) + "\n"));
		}

		/// <summary>
		/// Presses the button with that title in the front window (in a tab view: the selected tab).
		/// </summary>
		public static void Click(string title)
		{
			NSView view = NSApplication.SharedApplication.KeyWindow.ContentViewController.View;
			NSButton button = Find(view, title);
			Assert.True(button != null, "no button " + title);
			button.PerformClick(null);
		}

		static NSButton Find(NSView view, string title)
		{
			if (view is NSButton button && button.Title == title)
			{
				return button;
			}
			NSView[] inside = view is NSTabView tabs ? new[] { tabs.Selected.View } : view.Subviews;
			return inside.Select(sub => Find(sub, title)).FirstOrDefault(found => found != null);
		}

		/// <summary>
		/// Runs queued main-thread blocks for a while.
		/// </summary>
		public static void Run(double seconds = 0.1)
		{
			NSRunLoop.Main.RunUntil(NSDate.FromTimeIntervalSinceNow(seconds));
		}

		public static void WaitFor(Func<bool> done, string what)
		{
			DateTime end = DateTime.Now.AddSeconds(60);
			while (!done())
			{
				Assert.True(DateTime.Now < end, "timed out waiting for " + what);
				Run(0.002);
			}
		}

		/// <summary>
		/// The row of the tree node whose name starts with name, with every node expanded.
		/// </summary>
		public static nint Row(string name)
		{
			Tree.ExpandItem(Tree.ItemAtRow(0), true);
			for (nint row = 0; Tree.ItemAtRow(row) != null; row++)
			{
				if (((Node)Tree.ItemAtRow(row)).Name.StartsWith(name))
				{
					return row;
				}
			}
			return -1;
		}

		public static string[] Rows()
		{
			Tree.ExpandItem(Tree.ItemAtRow(0), true);
			return Enumerable.Range(0, 1000).Select(row => (Node)Tree.ItemAtRow(row)).TakeWhile(node => node != null).Select(node => node.Name).ToArray();
		}

		/// <summary>
		/// Toggles the checkbox that the tree's delegate shows for that node.
		/// </summary>
		public static void Check(string name)
		{
			nint row = Row(name);
			((NSButton)Tree.Delegate.GetView(Tree, Tree.TableColumns()[0], Tree.ItemAtRow(row))).PerformClick(null);
		}

		public static void AddFiles(params string[] paths)
		{
			Answer(string.Join(";", paths));
			Click("Add Files");
		}

		/// <summary>
		/// Clicks a folder row and waits for its items to be listed.
		/// </summary>
		public static void ShowFolder(string name)
		{
			Tree.ClickRow(Row(name));
			WaitFor(() => Text("FooterLabelText").StartsWith("Items:"), "the folder's items");
		}

		/// <summary>
		/// Writes a mailbox in the stand-in's XML format: a root "Personal Folders" holding the
		/// given folders.
		/// </summary>
		public static string Mailbox(string path, params string[] folders)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, "<store name=\"Personal Folders\">" + string.Concat(folders) + "</store>");
			return path;
		}

		public static string Folder(string name, params string[] messages)
		{
			return "<folder name=\"" + name + "\" class=\"IPF.Note\">" + string.Concat(messages) + "</folder>";
		}

		/// <summary>
		/// A mail; each attachment is "name=content" (content as text), or "=content" for an
		/// unnamed one.
		/// </summary>
		public static string Mail(string subject, string[] attachments = null, string from = "ann@example.com", string to = "bob@example.com", string date = "2024-03-01T10:00:00")
		{
			StringBuilder xml = new StringBuilder();
			xml.Append("<message class=\"IPM.Note\" from=\"" + from + "\" to=\"" + to + "\" subject=\"" + subject + "\" date=\"" + date + "\" received=\"" + date + "\"><body>Hello</body>");
			foreach (string attachment in attachments ?? new string[0])
			{
				string[] parts = attachment.Split('=', 2);
				string name = parts[0].Length > 0 ? " name=\"" + parts[0] + "\"" : "";
				xml.Append("<attachment" + name + ">" + Convert.ToBase64String(Encoding.UTF8.GetBytes(parts[1])) + "</attachment>");
			}
			return xml.Append("</message>").ToString();
		}

		/// <summary>
		/// Opens the save dialog from "Extract", picks the run type and a new destination, lets
		/// fill set the filters, presses Save, calls whileRunning, and waits for the end-of-run
		/// alert (answered Cancel). Returns the run's time-stamped folder.
		/// </summary>
		public static string Export(int type, Action<SaveDlgController> fill = null, Action whileRunning = null)
		{
			string dest = NewFolder("out");
			Printed.GetStringBuilder().Clear();
			Click("Extract");
			SaveDlgController dialog = (SaveDlgController)NSApplication.SharedApplication.KeyWindow.ContentViewController;
			Outlet<NSPopUpButton>("SaveTypePopUp", dialog).SelectItem(type - 1);
			Outlet<NSTextField>("DestPathField", dialog).StringValue = dest;
			fill?.Invoke(dialog);
			Answer("2");
			Click("Save");
			whileRunning?.Invoke();
			WaitFor(() => Printed.ToString().Contains("Conversion"), "the end of the run");
			return Directory.GetDirectories(dest).Single();
		}

		public static Tab22Table[] Status()
		{
			return ((Tab22TableDataSource)Outlet<NSTableView>("Tab22Table").DataSource).Tab22TableList.ToArray();
		}

		public static string[] Files(string folder)
		{
			return Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal).ToArray();
		}

		public static string NewFolder(string name)
		{
			string path = Path.Combine(Home, name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
