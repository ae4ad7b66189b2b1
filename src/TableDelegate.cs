using System;
using AppKit;

namespace MsgViewer
{
	/// <summary>
	/// One text cell a column: Col1 to Col6 show FirstColumn to SixthColumn of the row.
	/// </summary>
	public class TableDelegate : NSTableViewDelegate
	{
		private TableDataSource DataSource;

		public TableDelegate(TableDataSource dataSource)
		{
			DataSource = dataSource;
		}

		public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
		{
			Table table = DataSource.TableList[(int)row];
			string[] texts = { table.FirstColumn, table.SecondColumn, table.ThirdColumn, table.ForthColumn, table.FifthColumn, table.SixthColumn };
			return new NSTextField() { StringValue = texts[Array.IndexOf(tableView.TableColumns(), tableColumn)] };
		}
	}
}
