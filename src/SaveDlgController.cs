/*
 * Copies the save sheet's settings into the static Constants fields and reports back through the
 * default notification center. Save rejects an empty destination and fills Constants. It then
 * posts "From SaveDlg Prep" and stops if an observer set iContinueFlag to 1; otherwise it stores
 * the destination, dismisses the sheet and posts "From SaveDlg". Browse only fills the destination
 * field, and every handler logs its exceptions instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AppKit;
using Foundation;

namespace MsgViewer
{
	/// <summary>
	/// The save dialog, shown as a sheet by "Extract": the kind of run, the filters and the
	/// destination. "Save" hands them to ViewController through Constants and two notifications.
	/// </summary>
	[Register("SaveDlgController")]
	public class SaveDlgController : NSViewController
	{
		[Outlet]
		NSPopUpButton SaveTypePopUp { get; set; }

		[Outlet]
		NSButton FilterButton { get; set; }

		[Outlet]
		NSButton Check1Button { get; set; }

		[Outlet]
		NSTextField Check1Field { get; set; }

		[Outlet]
		NSButton Check2Button { get; set; }

		[Outlet]
		NSTextField Check2Field { get; set; }

		[Outlet]
		NSButton Check3Button { get; set; }

		[Outlet]
		NSTextField Check3Field { get; set; }

		[Outlet]
		NSButton Check4Button { get; set; }

		[Outlet]
		NSTextField Check4Field { get; set; }

		[Outlet]
		NSPopUpButton Check4TypePopUp { get; set; }

		[Outlet]
		NSButton Check5Button { get; set; }

		[Outlet]
		NSDatePicker StartDatePicker { get; set; }

		[Outlet]
		NSDatePicker EndDatePicker { get; set; }

		[Outlet]
		NSButton Check62Button { get; set; }

		[Outlet]
		NSTextField Check62Field { get; set; }

		[Outlet]
		NSButton Check63Button { get; set; }

		[Outlet]
		NSTextField Check63Field1 { get; set; }

		[Outlet]
		NSPopUpButton Check63TypePopUp1 { get; set; }

		[Outlet]
		NSTextField Check63Field2 { get; set; }

		[Outlet]
		NSPopUpButton Check63TypePopUp2 { get; set; }

		[Outlet]
		NSTextField DestPathField { get; set; }

		/// <summary>
		/// Used when the storyboard creates the controller; the outlets are not yet connected at
		/// this point.
		/// </summary>
		public SaveDlgController(IntPtr handle) : base(handle)
		{
		}

		[Action("BrowseButtonClick:")]
		void BrowseButtonClick(NSObject sender)
		{
			try
			{
				NSOpenPanel dlg = NSOpenPanel.OpenPanel;
				dlg.CanChooseFiles = false;
				dlg.CanChooseDirectories = true;
				dlg.AllowsMultipleSelection = false;

				// Only OK changes the field, so cancelling keeps the earlier destination; with
				// single selection Urls[0] is the one folder picked.
				if (dlg.RunModal() == (int)NSModalResponse.OK)
				{
					DestPathField.StringValue = dlg.Urls[0].Path;
				}
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				// Logged under the tag SD.BBC01, so this catch can be told apart from the others
				// in the error log.
				Log.WriteErrorLog(" " + s + " in SD.BBC01");
			}
		}

		[Action("SaveButtonClick:")]
		void SaveButtonClick(NSObject sender)
		{
			try
			{
				// Trimmed first, so a field holding only spaces counts as missing and brings up
				// the warning.
				string destPath = DestPathField.StringValue.Trim();
				if (destPath.Length <= 0)
				{
					new NSAlert()
					{
						AlertStyle = NSAlertStyle.Warning,
						Icon = NSImage.ImageNamed(NSImageName.Caution),
						InformativeText = "Please select the destination folder.",
						MessageText = "Destination Missing"
					}.RunModal();
					return;
				}

				// The pop-up index is shifted to start at 1: the first item gives 1, and no
				// selection (index -1) gives 0.
				Constants.AttSaveType = (int)SaveTypePopUp.IndexOfSelectedItem + 1;
				Constants.FilterRoot = IsChecked(FilterButton);
				Constants.Check1 = IsChecked(Check1Button);
				Constants.Check1Text = Check1Field.StringValue;
				Constants.Check2 = IsChecked(Check2Button);
				Constants.Check2Text = Check2Field.StringValue;
				// Reset on every save, so a list from an earlier save never carries over when the
				// option is off or the file can't be read.
				Constants.ToList = new List<string>();
				if (Constants.Check2 == 1 && Constants.Check2Text.Length > 0)
				{
					// A file that can't be read is only logged; ToList then stays empty and the
					// save goes on.
					try
					{
						// One recipient address a line.
						Constants.ToList = File.ReadAllLines(Constants.Check2Text).Select(line => line.Trim()).Where(line => line.Length > 0).ToList();
					}
					catch (Exception ex)
					{
						var s = String.Format("{0} exception caught", ex);
						Log.WriteErrorLog(" " + s + " in SD.SBC01");
					}
				}
				Constants.Check3 = IsChecked(Check3Button);
				Constants.Check3Text = Check3Field.StringValue;
				Constants.Check4 = IsChecked(Check4Button);
				// If the text does not parse under the current culture, for example an empty
				// field, TryParse leaves Check4SizeDouble at 0.
				double.TryParse(Check4Field.StringValue, out Constants.Check4SizeDouble);
				// Kept 0-based, unlike AttSaveType.
				Constants.Check4SizeType = (int)Check4TypePopUp.IndexOfSelectedItem;
				Constants.Check5 = IsChecked(Check5Button);
				// NSDate gives UTC; the days picked are local ones.
				Constants.Check3SD = ((DateTime)StartDatePicker.DateValue).ToLocalTime();
				Constants.Check3ED = ((DateTime)EndDatePicker.DateValue).ToLocalTime();
				Constants.Check62 = IsChecked(Check62Button);
				// Example: " .pdf, ,doc " splits into " .pdf", " ", "doc ", and trimming and
				// dropping empties leaves ".pdf" and "doc"; an empty field gives an empty list.
				Constants.FilterExt = Check62Field.StringValue.Split(',').Select(ext => ext.Trim()).Where(ext => ext.Length > 0).ToList();
				Constants.Check63 = IsChecked(Check63Button);
				double.TryParse(Check63Field1.StringValue, out Constants.Check63SizeDoubleAtt1);
				Constants.Check63SizeTypeAtt1 = (int)Check63TypePopUp1.IndexOfSelectedItem;
				double.TryParse(Check63Field2.StringValue, out Constants.Check63SizeDoubleAtt2);
				Constants.Check63SizeTypeAtt2 = (int)Check63TypePopUp2.IndexOfSelectedItem;

				// ViewController gathers the checked folders and sets iContinueFlag to 1 when
				// there are none; the dialog then stays open.
				Constants.iContinueFlag = 0;
				NSNotificationCenter.DefaultCenter.PostNotificationName("From SaveDlg Prep", null);
				// The flag can be read right away because posting calls every matching observer
				// before PostNotificationName returns.
				if (Constants.iContinueFlag == 1)
				{
					return;
				}

				// Written only after the prep step lets the save go on, so a refused save leaves
				// the earlier value in place.
				Constants.savingDestPath = destPath;
				DismissViewController(this);
				NSNotificationCenter.DefaultCenter.PostNotificationName("From SaveDlg", null);
			}
			catch (Exception ex)
			{
				var s = String.Format("{0} exception caught", ex);
				Log.WriteErrorLog(" " + s + " in SD.SBC02");
			}
		}

		[Action("CancelButtonClick:")]
		void CancelButtonClick(NSObject sender)
		{
			// Cancel writes nothing to Constants.
			DismissViewController(this);
		}

		int IsChecked(NSButton button)
		{
			// A mixed state counts as 0, the same as Off.
			return button.State == NSCellStateValue.On ? 1 : 0;
		}
	}
}
