/*
 * Drives a macOS window that loads PST and OST mailboxes into a checkbox tree, previews the
 * messages of a clicked folder, and runs a background pass that saves attachments, removes them,
 * or does both for the checked folders. AddFiles and FillDataForTree open each mailbox when it is
 * added and keep its handles in the tree nodes. Both the preview worker DisplayMsgInTable and the
 * export worker bkThreadSavingPst later read those handles. An export needs two notifications in
 * order: the prep one gathers checked folders into parallel lists through GetSelectedItems, and
 * the second starts bkThreadSavingPst, which walks those lists by the shared index iFileCount.
 */
using System;
using AppKit;
using Foundation;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Mapi;
using Aspose.Email;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel;

namespace MsgViewer
{
	public partial class ViewController : NSViewController
	{
		/// <summary>
		/// Paths of every file and folder added to the tree. FindFileInInputList checks it so the
		/// same path is not loaded twice, and RemoveItem takes a path out again when its node is
		/// removed.
		/// </summary>
		public List<string> inputList = new List<string>();
		/// <summary>
		/// Folder nodes queued for export by GetSelectedItems, in tree pre-order. The next three
		/// lists and ExportedItemName each get one entry in the same call, so index k in every one
		/// of them describes inputListFin[k].
		/// </summary>
		public List<Node> inputListFin = new List<Node>();
		public List<string> inputListFinRelativeDir = new List<string>();
		public List<string> inputListFinFileName = new List<string>();
		public List<string> inputListFinFolderPath = new List<string>();
		public List<string> inputListFinRoot4 = new List<string>();
		public List<int> removeList = new List<int>();
		/// <summary>
		/// Display path for each queued folder, used as the first column of the status table and in
		/// the log.
		/// </summary>
		public List<string> ExportedItemName = new List<string>();
		/// <summary>
		/// Per-folder run results written by bkThreadSavingPst: status text, messages in the
		/// folder, messages whose attachments were saved or removed, and attachments handled. Each
		/// entry is inserted at iFileCount, which equals the list count at that moment, so the
		/// inserts behave as appends.
		/// </summary>
		public List<string> ExportedStatusList = new List<string>();
		public List<int> TotMailCountList = new List<int>();
		public List<int> TotExportedCountList = new List<int>();
		public List<int> AttCountList = new List<int>();
		/// <summary>
		/// Attachments of the current message waiting for removal. The scan fills it and the
		/// removal loop afterwards empties the message of them; each CheckAtt or
		/// CheckAttWithoutFilter call clears it first.
		/// </summary>
		public List<MapiAttachment> AttRemoveList = new List<MapiAttachment>();

		/// <summary>
		/// Root of the tree, with FullName "DesktopRoot"; added files and folders hang below it.
		/// </summary>
		protected Node nodeTree;
		private TreeDataSource treeDataSourceObj;
		private TableDataSource tableDataSourceObj;

		private int AddFolderFlag;
		/// <summary>
		/// Set when the view disappears, so that the next ViewWillAppear skips its setup once.
		/// </summary>
		private bool downFlag;
		/// <summary>
		/// Folder URLs picked in AddFolder, handed to the FillDataForTree worker through this field
		/// because the worker is started without an argument.
		/// </summary>
		private NSUrl[] nSArrays;
		/// <summary>
		/// Counts checked nodes met during RemoveItem's DeleteNodes passes; zero afterwards means
		/// nothing was checked.
		/// </summary>
		int removeFlag;
		/// <summary>
		/// Messages added to the preview table by the current DisplayMsgInTable run, shown in the
		/// footer.
		/// </summary>
		int curMsgCount;
		/// <summary>
		/// 1 while a DisplayMsgInTable worker runs. TreeOutlineViewClick sets it before starting
		/// the worker, and the worker clears it on each of its exits.
		/// </summary>
		int iTableTreadFlag;
		/// <summary>
		/// Set to 1 by the stop button or by a new tree click to end a preview load. The worker
		/// checks it between messages and sets it back to 0 after its page loop.
		/// </summary>
		int stopFlag;
		/// <summary>
		/// Makes RemoveItem run DeleteNodes again while the last pass removed a node.
		/// </summary>
		int deleteFlag;
		/// <summary>
		/// Name of the last clicked tree node. DeleteNodes compares it so the preview is cleared
		/// when that node is removed.
		/// </summary>
		string curSelectedRowName;
		/// <summary>
		/// iFileCount is the index of the folder being exported in the parallel lists;
		/// iFileCountForDispaly is how many status rows exist. Both rise once per folder, so during
		/// a folder's message loop iFileCountForDispaly - 1 equals iFileCount.
		/// </summary>
		int iFileCount;
		int iFileCountForDispaly;
		/// <summary>
		/// Messages with saved or removed attachments over the whole run (iTotalMailCountExported)
		/// and for the current folder (iExportedMailCount).
		/// </summary>
		int iTotalMailCountExported;
		int iExportedMailCount;
		/// <summary>
		/// Set by Tab22StopClick to end the export. The worker checks it between messages, pages
		/// and folders.
		/// </summary>
		bool bStopFlag;
		/// <summary>
		/// Attachments saved or removed for the current folder and for the whole run. With product
		/// type "1" the run stops once the run total reaches 20.
		/// </summary>
		int iTotAttCount;
		int iTotAttCountGlobal;
		/// <summary>
		/// Folder of the encrypted product config: the user's home folder joined with
		/// Constants.PRODUCTNAMEDIR. ViewWillAppear sets it and ReadEntryFromConfigFile reads it.
		/// </summary>
		string strConfigBasePath;
		string CONFIGFILEPATH;
		/// <summary>
		/// Value of the config's PType entry. "2" selects the standard window title. "1" also turns
		/// on the 20-attachment cap and the trial notice after a run. A missing config file yields
		/// "1".
		/// </summary>
		string strProductType;

		/// <summary>
		/// Rows of the export status table, created in ViewWillAppear and refilled by
		/// UpdateExportStatus.
		/// </summary>
		private Tab22TableDataSource Tab22DataSourceObj;
		/// <summary>
		/// Messages extracted so far from the current folder, shown as the left side of the "n /
		/// total" progress text.
		/// </summary>
		int iCurMessageCountGlobal;
		/// <summary>
		/// Percent of the bar per message, 100 / total. Example: a folder of 400 messages gives
		/// 0.25, so after 200 messages the bar stands at 50.
		/// </summary>
		double ProgressValue;

		public ViewController(IntPtr handle) : base(handle)
		{
		}


		/// <summary>
		/// Runs once the nib is loaded. It builds the root node, binds the outline view to a
		/// TreeDataSource over it, makes the empty preview data source and selects the first tab.
		/// Each step has its own catch, so one failing step does not skip the next.
		/// </summary>
		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
			downFlag = false;

			try
			{
				nodeTree = new Node("Desktop", "DesktopRoot", "", "", "", "", 0, 1, null, null, null, 0);
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.VDL03");
			}

			try
			{
				treeDataSourceObj = new TreeDataSource(nodeTree);
				this.TreeOutlineView.DataSource = treeDataSourceObj;
				this.TreeOutlineView.Delegate = new TreeDelegate(treeDataSourceObj);
				tableDataSourceObj = new TableDataSource();
				AddFolderFlag = 0;

			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.AFN01");
			}

			try
			{
				// Tab 0 shows the preview; FromSaveDlg switches to tab 1 for the export status.
				NSTabViewItem objS = TabView.Item(0); // import Tab
				TabView.Select(objS);
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.FSD03");
			}
		}

		/// <summary>
		/// Subscribes to the two notifications that drive an export. "From SaveDlg Prep" runs
		/// FromSaveDlgPrep to gather the checked folders, and "From SaveDlg" runs FromSaveDlg to
		/// start the worker. The prep notification has to come first, because only it fills the
		/// lists the worker walks.
		/// </summary>
		public override void ViewDidLoad()
		{
			try
			{
				NSNotificationCenter.DefaultCenter.AddObserver(new NSString("From SaveDlg"), FromSaveDlg);
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.VDL01");
			}

			try
			{
				NSNotificationCenter.DefaultCenter.AddObserver(new NSString("From SaveDlg Prep"), FromSaveDlgPrep);
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.VDL0202");
			}

			try
			{
				Tab22StopButton.Enabled = false;
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.VDL02");
			}

			try
			{
				// The root has no parent. State 1 is the default checkbox value that ResetNodes
				// also restores; State 2 marks a checked node.
				nodeTree.Parent = null;
				nodeTree.State = 1;
				iTableTreadFlag = 0;
				stopFlag = 0;
				deleteFlag = 0;
				curSelectedRowName = "";
				// Both stop buttons start disabled. ShowStopButton and EnableStopButton turn them
				// on when a worker starts.
				StopButton.Enabled = false;
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.VDL04");
			}

			try
			{
				// Contact and calendar detail fields stay hidden until TableViewClick shows a row
				// of that kind.
				DisableConUI();
				DisableCalUI();
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.VDL05");
			}

			try
			{
				NSTabViewItem objS = TabView.Item(0); // import Tab
				TabView.Select(objS);
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.VDL06");
			}

			base.ViewDidLoad();
		}

		/// <summary>
		/// Called as the view goes away. When the window's close button reads the On state, the
		/// process is ended at once with Kill. downFlag is set in every case, so the next
		/// ViewWillAppear skips its setup.
		/// </summary>
		public override void ViewWillDisappear()
		{
			try
			{
				if (this.View.Window.StandardWindowButton(NSWindowButton.CloseButton).State == NSCellStateValue.On)
				{
					System.Diagnostics.Process.GetCurrentProcess().Kill();
				}
			}
			catch(Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.VWD01");
			}
			
			downFlag = true;
		}

		public override void ViewWillAppear()
		{
			base.ViewWillAppear();
			try
			{
				try
				{
					// After a disappear and appear pair, the setup below is skipped once. The
					// status data source and its rows therefore survive instead of being replaced.
					if (downFlag == true)
					{
						downFlag = false;
						return;
					}

					// CONFIGFILEPATH must be set before ReadEntryFromConfigFile runs, because that
					// method builds the config file's path from it.
					strConfigBasePath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
					CONFIGFILEPATH = strConfigBasePath + "/" + Constants.PRODUCTNAMEDIR;
					strProductType = ReadEntryFromConfigFile(Constants.CONFIGFILE, "PType:");
					// Any value other than "2", including the "1" returned for a missing file,
					// gets the demo title.
					if (strProductType == "2")
					{
						SetWindowTitle(Constants.STANDARD_PRODUCTNAME);
					}
					else
					{
						SetWindowTitle(Constants.PRODUCTNAMEDEMO);
					}
				}
				catch (Exception ex)
				{
					var s = String.Format("{0} exception caught", ex);
					Log.WriteErrorLog(" " + s + " in VC.VWA01");
				}
			

				try
				{
					NSTabViewItem objS = TabView.Item(0); // import Tab
					TabView.Select(objS);
				}
				catch (Exception ex)
				{
					var s = String.Format("{0} exception caught", ex);
					Log.WriteErrorLog(" " + s + " in VC.VWA02");
				}

				try
				{
					// Makes the Desktop product folder if it is missing. The completion handlers
					// and the reports button open SavingLog.txt in that folder.
					string strPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
					strPath = strPath + "/TalsaTix/" + Constants.PRODUCTNAMEDIR;
					if (Directory.Exists(strPath) == false)
					{
						Directory.CreateDirectory(strPath);
					}
				}
				catch (Exception ex)
				{
					var s = String.Format("{0} exception caught", ex);
					Log.WriteErrorLog(" " + s + " in VC.VWA03");
				}

				// A fresh status data source on each full appearance; the early return above keeps
				// the old one.
				Tab22DataSourceObj = new Tab22TableDataSource();
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.VWA04");
			}
		}

		public override NSObject RepresentedObject
		{
			get
			{
				return base.RepresentedObject;
			}
			set
			{
				base.RepresentedObject = value;
			}
		}

		/// <summary>
		/// Rebuilds the whole status table on the main thread from the per-folder lists. Row k is
		/// added only when all four lists already hold index k. ExportedItemName is filled for
		/// every queued folder up front, while the other lists grow as the worker reaches each
		/// folder, so this check keeps a folder that is not yet fully recorded from breaking the
		/// loop.
		/// </summary>
		public void UpdateExportStatus()
		{
			try
			{
				Tab22DataSourceObj.Tab22TableList.Clear();

				for (int i = 0; i < iFileCountForDispaly; i++)
				{
					if (ExportedItemName.Count >= i + 1 && TotMailCountList.Count >= i + 1 && AttCountList.Count >= i + 1 && ExportedStatusList.Count >= i + 1)
					{
						Tab22DataSourceObj.Tab22TableList.Add(new Tab22Table(ExportedItemName[i], TotMailCountList[i].ToString(), AttCountList[i].ToString(), ExportedStatusList[i]));
					}
				}
				// The data source and a new delegate are attached on every call. Then the table is
				// reloaded and scrolled to the newest row, index iFileCountForDispaly - 1.
				this.Tab22Table.DataSource = Tab22DataSourceObj;
				this.Tab22Table.Delegate = new Tab22TableDelegate(Tab22DataSourceObj);
				this.Tab22Table.ReloadData();
				this.Tab22Table.ScrollRowToVisible(iFileCountForDispaly - 1);
			}

			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.UES01");
			}
		}

		/// <summary>
		/// Resets the selection lists and walks the tree from the root with GetSelectedItems to
		/// queue every checked folder that holds messages. The run-result lists are not cleared
		/// here; bkThreadSavingPst clears them when it starts.
		/// </summary>
		public 	void FromSaveDlgPrep(NSNotification nSNotification)
		{
			try
			{
				inputListFin.Clear();
				inputListFinRelativeDir.Clear();
				inputListFinFileName.Clear();
				inputListFinFolderPath.Clear();
				ExportedItemName.Clear();
				AttRemoveList.Clear();
				GetSelectedItems(nodeTree);

			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.FSD01");
			}

			try
			{
				// Nothing is queued, so the handler warns and sets Constants.iContinueFlag to 1.
				// That flag is the only outcome this handler leaves, since a notification handler
				// returns nothing.
				if (inputListFin.Count <= 0)
				{
					new NSAlert()
					{
						AlertStyle = NSAlertStyle.Warning,
						Icon = NSImage.ImageNamed(NSImageName.Caution),
						InformativeText = "You have not selected any file/folders. Please select mbox file/folder(s) from left side tree explorer.",
						MessageText = "Details Missing"
					}.RunModal();

					Constants.iContinueFlag = 1;
					return;
				}
				return;
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.FSD02");
			}
		}

		/// <summary>
		/// Starts an export. It shows the status tab, creates a dated output subfolder and hides
		/// the close button. Then it hands the work to bkThreadSavingPst on a BackgroundWorker so
		/// the UI stays responsive.
		/// </summary>
		public void FromSaveDlg(NSNotification nSNotification)
		{
			try
			{
				NSTabViewItem objS = TabView.Item(1);
				TabView.Select(objS);
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.FSD03");
			}

			try
			{
				DateTime dt = DateTime.Now;
				// Entry 15 of the current culture's date-time format strings names the run's
				// subfolder, so its text depends on the user's locale. The name is appended to the
				// value already in Constants.savingDestPath, and the completion alerts show that
				// extended path.
				string[] days = dt.GetDateTimeFormats();
				string strTD = days[15];
				Constants.savingDestPath = Constants.savingDestPath + "/" + strTD;
				Directory.CreateDirectory(Constants.savingDestPath);
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.FSD.04");
			}


			try
			{
				// The close button stays hidden until one of the completion handlers calls
				// ShowXButton.
				HideXButton();
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.FSD05");
			}
			

			
			

			// BackgroundWorker runs bkThreadSavingPst on a thread-pool thread; nothing here waits
			// for it.
			var bk = new BackgroundWorker();
			bk.DoWork += new DoWorkEventHandler(bkThreadSavingPst);
			bk.RunWorkerAsync();
		}

		/// <summary>
		/// Main-thread update of the "n / total" text for the current folder. The total is read at
		/// iFileCountForDispaly - 1, which equals iFileCount while that folder's messages are
		/// processed. The bar moves only when the total is above zero.
		/// </summary>
		public void UpdateExtractionCount()
		{
			try
			{
				ProgressStatusText.StringValue = iCurMessageCountGlobal.ToString() + " / " + TotMailCountList[iFileCountForDispaly - 1].ToString();
				if (TotMailCountList[iFileCountForDispaly - 1] > 0)
				{
					UpdateProgressBar();
				}
				return;
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.UEC01");
			}
		}

		/// <summary>
		/// Bar value = ProgressValue * messages done. Example: 120 messages give ProgressValue
		/// 0.8333, and after 60 messages the bar is at 50.
		/// </summary>
		public void UpdateProgressBar()
		{
			try
			{
				ProgressBar.DoubleValue = (ProgressValue * iCurMessageCountGlobal);
				return;
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in UPB.01");
			}
		}

		/// <summary>
		/// Called only after the folder loop ends without an exception. The bar ends full even when
		/// the last folder was stopped, skipped or empty.
		/// </summary>
		public void UpdateProgressBarOnComplete()
		{
			try
			{
				ProgressBar.DoubleValue = 100;
				return;
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in UPBOC.01");
			}
		}

		/// <summary>
		/// Background worker for the extract/remove run. It walks inputListFin in order, and
		/// iFileCount indexes the parallel lists (inputListFinRelativeDir, inputListFinFileName,
		/// inputListFinFolderPath, ExportedItemName, TotMailCountList, ExportedStatusList,
		/// TotExportedCountList, AttCountList), so every file must append exactly one entry to each
		/// status list before iFileCount is incremented.
		/// </summary>
		private void bkThreadSavingPst(object sender, DoWorkEventArgs eArgs)
		{
			try
			{
				Log.WriteLog("\n\n");
				Log.WriteLog("----------------------------------------------");
				Log.WriteLog("Start Date & Time : " + DateTime.Now.ToString());
				Log.WriteLog("----------------------------------------------");
				Log.WriteLog("\n");

				// AttSaveType selects the mode for the whole run. Mode 1 saves attachments to
				// disk, mode 2 writes a copy of each folder without the matching attachments, and
				// mode 3 does both. Other values log no mode line.
				if (Constants.AttSaveType == 1)
				{
					Log.WriteLog("Processing type: PST Attachment Extraction");
				}

				if (Constants.AttSaveType == 2)
				{
					Log.WriteLog("Processing type: PST Attachment Removal");
				}
				if (Constants.AttSaveType == 3)
				{
					Log.WriteLog("Processing type: PST Attachment Extraction & Removal");
				}
				Log.WriteLog("\n");
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.Thread01");
			}

			try
			{
				// Run-wide counters and the run-result lists restart from zero here, not in
				// FromSaveDlgPrep.
				iFileCount = 0;
				iFileCountForDispaly = 0;
				TotMailCountList.Clear();
				TotExportedCountList.Clear();
				ExportedStatusList.Clear();
				AttCountList.Clear();
				iTotalMailCountExported = 0;
				iExportedMailCount = 0;
				ProgressValue = 0;
				bStopFlag = false;
				iTotAttCountGlobal = 0;

				// Values are shown through BeginInvokeOnMainThread, which queues the call on the
				// main thread and returns at once.
				this.BeginInvokeOnMainThread(() =>
				{
					UpdateAttCounter();
					return;
				});

			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.Thread02");
			}

			try
			{
				this.BeginInvokeOnMainThread(() =>
				{
					ShowStopButton();
					return;
				});
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.Thread03");
			}

			
			try
			{
				// One pass per queued folder, in the order GetSelectedItems found them. The stop
				// flag and the trial cap are checked here and again between pages and messages, so
				// a stop waits for the current message to finish.
				foreach (Node obj in inputListFin) //file read loop
				{
					if(bStopFlag == true)
					{
						break;
					}
					if (strProductType == "1")
					{
						// The cap is checked only between messages, and one message's attachments
						// are handled together. A message with several attachments can therefore
						// carry the total past 20, for example from 19 to 24.
						if (iTotAttCountGlobal >= 20)
						{
							break;
						}
					}

					curMsgCount = 0;
					iTotAttCount = 0;
					// ProgressValue 1 with a count of 0 makes the queued UpdateProgressBar reset
					// the bar to 0 for the new folder. The real per-message value is set once the
					// folder's size is known.
					ProgressValue = 1;
					iCurMessageCountGlobal = 0;
					iExportedMailCount = 0;

					this.BeginInvokeOnMainThread(() =>
					{
						UpdateProgressBar();
						return;
					});

					string relativeDir = "";
					string fileName = "";
					string folderPath = "";
					string topDir = "";
					string destPath = "";



					try
					{
						
						// Index iFileCount matches this node because GetSelectedItems appended the
						// lists together. Output goes under the destination joined with the
						// relative directory, for example <dest>/Mail for a file /Data/Mail/a.pst
						// added on its own.
						relativeDir = inputListFinRelativeDir[iFileCount];
						fileName = inputListFinFileName[iFileCount];
						folderPath = inputListFinFolderPath[iFileCount];
						
						destPath = Constants.savingDestPath;

						destPath = destPath + "/" + relativeDir;
					}
					catch (Exception ex)
					{
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " in VC.Thread.04");
					}

					try
					{
						Directory.CreateDirectory(destPath);
					}
					catch (Exception ex)
					{
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " in VC.Thread.05");
					}
					
					// Every early exit for a folder follows one pattern: insert one entry into
					// each of the four result lists at iFileCount, raise both counters, refresh
					// the table and continue. Leaving out any of those steps would leave the lists
					// out of line with inputListFin.
					if (Directory.Exists(destPath) == false)
					{
						Log.WriteErrorLog(" Error in VC.Thread.0501");
						TotMailCountList.Insert(iFileCount, 0);
						ExportedStatusList.Insert(iFileCount, "Error");
						TotExportedCountList.Insert(iFileCount, 0);
						AttCountList.Insert(iFileCount, 0);
						iFileCountForDispaly++;
						iFileCount++;
						this.BeginInvokeOnMainThread(() =>
						{
							UpdateExportStatus();
							return;
						});
						continue;
					}
					// The output mailbox keeps the source file's name, so several checked folders
					// of one source share one output file. The first folder creates it and the
					// later ones open it.
					string destPathFinal = destPath + "/" + fileName;

					// Assumes fileName ends in a four-character extension such as ".pst" or ".ost".
					// A shorter name throws here, and the outer catch then ends the whole run.
					topDir = fileName.Remove(fileName.Length - 4); //remove .pst

					// Saved attachments go into a folder named after the source file without its
					// extension, next to the output mailbox, for example <dest>/Mail/a for a.pst.
					string destFolder = destPath + "/" + topDir;


					if (Constants.AttSaveType != 2)
					{
						try
						{
							Directory.CreateDirectory(destFolder);
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in VC.Thread.0502");
							// If that folder cannot be made, attachments are written into destPath
							// itself.
							destFolder = destPath;
						}
					}				

					PersonalStorage pstTempFin = null;
					FolderInfo root = null;

					// Modes 2 and 3 need a writable output mailbox. Mode 1 only writes attachment
					// files and leaves pstTempFin and root null.
					if (Constants.AttSaveType != 1)
					{
						try
						{
							if (System.IO.File.Exists(destPathFinal) == false)
							{
								// A new file is created in Unicode format, with the source file's
								// base name as the store's display name.
								pstTempFin = PersonalStorage.Create(destPathFinal, FileFormatVersion.Unicode);
								pstTempFin.Store.ChangeDisplayName(topDir);
								root = pstTempFin.RootFolder;
							}
							else
							{
								pstTempFin = PersonalStorage.FromFile(destPathFinal);
								root = pstTempFin.RootFolder;
							}
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in VC.Thread.06");
						}

						// pstTempFin is still null only if creating or opening threw, so the
						// folder is marked Error and skipped.
						if (pstTempFin == null)
						{
							Log.WriteErrorLog(" Error in VC.Thread.0601");
							TotMailCountList.Insert(iFileCount, 0);
							ExportedStatusList.Insert(iFileCount, "Error");
							TotExportedCountList.Insert(iFileCount, 0);
							AttCountList.Insert(iFileCount, 0);
							iFileCountForDispaly++;
							iFileCount++;
							this.BeginInvokeOnMainThread(() =>
							{
								UpdateExportStatus();
								return;
							});
							continue;
						}
					}
						
					if (Constants.AttSaveType != 1)
					{
						try
						{

							// Rebuilds the source folder path (segments separated by '/') inside
							// the output mailbox. Each segment is reused if it exists and
							// created if not. Example: "Inbox/Work" yields Inbox, then Work under
							// it, and root ends at Work.
							int iter = 0;
							string str = folderPath;
							while(iter != -1)
							{
								iter = str.IndexOf('/');
								if (iter != -1)
								{
									string sRootTemp = str.Substring(0, iter);
									FolderInfo subFolderTemp = root.GetSubFolder(sRootTemp, true);
									if (subFolderTemp == null)
									{
										root = root.AddSubFolder(sRootTemp);
									}
									else
									{
										root = subFolderTemp;
									}

									// Dropping the segment and its '/' leaves the rest of the path
									// for the next pass. The last segment takes the else branch
									// and ends the loop.
									str = str.Remove(0, iter + 1);
								}
								else
								{
									FolderInfo subFolderTemp = root.GetSubFolder(str, true);
									if (subFolderTemp == null)
									{
										root = root.AddSubFolder(str);
										break;
									}
									else
									{
										root = subFolderTemp;
										break;
									}
								}
							}
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in VC.Thread08");
							// The output mailbox opened above is released before the folder is
							// skipped.
							pstTempFin.Dispose();
							TotMailCountList.Insert(iFileCount, 0);
							ExportedStatusList.Insert(iFileCount, "Error");
							TotExportedCountList.Insert(iFileCount, 0);
							AttCountList.Insert(iFileCount, 0);
							iFileCountForDispaly++;
							iFileCount++;
							this.BeginInvokeOnMainThread(() =>
							{
								UpdateExportStatus();
								return;
							});
							continue;
						}
					}

					

					FolderInfo PSfolderInfo = null;
					PersonalStorage pstTemp = null;
					FolderInfo RootfolderInfo = null;

					int totalCount = 0;
					FolderInfo folderInfoTemp = null;

					try
					{
						// The node carries the source mailbox and folder handles that AddFiles or
						// FillDataForTree opened when the tree was built. A retry further down may
						// replace them.
						PSfolderInfo = obj.PSfolderInfo;
						pstTemp = obj.pst;
						RootfolderInfo = obj.RootfolderInfo;
					}
					catch (Exception ex)
					{
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " in VC.Thread.09");
						TotMailCountList.Insert(iFileCount, 0);
						ExportedStatusList.Insert(iFileCount, "Error");
						TotExportedCountList.Insert(iFileCount, 0);
						AttCountList.Insert(iFileCount, 0);
						iFileCountForDispaly++;
						iFileCount++;
						this.BeginInvokeOnMainThread(() =>
						{
							UpdateExportStatus();
							return;
						});
						continue;
					}

					try
					{
						// A node built for a mailbox's root folder holds that same folder as
						// PSfolderInfo and RootfolderInfo, and the folder is used directly. Any
						// other node holds its folder and that folder's parent, and the folder is
						// fetched again from the parent by display name before its ContentCount is
						// read.
						if (pstTemp.RootFolder == RootfolderInfo)
						{
							if (PSfolderInfo == RootfolderInfo)
							{
								totalCount = PSfolderInfo.ContentCount;
								folderInfoTemp = PSfolderInfo;
							}
							else
							{
								folderInfoTemp = RootfolderInfo.GetSubFolder(PSfolderInfo.DisplayName);
								totalCount = folderInfoTemp.ContentCount;
							}
						}
						else
						{
							folderInfoTemp = RootfolderInfo.GetSubFolder(PSfolderInfo.DisplayName);
							totalCount = folderInfoTemp.ContentCount;
						}
					}
					catch (Exception ex)
					{
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " in VC.Thread.0901");
						pstTempFin?.Dispose();
						TotMailCountList.Insert(iFileCount, 0);
						ExportedStatusList.Insert(iFileCount, "Error");
						TotExportedCountList.Insert(iFileCount, 0);
						AttCountList.Insert(iFileCount, 0);
						iFileCountForDispaly++;
						iFileCount++;
						this.BeginInvokeOnMainThread(() =>
						{
							UpdateExportStatus();
							return;
						});
						continue;
					}

					// From here on, PSfolderInfo is the fetched folder that pages are read from.
					PSfolderInfo = folderInfoTemp;

					// An empty folder gets a "no data" row instead of "Error". GetSelectedItems
					// already requires EmailCount above 0, so this case is a folder whose current
					// ContentCount is 0.
					if (totalCount <= 0)
					{
						iTableTreadFlag = 0;
						Log.WriteErrorLog(" error in VC.Thread0902");
						pstTempFin?.Dispose();
						TotMailCountList.Insert(iFileCount, 0);
						ExportedStatusList.Insert(iFileCount, "no data");
						TotExportedCountList.Insert(iFileCount, 0);
						AttCountList.Insert(iFileCount, 0);
						iFileCountForDispaly++;
						iFileCount++;
						this.BeginInvokeOnMainThread(() =>
						{
							UpdateExportStatus();
							return;
						});
						continue;
					}
					// On this path the row starts as InProgress, with its processed-message and
					// attachment entries at 0. CheckAtt and the message loop can then overwrite
					// index iFileCount in place.
					iFileCountForDispaly++;
					TotMailCountList.Insert(iFileCount, totalCount);
					ProgressValue = 100.0 / totalCount;
					ExportedStatusList.Insert(iFileCount, "InProgress");
					TotExportedCountList.Insert(iFileCount, 0);
					AttCountList.Insert(iFileCount, 0);
					this.BeginInvokeOnMainThread(() =>
					{
						UpdateExportStatus();
						return;
					});

					int msgIter = 0;
					// Messages are read in pages of up to 50, and a smaller folder is read as one
					// page of its full size. Example: for 120 messages the offsets requested are
					// 0, 50, 100 and then 150.
					int retLimit = 50;

					if (retLimit > totalCount)
					{
						retLimit = totalCount;
					}

					// msgIter is never compared with totalCount here. The loop leaves through the
					// stop flag, the trial cap or a null page.
					while (true)
					{
						if (bStopFlag == true)
						{
							break;
						}
						if (strProductType == "1")
						{
							if (iTotAttCountGlobal >= 20)
							{
								break;
							}
						}

						try
						{
							MessageInfoCollection msgInfoColl = null;
							int retryCount = 0;
							// Retries the page read up to about seven times. On each failure the
							// source file is reopened and the folder is located again by display
							// name, and the node keeps the new handles for later use. A read past
							// the folder's end is not retried: it ends the folder.
							while (true)
							{
								try
								{
									msgInfoColl = PSfolderInfo.GetContents(msgIter, retLimit);
									break;
								}
								catch (Exception ex)
								{
									if (retryCount > 5 || msgIter >= totalCount)
									{
										break;
									}
									var s = String.Format("{0} exception caught", ex);
									Log.WriteErrorLog(" " + s + " VC.Thread.10");

									//Open it once again to fix the issue with Aspose API
									PersonalStorage objTemp = PersonalStorage.FromFile(obj.FullPath, false);
									FolderInfo rootFolderTemp = objTemp.RootFolder;

									String strDisplayNameTemp = rootFolderTemp.DisplayName;

									Int32 ifound = 0;
									FolderInfo objfolderInfoOut = null;
									FolderInfo objfolderInfoOutRoot = null;
									if (rootFolderTemp.HasSubFolders == true)
									{
										// Only folders below the reopened root are searched, so a
										// folder that is the mailbox root itself is never found
										// and the reopened copy is disposed.
										SearchFolderInPST(PSfolderInfo.DisplayName, rootFolderTemp, ref ifound, ref objfolderInfoOut, ref objfolderInfoOutRoot);
									}

									if (ifound == 1)
									{
										// PSfolderInfo now points into the reopened copy, fetched
										// through the parent that the search returned.
										PSfolderInfo = objfolderInfoOutRoot.GetSubFolder(objfolderInfoOut.DisplayName);
										// A copy opened by an earlier retry is replaced; the
										// handle the tree shares (pstTemp) stays open.
										if (obj.pst != pstTemp)
										{
											obj.pst.Dispose();
										}
										obj.pst = objTemp;
										obj.PSfolderInfo = objfolderInfoOut; //storing foldernames
										obj.RootfolderInfo = objfolderInfoOutRoot;
										
									}
									else
									{
										objTemp.Dispose();
									}

									retryCount++;
								}
							}

							// A null page after the retries means there are no more pages for this
							// folder.
							if (msgInfoColl == null)
							{
								break;
							}
							foreach (MessageInfo msgInfo in msgInfoColl) //message loop
							{
								bool bEmailStatus = false;
								if (bStopFlag == true)
								{
									break;
								}
								if (strProductType == "1")
								{
									if (iTotAttCountGlobal >= 20)
									{
										break;
									}
								}
								try
								{
									MapiMessage mapiMsg = null;
									MailConversionOptions conversionOptions = null;
									MailMessage eml = null;
									try
									{
										
										mapiMsg = pstTemp.ExtractMessage(msgInfo);
										// Counted before conversion and filtering, so the progress
										// text counts every extracted message, kept or not.
										iCurMessageCountGlobal++;
										this.BeginInvokeOnMainThread(() =>
										{
											UpdateExtractionCount();
											return;
										});
										// The filters read From, To, Subject, Date and size from
										// the converted MailMessage, while attachments are handled
										// on mapiMsg.
										conversionOptions = new MailConversionOptions();
										conversionOptions.ConvertAsTnef = false;
										eml = mapiMsg.ToMailMessage(conversionOptions);
										bool filterStatus = true;

										try
										{
											// With filtering on, each later check runs only while
											// filterStatus is still true, so the enabled checks
											// combine with AND. A check that is off, or whose text
											// is empty, leaves the status unchanged. Example:
											// Check1 "sales" and Check3 "invoice" pass a message
											// from a sales address with the subject "Re: invoice".
											if (Constants.FilterRoot == 1)
											{
												//filter enable
												if (Constants.Check1 == 1 && Constants.Check1Text.Length > 0)
												{
													// IndexOf(string) is case-sensitive, so "Sales" in
													// the address does not match "sales".
													if (eml.From.Address.IndexOf(Constants.Check1Text) < 0)
													{
														filterStatus = false;
													}
													else
													{
														filterStatus = true;
													}
												}

												// Check2Text only gates this test. The To addresses
												// are matched against every entry of
												// Constants.ToList, and one address containing one
												// entry is enough to pass.
												if (Constants.Check2 == 1 && filterStatus == true && Constants.Check2Text.Length > 0) //right now only checking of list with text file.
												{
													int iTo = 0;
													MailAddressCollection tolist = eml.To;
													foreach (string obj1 in Constants.ToList)
													{
														foreach (MailAddress item in tolist)
														{
															if (item.ToString().Contains(obj1))
															{
																filterStatus = true;
																iTo = 1;
																break;
															}
														}
														if (iTo == 1)
														{
															break;
														}
													}

													if (iTo == 0)
													{
														filterStatus = false;
													}
												}

												if (Constants.Check3 == 1 && filterStatus == true && Constants.Check3Text.Length > 0)
												{
													if (eml.Subject.IndexOf(Constants.Check3Text) < 0)
													{
														filterStatus = false;
													}
													else
													{
														filterStatus = true;
													}
												}

												if (Constants.Check4 == 1 && filterStatus == true)
												{
													// CheckSize passes only messages smaller than the
													// configured limit.
													if (CheckSize(eml) == true)
													{
														filterStatus = true;
													}
													else
													{
														filterStatus = false;
													}
												}

												if (Constants.Check5 == 1 && filterStatus == true)
												{
													// CheckDate compares calendar days only, with the
													// start day included and the end day excluded.
													if (CheckDate(eml.Date) == true)
													{
														filterStatus = true;
													}
													else
													{
														filterStatus = false;
													}
												}

												// Attachments are handled only for messages that
												// passed. CheckAtt applies the attachment filters
												// and removes queued attachments from mapiMsg, so it
												// must run before mapiMsg is added to the output
												// below.
												if (filterStatus == true) //check for attachments
												{
													bEmailStatus = false;
													CheckAtt(ref eml, ref mapiMsg, ref bEmailStatus, destFolder);
												}
											}
											else
											{
												//filter disable
												filterStatus = true;
												bEmailStatus = false;
												// Without filtering, every named attachment is
												// saved, removed or both, depending on the mode.
												CheckAttWithoutFilter(ref eml, ref mapiMsg, ref bEmailStatus, destFolder);
											}


										}
										catch (Exception ex)
										{
											var s = String.Format("{0} exception caught", ex);
											Log.WriteErrorLog(" " + s + " in VC.Thread12");
											// Any exception in the filters or the attachment step
											// leaves the message out of the output mailbox.
											filterStatus = false;
										}

										// In modes 2 and 3, only messages that passed the filters
										// are written, so the output mailbox holds none of the
										// filtered-out messages. root is the rebuilt folder inside
										// the output mailbox.
										if (filterStatus == true && Constants.AttSaveType != 1)
										{
											try
											{
												root.AddMessage(mapiMsg);
											}
											catch (Exception ex)
											{
												var s = String.Format("{0} exception caught", ex);
												Log.WriteErrorLog(" " + s + " in VC.Thread13");
												// A failed write skips the processed count for this
												// message.
												continue;
											}
										}
										
										try
										{
											// bEmailStatus is true when at least one attachment
											// was saved or removed. Only such messages count as
											// processed in the status table and the log.
											if (bEmailStatus == true)
											{
												iExportedMailCount++;
												TotExportedCountList[iFileCount] = iExportedMailCount;
												iTotalMailCountExported++;

												this.BeginInvokeOnMainThread(() =>
												{
													UpdateExportStatus();
													return;
												});
											}
										}
										catch (Exception ex)
										{
											var s = String.Format("{0} exception caught", ex);
											Log.WriteErrorLog(" " + s + " in VC.Thread1301");
										}
										


									}
									catch (Exception ex)
									{
										var s = String.Format("{0} exception caught", ex);
										Log.WriteErrorLog(" " + s + " VC.Thread.14");
										continue;
									}
								}
								catch (Exception ex)
								{
									var s = String.Format("{0} exception caught", ex);
									Log.WriteErrorLog(" " + s + " VC.Thread.15");
								}
							}

							if (bStopFlag == true)
							{
								break;
							}
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " VC.Thread.16");
						}
						msgIter += retLimit;
					}

					try
					{
						// The output mailbox is closed once the folder's pages are done.
						if (pstTempFin != null)
						{
							pstTempFin.Dispose();
						}
					}
					catch (Exception ex)
					{
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " VC.Thread.17");
					}

					// These reads rely on the entries inserted for this index. ExportedItemName
					// gives the folder as the source path joined with the folder path.
					Log.WriteLog("Path : " + ExportedItemName[iFileCount]);
					Log.WriteLog("Total Emails Processed : " + TotExportedCountList[iFileCount].ToString() + "/" + TotMailCountList[iFileCount].ToString());
					if (Constants.AttSaveType == 1)
					{
						Log.WriteLog("Total Attachments saved : " + iTotAttCount.ToString());
					}
					else if (Constants.AttSaveType == 2)
					{
						Log.WriteLog("Total Attachments Removed : " + iTotAttCount.ToString());
					}
					else if (Constants.AttSaveType == 3)
					{
						// Mode 3 counts an attachment once, when it is saved, so the same number
						// is logged under both headings.
						Log.WriteLog("Total Attachments saved : " + iTotAttCount.ToString());
						Log.WriteLog("Total Attachments Removed : " + iTotAttCount.ToString());
					}

					Log.WriteLog("\n");
					Log.WriteLog("----------------------------------------------");
					Log.WriteLog("\n");

					// An exit through the trial cap leaves bStopFlag false, so that folder is
					// still marked Complete. Only the stop button marks a folder Aborted.
					if (bStopFlag == true)
					{
						ExportedStatusList[iFileCount] = "Aborted";
					}
					else
					{
						ExportedStatusList[iFileCount] = "Complete";
					}

					this.BeginInvokeOnMainThread(() =>
					{
						UpdateExportStatus();
						return;
					});

					// The index moves on only after this folder's status entries were written,
					// which keeps iFileCount in line with inputListFin.
					iFileCount++;
				}

				this.BeginInvokeOnMainThread(() =>
				{
					UpdateProgressBarOnComplete();
					return;
				});

				Log.WriteLog("Destination Path : " + Constants.savingDestPath);
				
				if (Constants.AttSaveType == 1)
				{
					Log.WriteLog("Total Attachments saved : " + iTotAttCountGlobal.ToString());
				}
				else if (Constants.AttSaveType == 2)
				{
					Log.WriteLog("Total Attachments Removed : " + iTotAttCountGlobal.ToString());
				}
				else if (Constants.AttSaveType == 3)
				{
					Log.WriteLog("Total Attachments saved : " + iTotAttCountGlobal.ToString());
					Log.WriteLog("Total Attachments Removed : " + iTotAttCountGlobal.ToString());
				}

				Log.WriteLog("\n");

				if (bStopFlag == true)
				{
					Log.WriteLog("Processing was aborted.");
				}
				else
				{
					Log.WriteLog("Processing completed successfully");
				}
			}
			catch (Exception ex)
			{
				// An exception escaping a folder ends the whole run. Later folders get no status
				// row, and the error alert replaces the normal one.
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.Thread18");
				this.BeginInvokeOnMainThread(() =>
				{
					OnExportCompleteInCaseOfError(); //on complete action
					return;
				});
				return;
			}

			this.BeginInvokeOnMainThread(() =>
			{
				OnExportComplete(); //on complete action
				return;
			});
			
		}

		/// <summary>
		/// Depth-first search below folderInfo for the first subfolder whose display name equals
		/// folderName exactly. Each child is compared before the search descends into it, and once
		/// ifound is 1 every level returns. The ref arguments return the folder and its direct
		/// parent, so the caller can fetch the folder again from that parent. folderInfo itself is
		/// never compared.
		/// </summary>
		public void SearchFolderInPST(String folderName, FolderInfo folderInfo, ref Int32 ifound, ref FolderInfo folderInfoOut, ref FolderInfo folderInfoOutRoot)
		{
			if (ifound == 1)
			{
				return;
			}

			if (folderInfo.HasSubFolders == true)
			{
				foreach (FolderInfo objInfo in folderInfo.GetSubFolders())
				{
					if (ifound == 1)
					{
						return;
					}
					if (objInfo.DisplayName == folderName)
					{
						ifound = 1;
						folderInfoOut = objInfo;
						folderInfoOutRoot = folderInfo;
						return;
					}
					SearchFolderInPST(folderName, objInfo, ref ifound, ref folderInfoOut, ref folderInfoOutRoot);
				}
			}
		}

		/// <summary>
		/// Measures the message by saving it as EML into memory and returns true only when the byte
		/// count is below the limit. Check4SizeType 1 means kilobytes, 2 megabytes, anything else
		/// bytes. Example: 2.5 with type 2 gives 2,621,440 bytes, and a message of exactly that
		/// size fails. Any exception returns false, which filters the message out.
		/// </summary>
		public bool CheckSize(Aspose.Email.MailMessage obj)
		{
			try
			{
				System.IO.MemoryStream mmsTemp = new System.IO.MemoryStream();
				obj.Save(mmsTemp, Aspose.Email.SaveOptions.DefaultEml);
				long Size = mmsTemp.Length;

				double SizeD = Constants.Check4SizeDouble;

				if (Constants.Check4SizeType == 1)
				{
					SizeD = SizeD * 1024; //KB
				}
				if (Constants.Check4SizeType == 2)
				{
					SizeD = SizeD * 1024 * 1024; //MB
				}

				long SizeL = Convert.ToInt64(SizeD);

				if (Size < SizeL)
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in CS001");
			}
			return false;
		}

		/// <summary>
		/// True when the mail's calendar day lies from the start day up to, but not including, the
		/// end day; times of day are dropped. Example: start on day 1 and end on day 10 of a month
		/// accepts day 1 at 23:59 and day 9, but rejects day 10 at 08:00. The bounds come from
		/// Constants.Check3SD and Check3ED, and any exception returns false.
		/// </summary>
		public bool CheckDate(System.DateTime mailDate)
		{
			try
			{
				DateTime startDate = Constants.Check3SD;
				DateTime endDate = Constants.Check3ED;

				DateTime startDay = new DateTime(startDate.Year, startDate.Month, startDate.Day);
				DateTime mailDay = new DateTime(mailDate.Year, mailDate.Month, mailDate.Day);

				if (DateTime.Compare(mailDay, startDay) >= 0)
				{
					DateTime endDay = new DateTime(endDate.Year, endDate.Month, endDate.Day);
					if (DateTime.Compare(mailDay, endDay) < 0)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in CD001");
				return false;
			}
		}

		/// <summary>
		/// Scans one message's attachments with the attachment filters and handles each one by
		/// mode. The return value is always false; bStatus carries the result and is set true when
		/// any attachment was saved or removed. obj is not read. Attachments are only queued during
		/// the scan and removed from mapiObj afterwards, so the collection is not changed while it
		/// is being enumerated.
		/// </summary>
		public bool CheckAtt(ref Aspose.Email.MailMessage obj, ref MapiMessage mapiObj, ref bool bStatus, string path)
		{
			try
			{
				bStatus = false;
				AttRemoveList.Clear();
				if (mapiObj.Attachments.Count > 0)
				{
					foreach (MapiAttachment att in mapiObj.Attachments)
					{
						try
						{
							bool eFlag = true;
							bool sFlag = true;

							string sFileName = string.Empty;
							// The first non-null of LongFileName, DisplayName and FileName names
							// the attachment. If that name is empty, or all three are null, the
							// attachment is neither saved nor removed.
							if (att.LongFileName != null)
							{
								sFileName = att.LongFileName;
							}
							else if (att.DisplayName != null)
							{
								sFileName = att.DisplayName;
							}
							else if (att.FileName != null)
							{
								sFileName = att.FileName;
							}

							if (sFileName.Length > 0)
							{
								// Trims the name and replaces characters that are invalid or
								// awkward in file names with '_'. Example: "Q1: plan/v2.xlsx"
								// becomes "Q1_ plan_v2.xlsx".
								sFileName = sFileName.Trim();
								sFileName = sFileName.Replace(':', '_');
								sFileName = sFileName.Replace('*', '_');
								sFileName = sFileName.Replace('?', '_');
								sFileName = sFileName.Replace('>', '_');
								sFileName = sFileName.Replace('<', '_');
								sFileName = sFileName.Replace('|', '_');
								sFileName = sFileName.Replace('"', '_');
								sFileName = sFileName.Replace('\\', '_');
								sFileName = sFileName.Replace('/', '_');
								sFileName = sFileName.Replace('\t', '_');
								sFileName = sFileName.Replace('\n', '_');
								string sFileType = string.Empty;
								string sFileNameWOExt = sFileName;

								int iter = -1;
								// Splits at the last dot and keeps the dot with the extension:
								// "a.b.pdf" gives ".pdf" and "a.b". A name without a dot has an
								// empty extension.
								iter = sFileName.LastIndexOf(".");
								if (iter != -1)
								{
									sFileType = sFileName.Substring(iter);
									sFileNameWOExt = sFileName.Substring(0, iter);
								}


								// Keeps only attachments whose extension equals an entry of
								// Constants.FilterExt, compared case-sensitively. sFileType
								// includes its dot, so entries must be in that form to match.
								if (Constants.Check62 == 1)
								{
									eFlag = false;
									foreach (string item in Constants.FilterExt)
									{
										if (sFileType == item)
										{
											eFlag = true;
											break;
										}
									}
								}

								// Keeps attachments whose saved byte size lies strictly between
								// the two limits, each converted as in CheckSize. Example: limits
								// of 10 KB and 1 MB keep a 200,000-byte file and drop one of
								// exactly 10,240 bytes. If sizing throws, sFlag stays false and
								// the attachment is skipped.
								if (Constants.Check63 == 1 && eFlag == true)
								{
									try
									{
										sFlag = false;
										MemoryStream mmsTemp = new MemoryStream();
										att.Save(mmsTemp);
										long Size = mmsTemp.Length;

										double SizeDAtt1 = Constants.Check63SizeDoubleAtt1;

										if (Constants.Check63SizeTypeAtt1 == 1)
										{
											SizeDAtt1 = SizeDAtt1 * 1024; //KB
										}
										if (Constants.Check63SizeTypeAtt1 == 2)
										{
											SizeDAtt1 = SizeDAtt1 * 1024 * 1024; //MB
										}

										long SizeLAtt1 = Convert.ToInt64(SizeDAtt1);


										double SizeDAtt2 = Constants.Check63SizeDoubleAtt2;

										if (Constants.Check63SizeTypeAtt2 == 1)
										{
											SizeDAtt2 = SizeDAtt2 * 1024; //KB
										}
										if (Constants.Check63SizeTypeAtt2 == 2)
										{
											SizeDAtt2 = SizeDAtt2 * 1024 * 1024; //MB
										}

										long SizeLAtt2 = Convert.ToInt64(SizeDAtt2);

										if (SizeLAtt1 < Size && Size < SizeLAtt2)
										{
											sFlag = true;
										}
									}
									catch (Exception ex)
									{
										var s = String.Format("{0} exception caught", ex);
										Log.WriteErrorLog(" " + s + " in CA01");
									}
								}

								if (Constants.AttSaveType != 2)
								{
									string sOutputPath = path + "/" + sFileName;
									// Picks a free name: the plain name first, then name_1 up to
									// name_500 before the extension. Example: with a.pdf and
									// a_1.pdf present, a_2.pdf is used. After 499 taken suffixes,
									// name_500 is used without checking.
									for (int i = 1; i <= 500; i++)
									{
										if (!File.Exists(sOutputPath))
										{
											break;
										}


										sOutputPath = path + "/" + sFileNameWOExt + "_" + i.ToString() + sFileType;
									}

									if (eFlag == true && sFlag == true)
									{

										// Only attachments that passed both filters are saved and
										// counted. AttCountList[iFileCount] exists because the
										// worker inserted it before the folder's first page.
										att.Save(sOutputPath);
										bStatus = true;
										iTotAttCount++;
										AttCountList[iFileCount] = iTotAttCount;
										iTotAttCountGlobal++;
										this.BeginInvokeOnMainThread(() =>
										{
											UpdateAttCounter();
											return;
										});

										// Mode 3 queues only what was saved; a failed save throws
										// to the catch below, and the attachment stays in the
										// message.
										if (Constants.AttSaveType == 3)
										{
											AttRemoveList.Add(att);
										}
									}
								}
								else if (Constants.AttSaveType == 2 && eFlag == true && sFlag == true)
								{
									// Mode 2 saves nothing and queues every attachment that passes
									// the filters.
									AttRemoveList.Add(att);
								}
							}
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in CA02");
						}
					}

					// Removal runs after the scan. In mode 2 attachments are counted here, since
					// none were counted at save time.
					foreach (MapiAttachment att in AttRemoveList)
					{
						try
						{
							mapiObj.Attachments.Remove(att);
							bStatus = true;
							if (Constants.AttSaveType == 2)
							{
								iTotAttCount++;
								AttCountList[iFileCount] = iTotAttCount;
								iTotAttCountGlobal++;
								this.BeginInvokeOnMainThread(() =>
								{
									UpdateAttCounter();
									return;
								});
							}
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in CA03");
						}
					}
				}
				return false;
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in CA04");
				return false;
			}
		}

		/// <summary>
		/// Follows the same naming and free-name rules as CheckAtt but without the extension and
		/// size filters. Every named attachment is saved in modes 1 and 3 and queued for removal in
		/// modes 2 and 3. It always returns false; bStatus reports whether anything was saved or
		/// removed.
		/// </summary>
		public bool CheckAttWithoutFilter(ref Aspose.Email.MailMessage obj, ref MapiMessage mapiObj, ref bool bStatus, string path)
		{
			try
			{
				bStatus = false;
				AttRemoveList.Clear();

				if (mapiObj.Attachments.Count > 0)
				{
					foreach (MapiAttachment att in mapiObj.Attachments)
					{
						try
						{
							string sFileName = string.Empty;
							if (att.LongFileName != null)
							{
								sFileName = att.LongFileName;
							}
							else if (att.DisplayName != null)
							{
								sFileName = att.DisplayName;
							}
							else if (att.FileName != null)
							{
								sFileName = att.FileName;
							}

							if (sFileName.Length > 0)
							{
								sFileName = sFileName.Trim();
								sFileName = sFileName.Replace(':', '_');
								sFileName = sFileName.Replace('*', '_');
								sFileName = sFileName.Replace('?', '_');
								sFileName = sFileName.Replace('>', '_');
								sFileName = sFileName.Replace('<', '_');
								sFileName = sFileName.Replace('|', '_');
								sFileName = sFileName.Replace('"', '_');
								sFileName = sFileName.Replace('\\', '_');
								sFileName = sFileName.Replace('/', '_');
								sFileName = sFileName.Replace('\t', '_');
								sFileName = sFileName.Replace('\n', '_');
								string sFileType = string.Empty;
								string sFileNameWOExt = sFileName;

								int iter = -1;
								iter = sFileName.LastIndexOf(".");
								if (iter != -1)
								{
									sFileType = sFileName.Substring(iter);
									sFileNameWOExt = sFileName.Substring(0, iter);
								}


								if (Constants.AttSaveType != 2)
								{
									try
									{
										string sOutputPath = path + "/" + sFileName;
										for (int i = 1; i <= 500; i++)
										{
											if (!File.Exists(sOutputPath))
											{
												break;
											}


											sOutputPath = path + "/" + sFileNameWOExt + "_" + i.ToString() + sFileType;
										}

										att.Save(sOutputPath);
										bStatus = true;
										iTotAttCount++;
										AttCountList[iFileCount] = iTotAttCount;
										iTotAttCountGlobal++;
										this.BeginInvokeOnMainThread(() =>
										{
											UpdateAttCounter();
											return;
										});

										// This is inside the same try as the save, so in mode 3 an
										// attachment that failed to save is not removed.
										if (Constants.AttSaveType == 3)
										{
											AttRemoveList.Add(att);
										}
									}
									catch (Exception ex)
									{
										var s = String.Format("{0} exception caught", ex);
										Log.WriteErrorLog(" " + s + " in CAWF01");
									}
								}
								else if (Constants.AttSaveType == 2)
								{
									AttRemoveList.Add(att);
								}
							}
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in CAWF02");
						}
					}

					foreach (MapiAttachment att in AttRemoveList)
					{
						try
						{
							mapiObj.Attachments.Remove(att);
							if (Constants.AttSaveType == 2)
							{
								iTotAttCount++;
								AttCountList[iFileCount] = iTotAttCount;
								iTotAttCountGlobal++;
								this.BeginInvokeOnMainThread(() =>
								{
									UpdateAttCounter();
									return;
								});
							}
							bStatus = true;
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in CAWF03");
						}
					}
				}
				return false;
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in CAWF04");
				return false;
			}
		}

		/// <summary>
		/// Reloads the outline view, then expands the root and its direct children without
		/// recursion (the false argument). Deeper levels are not expanded here.
		/// </summary>
		public void RefreshTree()
		{
			try
			{
				TreeOutlineView.ReloadData();
				TreeOutlineView.ExpandItem(nodeTree, false);
				if (nodeTree.HasChildren == true)
				{
					foreach (Node obj in nodeTree.leaf) 
					{
						TreeOutlineView.ExpandItem(obj, false);
					}
				}
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.RT01");
			}
		}

		/// <summary>
		/// Lets the user pick PST or OST files and adds each one to the tree on the main thread.
		/// For each file it opens the mailbox and builds a file node, a node for the mailbox root
		/// and, through FillTreeFromOSTFile, one node per subfolder. The opened mailbox stays in
		/// those nodes for the preview and export workers.
		/// </summary>
		[Action("AddFiles:")]
		public void AddFiles(NSObject sender)
		{
			try
			{
				NSOpenPanel dlg = NSOpenPanel.OpenPanel;
				nint result = 0;
				try
				{
					dlg.CanChooseFiles = true;
					dlg.AllowsMultipleSelection = true;
					dlg.CanChooseDirectories = false;
					dlg.AllowedFileTypes = new string[] { "pst", "ost" };

					result = dlg.RunModal();
				}
				catch (Exception ex)
				{
					var s = String.Format("{0} exception caught", ex);
					Log.WriteErrorLog(" " + s + " in VC.AF01");
					new NSAlert()
					{
						AlertStyle = NSAlertStyle.Warning,
						Icon = NSImage.ImageNamed(NSImageName.Caution),
						InformativeText = "Error in adding file(s). Please try again.",
						MessageText = "Error"
					}.RunModal();
					return;
				}

				if (result == (int)NSModalResponse.OK)
				{
					NSUrl[] nSArrays = dlg.Urls;
					if (nSArrays.Length <= 0)
					{
						Log.WriteErrorLog("dlg.Urls size is 0 in VC.AF02");
						new NSAlert()
						{
							AlertStyle = NSAlertStyle.Warning,
							Icon = NSImage.ImageNamed(NSImageName.Caution),
							InformativeText = "Error in adding file(s). Please try again.",
							MessageText = "Error"
						}.RunModal();
						return;
					}

					FooterLabelText.StringValue = "Loading...";
					foreach (NSUrl objTemp in nSArrays) //multiple folder selection at a time
					{
						string finPath = objTemp.Path;
						// A path that is already loaded ends the whole loop, so later files of the
						// same pick are not added. The alert appears only when a single file was
						// picked.
						if (FindFileInInputList(finPath) == true) //check if duplicate
						{
							if (nSArrays.Length == 1)
							{
								new NSAlert()
								{
									AlertStyle = NSAlertStyle.Warning,
									Icon = NSImage.ImageNamed(NSImageName.Caution),
									InformativeText = "Selected file(s) already exists. Please select some other file(s).",
									MessageText = "Already Exists"
								}.RunModal();
							}
							
							FooterLabelText.StringValue = " ";
							return;
						}

						System.IO.FileInfo obj = new System.IO.FileInfo(finPath);
						string left = obj.DirectoryName;

						int iter = -1;
						// Takes the name of the file's parent directory as relativeDir. A
						// trailing '/' is dropped first.
						iter = left.LastIndexOf("/", StringComparison.CurrentCulture);

						int LengthTemp = left.Length;
						if (iter == LengthTemp - 1)
						{
							left = left.Remove(iter, 1);
							iter = left.LastIndexOf("/", StringComparison.CurrentCulture);
						}

						string folderPath = "";
						string fileName = "";
						string relativeDir = "";

						// Example: /Data/Mail/a.pst gives relativeDir "Mail", and its output later
						// goes under <dest>/Mail.
						if (iter != -1)
						{
							relativeDir = left.Substring(iter + 1);
						}

						fileName = obj.Name;
						Node nodeTemp = new Node(finPath, finPath, finPath, relativeDir, fileName, folderPath, 2, 1, null, null, null, 0);
						if (nodeTemp == null)
						{
							Log.WriteErrorLog("obj is Null in VC.AF03");
							continue;
						}

						nodeTemp.State = 1;
						nodeTemp.Parent = nodeTree;

						PersonalStorage pst = null;
						FolderInfo root = null;
						string rootStr = "";
						Node rootNode = null;
						try
						{
							// The mailbox is opened here and left open, because the root and
							// subfolder nodes keep this PersonalStorage.
							pst = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(finPath, false);
							root = pst.RootFolder;
							rootStr = root.DisplayName;
							if (rootStr.Length <= 0)
							{
								// "Root" replaces an empty root name in FullName and folderPath,
								// but the label still uses the raw display name.
								rootStr = "Root";
							}

							int rootTotCount = root.ContentCount;
							string rootLabel = root.DisplayName + " (" + rootTotCount.ToString() + ")";
							folderPath = rootStr;
							// folderPath is assigned only here, after the file node was built, so
							// the file node keeps an empty folderPath while the root-folder node
							// carries the mailbox root name.
							rootNode = new Node(rootLabel, rootStr, finPath, relativeDir, fileName, folderPath, 3, 0, root, pst, root, rootTotCount);

							if (rootNode == null)
							{
								new NSAlert()
								{
									AlertStyle = NSAlertStyle.Critical,
									Icon = NSImage.ImageNamed(NSImageName.Caution),
									MessageText = "Memory allocation error during files Tree creation."
								}.RunModal();
								Log.WriteErrorLog(" Memory allocation error in VC.FillDataForTab2-51 func");
								continue;
							}
							rootNode.State = 1;
							rootNode.Parent = nodeTemp;

							nodeTemp.leaf.Add(rootNode);
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in VC.FillDataforTab2-9 func");
							// If the mailbox cannot be opened, the file node is dropped and its
							// path is not recorded, so the same file can be picked again.
							continue;
						}

						try
						{
							FillTreeFromOSTFile(finPath, root, pst, rootNode, rootStr, 2, relativeDir, fileName, folderPath); //for PST FILE, itemType = 2;
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in VC.FillDataforTab2-10 func");
							continue;
						}

						// The file joins the tree and inputList only after its folder nodes were
						// built.
						nodeTree.NodeList.Add(nodeTemp);
						inputList.Add(finPath);
						FooterLabelText.StringValue = " ";
						RefreshTree();
					}
				}
				else if (result != (int)NSModalResponse.Cancel)
				{
					Log.WriteErrorLog("result = 0 in VC.AF04");
					new NSAlert()
					{
						AlertStyle = NSAlertStyle.Warning,
						Icon = NSImage.ImageNamed(NSImageName.Caution),
						InformativeText = "Error in adding file(s). Please try again.",
						MessageText = "Error"
					}.RunModal();
					FooterLabelText.StringValue = " ";
					return;
				}
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.AF05");
				FooterLabelText.StringValue = " ";
			}
		}
		
		/// <summary>
		/// Recursively adds one node per subfolder. fullName carries the folder path from the
		/// mailbox root, joined with '/', and folderPath carries the same path used later to rebuild
		/// the folder structure in the output mailbox.
		/// </summary>
		public void FillTreeFromOSTFile(string filePath, FolderInfo folderInfo, PersonalStorage pst, Node node, string folderRoot, int itemType, string relativeDir, string fileName, string folderPath)
		{
			try
			{
				if (folderInfo.HasSubFolders == true)
				{
					List<FolderInfo> subFolders = folderInfo.GetSubFolders();
					foreach (FolderInfo obj in subFolders)
					{
						try
						{
							// The count comes from fetching the child again from folderInfo by
							// display name. The same lookup gives the folder that the recursion
							// descends into below.
							int rootCount = folderInfo.GetSubFolder(obj.DisplayName).ContentCount;
							
							string label = obj.DisplayName + " (" + rootCount.ToString() + ")";
							// Example: folderRoot "Root" and child "Inbox" give fullName
							// "Root/Inbox". With folderPath "Root", the child's folderPath is also
							// "Root/Inbox", which the export later rebuilds as Root, then Inbox,
							// in the output mailbox.
							string fullName = folderRoot + "/" + obj.DisplayName;
							string subFolderPath = folderPath + "/" + obj.DisplayName;
							// The child node keeps obj as its folder and folderInfo as its parent,
							// the pair the workers use to fetch the folder again.
							Node nodeTreeTemp = new Node(label, fullName, filePath, relativeDir, fileName, subFolderPath, 3, 0, obj, pst, folderInfo, rootCount);

							if (nodeTreeTemp == null)
							{
								new NSAlert()
								{
									AlertStyle = NSAlertStyle.Critical,
									Icon = NSImage.ImageNamed(NSImageName.Caution),
									MessageText = "Memory allocation error during files Tree creation."
								}.RunModal();
								Log.WriteErrorLog(" Memory allocation error in VC.FillDataForTab2-5 func");
								return;
							}
							nodeTreeTemp.State = 1;
							nodeTreeTemp.Parent = node;

							FolderInfo fisub = folderInfo.GetSubFolder(obj.DisplayName);
							string rootTemp = folderRoot + "/" + fisub.DisplayName;
							// The child's own subtree is filled before the child is attached to
							// node.
							FillTreeFromOSTFile(filePath, fisub, pst, nodeTreeTemp, rootTemp, itemType, relativeDir, fileName, subFolderPath);
							node.leaf.Add(nodeTreeTemp);
						}
						catch (Exception ex)
						{
							// A failing subfolder is skipped, and its siblings are still added.
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in VC.FTFOSTF01");
						}
					}
				}
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.FTFOSTF02");
			}
		}

		/// <summary>
		/// Compares exactly and case-sensitively against every stored path; the scan does not stop
		/// at the first match.
		/// </summary>
		public Boolean FindFileInInputList(string fileName)
		{
			try
			{
				Boolean ret = false;

				inputList.ForEach(delegate (string item)
				{
					if (fileName == item)
					{
						ret = true;
					}
					return;
				});

				return ret;
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.FFIIL01");
				return false;
			}
		}

		/// <summary>
		/// Removes the first stored entry equal to fileName and returns true, or returns false when
		/// there is none.
		/// </summary>
		public Boolean RemoveItemFromInputList(string fileName)
		{
			try
			{
				Boolean found = false;
				bool findFlag = false;

				inputList.ForEach(delegate (string item)
				{
					if (fileName == item)
					{
						findFlag = true;
					}
					return;
				});

				if (findFlag == true)
				{
					inputList.Remove(fileName);
					found = true;
				}
				else
				{
					found = false;
				}

				return found;
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.FFIIL01");
				return false;
			}
		}
		
		/// <summary>
		/// Lets the user pick folders, stores them in nSArrays and scans them on a BackgroundWorker
		/// with FillDataForTree. When the worker is done it hides the spinner and clears the
		/// footer. A cancelled panel falls through and only resets AddFolderFlag.
		/// </summary>
		[Action("AddFolder:")]
		public void AddFolder(NSObject sender)
		{
			try
			{
				AddFolderFlag = 1;

				NSOpenPanel dlg = NSOpenPanel.OpenPanel;
				nint result = 0;
				try
				{
					dlg.CanChooseFiles = false;
					dlg.AllowsMultipleSelection = true;
					dlg.CanChooseDirectories = true;

					result = dlg.RunModal();
				}
				catch (Exception ex)
				{
					var s = String.Format("{0} exception caught", ex);
					Log.WriteErrorLog(" " + s + " in VC.AFOL01");
					new NSAlert()
					{
						AlertStyle = NSAlertStyle.Warning,
						Icon = NSImage.ImageNamed(NSImageName.Caution),
						InformativeText = "Error in adding folder(s). Please try again.",
						MessageText = "Error"
					}.RunModal();
					AddFolderFlag = 0;
					return;
				}

				if (result == (int)NSModalResponse.OK)
				{
					ShowProgressBar();
					FooterLabelText.StringValue = "Loading...";
					nSArrays = dlg.Urls;
					if (nSArrays.Length <= 0)
					{
						Log.WriteErrorLog("dlg.Urls size is 0 in VC.AFOL02");
						new NSAlert()
						{
							AlertStyle = NSAlertStyle.Warning,
							Icon = NSImage.ImageNamed(NSImageName.Caution),
							InformativeText = "Error in adding folder(s). Please try again.",
							MessageText = "Error"
						}.RunModal();
						AddFolderFlag = 0;
						HideProgressBar();
						FooterLabelText.StringValue = " ";
						return;
					}

					var bk = new BackgroundWorker();
					bk.DoWork += new DoWorkEventHandler(FillDataForTree);
					bk.RunWorkerAsync();
					return;
				}
				else if (result != (int)NSModalResponse.Cancel)
				{
					Log.WriteErrorLog("result = 0 in VC.AFOL04");
					new NSAlert()
					{
						AlertStyle = NSAlertStyle.Warning,
						Icon = NSImage.ImageNamed(NSImageName.Caution),
						InformativeText = "Error in adding file(s). Please try again.",
						MessageText = "Error"
					}.RunModal();
					AddFolderFlag = 0;
					return;
				}

				AddFolderFlag = 0;
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.AFOL05");
				AddFolderFlag = 0;
			}
		}

		public void AddFolderAlert()
		{
			try
			{
				new NSAlert()
				{
					AlertStyle = NSAlertStyle.Warning,
					Icon = NSImage.ImageNamed(NSImageName.Caution),
					InformativeText = "Selected folder(s) already exists. Please select some other folder(s).",
					MessageText = "Already Exists"
				}.RunModal();
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.AFOLA01");
			}
		}

		/// <summary>
		/// Depth-first search from node, itself included, for the first node whose Name equals
		/// folder. A hit sets found to 1 and stops the search at every level. Without a hit the
		/// result is null and found is unchanged.
		/// </summary>
		public Node searchFolder(Node node, string folder, ref int found)
		{
			try
			{
				if (node == null)
				        return null;

				if (node.Name == folder)
				{
					found = 1;
					return node;
				}

				if (node.HasChildren == true)
				{
					foreach (Node obj in node.leaf)
					{
						Node nodeTemp = searchFolder(obj, folder, ref found);
						if (found == 1)
						{
							return nodeTemp;
						}
					}
				}

				return null;
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.searchFolder func");
				return null;
			}

		}

		/// <summary>
		/// Walks the directory part of a file path down the tree. The path is made relative to root
		/// and split at '/', and the last segment, the file name, is left out. Each directory name
		/// is searched for under the node found for the previous one. node ends at the deepest
		/// match, foundLevel counts matched segments, and the result is 1 when at least one
		/// matched. Example: root /D/Top and file /D/Top/A/B/x.pst search for "A", then for "B"
		/// below it.
		/// </summary>
		public int FindNode(ref Node node, string root, string folder, ref int foundLevel)
		{
			try
			{
				string[] strInfo = folder.Remove(0, root.Length + 1).Split('/');
				int len = strInfo.Length;
				int found = 0;
				int i = 0;

				foundLevel = 0;
				Node nodeTemp = null;
				for (i = 0; i < len - 1; i++)
				{
					found = 0;
					node = searchFolder(node, strInfo[i], ref found); //searching in current node
					
					// A miss leaves node null, so the last match is restored from nodeTemp below.
					// Example: if only A exists, node ends at A with foundLevel 1 and the result
					// is 1.
					if (node == null)
					{
						found = 0;
						break;
					}

					nodeTemp = node;
					foundLevel++;
				}

				if (foundLevel > 0)
				{
					node = nodeTemp;
					return 1;
				}
				return 0;
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.FindNode func");
				return 0;
			}
		}

		/// <summary>
		/// Returns the path of file relative to root, split at '/', with the file name last.
		/// Example: root /D/Top and file /D/Top/A/x.pst give ["A", "x.pst"]. A file path not longer
		/// than the root throws inside, and the method returns null.
		/// </summary>
		public string[] getSubDirInfo(string root, string file)
		{
			try
			{
				int len = root.Length;
				return file.Remove(0, len + 1).Split('/');
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.getSubDirInfo func");
				return null;
			}
		}

		/// <summary>
		/// BackgroundWorker body for AddFolder. For each picked folder it records the path and
		/// enumerates every file below it, keeping nonempty PST or OST files. For each kept file it
		/// mirrors the directory chain under a new top node, then adds a file node, a mailbox root
		/// node and the subfolder nodes. Duplicate alerts and tree refreshes are posted through
		/// BeginInvokeOnMainThread.
		/// </summary>
		public void FillDataForTree(Object sender, DoWorkEventArgs e)
		{
			try
			{
				foreach (NSUrl objTemp in nSArrays) //multiple folder selection at a time
				{
					string topDir = objTemp.Path;

					int iter = -1;
					iter = topDir.LastIndexOf("/", StringComparison.CurrentCulture);

					int LengthTemp = topDir.Length;
					// A trailing '/' is dropped, so the last segment is the folder's name and iter
					// points at the '/' before it.
					if (iter == LengthTemp - 1)
					{
						topDir = topDir.Remove(iter, 1);
						iter = topDir.LastIndexOf("/", StringComparison.CurrentCulture);
					}

					// A duplicate skips only this folder; the other picked folders are still
					// scanned.
					if (FindFileInInputList(topDir) == true) //check if duplicate
					{
						this.BeginInvokeOnMainThread(() =>
						{
							AddFolderAlert();
							return;
						});
						continue;
					}
					// The folder is recorded before scanning, so a folder whose scan fails part
					// way still counts as loaded.
					inputList.Add(topDir);

					string relativeDir = "";
					string fileName = "";
					string parentDir = "";

					if (iter != -1)
					{
						// Example: /D/Top gives fileName "Top" and parentDir "/D"; parentDir later
						// anchors relativeDir.
						fileName = topDir.Substring(iter + 1);
						parentDir = topDir.Substring(0, iter);
					}

					// EnumerateFiles is lazy, so the directories are read while the loop below
					// walks the sequence.
					IEnumerable<string> files = System.IO.Directory.EnumerateFiles(topDir, "*.*", System.IO.SearchOption.AllDirectories);
					Node nodeTreeTop = new Node(topDir, topDir, "", "", "", "", 1, 1, null, null, null, 0);
					if (nodeTreeTop == null)
					{
						new NSAlert()
						{
							AlertStyle = NSAlertStyle.Critical,
							Icon = NSImage.ImageNamed(NSImageName.Caution),
							MessageText = "Memory allocation error during dir1 Tree creation."
						}.RunModal();
						Log.WriteErrorLog("FileInfo: " + topDir + " Memory allocation error in VC.FDFT01");
						AddFolderFlag = 0;
						this.BeginInvokeOnMainThread(() =>
						{
							HideProgressBar();
							return;
						});
						this.BeginInvokeOnMainThread(() =>
						{
							ClearFooterStatusText();
							return;
						});
						return;
					}
					nodeTreeTop.Parent = nodeTree;
					nodeTreeTop.State = 1;
					nodeTree.NodeList.Add(nodeTreeTop);
					Node tempnodeTree = nodeTreeTop;

					foreach (var file in files)
					{
						try
						{
							// A file is kept when ".pst" or ".ost" occurs anywhere in its path,
							// ignoring case.
							int pstIndex = file.LastIndexOf(".pst", StringComparison.CurrentCultureIgnoreCase);
							int ostIndex = file.LastIndexOf(".ost", StringComparison.CurrentCultureIgnoreCase);

							if (pstIndex == -1 && ostIndex == -1)
							{
								continue;
							}

							System.IO.FileInfo fiTemp = new System.IO.FileInfo(file);
							if (fiTemp.Length == 0)
							{
								continue;
							}

							Node nodeTemp = nodeTree;
							int foundLevel = 0;

							// FindNode searches from the tree root for directory nodes made for
							// earlier files, so two files in one subfolder share one directory
							// node.
							int result = FindNode(ref nodeTemp, topDir, file, ref foundLevel); //found node

							Node nodeTree1 = tempnodeTree;
							string[] strInfo = getSubDirInfo(topDir, file);
							if (strInfo == null)
							{
								continue;
							}

							if (result == 1)
							{
								nodeTree1 = nodeTemp;

								// Only the missing levels are created, from foundLevel up to the
								// file's own directory.
								for (int i = foundLevel; i < strInfo.Length - 1; i++)
								{
									nodeTree1 = new Node(strInfo[i], strInfo[i], "", "", "", "", 1, 1, null, null, null, 0); //create directory with name
									if (nodeTree1 == null)
									{
										new NSAlert()
										{
											AlertStyle = NSAlertStyle.Critical,
											Icon = NSImage.ImageNamed(NSImageName.Caution),
											MessageText = "Memory allocation error during dir2 Tree creation."
										}.RunModal();
										Log.WriteErrorLog("FileInfo1: " + topDir + "FileInfo2: " + file + " Memory allocation error in VC.FDFT02");
										AddFolderFlag = 0;
										this.BeginInvokeOnMainThread(() =>
										{
											HideProgressBar();
											return;
										});
										this.BeginInvokeOnMainThread(() =>
										{
											ClearFooterStatusText();
											return;
										});
										return;
									}
									nodeTree1.State = 1;
									nodeTree1.Parent = nodeTemp;
									nodeTemp.NodeList.Add(nodeTree1);
									nodeTemp = nodeTree1;
								}
							}
							else
							{
								// When nothing matched, the whole directory chain is built under
								// this folder's top node, stopping at the file name.
								nodeTemp = tempnodeTree;

								foreach (string str in strInfo)
								{
									if (str == fiTemp.Name)
									{
										break;
									}

									nodeTree1 = new Node(str, str, "", " ", "", "", 1, 1, null, null, null, 0); //create directory with name
									if (nodeTree1 == null)
									{
										new NSAlert()
										{
											AlertStyle = NSAlertStyle.Critical,
											Icon = NSImage.ImageNamed(NSImageName.Caution),
											MessageText = "Memory allocation error during dir3 Tree creation."
										}.RunModal();
										Log.WriteErrorLog("FileInfo1: " + topDir + "FileInfo2: " + file + " Memory allocation error in VC.FDFT03");
										AddFolderFlag = 0;
										this.BeginInvokeOnMainThread(() =>
										{
											HideProgressBar();
											return;
										});
										this.BeginInvokeOnMainThread(() =>
										{
											ClearFooterStatusText();
											return;
										});
										return;
									}
									nodeTree1.State = 1;
									nodeTree1.Parent = nodeTemp;
									nodeTemp.NodeList.Add(nodeTree1);
									nodeTemp = nodeTree1;
								}
							}

							string fileDir = file;
							iter = -1;
							iter = fileDir.LastIndexOf("/", StringComparison.CurrentCulture);
							if (iter != -1)
							{
								fileDir = fileDir.Remove(iter);
							}

							System.IO.FileInfo obj = new System.IO.FileInfo(file);

							// relativeDir is the file's directory relative to the parent of the
							// chosen folder, so it begins with the chosen folder's own name.
							relativeDir = fileDir.Remove(0, parentDir.Length + 1);
							fileName = obj.Name;

							string folderPath = "";

							// Example: for the folder /D/Top and the file /D/Top/A/x.pst, fileDir
							// is /D/Top/A and relativeDir is "Top/A".
							Node nodeTreeTemp = new Node(obj.Name, file , file, relativeDir, fileName, folderPath, 2, 1, null, null, null, 0);
							if (nodeTreeTemp == null)
							{
								new NSAlert()
								{
									AlertStyle = NSAlertStyle.Critical,
									Icon = NSImage.ImageNamed(NSImageName.Caution),
									MessageText = "Memory allocation error during dir4 Tree creation."
								}.RunModal();
								Log.WriteErrorLog(" Memory allocation error in VC.FDFT04");
								AddFolderFlag = 0;
								this.BeginInvokeOnMainThread(() =>
								{
									HideProgressBar();
									return;
								});
								this.BeginInvokeOnMainThread(() =>
								{
									ClearFooterStatusText();
									return;
								});
								return;
							}
							nodeTreeTemp.State = 1;
							nodeTreeTemp.Parent = nodeTemp;


							try
							{

								// The mailbox is opened and kept open in the nodes, as in
								// AddFiles.
								Aspose.Email.Storage.Pst.PersonalStorage pstTemp = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(file, false);
								Aspose.Email.Storage.Pst.FolderInfo rootTemp = pstTemp.RootFolder;
								string rootStr = rootTemp.DisplayName;
								if (rootStr.Length <= 0)
								{
									rootStr = "Root";
								}

								int rootTotCount = rootTemp.ContentCount;
								string rootLabel = rootTemp.DisplayName + " (" + rootTotCount.ToString() + ")";
								folderPath = rootTemp.DisplayName;
								Node rootNode = new Node(rootLabel, rootStr, file, relativeDir, fileName, folderPath, 3, 0, rootTemp, pstTemp, rootTemp, rootTotCount);

								if (rootNode == null)
								{
									new NSAlert()
									{
										AlertStyle = NSAlertStyle.Critical,
										Icon = NSImage.ImageNamed(NSImageName.Caution),
										MessageText = "Memory allocation error during files Tree creation."
									}.RunModal();
									Log.WriteErrorLog(" Memory allocation error in VC.FDFT05");
									AddFolderFlag = 0;
									this.BeginInvokeOnMainThread(() =>
									{
										HideProgressBar();
										return;
									});
									this.BeginInvokeOnMainThread(() =>
									{
										ClearFooterStatusText();
										return;
									});
									return;
								}
								rootNode.State = 1;
								rootNode.Parent = nodeTreeTemp;

								nodeTreeTemp.leaf.Add(rootNode);

								FillTreeFromOSTFile(file, rootTemp, pstTemp, rootNode, rootStr, 1, relativeDir, fileName, folderPath);


								if (nodeTemp == null)
								{
									Log.WriteErrorLog("Null reference for " + file + " in VC.FDFT06");
								}

								// The file node is attached only after its mailbox opened and its
								// folder nodes were built; a failure above skips the file.
								nodeTemp.NodeList.Add(nodeTreeTemp);

								this.BeginInvokeOnMainThread(() =>
								{
									RefreshTree();
									return;
								});
							}
							catch (Exception ex)
							{
								var s = String.Format("{0} exception caught", ex);
								Log.WriteErrorLog(" " + s + " in VC.FDFT07");
								continue;
							}

						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in VC.FDFT08");
						}
					}
				} //end of multiple file selection


				// Reached after all picked folders, so the spinner and footer are reset once per
				// AddFolder call.
				this.BeginInvokeOnMainThread(() =>
				{
					HideProgressBar();
					return;
				});

				this.BeginInvokeOnMainThread(() =>
				{
					ClearFooterStatusText();
					return;
				});
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.FDFT09");
				AddFolderFlag = 0;

				this.BeginInvokeOnMainThread(() =>
				{
					HideProgressBar();
					return;
				});

				this.BeginInvokeOnMainThread(() =>
				{
					ClearFooterStatusText();
					return;
				});
			}
		}

		public void ClearFooterStatusText()
		{
			FooterLabelText.StringValue = " ";
		}

		/// <summary>
		/// Blanks every detail field with a single space and hides the contact and calendar fields,
		/// leaving the pane as it was before any row was clicked.
		/// </summary>
		public void ResetMailDetails()
		{
			try
			{
				Tab1From.StringValue = " ";
				Tab1From.ToolTip = " ";
				Tab1To.StringValue = " ";
				Tab1To.ToolTip = " ";
				Tab1Sub.StringValue = " ";
				Tab1Sub.ToolTip = " ";
				Tab1Date.StringValue = " ";
				Tab1Date.ToolTip = " ";
				Tab1Cc.StringValue = " ";
				Tab1Bcc.StringValue = " ";
				Tab1Att.StringValue = " ";
				CalStartTime2.StringValue = " ";
				CalEndTime2.StringValue = " ";
				CalLoc2.StringValue = " ";
				DisableCalUI();
				DisableConUI();
				MailBodyTextView.TextStorage.MutableString.SetString(new NSString(" "));
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.RMD01");
			}
		}

		/// <summary>
		/// Shows the six calendar label and value fields; DisableCalUI hides the same six.
		/// </summary>
		public void EnableCalUI()
		{
			try
			{
				CalStartTime.Hidden = false;
				CalStartTime2.Hidden = false;
				CalEndTime1.Hidden = false;
				CalEndTime2.Hidden = false;
				CalLoc1.Hidden = false;
				CalLoc2.Hidden = false;
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.ECalUI01");
			}	
		}

		public void DisableCalUI()
		{
			try
			{
				CalStartTime.Hidden = true;
				CalStartTime2.Hidden = true;
				CalEndTime1.Hidden = true;
				CalEndTime2.Hidden = true;
				CalLoc1.Hidden = true;
				CalLoc2.Hidden = true;
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.DCalUI01");
			}
		}

		/// <summary>
		/// Shows the contact label and value pairs; DisableConUI hides the same set.
		/// </summary>
		public void EnableConUI()
		{
			try
			{
				ConName1.Hidden = false;
				ConName2.Hidden = false;
				ConEmail1.Hidden = false;
				ConEmail2.Hidden = false;
				ConWAdd1.Hidden = false;
				ConWAdd2.Hidden = false;
				ConHAdd1.Hidden = false;
				ConHAdd2.Hidden = false;
				ConBAdd1.Hidden = false;
				ConBAdd2.Hidden = false;
				ConBFax1.Hidden = false;
				ConBFax2.Hidden = false;
				ConJobT1.Hidden = false;
				ConJobT2.Hidden = false;
				ConCom1.Hidden = false;
				ConCom2.Hidden = false;
				ConBPh1.Hidden = false;
				ConBPh2.Hidden = false;
				ConHPh1.Hidden = false;
				ConHPh2.Hidden = false;
				ConMPh1.Hidden = false;
				ConMPh2.Hidden = false;
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.ECUI01");
			}
		}

		public void DisableConUI()
		{
			try
			{
				ConName1.Hidden = true;
				ConName2.Hidden = true;
				ConEmail1.Hidden = true;
				ConEmail2.Hidden = true;
				ConWAdd1.Hidden = true;
				ConWAdd2.Hidden = true;
				ConHAdd1.Hidden = true;
				ConHAdd2.Hidden = true;
				ConBAdd1.Hidden = true;
				ConBAdd2.Hidden = true;
				ConBFax1.Hidden = true;
				ConBFax2.Hidden = true;
				ConJobT1.Hidden = true;
				ConJobT2.Hidden = true;
				ConCom1.Hidden = true;
				ConCom2.Hidden = true;
				ConBPh1.Hidden = true;
				ConBPh2.Hidden = true;
				ConHPh1.Hidden = true;
				ConHPh2.Hidden = true;
				ConMPh1.Hidden = true;
				ConMPh2.Hidden = true;
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.ECUI01");
			}
		}

		/// <summary>
		/// Footer text during a preview load, built from curMsgCount.
		/// </summary>
		public void UpdateLodingCountFooterLabel()
		{
			FooterLabelText.StringValue = "Loading ( " + curMsgCount.ToString() + " )";
		}

		/// <summary>
		/// Shows the run-wide attachment count. It is posted after every save and every mode-2
		/// removal.
		/// </summary>
		public void UpdateAttCounter()
		{
			try
			{
				TotAttCountDisp.StringValue = iTotAttCountGlobal.ToString();
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.SFS01");
			}
		}

		/// <summary>
		/// Final footer count after a preview load finishes or stops.
		/// </summary>
		public void UpdateTotCountFooterLabel()
		{
			try
			{
				FooterLabelText.StringValue = "Items: " + curMsgCount.ToString();
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.SFS01");
			}
		}

		public void UpdateZeroCountFooterLabel()
		{
			try
			{
				FooterLabelText.StringValue = "Items: 0";
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.SFS01");
			}
		}

		/// <summary>
		/// Pre-order walk that queues every checked (State 2) node with itemFlag 3 and an
		/// EmailCount above 0. The node goes into inputListFin, and its relative directory, file
		/// name, folder path and display path go into the parallel lists in the same step. A parent
		/// folder is queued before its subfolders, which fixes the export order. Checked file and
		/// directory nodes add nothing themselves; only folder nodes below them can be queued.
		/// </summary>
		public void GetSelectedItems(Node node)
		{
			try
			{
				if (node.FullName == "DesktopRoot")
				{
					// A checked root with no children ends the walk; otherwise the walk just
					// passes through the root.
					if (node.State == 2 && node.HasChildren == false)
					{
						return;
					}
				}
				else if (node.HasChildren == true)
				{
					if (node.State == 2 && node.itemFlag == 3 && node.EmailCount > 0)
					{
						inputListFin.Add(node);
						inputListFinRelativeDir.Add(node.relativeDir);
						inputListFinFileName.Add(node.fileName);
						inputListFinFolderPath.Add(node.folderPath);

						// Display path for the status table: the source file path joined with the
						// folder path, for example /Data/Mail/a.pst/Root/Inbox.
						String finalPathStr = node.FullPath + "/" + node.folderPath;
						ExportedItemName.Add(finalPathStr);
					}
				}
				else
				{
					if (node.State == 2 && node.itemFlag == 3 && node.EmailCount > 0)
					{
						inputListFin.Add(node);
						inputListFinRelativeDir.Add(node.relativeDir);
						inputListFinFileName.Add(node.fileName);
						inputListFinFolderPath.Add(node.folderPath);

						String finalPathStr = node.FullPath + "/" + node.folderPath;
						ExportedItemName.Add(finalPathStr);
					}
					return;
				}                

				foreach (Node obj in node.leaf)
				{
					GetSelectedItems(obj);
				}
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.GetSelectedItems func");
			}
		}

		/// <summary>
		/// Enables the export stop button; OnExportComplete disables it again.
		/// </summary>
		public void ShowStopButton()
		{
			try
			{
				Tab22StopButton.Enabled = true;
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.SSB01");
			}
		}

		public void EnableStopButton()
		{
			StopButton.Enabled = true;
		}

		public void DisableStopButton()
		{
			StopButton.Enabled = false;
		}
		
		/// <summary>
		/// BackgroundWorker body for a clicked folder node, which is passed as the argument. It
		/// fills the preview table with one row per message, in pages of up to 50, until the folder
		/// ends or stopFlag is set. Every exit clears iTableTreadFlag, which TreeOutlineViewClick
		/// waits on, and posts the spinner and stop-button updates to the main thread.
		/// </summary>
		public void DisplayMsgInTable(Object sender, DoWorkEventArgs arg)
		{
			try
			{
				Node nodeTemp = (Node)arg.Argument;

				try
				{
					this.BeginInvokeOnMainThread(() =>
					{
						EnableStopButton();
						return;
					});

				
					this.BeginInvokeOnMainThread(() =>
					{
						ShowProgressBar();
						return;
					});
				}
				catch (Exception ex)
				{
					var s = String.Format("{0} exception caught", ex);
					Log.WriteErrorLog(" " + s + " in VC.DMIT01");
				}


				curMsgCount = 0;

				FolderInfo PSfolderInfo = nodeTemp.PSfolderInfo;
				PersonalStorage pst = nodeTemp.pst;
				FolderInfo RootfolderInfo = nodeTemp.RootfolderInfo;

				int totalCount = 0;
				FolderInfo folderInfoTemp = null;

				// Resolves the folder the same way as the export: a root node is used directly,
				// and any other node's folder is fetched again from its parent by display name.
				if (pst.RootFolder == RootfolderInfo)
				{
					if (PSfolderInfo == RootfolderInfo)
					{
						totalCount = PSfolderInfo.ContentCount;
						folderInfoTemp = PSfolderInfo;
					}
					else
					{
						folderInfoTemp = RootfolderInfo.GetSubFolder(PSfolderInfo.DisplayName);
						totalCount = folderInfoTemp.ContentCount;
					}
				}
				else
				{
					folderInfoTemp = RootfolderInfo.GetSubFolder(PSfolderInfo.DisplayName);
					totalCount = folderInfoTemp.ContentCount;
				}

				PSfolderInfo = folderInfoTemp;

				if (totalCount <= 0)
				{
					this.BeginInvokeOnMainThread(() =>
					{
						UpdateZeroCountFooterLabel();
						return;
					});
					iTableTreadFlag = 0;

					this.BeginInvokeOnMainThread(() =>
					{
						HideProgressBar();
						return;
					});

					this.BeginInvokeOnMainThread(() =>
					{
						DisableStopButton();
						return;
					});
					return;
				}

				int msgIter = 0;
				int retLimit = 50;

				if (retLimit > totalCount)
				{
					retLimit = totalCount;
				}

				// Column 1 and 2 headers follow the folder's ContainerClass. Contacts and
				// appointments get their own headers, and every other class is shown as mail.
				if (PSfolderInfo.ContainerClass == "IPF.Contact")
				{
					this.BeginInvokeOnMainThread(() =>
					{
						ChangeColumnName("Contact Name", "Email");
						return;
					});
				}
				else if (PSfolderInfo.ContainerClass == "IPF.Appointment")
				{
					this.BeginInvokeOnMainThread(() =>
					{
						ChangeColumnName("Sender", "To");
						return;
					});
				}
				else
				{
					this.BeginInvokeOnMainThread(() =>
					{
						ChangeColumnName("From", "To");
						return;
					});
				}

				while (true)
				{
					if (stopFlag == 1)
					{
						break;
					}
					try
					{
						MessageInfoCollection msgInfoColl = null;

						// There is no retry here. If GetContents throws, msgInfoColl stays null
						// and the load ends; this is also how the loop ends after the last page.
						try
						{
							msgInfoColl = PSfolderInfo.GetContents(msgIter, retLimit);
						}
						catch(Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " VC.DMIT01");
							if (msgInfoColl == null)
							{
								break;
							}
						}
					


						foreach (MessageInfo msgInfo in msgInfoColl)
						{
							if (stopFlag == 1)
							{
								break;
							}
							try
							{
								MapiMessage mapiMsg = null;
								MailConversionOptions conversionOptions = null;
								MailMessage eml = null;

								try
								{
									mapiMsg = pst.ExtractMessage(msgInfo);

									conversionOptions = new MailConversionOptions();
									conversionOptions.ConvertAsTnef = false;
									eml = mapiMsg.ToMailMessage(conversionOptions);

									string attflag = "false";

									if (mapiMsg.Attachments.Count > 0)
									{
										attflag = "true";
									}

									if (PSfolderInfo.ContainerClass == "IPF.Contact")
									{
										// Each row keeps the folder and the extracted MapiMessage,
										// which TableViewClick reads for the details pane. Contact
										// rows carry only the display name, appointment rows have
										// no dates, and mail rows carry the sent date and the
										// delivery time.
										tableDataSourceObj.TableList.Add(new Table(attflag, mapiMsg.DisplayName, " ", " ", " ", " ", PSfolderInfo, mapiMsg));
									}
									else if (PSfolderInfo.ContainerClass == "IPF.Appointment")
									{
										tableDataSourceObj.TableList.Add(new Table(attflag, eml.From.ToString(), eml.To.ToString(), eml.Subject, " ", " ", PSfolderInfo, mapiMsg));
									}
									else
									{
										tableDataSourceObj.TableList.Add(new Table(attflag, eml.From.ToString(), eml.To.ToString(), eml.Subject, eml.Date.ToString(), mapiMsg.DeliveryTime.ToString(), PSfolderInfo, mapiMsg));
									}
									// The data source is rebound and reloaded after every message,
									// so rows appear while the load runs.
									this.BeginInvokeOnMainThread(() =>
									{
										RefreshTable();
										return;
									});
							
									curMsgCount++;
									this.BeginInvokeOnMainThread(() =>
									{
										UpdateLodingCountFooterLabel();
										return;
									});
								}
								catch (Exception ex)
								{
									var s = String.Format("{0} exception caught", ex);
									Log.WriteErrorLog(" " + s + " VC.DMIT02");
									continue;
								}
							}
							catch (Exception ex)
							{
								var s = String.Format("{0} exception caught", ex);
								Log.WriteErrorLog(" " + s + " VC.DMIT03");
							}
						}

						if (stopFlag == 1)
						{
							break;
						}
					}
					catch (Exception ex)
					{
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " VC.DMIT04");
					}
					msgIter += retLimit;
				}

				// The flag is cleared before the UI calls are queued, so a main thread waiting in
				// TreeOutlineViewClick can continue.
				iTableTreadFlag = 0;
				stopFlag = 0;

				this.BeginInvokeOnMainThread(() =>
				{
					UpdateTotCountFooterLabel();
					return;
				});

				this.BeginInvokeOnMainThread(() =>
				{
					HideProgressBar();
					return;
				});

				this.BeginInvokeOnMainThread(() =>
				{
					DisableStopButton();
					return;
				});
				return;
			}
			catch (Exception ex)
			{
				iTableTreadFlag = 0;
				this.BeginInvokeOnMainThread(() =>
				{
					HideProgressBar();
					return;
				});
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.DMIT05");
				this.BeginInvokeOnMainThread(() =>
				{
					DisableStopButton();
					return;
				});
				this.BeginInvokeOnMainThread(() =>
				{
					ResetFooterStatus();
					return;
				});
			}
		}

		/// <summary>
		/// Renames table columns 1 and 2 and leaves column 0 alone; the table needs at least three
		/// columns.
		/// </summary>
		public void ChangeColumnName(string name1, string name2)
		{
			NSTableColumn[] columns = RPaneTable.TableColumns();
			columns[1].Title = name1;
			columns[2].Title = name2;
		}

		/// <summary>
		/// Rebinds the preview data source with a new delegate and reloads the table.
		/// </summary>
		public void RefreshTable()
		{
			try
			{
				RPaneTable.DataSource = tableDataSourceObj;
				this.RPaneTable.Delegate = new TableDelegate(tableDataSourceObj);
				RPaneTable.ReloadData();
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.RT01");
			}
		}

		/// <summary>
		/// Scrolls to the last preview row and shows the row count in the footer.
		/// </summary>
		public void ShowLastLineInTable()
		{
			try
			{
				this.RPaneTable.ScrollRowToVisible(tableDataSourceObj.TableList.Count - 1);
				FooterLabelText.StringValue = "Items: " + tableDataSourceObj.TableList.Count.ToString();
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.SLLIT01");
			}

		}

		

		public void ShowExitDlg()
		{
		}

		/// <summary>
		/// Removes checked nodes from the tree. A confirmation appears only when some node is
		/// checked. Then DeleteNodes passes repeat from the root while the last pass removed a
		/// node, after which every node's state is reset and the tree is reloaded. If no checked
		/// node was met, the "No Selection" alert appears instead.
		/// </summary>
		[Action("RemoveItem:")]
		public void RemoveItem(NSObject sender)
		{
			try
			{
				bool bFlag = false;
				CheckForDeleteNodeSelection(nodeTree, ref bFlag);

				if (bFlag == true)
				{
					NSAlert alert = new NSAlert()
					{
						AlertStyle = NSAlertStyle.Warning,
						Icon = NSImage.ImageNamed(NSImageName.Caution),
						InformativeText = "Are you sure, you want to remove the selected item(s) from tree control.",
						MessageText = "Remove Confirmation"
					};

					alert.AddButton("Yes");
					alert.AddButton("No");

					// Second is the "No" button, the second one added.
					if (alert.RunModal() == (int)NSAlertButtonReturn.Second)
					{
						return;
					}
				}

				removeFlag = 0;

				deleteFlag = 1;
				// deleteFlag starts at 1 so at least one pass runs, and DeleteNodes sets it back
				// to 1 after each removal.
				while (deleteFlag == 1)
				{
					deleteFlag = 0;
					DeleteNodes(nodeTree);
				}

				if (removeFlag == 0)
				{
					new NSAlert()
					{
						AlertStyle = NSAlertStyle.Warning,
						Icon = NSImage.ImageNamed(NSImageName.Caution),
						InformativeText = "Please select onr or more items to remove.",
						MessageText = "No Selection"
					}.RunModal();
				}

				ResetNodes(nodeTree);
				RefreshTree();
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.TOVC01");
			}
		}

		public void ResetFooterStatus()
		{
			try
			{
				FooterLabelText.StringValue = " ";
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.RFS01");
			}		
		}

		/// <summary>
		/// One removal pass over the tree. For a checked node other than the root, it looks through
		/// the parent's leaf for a checked entry with the same Name, provided the node's
		/// checkBoxFlag is 1. It removes the entry at that position from the parent's NodeList,
		/// takes the node's path out of inputList and ends that scan. Nodes whose checkBoxFlag is
		/// not 1 are never removed. Children are visited after the node itself.
		/// </summary>
		public void DeleteNodes(Node node)
		{
			try
			{
				if (node.State == 2)
				{
					removeFlag++;
					if (node.State == 2 && node.FullName != "DesktopRoot")
					{
						int i = 0;

						if (removeList.Count > 0)
						{
							removeList.Clear();
						}

						foreach (Node obj in node.Parent.leaf) //checking for all child node in parent node
						{
							if (obj.State == 2)
							{
								removeFlag++;
								if (obj.State == 2 && node.Name == obj.Name && node.checkBoxFlag == 1)
								{
									
									// If the removed node is the one whose messages the preview
									// shows, the table, details and footer are cleared as well.
									if (node.Name == curSelectedRowName) //if same file and same row in tree which is selected by cell click then empty the table
									{
										tableDataSourceObj.TableList.Clear();
										ResetMailDetails();
										RPaneTable.ReloadData();
										ResetFooterStatus();
									}
									
									// Frees the path so the same file or folder can be added
									// again.
									RemoveItemFromInputList(node.FullName);
									
									node.Parent.NodeList.RemoveAt(i); //removing from the list also removes the UI tree node
									deleteFlag = 1;
									RefreshTree();
									break;
								}
							}
							i++; //iterator through nodes of a parent
						}
					}
				}
				if (node.HasChildren == true)
				{
					foreach (Node obj in node.leaf) //iterator through parent tree
					{
						DeleteNodes(obj);
					}
				}
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.DN01");
			}
		}

		/// <summary>
		/// Sets bFlag when any node, the root included, has State 2. A checked node's children are
		/// not visited.
		/// </summary>
		public void CheckForDeleteNodeSelection(Node node, ref bool bFlag)
		{
			try
			{
				if (node.State == 2)
				{
					bFlag = true;
					return;
				}
				if (node.HasChildren == true)
				{
					foreach (Node obj in node.leaf)
					{
						CheckForDeleteNodeSelection(obj, ref bFlag);
					}
				}
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.DN01");
			}
		}

		public void ResetNodes(Node node) // this function will reset UI PST tree (round box)
		{
			try
			{
				node.State = 1; //refresh it todefault checkbox state

				if (node.HasChildren == true)
				{
					foreach (Node obj in node.leaf) //iterator through parent tree
					{
						ResetNodes(obj);
					}
				}
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.RN01");
			}
		}

		public void ShowStatus(string text)
		{
			StatusText.StringValue = text;
		}
		public void HideStatus(string text)
		{
			StatusText.StringValue = "";
		}
		/// <summary>
		/// Starts the WaitCursor animation; HideProgressBar stops it.
		/// </summary>
		public void ShowProgressBar()
		{
			try
			{
				WaitCursor.StartAnimation(this);
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.SPB01");
			}
		}
		public void HideProgressBar()
		{
			try
			{
				WaitCursor.StopAnimation(this);
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.HPB01");
			}
		}

		public void SetWindowTitle(string strTitle)
		{
			try
			{
				this.View.Window.Title = strTitle;
			}
			catch(Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.SetWindowTitle func");
			}
		}

		/// <summary>
		/// Returns the value of the first config line that contains strDataToRead, decrypting each
		/// line with Security.Decrypt first. The value is the decrypted line from offset
		/// strDataToRead.Length on, which is the text after the tag when the tag starts the line:
		/// "PType:2" gives "2". A missing file or any error gives "1", and a file with no such line
		/// gives an empty string.
		/// </summary>
		public string ReadEntryFromConfigFile(string strFileName, string strDataToRead)
		{
			string strReadData = "";

			try
			{
				string fullName = CONFIGFILEPATH + "/" + strFileName;

				if (!File.Exists(fullName))
				{
					return "1"; //first time installation
				}
				StreamReader reader = new StreamReader(new FileStream(fullName, FileMode.Open, FileAccess.Read));
				string strLine;
				while ((strLine = reader.ReadLine()) != null)
				{
					string strRead = Security.Decrypt(strLine, Constants.ENC_DEC_KEY);

					if (strRead.Contains(strDataToRead))
					{
						strReadData = strRead.Substring(strDataToRead.Length);
						break;
					}
				}
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in RConfig");
				new NSAlert()
				{
					AlertStyle = NSAlertStyle.Warning,
					MessageText = "ErrorCode008: Error in reading product config file. ",
					Icon = NSImage.ImageNamed(NSImageName.Caution),
				}.RunModal();
				strReadData = "1";
			}
			return strReadData;
		}

		/// <summary>
		/// Hides the window's close button during an export; ShowXButton restores it.
		/// </summary>
		public void HideXButton()
		{
			this.View.Window.StandardWindowButton(NSWindowButton.CloseButton).Hidden = true;
		}

		public void ShowXButton()
		{
			this.View.Window.StandardWindowButton(NSWindowButton.CloseButton).Hidden = false;
		}

		/// <summary>
		/// Main-thread end of a normal run. It restores the close button, disables the export stop
		/// button and reports the run as complete or aborted from bStopFlag. With product type "1"
		/// it adds the trial notice. Choosing Ok, the first button, also opens SavingLog.txt; the
		/// destination folder is opened whichever button was chosen.
		/// </summary>
		public void OnExportComplete()
		{
			//open destination folder with browser
			try
			{
				ShowXButton();
				try
				{
					Tab22StopButton.Enabled = false;
				}
				catch (Exception ex)
				{
					var s = String.Format("{0} exception caught", ex);
					Log.WriteErrorLog(" " + s + " in VC.OEC0101");
				}

				
				NSAlert alert1 = null;
				if (bStopFlag == true)
				{
					alert1 = new NSAlert()
					{
						AlertStyle = NSAlertStyle.Informational,
						Icon = NSImage.ImageNamed(NSImageName.Caution),
						MessageText = "Conversion Aborted",
						InformativeText = "PST file processing is aborted. Please check destination folder " + Constants.savingDestPath
					};
				}
				else
				{
					alert1 = new NSAlert()
					{
						AlertStyle = NSAlertStyle.Informational,
						Icon = NSImage.ImageNamed(NSImageName.StatusAvailable),
						MessageText = "Conversion Complete",
						InformativeText = "PST file processing is completed successfully. Please check destination folder " + Constants.savingDestPath
					};
				}

				alert1.AddButton("Ok"); // 1000
				alert1.AddButton("Cancel"); // 1001
				nint button = alert1.RunModal();

				if (strProductType == "1")
				{
					NSAlert alertTemp = new NSAlert()
					{
						AlertStyle = NSAlertStyle.Informational,
						Icon = NSImage.ImageNamed(NSImageName.StatusAvailable),
						MessageText = "Trial version",
						InformativeText = "This will extract first 20 attachments in trial edition. Purchase licensed edition for extracting all attachments."
					};

					alertTemp.RunModal();
				}

				if (button == (int)NSAlertButtonReturn.First)
				{
					string baseDir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
					baseDir = baseDir + "/TalsaTix/" + Constants.PRODUCTNAMEDIR + "/SavingLog.txt";
					try
					{
						// UseShellExecute hands the path to the system, which opens it with the
						// associated application.
						System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(baseDir) { UseShellExecute = true });
					}
					catch (Exception ex)
					{
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " in OEC01");
					}
				}
				try
				{
					System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Constants.savingDestPath) { UseShellExecute = true });
				}
				catch (Exception ex)
				{
					var s = String.Format("{0} exception caught", ex);
					Log.WriteErrorLog(" " + s + " in OEC02");
				}
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in OEC03");
			}
		}

		/// <summary>
		/// Same closing steps as OnExportComplete after an exception ended the run, with a single
		/// aborted message. The export stop button is not disabled here.
		/// </summary>
		public void OnExportCompleteInCaseOfError()
		{
			try
			{
				ShowXButton();
				NSAlert alert1 = new NSAlert()
				{
					AlertStyle = NSAlertStyle.Informational,
					Icon = NSImage.ImageNamed(NSImageName.Caution),
					MessageText = "Aborted",
					InformativeText = "PST file processing is not complete due to some error. Please check destination folder " + Constants.savingDestPath
				};

				alert1.AddButton("Ok"); // 1000
				alert1.AddButton("Cancel"); // 1001
				nint button = alert1.RunModal();

				if (strProductType == "1")
				{
					NSAlert alertTemp = new NSAlert()
					{
						AlertStyle = NSAlertStyle.Informational,
						Icon = NSImage.ImageNamed(NSImageName.StatusAvailable),
						MessageText = "Trial version",
						InformativeText = "This will extract first 20 attachments in trial edition. Purchase licensed edition for extracting all attachments."
					};

					alertTemp.RunModal();
				}

				if (button == (int)NSAlertButtonReturn.First)
				{
					string baseDir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
					baseDir = baseDir + "/TalsaTix/" + Constants.PRODUCTNAMEDIR + "/SavingLog.txt";
					try
					{
						System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(baseDir) { UseShellExecute = true });
					}
					catch (Exception ex)
					{
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " in OECICOE01");
					}
				}
				try
				{
					System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Constants.savingDestPath) { UseShellExecute = true });
				}
				catch (Exception ex)
				{
					var s = String.Format("{0} exception caught", ex);
					Log.WriteErrorLog(" " + s + " in OECICOE02");
				}
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in OECICOE03");
			}
		}

		/// <summary>
		/// Reads the product type again and updates the window title, using CONFIGFILEPATH as set
		/// by ViewWillAppear.
		/// </summary>
		public void PostActivation()
		{
			strProductType = ReadEntryFromConfigFile(Constants.CONFIGFILE, "PType:");
			if (strProductType == "2")
			{
				try
				{
					SetWindowTitle(Constants.STANDARD_PRODUCTNAME);
				}
				catch(Exception ex)
				{
					var s = String.Format("{0} exception caught", ex);
					Log.WriteErrorLog(" " + s + " in VC.PA01");
				}
			}
			else
			{
				try
				{
					SetWindowTitle(Constants.PRODUCTNAMEDEMO);
				}
				catch (Exception ex)
				{
					var s = String.Format("{0} exception caught", ex);
					Log.WriteErrorLog(" " + s + " in VC.PA02");
				}
			}
		}

		/// <summary>
		/// Asks whether to stop the preview load. Yes sets stopFlag, which DisplayMsgInTable reads
		/// between messages.
		/// </summary>
		[Action("StopButtonClick:")]
		void StopButtonClick(NSObject sender)
		{
			try
			{
				NSAlert alert = new NSAlert()
				{
					AlertStyle = NSAlertStyle.Informational,
					Icon = NSImage.ImageNamed(NSImageName.Caution),
					InformativeText = "Are you sure, you want to stop the operation?",
					MessageText = "Stop"
				};

				alert.AddButton("Yes");
				alert.AddButton("No");

				if (alert.RunModal() == (int)NSAlertButtonReturn.First)
				{
					stopFlag = 1;
				}
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.SBC01");
			}
		}

		/// <summary>
		/// Opens SavingLog.txt from the Desktop product folder with its default application.
		/// </summary>
		[Action("Tab22ShowReportsClick:")]
		void Tab22ShowReportsClick(NSObject sender)
		{
			try
			{
				string baseDir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
				baseDir = baseDir + "/TalsaTix/" + Constants.PRODUCTNAMEDIR + "/SavingLog.txt";
				System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(baseDir) { UseShellExecute = true });
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.T22SHC01");
			}
		}

		/// <summary>
		/// Asks whether to stop the export. Ok sets bStopFlag, which bkThreadSavingPst checks
		/// between messages, pages and folders, so the current message finishes first and that
		/// folder is marked Aborted.
		/// </summary>
		[Action("Tab22StopClick:")]
		void Tab22StopClick(NSObject sender)
		{
			try
			{
				NSAlert alert = new NSAlert()
				{
					AlertStyle = NSAlertStyle.Informational,
					Icon = NSImage.ImageNamed(NSImageName.Caution),
					InformativeText = "Are you sure, you want to stop ?",
					MessageText = "Abort"
				};

				alert.AddButton("Ok");
				alert.AddButton("Cancel");

				if (alert.RunModal() == (int)NSAlertButtonReturn.First)
				{
					bStopFlag = true;
				}
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.T22SC01");
			}
		}

		/// <summary>
		/// Fills the details pane from the clicked preview row. The ContainerClass of the row's
		/// folder picks the layout. Contacts and appointments are converted from the stored
		/// MapiMessage with ToMapiMessageItem; other rows use the row's text columns and the
		/// message body. Most fields have their own try, so a missing part leaves that field blank
		/// without stopping the rest.
		/// </summary>
		[Action("TableViewClick:")]
		void TableViewClick(NSObject sender)
		{
			
			try
			{
				nint index = RPaneTable.ClickedRow;

				// A click outside any row gives -1.
				if (index < 0)
					return;

				if ((tableDataSourceObj.TableList[(int)index].SeventhColumn.ContainerClass) == "IPF.Contact")
				{
					EnableConUI();
					DisableCalUI();
					MailBodyLabel.Hidden = true;
					// The cast expects every IPF.Contact row to convert to a MapiContact.
					MapiContact contactObj = (MapiContact)tableDataSourceObj.TableList[(int)index].EightColumn.ToMapiMessageItem();
					string temp = "";

					Tab1Att.StringValue = " ";
					string attachString = string.Empty;
					try
					{
						foreach (MapiAttachment att in tableDataSourceObj.TableList[(int)index].EightColumn.Attachments)
						{
							string sFileName = string.Empty;
							if (att.LongFileName != null)
							{
								sFileName = att.LongFileName;
							}
							else if (att.DisplayName != null)
							{
								sFileName = att.DisplayName;
							}
							else if (att.FileName != null)
							{
								sFileName = att.FileName;
							}

							if (sFileName.Length > 0)
							{
								attachString += sFileName;
								attachString += "; ";
							}
						}
						Tab1Att.StringValue = attachString;
						Tab1Att.ToolTip = attachString;
					}
					catch (Exception ex)
					{
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " in VC.TVC02");
					}

					try
					{
						// Contact values are blanked first, so a field that fails to read does not
						// keep the previous contact's text.
						ConName2.StringValue = "";
						ConName2.ToolTip = "";
						ConBPh2.StringValue = "";
						ConBPh2.ToolTip = "";
						ConHPh2.StringValue = "";
						ConHPh2.ToolTip = "";
						ConMPh2.StringValue = "";
						ConMPh2.ToolTip = "";
						ConHAdd2.StringValue = "";
						ConHAdd2.ToolTip = "";
						ConBAdd2.StringValue = "";
						ConBAdd2.ToolTip = "";
						ConBFax2.StringValue = "";
						ConBFax2.ToolTip = "";
						ConCom2.StringValue = "";
						ConCom2.ToolTip = "";
						ConEmail2.StringValue = "";
						ConEmail2.ToolTip = "";
						ConWAdd2.StringValue = "";
						ConWAdd2.ToolTip = "";
						ConJobT2.StringValue = "";
						ConJobT2.ToolTip = "";
					}
					catch (Exception ex)
					{
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " in VC.TVC0001");
					}


					if (contactObj != null)
					{
						try
						{
							temp = contactObj.NameInfo.DisplayName;
							// An empty display name is shown as "Contact".
							if (temp.Length <= 0)
							{
								temp = "Contact";
							}
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in VC.TVC001");
							temp = " ";
						}
						try
						{
							ConName2.StringValue = temp;
							ConName2.ToolTip = temp;
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in VC.TVC01");
						}

						try
						{
							ConCom2.StringValue = contactObj.ProfessionalInfo.CompanyName;
							ConCom2.ToolTip = contactObj.ProfessionalInfo.CompanyName;
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in VC.TVC02");
						}

						try
						{
							ConWAdd2.StringValue = contactObj.PersonalInfo.BusinessHomePage.ToString();
							ConWAdd2.ToolTip = contactObj.PersonalInfo.BusinessHomePage.ToString();
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in VC.TVC03");
						}

						try
						{
							ConHAdd2.StringValue = contactObj.PhysicalAddresses.HomeAddress.Address.ToString();
							ConHAdd2.ToolTip = contactObj.PhysicalAddresses.HomeAddress.Address.ToString();
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in VC.TVC04");
						}

						try
						{
							ConBPh2.StringValue = contactObj.Telephones.BusinessTelephoneNumber.ToString();
							ConBPh2.ToolTip = contactObj.Telephones.BusinessTelephoneNumber.ToString();
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in VC.TVC05");
						}

						try
						{
							ConHPh2.StringValue = contactObj.Telephones.HomeTelephoneNumber.ToString();
							ConHPh2.ToolTip = contactObj.Telephones.HomeTelephoneNumber.ToString();
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in VC.TVC06");
						}

						try
						{
							ConMPh2.StringValue = contactObj.Telephones.MobileTelephoneNumber.ToString();
							ConMPh2.ToolTip = contactObj.Telephones.MobileTelephoneNumber.ToString();
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in VC.TVC07");
						}

						try
						{
							ConBAdd2.StringValue = contactObj.PhysicalAddresses.WorkAddress.Address.ToString();
							ConBAdd2.ToolTip = contactObj.PhysicalAddresses.WorkAddress.Address.ToString();
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in VC.TVC08");
						}

						try
						{
							ConEmail2.StringValue = contactObj.ElectronicAddresses.Email1.EmailAddress.ToString();
							ConEmail2.ToolTip = contactObj.ElectronicAddresses.Email1.EmailAddress.ToString();
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in VC.TVC09");
						}

						try
						{
							ConBFax2.StringValue = contactObj.ElectronicAddresses.BusinessFax.FaxNumber.ToString();
							ConBFax2.ToolTip = contactObj.ElectronicAddresses.BusinessFax.FaxNumber.ToString();
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in VC.TVC10");
						}

						try
						{
							ConJobT2.StringValue = contactObj.ProfessionalInfo.Title.ToString();
							ConJobT2.ToolTip = contactObj.ProfessionalInfo.Title.ToString();
						}
						catch (Exception ex)
						{
							var s = String.Format("{0} exception caught", ex);
							Log.WriteErrorLog(" " + s + " in VC.TVC11");
						}
					}
				}
				else if ((tableDataSourceObj.TableList[(int)index].SeventhColumn.ContainerClass) == "IPF.Appointment")
				{
					MailBodyLabel.Hidden = true;
					EnableCalUI();
					DisableConUI();
					MapiCalendar calObj = (MapiCalendar)tableDataSourceObj.TableList[(int)index].EightColumn.ToMapiMessageItem();

					try
					{
						Tab1Sub.StringValue = calObj.Subject;
						Tab1Sub.ToolTip = calObj.Subject;
					}
					catch (Exception ex)
					{
						Tab1Sub.StringValue = " ";
						Tab1Sub.ToolTip = " ";
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " in VC.TVCAPP01");
					}

					try
					{
						CalStartTime2.StringValue = calObj.StartDate.ToString();
						CalStartTime2.ToolTip = calObj.StartDate.ToString();
					}
					catch (Exception ex)
					{
						CalStartTime2.StringValue = " ";
						CalStartTime2.ToolTip = " ";
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " in VC.TVCAPP02");
					}

					try
					{
						CalEndTime2.StringValue = calObj.EndDate.ToString();
						CalEndTime2.ToolTip = calObj.EndDate.ToString();
					}
					catch (Exception ex)
					{
						CalEndTime2.StringValue = " ";
						CalEndTime2.ToolTip = " ";
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " in VC.TVCAPP03");
					}

					try
					{
						CalLoc2.StringValue = calObj.Location;
						CalLoc2.ToolTip = calObj.Location;
					}
					catch (Exception ex)
					{
						CalLoc2.StringValue = " ";
						CalLoc2.ToolTip = " ";
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " in VC.TVCAPP04");
					}

					try
					{
						Tab1To.StringValue = tableDataSourceObj.TableList[(int)index].EightColumn.DisplayTo;
						Tab1To.ToolTip = tableDataSourceObj.TableList[(int)index].EightColumn.DisplayTo;
					}
					catch (Exception ex)
					{
						Tab1To.StringValue = " ";
						Tab1To.ToolTip = " ";
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " in VC.TVCAPP05");
					}

					try
					{
						Tab1Cc.StringValue = tableDataSourceObj.TableList[(int)index].EightColumn.DisplayCc;
						Tab1Cc.ToolTip = tableDataSourceObj.TableList[(int)index].EightColumn.DisplayCc;
					}
					catch (Exception ex)
					{
						Tab1Cc.StringValue = " ";
						Tab1Cc.ToolTip = " ";
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " in VC.TVCAPP06");
					}

					try
					{
						Tab1Bcc.StringValue = tableDataSourceObj.TableList[(int)index].EightColumn.DisplayBcc;
						Tab1Bcc.ToolTip = tableDataSourceObj.TableList[(int)index].EightColumn.DisplayBcc;
					}
					catch (Exception ex)
					{
						Tab1Bcc.StringValue = " ";
						Tab1Bcc.ToolTip = " ";
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " in VC.TVCAPP07");
					}

					try
					{
						Tab1From.StringValue = tableDataSourceObj.TableList[(int)index].EightColumn.SenderName;
						Tab1From.ToolTip = tableDataSourceObj.TableList[(int)index].EightColumn.SenderName;
					}
					catch (Exception ex)
					{
						Tab1From.StringValue = " ";
						Tab1From.ToolTip = " ";
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " in VC.TVCAPP08");
					}

					Tab1Att.StringValue = " ";
					string attachString = string.Empty;
					try
					{
						foreach (MapiAttachment att in tableDataSourceObj.TableList[(int)index].EightColumn.Attachments)
						{
							string sFileName = string.Empty;
							if (att.LongFileName != null)
							{
								sFileName = att.LongFileName;
							}
							else if (att.DisplayName != null)
							{
								sFileName = att.DisplayName;
							}
							else if (att.FileName != null)
							{
								sFileName = att.FileName;
							}

							if (sFileName.Length > 0)
							{
								attachString += sFileName;
								attachString += "; ";
							}
						}
						Tab1Att.StringValue = attachString;
						Tab1Att.ToolTip = attachString;
					}
					catch (Exception ex)
					{
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " in VC.TVC02");
					}
				}
				else
				{
					DisableConUI();
					DisableCalUI();
					MailBodyLabel.Hidden = false;
					string fromText = tableDataSourceObj.TableList[(int)index].SecondColumn;
					string toText = tableDataSourceObj.TableList[(int)index].ThirdColumn;
					string subjectText = tableDataSourceObj.TableList[(int)index].ForthColumn;
					// The date shown is the row's sixth column, the delivery time stored by
					// DisplayMsgInTable, not the sent date.
					string receivedText = tableDataSourceObj.TableList[(int)index].SixthColumn;
					Tab1From.StringValue = fromText;
					Tab1From.ToolTip = fromText;
					Tab1To.StringValue = toText;
					Tab1To.ToolTip = toText;
					Tab1Sub.StringValue = subjectText;
					Tab1Sub.ToolTip = subjectText;
					Tab1Date.StringValue = receivedText;
					Tab1Date.ToolTip = receivedText;
					Tab1Cc.StringValue = " ";
					Tab1Bcc.StringValue = " ";

					try
					{
						if (tableDataSourceObj.TableList[(int)index].EightColumn.DisplayCc != null)
						{
							Tab1Cc.StringValue = tableDataSourceObj.TableList[(int)index].EightColumn.DisplayCc;
							Tab1Cc.ToolTip = tableDataSourceObj.TableList[(int)index].EightColumn.DisplayCc;
						}
						if (tableDataSourceObj.TableList[(int)index].EightColumn.DisplayBcc != null)
						{
							Tab1Bcc.StringValue = tableDataSourceObj.TableList[(int)index].EightColumn.DisplayBcc;
							Tab1Bcc.ToolTip = tableDataSourceObj.TableList[(int)index].EightColumn.DisplayBcc;
						}
					}
					catch (Exception ex)
					{
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " in VC.TVC01");
					}

					Tab1Att.StringValue = " ";
					string attachString = string.Empty;
					try
					{
						foreach (MapiAttachment att in tableDataSourceObj.TableList[(int)index].EightColumn.Attachments)
						{
							string sFileName = string.Empty;
							if (att.LongFileName != null)
							{
								sFileName = att.LongFileName;
							}
							else if (att.DisplayName != null)
							{
								sFileName = att.DisplayName;
							}
							else if (att.FileName != null)
							{
								sFileName = att.FileName;
							}

							if (sFileName.Length > 0)
							{
								attachString += sFileName;
								attachString += "; ";
							}
						}
						Tab1Att.StringValue = attachString;
						Tab1Att.ToolTip = attachString;
					}
					catch (Exception ex)
					{
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " in VC.TVC02");
					}

					// Shows the message's plain-text Body.
					MailBodyTextView.TextStorage.MutableString.SetString(new NSString(tableDataSourceObj.TableList[(int)index].EightColumn.Body));
				}
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.TVC03");
			}
		}

		/// <summary>
		/// Loads the clicked folder node's messages into the preview table on a worker. A running
		/// load has to stop first. Then the table and details are cleared, and only nodes with
		/// itemFlag 3 start a new DisplayMsgInTable worker.
		/// </summary>
		[Action("TreeOutlineViewClick:")]
		void TreeOutlineViewClick(NSObject sender)
		{
			try
			{
				// A table load is still running. Confirming sets stopFlag and waits for the
				// worker to clear iTableTreadFlag, which it does after its current message.
				if (iTableTreadFlag == 1)
				{
					NSAlert alert = new NSAlert()
					{
						AlertStyle = NSAlertStyle.Informational,
						Icon = NSImage.ImageNamed(NSImageName.Caution),
						InformativeText = "Messages are still being loaded for previously selected folder. Do you want to cancel it?",
						MessageText = "In Progress"
					};

					alert.AddButton("Yes");
					alert.AddButton("No");

					if (alert.RunModal() == (int)NSAlertButtonReturn.First)
					{
						stopFlag = 1;
						// BeginInvokeOnMainThread does not wait, so the worker can reach its end
						// and clear the flag while the main thread sleeps here. Its queued UI
						// calls run after this handler returns.
						while (iTableTreadFlag == 1) //just wait instead of doing thread semaphore
						{
							Thread.Sleep(50);
						}
					}
					else
					{
						return;
					}
				}

				var index = TreeOutlineView.ClickedRow;
				// Row 0, or no row at all (-1), clears the preview instead of loading.
				if (index <= 0)
				{
					FooterLabelText.StringValue = " ";
					tableDataSourceObj.TableList.Clear();
					ResetMailDetails();
					RPaneTable.ReloadData();
					return;
				}

				try
				{
					NSTabViewItem objS = TabView.Item(0); // import Tab
					TabView.Select(objS);
				}
				catch (Exception ex)
				{
					var s = String.Format("{0} exception caught", ex);
					Log.WriteErrorLog(" " + s + " in VC.TOVC01");
				}
				
				
				Node node = (Node)TreeOutlineView.ItemAtRow(index);

				// Stored so DeleteNodes can clear the preview when this node is removed.
				curSelectedRowName = node.Name;

				if (node.itemFlag != 3)
				{
					FooterLabelText.StringValue = " ";
					tableDataSourceObj.TableList.Clear();
					ResetMailDetails();
					RPaneTable.ReloadData();
					return;
				}

				tableDataSourceObj.TableList.Clear();
				ResetMailDetails();
				RPaneTable.ReloadData();
				FooterLabelText.StringValue = "Loading...";
				// Set before the worker starts, so a quick second click sees the load as running.
				// A stop meant for an earlier load is cleared.
				iTableTreadFlag = 1;
				stopFlag = 0;
				var bk = new BackgroundWorker();
				bk.DoWork += new DoWorkEventHandler(DisplayMsgInTable);
				bk.RunWorkerAsync(node);
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in VC.TOVC01");
			}
		}
	}
}
