using System;
using System.Collections.Generic;

namespace MsgViewer
{
	/// <summary>
	/// Product texts, and the export settings that the save dialog sets and ViewController reads.
	/// </summary>
	public static class Constants
	{
		public const string PRODUCTNAMEDIR = "MsgViewer";
		public const string STANDARD_PRODUCTNAME = "MsgViewer";
		public const string PRODUCTNAMEDEMO = "MsgViewer (Trial)";
		public const string CONFIGFILE = "MsgViewer.cfg";
		// The product key is not part of this source. Without it no config file decrypts, and the
		// program runs as the trial.
		public const string ENC_DEC_KEY = "";

		public static int AttSaveType; // 1 extract, 2 remove, 3 both
		public static int FilterRoot;
		public static int Check1;
		public static string Check1Text = "";
		public static int Check2;
		public static string Check2Text = "";
		public static List<string> ToList = new List<string>();
		public static int Check3;
		public static string Check3Text = "";
		public static int Check4;
		public static double Check4SizeDouble;
		public static int Check4SizeType; // 0 bytes, 1 KB, 2 MB
		public static int Check5;
		public static DateTime Check3SD;
		public static DateTime Check3ED;
		public static int Check62;
		public static List<string> FilterExt = new List<string>();
		public static int Check63;
		public static double Check63SizeDoubleAtt1;
		public static int Check63SizeTypeAtt1;
		public static double Check63SizeDoubleAtt2;
		public static int Check63SizeTypeAtt2;
		public static string savingDestPath = "";
		public static int iContinueFlag;
	}
}
