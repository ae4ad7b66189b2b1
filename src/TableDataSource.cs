/*
 * Gives a table its row count from TableList, which callers fill directly.
 */
using System.Collections.Generic;
using AppKit;

namespace MsgViewer
{
	public class TableDataSource : NSTableViewDataSource
	{
		public List<Table> TableList = new List<Table>();

		public override nint GetRowCount(NSTableView tableView)
		{
			return TableList.Count;
		}
	}
}
