/*
 * Reads all rows of the table email from a log database file into one DataTable, then filters them
 * in memory. showRows rebuilds the list from that table whenever a search is started, using
 * rowMatches with the field chosen in ddSearchIn, the search text and the optional date bounds.
 * Each list entry keeps its DataRow in Tag, and the selection and double-click handlers read the
 * body text and the archive file path from that row. Opening another file replaces dataBase and
 * loads that file's table.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace talveren
{
	/// <summary>
	/// Log viewer (menu "Log file"): lists the archived mails of the log database, the rows of
	/// the table email that Log.writeMessageInfo writes, found by a text in one field and by the
	/// mail date; the logged message text of the selected row below; double-click opens the file.
	/// </summary>
	public class frmLog : System.Windows.Forms.Form
	{
		// Columns of the list, with the Localization keys of their headers.
		private static readonly string[] listColumns = { "date", "subject", "from", "to", "cc", "bcc", "attachments", "category", "custom1", "custom2", "archivPath", "archivFileName", "archived" };
		/// <summary>
		/// Paired by position with listColumns: showRows fills the sub-items in listColumns order
		/// under the columns created from these keys, so both arrays must keep the same length and
		/// order.
		/// </summary>
		private static readonly string[] listHeaders = { "mailDate", "mailSubject", "mailFrom", "mailTo", "mailCc", "mailBcc", "mailAttachments", "ddSearchIn7", "chCustom1", "chCustom2", "mailArchivPath", "mailArchivFileName", "mailArchived" };
		// Fields of the drop-down "search in" (ddSearchIn1..11).
		private static readonly string[] searchColumns = { "subject", "from", "to", "cc", "bcc", "attachments", "category", "custom1", "custom2", "archivPath", "archivFileName" };

		/// <summary>
		/// Read when the form is constructed, which Connect.OnStartupComplete does after
		/// Options.Load.
		/// </summary>
		private string dataBase = Options.appLogFileName;
		/// <summary>
		/// Null when the file is missing or the query returns no table; showRows then shows an
		/// empty list.
		/// </summary>
		private DataTable table;
		/// <summary>
		/// Localized word put after the count in lblItemsFound.
		/// </summary>
		private string itemsFound = "";

		private System.Windows.Forms.MenuStrip msMain;
		private System.Windows.Forms.ToolStripMenuItem miFile;
		private System.Windows.Forms.ToolStripMenuItem miOpenFile;
		private System.Windows.Forms.ToolStripMenuItem miExit;
		private System.Windows.Forms.Panel panSearch;
		private System.Windows.Forms.Label lblSearchIn;
		private System.Windows.Forms.ComboBox ddSearchIn;
		private System.Windows.Forms.TextBox txtSearch;
		private System.Windows.Forms.Label lblDateFrom;
		private System.Windows.Forms.DateTimePicker dtpDateFrom;
		private System.Windows.Forms.Label lblDateTo;
		private System.Windows.Forms.DateTimePicker dtpDateTo;
		private System.Windows.Forms.Button btnSearch;
		private System.Windows.Forms.ListView lvLog;
		private System.Windows.Forms.TextBox txtBody;
		private System.Windows.Forms.Panel panBottom;
		private System.Windows.Forms.Label lblItemsFound;
		private System.Windows.Forms.Button btnClose;

		public frmLog()
		{
			// localizePage must run before loadLog: showRows needs the list columns and the
			// selected ddSearchIn entry that it creates.
			InitializeComponent();
			localizePage();
			loadLog();
		}

		private void InitializeComponent()
		{
			this.msMain = new System.Windows.Forms.MenuStrip();
			this.miFile = new System.Windows.Forms.ToolStripMenuItem();
			this.miOpenFile = new System.Windows.Forms.ToolStripMenuItem();
			this.miExit = new System.Windows.Forms.ToolStripMenuItem();
			this.panSearch = new System.Windows.Forms.Panel();
			this.lblSearchIn = new System.Windows.Forms.Label();
			this.ddSearchIn = new System.Windows.Forms.ComboBox();
			this.txtSearch = new System.Windows.Forms.TextBox();
			this.lblDateFrom = new System.Windows.Forms.Label();
			this.dtpDateFrom = new System.Windows.Forms.DateTimePicker();
			this.lblDateTo = new System.Windows.Forms.Label();
			this.dtpDateTo = new System.Windows.Forms.DateTimePicker();
			this.btnSearch = new System.Windows.Forms.Button();
			this.lvLog = new System.Windows.Forms.ListView();
			this.txtBody = new System.Windows.Forms.TextBox();
			this.panBottom = new System.Windows.Forms.Panel();
			this.lblItemsFound = new System.Windows.Forms.Label();
			this.btnClose = new System.Windows.Forms.Button();
			this.msMain.SuspendLayout();
			this.panSearch.SuspendLayout();
			this.panBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// msMain
			// 
			this.msMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.miFile });
			this.msMain.Name = "msMain";
			// 
			// miFile
			// 
			this.miFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.miOpenFile, this.miExit });
			this.miFile.Name = "miFile";
			this.miFile.Text = "Datei";
			// 
			// miOpenFile
			// 
			this.miOpenFile.Name = "miOpenFile";
			this.miOpenFile.Text = "Öffnen...";
			this.miOpenFile.Click += new System.EventHandler(this.miOpenFile_Click);
			// 
			// miExit
			// 
			this.miExit.Name = "miExit";
			this.miExit.Text = "Beenden";
			this.miExit.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// panSearch
			// 
			this.panSearch.Controls.Add(this.lblSearchIn);
			this.panSearch.Controls.Add(this.ddSearchIn);
			this.panSearch.Controls.Add(this.txtSearch);
			this.panSearch.Controls.Add(this.lblDateFrom);
			this.panSearch.Controls.Add(this.dtpDateFrom);
			this.panSearch.Controls.Add(this.lblDateTo);
			this.panSearch.Controls.Add(this.dtpDateTo);
			this.panSearch.Controls.Add(this.btnSearch);
			this.panSearch.Dock = System.Windows.Forms.DockStyle.Top;
			this.panSearch.Name = "panSearch";
			this.panSearch.Size = new System.Drawing.Size(792, 60);
			// 
			// lblSearchIn
			// 
			this.lblSearchIn.Location = new System.Drawing.Point(8, 6);
			this.lblSearchIn.Name = "lblSearchIn";
			this.lblSearchIn.Size = new System.Drawing.Size(150, 20);
			this.lblSearchIn.Text = "Suchen in:";
			this.lblSearchIn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ddSearchIn
			// 
			this.ddSearchIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ddSearchIn.Location = new System.Drawing.Point(8, 30);
			this.ddSearchIn.Name = "ddSearchIn";
			this.ddSearchIn.Size = new System.Drawing.Size(150, 21);
			this.ddSearchIn.TabIndex = 0;
			// 
			// txtSearch
			// 
			this.txtSearch.Location = new System.Drawing.Point(166, 30);
			this.txtSearch.Name = "txtSearch";
			this.txtSearch.Size = new System.Drawing.Size(220, 20);
			this.txtSearch.TabIndex = 1;
			this.txtSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSearch_KeyPress);
			// 
			// lblDateFrom
			// 
			this.lblDateFrom.Location = new System.Drawing.Point(394, 6);
			this.lblDateFrom.Name = "lblDateFrom";
			this.lblDateFrom.Size = new System.Drawing.Size(130, 20);
			this.lblDateFrom.Text = "von";
			this.lblDateFrom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dtpDateFrom
			// 
			this.dtpDateFrom.Checked = false;
			this.dtpDateFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpDateFrom.Location = new System.Drawing.Point(394, 30);
			this.dtpDateFrom.Name = "dtpDateFrom";
			this.dtpDateFrom.ShowCheckBox = true;
			this.dtpDateFrom.Size = new System.Drawing.Size(130, 20);
			this.dtpDateFrom.TabIndex = 2;
			// 
			// lblDateTo
			// 
			this.lblDateTo.Location = new System.Drawing.Point(532, 6);
			this.lblDateTo.Name = "lblDateTo";
			this.lblDateTo.Size = new System.Drawing.Size(130, 20);
			this.lblDateTo.Text = "bis";
			this.lblDateTo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dtpDateTo
			// 
			this.dtpDateTo.Checked = false;
			this.dtpDateTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpDateTo.Location = new System.Drawing.Point(532, 30);
			this.dtpDateTo.Name = "dtpDateTo";
			this.dtpDateTo.ShowCheckBox = true;
			this.dtpDateTo.Size = new System.Drawing.Size(130, 20);
			this.dtpDateTo.TabIndex = 3;
			// 
			// btnSearch
			// 
			this.btnSearch.Location = new System.Drawing.Point(670, 28);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(90, 23);
			this.btnSearch.TabIndex = 4;
			this.btnSearch.Text = "Suchen";
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// lvLog
			// 
			this.lvLog.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvLog.FullRowSelect = true;
			this.lvLog.HideSelection = false;
			this.lvLog.MultiSelect = false;
			this.lvLog.Name = "lvLog";
			this.lvLog.TabIndex = 5;
			this.lvLog.View = System.Windows.Forms.View.Details;
			this.lvLog.SelectedIndexChanged += new System.EventHandler(this.lvLog_SelectedIndexChanged);
			this.lvLog.DoubleClick += new System.EventHandler(this.lvLog_DoubleClick);
			// 
			// txtBody
			// 
			this.txtBody.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.txtBody.Multiline = true;
			this.txtBody.Name = "txtBody";
			this.txtBody.ReadOnly = true;
			this.txtBody.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtBody.Size = new System.Drawing.Size(792, 110);
			this.txtBody.TabIndex = 6;
			// 
			// panBottom
			// 
			this.panBottom.Controls.Add(this.lblItemsFound);
			this.panBottom.Controls.Add(this.btnClose);
			this.panBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panBottom.Name = "panBottom";
			this.panBottom.Size = new System.Drawing.Size(792, 36);
			// 
			// lblItemsFound
			// 
			this.lblItemsFound.Location = new System.Drawing.Point(8, 8);
			this.lblItemsFound.Name = "lblItemsFound";
			this.lblItemsFound.Size = new System.Drawing.Size(400, 20);
			this.lblItemsFound.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.Location = new System.Drawing.Point(709, 7);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 7;
			this.btnClose.Text = "Schließen";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// frmLog
			// 
			this.AcceptButton = this.btnSearch;
			this.ClientSize = new System.Drawing.Size(792, 520);
			this.Controls.Add(this.lvLog);
			this.Controls.Add(this.txtBody);
			this.Controls.Add(this.panBottom);
			this.Controls.Add(this.panSearch);
			this.Controls.Add(this.msMain);
			this.MainMenuStrip = this.msMain;
			this.Name = "frmLog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "talveren";
			this.msMain.ResumeLayout(false);
			this.panSearch.ResumeLayout(false);
			this.panSearch.PerformLayout();
			this.panBottom.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void localizePage()
		{
			try
			{
				this.Text = Options.resourceManager.GetString("frmMain") + " - " + dataBase;
				miFile.Text = Options.resourceManager.GetString("miFile");
				miOpenFile.Text = Options.resourceManager.GetString("miOpenFile");
				miExit.Text = Options.resourceManager.GetString("miExit");
				lblSearchIn.Text = Options.resourceManager.GetString("lblSearchIn");
				lblDateFrom.Text = Options.resourceManager.GetString("dateFrom");
				lblDateTo.Text = Options.resourceManager.GetString("dateTo");
				btnSearch.Text = Options.resourceManager.GetString("btnSearch");
				btnClose.Text = Options.resourceManager.GetString("btnClose");
				itemsFound = Options.resourceManager.GetString("itemsFound");
				ddSearchIn.Items.Clear();
				// The resource keys ddSearchIn1..ddSearchIn11 are looked up by position, so entry
				// n must name searchColumns[n-1]; the appended "" turns a missing resource into an
				// empty entry instead of a null item.
				for (int i = 1; i <= searchColumns.Length; i++)
					ddSearchIn.Items.Add(Options.resourceManager.GetString("ddSearchIn" + i.ToString()) + "");
				// Starts with a field selected, so rowMatches has a field to search in from the
				// first load on.
				ddSearchIn.SelectedIndex = 0;
				lvLog.Columns.Clear();
				foreach (string header in listHeaders)
					lvLog.Columns.Add(Options.resourceManager.GetString(header), 100, HorizontalAlignment.Left);
			}
			catch (Exception ex)
			{
				Log.writeError("[frmLog].localizePage", ex);
			}
		}

		/// <summary>
		/// Reads the table email of the log database; a missing file gives an empty list.
		/// </summary>
		private void loadLog()
		{
			try
			{
				table = null;
				if (File.Exists(dataBase))
				{
					// Sql works on the one database of Sql.dataBase; it is set back at once.
					string oldDataBase = Sql.dataBase;
					Sql.dataBase = dataBase;
					DataSet ds = Sql.Query("SELECT * FROM email");
					Sql.dataBase = oldDataBase;
					if (ds.Tables.Count > 0)
						table = ds.Tables[0];
				}
				showRows();
			}
			catch (Exception ex)
			{
				Log.writeError("[frmLog].loadLog", ex);
			}
		}

		private string getValue(DataRow row, string column)
		{
			// A column the database lacks gives "", so log files without some of these columns
			// still load; DBNull also converts to "".
			return row.Table.Columns.Contains(column) ? Convert.ToString(row[column]) : "";
		}

		/// <summary>
		/// True when the row holds the search text in the chosen field and its mail
		/// date lies within the dates checked.
		/// </summary>
		private bool rowMatches(DataRow row, string text)
		{
			// An empty text matches every row. Otherwise the text is searched case-insensitively
			// as a substring, and Math.Max maps a missing selection (-1) to the first field.
			if (text != string.Empty && getValue(row, searchColumns[Math.Max(ddSearchIn.SelectedIndex, 0)]).IndexOf(text, StringComparison.CurrentCultureIgnoreCase) == -1)
				return false;
			if (dtpDateFrom.Checked || dtpDateTo.Checked)
			{
				DateTime date;
				// The date is stored as text and parsed with the current culture; a row whose date
				// can't be parsed is dropped only when a date bound is checked.
				if (!DateTime.TryParse(getValue(row, "date"), out date))
					return false;
				// Whole days are compared, so both bounds are inclusive: from 3 May to 3 May keeps
				// mails of any hour on 3 May.
				if ((dtpDateFrom.Checked && date.Date < dtpDateFrom.Value.Date) || (dtpDateTo.Checked && date.Date > dtpDateTo.Value.Date))
					return false;
			}
			return true;
		}

		private void showRows()
		{
			try
			{
				// Trimmed, so a search of blanks alone lists all rows.
				string text = txtSearch.Text.Trim();
				txtBody.Text = "";
				// Redrawing is held off while the list is refilled, then resumed by EndUpdate.
				lvLog.BeginUpdate();
				lvLog.Items.Clear();
				if (table != null)
				{
					foreach (DataRow row in table.Rows)
					{
						if (!rowMatches(row, text))
							continue;
						ListViewItem item = new ListViewItem(getValue(row, listColumns[0]));
						for (int i = 1; i < listColumns.Length; i++)
							item.SubItems.Add(getValue(row, listColumns[i]));
						// The row is kept for the selection and double-click handlers.
						item.Tag = row;
						lvLog.Items.Add(item);
					}
				}
				lvLog.EndUpdate();
				// Counts only the rows that passed the filter, not all rows of the table.
				lblItemsFound.Text = lvLog.Items.Count.ToString() + " " + itemsFound;
			}
			catch (Exception ex)
			{
				Log.writeError("[frmLog].showRows", ex);
			}
		}

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			try
			{
				showRows();
			}
			catch (Exception ex)
			{
				Log.writeError("[frmLog].btnSearch_Click", ex);
			}
		}

		private void txtSearch_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			try
			{
				// Carriage return: searches, and Handled keeps the character out of the text box.
				if (e.KeyChar == (char)13)
				{
					showRows();
					e.Handled = true;
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmLog].txtSearch_KeyPress", ex);
			}
		}

		private void lvLog_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// The body is there when the template logged it (Log Body).
				txtBody.Text = (lvLog.SelectedItems.Count > 0) ? getValue((DataRow)lvLog.SelectedItems[0].Tag, "body") : "";
			}
			catch (Exception ex)
			{
				Log.writeError("[frmLog].lvLog_SelectedIndexChanged", ex);
			}
		}

		private void lvLog_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				// Opens the archived file with its program.
				if (lvLog.SelectedItems.Count > 0)
				{
					DataRow row = (DataRow)lvLog.SelectedItems[0].Tag;
					// Path.Combine adds a separator only when archivPath doesn't end with one.
					string fileName = Path.Combine(getValue(row, "archivPath"), getValue(row, "archivFileName"));
					// Only existing files are started; Process.Start on a file name opens it with
					// the program registered for its type.
					if (File.Exists(fileName))
						Process.Start(fileName);
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmLog].lvLog_DoubleClick", ex);
			}
		}

		private void miOpenFile_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Another log database, e.g. the one of a template.
				OpenFileDialog dlg = new OpenFileDialog();
				// Uses the same file filter as the options form.
				dlg.Filter = frmOptions.defaultLogFileFilter;
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					// The search field, text and dates stay as they were and are applied to the
					// newly loaded table.
					dataBase = dlg.FileName;
					this.Text = Options.resourceManager.GetString("frmMain") + " - " + dataBase;
					loadLog();
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmLog].miOpenFile_Click", ex);
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.Close();
			}
			catch (Exception ex)
			{
				Log.writeError("[frmLog].btnClose_Click", ex);
			}
		}
	}
}
