/*
 * Tests the rules the jobs rest on, mostly by extracting a small mailbox and comparing the names
 * of the saved files. AddAndCheck resets the app, builds box.pst in a new folder, adds it and
 * checks its Inbox. Extracted then exports with the filter panel on, applying the settings its
 * callback makes. The static dir links the two: Extracted finds the output under the name of the
 * folder that AddAndCheck created last. The last test writes a config file and deletes it in a
 * finally block, so later tests do not read it.
 */
using System;
using System.IO;
using System.Linq;
using AppKit;
using Foundation;
using Xunit;

namespace MsgViewer.Tests
{
	/// <summary>
	/// The rules that the jobs rest on: the filters, attachment names, the trial limit, paging,
	/// which nodes are exported or removed, and an unreadable config file.
	/// </summary>
	public class RuleTests
	{
		static string dir;

		static void AddAndCheck(params string[] folders)
		{
			App.Reset();
			dir = App.NewFolder("mail");
			App.AddFiles(App.Mailbox(dir + "/box.pst", folders));
			App.Check("Inbox");
		}

		/// <summary>
		/// Extracts with the filters on, as set by fill, and gives the names of the saved files.
		/// </summary>
		static string[] Extracted(Action<SaveDlgController> fill)
		{
			// The callback given to App.Export receives the dialog before the export starts.
			// Clicking FilterButton turns the filters on, and fill then sets a single filter.
			string run = App.Export(1, dialog =>
			{
				App.Outlet<NSButton>("FilterButton", dialog).PerformClick(null);
				fill(dialog);
			});
			return App.Files(Path.Combine(run, Path.GetFileName(dir), "box"));
		}

		/// <summary>
		/// Clicks a filter's check button and, when a field is named, types the value into that
		/// field.
		/// </summary>
		static void On(SaveDlgController dialog, string button, string field = null, string value = null)
		{
			App.Outlet<NSButton>(button, dialog).PerformClick(null);
			if (field != null)
			{
				App.Outlet<NSTextField>(field, dialog).StringValue = value;
			}
		}

		[Fact]
		public void EachFilterKeepsOnlyTheMatchingMailsAndAttachments()
		{
			// Four mails hold attachments of 150, 100, 200 and 3000 characters. They are dated
			// from 1 March just before midnight back to 29 February.
			AddAndCheck(App.Folder("Inbox",
				App.Mail("Report March", new[] { "m1.pdf=" + new string('x', 150) }, date: "2024-03-01T23:59:00"),
				App.Mail("report", new[] { "m2.PDF=" + new string('x', 100) }, "carl@example.com", "dee@example.com, carl@example.com", "2024-03-02T08:00:00"),
				App.Mail("Hello", new[] { "m3.pdfx=" + new string('x', 200) }, "Ann &lt;Ann@example.org&gt;", date: "2024-03-03T00:00:00"),
				App.Mail("Big", new[] { "m4.pdf=" + new string('x', 3000) }, date: "2024-02-29T12:00:00")));
			string list = Path.Combine(dir, "to.txt");
			File.WriteAllLines(list, new[] { "dee@example.com", "" });

			Assert.Equal(new[] { "m1.pdf", "m4.pdf" }, Extracted(dialog => On(dialog, "Check1Button", "Check1Field", "ann@example")));
			// The list file holds dee and a blank line. Only m2, whose To contains dee, is kept,
			// so the blank line matches nothing.
			Assert.Equal(new[] { "m2.PDF" }, Extracted(dialog => On(dialog, "Check2Button", "Check2Field", list)));
			// "Report" keeps "Report March" but not "report".
			Assert.Equal(new[] { "m1.pdf" }, Extracted(dialog => On(dialog, "Check3Button", "Check3Field", "Report")));
			// With popup item 1, the limit "2" keeps the three small attachments and drops the
			// 3000-character one. With item 0, nothing is kept.
			Assert.Equal(new[] { "m1.pdf", "m2.PDF", "m3.pdfx" }, Extracted(dialog =>
			{
				On(dialog, "Check4Button", "Check4Field", "2");
				App.Outlet<NSPopUpButton>("Check4TypePopUp", dialog).SelectItem(1);
			}));
			Assert.Empty(Extracted(dialog =>
			{
				On(dialog, "Check4Button", "Check4Field", "2");
				App.Outlet<NSPopUpButton>("Check4TypePopUp", dialog).SelectItem(0);
			}));
			// A range from 1 to 3 March keeps m1 (1 March, 23:59) and m2 (2 March). It drops m3,
			// dated exactly 3 March at midnight, and m4, dated 29 February.
			Assert.Equal(new[] { "m1.pdf", "m2.PDF" }, Extracted(dialog =>
			{
				On(dialog, "Check5Button");
				App.Outlet<NSDatePicker>("StartDatePicker", dialog).DateValue = (NSDate)new DateTime(2024, 3, 1);
				App.Outlet<NSDatePicker>("EndDatePicker", dialog).DateValue = (NSDate)new DateTime(2024, 3, 3);
			}));
			// ".docx, .pdf" keeps m1.pdf and m4.pdf but neither m2.PDF nor m3.pdfx.
			Assert.Equal(new[] { "m1.pdf", "m4.pdf" }, Extracted(dialog => On(dialog, "Check62Button", "Check62Field", ".docx, .pdf")));
			// A range of 100 to 200 keeps only the 150-character attachment. Those at exactly 100
			// and 200 are dropped.
			Assert.Equal(new[] { "m1.pdf" }, Extracted(dialog =>
			{
				On(dialog, "Check63Button", "Check63Field1", "100");
				App.Outlet<NSTextField>("Check63Field2", dialog).StringValue = "200";
			}));
		}

		[Fact]
		public void AttachmentNamesAreCleanedAndNumberedAndUnnamedOnesSkipped()
		{
			// "a:b.txt" appears three times across both mails and is saved as a_b.txt, a_b_1.txt
			// and a_b_2.txt. "dir/x?.txt" becomes dir_x_.txt, and the unnamed attachment is
			// skipped, which leaves 6 of the 7 counted.
			AddAndCheck(App.Folder("Inbox",
				App.Mail("One", new[] { "a:b.txt=1", "a:b.txt=2", "=unnamed", "dir/x?.txt=3" }),
				App.Mail("Two", new[] { "a:b.txt=4", "README=5", "README=6" })));

			string run = App.Export(1);

			Assert.Equal(new[] { "README", "README_1", "a_b.txt", "a_b_1.txt", "a_b_2.txt", "dir_x_.txt" }, App.Files(Path.Combine(run, Path.GetFileName(dir), "box")));
			Assert.Equal("6", App.Status().Single().Attachments);
		}

		[Fact]
		public void TheTrialStopsAfterTwentyAttachments()
		{
			// Five mails with five attachments each make 25, but the trial stops at 20 and raises
			// a "Trial version" alert.
			AddAndCheck(App.Folder("Inbox", Enumerable.Range(0, 5).Select(i => App.Mail("Mail " + i, Enumerable.Range(0, 5).Select(j => i + "-" + j + ".txt=x").ToArray())).ToArray()));

			string run = App.Export(1);

			Assert.Equal(20, App.Files(Path.Combine(run, Path.GetFileName(dir), "box")).Length);
			Assert.Equal("20", App.Text("TotAttCountDisp"));
			Assert.Contains("Trial version", App.Printed.ToString());
		}

		[Fact]
		public void ListingAndExportPagePastFiftyItems()
		{
			// Only mails 55 to 59 carry attachments, so both the listing and the export must read
			// beyond the first fifty items.
			AddAndCheck(App.Folder("Inbox", Enumerable.Range(0, 60).Select(i => App.Mail("Mail " + i, i >= 55 ? new[] { i + ".txt=x" } : null)).ToArray()));

			App.ShowFolder("Inbox");
			Assert.Equal("Items: 60", App.Text("FooterLabelText"));
			string run = App.Export(1);
			Assert.Equal(new[] { "55.txt", "56.txt", "57.txt", "58.txt", "59.txt" }, App.Files(Path.Combine(run, Path.GetFileName(dir), "box")));
		}

		[Fact]
		public void OnlyCheckedFoldersWithItemsAreExported()
		{
			App.Reset();
			dir = App.NewFolder("mail");
			// After the mailbox and then Other are checked, only Personal Folders (holding the
			// root mail) and Inbox get status rows. Empty, Other and other.pst produce no rows and
			// no files.
			string box = App.Mailbox(dir + "/box.pst", App.Mail("In root", new[] { "root.txt=x" }), App.Folder("Inbox", App.Mail("One", new[] { "one.txt=x" })), App.Folder("Empty"), App.Folder("Other", App.Mail("Two", new[] { "two.txt=x" })));
			string other = App.Mailbox(App.NewFolder("mail") + "/other.pst", App.Folder("Inbox", App.Mail("Three", new[] { "three.txt=x" })));
			App.AddFiles(box, other);
			App.Check(box);
			App.Check("Other");

			string run = App.Export(1);

			Assert.Equal(new[] { box + "/Personal Folders", box + "/Personal Folders/Inbox" }, App.Status().Select(row => row.Path));
			Assert.Equal(new[] { "one.txt", "root.txt" }, App.Files(Path.Combine(run, Path.GetFileName(dir), "box")));
		}

		[Fact]
		public void RemoveTakesOnlyCheckedFileAndDirectoryNodes()
		{
			App.Reset();
			string top = App.NewFolder("archive");
			App.Mailbox(top + "/sub/x.pst", App.Folder("Inbox"));
			App.Mailbox(top + "/y.pst", App.Folder("Inbox"));
			App.Answer(top);
			App.Click("Add Folder");
			// Waits until both mailboxes are listed, since the scan runs in the background.
			App.WaitFor(() => App.Rows().Contains("y.pst") && App.Rows().Contains("x.pst"), "the folder scan");
			int rows = App.Rows().Length;

			// Removing a checked Inbox, which lies inside a mailbox, changes no rows and raises no
			// "No Selection". Removing the directory sub takes x.pst with it and leaves y.pst.
			App.Check("Inbox");
			App.Answer("Yes");
			App.Click("Remove");
			Assert.Equal(rows, App.Rows().Length);
			Assert.DoesNotContain("No Selection", App.Printed.ToString());

			App.Check("sub");
			App.Answer("Yes");
			App.Click("Remove");
			Assert.DoesNotContain("sub", App.Rows());
			Assert.DoesNotContain("x.pst", App.Rows());
			Assert.Contains("y.pst", App.Rows());
		}

		[Fact]
		public void AnUnreadableConfigFileGivesTheTrialAfterItsAlert()
		{
			// Writes a line that is not a config line into Constants.CONFIGFILE under App.Home,
			// re-runs PostActivation, and deletes the file in the finally block. The app must
			// raise ErrorCode008 and fall back to the trial title.
			string config = App.Home + "/MsgViewer/" + Constants.CONFIGFILE;
			Directory.CreateDirectory(App.Home + "/MsgViewer");
			File.WriteAllText(config, "not a config line\n");
			try
			{
				App.VC.PostActivation();
			}
			finally
			{
				File.Delete(config);
			}
			Assert.Contains("ErrorCode008", App.Printed.ToString());
			Assert.Equal("MsgViewer (Trial)", App.VC.View.Window.Title);
		}
	}
}
