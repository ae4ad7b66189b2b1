// Stand-in for Aspose.Email: MapiMessage and its attachments. Mailboxes are XML files; see README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Aspose.Email.Mapi
{
	public interface IMapiMessageItem
	{
	}

	/// <summary>
	/// A message read from a &lt;message&gt; element. It keeps its own copy of the element (without
	/// the attachments, which live in Attachments), so it never changes the mailbox it came from.
	/// </summary>
	public class MapiMessage
	{
		private readonly XElement element;

		internal MapiMessage(XElement stored)
		{
			element = new XElement(stored);
			Attachments = new MapiAttachmentCollection();
			Attachments.AddRange(element.Elements("attachment").Select(a => new MapiAttachment(a)));
			element.Elements("attachment").Remove();
		}

		internal string MessageClass
		{
			get { return Attr("class"); }
		}

		public string SenderName
		{
			get
			{
				MailAddress from = new MailAddress(Attr("from"));
				return from.DisplayName.Length > 0 ? from.DisplayName : from.Address;
			}
		}

		public string DisplayTo
		{
			get { return DisplayList("to"); }
		}

		public string DisplayCc
		{
			get { return DisplayList("cc"); }
		}

		public string DisplayBcc
		{
			get { return DisplayList("bcc"); }
		}

		public string Body
		{
			get { return (string)element.Element("body") ?? ""; }
		}

		public DateTime DeliveryTime
		{
			get { return DateAttr("received"); }
		}

		public string DisplayName
		{
			get { return Attr("name"); }
		}

		public MapiAttachmentCollection Attachments { get; }

		public MailMessage ToMailMessage(MailConversionOptions options)
		{
			MailMessage mail = new MailMessage();
			mail.From = new MailAddress(Attr("from"));
			mail.To = MailAddressCollection.Parse(Attr("to"));
			mail.CC = MailAddressCollection.Parse(Attr("cc"));
			mail.Bcc = MailAddressCollection.Parse(Attr("bcc"));
			mail.Subject = Attr("subject");
			mail.Date = DateAttr("date");
			mail.Body = Body;
			mail.Attachments.AddRange(Attachments);
			return mail;
		}

		public IMapiMessageItem ToMapiMessageItem()
		{
			if (MessageClass.StartsWith("IPM.Contact", StringComparison.OrdinalIgnoreCase))
			{
				return new MapiContact(this);
			}
			if (MessageClass.StartsWith("IPM.Appointment", StringComparison.OrdinalIgnoreCase))
			{
				return new MapiCalendar(this);
			}
			return null;
		}

		internal string Attr(string name)
		{
			return (string)element.Attribute(name) ?? "";
		}

		internal DateTime DateAttr(string name)
		{
			DateTime value;
			return DateTime.TryParse(Attr(name), CultureInfo.InvariantCulture, DateTimeStyles.None, out value) ? value : DateTime.MinValue;
		}

		/// <summary>
		/// The element to store: this message as it is now, with its current attachments.
		/// </summary>
		internal XElement ToElement()
		{
			XElement copy = new XElement(element);
			copy.Add(Attachments.Select(a => a.ToElement()));
			return copy;
		}

		private string DisplayList(string name)
		{
			return string.Join("; ", MailAddressCollection.Parse(Attr(name)).Select(a => a.DisplayName.Length > 0 ? a.DisplayName : a.Address));
		}
	}

	/// <summary>
	/// An &lt;attachment&gt;: its name attribute (null when missing) and its base64-decoded content.
	/// </summary>
	public class MapiAttachment
	{
		private readonly string name;

		internal MapiAttachment(XElement element)
		{
			name = (string)element.Attribute("name");
			Data = Convert.FromBase64String(element.Value);
		}

		internal byte[] Data { get; }

		public string LongFileName
		{
			get { return name; }
		}

		public string DisplayName
		{
			get { return name; }
		}

		public string FileName
		{
			get { return name; }
		}

		public void Save(Stream stream)
		{
			stream.Write(Data, 0, Data.Length);
		}

		public void Save(string path)
		{
			File.WriteAllBytes(path, Data);
		}

		internal XElement ToElement()
		{
			XElement element = new XElement("attachment", Convert.ToBase64String(Data));
			if (name != null)
			{
				element.SetAttributeValue("name", name);
			}
			return element;
		}
	}

	public class MapiAttachmentCollection : List<MapiAttachment>
	{
	}
}
