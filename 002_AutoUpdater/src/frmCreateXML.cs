/*
 * Collects three paths from the user (index file name, source folder and updater source folder),
 * stores them on a shared Updater, and runs its CreateUpdateInfo on a background thread. The
 * updater reports back through StatusChanged and ProgressChanged, whose handlers move onto the UI
 * thread with Invoke and then switch the Start button, Cancel button and progress bar to match the
 * reported state. Whether btnAction is enabled doubles as the "job running" flag that the Cancel
 * button reads. The constructor localizes the form before it wires events, so the culture and
 * control texts are set before any work can start.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Globalization;
using System.Threading;
using System.Resources;

namespace AutoUpdater
{
	/// <summary>
	/// Summary description for frmCreateXML.
	/// </summary>
	public class frmCreateXML : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Label lblXmlFileName;
		private System.Windows.Forms.Label lblSourcePath;
		private System.Windows.Forms.Label lblUpdaterSourcePath;
		private System.Windows.Forms.TextBox txtXmlFileName;
		private System.Windows.Forms.TextBox txtSourcePath;
		private System.Windows.Forms.TextBox txtUpdaterSourcePath;
		/// <summary>
		/// The one Updater whose properties the Start click fills in and whose events drive the
		/// form's controls; its LanguageCode is copied once, in the constructor.
		/// </summary>
		private Updater autoUpdater = new Updater();
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ProgressBar progressBar;
		/// <summary>
		/// Replaced by each Start click and never joined, so the form keeps no handle to earlier
		/// runs.
		/// </summary>
		private System.Threading.Thread	UpdateCaller;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnAction;
		private System.Windows.Forms.Button btnSelectIndexFileName;
		private System.Windows.Forms.Button btnSelectSourcePath;
		private System.Windows.Forms.Button btnSelectUpdaterSourcePath;
		private System.Windows.Forms.PictureBox picLogo;
		/// <summary>
		/// Static: when empty, localizePage fills it from the current culture, and the value then
		/// persists for later instances of this form in the same process.
		/// </summary>
		private static string languageCode = "";
		private static ResourceManager LocRM;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Order matters: InitializeComponent must create the controls before localizePage writes
		/// their texts, and localizePage fills languageCode before it is handed to the updater at
		/// the end.
		/// </summary>
		public frmCreateXML()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Localize page regarding culture of code page or passed language code
			//
			localizePage();
			
			//
			// register events
			//
			autoUpdater.StatusChanged += new ChangedEventHandler( statusChanged );
			// These handlers are invoked by the updater from its background thread and pass their
			// control changes on to the UI thread.
			autoUpdater.ProgressChanged += new ProgressEventHandler( progressChanged );

			//
			// set language code
			//
			autoUpdater.LanguageCode = languageCode;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// True when called through Dispose(), so the designer components may be released; a
			// finalizer call skips them.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AutoUpdater.frmCreateXML));
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnSelectUpdaterSourcePath = new System.Windows.Forms.Button();
			this.btnSelectSourcePath = new System.Windows.Forms.Button();
			this.lblUpdaterSourcePath = new System.Windows.Forms.Label();
			this.lblSourcePath = new System.Windows.Forms.Label();
			this.txtUpdaterSourcePath = new System.Windows.Forms.TextBox();
			this.txtSourcePath = new System.Windows.Forms.TextBox();
			this.txtXmlFileName = new System.Windows.Forms.TextBox();
			this.lblXmlFileName = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.lblStatus = new System.Windows.Forms.Label();
			this.btnSelectIndexFileName = new System.Windows.Forms.Button();
			this.btnAction = new System.Windows.Forms.Button();
			this.picLogo = new System.Windows.Forms.PictureBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Location = new System.Drawing.Point(380, 331);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(74, 20);
			this.btnCancel.TabIndex = 59;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Visible = false;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.picLogo);
			this.groupBox1.Controls.Add(this.btnSelectUpdaterSourcePath);
			this.groupBox1.Controls.Add(this.btnSelectSourcePath);
			this.groupBox1.Controls.Add(this.lblUpdaterSourcePath);
			this.groupBox1.Controls.Add(this.lblSourcePath);
			this.groupBox1.Controls.Add(this.txtUpdaterSourcePath);
			this.groupBox1.Controls.Add(this.txtSourcePath);
			this.groupBox1.Controls.Add(this.txtXmlFileName);
			this.groupBox1.Controls.Add(this.lblXmlFileName);
			this.groupBox1.Controls.Add(this.lblTitle);
			this.groupBox1.Controls.Add(this.progressBar);
			this.groupBox1.Controls.Add(this.lblStatus);
			this.groupBox1.Controls.Add(this.btnSelectIndexFileName);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox1.ForeColor = System.Drawing.SystemColors.Highlight;
			this.groupBox1.Location = new System.Drawing.Point(12, 7);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(524, 316);
			this.groupBox1.TabIndex = 58;
			this.groupBox1.TabStop = false;
			// 
			// btnSelectUpdaterSourcePath
			// 
			this.btnSelectUpdaterSourcePath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSelectUpdaterSourcePath.Location = new System.Drawing.Point(480, 192);
			this.btnSelectUpdaterSourcePath.Name = "btnSelectUpdaterSourcePath";
			this.btnSelectUpdaterSourcePath.Size = new System.Drawing.Size(20, 20);
			this.btnSelectUpdaterSourcePath.TabIndex = 68;
			this.btnSelectUpdaterSourcePath.Text = "...";
			this.btnSelectUpdaterSourcePath.Click += new System.EventHandler(this.btnSelectUpdaterSourcePath_Click);
			// 
			// btnSelectSourcePath
			// 
			this.btnSelectSourcePath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSelectSourcePath.Location = new System.Drawing.Point(480, 152);
			this.btnSelectSourcePath.Name = "btnSelectSourcePath";
			this.btnSelectSourcePath.Size = new System.Drawing.Size(20, 20);
			this.btnSelectSourcePath.TabIndex = 67;
			this.btnSelectSourcePath.Text = "...";
			this.btnSelectSourcePath.Click += new System.EventHandler(this.btnSelectSourcePath_Click);
			// 
			// lblUpdaterSourcePath
			// 
			this.lblUpdaterSourcePath.Location = new System.Drawing.Point(24, 176);
			this.lblUpdaterSourcePath.Name = "lblUpdaterSourcePath";
			this.lblUpdaterSourcePath.Size = new System.Drawing.Size(480, 16);
			this.lblUpdaterSourcePath.TabIndex = 66;
			this.lblUpdaterSourcePath.Text = "Updater Source path";
			// 
			// lblSourcePath
			// 
			this.lblSourcePath.Location = new System.Drawing.Point(24, 136);
			this.lblSourcePath.Name = "lblSourcePath";
			this.lblSourcePath.Size = new System.Drawing.Size(480, 16);
			this.lblSourcePath.TabIndex = 65;
			this.lblSourcePath.Text = "Source path";
			// 
			// txtUpdaterSourcePath
			// 
			this.txtUpdaterSourcePath.Location = new System.Drawing.Point(24, 192);
			this.txtUpdaterSourcePath.Name = "txtUpdaterSourcePath";
			this.txtUpdaterSourcePath.Size = new System.Drawing.Size(448, 20);
			this.txtUpdaterSourcePath.TabIndex = 64;
			this.txtUpdaterSourcePath.Text = "";
			// 
			// txtSourcePath
			// 
			this.txtSourcePath.Location = new System.Drawing.Point(24, 152);
			this.txtSourcePath.Name = "txtSourcePath";
			this.txtSourcePath.Size = new System.Drawing.Size(448, 20);
			this.txtSourcePath.TabIndex = 63;
			this.txtSourcePath.Text = "";
			// 
			// txtXmlFileName
			// 
			this.txtXmlFileName.Location = new System.Drawing.Point(24, 112);
			this.txtXmlFileName.Name = "txtXmlFileName";
			this.txtXmlFileName.Size = new System.Drawing.Size(448, 20);
			this.txtXmlFileName.TabIndex = 62;
			this.txtXmlFileName.Text = "";
			// 
			// lblXmlFileName
			// 
			this.lblXmlFileName.Location = new System.Drawing.Point(24, 96);
			this.lblXmlFileName.Name = "lblXmlFileName";
			this.lblXmlFileName.Size = new System.Drawing.Size(480, 16);
			this.lblXmlFileName.TabIndex = 57;
			this.lblXmlFileName.Text = "Index file name";
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lblTitle.Location = new System.Drawing.Point(88, 34);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(408, 22);
			this.lblTitle.TabIndex = 56;
			this.lblTitle.Text = "Create index file";
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(24, 265);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(480, 23);
			this.progressBar.TabIndex = 59;
			this.progressBar.Visible = false;
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(22, 245);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(480, 16);
			this.lblStatus.TabIndex = 58;
			// 
			// btnSelectIndexFileName
			// 
			this.btnSelectIndexFileName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSelectIndexFileName.Location = new System.Drawing.Point(480, 112);
			this.btnSelectIndexFileName.Name = "btnSelectIndexFileName";
			this.btnSelectIndexFileName.Size = new System.Drawing.Size(20, 20);
			this.btnSelectIndexFileName.TabIndex = 60;
			this.btnSelectIndexFileName.Text = "...";
			this.btnSelectIndexFileName.Click += new System.EventHandler(this.btnSelectIndexFileName_Click);
			// 
			// btnAction
			// 
			this.btnAction.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAction.Location = new System.Drawing.Point(460, 331);
			this.btnAction.Name = "btnAction";
			this.btnAction.Size = new System.Drawing.Size(74, 20);
			this.btnAction.TabIndex = 57;
			this.btnAction.Text = "Start";
			this.btnAction.Click += new System.EventHandler(this.btnAction_Click);
			// 
			// picLogo
			// 
			this.picLogo.ForeColor = System.Drawing.SystemColors.Highlight;
			this.picLogo.Image = ((System.Drawing.Image)(resources.GetObject("picLogo.Image")));
			this.picLogo.Location = new System.Drawing.Point(32, 32);
			this.picLogo.Name = "picLogo";
			this.picLogo.Size = new System.Drawing.Size(48, 40);
			this.picLogo.TabIndex = 69;
			this.picLogo.TabStop = false;
			// 
			// frmCreateXML
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(548, 358);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnAction);
			this.Name = "frmCreateXML";
			this.Text = "AutoUpdater";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnSelectIndexFileName_Click(object sender, System.EventArgs e)
		{
			try
			{
				// let the user choose where to save the index file
				SaveFileDialog saveFileDialog1 = new SaveFileDialog();
				// Only a proposed name; the user may choose any path and it is taken as is.
				saveFileDialog1.FileName = "Update.xml";

				// Puts the process's current directory back after the dialog closes, so relative
				// paths used elsewhere do not shift.
				saveFileDialog1.RestoreDirectory = true ;

				if( saveFileDialog1.ShowDialog() == DialogResult.OK )
				{
					txtXmlFileName.Text = saveFileDialog1.FileName;
				}
			}
			catch ( Exception Ex)
			{
			}
		}

		private void btnSelectSourcePath_Click(object sender, System.EventArgs e)
		{
			try
			{
				FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();
				// Starting at the Desktop lets browsing reach the whole shell namespace.
				folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.Desktop;
  
				if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
				{
					txtSourcePath.Text = folderBrowserDialog1.SelectedPath;
				}
			}
			catch ( Exception Ex)
			{
			}		
		}

		private void btnSelectUpdaterSourcePath_Click(object sender, System.EventArgs e)
		{
			try
			{
				FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();
				folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.Desktop;
  
				if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
				{
					txtUpdaterSourcePath.Text = folderBrowserDialog1.SelectedPath;
				}
			}
			catch ( Exception Ex)
			{
			}		
		}

		/// <summary>
		/// Checks the fields in order and stops at the first empty one with a single message; only
		/// when all three are filled are they copied to the updater and the worker started. Text
		/// made only of spaces passes these checks.
		/// </summary>
		private void btnAction_Click(object sender, System.EventArgs e)
		{
			try
			{
				// check index file name
				if ( txtXmlFileName.Text == string.Empty )
				{
					MessageBox.Show("Please enter a index file name!" );
				}
				else
				{
					// check source path
					if ( txtSourcePath.Text == string.Empty )
					{
						MessageBox.Show("Please enter the source path!" );
					}
					else
					{
						// check updater source path
						if ( txtUpdaterSourcePath.Text == string.Empty )
						{
							MessageBox.Show("Please enter the updater source path!" );
						}
						else
						{
							// save XMLPath for serialization
							autoUpdater.XmlURL = txtXmlFileName.Text;

							// save SourcePath for serialization
							autoUpdater.SourcePath = txtSourcePath.Text;

							// save updater SourcePath for serialization
							autoUpdater.DownloadURL = txtUpdaterSourcePath.Text;

							// create the index file in a background thread
							UpdateCaller = new System.Threading.Thread(new ThreadStart(autoUpdater.CreateUpdateInfo));
							// Returns at once; the buttons and progress bar change only when the
							// updater raises StatusChanged with Start.
							UpdateCaller.Start();									
						}
					}
				}
			}	
			catch
			{
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				// statusChanged disables Start on the Start state and enables it on Idle, Finish
				// and Abort, so a disabled button means a job is running and Cancel must stop it
				// rather than exit.
				if ( btnAction.Enabled == true)
				{
					// close Application
					Application.Exit();
				}
				else
				{
					// stop/cancel process
					autoUpdater.Cancel ();
				}		
			}	
			catch
			{
			}		
		}

		#region Localization
		private void localizePage ()
		{
			try
			{
				// set default culture if we don't have another one passed
				if ( languageCode == string.Empty )
				{
					// For example, an English culture yields "en", which CreateSpecificCulture
					// below turns into a specific culture such as en-US.
					languageCode = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
				}

				// set new culture
				Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(languageCode);

				// get ressource manager
				LocRM = new System.Resources.ResourceManager( "AutoUpdater.Localization", this.GetType().Assembly);
                
				// set language within the controls
				btnAction.Text				= LocRM.GetString( "btnStart");
				// An exception from any lookup, such as a missing resource set, lands in the empty
				// catch and skips the remaining assignments, leaving those controls with their
				// designer texts.
				btnCancel.Text				= LocRM.GetString( "btnCancel" );
				lblTitle.Text				= LocRM.GetString( "lblTitle_Index" );
				lblXmlFileName.Text			= LocRM.GetString( "lblXmlFileName" );
				lblSourcePath.Text			= LocRM.GetString( "lblSourcePath" );
				lblUpdaterSourcePath.Text	= LocRM.GetString( "lblUpdaterSourcePath" );
			}
			catch
			{
			}		
		}
		
		#endregion Localization

		#region StatusChanged

		void statusChanged( object sender, AutoUpdater.StatusChangedEventArgs e )
		{
			try
			{
				// Events arrive on the updater's thread; Invoke runs this handler again
				// synchronously on the UI thread with the same arguments, and the return keeps
				// this call from touching controls off that thread.
				if ( this.InvokeRequired )
				{
					this.Invoke( new ChangedEventHandler( statusChanged ), new object[] { sender, e } );
					return;
				}

				//
				// set actual action
				//
				if ( e.Group != string.Empty )
				{
					// An empty Group keeps the previous status text on screen.
					lblStatus.Text = e.Group;
				}

				//
				// decide if we are running or have finished and set GUI status
				//
				if ( e.State == Updater.Status.Idle )
				{
					// reset controls
					btnCancel.Visible = false;
					progressBar.Visible = false;
					btnAction.Enabled = true;
				}
				else if ( e.State == Updater.Status.Start )
				{
					// set controls for running process
					btnCancel.Visible = true;
					progressBar.Visible = true;
					btnAction.Enabled = false;
				}
				else if ( e.State == Updater.Status.Finish )
				{
					// reset controls
					btnCancel.Visible = false;
					progressBar.Visible = false;
					btnAction.Enabled = true;
				}
				else if ( e.State == Updater.Status.Abort )
				{
					// reset controls
					btnCancel.Visible = false;
					// Abort also hides the status label, which Idle and Finish leave visible.
					lblStatus.Visible = false;
					progressBar.Visible = false;
					btnAction.Enabled = true;
				}

				// refresh UI
				this.Refresh();
			}	
			catch
			{
			}
		}

		#endregion

		#region ProgressChanged ( updating ProgressBar )

		void progressChanged( object sender, AutoUpdater.ProgressChangedEventArgs e )
		{
			// Same marshalling as statusChanged, but without a try/catch, so exceptions here reach
			// the caller.
			if ( this.InvokeRequired )
			{
				this.Invoke( new ProgressEventHandler( progressChanged ), new object[] { sender, e } );
				return;
			}

			// Maximum is set before Value because ProgressBar throws when Value exceeds Maximum;
			// with the old default of 100, an event with Maximum 250 and CurrentValue 180 works
			// only in this order.
			progressBar.Maximum = e.Maximum;
			progressBar.Value = e.CurrentValue;
            this.Refresh();
		}

		#endregion

	}
}
