using System.Collections.Generic;
using Aspose.Email.Storage.Pst;
using Foundation;

namespace MsgViewer
{
	/// <summary>
	/// A node of the left-hand tree: the desktop root (itemFlag 0), a directory (1), a mailbox
	/// file (2) or a mailbox folder (3). State is 1 when unchecked and 2 when checked.
	/// </summary>
	public class Node : NSObject
	{
		public string Name { get; set; }
		public string FullName { get; set; }
		public string FullPath { get; set; }
		public string relativeDir { get; set; }
		public string fileName { get; set; }
		public string folderPath { get; set; }
		public int itemFlag { get; set; }
		public int checkBoxFlag { get; set; }
		public FolderInfo PSfolderInfo { get; set; }
		public PersonalStorage pst { get; set; }
		public FolderInfo RootfolderInfo { get; set; }
		public int EmailCount { get; set; }
		public int State { get; set; }
		public Node Parent { get; set; }
		public List<Node> NodeList { get; } = new List<Node>();

		// The children, under the name the tree walks by; the same list as NodeList.
		public List<Node> leaf
		{
			get { return NodeList; }
		}

		public bool HasChildren
		{
			get { return NodeList.Count > 0; }
		}

		public Node(string name, string fullName, string fullPath, string relativeDir, string fileName, string folderPath, int itemFlag, int checkBoxFlag, FolderInfo psFolderInfo, PersonalStorage pst, FolderInfo rootFolderInfo, int emailCount)
		{
			Name = name;
			FullName = fullName;
			FullPath = fullPath;
			this.relativeDir = relativeDir;
			this.fileName = fileName;
			this.folderPath = folderPath;
			this.itemFlag = itemFlag;
			this.checkBoxFlag = checkBoxFlag;
			PSfolderInfo = psFolderInfo;
			this.pst = pst;
			RootfolderInfo = rootFolderInfo;
			EmailCount = emailCount;
		}
	}
}
