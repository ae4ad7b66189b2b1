using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;

namespace MsgViewer
{
	/// <summary>
	/// One row of the item table: the attachment flag and five shown texts, then the folder and
	/// the message that the row stands for.
	/// </summary>
	public class Table
	{
		public string FirstColumn { get; set; }
		public string SecondColumn { get; set; }
		public string ThirdColumn { get; set; }
		public string ForthColumn { get; set; }
		public string FifthColumn { get; set; }
		public string SixthColumn { get; set; }
		public FolderInfo SeventhColumn { get; set; }
		public MapiMessage EightColumn { get; set; }

		public Table(string firstColumn, string secondColumn, string thirdColumn, string forthColumn, string fifthColumn, string sixthColumn, FolderInfo seventhColumn, MapiMessage eightColumn)
		{
			FirstColumn = firstColumn;
			SecondColumn = secondColumn;
			ThirdColumn = thirdColumn;
			ForthColumn = forthColumn;
			FifthColumn = fifthColumn;
			SixthColumn = sixthColumn;
			SeventhColumn = seventhColumn;
			EightColumn = eightColumn;
		}
	}
}
