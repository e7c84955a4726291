using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Microsoft.Win32;

namespace talveren
{
	/// <summary>
	/// Licence check (registered key or evaluation period) and the hash codes used for duplicate
	/// detection.
	/// </summary>
	public class VersionCheck
	{
		/// <summary>
		/// Machine-wide key holding the registered key and the evaluation dates.
		/// </summary>
		private const string licenseKeyName = "SOFTWARE\\talveren\\License";
		private const int evaluationDays = 30;
		private const string dateFormat = "yyyy-MM-dd";

		/// <summary>
		/// Only the public half of the signing key is known here, so key files can be checked but
		/// never made.
		/// </summary>
		private const string publicKey = "<RSAKeyValue><Modulus>0mNXK0JtmrVxD1Ky30RqGDEfvh0+VCRXPmXcWCkGTTrAl1Z+0m74E9LgGJDEpo84sevSoaRmPK32puRXY1ZG/VpRdMDicOspp1oJE7wNCT1Mw5b/VImF0VLB5B5djywDJ/5zY/Ed6Ry2nk8bQY4VsqmrCitwNazEaSTONJXpg90ts/e4Z/7aqhwAmewrzUxrvm0UxP2Dlsymb4wOv43rBmO5qKKcd7547JXO2wIvVfT04xFO1nB1cvdFFrSgVD28+WB2UsORtYzHhS69jkY/RUH74QciEwgGzVzAMZXK6PTSZCGdtKHaylXqp3mCVYSGRvSDoE8pF+V9vOEs3bp/Bw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

		/// <summary>
		/// Start-up check: a registered key sets its licence type; without one the evaluation runs
		/// for 30 days from the first start, then the licence type is -1. Any failure leaves -1.
		/// </summary>
		public static void checkLicense()
		{
			Options.licenseType = -1;
			Options.evaluationPeriod = 0;
			try
			{
				RegistryKey regKey = Registry.LocalMachine.CreateSubKey(licenseKeyName);
				// A stored key counts only if its signature still holds.
				if (readKey(regKey.GetValue("Key", "").ToString(), true))
				{
					return;
				}

				DateTime today = DateTime.Today;
				string firstStart = regKey.GetValue("First Start", "").ToString();
				if (firstStart == string.Empty)
				{
					firstStart = today.ToString(dateFormat, CultureInfo.InvariantCulture);
					regKey.SetValue("First Start", firstStart);
				}
				DateTime first = DateTime.ParseExact(firstStart, dateFormat, CultureInfo.InvariantCulture);
				DateTime last = DateTime.ParseExact(regKey.GetValue("Last Start", firstStart).ToString(), dateFormat, CultureInfo.InvariantCulture);

				// A clock set back before the last start ends the evaluation.
				if (today < last || today < first)
				{
					return;
				}
				regKey.SetValue("Last Start", today.ToString(dateFormat, CultureInfo.InvariantCulture));

				int daysLeft = evaluationDays - (today - first).Days;
				if (daysLeft > 0)
				{
					Options.licenseType = 0;
					Options.evaluationPeriod = daysLeft;
				}
			}
			catch (Exception e)
			{
				Options.licenseType = -1;
				Options.evaluationPeriod = 0;
				Log.writeError("[VersionCheck].checkLicense", e);
			}
		}

		/// <summary>
		/// Checks a key file; a valid one is stored and sets licence type, owner and purchase ID.
		/// </summary>
		public static bool register(string keyFile)
		{
			try
			{
				string key = File.ReadAllText(keyFile);
				if (readKey(key, false))
				{
					Registry.LocalMachine.CreateSubKey(licenseKeyName).SetValue("Key", key);
					return readKey(key, true);
				}
			}
			catch (Exception e)
			{
				Log.writeError("[VersionCheck].register", e);
			}
			return false;
		}

		/// <summary>
		/// Verifies a key (XML: ProductID, LicenseType, Owner, PurchaseID, Signature over the first
		/// four joined by line feeds) and, when apply is set, takes its values into Options.
		/// </summary>
		private static bool readKey(string key, bool apply)
		{
			try
			{
				if (key == string.Empty)
				{
					return false;
				}
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.LoadXml(key);
				XmlElement root = doc.DocumentElement;
				string productID = root["ProductID"].InnerText;
				string licenseType = root["LicenseType"].InnerText;
				string owner = root["Owner"].InnerText;
				string purchaseID = root["PurchaseID"].InnerText;
				byte[] signature = Convert.FromBase64String(root["Signature"].InnerText);
				int type = Convert.ToInt32(licenseType);

				if (productID != Options.productID || type < 1)
				{
					return false;
				}
				byte[] data = Encoding.UTF8.GetBytes(productID + "\n" + licenseType + "\n" + owner + "\n" + purchaseID);
				RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
				rsa.FromXmlString(publicKey);
				if (!rsa.VerifyData(data, "SHA256", signature))
				{
					return false;
				}
				if (apply)
				{
					Options.licenseType = type;
					Options.licenseOwner = owner;
					Options.purchaseID = purchaseID;
					Options.evaluationPeriod = 0;
				}
				return true;
			}
			catch
			{
				// A damaged key is no key.
				return false;
			}
		}

		/// <summary>
		/// Hash over the fields that identify an item (trimmed, so a text file's parsed fields give
		/// the same hash as the item).
		/// </summary>
		public static string getHash(string date, string from, string subj, string body, string atts)
		{
			return getByteHash(Encoding.UTF8.GetBytes((date ?? "").Trim() + "\n" + (from ?? "").Trim() + "\n" + (subj ?? "").Trim() + "\n" + (body ?? "").Trim() + "\n" + (atts ?? "").Trim()));
		}

		/// <summary>
		/// MD5 of the bytes as upper-case hex; empty on failure.
		/// </summary>
		public static string getByteHash(byte[] data)
		{
			try
			{
				MD5 md5 = MD5.Create();
				string hash = BitConverter.ToString(md5.ComputeHash(data)).Replace("-", "");
				md5.Clear();
				return hash;
			}
			catch (Exception e)
			{
				Log.writeError("[VersionCheck].getByteHash", e);
			}
			return "";
		}

		/// <summary>
		/// MD5 of a file's content, the same as getByteHash of its bytes.
		/// </summary>
		public static string getFileHash(string fileName)
		{
			try
			{
				return getByteHash(File.ReadAllBytes(fileName));
			}
			catch (Exception e)
			{
				Log.writeError("[VersionCheck].getFileHash", e);
			}
			return "";
		}
	}
}
