/*
 * Tests the export run started from the save dialog through App.Export, whose first argument is 1
 * for Extract, 2 for Remove and 3 for both in these tests. Results are checked in the run folder
 * that App.Export returns, in App.Status's rows, in the total and progress outlets, and in the
 * saving log under App.Home. Mailboxes written by a run are read back with Aspose.Email's
 * PersonalStorage. The static dir is set by whichever setup ran last and is used to build output
 * paths, so the tests rely on xUnit running one class's tests one after another.
 */
using System;
using System.IO;
using System.Linq;
using AppKit;
using Aspose.Email.Storage.Pst;
using Xunit;

namespace MsgViewer.Tests
{
	/// <summary>
	/// The export job through the save dialog: extract, remove, both, stop, and Save refused.
	/// </summary>
	public class ExportTests
	{
		static string dir;

		/// <summary>
		/// Builds an Inbox whose first two mails both carry an attachment named a.txt, and whose
		/// third mail has none, then adds the mailbox and checks the Inbox.
		/// </summary>
		static string AddCheckedInbox()
		{
			App.Reset();
			dir = App.NewFolder("mail");
			string box = App.Mailbox(dir + "/box.pst", App.Folder("Inbox",
				App.Mail("One", new[] { "a.txt=first", "b.pdf=%PDF" }),
				App.Mail("Two", new[] { "a.txt=second" }),
				App.Mail("Three")));
			App.AddFiles(box);
			App.Check("Inbox");
			return box;
		}

		/// <summary>
		/// The attachments left in the folder at that path (names joined with '/') of a mailbox.
		/// </summary>
		static int Attachments(string mailbox, string path)
		{
			PersonalStorage pst = PersonalStorage.FromFile(mailbox, false);
			// Walks the path one name at a time from the root folder. For example, "Personal
			// Folders/Inbox" calls GetSubFolder("Personal Folders") and then
			// GetSubFolder("Inbox").
			FolderInfo folder = path.Split('/').Aggregate(pst.RootFolder, (parent, name) => parent.GetSubFolder(name));
			// Only the first 10 items are read, which covers the three-mail mailboxes used here.
			return folder.GetContents(0, 10).Sum(info => pst.ExtractMessage(info).Attachments.Count);
		}

		[Fact]
		public void ExtractSavesTheAttachmentsAndReportsThem()
		{
			string box = AddCheckedInbox();

			string run = App.Export(1);

			// Files are saved under run/<name of dir>/<mailbox name without extension>. The second
			// a.txt becomes a_1.txt and holds "second", the text of the later mail.
			Assert.Equal(new[] { "a.txt", "a_1.txt", "b.pdf" }, App.Files(Path.Combine(run, Path.GetFileName(dir), "box")));
			Assert.Equal("second", File.ReadAllText(Path.Combine(run, Path.GetFileName(dir), "box", "a_1.txt")));
			Tab22Table status = App.Status().Single();
			Assert.Equal(new[] { box + "/Personal Folders/Inbox", "3", "3", "Complete" }, new[] { status.Path, status.Items, status.Attachments, status.Status });
			Assert.Equal("3", App.Text("TotAttCountDisp"));
			Assert.Equal(100, App.Outlet<NSProgressIndicator>("ProgressBar").DoubleValue);
			// The saving log must report the total of 3 attachments.
			Assert.Contains("Total Attachments saved : 3", File.ReadAllText(App.Home + "/Desktop/TalsaTix/MsgViewer/SavingLog.txt"));
			Assert.Contains("Conversion Complete", App.Printed.ToString());
		}

		[Fact]
		public void ExtractReadsOnlyTheCheckedFolderWhenAnEarlierOneHasItsName()
		{
			App.Reset();
			dir = App.NewFolder("mail");
			App.AddFiles(App.Mailbox(dir + "/box.pst",
				App.Folder("Inbox", App.Folder("Archive", App.Mail("Old", new[] { "old1.txt=x" }), App.Mail("Old", new[] { "old2.txt=x" }))),
				App.Folder("Sent", App.Folder("Archive", App.Mail("Sent", new[] { "sent.txt=x" })))));
			// Both Inbox and Sent contain an Archive folder. "Archive (1)" is the one under Sent,
			// and only sent.txt must come out, so the run must not read the earlier folder that
			// has the same name.
			App.Check("Archive (1)");

			string run = App.Export(1);

			Assert.Equal(new[] { "sent.txt" }, App.Files(Path.Combine(run, Path.GetFileName(dir), "box")));
		}

		[Fact]
		public void RemoveWritesACleanedCopyAndLeavesTheSource()
		{
			string box = AddCheckedInbox();

			string run = App.Export(2);

			string copy = Path.Combine(run, Path.GetFileName(dir), "box.pst");
			// The copy keeps all 3 items but no attachments, and its folders sit under "Personal
			// Folders". The source, where Inbox is directly under the root, still has all 3
			// attachments.
			Assert.Equal(0, Attachments(copy, "Personal Folders/Inbox"));
			Assert.Equal(3, PersonalStorage.FromFile(copy, false).RootFolder.GetSubFolder("Personal Folders").GetSubFolder("Inbox").ContentCount);
			Assert.Equal(3, Attachments(box, "Inbox"));
			// Remove alone writes no extraction folder, yet its status row still counts the 3
			// removed attachments.
			Assert.False(Directory.Exists(Path.Combine(run, Path.GetFileName(dir), "box")));
			Assert.Equal("3", App.Status().Single().Attachments);
		}

		[Fact]
		public void ExtractAndRemoveDoesBoth()
		{
			AddCheckedInbox();

			string run = App.Export(3);

			Assert.Equal(3, App.Files(Path.Combine(run, Path.GetFileName(dir), "box")).Length);
			Assert.Equal(0, Attachments(Path.Combine(run, Path.GetFileName(dir), "box.pst"), "Personal Folders/Inbox"));
			Assert.Equal("3", App.Status().Single().Attachments);
		}

		[Fact]
		public void StopAbortsALongRun()
		{
			App.Reset();
			string box = App.Mailbox(App.NewFolder("mail") + "/big.pst", App.Folder("Inbox", Enumerable.Range(0, 20000).Select(i => App.Mail("Mail " + i)).ToArray()));
			App.AddFiles(box);
			App.Check("Inbox");
			NSButton stop = App.Outlet<NSButton>("Tab22StopButton");

			// The third argument runs while the export is in progress. It waits for Stop to be
			// enabled, queues "Ok" and "Cancel" for the dialogs the click raises, and then clicks
			// Stop.
			App.Export(1, null, () =>
			{
				App.WaitFor(() => stop.Enabled, "the Stop button");
				App.Answer("Ok", "Cancel");
				stop.PerformClick(null);
			});

			Assert.Equal("Aborted", App.Status().Single().Status);
			Assert.Contains("Conversion Aborted", App.Printed.ToString());
			Assert.Contains("Processing was aborted.", File.ReadAllText(App.Home + "/Desktop/TalsaTix/MsgViewer/SavingLog.txt"));
		}

		[Fact]
		public void ShowReportsHandsTheSavingLogToTheOpener()
		{
			string bin = App.NewFolder("bin");
			string opened = bin + "/opened.txt";
			// Writes a shell script named xdg-open that appends its first argument to opened.txt.
			// The script's folder is put first on PATH so that it is found before any other
			// opener, and the finally block restores PATH even if the wait fails.
			File.WriteAllText(bin + "/xdg-open", "#!/bin/sh\necho \"$1\" >> '" + opened + "'\n");
			File.SetUnixFileMode(bin + "/xdg-open", UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
			string path = Environment.GetEnvironmentVariable("PATH");
			Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
			NSTabView tabs = App.Outlet<NSTabView>("TabView");
			// Selects the second tab, where the Show Reports button is.
			tabs.Select(tabs.Item(1));
			try
			{
				App.Click("Show Reports");
				// A trailing newline shows the script has finished writing the path.
				App.WaitFor(() => File.Exists(opened) && File.ReadAllText(opened).EndsWith("\n"), "the opener");
			}
			finally
			{
				Environment.SetEnvironmentVariable("PATH", path);
			}
			Assert.Equal(App.Home + "/Desktop/TalsaTix/MsgViewer/SavingLog.txt\n", File.ReadAllText(opened));
		}

		[Fact]
		public void SaveStaysOpenWithoutADestinationOrACheckedFolder()
		{
			App.Reset();
			App.AddFiles(App.Mailbox(App.NewFolder("mail") + "/box.pst", App.Folder("Inbox", App.Mail("One"))));
			App.Click("Extract");
			SaveDlgController dialog = (SaveDlgController)NSApplication.SharedApplication.KeyWindow.ContentViewController;

			// A Save with no destination raises "Destination Missing". Once a destination is set,
			// Save raises "Details Missing" because nothing is checked, and the dialog stays in
			// the key window.
			App.Click("Save");
			Assert.Contains("Destination Missing", App.Printed.ToString());

			App.Outlet<NSTextField>("DestPathField", dialog).StringValue = App.NewFolder("out");
			App.Click("Save");
			Assert.Contains("Details Missing", App.Printed.ToString());
			Assert.Same(dialog, NSApplication.SharedApplication.KeyWindow.ContentViewController);

			// After Cancel, the key window's content is App.VC again.
			App.Click("Cancel");
			Assert.Same(App.VC, NSApplication.SharedApplication.KeyWindow.ContentViewController);
		}
	}
}
