/*
 * Groups static PropTag fields for a contact's web page, phone numbers, three e-mail slots, and
 * business, home and other postal addresses, so callers can name a contact property by field.
 * Nothing here assigns these fields, so each one stays null until it is set.
 */
namespace C2ExchangeMigration.MAPI.Support
{
	public class PropertiesContact
	{
		public static PropTag WebPage;

		/// <summary>
		/// The phone fields hold one tag per kind of number and run through PhoneTTY.
		/// </summary>
		public static PropTag PhoneAssistant;

		public static PropTag PhoneBusiness;

		public static PropTag PhoneBusiness2;

		public static PropTag PhoneBusinessFax;

		public static PropTag PhoneCallback;

		public static PropTag PhoneCar;

		public static PropTag PhoneCompany;

		public static PropTag PhoneHome;

		public static PropTag PhoneHome2;

		public static PropTag PhoneISDN;

		public static PropTag PhoneMobile;

		public static PropTag PhoneOther;

		public static PropTag PhoneOtherFax;

		public static PropTag PhonePager;

		public static PropTag PhonePrimary;

		public static PropTag PhoneHomeFax;

		public static PropTag PhoneRadio;

		public static PropTag PhoneTelex;

		public static PropTag PhoneTTY;

		/// <summary>
		/// Each of the three e-mail slots has an address, a DisplayAs value, a type and an entry
		/// ID. The number in each field name picks the slot.
		/// </summary>
		public static PropTag Email1Address;

		public static PropTag Email2Address;

		public static PropTag Email3Address;

		public static PropTag Email1DisplayAs;

		public static PropTag Email2DisplayAs;

		public static PropTag Email3DisplayAs;

		public static PropTag Email1Type;

		public static PropTag Email2Type;

		public static PropTag Email3Type;

		public static PropTag Email1EntryID;

		public static PropTag Email2EntryID;

		public static PropTag Email3EntryID;

		/// <summary>
		/// Each address group pairs a whole-address field with its city, country, post office box,
		/// postal code, state and street parts.
		/// </summary>
		public static PropTag BusinessAddress;

		public static PropTag BusinessAddressCity;

		public static PropTag BusinessAddressCountry;

		public static PropTag BusinessAddressPOBox;

		public static PropTag BusinessAddressPostalCode;

		public static PropTag BusinessAddressState;

		public static PropTag BusinessAddressStreet;

		public static PropTag HomeAddress;

		public static PropTag HomeAddressCity;

		public static PropTag HomeAddressCountry;

		public static PropTag HomeAddressPOBox;

		public static PropTag HomeAddressPostalCode;

		public static PropTag HomeAddressState;

		public static PropTag HomeAddressStreet;

		public static PropTag OtherAddress;

		public static PropTag OtherAddressCity;

		public static PropTag OtherAddressCountry;

		public static PropTag OtherAddressPOBox;

		public static PropTag OtherAddressPostalCode;

		public static PropTag OtherAddressState;

		public static PropTag OtherAddressStreet;
	}
}
