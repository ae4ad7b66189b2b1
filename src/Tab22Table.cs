namespace MsgViewer
{
	/// <summary>
	/// One row of the status table: a folder's path, its item count, its attachment count and its
	/// status.
	/// </summary>
	public class Tab22Table
	{
		public string Path { get; set; }
		public string Items { get; set; }
		public string Attachments { get; set; }
		public string Status { get; set; }

		public Tab22Table(string path, string items, string attachments, string status)
		{
			Path = path;
			Items = items;
			Attachments = attachments;
			Status = status;
		}
	}
}
