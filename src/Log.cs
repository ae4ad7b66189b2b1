using System;
using System.IO;

namespace MsgViewer
{
	/// <summary>
	/// Appends lines to SavingLog.txt (the run report) and ErrorLog.txt under
	/// Desktop/TalsaTix/PRODUCTNAMEDIR.
	/// </summary>
	public static class Log
	{
		static readonly object lockObj = new object();

		public static void WriteLog(string text)
		{
			AppendLine("SavingLog.txt", text);
		}

		public static void WriteErrorLog(string text)
		{
			AppendLine("ErrorLog.txt", text);
		}

		static void AppendLine(string fileName, string text)
		{
			try
			{
				string strPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
				strPath = strPath + "/TalsaTix/" + Constants.PRODUCTNAMEDIR;
				lock (lockObj)
				{
					Directory.CreateDirectory(strPath);
					File.AppendAllText(strPath + "/" + fileName, text + Environment.NewLine);
				}
			}
			catch (Exception)
			{
				// Nowhere left to report a failure of the log itself.
			}
		}
	}
}
