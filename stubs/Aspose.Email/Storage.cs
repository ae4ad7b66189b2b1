// Stand-in for Aspose.Email: the Storage.Pst types (PersonalStorage, FolderInfo, MessageInfo). Mailboxes are XML files; see README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Aspose.Email.Mapi;

namespace Aspose.Email.Storage.Pst
{
	public enum FileFormatVersion
	{
		Unicode,
		Ansi
	}

	/// <summary>
	/// A mailbox held in memory as the XML document it was read from. Writable storages (Create, or
	/// FromFile without writable=false) write the document back to their path on Dispose.
	/// </summary>
	public class PersonalStorage : IDisposable
	{
		private readonly string path;
		private readonly XDocument doc;
		private readonly bool writable;

		private PersonalStorage(string path, XDocument doc, bool writable)
		{
			this.path = path;
			this.doc = doc;
			this.writable = writable;
			Store = new MessageStore(doc.Root);
		}

		public static PersonalStorage FromFile(string path)
		{
			return FromFile(path, true);
		}

		public static PersonalStorage FromFile(string path, bool writable)
		{
			// A real Outlook file is not XML, so Load throws and the caller skips the file.
			XDocument doc = XDocument.Load(path, LoadOptions.PreserveWhitespace);
			if (doc.Root == null || doc.Root.Name != "store")
			{
				throw new InvalidDataException("Not a mailbox: " + path);
			}
			// Layout whitespace goes, so the file is written back neatly indented; a <body> keeps
			// its text exactly, even when it is only whitespace.
			doc.Root.DescendantNodes().OfType<XText>().Where(t => t.Parent.Name != "body" && string.IsNullOrWhiteSpace(t.Value)).ToList().ForEach(t => t.Remove());
			return new PersonalStorage(path, doc, writable);
		}

		public static PersonalStorage Create(string path, FileFormatVersion version)
		{
			XDocument doc = new XDocument(new XElement("store", new XAttribute("name", "")));
			doc.Save(path);
			return new PersonalStorage(path, doc, true);
		}

		public MessageStore Store { get; }

		public FolderInfo RootFolder
		{
			get { return FolderInfo.Of(doc.Root); }
		}

		/// <summary>
		/// A new MapiMessage for each call, copied from the stored one, so changing it leaves the
		/// mailbox as it is.
		/// </summary>
		public MapiMessage ExtractMessage(MessageInfo info)
		{
			return new MapiMessage(info.Element);
		}

		public void Dispose()
		{
			if (writable)
			{
				doc.Save(path);
			}
		}
	}

	public class MessageStore
	{
		private readonly XElement root;

		internal MessageStore(XElement root)
		{
			this.root = root;
		}

		public void ChangeDisplayName(string name)
		{
			root.SetAttributeValue("name", name ?? "");
		}
	}

	/// <summary>
	/// One &lt;folder&gt; (or the &lt;store&gt; root). Each element keeps a single FolderInfo as an
	/// annotation, so the same folder always gives back the same object.
	/// </summary>
	public class FolderInfo
	{
		private readonly XElement element;

		private FolderInfo(XElement element)
		{
			this.element = element;
		}

		internal static FolderInfo Of(XElement element)
		{
			lock (element.Document ?? (object)element)
			{
				FolderInfo info = element.Annotation<FolderInfo>();
				if (info == null)
				{
					info = new FolderInfo(element);
					element.AddAnnotation(info);
				}
				return info;
			}
		}

		public string DisplayName
		{
			get { return (string)element.Attribute("name") ?? ""; }
		}

		public string ContainerClass
		{
			get { return (string)element.Attribute("class") ?? ""; }
		}

		public int ContentCount
		{
			get { return element.Elements("message").Count(); }
		}

		public bool HasSubFolders
		{
			get { return element.Elements("folder").Any(); }
		}

		public List<FolderInfo> GetSubFolders()
		{
			return element.Elements("folder").Select(Of).ToList();
		}

		public FolderInfo GetSubFolder(string name)
		{
			return GetSubFolder(name, false);
		}

		public FolderInfo GetSubFolder(string name, bool ignoreCase)
		{
			StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			return GetSubFolders().FirstOrDefault(f => string.Equals(f.DisplayName, name, comparison));
		}

		public FolderInfo AddSubFolder(string name)
		{
			XElement folder = new XElement("folder", new XAttribute("name", name ?? ""), new XAttribute("class", "IPF.Note"));
			element.Add(folder);
			return Of(folder);
		}

		/// <summary>
		/// Stores a copy of the message as it is now, with its current attachments.
		/// </summary>
		public void AddMessage(MapiMessage message)
		{
			element.Add(message.ToElement());
		}

		/// <summary>
		/// Up to count messages from startIndex. Throws ArgumentOutOfRangeException when startIndex
		/// is at or past the end, which is how callers paging through a folder stop.
		/// </summary>
		public MessageInfoCollection GetContents(int startIndex, int count)
		{
			List<XElement> messages = element.Elements("message").ToList();
			if (startIndex < 0 || startIndex >= messages.Count)
			{
				throw new ArgumentOutOfRangeException(nameof(startIndex));
			}
			MessageInfoCollection result = new MessageInfoCollection();
			result.AddRange(messages.Skip(startIndex).Take(count).Select(m => new MessageInfo(m)));
			return result;
		}
	}

	public class MessageInfo
	{
		internal MessageInfo(XElement element)
		{
			Element = element;
		}

		internal XElement Element { get; }
	}

	public class MessageInfoCollection : List<MessageInfo>
	{
	}
}
