using AppKit;
using Foundation;

namespace MsgViewer
{
	/// <summary>
	/// Serves the tree: the root node ("Desktop") on the first row, and each node's leaf list as
	/// its children.
	/// </summary>
	public class TreeDataSource : NSOutlineViewDataSource
	{
		public Node Root { get; }

		public TreeDataSource(Node root)
		{
			Root = root;
		}

		public override nint GetChildrenCount(NSOutlineView outlineView, NSObject item)
		{
			if (item == null)
			{
				return 1;
			}
			return ((Node)item).leaf.Count;
		}

		public override NSObject GetChild(NSOutlineView outlineView, nint childIndex, NSObject item)
		{
			if (item == null)
			{
				return Root;
			}
			return ((Node)item).leaf[(int)childIndex];
		}

		public override bool ItemExpandable(NSOutlineView outlineView, NSObject item)
		{
			return ((Node)item).HasChildren;
		}
	}
}
