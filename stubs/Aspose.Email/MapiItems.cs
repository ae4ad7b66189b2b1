// Stand-in for Aspose.Email: MapiContact (with its property sets) and MapiCalendar. Mailboxes are XML files; see README.md.
using System;

namespace Aspose.Email.Mapi
{
	/// <summary>
	/// A contact read from an IPM.Contact message's attributes. Missing attributes give "".
	/// </summary>
	public class MapiContact : IMapiMessageItem
	{
		internal MapiContact(MapiMessage message)
		{
			NameInfo = new MapiContactNamePropertySet(message.Attr("name"));
			ProfessionalInfo = new MapiContactProfessionalPropertySet(message.Attr("company"), message.Attr("title"));
			PersonalInfo = new MapiContactPersonalInfoPropertySet(message.Attr("homePage"));
			PhysicalAddresses = new MapiContactPhysicalAddressPropertySet(message.Attr("homeAddress"), message.Attr("workAddress"));
			Telephones = new MapiContactTelephonePropertySet(message.Attr("businessPhone"), message.Attr("homePhone"), message.Attr("mobilePhone"));
			ElectronicAddresses = new MapiContactElectronicAddressPropertySet(message.Attr("email"), message.Attr("businessFax"));
		}

		/// <summary>
		/// The property sets are get-only here and are filled once from the message's attributes,
		/// while Aspose.Email lets callers assign new property sets to a contact.
		/// </summary>
		public MapiContactNamePropertySet NameInfo { get; }
		public MapiContactProfessionalPropertySet ProfessionalInfo { get; }
		public MapiContactPersonalInfoPropertySet PersonalInfo { get; }
		public MapiContactPhysicalAddressPropertySet PhysicalAddresses { get; }
		public MapiContactTelephonePropertySet Telephones { get; }
		public MapiContactElectronicAddressPropertySet ElectronicAddresses { get; }
	}

	public class MapiContactNamePropertySet
	{
		internal MapiContactNamePropertySet(string displayName)
		{
			DisplayName = displayName;
		}

		public string DisplayName { get; }
	}

	public class MapiContactProfessionalPropertySet
	{
		internal MapiContactProfessionalPropertySet(string companyName, string title)
		{
			CompanyName = companyName;
			Title = title;
		}

		public string CompanyName { get; }
		public string Title { get; }
	}

	public class MapiContactPersonalInfoPropertySet
	{
		internal MapiContactPersonalInfoPropertySet(string businessHomePage)
		{
			BusinessHomePage = businessHomePage;
		}

		public string BusinessHomePage { get; }
	}

	public class MapiContactPhysicalAddressPropertySet
	{
		internal MapiContactPhysicalAddressPropertySet(string homeAddress, string workAddress)
		{
			HomeAddress = new MapiContactPhysicalAddress(homeAddress);
			WorkAddress = new MapiContactPhysicalAddress(workAddress);
		}

		public MapiContactPhysicalAddress HomeAddress { get; }
		public MapiContactPhysicalAddress WorkAddress { get; }
	}

	public class MapiContactPhysicalAddress
	{
		internal MapiContactPhysicalAddress(string address)
		{
			Address = address;
		}

		public string Address { get; }
	}

	public class MapiContactTelephonePropertySet
	{
		internal MapiContactTelephonePropertySet(string business, string home, string mobile)
		{
			BusinessTelephoneNumber = business;
			HomeTelephoneNumber = home;
			MobileTelephoneNumber = mobile;
		}

		public string BusinessTelephoneNumber { get; }
		public string HomeTelephoneNumber { get; }
		public string MobileTelephoneNumber { get; }
	}

	public class MapiContactElectronicAddressPropertySet
	{
		internal MapiContactElectronicAddressPropertySet(string email, string businessFax)
		{
			Email1 = new MapiContactElectronicAddress { EmailAddress = email, FaxNumber = "" };
			BusinessFax = new MapiContactElectronicAddress { EmailAddress = "", FaxNumber = businessFax };
		}

		public MapiContactElectronicAddress Email1 { get; }
		public MapiContactElectronicAddress BusinessFax { get; }
	}

	public class MapiContactElectronicAddress
	{
		/// <summary>
		/// Here the constructor and the two setters below are internal, unlike Aspose.Email, whose
		/// electronic address has public constructors and publicly settable properties.
		/// </summary>
		internal MapiContactElectronicAddress()
		{
		}

		public string EmailAddress { get; internal set; }
		public string FaxNumber { get; internal set; }
	}

	/// <summary>
	/// An appointment read from an IPM.Appointment message's attributes.
	/// </summary>
	public class MapiCalendar : IMapiMessageItem
	{
		internal MapiCalendar(MapiMessage message)
		{
			Subject = message.Attr("subject");
			StartDate = message.DateAttr("start");
			EndDate = message.DateAttr("end");
			Location = message.Attr("location");
		}

		public string Subject { get; }
		public DateTime StartDate { get; }
		public DateTime EndDate { get; }
		public string Location { get; }
	}
}
