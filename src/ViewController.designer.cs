// WARNING
//
// This file has been generated automatically by Xamarin Studio to store outlets and
// actions made in the UI designer. If it is removed, they will be lost.
// Manual changes to this file may not be handled correctly.
//
using System.CodeDom.Compiler;
using Foundation;
using AppKit;


namespace MsgViewer
{
    [Register("ViewController")]
    partial class ViewController
    {
        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField CalEndTime1 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField CalEndTime2 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField CalLoc1 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField CalLoc2 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField CalStartTime { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField CalStartTime2 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTableColumn Col1 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTableColumn Col2 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTableColumn Col3 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTableColumn Col4 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTableColumn Col5 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTableColumn Col6 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConBAdd1 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConBAdd2 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConBFax1 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConBFax2 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConBPh1 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConBPh2 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConCom1 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConCom2 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConEmail1 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConEmail2 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConHAdd1 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConHAdd2 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConHPh1 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConHPh2 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConJobT1 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConJobT2 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConMPh1 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConMPh2 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConName1 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConName2 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConWAdd1 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ConWAdd2 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTabView DownPaneTab { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField FooterLabelText { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSView LeftPane { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSScrollView LeftPaneTree { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSScrollView MailBodyLabel { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextView MailBodyTextView { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSBox MainBox { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSProgressIndicator ProgressBar { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField ProgressStatusText { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSView RightPane { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTableView RPaneTable { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSSplitView SplitView { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField StatusText { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSButton StopButton { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTabViewItem Tab1 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTabViewItem Tab11 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField Tab1Att { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField Tab1Bcc { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSBox Tab1Body { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField Tab1BodyLabel { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField Tab1Cc { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField Tab1Date { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField Tab1From { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField Tab1Sub { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField Tab1To { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTabViewItem Tab2 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTabViewItem Tab22 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSButton Tab22StopButton { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTableView Tab22Table { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTableColumn Tab22TableColumn1 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTableColumn Tab22TableColumn2 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTableColumn Tab22TableColumn3 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTableColumn Tab22TableColumn4 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTabViewItem Tab3 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTabViewItem Tab4 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTabView TabView { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTextField TotAttCountDisp { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSTableColumn TreeColumn1 { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSOutlineView TreeOutlineView { get; set; }


        [Outlet]
        [GeneratedCodeAttribute("iOS Designer", "1.0")]
        AppKit.NSProgressIndicator WaitCursor { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (CalEndTime1 != null) {
                CalEndTime1.Dispose ();
                CalEndTime1 = null;
            }

            if (CalEndTime2 != null) {
                CalEndTime2.Dispose ();
                CalEndTime2 = null;
            }

            if (CalLoc1 != null) {
                CalLoc1.Dispose ();
                CalLoc1 = null;
            }

            if (CalLoc2 != null) {
                CalLoc2.Dispose ();
                CalLoc2 = null;
            }

            if (CalStartTime != null) {
                CalStartTime.Dispose ();
                CalStartTime = null;
            }

            if (CalStartTime2 != null) {
                CalStartTime2.Dispose ();
                CalStartTime2 = null;
            }

            if (Col1 != null) {
                Col1.Dispose ();
                Col1 = null;
            }

            if (Col2 != null) {
                Col2.Dispose ();
                Col2 = null;
            }

            if (Col3 != null) {
                Col3.Dispose ();
                Col3 = null;
            }

            if (Col4 != null) {
                Col4.Dispose ();
                Col4 = null;
            }

            if (Col5 != null) {
                Col5.Dispose ();
                Col5 = null;
            }

            if (Col6 != null) {
                Col6.Dispose ();
                Col6 = null;
            }

            if (ConBAdd1 != null) {
                ConBAdd1.Dispose ();
                ConBAdd1 = null;
            }

            if (ConBAdd2 != null) {
                ConBAdd2.Dispose ();
                ConBAdd2 = null;
            }

            if (ConBFax1 != null) {
                ConBFax1.Dispose ();
                ConBFax1 = null;
            }

            if (ConBFax2 != null) {
                ConBFax2.Dispose ();
                ConBFax2 = null;
            }

            if (ConBPh1 != null) {
                ConBPh1.Dispose ();
                ConBPh1 = null;
            }

            if (ConBPh2 != null) {
                ConBPh2.Dispose ();
                ConBPh2 = null;
            }

            if (ConCom1 != null) {
                ConCom1.Dispose ();
                ConCom1 = null;
            }

            if (ConCom2 != null) {
                ConCom2.Dispose ();
                ConCom2 = null;
            }

            if (ConEmail1 != null) {
                ConEmail1.Dispose ();
                ConEmail1 = null;
            }

            if (ConEmail2 != null) {
                ConEmail2.Dispose ();
                ConEmail2 = null;
            }

            if (ConHAdd1 != null) {
                ConHAdd1.Dispose ();
                ConHAdd1 = null;
            }

            if (ConHAdd2 != null) {
                ConHAdd2.Dispose ();
                ConHAdd2 = null;
            }

            if (ConHPh1 != null) {
                ConHPh1.Dispose ();
                ConHPh1 = null;
            }

            if (ConHPh2 != null) {
                ConHPh2.Dispose ();
                ConHPh2 = null;
            }

            if (ConJobT1 != null) {
                ConJobT1.Dispose ();
                ConJobT1 = null;
            }

            if (ConJobT2 != null) {
                ConJobT2.Dispose ();
                ConJobT2 = null;
            }

            if (ConMPh1 != null) {
                ConMPh1.Dispose ();
                ConMPh1 = null;
            }

            if (ConMPh2 != null) {
                ConMPh2.Dispose ();
                ConMPh2 = null;
            }

            if (ConName1 != null) {
                ConName1.Dispose ();
                ConName1 = null;
            }

            if (ConName2 != null) {
                ConName2.Dispose ();
                ConName2 = null;
            }

            if (ConWAdd1 != null) {
                ConWAdd1.Dispose ();
                ConWAdd1 = null;
            }

            if (ConWAdd2 != null) {
                ConWAdd2.Dispose ();
                ConWAdd2 = null;
            }

            if (DownPaneTab != null) {
                DownPaneTab.Dispose ();
                DownPaneTab = null;
            }

            if (FooterLabelText != null) {
                FooterLabelText.Dispose ();
                FooterLabelText = null;
            }

            if (LeftPane != null) {
                LeftPane.Dispose ();
                LeftPane = null;
            }

            if (LeftPaneTree != null) {
                LeftPaneTree.Dispose ();
                LeftPaneTree = null;
            }

            if (MailBodyLabel != null) {
                MailBodyLabel.Dispose ();
                MailBodyLabel = null;
            }

            if (MailBodyTextView != null) {
                MailBodyTextView.Dispose ();
                MailBodyTextView = null;
            }

            if (MainBox != null) {
                MainBox.Dispose ();
                MainBox = null;
            }

            if (ProgressBar != null) {
                ProgressBar.Dispose ();
                ProgressBar = null;
            }

            if (ProgressStatusText != null) {
                ProgressStatusText.Dispose ();
                ProgressStatusText = null;
            }

            if (RightPane != null) {
                RightPane.Dispose ();
                RightPane = null;
            }

            if (RPaneTable != null) {
                RPaneTable.Dispose ();
                RPaneTable = null;
            }

            if (SplitView != null) {
                SplitView.Dispose ();
                SplitView = null;
            }

            if (StatusText != null) {
                StatusText.Dispose ();
                StatusText = null;
            }

            if (StopButton != null) {
                StopButton.Dispose ();
                StopButton = null;
            }

            if (Tab1 != null) {
                Tab1.Dispose ();
                Tab1 = null;
            }

            if (Tab11 != null) {
                Tab11.Dispose ();
                Tab11 = null;
            }

            if (Tab1Att != null) {
                Tab1Att.Dispose ();
                Tab1Att = null;
            }

            if (Tab1Bcc != null) {
                Tab1Bcc.Dispose ();
                Tab1Bcc = null;
            }

            if (Tab1Body != null) {
                Tab1Body.Dispose ();
                Tab1Body = null;
            }

            if (Tab1BodyLabel != null) {
                Tab1BodyLabel.Dispose ();
                Tab1BodyLabel = null;
            }

            if (Tab1Cc != null) {
                Tab1Cc.Dispose ();
                Tab1Cc = null;
            }

            if (Tab1Date != null) {
                Tab1Date.Dispose ();
                Tab1Date = null;
            }

            if (Tab1From != null) {
                Tab1From.Dispose ();
                Tab1From = null;
            }

            if (Tab1Sub != null) {
                Tab1Sub.Dispose ();
                Tab1Sub = null;
            }

            if (Tab1To != null) {
                Tab1To.Dispose ();
                Tab1To = null;
            }

            if (Tab2 != null) {
                Tab2.Dispose ();
                Tab2 = null;
            }

            if (Tab22 != null) {
                Tab22.Dispose ();
                Tab22 = null;
            }

            if (Tab22StopButton != null) {
                Tab22StopButton.Dispose ();
                Tab22StopButton = null;
            }

            if (Tab22Table != null) {
                Tab22Table.Dispose ();
                Tab22Table = null;
            }

            if (Tab22TableColumn1 != null) {
                Tab22TableColumn1.Dispose ();
                Tab22TableColumn1 = null;
            }

            if (Tab22TableColumn2 != null) {
                Tab22TableColumn2.Dispose ();
                Tab22TableColumn2 = null;
            }

            if (Tab22TableColumn3 != null) {
                Tab22TableColumn3.Dispose ();
                Tab22TableColumn3 = null;
            }

            if (Tab22TableColumn4 != null) {
                Tab22TableColumn4.Dispose ();
                Tab22TableColumn4 = null;
            }

            if (Tab3 != null) {
                Tab3.Dispose ();
                Tab3 = null;
            }

            if (Tab4 != null) {
                Tab4.Dispose ();
                Tab4 = null;
            }

            if (TabView != null) {
                TabView.Dispose ();
                TabView = null;
            }

            if (TreeColumn1 != null) {
                TreeColumn1.Dispose ();
                TreeColumn1 = null;
            }

            if (TreeOutlineView != null) {
                TreeOutlineView.Dispose ();
                TreeOutlineView = null;
            }

            if (WaitCursor != null) {
                WaitCursor.Dispose ();
                WaitCursor = null;
            }

            if (TotAttCountDisp != null) {
                TotAttCountDisp.Dispose ();
                TotAttCountDisp = null;
            }
        }
    }
}
