// Stand-in for Aspose.Email: MailMessage, MailAddress and their options, saved as EML through MimeKit. Mailboxes are XML files; see README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Email.Mapi;
using MimeKit;

namespace Aspose.Email
{
	public class MailConversionOptions
	{
		public bool ConvertAsTnef { get; set; }
	}

	public class SaveOptions
	{
		private SaveOptions()
		{
		}

		public static SaveOptions DefaultEml { get; } = new SaveOptions();
	}

	public class MailMessage
	{
		public MailAddress From { get; set; } = new MailAddress("");
		public MailAddressCollection To { get; set; } = new MailAddressCollection();
		internal MailAddressCollection CC { get; set; } = new MailAddressCollection();
		internal MailAddressCollection Bcc { get; set; } = new MailAddressCollection();
		public string Subject { get; set; } = "";
		public DateTime Date { get; set; }
		internal string Body { get; set; } = "";

		internal List<MapiAttachment> Attachments { get; } = new List<MapiAttachment>();

		/// <summary>
		/// Writes the message as EML: headers, a text/plain body and one MIME part per attachment.
		/// </summary>
		public void Save(Stream stream, SaveOptions options)
		{
			MimeMessage mime = new MimeMessage();
			mime.From.AddRange(From.Mailboxes());
			mime.To.AddRange(To.SelectMany(a => a.Mailboxes()));
			mime.Cc.AddRange(CC.SelectMany(a => a.Mailboxes()));
			mime.Bcc.AddRange(Bcc.SelectMany(a => a.Mailboxes()));
			mime.Subject = Subject ?? "";
			if (Date != DateTime.MinValue)
			{
				mime.Date = Date;
			}

			TextPart text = new TextPart("plain") { Text = Body ?? "" };
			if (Attachments.Count == 0)
			{
				mime.Body = text;
			}
			else
			{
				Multipart mixed = new Multipart("mixed");
				mixed.Add(text);
				foreach (MapiAttachment att in Attachments)
				{
					MimePart part = new MimePart(ContentType.Parse(MimeTypes.GetMimeType(att.FileName ?? "")));
					part.Content = new MimeContent(new MemoryStream(att.Data));
					part.ContentDisposition = new ContentDisposition(ContentDisposition.Attachment);
					part.ContentTransferEncoding = ContentEncoding.Base64;
					if (att.FileName != null)
					{
						part.FileName = att.FileName;
					}
					mixed.Add(part);
				}
				mime.Body = mixed;
			}
			mime.WriteTo(stream);
		}
	}

	/// <summary>
	/// One address, parsed by MimeKit. Text that does not parse as a single mailbox gives an empty
	/// address ("" for both Address and DisplayName).
	/// </summary>
	public class MailAddress
	{
		private readonly MailboxAddress mailbox;

		public MailAddress(string address)
		{
			MailboxAddress parsed;
			if (MailboxAddress.TryParse(address ?? "", out parsed))
			{
				mailbox = parsed;
			}
		}

		internal MailAddress(MailboxAddress mailbox)
		{
			this.mailbox = mailbox;
		}

		public string Address
		{
			get { return mailbox?.Address ?? ""; }
		}

		public string DisplayName
		{
			get { return mailbox?.Name ?? ""; }
		}

		public override string ToString()
		{
			return DisplayName.Length > 0 ? DisplayName + " <" + Address + ">" : Address;
		}

		internal IEnumerable<MailboxAddress> Mailboxes()
		{
			return mailbox == null ? Enumerable.Empty<MailboxAddress>() : new[] { mailbox };
		}
	}

	public class MailAddressCollection : List<MailAddress>
	{
		/// <summary>
		/// Parses an address list such as "bob@example.com, Carl &lt;carl@example.com&gt;". Text that
		/// does not parse gives an empty collection.
		/// </summary>
		internal static MailAddressCollection Parse(string text)
		{
			MailAddressCollection result = new MailAddressCollection();
			InternetAddressList list;
			if (InternetAddressList.TryParse(text ?? "", out list))
			{
				result.AddRange(list.Mailboxes.Select(m => new MailAddress(m)));
			}
			return result;
		}

		public override string ToString()
		{
			return string.Join(", ", this.Select(a => a.ToString()));
		}
	}
}
