/*
 * Builds an index file listing archived mails as plain text, CSV, HTML or XML, selected by the
 * integer in Options.indexFileType. The index is built in three steps that share the static
 * fields, and they must run in this order: CreateDokument, then the WriteLine method that matches
 * the format once per mail, then SaveDokument. For text, CSV and HTML the whole document grows in
 * the body string and reaches disk only when SaveDokument runs. For XML, rows stream straight to a
 * file that the writer opens when the header is written. Every method catches its own exceptions
 * and logs them without rethrowing, so a failed step leaves the output partial.
 */
using System;
using System.IO;
using System.Threading;
using System.Globalization;
using System.Resources;
using System.Reflection;
using System.Text;
using System.Xml;

namespace talveren
{
	class Index
	{
		/// <summary>
		/// The members' implicit values TXT=0, CSV=1, HTML=2 and XML=3 are what the switches
		/// compare against Options.indexFileType, so reordering them changes which format an option
		/// value selects.
		/// </summary>
		public enum DocumentType {TXT,CSV,HTML,XML}
		/// <summary>
		/// Target path without extension until CreateDokument appends the format's own extension.
		/// </summary>
		private static string fileName = "";
		/// <summary>
		/// In-memory text of the whole TXT, CSV or HTML document, written out in one piece by
		/// SaveDokument.
		/// </summary>
		private static string body = "";
		/// <summary>
		/// Only assigned for the XML format, so WriteLine_XML and the XML branch of SaveDokument
		/// depend on writeHeader_XML having run first.
		/// </summary>
		private static XmlTextWriter xw;

		private static void writeHeader_TXT() 
		{
			try
			{
				string breakString = "\t";

				// Assignment rather than append, so the header always starts a new document; the
				// nine columns match the order used by WriteLine_TXT.
				body = Options.resourceManager.GetString("mailDate");
				body += breakString+LocalizedValues.MailFrom;
				body += breakString+LocalizedValues.MailTo;
				body += breakString+LocalizedValues.MailCc;
				body += breakString+LocalizedValues.MailBcc;
				body += breakString+LocalizedValues.MailSubject;
				body += breakString+LocalizedValues.MailAttachments;
				body += breakString+Options.resourceManager.GetString("mailArchivFileName");
				body += breakString+Options.resourceManager.GetString("mailSize");
			}
			catch (Exception exc)
			{
				Log.writeError("[Index].writeHeader_TXT", exc);
			}
		}

		/// <summary>
		/// Kopfzeile der Tabelle
		/// </summary>
		private static void writeHeader_CSV() 
		{
			try
			{
				string breakString = ";";

				body = Options.resourceManager.GetString("mailDate");
				body += breakString+LocalizedValues.MailFrom;
				body += breakString+LocalizedValues.MailTo;
				body += breakString+LocalizedValues.MailCc;
				body += breakString+LocalizedValues.MailBcc;
				body += breakString+LocalizedValues.MailSubject;
				body += breakString+LocalizedValues.MailAttachments;
				body += breakString+Options.resourceManager.GetString("mailArchivFileName");
				body += breakString+Options.resourceManager.GetString("mailSize");
			}
			catch (Exception exc)
			{
				Log.writeError("[Index].writeHeader_CSV",exc);
			}
		}

		/// <summary>
		/// Quotes a CSV field only when it holds a semicolon, a double quote, CR or LF, doubling
		/// inner quotes; for example He said "hi"; ok becomes "He said ""hi""; ok". Null and
		/// harmless values come back unchanged.
		/// </summary>
		private static string csvField(string value)
		{
			if (value == null || value.IndexOfAny(new char[] {';', '"', '\r', '\n'}) < 0) return value;
			return "\"" + value.Replace("\"", "\"\"") + "\"";
		}

		/// <summary>
		/// Standard Header HTML
		/// </summary>
		private static void writeHeader_HTML() 
		{
			try
			{
				// The TABLE opened here, together with BODY and HTML, stays open until
				// SaveDokument appends the closing tags.
				body = "<!DOCTYPE HTML PUBLIC "+'"'+"-//W3C//DTD HTML 3.2//EN"+'"'+">"+
							"<HTML>"+
							"<HEAD>"+
							"<META HTTP-EQUIV="+'"'+"Content-Type"+'"'+" CONTENT="+'"'+"text/html; charset=Windows-1252"+'"'+">"+
							"<META NAME="+'"'+"Generator"+'"'+" CONTENT="+'"'+"talveren version "+Options.productVersion.ToString()+'"'+">"+
							"<TITLE>talveren</TITLE>"+
							"<STYLE TYPE="+'"'+"text/css"+'"'+">"+
							"body "+
							"{color: #00008B;"+
							"\tfont-family: Verdana, Arial, Geneva, Helvetica, sans-serif; font-size: 0.8em;}"+
							"table "+
							"{color: black;"+
							"\tfont-family: Verdana, Arial, Geneva, Helvetica, sans-serif; font-size: 0.8em; border-collapse: collapse;}"+
							"td {border: 1px solid gray; padding: 0px;}"+
							"</STYLE>"+
							"</HEAD>"+
							"<BODY>"+
							"<TABLE>";

				// Header cells follow the same nine-column order as the data cells in
				// WriteLine_HTML.
				body += "<TR>";
				body += "<TD><B>"+Options.resourceManager.GetString("mailDate")+"</B></TD>";
				body += "<TD><B>"+LocalizedValues.MailFrom+"</B></TD>";
				body += "<TD><B>"+LocalizedValues.MailTo+"</B></TD>";
				body += "<TD><B>"+LocalizedValues.MailCc+"</B></TD>";
				body += "<TD><B>"+LocalizedValues.MailBcc+"</B></TD>";
				body += "<TD><B>"+LocalizedValues.MailSubject+"</B></TD>";
				body += "<TD><B>"+LocalizedValues.MailAttachments+"</B></TD>";
				body += "<TD><B>"+Options.resourceManager.GetString("mailArchivFileName")+"</B></TD>";
				body += "<TD><B>"+Options.resourceManager.GetString("mailSize")+"</B></TD>";
				body += "</TR>";
			}
			catch (Exception exc)
			{
				Log.writeError("[Index].writeHeader_HTML",exc);
			}
		}

		private static void writeHeader_XML() 
		{
			try
			{
				// Unlike the other formats, this opens and creates the file right away, at header
				// time.
				xw = new XmlTextWriter(fileName, System.Text.Encoding.UTF8);
				xw.Formatting = Formatting.Indented;
				xw.WriteStartDocument();
				xw.WriteStartElement("talveren");
				xw.WriteElementString("Version", Options.productVersion.ToString());
				// DateTime.ToString formats with the thread's CurrentCulture, which CreateDokument
				// does not change; it only sets CurrentUICulture.
				xw.WriteElementString("Date", DateTime.Now.ToString());
			}
			catch (Exception exc)
			{
				Log.writeError("[Index].writeHeader_XML",exc);
			}
		}

		/// <summary>
		/// Erstellt das Archivdokument im angegebenen Format 
		/// </summary>
		/// <param name="FileName">Dateiname</param>
		public static void CreateDokument(string FileName)
		{
			try
			{
				// The UI culture decides which localized resource set GetString reads the column
				// titles from, so it and the resource manager must be set before any header is
				// written.
				Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(Options.languageCode);
				Options.resourceManager = new ResourceManager("talveren.Localization",Assembly.GetExecutingAssembly());
				fileName=FileName;

				// Removes an extension only when the last dot lies after the last backslash:
				// C:\arch.v1\index.dat becomes C:\arch.v1\index, while C:\arch.v1\index is left as
				// it is because its dot belongs to a folder.
				if (fileName.LastIndexOf(".")>fileName.LastIndexOf("\\")) fileName=fileName.Substring(0,fileName.LastIndexOf("."));

				// Clears text left from an earlier document, because body is static.
				body = String.Empty;
				// If the option matches no case, no header is written and fileName gets no
				// extension, yet SaveDokument still writes the empty body to that path.
				switch (Options.indexFileType)
				{
					case (int)DocumentType.TXT:
					{
						fileName+=".txt";
						writeHeader_TXT();
						break;
					}
					case (int)DocumentType.CSV:
					{
						fileName+=".csv";
						writeHeader_CSV();
						break;
					}
					case (int)DocumentType.HTML:
					{
						fileName+=".htm";
						writeHeader_HTML();
						break;
					}
					case (int)DocumentType.XML:
					{
						fileName+=".xml";
						writeHeader_XML();
						break;
					}
				}
			}
			catch (Exception exc)
			{
				Log.writeError("[Index].CreateDokument",exc);
			}
		}

		/// <summary>
		/// Hilfsmethode für die Ausgabe von Text mit Trennzeichen
		/// </summary>
		public static void WriteLine_TXT(MessageInfo messageDetails, ArchiveAttachments attachments, FileInfo fileInfo)
		{
			try
			{
				String tmpString;

				String breakString = "\t";

				// Each row begins with CRLF rather than ending with one, so the file has no
				// trailing line break after the last mail.
				body += "\r\n";
				tmpString = messageDetails.Received.ToString();
				body = body + tmpString;

				tmpString=messageDetails.Sender.Address;
				body = body + breakString + tmpString;

				tmpString=messageDetails.ToRecipientsTXT;
				body = body + breakString + tmpString;

				tmpString=messageDetails.CcRecipientsTXT;
				body = body + breakString + tmpString;

				tmpString=messageDetails.BccRecipientsTXT;
				body = body + breakString + tmpString;

				tmpString=messageDetails.Subject;
				body = body + breakString + tmpString;

				tmpString=attachments.InfoTXT;
				body = body + breakString + tmpString;

				// Without a file, placeholders ("---" and "? Bytes") keep the row at nine
				// tab-separated columns.
				if (fileInfo!=null)
				{
					tmpString=fileInfo.Name;
					body = body + breakString + tmpString;

					// The length is the archived file's size in bytes, followed by the literal
					// unit text.
					tmpString=fileInfo.Length.ToString() + " Bytes";
					body = body + breakString + tmpString;
				}
				else
				{
					tmpString="---";
					body = body + breakString + tmpString;

					tmpString="?" + " Bytes";
					body = body + breakString + tmpString;
				}
			}
			catch (Exception exc)
			{
				Log.writeError("[Index].WriteLine_TXT",exc);
			}
		}

		/// <summary>
		/// Hilfsmethode für die Ausgabe von Text mit Trennzeichen
		/// </summary>
		public static void WriteLine_CSV(MessageInfo messageDetails, ArchiveAttachments attachments, FileInfo fileInfo)
		{
			try
			{
				String tmpString;

				String breakString = ";";

				// The separator is a plain semicolon; recipient, subject and file name fields are quoted when needed.
				body += "\r\n";
				tmpString = messageDetails.Received.ToString();
				body = body + tmpString;

				tmpString=messageDetails.Sender.Address;
				body = body + breakString + tmpString;

				// Recipient lists can contain semicolons, which would otherwise split into extra
				// columns.
				tmpString=csvField(messageDetails.ToRecipientsTXT);
				body = body + breakString + tmpString;

				tmpString=csvField(messageDetails.CcRecipientsTXT);
				body = body + breakString + tmpString;

				tmpString=csvField(messageDetails.BccRecipientsTXT);
				body = body + breakString + tmpString;

				tmpString=csvField(messageDetails.Subject);
				body = body + breakString + tmpString;

				tmpString=attachments.InfoTXT;
				body = body + breakString + tmpString;

				if (fileInfo!=null)
				{
					tmpString=csvField(fileInfo.Name);
					body = body + breakString + tmpString;

					tmpString=fileInfo.Length.ToString() + " Bytes";
					body = body + breakString + tmpString;
				}
				else
				{
					tmpString="---";
					body = body + breakString + tmpString;

					tmpString="?" + " Bytes";
					body = body + breakString + tmpString;
				}
			}
			catch (Exception exc)
			{
				Log.writeError("[Index].WriteLine_CSV",exc);
			}
		}

		/// <summary>
		/// Hilfsmethode für die Ausgabe von Text mit HTML-Tags
		/// </summary>
		public static void WriteLine_HTML(MessageInfo messageDetails, ArchiveAttachments attachments, FileInfo fileInfo)
		{
			try
			{
				body += "<TR>";
				// NOBR keeps each cell on one line, and the trailing &nbsp leaves a visible cell
				// even when the value is empty.
				body += "<TD><NOBR>"+messageDetails.Received.ToString()+"</NOBR>&nbsp</TD>";
				body += "<TD><NOBR>"+messageDetails.Sender.DisplayAddressHTML+"</NOBR>&nbsp</TD>";

				// An empty recipient list still gets a cell holding &nbsp, so the columns stay
				// aligned and the cell border is drawn.
				if (messageDetails.ToRecipientsHTML!=string.Empty)
					body += "<TD><NOBR>"+messageDetails.ToRecipientsHTML+"</NOBR>&nbsp</TD>";
				else
					body += "<TD>&nbsp</TD>";

				if (messageDetails.CcRecipientsHTML!=string.Empty)
					body += "<TD><NOBR>"+messageDetails.CcRecipientsHTML+"</NOBR>&nbsp</TD>";
				else
					body += "<TD>&nbsp</TD>";

				if (messageDetails.BccRecipientsHTML!=string.Empty)
					body += "<TD><NOBR>"+messageDetails.BccRecipientsHTML+"</NOBR>&nbsp</TD>";
				else
					body += "<TD>&nbsp</TD>";

				// The subject and file name are HTML-encoded here, so characters such as < or &
				// show as text rather than markup.
				body += "<TD><NOBR>"+System.Net.WebUtility.HtmlEncode(messageDetails.Subject)+"</NOBR>&nbsp</TD>";
				body += "<TD><NOBR>"+attachments.LongInfoHTML+"</NOBR>&nbsp</TD>";

				if (fileInfo!=null)
				{
					body += "<TD><NOBR>" + System.Net.WebUtility.HtmlEncode(fileInfo.Name) + "</NOBR>&nbsp</TD>";
					body += "<TD><NOBR>" + fileInfo.Length.ToString() + " Bytes" + "</NOBR>&nbsp</TD>";
				}
				else
				{
					// Placeholders keep the row at nine cells when no archived file is given.
					body += "<TD><NOBR>" + "---" + "</NOBR>&nbsp</TD>";
					body += "<TD><NOBR>" + "?" + " Bytes" + "</NOBR>&nbsp</TD>";
				}

				body += "</TR>";
			}
			catch (Exception exc)
			{
				Log.writeError("[Index].WriteLine_HTML",exc);
			}
		}

		/// <summary>
		/// Hilfsmethode für die Ausgabe von Text mit XML-Tags
		/// </summary>
		public static void WriteLine_XML(MessageInfo messageDetails, ArchiveAttachments attachments, FileInfo fileInfo)
		{
			try
			{
				// Each mail becomes one Email element under the root; it is closed by the
				// WriteEndElement at the end of this method.
				xw.WriteStartElement("Email");
				xw.WriteElementString("Received", messageDetails.Received.ToString());
				xw.WriteElementString("SenderName", messageDetails.Sender.Name);
				xw.WriteElementString("SenderEmailAddress", messageDetails.Sender.Address);
				xw.WriteElementString("To", messageDetails.ToRecipientsTXT);
				xw.WriteElementString("Cc", messageDetails.CcRecipientsTXT);
				xw.WriteElementString("Bcc", messageDetails.BccRecipientsTXT);
				xw.WriteElementString("Subject", messageDetails.Subject);

				if (attachments.Items.Count>0)
				{
					int count = 0;
					foreach(ArchiveAttachmentItem attachment in attachments.Items)
					{
						count++;
						// Element names are numbered per mail, so attachments appear as
						// Attachment-1, Attachment-2 and so on.
						xw.WriteStartElement("Attachment-" + count.ToString());
						xw.WriteElementString("FileName", attachment.FileName);
						xw.WriteElementString("Size",attachment.FileSize.ToString());
						// Replace removes every occurrence of Options.burningPath, so with
						// burningPath D:\burn the path D:\burn\2\a.pdf is stored as \2\a.pdf.
						xw.WriteElementString("ArchivPath",attachment.ArchivePath.Replace(Options.burningPath, ""));
						xw.WriteEndElement();
					}
				}

				if (fileInfo!=null)
				{
					xw.WriteElementString("Filename", fileInfo.Name);
					xw.WriteElementString("ArchivPath",fileInfo.Directory.FullName.Replace(Options.burningPath, ""));
					xw.WriteElementString("Size", fileInfo.Length.ToString() + " Bytes");
				}
				else
				{
					// Without a file, no ArchivPath element is written, only placeholders for the
					// name and the size.
					xw.WriteElementString("Filename", "---");
					xw.WriteElementString("Size", "?" + " Bytes");
				}

				xw.WriteEndElement();
			}
			catch (Exception exc)
			{
				Log.writeError("[Index].WriteLine_XML",exc);
			}
		}

		/// <summary>
		/// Archivdokument schreiben und beenden.
		/// </summary>
		public static void SaveDokument()
		{

			try
			{
				switch (Options.indexFileType)
				{
					case (int)DocumentType.HTML:
					{
						// Closes the tags that writeHeader_HTML left open.
						body+="</TABLE>";
						body+="</BODY>";
						body+="</HTML>";
						break;
					}
					case (int)DocumentType.XML:
					{
						// This closes the root talveren element opened in writeHeader_XML. Close
						// then ends the document and releases the file.
						xw.WriteEndElement();
						xw.Flush();
						xw.Close();
						break;
					}
				}
				
				// The XML document has already been written through xw, so only the string-built
				// formats are written out here.
				if(Options.indexFileType!=(int)DocumentType.XML)
				{
					// Passing false for append overwrites any existing file of that name; the text
					// is encoded with Encoding.Default.
					StreamWriter sw = new StreamWriter(fileName, false, System.Text.Encoding.Default);
					sw.Write(body);
					sw.Close();
				}
			}
			catch (Exception exc)
			{
				Log.writeError("[Index].SaveDokument",exc);
			}
		}

	}
}
