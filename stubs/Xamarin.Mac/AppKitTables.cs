// Stands in for AppKit: table columns, table views and outline views with their data sources
// and delegates. Rows are asked of the data source whenever they are needed; nothing is cached.
using System;
using System.Collections.Generic;
using Foundation;

namespace AppKit
{
	public class NSTableColumn : NSObject
	{
		public string Title { get; set; } = "";
	}

	public class NSTableViewDataSource : NSObject
	{
		public virtual nint GetRowCount(NSTableView tableView) => 0;
	}

	public class NSTableViewDelegate : NSObject
	{
		public virtual NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row) => null;
	}

	public class NSTableView : NSControl
	{
		internal readonly List<NSTableColumn> columns = new List<NSTableColumn>();

		public NSTableViewDataSource DataSource { get; set; }

		public NSTableViewDelegate Delegate { get; set; }

		public nint ClickedRow { get; private set; } = -1;

		public void ReloadData()
		{
		}

		public void ScrollRowToVisible(nint row)
		{
		}

		public NSTableColumn[] TableColumns() => columns.ToArray();

		// Stand-in hook for a mouse click on a row: sets ClickedRow, then sends the table's action.
		public void ClickRow(nint row)
		{
			ClickedRow = row;
			SendAction(ActionSelector, ActionTarget);
		}

		internal virtual nint RowCount() => DataSource == null ? 0 : DataSource.GetRowCount(this);

		// The view the delegate gives for a cell (for an outline: the row's item).
		internal virtual NSView CellView(NSTableColumn column, nint row) => Delegate?.GetViewForItem(this, column, row);
	}

	public class NSOutlineViewDataSource : NSObject
	{
		public virtual nint GetChildrenCount(NSOutlineView outlineView, NSObject item) => 0;

		public virtual NSObject GetChild(NSOutlineView outlineView, nint childIndex, NSObject item) => null;

		public virtual bool ItemExpandable(NSOutlineView outlineView, NSObject item) => false;
	}

	public class NSOutlineViewDelegate : NSObject
	{
		public virtual NSView GetView(NSOutlineView outlineView, NSTableColumn tableColumn, NSObject item) => null;
	}

	public class NSOutlineView : NSTableView
	{
		readonly HashSet<NSObject> expanded = new HashSet<NSObject>(ReferenceEqualityComparer.Instance);

		public new NSOutlineViewDataSource DataSource { get; set; }

		public new NSOutlineViewDelegate Delegate { get; set; }

		public void ExpandItem(NSObject item, bool expandChildren)
		{
			if (item == null || DataSource == null || !DataSource.ItemExpandable(this, item))
			{
				return;
			}
			expanded.Add(item);
			if (expandChildren)
			{
				nint count = DataSource.GetChildrenCount(this, item);
				for (nint i = 0; i < count; i++)
				{
					ExpandItem(DataSource.GetChild(this, i, item), true);
				}
			}
		}

		public void CollapseItem(NSObject item)
		{
			if (item != null)
			{
				expanded.Remove(item);
			}
		}

		public bool IsItemExpanded(NSObject item) => item != null && expanded.Contains(item);

		public NSObject ItemAtRow(nint row)
		{
			List<(NSObject item, int level)> rows = Rows();
			return row >= 0 && row < rows.Count ? rows[(int)row].item : null;
		}

		public nint LevelForRow(nint row)
		{
			List<(NSObject item, int level)> rows = Rows();
			return row >= 0 && row < rows.Count ? rows[(int)row].level : -1;
		}

		internal override nint RowCount() => Rows().Count;

		internal override NSView CellView(NSTableColumn column, nint row) => Delegate?.GetView(this, column, ItemAtRow(row));

		// The visible rows: the root's children in order, each expanded item followed by its own.
		List<(NSObject item, int level)> Rows()
		{
			var rows = new List<(NSObject item, int level)>();
			if (DataSource != null)
			{
				AddRows(rows, null, 0);
			}
			return rows;
		}

		void AddRows(List<(NSObject item, int level)> rows, NSObject parent, int level)
		{
			nint count = DataSource.GetChildrenCount(this, parent);
			for (nint i = 0; i < count; i++)
			{
				NSObject child = DataSource.GetChild(this, i, parent);
				rows.Add((child, level));
				if (child != null && expanded.Contains(child))
				{
					AddRows(rows, child, level + 1);
				}
			}
		}
	}
}
