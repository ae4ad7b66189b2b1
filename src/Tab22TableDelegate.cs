using System;
using AppKit;

namespace MsgViewer
{
	/// <summary>
	/// One text cell a column: Tab22TableColumn1 to 4 show the row's path, items, attachments and
	/// status.
	/// </summary>
	public class Tab22TableDelegate : NSTableViewDelegate
	{
		private Tab22TableDataSource DataSource;

		public Tab22TableDelegate(Tab22TableDataSource dataSource)
		{
			DataSource = dataSource;
		}

		public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
		{
			Tab22Table table = DataSource.Tab22TableList[(int)row];
			string[] texts = { table.Path, table.Items, table.Attachments, table.Status };
			return new NSTextField() { StringValue = texts[Array.IndexOf(tableView.TableColumns(), tableColumn)] };
		}
	}
}
