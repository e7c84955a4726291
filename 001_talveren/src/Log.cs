/*
 * Records archived e-mail messages as rows of an "email" database table, and appends error and
 * debug lines to the text log file named by Options.errLogFileName. The two message writers pack
 * the header data, attachment summary, category, one caption/value pair and the archive file
 * location into named SQL parameters and pass them to Sql.NonQuery; any exception there goes to
 * writeError, so callers never see a failed insert. writeError, writeSilentError and
 * writeDebugInfo each open the log in append mode, write one timestamped line and close it, so no
 * file handle is kept between calls. Only writeError checks Options.errSilentMode before showing a
 * message box.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;

namespace talveren
{
	/// <summary>
	/// This class handles the build in logging.
	/// </summary>
	public class Log  
	{
		/// <summary>
		/// Inserts one row per archived message; returns nothing, so a caller cannot tell whether
		/// the row was written.
		/// </summary>
		internal static void writeMessageInfo(FileInfo fi, MessageInfo details, ArchiveAttachments archiveAttachments, string category, string variableCaption, string variableValue, string entryID)
		{
			try
			{
                ArrayList pars = new ArrayList();
                pars.Add(Sql.AddSqlParameter("@date", DbType.DateTime, details.Received));
                pars.Add(Sql.AddSqlParameter("@subject", DbType.String, details.Subject));
                pars.Add(Sql.AddSqlParameter("@from", DbType.String, details.Sender.DisplayAddress));
                pars.Add(Sql.AddSqlParameter("@to", DbType.String, details.ToRecipientsTXT));
                pars.Add(Sql.AddSqlParameter("@cc", DbType.String, details.CcRecipientsTXT));
                pars.Add(Sql.AddSqlParameter("@bcc", DbType.String, details.BccRecipientsTXT));
                pars.Add(Sql.AddSqlParameter("@attachments", DbType.String, archiveAttachments.InfoTXT));
                // Trim is called on category, caption and value, so a null in any of them throws
                // here, ends in writeError, and no row is inserted.
                pars.Add(Sql.AddSqlParameter("@category", DbType.String, category.Trim()));
                pars.Add(Sql.AddSqlParameter("@custom1", DbType.String, variableCaption.Trim()));
                pars.Add(Sql.AddSqlParameter("@custom2", DbType.String, variableValue.Trim()));
                // The folder and the bare file name go into separate columns; together they locate
                // the archived file on disk.
                pars.Add(Sql.AddSqlParameter("@archivpath", DbType.String, fi.Directory.ToString()));
                pars.Add(Sql.AddSqlParameter("@archivFileName", DbType.String, fi.Name));
                pars.Add(Sql.AddSqlParameter("@entryID", DbType.String, entryID));
                // This is the moment of logging, distinct from @date, which is when the message
                // was received.
                pars.Add(Sql.AddSqlParameter("@archived", DbType.DateTime, System.DateTime.Now));

                Sql.NonQuery("INSERT INTO email "
                    + "([date], [subject], [from], [to], [cc], [bcc], [attachments], [category], [custom1], [custom2], [archivPath], [archivFileName], [entryID], [archived]) "
                    + "VALUES (@date, @subject, @from, @to, @cc, @bcc, @attachments, @category, @custom1, @custom2, @archivPath, @archivFileName, @entryID, @archived)", pars);
            }
			catch (Exception err) 
			{
                // The module tag names this method, so the log line shows which insert failed.
                Log.writeError("[Log].writeMessageInfo", err);
			}
        }

        /// <summary>
        /// Same insert as writeMessageInfo with one extra column, the message body, passed in by
        /// the caller rather than read from details.
        /// </summary>
        internal static void writeMessageInfo2(FileInfo fi, MessageInfo details, string body, ArchiveAttachments archiveAttachments, string category, string variableCaption, string variableValue, string entryID)
        {
            try
            {
                ArrayList pars = new ArrayList();
                pars.Add(Sql.AddSqlParameter("@date", DbType.DateTime, details.Received));
                pars.Add(Sql.AddSqlParameter("@subject", DbType.String, details.Subject));
                pars.Add(Sql.AddSqlParameter("@from", DbType.String, details.Sender.DisplayAddress));
                pars.Add(Sql.AddSqlParameter("@to", DbType.String, details.ToRecipientsTXT));
                pars.Add(Sql.AddSqlParameter("@cc", DbType.String, details.CcRecipientsTXT));
                pars.Add(Sql.AddSqlParameter("@bcc", DbType.String, details.BccRecipientsTXT));
                pars.Add(Sql.AddSqlParameter("@attachments", DbType.String, archiveAttachments.InfoTXT));
                pars.Add(Sql.AddSqlParameter("@category", DbType.String, category.Trim()));
                pars.Add(Sql.AddSqlParameter("@custom1", DbType.String, variableCaption.Trim()));
                pars.Add(Sql.AddSqlParameter("@custom2", DbType.String, variableValue.Trim()));
                pars.Add(Sql.AddSqlParameter("@archivpath", DbType.String, fi.Directory.ToString()));
                pars.Add(Sql.AddSqlParameter("@archivFileName", DbType.String, fi.Name));
                pars.Add(Sql.AddSqlParameter("@entryID", DbType.String, entryID));
                pars.Add(Sql.AddSqlParameter("@archived", DbType.DateTime, System.DateTime.Now));
                pars.Add(Sql.AddSqlParameter("@body", DbType.String, body));

                Sql.NonQuery("INSERT INTO email "
                    + "([date], [subject], [from], [to], [cc], [bcc], [attachments], [category], [custom1], [custom2], [archivPath], [archivFileName], [entryID], [archived], [body]) "
                    + "VALUES (@date, @subject, @from, @to, @cc, @bcc, @attachments, @category, @custom1, @custom2, @archivPath, @archivFileName, @entryID, @archived, @body)", pars);
            }
            catch (Exception err)
            {
                Log.writeError("[Log].writeMessageInfo2", err);
            }
        }


		/// <summary>
		/// Writes the error in to the logfile and shows
		/// a messagebox if silentmode is not set.
		/// </summary>
        public static void writeError(string module, System.Exception err)
        {
			try
			{
                // Opening with append set to true adds to the end of an existing log and creates
                // the file if it is missing.
                StreamWriter sw = new System.IO.StreamWriter(Options.errLogFileName, true);
                // One line per error, for example
                // "<now><sep>([Log].writeMessageInfo)<sep><exception text>"; err.ToString()
                // includes the stack trace, while the box below shows only err.Message.
                sw.WriteLine(System.DateTime.Now + Options.logSeperator + "(" + module + ")" + Options.logSeperator + err.ToString());
                sw.Close();
				// The log line is written before the box, so the entry is on disk even while the
				// modal box waits for the user.
				if(!Options.errSilentMode)
				{
					System.Windows.Forms.MessageBox.Show(err.Message, "Error", 
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Exclamation);
				}
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// Writes the error to the logfile.
		/// Will NEVER show a messagebox, independent of silentmode.
		/// </summary>
		public static void writeSilentError(string module, System.Exception err)
		{
			try
			{
                StreamWriter sw = new System.IO.StreamWriter(Options.errLogFileName, true);
                sw.WriteLine(System.DateTime.Now + Options.logSeperator + "(" + module + ")" + Options.logSeperator + err.ToString());
                sw.Close();				
			}
			catch
			{
			}
		}

		/// <summary>
		/// Writes debuginformation to the logfile.
		/// </summary>
		public static void writeDebugInfo(string module, string message, bool newline)
		{
			try
			{
				StreamWriter sw = new System.IO.StreamWriter(Options.errLogFileName, true);
                // The optional blank line sets a new group of debug entries apart in the file.
                if (newline) { sw.WriteLine(); }
				sw.WriteLine(System.DateTime.Now + Options.logSeperator + "(DEBUG INFO " + module + ")" + Options.logSeperator + message);
                sw.Close();				
			}
			catch(Exception err)
			{
				// Unlike the two error writers, a failure here is not swallowed; its message is
				// shown in a box without checking Options.errSilentMode.
				System.Windows.Forms.MessageBox.Show(err.Message);
			}
		}
	}
}
