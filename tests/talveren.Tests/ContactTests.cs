/*
 * Checks contact creation from a selected mail and from clipboard text. Each test triggers
 * creation, takes the single ContactItem that PlanerTests.Shown returns and compares its fields.
 * The constructor sets licence type 2 and calls PlanerTests.Refresh; Dispose calls Refresh again
 * and puts back the earlier licence, so each test runs as the full version. The mail test uses a
 * German signature followed by a quoted reply. The theory feeds short texts and lists only the
 * fields each text should set.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace talveren.Tests
{
	/// <summary>Contacts from the selected mail or the clipboard (the full version's button).</summary>
	public class ContactTests : IDisposable
	{
		/// <summary>
		/// Field initializers run before the constructor body, so this keeps the licence in force
		/// before the test sets 2, and Dispose restores it.
		/// </summary>
		readonly int licence = Options.licenseType;

		public ContactTests()
		{
			Options.licenseType = 2;
			PlanerTests.Refresh();
		}

		public void Dispose()
		{
			PlanerTests.Refresh();
			Options.licenseType = licence;
		}

		/// <summary>
		/// The signature gives title, name, company, street, postal code, city, a phone with
		/// extension "DW 78", a fax given only as "-79", a second address and a web page; the
		/// "Mobil" line comes after the original-message marker.
		/// </summary>
		const string Mail = "From: \"Dr. Hans Muster\" <hans.muster@muster.at>\r\nTo: Pat User <pat@example.net>\r\nSubject: Angebot\r\n"
			+ "Date: Tue, 4 Mar 2008 12:00:31 +0100\r\nMIME-Version: 1.0\r\nContent-Type: text/plain; charset=utf-8\r\n\r\n"
			+ "Sehr geehrte Damen und Herren,\r\n\r\nanbei das Angebot.\r\n\r\nMit freundlichen Grüßen\r\nDr. Hans Muster\r\nMuster Software GmbH\r\n"
			+ "Hauptstraße 12\r\n1010 Wien\r\nTel: +43 (1) 234-56 DW 78\r\nFax: -79\r\nE-Mail: office@muster.at\r\nWeb: www.muster.at\r\n\r\n"
			+ "-----Original Message-----\r\nFrom: Pat User\r\nMobil: 0664 1234567\r\n";

		[Fact]
		public void ContactFromTheSelectedMail()
		{
			MAPIFolder root = Outlook.Host.Application.Session.Folders[1];
			// The folder is created only when missing, so repeated runs reuse it.
			if (!root.Folders.Cast<MAPIFolder>().Any(f => f.Name == "Offers")) root.Folders.Add("Offers", null);
			string eml = Path.Combine(Outlook.Home, "Angebot.eml");
			File.WriteAllText(eml, Mail);
			// Deliver returns the delivered item, which is then selected directly in the explorer.
			object mail = Outlook.Host.Deliver(eml, "Offers");
			Outlook.Host.SwitchFolder("Offers");
			Outlook.Host.Explorer.Select(mail);

			ContactItem c = (ContactItem)PlanerTests.Shown(() => Outlook.Host.Click("btnCreateContact")).Single();
			Assert.Equal(new[] { "Dr.", "Hans", "Muster" }, new[] { c.Title, c.FirstName, c.LastName });
			Assert.Equal("Muster Software GmbH", c.CompanyName, ignoreCase: true);
			Assert.Equal(new[] { "Hauptstraße 12", "1010", "Wien" }, new[] { c.BusinessAddressStreet, c.BusinessAddressPostalCode, c.BusinessAddressCity });
			// The extension and the fax's "-79" are both joined to the main number: "+43 (1)
			// 234-56 DW 78" is expected as "+43 (1) 234 56-78", and the fax as "+43 (1) 234
			// 56-79".
			Assert.Equal(new[] { "+43 (1) 234 56-78", "+43 (1) 234 56-79" }, new[] { c.BusinessTelephoneNumber, c.BusinessFaxNumber });
			// The sender's address fills Email1, and the tagged office address fills Email2.
			Assert.Equal(new[] { "hans.muster@muster.at", "office@muster.at", "www.muster.at" }, new[] { c.Email1Address, c.Email2Address, c.WebPage });
			Assert.Equal("", c.MobileTelephoneNumber); // only in the quoted reply
		}

		[Fact]
		public void ContactFromTheClipboard()
		{
			Outlook.Host.Click("btnSelectSource");
			// Lines end with a bare \n, and the company line has a trailing space that the
			// expected CompanyName lacks.
			Clipboard.SetText("Mag. Anna Maria Berger\nBerger & Partner KG \nRingstrasse 5/3\n1010 Wien\nTelefon 01 5123456-0\nMail: anna.berger@berger.at\n");
			ContactItem c = (ContactItem)PlanerTests.Shown(() => Outlook.Host.Click("btnCreateContact")).Single();
			// The two given names are expected split into FirstName and MiddleName.
			Assert.Equal(new[] { "Mag.", "Anna", "Maria", "Berger", "Berger & Partner KG" }, new[] { c.Title, c.FirstName, c.MiddleName, c.LastName, c.CompanyName });
			Assert.Equal(new[] { "Ringstrasse 5/3", "1010", "Wien" }, new[] { c.BusinessAddressStreet, c.BusinessAddressPostalCode, c.BusinessAddressCity });
			Assert.Equal(new[] { "01 5123456-0", "anna.berger@berger.at" }, new[] { c.BusinessTelephoneNumber, c.Email1Address });
		}

		// The clipboard text (ASCII: Mono's own clipboard keeps no other letters) and the contact's fields it gives ("Field=value|…").
		[Theory]
		// names and titles
		[InlineData("Dipl.-Ing. Franz Huber", "Title=Dipl.-Ing.|FirstName=Franz|LastName=Huber")]
		[InlineData("DI (FH) Karl Maier", "Title=DI (FH)|LastName=Maier")]
		[InlineData("Univ.-Prof. Dr. Karl Berg", "Title=Univ.-Prof. Dr.|FirstName=Karl")]
		[InlineData("B.Sc. Lisa Lang", "Title=B.Sc.|FirstName=Lisa")]
		[InlineData("lic. oec. Max Frei", "Title=lic. oec.|LastName=Frei")]
		// companies and their legal forms
		[InlineData("Huber Bau Ges. mbH \n", "CompanyName=Huber Bau Ges. mbH")]
		[InlineData("Maier ohg \n", "CompanyName=Maier OHG")]
		[InlineData("schmid ag \n", "CompanyName=Schmid AG")]
		[InlineData("Smith & Sons Ltd \n", "CompanyName=Smith & Sons Ltd")]
		// phone, mobile and fax with extension
		[InlineData("Tel. 0732 123456 DW 12\nFax -13", "BusinessTelephoneNumber=0732 123456-12|BusinessFaxNumber=0732 123456-13")]
		[InlineData("Fax 01 234567", "BusinessTelephoneNumber=01 234567|BusinessFaxNumber=01 234567")]
		[InlineData("Mobile: +1 202 555 0100\nT 01 1111", "MobileTelephoneNumber=+1 202 555 0100|BusinessTelephoneNumber=01 1111")]
		// e-mail and web: a tagged address wins, "mailto:" and capitals go
		[InlineData("info@weber.de\nMail: anna@weber.de", "Email1Address=anna@weber.de")]
		[InlineData("E-Mail: mailto:Anna@Weber.DE", "Email1Address=anna@weber.de")]
		[InlineData("tom.brown@example.com", "Email1Address=tom.brown@example.com")]
		[InlineData("Homepage: http://www.berger.at/kontakt", "WebPage=http://www.berger.at/kontakt")]
		[InlineData("see example.com", "WebPage=")]
		// addresses by country
		[InlineData("10 Downing Street, London SW1A 2AA", "BusinessAddressStreet=10 Downing Street|BusinessAddressCity=London|BusinessAddressPostalCode=SW1A 2AA|BusinessAddressState=|BusinessAddressCountry=United Kingdom")]
		[InlineData("221b Baker Street\nNW1 6XE", "BusinessAddressPostalCode=NW1 6XE|BusinessAddressState=London|BusinessAddressCountry=United Kingdom")]
		[InlineData("123 Main Street\nOttawa ON K1A 0B1", "BusinessAddressStreet=123 Main Street|BusinessAddressCity=Ottawa|BusinessAddressPostalCode=K1A 0B1|BusinessAddressState=Ontario|BusinessAddressCountry=Canada")]
		[InlineData("1600 Amphitheatre Parkway\nMountain View, CA 94043", "BusinessAddressStreet=1600 Amphitheatre Parkway|BusinessAddressCity=Mountain View|BusinessAddressPostalCode=94043|BusinessAddressState=California")]
		[InlineData("Landstrasse 3\n4020 Linz", "BusinessAddressStreet=Landstrasse 3|BusinessAddressCity=Linz|BusinessAddressPostalCode=4020|BusinessAddressCountry=")]
		[InlineData("Bahnhofstrasse 7\nCH-8001 Zuerich", "BusinessAddressStreet=Bahnhofstrasse 7|BusinessAddressCity=Zuerich|BusinessAddressPostalCode=8001")]
		public void FieldsOfTheText(string text, string fields)
		{
			Clipboard.SetText(text);
			// Calls CreateContact_Clipboard directly instead of through a button, and expects
			// exactly one contact to be shown.
			ContactItem c = (ContactItem)PlanerTests.Shown(() => Options.contactCreation.CreateContact_Clipboard()).Single();
			// Each "Field=value" pair is rebuilt from the named ContactItem property, read by
			// reflection. For example, "Title=DI (FH)" is compared with "Title=" plus c.Title. A
			// null value concatenates as nothing, so "WebPage=" passes for null or empty.
			foreach (string f in fields.Split('|'))
				Assert.Equal(f, f.Substring(0, f.IndexOf('=') + 1) + typeof(ContactItem).GetProperty(f.Substring(0, f.IndexOf('='))).GetValue(c));
		}
	}
}
