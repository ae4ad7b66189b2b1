/*
 * Tests that drive the main window through the App helper. Each test builds mailbox files with
 * App.Mailbox, App.Folder and App.Mail, adds them, clicks buttons and then checks the tree's rows,
 * the footer label, table cells and the alerts collected in App.Printed. Every test except the
 * first calls App.Reset, so files added by another test do not change the expected rows. Answers
 * for the dialogs a click will raise are queued with App.Answer before the click. Background work,
 * such as a folder scan or a folder load, is awaited with App.WaitFor, which polls a condition on
 * the footer label or a button.
 */
using System;
using System.IO;
using System.Linq;
using AppKit;
using Xunit;

namespace MsgViewer.Tests
{
	/// <summary>
	/// The browsing jobs: open the window, add files and folders, remove them, list a folder and
	/// show one item.
	/// </summary>
	public class BrowsingTests
	{
		/// <summary>
		/// This test does not call App.Reset, so it reads the window in whatever state the other
		/// tests left it, and expects the title to carry "(Trial)" and row 0 to be the Desktop
		/// root.
		/// </summary>
		[Fact]
		public void TheWindowOpensAsTheTrialWithTheDesktopRoot()
		{
			Assert.Equal("MsgViewer (Trial)", App.VC.View.Window.Title);
			Assert.Equal("Desktop", ((Node)App.Tree.ItemAtRow(0)).Name);
		}

		[Fact]
		public void AddFilesShowsEachMailboxWithItsFoldersAndRefusesTheSameFileAgain()
		{
			App.Reset();
			string dir = App.NewFolder("mail");
			string a = App.Mailbox(dir + "/a.pst", App.Folder("Inbox", App.Mail("One"), App.Mail("Two")));
			string b = App.Mailbox(dir + "/b.ost", App.Folder("Sent", App.Mail("Three")));
			// This file has a .pst extension but its content is not a mailbox, so it gets no row
			// of its own in the expected list, while a and b, added before and after it, are still
			// listed in that order.
			File.WriteAllText(dir + "/outlook.pst", "!BDN binary");

			App.AddFiles(a, dir + "/outlook.pst", b);
			// Each mailbox shows as its full path, then "Personal Folders (0)", then its folders
			// with their item counts. That makes 7 rows: Desktop, plus three for a (with "Inbox
			// (2)" for its two mails), plus three for b.
			Assert.Equal(new[] { "Desktop", a, "Personal Folders (0)", "Inbox (2)", b, "Personal Folders (0)", "Sent (1)" }, App.Rows());

			// Adding a again must raise an alert containing "Already Exists" and leave the tree at
			// the same 7 rows.
			App.AddFiles(a);
			Assert.Contains("Already Exists", App.Printed.ToString());
			Assert.Equal(7, App.Rows().Length);
		}

		[Fact]
		public void AddFolderFindsTheMailboxesBelowItAndRefusesTheSameFolderAgain()
		{
			App.Reset();
			string top = App.NewFolder("archive");
			App.Mailbox(top + "/2023/q1/old.pst", App.Folder("Inbox", App.Mail("Old")));
			App.Mailbox(top + "/new.ost", App.Folder("Inbox"));
			// Neither the empty .pst nor the .txt file shows up in the expected rows, while 2023
			// and q1 appear because old.pst lies below them.
			File.WriteAllText(top + "/2023/empty.pst", "");
			File.WriteAllText(top + "/2023/notes.txt", "notes");

			// The folder path is queued as the answer to the dialog that Add Folder opens. The
			// scan is finished once the footer label has gone back to a single space.
			App.Answer(top);
			App.Click("Add Folder");
			App.WaitFor(() => App.Text("FooterLabelText") == " ", "the folder scan");
			string[] rows = App.Rows();
			// Both lists are sorted, so the test checks only the set of rows and not the order in
			// which the scan adds them.
			Assert.Equal(new[] { "Desktop", top, "2023", "q1", "old.pst", "Personal Folders (0)", "Inbox (1)", "new.ost", "Personal Folders (0)", "Inbox (0)" }.OrderBy(name => name), rows.OrderBy(name => name));
			// The mailbox sits under nodes for its directories on disk: the parent of old.pst is
			// q1, and q1's parent is 2023.
			Node old = (Node)App.Tree.ItemAtRow(App.Row("old.pst"));
			Assert.Equal("q1", old.Parent.Name);
			Assert.Equal("2023", old.Parent.Parent.Name);

			App.Answer(top);
			App.Click("Add Folder");
			App.WaitFor(() => App.Text("FooterLabelText") == " ", "the folder scan");
			Assert.Contains("Already Exists", App.Printed.ToString());
			Assert.Equal(rows.Length, App.Rows().Length);
		}

		[Fact]
		public void RemoveTakesTheCheckedFileAwayAndSaysWhenNothingIsChecked()
		{
			App.Reset();
			string dir = App.NewFolder("mail");
			string a = App.Mailbox(dir + "/a.pst", App.Folder("Inbox"));
			string b = App.Mailbox(dir + "/b.pst", App.Folder("Inbox"));
			App.AddFiles(a, b);

			// After a is checked and "Yes" is queued for the confirmation, Remove leaves only
			// Desktop and b's three rows.
			App.Check(a);
			App.Answer("Yes");
			App.Click("Remove");
			Assert.Equal(new[] { "Desktop", b, "Personal Folders (0)", "Inbox (0)" }, App.Rows());

			// With nothing checked, Remove raises "No Selection" and keeps the 4 rows.
			App.Click("Remove");
			Assert.Contains("No Selection", App.Printed.ToString());
			Assert.Equal(4, App.Rows().Length);

			// The removed file can be added again.
			App.AddFiles(a);
			// The 7 rows are Desktop, b's three rows and a's three rows again.
			Assert.Equal(7, App.Rows().Length);
		}

		[Fact]
		public void ClickingAFolderListsItsItemsWithColumnsForItsKind()
		{
			App.Reset();
			string box = App.Mailbox(App.NewFolder("mail") + "/box.pst",
				App.Folder("Inbox", App.Mail("Report", to: "bob@example.com, Carl &lt;carl@example.com&gt;")),
				"<folder name=\"Contacts\" class=\"IPF.Contact\"><message class=\"IPM.Contact\" name=\"Ann Lee\" email=\"ann@example.com\"/></folder>",
				"<folder name=\"Calendar\" class=\"IPF.Appointment\"><message class=\"IPM.Appointment\" from=\"ann@example.com\" to=\"bob@example.com\" subject=\"Review\"/></folder>");
			App.AddFiles(box);
			NSTableView table = App.Outlet<NSTableView>("RPaneTable");

			App.ShowFolder("Inbox");
			Assert.Equal("Items: 1", App.Text("FooterLabelText"));
			// Mail folders get these six columns. Contact folders show "Contact Name" and "Email"
			// after the first column, and appointment folders show "Sender" and "To".
			Assert.Equal(new[] { "Attachment", "From", "To", "Subject", "Date", "Received" }, table.TableColumns().Select(column => column.Title));
			Assert.Equal(new[] { "false", "ann@example.com", "bob@example.com, Carl <carl@example.com>", "Report" }, Cells(table, 0).Take(4));

			App.ShowFolder("Contacts");
			Assert.Equal(new[] { "Contact Name", "Email" }, table.TableColumns().Skip(1).Take(2).Select(column => column.Title));
			// Index 1 is the Contact Name column here. For the calendar item, index 3 holds the
			// subject "Review".
			Assert.Equal("Ann Lee", Cells(table, 0)[1]);

			App.ShowFolder("Calendar");
			Assert.Equal(new[] { "Sender", "To" }, table.TableColumns().Skip(1).Take(2).Select(column => column.Title));
			Assert.Equal("Review", Cells(table, 0)[3]);
		}

		[Fact]
		public void StopEndsTheLoadOfALargeFolder()
		{
			App.Reset();
			// Ten thousand mails make the load long enough for Stop to be clicked before it ends.
			string box = App.Mailbox(App.NewFolder("mail") + "/big.pst", App.Folder("Inbox", Enumerable.Range(0, 10000).Select(i => App.Mail("Mail " + i)).ToArray()));
			App.AddFiles(box);
			NSButton stop = App.Outlet<NSButton>("StopButton");

			App.Tree.ClickRow(App.Row("Inbox"));
			// Stop becoming enabled shows the load has started. "Yes" answers the confirmation
			// that the click raises.
			App.WaitFor(() => stop.Enabled, "the Stop button");
			App.Answer("Yes");
			stop.PerformClick(null);
			App.WaitFor(() => App.Text("FooterLabelText").StartsWith("Items:"), "the end of the load");
			// Substring(7) skips the seven characters of "Items: ", so "Items: 4312" parses as
			// 4312. A count below 10000 proves the load ended early.
			Assert.True(int.Parse(App.Text("FooterLabelText").Substring(7)) < 10000);
			Assert.False(stop.Enabled);
		}

		[Fact]
		public void ClickingAnItemShowsItsDetails()
		{
			App.Reset();
			string box = App.Mailbox(App.NewFolder("mail") + "/box.pst",
				App.Folder("Inbox", "<message class=\"IPM.Note\" from=\"Ann Lee &lt;ann@example.com&gt;\" to=\"bob@example.com\" cc=\"dee@example.com\" subject=\"Report\" date=\"2024-03-01T10:00:00\" received=\"2024-03-01T10:00:00\"><body>Hello</body>"
					+ "<attachment name=\"report.pdf\">JVBERg==</attachment><attachment>dW5uYW1lZA==</attachment><attachment name=\"notes.txt\">aGk=</attachment></message>"),
				"<folder name=\"Contacts\" class=\"IPF.Contact\"><message class=\"IPM.Contact\" name=\"Ann Lee\" email=\"ann@example.com\" company=\"Acme\" title=\"Engineer\" homePage=\"http://acme.example\" homeAddress=\"1 Home St\" workAddress=\"2 Work Rd\" businessPhone=\"555-0100\" homePhone=\"555-0101\" mobilePhone=\"555-0102\" businessFax=\"555-0103\"/></folder>",
				"<folder name=\"Calendar\" class=\"IPF.Appointment\"><message class=\"IPM.Appointment\" from=\"Ann Lee &lt;ann@example.com&gt;\" to=\"bob@example.com\" subject=\"Review\" start=\"2024-03-04T09:00:00\" end=\"2024-03-04T10:00:00\" location=\"Room 2\"/></folder>");
			App.AddFiles(box);
			NSTableView table = App.Outlet<NSTableView>("RPaneTable");

			App.ShowFolder("Inbox");
			table.ClickRow(0);
			Assert.Equal("Ann Lee <ann@example.com>", App.Text("Tab1From"));
			Assert.Equal("bob@example.com", App.Text("Tab1To"));
			Assert.Equal("Report", App.Text("Tab1Sub"));
			// Dates are compared through DateTime.ToString in the current culture, so the
			// expectation matches whatever culture the test runs under.
			Assert.Equal(new DateTime(2024, 3, 1, 10, 0, 0).ToString(), App.Text("Tab1Date"));
			Assert.Equal("dee@example.com", App.Text("Tab1Cc"));
			Assert.Equal("report.pdf; notes.txt; ", App.Text("Tab1Att"));
			Assert.Equal("Hello", App.Outlet<NSTextView>("MailBodyTextView").TextStorage.MutableString.ToString());
			// The contact field ConName2 stays hidden for a mail, shows for a contact and is
			// hidden again for an appointment.
			Assert.True(App.Outlet<NSTextField>("ConName2").Hidden);

			App.ShowFolder("Contacts");
			table.ClickRow(0);
			Assert.False(App.Outlet<NSTextField>("ConName2").Hidden);
			// The arrays pair each contact attribute with a field. The home page lands in
			// ConWAdd2, the home address in ConHAdd2 and the work address in ConBAdd2.
			Assert.Equal(new[] { "Ann Lee", "ann@example.com", "Acme", "Engineer", "http://acme.example", "1 Home St", "2 Work Rd", "555-0100", "555-0101", "555-0102", "555-0103" },
				new[] { "ConName2", "ConEmail2", "ConCom2", "ConJobT2", "ConWAdd2", "ConHAdd2", "ConBAdd2", "ConBPh2", "ConHPh2", "ConMPh2", "ConBFax2" }.Select(App.Text));

			App.ShowFolder("Calendar");
			table.ClickRow(0);
			Assert.True(App.Outlet<NSTextField>("ConName2").Hidden);
			Assert.Equal(new[] { "Review", new DateTime(2024, 3, 4, 9, 0, 0).ToString(), new DateTime(2024, 3, 4, 10, 0, 0).ToString(), "Room 2", "Ann Lee", "bob@example.com" },
				new[] { "Tab1Sub", "CalStartTime2", "CalEndTime2", "CalLoc2", "Tab1From", "Tab1To" }.Select(App.Text));
		}

		/// <summary>
		/// Reads one row by asking the table's delegate for the view of each column, then reading
		/// each view as an NSTextField. A cell view of another type would throw
		/// InvalidCastException.
		/// </summary>
		static string[] Cells(NSTableView table, nint row)
		{
			return table.TableColumns().Select(column => ((NSTextField)table.Delegate.GetViewForItem(table, column, row)).StringValue).ToArray();
		}
	}
}
