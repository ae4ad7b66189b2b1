/*
 * Gives a table its row count from Tab22TableList, which callers fill directly.
 */
using System.Collections.Generic;
using AppKit;

namespace MsgViewer
{
	public class Tab22TableDataSource : NSTableViewDataSource
	{
		public List<Tab22Table> Tab22TableList = new List<Tab22Table>();

		public override nint GetRowCount(NSTableView tableView)
		{
			return Tab22TableList.Count;
		}
	}
}
