/*
 * Shows the progress of a download that a caller reports step by step: the caller sets
 * ProgressMaximum first, which gives the bar its range or turns it into a marquee when the size is
 * unknown. Increment then adds up the bytes and refreshes the window now and then, and
 * ChangeProgressState fills the bar and enables the install button. The install button only sets
 * Connect.StartInstallation and closes the window; the close button just closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace talveren
{
	/// <summary>
	/// Progress window of the update download (Updater.downloadFile). When the download is
	/// complete, the install button marks the installer to be started when the add-in unloads.
	/// </summary>
	public class frmDownloadProgress : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblInfo1;
		private System.Windows.Forms.Label lblInfo2;
		private System.Windows.Forms.ProgressBar pbDownload;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Button btnStartInstallation;
		private System.Windows.Forms.Button btnClose;
		/// <summary>
		/// Running total of the bytes passed to Increment; shown holds the total at the last status
		/// refresh, so the label is updated only once per 16384 bytes.
		/// </summary>
		private long received = 0;
		private long shown = 0;

		public frmDownloadProgress(string title)
		{
			InitializeComponent();
			localizePage();
			this.Text = title;
		}

		/// <summary>
		/// Size of the download in bytes; -1 when the server sends none.
		/// </summary>
		public int ProgressMaximum
		{
			// The marquee style is the only record of an unknown size, because Maximum keeps its
			// old value while the bar is a marquee.
			get { return pbDownload.Style == ProgressBarStyle.Marquee ? -1 : pbDownload.Maximum; }
			set
			{
				// Zero or a negative value switches to marquee; only ChangeProgressState sets the
				// bar back to Blocks.
				if (value > 0)
					pbDownload.Maximum = value;
				else
					pbDownload.Style = ProgressBarStyle.Marquee;
			}
		}

		public string Info1
		{
			get { return lblInfo1.Text; }
			set { lblInfo1.Text = value; }
		}

		public string Info2
		{
			get { return lblInfo2.Text; }
			set { lblInfo2.Text = value; }
		}

		/// <summary>
		/// Adds the bytes just received; the window is repainted every 16 KB.
		/// </summary>
		public void Increment(int bytes)
		{
			try
			{
				received += bytes;
				if (pbDownload.Style != ProgressBarStyle.Marquee)
					pbDownload.Value = (int)Math.Min(received, pbDownload.Maximum);
				// With chunks of 4096 bytes the status changes at 16384, 32768 and so on, not on
				// every chunk.
				if (received - shown >= 16384)
				{
					shown = received;
					lblStatus.Text = Options.resourceManager.GetString("updateDownloading") + " " + Archiving.FormatFileSize(received);
					// Pumps the pending window messages, so the new bar and label get painted
					// between calls.
					Application.DoEvents();
				}
			}
			catch (Exception ex)
			{
				Log.writeError("[frmDownloadProgress].Increment", ex);
			}
		}

		/// <summary>
		/// The download is complete: the installation can be chosen.
		/// </summary>
		public void ChangeProgressState()
		{
			try
			{
				// Blocks also ends a marquee, so the bar shows full at the end even when the size
				// was never known.
				pbDownload.Style = ProgressBarStyle.Blocks;
				pbDownload.Value = pbDownload.Maximum;
				lblStatus.Text = Options.resourceManager.GetString("updateDownloaded") + " " + Archiving.FormatFileSize(received);
				// Disabled since InitializeComponent, so the installation can only be chosen after
				// the download is complete.
				btnStartInstallation.Enabled = true;
				this.Refresh();
			}
			catch (Exception ex)
			{
				Log.writeError("[frmDownloadProgress].ChangeProgressState", ex);
			}
		}

		private void InitializeComponent()
		{
			this.lblInfo1 = new System.Windows.Forms.Label();
			this.lblInfo2 = new System.Windows.Forms.Label();
			this.pbDownload = new System.Windows.Forms.ProgressBar();
			this.lblStatus = new System.Windows.Forms.Label();
			this.btnStartInstallation = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblInfo1
			// 
			this.lblInfo1.Location = new System.Drawing.Point(8, 8);
			this.lblInfo1.Name = "lblInfo1";
			this.lblInfo1.Size = new System.Drawing.Size(376, 20);
			// 
			// lblInfo2
			// 
			this.lblInfo2.Location = new System.Drawing.Point(8, 30);
			this.lblInfo2.Name = "lblInfo2";
			this.lblInfo2.Size = new System.Drawing.Size(376, 34);
			// 
			// pbDownload
			// 
			this.pbDownload.Location = new System.Drawing.Point(8, 68);
			this.pbDownload.Name = "pbDownload";
			this.pbDownload.Size = new System.Drawing.Size(376, 18);
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(8, 90);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(376, 20);
			// 
			// btnStartInstallation
			// 
			this.btnStartInstallation.Enabled = false;
			this.btnStartInstallation.Location = new System.Drawing.Point(148, 116);
			this.btnStartInstallation.Name = "btnStartInstallation";
			this.btnStartInstallation.Size = new System.Drawing.Size(155, 23);
			this.btnStartInstallation.TabIndex = 0;
			this.btnStartInstallation.Text = "Installation starten";
			this.btnStartInstallation.Click += new System.EventHandler(this.btnStartInstallation_Click);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(309, 116);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Schließen";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// frmDownloadProgress
			// 
			this.ClientSize = new System.Drawing.Size(392, 148);
			this.Controls.Add(this.lblInfo1);
			this.Controls.Add(this.lblInfo2);
			this.Controls.Add(this.pbDownload);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.btnStartInstallation);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDownloadProgress";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.ResumeLayout(false);
		}

		private void localizePage()
		{
			try
			{
				// The status without a size, until Increment or ChangeProgressState adds one.
				lblStatus.Text = Options.resourceManager.GetString("updateDownloading");
				btnStartInstallation.Text = Options.resourceManager.GetString("btnStartInstallation");
				btnClose.Text = Options.resourceManager.GetString("btnClose");
			}
			catch (Exception ex)
			{
				Log.writeError("[frmDownloadProgress].localizePage", ex);
			}
		}

		private void btnStartInstallation_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Connect.OnDisconnection starts Options.updateFileName when the add-in unloads.
				Connect.StartInstallation = true;
				this.Close();
			}
			catch (Exception ex)
			{
				Log.writeError("[frmDownloadProgress].btnStartInstallation_Click", ex);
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
				Log.writeError("[frmDownloadProgress].btnClose_Click", ex);
			}
		}
	}
}
