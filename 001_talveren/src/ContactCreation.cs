using System;
using System.Collections;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Outlook;
using System.Windows.Forms;
using Redemption;
using Exception = System.Exception;

namespace talveren
{
	/// <summary>
	/// Ermöglicht die Erstellung von Outlook-Kontakt-Objekten aus der Zwischenablage
	/// bzw. E-Mails.
	/// </summary>
	public class ContactCreation
	{
		// Tags = Schlüsselwörter, die vor der Telefonnummer angeführt sind.
		// Der Tag ist ausschlaggebend, um welche Nummer (Telefon, Fax, Mobil) es sich handelt.
		// Ausgelesen werden die Tags aus der Register-Einstellungsdatei.
        private string[] phoneTags;
        private string[] mobileTags;
        private string[] faxTags;
        private string[] emailTags;
        private string[] webTags;

        // Ermittelte Kontaktdaten
        private string name;
        private string title;
        private string firstName;
        private string middleName;
        private string lastName;
        private string companyName;
        private string street;
        private string postalCode;
        private string city;
        private string state;
        private string country;
        private string phoneNumber;
        private string mobileNumber;
        private string faxNumber;
        private string emailAddress;
        private string webAddress;

        private char[] tagSeperator = {' ', ',', ';'};
        private char[] trimChars = {' ', '.', ':', ',', ';', '#', '/', '(', ')', '[', ']'};
        private char[] trimChars_Web = {' ', '.', ':', ',', ';', '#', '(', ')', '[', ']'};

        // Regex-Pattern für Email
        private string emailPattern = @"(mailto:)?([a-z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-z0-9\-]+\.)+))([a-z]{2,4}|[0-9]{1,3})(\]?)";
        
        // Regex-Pattern für die WWW-Adresse
		private string webPattern = @"(http://)?([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?";

        // Standard-Tags für Telefon, Mobil, Fax, Email und Web
		private string defaultPhoneTags = "Telefon Phone Tel T";
        private string defaultMobileTags = "Mobil Mobile Cellphone Handy Mob Cell M";
        private string defaultFaxTags = "Telefax Fax F";
        private string defaultEmailTags = "Email E-mail Mail";
        private string defaultWebTags = "Internet Homepage Website Web www http";
        
		// Kontrolliert, ob der neu erstellte Kontakt angezeigt oder gespeichert werden soll.
		// Standard: Das Kontakt wird automatisch angezeigt.
		public bool showItem = true;

        private string[] regionsUK = new string[]
		{
			"AB   Aberdeen",
			"AL   St Albans",
			"B    Birmingham",
			"BA   Bath",
			"BB   Blackburn",
			"BD   Bradford",
			"BH   Bournemouth",
			"BL   Bolton",
			"BN   Brighton",
			"BR   Bromley",
			"BS   Bristol",
			"BT   Belfast / Nordirland",
			"CA   Carlisle",
			"CB   Cambridge",
			"CF   Cardiff",
			"CH   Chester",
			"CM   Chelmsford",
			"CO   Colchester",
			"CR   Croydon",
			"CT   Canterbury",
			"CV   Coventry",
			"CW   Crewe",
			"DA   Dartford",
			"DD   Dundee",
			"DE   Derby",
			"DG   Dumfries and Galloway",
			"DH   Durham",
			"DL   Darlington",
			"DN   Doncaster",
			"DT   Dorchester",
			"DY   Dudley",
			"E    London",
			"EC   Ost-Zentral-London",
			"EH   Edinburgh",
			"EN   Enfield",
			"EX   Exeter",
			"FK   Falkirk",
			"FY   Blackpool (Fylde)",
			"G    Glasgow",
			"GL   Gloucester",
			"GU   Guildford",
			"HA   Harrow",
			"HD   Huddersfield",
			"HG   Harrogate",
			"HP   Hemel Hempstead",
			"HR   Hereford",
			"HS   Äußere Hebriden",
			"HU   Kingston upon Hull",
			"HX   Halifax",
			"IG   Ilford",
			"IP   Ipswich",
			"IV   Inverness",
			"KA   Kilmarnock",
			"KT   Kingston upon Thames",
			"KW   Kirkwall",
			"KY   Kirkcaldy",
			"L    Liverpool",
			"LA   Lancaster",
			"LD   Llandrindod Wells",
			"LE   Leicester",
			"LL   Llandudno",
			"LN   Lincoln",
			"LS   Leeds",
			"LU   Luton",
			"M    Manchester",
			"ME   Medway",
			"MK   Milton Keynes",
			"ML   Motherwell",
			"N    London",
			"NE   Newcastle upon Tyne",
			"NG   Nottingham",
			"NN   Northampton",
			"NP   Newport",
			"NR   Norwich",
			"NW   London",
			"OL   Oldham",
			"OX   Oxford",
			"PA   Paisley",
			"PE   Peterborough",
			"PH   Perth",
			"PL   Plymouth",
			"PO   Portsmouth",
			"PR   Preston",
			"RG   Reading",
			"RH   Redhill",
			"RM   Romford",
			"S    Sheffield",
			"SA   Swansea",
			"SE   London",
			"SG   Stevenage",
			"SK   Stockport",
			"SL   Slough",
			"SM   Sutton",
			"SN   Swindon",
			"SO   Southampton",
			"SP   Salisbury",
			"SR   Sunderland",
			"SS   Southend-on-Sea",
			"ST   Stoke-on-Trent",
			"SW   London",
			"SY   Shrewsbury",
			"TA   Taunton",
			"TD   Galashiels (Tweed)",
			"TF   Telford",
			"TN   Tonbridge",
			"TQ   Torquay",
			"TR   Truro",
			"TS   Teesside",
			"TW   Twickenham",
			"UB   Uxbridge",
			"W    London",
			"WA   Warrington",
			"WC   London",
			"WD   Watford",
			"WF   Wakefield",
			"WN   Wigan",
			"WR   Worcester",
			"WS   Walsall",
			"WV   Wolverhampton",
			"YO   York",
			"ZE   Shetlandinseln",
			"GY   Guernsey",
			"JE   Jersey",
			"IM   Isle of Man",
			"ASCN Ascension",
			"BBND Britisches Territorium im Indischen Ozean",
			"BIQQ Britisches Antarktis-Territorium",
			"FIQQ Falklandinseln",
			"PCRN Pitcairninseln",
			"SIQQ South Georgia and the South Sandwich Islands",
			"STHL Sankt Helena",
			"TDCU Tristan da Cunha",
			"TKCA Turks- und Caicosinseln"
		};

		// A		Newfoundland
		// B	 	Nova Scotia
		// C		Prince Edward Island
		// E		New Brunswick
		// G		Quebec
		// H		Montreal
		// J		Quebec
		// K		Ontario
		// L		Ontario
		// M		Toronto
		// N		Ontario
		// P		Ontario
		// R		Manitoba
		// S		Saskatchewan
		// T		Alberta
		// V		Britisch-Kolumbien
		// X		Nordwest Territories
		// Y		Yukon
		private string[] regionsCA = new string[]
		{
			"A Newfoundland",
			"B\u00A0Nova Scotia",
			"C Prince Edward Island",
			"E New Brunswick",
			"G\u00A0Quebec",
			"H Montréal",
			"J\u00A0Quebec",
			"K Ontario",
			"L Ontario",
			"M Toronto",
			"N Ontario",
			"P Ontario",
			"R Manitoba",
			"S Saskatchewan",
			"T Alberta",
			"V British Columbia",
			"X Nordwest Territories",
			"Y Yukon"
		};

		// Alabama
		// Alaska
		// Arizona
		// Arkansas
		// California
		// Colorado
		// Connecticut
		// Delaware
		// Florida
		// Georgia
		// Hawaii
		// Idaho
		// Illinois
		// Indiana
		// Iowa
		// Kansas
		// Kentucky
		// Louisiana
		// Maine
		// Maryland
		// Massachusetts
		// Michigan
		// Minnesota
		// Mississippi
		// Missouri
		// Montana
		// Nebraska
		// Nevada
		// New Hampshire
		// New Jersey
		// New Mexico
		// New York
		// North Carolina
		// North Dakota
		// Ohio
		// Oklahoma
		// Oregon
		// Pennsylvania
		// Rhode Island
		// South Carolina
		// South Dakota
		// Tennessee
		// Texas
		// Utah
		// Vermont
		// Virginia
		// Washington
		// West Virginia
		// Wisconsin
		// Wyoming
		private string[] regionsUS = new string[]
		{
			"AL Alabama",
			"AK Alaska",
			"AZ Arizona",
			"AR Arkansas",
			"CA California",
			"CO Colorado",
			"CT Connecticut",
			"DE Delaware",
			"FL Florida",
			"GA Georgia",
			"HI Hawaii",
			"ID Idaho",
			"IL Illinois",
			"IN Indiana",
			"IA Iowa",
			"KS Kansas",
			"KY Kentucky",
			"LA Louisiana",
			"ME Maine",
			"MD Maryland",
			"MA Massachusetts",
			"MI Michigan",
			"MN Minnesota",
			"MS Mississippi",
			"MO Missouri",
			"MT Montana",
			"NE Nebraska",
			"NV Nevada",
			"NH New Hampshire",
			"NJ New Jersey",
			"NM New Mexico",
			"NY New York",
			"NC North Carolina",
			"ND North Dakota",
			"OH Ohio",
			"OK Oklahoma",
			"OR Oregon",
			"PA Pennsylvania",
			"RI Rhode Island",
			"SC South Carolina",
			"SD South Dakota",
			"TN Tennessee",
			"TX Texas",
			"UT Utah",
			"VT Vermont",
			"VA Virginia",
			"WA Washington",
			"WV West Virginia",
			"WI Wisconsin",
			"WY Wyoming"
		};

		/// <summary>
		/// Konstruktor mit Standard-Tags für Telefon, Mobil, Fax, Email und Web.
		/// </summary>
		public ContactCreation()
		{
			phoneTags = defaultPhoneTags.Split(tagSeperator);
			mobileTags = defaultMobileTags.Split(tagSeperator);
			faxTags = defaultFaxTags.Split(tagSeperator);
			emailTags = defaultEmailTags.Split(tagSeperator);
			webTags = defaultWebTags.Split(tagSeperator);
		}

		/// <summary>
		/// Konstruktor mit eigenen Tags für Telefon, Mobil, Fax, Email und Web.
		/// </summary>
		/// <param name="PhoneTags">Kennwörter für die Präfixung von Telefonnummern. (getrennte durch ein Zeichen aus dem tagSeperator-Array)</param>
		/// <param name="MobileTags">Kennwörter für die Präfixung von Mobilnummern. (getrennte durch ein Zeichen aus dem tagSeperator-Array)</param>
		/// <param name="FaxTags">Kennwörter für die Präfixung von Faxnummern. (getrennte durch ein Zeichen aus dem tagSeperator-Array)</param>
		/// <param name="EmailTags">Kennwörter für die Präfixung der Email-Adresse. (getrennte durch ein Zeichen aus dem tagSeperator-Array)</param>
		/// <param name="WebTags">Kennwörter für die Präfixung der WWW-Adresse. (getrennte durch ein Zeichen aus dem tagSeperator-Array)</param>
		public ContactCreation(string PhoneTags, string MobileTags, string FaxTags, string EmailTags, string WebTags)
		{
			phoneTags = getTags(PhoneTags, defaultPhoneTags);
			mobileTags = getTags(MobileTags, defaultMobileTags);
			faxTags = getTags(FaxTags, defaultFaxTags);
			emailTags = getTags(EmailTags, defaultEmailTags);
			webTags = getTags(WebTags, defaultWebTags);
		}

		/// <summary>
		/// Standard-Tags für die Telefonnummer
		/// </summary>
		public string DefaultPhoneTags
		{
			get { return defaultPhoneTags; }
		}

		/// <summary>
		/// Standard-Tags für die Mobilnummer
		/// </summary>
		public string DefaultMobileTags
		{
			get { return defaultMobileTags; }
		}

		/// <summary>
		/// Standard-Tags für die Faxnummer
		/// </summary>
		public string DefaultFaxTags
		{
			get { return defaultFaxTags; }
		}

		/// <summary>
		/// Standard-Tags für die Email-Adresse
		/// </summary>
		public string DefaultEmailTags
		{
			get { return defaultEmailTags; }
		}

		/// <summary>
		/// Standard-Tags für die WWW-Adresse
		/// </summary>
		public string DefaultWebTags
		{
			get { return defaultWebTags; }
		}

		/// <summary>
		/// Tags für die Telefonnummer
		/// Setzt dieser Wert auf String.Empty, ubernehmen die Standard-Tags
		/// </summary>
		public string PhoneTags
		{
			get
			{
				string tags = "";
				// The tags are joined with ", ", and the trim removes the leading separator.
				// Example: "Telefon, Phone, Tel, T".
				foreach (string tag in phoneTags) tags = tags + ", " + tag;
				return (tags.Trim(new char[] {',', ' '}));
			}

			set
			{
				this.phoneTags = getTags(value, defaultPhoneTags);
			}
		}

		/// <summary>
		/// Tags für die Mobiltelefonnummer
		/// Setzt dieser Wert auf String.Empty, ubernehmen die Standard-Tags
		/// </summary>
		public string MobileTags
		{
			get
			{
				string tags = "";
				foreach (string tag in mobileTags) tags = tags + ", " + tag;
				return (tags.Trim(new char[] {',', ' '}));
			}

			set
			{
				this.mobileTags = getTags(value, defaultMobileTags);
			}
		}

		/// <summary>
		/// Tags für die Faxnummer
		/// Setzt dieser Wert auf String.Empty, ubernehmen die Standard-Tags
		/// </summary>
		public string FaxTags
		{
			get
			{
				string tags = "";
				foreach (string tag in faxTags) tags = tags + ", " + tag;
				return (tags.Trim(new char[] {',', ' '}));
			}

			set
			{
				this.faxTags = getTags(value, defaultFaxTags);
			}
		}

		/// <summary>
		/// Tags für die Email-Adresse
		/// Setzt dieser Wert auf String.Empty, ubernehmen die Standard-Tags
		/// </summary>
		public string EmailTags
		{
			get
			{
				string tags = "";
				foreach (string tag in emailTags) tags = tags + ", " + tag;
				return (tags.Trim(new char[] {',', ' '}));
			}

			set
			{
				this.emailTags = getTags(value, defaultEmailTags);
			}
		}

		/// <summary>
		/// Tags für die WWW-Adresse
		/// Setzt dieser Wert auf String.Empty, ubernehmen die Standard-Tags
		/// </summary>
		public string WebTags
		{
			get
			{
				string tags = "";
				foreach (string tag in webTags) tags = tags + ", " + tag;
				return (tags.Trim(new char[] {',', ' '}));
			}

			set
			{
				this.webTags = getTags(value, defaultWebTags);
			}
		}

		// Wandelt den ersten Buchstaben jedes Wortes in einen Großbuchstaben um
		private string firstCharUpper(string source)
		{
			// Ausgangswert der Funktion.
			string result = source;

			try
			{
				source = source.Replace("\t", " ");
				// This is a single pass, so runs of three or more spaces are only shortened.
				source = source.Replace("  ", " ");

				// Each word is capitalised, and every occurrence of it anywhere in the string is
				// replaced. If that fails, the unchanged input is returned.
				string[] words = source.Split(new char[] {' ', '.', '-', '_', ':', ',', ';', '/', '(', ')', '[', ']'});
				string capWord = "";
		
				foreach (string word in words)
				{
					if (word != string.Empty)
					{
						capWord = word.Substring(0, 1).ToUpper() + word.Substring(1).ToLower();
						source = source.Replace(word, capWord);
					}
				}

				result = source;
			}
			catch (Exception ex) 
			{	
				Log.writeError("[ContactCreation].firstCharUpper", ex);
			} 

			return result;
		}
		
		// Zerlegt die Tagliste in ein Array
		private string[] splitTags(string Tags)
		{
			string[] result;

			try 
			{
				Regex r;
				Match m;

				// Only runs of word characters are kept, so any separators and punctuation drop
				// out. Empty input gives an array with one empty string.
				r = new Regex(@"\b\w+\b");
				m = r.Match(Tags);
	
				Tags = "";
				while(m.Success)
				{
					Tags = Tags + ' ' + m;
					m = m.NextMatch();
				}
			}
			catch (Exception ex) 
			{	
				Log.writeError("[ContactCreation].splitTags", ex);
			} 

			result = Tags.Trim().Split(new char[] {' '});

			return result;
		}

		/// <summary>
		/// Zerlegt die Tagliste in ein Array. Ist die Tagliste leer,
		/// werden die angegebenen Default-Tags verwendet
		/// </summary>
		/// <param name="tags"></param>
		/// <param name="defaultTags"></param>
		/// <returns></returns>
		private string[] getTags(string tags, string defaultTags)
		{
			try
			{
				// A null list throws here; the catch then falls back to the default tags, like an
				// empty list does.
				if (tags.Trim() == string.Empty)
					return splitTags(defaultTags);
				else
					return splitTags(tags);
			}
			catch(Exception ex)
			{
				Log.writeError("[ContactCreation].getTags", ex);

				return splitTags(defaultTags);
			}
		}

		/// <summary>
		/// Zuweisung der britischen Grafschaft anhand des Post Codes.
		/// </summary>
		/// <param name="source">Britischer Post Code</param>
		/// <returns>Bundesstaat</returns>
		private string checkRegion_UK(string source)
		{
			string result = "";

			try 
			{
				foreach (string region in regionsUK)
				{
					// The codes are padded to four characters, then a space, so the name starts at
					// index 5.
					if (region.Substring(0,4).Trim() == source)
					{
						result = region.Substring(5);
						break;
					}
				}
			}
			catch (Exception ex) 
			{	
				Log.writeError("[ContactCreation].checkRegion_UK", ex);
			} 

			return result;
		}

		/// <summary>
		/// Zuweisung der kanadischen Provinz anhand des Post Codes.
		/// </summary>
		/// <param name="source">Kanadischer Post Code</param>
		/// <returns>Bundesstaat</returns>
		private string checkRegion_CA(string source)
		{
			string result = "";

			try 
			{
				foreach (string region in regionsCA)
				{
					// Index 1 may hold a non-breaking space; Substring(2) skips it either way.
					if (region.Substring(0,1) == source)
					{
						result = region.Substring(2);
						break;
					}
				}
			}
			catch (Exception ex) 
			{	
				Log.writeError("[ContactCreation].checkRegion_CA", ex);
			} 

			return result;
		}

		/// <summary>
		/// Zuweisung des amerikanischen Bundesstaates anhand des Post Codes.
		/// </summary>
		/// <param name="source">Amerikanischer Post Code</param>
		/// <returns>Bundesstaat</returns>
		private string checkRegion_US(string source)
		{
			string result = "";

			try 
			{
				foreach (string region in regionsUS)
				{
					// The first two characters are the state code, and the name starts after the
					// space at index 2.
					if (region.Substring(0,2) == source)
					{
						result = region.Substring(3);
						break;
					}
				}
			}
			catch (Exception ex) 
			{	
				Log.writeError("[ContactCreation].checkRegion_US", ex);
			} 

			return result;
		}

		/// <summary>
		/// Zerlegt die Telefonnummern in Landeskennzahl, Ortskennzahl und eigentliche Tel.-Nummer.
		/// </summary>
		/// <param name="Source"></param>
		/// <param name="Tags"></param>
		/// <returns></returns>
		private string getPhoneNumber(string Source, string[] Tags)
		{
			string number = "";

			Regex r;
			Match m;

			try 
			{
				string allowedChars;
				int ix, lastHyphen;

				foreach (string phoneTag in Tags)
				{
					allowedChars = "0123456789 +()-DW";

					// The tag is put into the pattern unescaped; splitTags keeps only \w
					// characters, so a tag can't carry regex metacharacters. Single letters such
					// as "T" or "F" match any standalone letter followed by digits.
					r = new Regex(@"\b" + phoneTag + @"\b" + @"((\W+\d+)+(\W+DW\W+\d+)?|(\W+DW\W+\d+))", RegexOptions.IgnoreCase);
					m = r.Match(Source);
					if (m.Success)
					{
						// The match always starts with the tag because the pattern opens with it,
						// so cutting tag length off leaves only the number part.
						number = m.Value.Substring(phoneTag.Length).ToUpper();

						// Replace swaps every occurrence of the character, but the length stays
						// the same, so ix stays valid inside the loop.
						for (ix = 0; ix < number.Length; ix++)
						{
							if (allowedChars.IndexOf(number[ix]) == -1) number = number.Replace(number[ix], ' ');
						}
	
						// "DW" marks an extension, so it becomes a hyphen. Example: "Tel: +43 (1)
						// 234-56 DW 78" turns into "+43 (1) 234 56-78" after the steps below.
						number = number.Replace("DW", "-");

						// Only the last hyphen survives as the extension separator. Every earlier
						// hyphen becomes a space before it is put back at its old index.
						lastHyphen = number.LastIndexOf("-");
						number = number.Replace("-", " ");
						if (lastHyphen > -1)
						{
							number = number.Substring(0, lastHyphen) + "-" + number.Substring(lastHyphen + 1);
						}
						number = number.Replace(" -", "-");
						number = number.Replace("- ", "-");
		
						while (number.IndexOf("  ") > -1) number = number.Replace("  ", " ");

						number = number.Trim();
					
						// The first tag that matches wins, so the order of the tags decides which
						// number is taken.
						break;
					}
				}
			}
			catch (Exception ex) 
			{	
				Log.writeError("[ContactCreation].getPhoneNumber", ex);
			} 

			r = null;
			m = null;

			return number;
		}

		/// <summary>
		/// den Firmennamen suchen
		/// </summary>
		private void getCompany(string Source)
		{
			companyName = "";

			Regex r;
			Match m;

			try 
			{
				// Firmenname: Bestehend aus einer Zeichenfolge, gefolgt von:
				// - AG, OEG, KEG, OG, OHG, KG, GesBR, GBR, Ltd, Limited, Inc
				// - GmbH, Ges.m.b.H. und Ges.mbH., jeweils in Schreibvarianten

				r = new Regex(@"(\n|\r)?.{2,}\b(Gmbh|(Ges.+mbh)|KG|KEG|OHG|OEG|OG|GesBR|Gbr|ARGE|AG|Ltd|Limited|PLC|Inc)\s+", RegexOptions.IgnoreCase);
				m = r.Match(Source);
				if (m.Success) companyName = firstCharUpper(m.Value.Trim());

				// Rechtsformvarianten vereinheitlichen
				if (companyName.IndexOf(" Kg") > -1) companyName = companyName.Replace(" Kg", " KG");
				if (companyName.IndexOf(" Keg") > -1) companyName = companyName.Replace(" Keg", " KEG");
				if (companyName.IndexOf(" Ohg") > -1) companyName = companyName.Replace(" Ohg", " OHG");
				if (companyName.IndexOf(" Oeg") > -1) companyName = companyName.Replace(" Oeg", " OEG");
				if (companyName.IndexOf(" Og") > -1) companyName = companyName.Replace(" Og", " OG");
				if (companyName.IndexOf(" Gesbr") > -1) companyName = companyName.Replace(" Gesbr", " GesBR");
				if (companyName.IndexOf(" Arge") > -1) companyName = companyName.Replace(" Arge", " ARGE");
				if (companyName.IndexOf(" Plc") > -1) companyName = companyName.Replace(" Plc", " PLC");
				if (companyName.IndexOf(" Ag") > -1) companyName = companyName.Replace(" Ag", " AG");
				if (companyName.IndexOf(" Mbh") > -1) companyName = companyName.Replace(" Mbh", " mbH");
			}
			catch (Exception ex) 
			{	
				Log.writeError("[ContactCreation].getCompany", ex);
			} 

			r = null;
			m = null;
		}

		/// <summary>
		/// den Namen des Kontaktes zerlegen (Textquelle: E-Mail-Quelltext bzw. Textmarkierung)
		/// </summary>
		private void getName(string Source)
		{
			// Zu erstellendes Titel, Vorname, Mittelname, Zuname bereinigen
			title = "";
			firstName = "";
			middleName = "";
			lastName = "";

			ArrayList titles = new ArrayList();
			int count = 0;

			Regex r;
			MatchCollection mc;

			try 
			{
				// Ab \r oder \n kann es keine weitere Angaben zum Namen geben
				if (Source.IndexOf("\r") > 0) Source = Source.Substring(0, Source.IndexOf("\r")).Trim();
				if (Source.IndexOf("\n") > 0) Source = Source.Substring(0, Source.IndexOf("\n")).Trim();

				// Titelprüfung bedarf regionaler Ausrichtung.
				// https://www.help.gv.at/Portal.Node/hlpd/public/content/213/Seite.2130400.html
				// https://de.wikipedia.org/wiki/Liste_akademischer_Grade

				// ---------
				// Österreich:

				// 1. Regex: Titel im Gesetzestext
				titles.Add(@"\b((Dipl\.(-?\p{L}{2,}\.?)|(DI))+\s+\(FH\))"); //Dipl.(Iv.+bel.+Silben Dipl. mit Trennstrich (Vorkommen im Titel: 3x); Punkt ist kein Erkennungsmerkmal)
				titles.Add(@"\b(Univ.+\b)?(Dkfm\.?\s+)?((Dipl\.((([-\s]+\p{L}{2,}\.)+(-?\p{L}{4,})?)|([-\s]+\p{L}{4,}\s)))|DI\s)");
				titles.Add(@"\b(Univ.+\b)?(Dkfm\.?\s+)?(Dr\.((\s?\p{L}{2,}\.)+|(\s?\p{L}{2,}\.)?))");
				titles.Add(@"\b(Dkfm\.?\s+)?((M\.([A-Z]{1,4}\.){1,3}(H\.)?)|MBC|MLA|MLB|MLE|MPA|MSE|LL\.M|E\.M\.P\.H\.|Mag\.)");
				titles.Add(@"\b(B\.[A-Z]{1,3}\.(A\.)?|(LL\.B\.))");
					
				// ---------
				// Deutschland:
				titles.Add(@"\blic\.\s?[A-Z]{3,5}\.");
				
				Match m;
				// The titles are tried in list order and the first match wins. Only that one title
				// is removed from the text before the name words are split.
				foreach (string titlePattern in titles)
				{
					r = new Regex(titlePattern, RegexOptions.IgnoreCase);
					m = r.Match(Source);
					if (m.Success)
					{
						this.title = m.Value.Replace(" -", "-").Trim();
						
						Source = Source.Replace(m.Value, "");
						
						break;
					}
				}

				// Namen aus dem verbleibenden Wortverband (ohne Titel) extrahieren
				r = new Regex(@"(\p{L}{2,})+\s*", RegexOptions.IgnoreCase);
				mc = r.Matches(Source);

				// With several words, the first is the first name, the last is the last name and
				// those in between are middle names. A single word becomes only the last name.
				// Example: "Dr. Hans Peter Muster" gives title "Dr.", first "Hans", middle
				// "Peter", last "Muster".
				foreach (Match m2 in mc)
				{
					count++;

					// On the first of several words the else branch below also sets lastName, but
					// the last word overwrites it.
					if ((mc.Count > 1) && (count == 1)) firstName = firstCharUpper(m2.Value.Trim());

					if ((count > 1) && (count < mc.Count))
						middleName = (middleName + " " + firstCharUpper(m2.Value)).Trim();
					else
						lastName = firstCharUpper(m2.Value.Trim());
				}
			}
			catch (Exception ex) 
			{	
				Log.writeError("[ContactCreation].getName", ex);
			} 

			r = null;
			mc = null;
		}

		/// <summary>
		/// Straße, PLZ, Ort, Bundesstaat und Land suchen
		/// Textquelle: E-Mail-Quelltext bzw. Textmarkierung
		/// Voraussetzung: getName-Aufruf bereits ausgeführt
		/// </summary>
		private void getAddress(string Source)
		{
			street = "";
			postalCode = "";
			city = "";
			state = "";
			country = "";
			
			Regex r;
			Match m;

			string work = "";

			try 
			{
				// ---------

				// Großbritannien
				// ==============
				// 1. Street
				// 2. City
				// 3. [Blank] / County
				// 4. Post code / Zip code
				// 5. Country

				// Street
				// o only letters and spaces (no other words, symbols, or numbers)
				// o only words in this street must be spaced a single space; not two or three
				// o only common street suffixes such as Street, Avenue, Boulevard, Drive and Place - nothing else
				// o Directions such as "North West", are not allowed

				// OR
				// o PO BOX (both in lower and capital letters) - only for UK and USA 
				// o PO and/or BOX followed by numbers
				// o(or postoffice box followed by numbers)

				// City
				// o completely letters within the range a-Z (including special letters such as German Umlauts, common diacritics, etc. if possible)
				// o contain no numbers or special symbols, etc.

				// County - blank, the same as City or State

				// Post code
				// UK post code: AB 666J

				r = new Regex(@"(\W)+(\b\p{L}{2,}\b\s?)+(\t| |,)*((\s[A-Z]\d)|(\s[A-Z]\d{2})|(\s[A-Z]\d[A-Z])|(\s[A-Z]{2}\d)|(\s[A-Z]{2}\d[A-Z])|(\s[A-Z]{2}\d{2}))\s\d[A-Z]{2}", RegexOptions.IgnoreCase);
				m = r.Match(Source);
				if (m.Success)
				{
					work = m.Value.Trim();

					r = new Regex(@"((\s[A-Z]\d)|(\s[A-Z]\d{2})|(\s[A-Z]\d[A-Z])|(\s[A-Z]{2}\d)|(\s[A-Z]{2}\d[A-Z])|(\s[A-Z]{2}\d{2}))\s\d[A-Z]{2}", RegexOptions.IgnoreCase);
					m = r.Match(work);
					postalCode = m.Value.Trim();
					
					// The leading letters of the outward code pick the UK area, e.g. "SW1A 1AA"
					// gives "SW", which maps to London.
					r = new Regex(@"\b[A-Za-z]{2,4}", RegexOptions.IgnoreCase);
					m = r.Match(postalCode);
					if (m.Success) state = checkRegion_UK(m.Value.Trim());

					r = new Regex(@"(\b[A-Za-z]{2}\s+)?((\s[A-Z]\d)|(\s[A-Z]\d{2})|(\s[A-Z]\d[A-Z])|(\s[A-Z]{2}\d)|(\s[A-Z]{2}\d[A-Z])|(\s[A-Z]{2}\d{2}))\s\d[A-Z]{2}", RegexOptions.IgnoreCase);
					m = r.Match(work);
					if (m.Success) city = work.Replace(m.Value, "").Replace(",", "").Trim();

					// A state equal to the city would only repeat the city, so it is cleared.
					if (state == city) state = "";

					r = new Regex(@"(\d+[a-zA-Z]?(/|-| )?)+((\t| )+(\p{L}{2,}))+", RegexOptions.IgnoreCase);
					m = r.Match(Source);
					if (m.Success) street = m.Value.Trim();

					country = "United Kingdom";
				}


				// ---------

				// Kanada
				// ======

				// 1. Street
				// o a common street suffix such as Street, Rue, Avenue, Boulevard, Drive and Place
				// o only letters, no other words, symbols, or numbers
				// o and possibly an optional appartment/unit designator (e.g. Suite, Ste, Appt, #)
				// o Directions such as "West", "E."

				// Street may be:
				// o municipal address	  526 Balboa Blvd E
				// o Statutory plan		  Plan 992 1110 1 Ave N
				// o rural delivery		  RR #3
				// o rural Alberta		  SE 18 - 27 - 2 - W4
				// o rural Ontario/Saskatchewan E 1/2 SE 1/4 2 - 16 - 16 - W3
				// o rural Quebec		  390 Rang de la Petite Nation
				// o rural Prin. Ed. Island  4 PEI Ave NE
				// o rural Nova Scotia		2239 Highway #1

				// PO BOX
				// o PO Box/ Boite Postale followed by numbers (or postoffice box followed by numbers)

				// 2. City - Letters only (no symbols or numbers), and possibly dashes and spaces

				// 3. Province/territory -  Alberta (Abbreviation: AB)
				// British Columbia (Abbreviation: BC)
				// Manitoba (Abbreviation: MB)
				// New Brunswick (Abbreviation: NB)
				// Newfoundland and Labrador (Abbreviation NL)
				// Northwest Territories (Abbreviation NT)
				// Nova Scotia (Abbreviation: NS)
				// Nunavut (Abbreviation NT)
				// Ontario (Abbreviation ON)
				// Prince Edward Island (Abbreviation: PE)
				// Quebec (Abbreviation: QC)
				// Saskatchewan (Abbreviation: SK)
				// Yukon (Abbreviation: YT)

				// 4. Post code - In the form  Letter/Number/Letter Number/Letter/Number
				// All postal codes must have a valid space between the sixth and seventh characters. Invalid character include D, F, I, O, Q, U, W, Z

				// Canada Post Postal Code Tester
				// https://www.canadapost.ca/cpo/mr/Default.aspx?locale=en&lid=postalcode#/pocote

				// 5. Country: Canada

				
				if (postalCode == string.Empty)
				{
					// This runs only when the UK pattern found no postal code. The same guard on
					// the US and German-speaking blocks makes the first country that matches win.
					r = new Regex(@"(\b\p{L}{2,}\b(\t| |-|\.)+)*(\b\p{L}{2,}\b(\t| |-|\.|,)+)?(\b[A-Za-z]{2}\s+)?(\b[A-Z]\d[A-Z]\s\d[A-Z]\d)", RegexOptions.IgnoreCase);
					m = r.Match(Source);
					if (m.Success)
					{
						work = m.Value.Trim();

						r = new Regex(@"([A-Z]\d[A-Z]\s\d[A-Z]\d)", RegexOptions.IgnoreCase);
						m = r.Match(work);
						postalCode = m.Value.Trim();
						
						// The first letter of a Canadian code gives the province, e.g. "K1A 0B1"
						// gives "K", which maps to Ontario.
						if (postalCode != string.Empty) state = checkRegion_CA(postalCode.Substring(0,1));
					
						r = new Regex(@"(\b[A-Za-z]{2}\s+)?(\b[A-Z]\d[A-Z]\s\d[A-Z]\d)", RegexOptions.IgnoreCase);
						m = r.Match(work);
						if (m.Success) city = work.Replace(m.Value, "").Replace(",", "").Trim();

						if (state == city) state = "";

						r = new Regex(@"(\d+[a-zA-Z]?(/|-| )?)+(\b\p{L}+\b[\t|.|-| ]{0,})+", RegexOptions.IgnoreCase);
						m = r.Match(Source);
						if (m.Success) street = m.Value.Trim();

						country = "Canada";
					}
				}


				// ---------

				// USA
				// ===
		
				// 1. Street
				// o a number [POSSIBLE DASH ON EASTERN SEABOARD] followed by numbers or letters followed by other letters together referencing the location
				// o a common street suffix such as Circle, Court, Street, Avenue, Boulevard, Drive and Place

				// OR
				// o PO BOX (both in lower and capital letters)
				// o PO and/or BOX followed by numbers
				// o(or postoffice box followed by numbers)

				// Ein Bindestrich in der Hausnummer (in der Zeile vor Postleitzahl und Ort) scheint in USA vorzukommen

				// 2. City (towns, cities, municipalities, villages, etc.)
				// o completely letters within the range Æ-Z
				// o can contain spaces and can contain hyphens
				// o contain no numbers
			  

				// 3. State (10 characters or fewer) - All are listed here (even Armed Forces 'states'):
				// AL Alabama; AK Alaska; AZ Arizona; AR Arkansas; CA California; CO Colorado; CT Connecticut; DE Delaware; FL Florida; GA Georgia; HI Hawaii; ID Idaho; IL Illinois; IN Indiana; IA Iowa; KS Kansas; KY Kentucky; LA Louisiana; ME Maine; MD Maryland; MA Massachusetts; MI Michigan; MN Minnesota; MS Mississippi; MO Missouri; MT Montana; NE Nebraska; NV Nevada; NH New Hampshire; NJ New Jersey; NM New Mexico; NY New York; NC North Carolina; ND North Dakota; OH Ohio; OK Oklahoma; OR Oregon; PA Pennsylvania; RI Rhode Island; SC South Carolina; SD South Dakota; TN Tennessee; TX Texas; UT Utah; VT Vermont; VA Virginia; WA Washington; WV West Virginia; WI Wisconsin; WY Wyoming

				// 5-digit or 5-digit +4-digit postal code
				// o numbers (0-9) - 5 numbers only followed by possible dash and 4 numbers)

				if (postalCode == string.Empty)
				{
					r = new Regex(@"((\b\p{L}{2,}\b)+(\t| |,)*)*(\b[A-Za-z]{2,}[-\. \t]?)+(\d{5}([- ]+\d{4})?)", RegexOptions.IgnoreCase);
					m = r.Match(Source);
					if (m.Success)
					{
						work = m.Value.Trim();

						r = new Regex(@"\d{5}([- ]+\d{4})?", RegexOptions.IgnoreCase);
						m = r.Match(work);
						postalCode = m.Value.Trim();

						r = new Regex(@"\b[A-Za-z]{2}[-\. \t]?\d{5}([- ]+\d{4})?", RegexOptions.IgnoreCase);
						m = r.Match(work);
						// Two letters before the ZIP code are taken as the state abbreviation.
						// Otherwise the text after the first comma, minus the ZIP code, is used as
						// the state.
						if (m.Success)
							state = checkRegion_US(m.Value.Trim().Substring(0, 2));
						else
						{
							if (work.IndexOf(",") > -1)
							{
								state = work.Substring(work.IndexOf(",") + 1);
								state = firstCharUpper(state.Replace(postalCode, "").Trim());
							}
						}

						r = new Regex(@"(\b[A-Za-z]{2,}[-\. \t]?)+(\d{5}([- ]+\d{4})?)", RegexOptions.IgnoreCase);
						if (!m.Success) m = r.Match(work);
						if (m.Success) city = work.Replace(m.Value, "").Replace(",", "").Trim();

						if (state == city) state = "";

						// The street has to end at a line break, so the whole rest of that line is
						// kept.
						r = new Regex(@"(\d+-?[A-Za-z]?(/|-| )?)+(\b\p{L}+\b).+\n", RegexOptions.IgnoreCase);
						m = r.Match(Source);
						if (m.Success) street = firstCharUpper(m.Value.Trim());

						country = "United States of Amerika";
					}
				}


				// ---------

				// Deutschland / Österreich / Schweiz
				// ==================================

				// 1. Street:
				// o Buchstaben (a-Z) und Ziffern (0-9)
				// o [Möglicherweise Bindestrich]
				// o gefolgt von einem Leerzeichen
				// o gefolgt von Buchstaben und Ziffern zur Bezeichnung der Adresse

				// 2. Postleitzahl
				// o Ziffern (0-9) - 4-stellige PLZ in A, 5-Stellige PLZ in D, Schafberg/Irrsee (A) u. Moselstein (D); 6-stellige PLZ in CH
				// o 5-stellige PLZ in BRD, 4-stellige PLZ in Oe, 4-stellige PLZ und zweistelliger Postbezirk im Kanton Schweiz

				// 3. City
				// o beliebige Buchstaben (a-Z) - schließt möglicherweise Leerzeichen und Bindestrich ein

				// 4. Land

				// Validierung möglich über http://www.postleitzahlen.de

				if (postalCode == string.Empty)
				{
					r = new Regex(@"((\d{4,6})|(\d{2}\s\d{3}))(-| |\t)+(\p{L}{2,}[-'\.]?[ ]?)+", RegexOptions.IgnoreCase);
					m = r.Match(Source);
					if (m.Success)
					{
						work = m.Value.Trim();
						// The postcode and city are removed from this local copy first, so their
						// digits can't be read as a house number in the street search below.
						Source = Source.Replace(m.Value, "");

						r = new Regex(@"((\d{4,6})|(\d{2}\s\d{3}))", RegexOptions.IgnoreCase);
						m = r.Match(work);
						postalCode = m.Value.Trim();
						postalCode = postalCode.Replace("\t", " ");
						postalCode = postalCode.Replace("  ", " ");

						r = new Regex(@"(\p{L}+[-'\.]?[ ]?)+", RegexOptions.IgnoreCase);
						m = r.Match(work);
						// No country is set here, because a 4 to 6 digit code doesn't tell
						// Germany, Austria and Switzerland apart.
						city = firstCharUpper(m.Value.Trim());

						r = new Regex(@"(\p{L}{2,}((-|\t| )(\p{L}+))*)(\.)?(\t| )(\d+[a-zA-Z]?(/|-| )?)+", RegexOptions.IgnoreCase);
						m = r.Match(Source);
						if (m.Success) street = firstCharUpper(m.Value.Trim());
					}
				}
			}
			catch (Exception ex) 
			{	
				Log.writeError("[ContactCreation].getAddress", ex);
			} 
			
			r = null;
			m = null;
		}

		/// <summary>
		/// Telefonnummer suchen
		/// Textquelle: E-Mail-Quelltext bzw. Textmarkierung
		/// </summary>
		private void getPhone(string Source)
		{
			this.phoneNumber = getPhoneNumber(Source, this.phoneTags);
		}

		/// <summary>
		/// Mobilnummer suchen
		/// Textquelle: E-Mail-Quelltext bzw. Textmarkierung
		/// </summary>
		private void getMobile(string Source)
		{
			this.mobileNumber = getPhoneNumber(Source, this.mobileTags);
		}

		/// <summary>
		/// Faxnummer suchen
		/// Textquelle: E-Mail-Quelltext bzw. Textmarkierung
		/// </summary>
		private void getFax(string Source)
		{
			this.faxNumber = getPhoneNumber(Source, this.faxTags);
			// A fax number that starts with "-" is only an extension; it replaces the phone
			// number's own extension. This needs getPhone to have run first.
			if ((this.faxNumber.StartsWith("-")) && (this.phoneNumber != string.Empty)) this.faxNumber = (this.phoneNumber.Split('-')[0] + this.faxNumber).Trim();
		}

		/// <summary>
		/// Email-Adresse suchen
		/// Textquelle: E-Mail-Quelltext bzw. Textmarkierung
		/// </summary>
		private void getEmail(string Source)
		{
			// Zu erstellendes EMail-Address bereinigen
			this.emailAddress = "";

			Regex r;
			Match m;

			try
			{
				// Keyword + EMail-Addresse
				foreach (string emailTag in emailTags)
				{
					// The tag has to be followed by non-word characters and then the address. The
					// first tag that matches wins; if none does, the plain search below is used.
					r = new Regex(@"\b" + emailTag + @"\b\W+" + emailPattern, RegexOptions.IgnoreCase);
					m = r.Match(Source);
					if (m.Success)
					{
						// Cutting tag length off relies on the match starting with the tag. Lower
						// case and a dropped "mailto:" give the stored form.
						this.emailAddress = m.Value.Substring(emailTag.Length).Trim(trimChars);
						this.emailAddress = this.emailAddress.ToLower().Replace("mailto:", "");

						// wenn Email gefunden worden ist, ist diese Methode fertig abgearbeitet
						break;
					}
				}

				// Wenn kein Schlüsselwort, dann irgendwo im Text suchen.
				if (this.emailAddress == string.Empty)
				{
					r = new Regex(emailPattern, RegexOptions.IgnoreCase);
					m = r.Match(Source);
					if (m.Success)
					{
						this.emailAddress = m.Value.Trim(trimChars);
						this.emailAddress = this.emailAddress.ToLower().Replace("mailto:", "");
					}
				}
			}
			catch (Exception ex) 
			{	
				Log.writeError("[ContactCreation].getEmail", ex);
			} 

			r = null;
		}

		/// <summary>
		/// WWW-Adresse suchen
		/// Textquelle: E-Mail-Quelltext bzw. Textmarkierung
		/// </summary>
		private void getWeb(string Source)
		{
			// Zu erstellende WWW-Adresse bereinigen
			this.webAddress = "";

			Regex r;
			Match m;

			try 
			{
				// Keyword + WWW-Adresse
				foreach (string webTag in this.webTags)
				{
					r = new Regex(@"\b" + webTag + @"\b\W+" + webPattern, RegexOptions.IgnoreCase);
	
					m = r.Match(Source);
					if (m.Success)
					{
						// For the "http" and "www" tags the tag is part of the address itself, so
						// it is kept. Their trim set leaves out "/", so a trailing slash stays.
						if (webTag.ToLower() == "http")
							this.webAddress = m.Value.Trim(trimChars_Web);
						else if (webTag.ToLower() == "www")
							this.webAddress = m.Value.Trim(trimChars_Web);
						else
							this.webAddress = m.Value.Substring(webTag.Length).Trim(trimChars);

						this.webAddress = this.webAddress.Trim();

						break;
					}
				}
			}
			catch (Exception ex) 
			{	
				Log.writeError("[ContactCreation].getWeb", ex);
			} 

			r = null;
			m = null;
		}

		/// <summary>
		/// Alle Kontaktdaten erfassen
		/// </summary>
		/// <param name="Source"></param>
		private void getContactDetails(string Source)
		{
			try
			{
				// The order matters: getFax reads phoneNumber, which getPhone sets. The name,
				// company and address fields are overwritten on every call.
				getCompany(Source);
				getName(Source);
				getAddress(Source);
				getPhone(Source);
				getMobile(Source);
				getFax(Source);
				getEmail(Source);
				getWeb(Source);
		
				// Wenn unter Telefon nichts steht, Faxnummer verwenden
				if ((phoneNumber == string.Empty) && (faxNumber != string.Empty)) phoneNumber = faxNumber;
			}
			catch (Exception ex) 
			{	
				Log.writeError("[ContactCreation].getContactDetails", ex);
			} 
		}

		/// <summary>
		/// Überprüft, ob die Email-Adresse dem Ziel entspricht.
		/// </summary>
		/// <param name="EmailAddress">Email-Adresse</param>
		/// <returns></returns>
		public static bool IsEmail(string EmailAddress)
		{
			bool result = false;

			Regex r;

			try 
			{
				// Anchored at both ends, so the whole string has to be one address. Without
				// IgnoreCase, the letter ranges list both cases.
				string pattern = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
				r = new Regex(pattern);

				if (r.IsMatch(EmailAddress)) result = true;
			}
			catch(Exception ex)
			{
				Log.writeError("[ContactCreation].IsEmail", ex);
			}

			r = null;

			return result;
		}
		
		/// <summary>
		/// Kontaktobjekt aus einer E-Mail erstellen.
		/// </summary>
		/// <param name="MailItem"></param>
		public void CreateContact_Email(MailItem MailItem)
		{
			try
			{
				Regex r;
				MatchCollection mc;
				Match m;
		
				// The sender and body are read through the SafeMailItem wrapper, not directly from
				// the MailItem.
				SafeMailItem smi = new SafeMailItemClass();
				smi.Item = MailItem;

				string emailSource = smi.Body;

				ContactItem newContact = (ContactItem) talveren.Connect.ApplicationObject.CreateItem(OlItemType.olContactItem);

				// Bereinigt den Emailquelltext und löscht alle zitierten Textsequenzen (in Outlook und anderen Mailprogrammen zu finden).
				// Ausschluss von Lotus-Notes-Quelltext (keine Trennung der zitierten E-Mail); automatische Erstellung von Kontakten bei Lotus-Notes nicht möglich.

				r = new Regex(@"((>\s)?((\s{2}_{5}\s+)|(-{5}\s*\p{L}{3,}\s\p{L}{3,}\s*-{5}\s+)|(\s{2,}))(>\s)?(Von:|From:)\s{1,}.+)|(\s+>{3,}.+>{3,})", RegexOptions.IgnoreCase);
				
				m = r.Match(emailSource);
				if (m.Success) emailSource = emailSource.Substring(0, emailSource.IndexOf(m.Value));

				// EMail vom im Absenderfeld stehenden Namen und der Durchsuchung des Bodys nach Namen in zweiter Zeile Name extrahieren

				// 1. Möglichkeit: Der Seitenname innerhalb des Bodies steht vor dem Nachnamen.

				getName(smi.SenderName);

				// lastName goes into the pattern unescaped. If it is empty, ".*" matches at the
				// start and the whole body is searched.
				r = new Regex(@".*" + lastName, RegexOptions.IgnoreCase);

				m = r.Match(emailSource);
				if (m.Success) 
				{
					emailSource = emailSource.Substring(emailSource.IndexOf(m.Value));
					getContactDetails(emailSource);
				}
				else
				{
					// 2. Möglichkeit: Der Seitenname steht nicht im Body - dann alle Informationen aus dem Body extrahieren und den ursprünglichen Namen verwenden.
					getContactDetails(emailSource);				

					// seitenname arbeiten
					getName(smi.SenderName);
				}


				// -----------------------------------
				// Weitere Namensinformationen suchen.

				// --------------------
				//suche nach weiterem Namen zur Optimierung der Feldbefüllung
				r = new Regex(@".*" + firstName + @"\s+" + lastName, RegexOptions.IgnoreCase);
				mc = r.Matches(emailSource);
				if (mc.Count > 0)
				{
					getName(mc[mc.Count - 1].Value);
				}

				// -------------------
				// Kontaktinformationen schreiben
				newContact.Title = title;
                newContact.FirstName = firstName;
                newContact.MiddleName = middleName;
                newContact.LastName = lastName;
                newContact.CompanyName = companyName;

				// EMail
				newContact.Email1Address = smi.SenderEmailAddress;
				// A failure to set the display name is ignored, so that a contact is still
				// created.
				try 
				{
					newContact.Email1DisplayName = smi.SenderName;
				}
				catch {}

				if (emailAddress != string.Empty)
				{
					// The address found in the body becomes a second address only if it differs
					// from the sender's address, which is always Email1.
					if (emailAddress != smi.SenderEmailAddress)
					{
						newContact.Email2Address = emailAddress;
						try 
						{
							newContact.Email2DisplayName = smi.SenderName;
						}
						catch {}
					}
				}
								
				// Adresse
				newContact.BusinessAddressStreet = street;
                newContact.BusinessAddressPostalCode = postalCode;
                newContact.BusinessAddressCity = city;
                newContact.BusinessAddressState = state;
                newContact.BusinessAddressCountry = country;
                
                // Telefon
                newContact.BusinessTelephoneNumber = phoneNumber;
                newContact.BusinessFaxNumber = faxNumber;
                newContact.MobileTelephoneNumber = mobileNumber;
				newContact.WebPage = webAddress;

				// Kontakt speichern oder zur weiteren Ansicht anzeigen
				if (Options.contactCreation.showItem)
					newContact.Display(null);
				else
				{
					newContact.Save();
					new frmPopUp("", newContact.LastNameAndFirstName, Options.resourceManager.GetString("messageContactCreated"), "Contact");
				}

				newContact = null;
			}
			catch(Exception ex) 
			{	
				Log.writeError("[ContactCreation].CreateContact_Email", ex);
			} 

			return;
		}

		/// <summary>
		/// Kontaktobjekt aus dem Clipboard erstellen.
		/// </summary>
		public void CreateContact_Clipboard()
		{
			try
			{
				string sourceText = "";
				// Only plain text on the clipboard is used; otherwise nothing is created.
				if (Clipboard.GetDataObject() != null && Clipboard.GetDataObject().GetDataPresent(DataFormats.Text))
				{
					sourceText = Clipboard.GetDataObject().GetData(DataFormats.Text).ToString();

					ContactItem newContact = (ContactItem) talveren.Connect.ApplicationObject.CreateItem(OlItemType.olContactItem);
				
					getContactDetails(sourceText);

					// Kontaktinformationen schreiben
                    newContact.Title = title;
                    newContact.FirstName = firstName;
                    newContact.MiddleName = middleName;
                    newContact.LastName = lastName;
                    newContact.CompanyName = companyName;
                
                    // Adresse
                    newContact.BusinessAddressStreet = street;
                    newContact.BusinessAddressPostalCode = postalCode;
                    newContact.BusinessAddressCity = city;
                    newContact.BusinessAddressState = state;
                    newContact.BusinessAddressCountry = country;
                
                    // Telefon
                    newContact.BusinessTelephoneNumber = phoneNumber;
                    newContact.BusinessFaxNumber = faxNumber;
                    newContact.MobileTelephoneNumber = mobileNumber;
				    
					// EMail
                    newContact.Email1Address = emailAddress;
					if (emailAddress != string.Empty && name != string.Empty) 
					{
						try 
						{
							newContact.Email1DisplayName = name;
						}
						catch {}
					}
					newContact.WebPage = webAddress;

					// Kontakt speichern oder zur weiteren Ansicht anzeigen
					if (Options.contactCreation.showItem)
						newContact.Display(null);
					else
					{
						newContact.Save();
						new frmPopUp("", newContact.LastNameAndFirstName, Options.resourceManager.GetString("messageContactCreated"), "Contact");
					}

					newContact = null;
				}
			}
			catch(Exception ex) 
			{	
				Log.writeError("[ContactCreation].CreateContact_Clipboard", ex);
			} 

			return;
		}
	}
}
