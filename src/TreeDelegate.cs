using AppKit;
using Foundation;

namespace MsgViewer
{
	/// <summary>
	/// Shows each tree row as a checkbox titled with the node's name. Checking or unchecking it
	/// sets State 2 or 1 on the node and on every node below it.
	/// </summary>
	public class TreeDelegate : NSOutlineViewDelegate
	{
		private TreeDataSource DataSource;

		public TreeDelegate(TreeDataSource dataSource)
		{
			DataSource = dataSource;
		}

		public override NSView GetView(NSOutlineView outlineView, NSTableColumn tableColumn, NSObject item)
		{
			Node node = (Node)item;
			NSButton checkBox = new NSButton();
			checkBox.SetButtonType(NSButtonType.Switch);
			checkBox.Title = node.Name;
			checkBox.State = node.State == 2 ? NSCellStateValue.On : NSCellStateValue.Off;
			checkBox.Activated += (sender, e) =>
			{
				SetState(node, checkBox.State == NSCellStateValue.On ? 2 : 1);
				outlineView.ReloadData();
			};
			return checkBox;
		}

		void SetState(Node node, int state)
		{
			node.State = state;
			foreach (Node obj in node.leaf)
			{
				SetState(obj, state);
			}
		}
	}
}
