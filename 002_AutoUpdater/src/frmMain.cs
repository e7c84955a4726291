/*
 * Runs a Windows Forms front end for an updater. Main removes a leftover executable, then fills
 * the static updater settings either from the command line (loadParams) or from the registry, and
 * opens the XML-creation form or this progress form depending on startMode. frmMain subscribes to
 * the Updater's status and progress events and localizes its texts. It runs Updater.Automatic on a
 * worker thread, either right away in AutoStart mode or when Start is pressed. The event handlers
 * hop back to the UI thread and switch which controls are visible according to the reported update
 * state.
 */
using System;
using System.Drawing;
using System.Text;
using System.Threading;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Globalization;
using Microsoft.Win32;

namespace AutoUpdater
{
	public class frmMain : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The handlers are attached before the worker can start. The form is shown, and so has a
		/// window handle, before Automatic runs, because the handlers marshal onto it through
		/// Invoke.
		/// </summary>
		public frmMain()
		{
			autoUpdater.LanguageCode = languageCode;
			autoUpdater.StatusChanged += new ChangedEventHandler(statusChanged);
			autoUpdater.ProgressChanged += new ProgressEventHandler(progressChanged);
			
			InitializeComponent();
			
			localizePage();
			
			this.Show();
			// Only the /au, /i, /u, /ur and /urd switches set AutoStart; otherwise the user must
			// press the action button.
			if(startMode == (int)StartMode.AutoStart) {
				UpdateCaller = new Thread(new ThreadStart(autoUpdater.Automatic));
				UpdateCaller.Start();
			}
		}

		#region Local variables

		/// <summary>
		/// Worker thread running Updater.Automatic; started either here or from btnAction_Click.
		/// </summary>
		private Thread UpdateCaller;
		private static ResourceManager LocRM;

		/// <summary>
		/// Static so that loadParams, called from Main before any form exists, can preset its
		/// updateState.
		/// </summary>
		private static Updater autoUpdater = new Updater();
		private static string languageCode = "en";

		/// <summary>
		/// Stays Normal unless loadParams sees a recognised switch; Main reads it to choose the
		/// form.
		/// </summary>
		private static int startMode = (int)StartMode.Normal;						
		
		public enum StartMode {
			Normal			= 0,
			AutoStart		= 1,
			CreateXML		= 2
		}
		#endregion
		
		private System.Windows.Forms.Label lblTitle;
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private System.Windows.Forms.Label lblHistory;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.ListBox lbHistory;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnAction;
		private System.Windows.Forms.PictureBox picLogo;
		private void InitializeComponent()
		{
			ResourceManager rm = new System.Resources.ResourceManager(typeof(frmMain));

			this.btnCancel			= new System.Windows.Forms.Button();
			this.groupBox1			= new System.Windows.Forms.GroupBox();
			this.picLogo			= new System.Windows.Forms.PictureBox();
			this.groupBox2			= new System.Windows.Forms.GroupBox();
			this.lbHistory			= new System.Windows.Forms.ListBox();
			this.lblHistory			= new System.Windows.Forms.Label();
			this.lblTitle			= new System.Windows.Forms.Label();
			this.progressBar		= new System.Windows.Forms.ProgressBar();
			this.lblStatus			= new System.Windows.Forms.Label();
			this.btnAction			= new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			//
			// btnCancel
			//
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(380, 331);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(74, 20);
			this.btnCancel.TabIndex = 59;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			//
			// groupBox1
			//
			this.groupBox1.Controls.Add(this.picLogo);
			this.groupBox1.Controls.Add(this.groupBox2);
			this.groupBox1.Controls.Add(this.lblTitle);
			this.groupBox1.Controls.Add(this.progressBar);
			this.groupBox1.Controls.Add(this.lblStatus);
			this.groupBox1.Controls.Add(this.lblHistory);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.ForeColor = System.Drawing.SystemColors.Highlight;
			this.groupBox1.Location = new System.Drawing.Point(12, 7);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(524, 316);
			this.groupBox1.TabIndex = 58;
			this.groupBox1.TabStop = false;
			//
			// picLogo
			//
			this.picLogo.ForeColor = System.Drawing.SystemColors.Highlight;
			this.picLogo.Image = ((System.Drawing.Image)(rm.GetObject("picLogo.Image")));
			this.picLogo.Location = new System.Drawing.Point(32, 32);
			this.picLogo.Name = "picLogo";
			this.picLogo.Size = new System.Drawing.Size(48, 40);
			this.picLogo.TabIndex = 61;
			this.picLogo.TabStop = false;
			//
			// groupBox2
			//
			this.groupBox2.Controls.Add(this.lbHistory);
			this.groupBox2.Location = new System.Drawing.Point(24, 112);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(480, 112);
			this.groupBox2.TabIndex = 60;
			this.groupBox2.TabStop = false;
			//
			// lbHistory
			//
			this.lbHistory.BackColor = System.Drawing.Color.White;
			this.lbHistory.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lbHistory.ForeColor = System.Drawing.SystemColors.Highlight;
			this.lbHistory.Location = new System.Drawing.Point(2, 6);
			this.lbHistory.Name = "lbHistory";
			this.lbHistory.Size = new System.Drawing.Size(476, 104);
			this.lbHistory.TabIndex = 57;
			//
			// lblHistory
			//
			this.lblHistory.Location = new System.Drawing.Point(22, 96);
			this.lblHistory.Name = "lblHistory";
			this.lblHistory.Size = new System.Drawing.Size(480, 128);
			this.lblHistory.TabIndex = 57;
			this.lblHistory.Text = "Installation status:";
			//
			// lblTitle
			//
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblTitle.Location = new System.Drawing.Point(88, 34);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(408, 54);
			this.lblTitle.TabIndex = 56;
			this.lblTitle.Text = "Updating your software";
			//
			// progressBar
			//
			this.progressBar.Location = new System.Drawing.Point(24, 265);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(480, 23);
			this.progressBar.TabIndex = 59;
			//
			// lblStatus
			//
			this.lblStatus.Location = new System.Drawing.Point(22, 245);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(480, 16);
			this.lblStatus.TabIndex = 58;
			this.lblStatus.Text = "Preparing for download...";
			//
			// btnAction
			//
			this.btnAction.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnAction.Location = new System.Drawing.Point(460, 331);
			this.btnAction.Name = "btnAction";
			this.btnAction.Size = new System.Drawing.Size(74, 20);
			this.btnAction.TabIndex = 57;
			this.btnAction.Text = "Start";
			this.btnAction.Click += new System.EventHandler(this.btnAction_Click);
			//
			// frmMain
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(548, 358);
			this.ControlBox = false;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnAction);
			this.Name = "frmMain";
			this.Text = "AutoUpdater";
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Startup path. Any exception thrown while reading settings or running a form ends in a
		/// message box instead of an unhandled crash.
		/// </summary>
		private static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.DoEvents();
			
			try {
				
				//Try to delete leftover from last update
				try {
					// A failed delete is ignored, so a locked or inaccessible file does not stop
					// startup.
					File.Delete(Application.StartupPath + "\\AutoUpdater$.exe");
				}
				catch {
				}
				
				//Get Parameters
				if(args.Length > 0) {
					loadParams(args);
				} else {
					Updater.LoadRegistry();
				}
												
				//Start interface
				switch(startMode) {
					case (int)StartMode.CreateXML:
						Application.Run(new frmCreateXML());
						break;
					default:
						Application.Run(new frmMain());
						break;
				}
			} catch(Exception error) {
				MessageBox.Show(error.Message);
			}
		}	
		
		#region localizePage
		/// <summary>
		/// An empty language code falls back to the system's two-letter name. CreateSpecificCulture
		/// then turns, for example, "de" into a specific German culture for resource lookup. Any
		/// failure leaves the designer's English texts in place.
		/// </summary>
		private void localizePage() {
			try {
				if(languageCode == string.Empty) {
					languageCode = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;	
				}
				
				Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(languageCode);
				LocRM = new ResourceManager("AutoUpdater.Localization", this.GetType().Assembly);
				
				//Button Start- text
				btnAction.Text						= LocRM.GetString("btnStart");
				//Button Cancel- text
				btnCancel.Text						= LocRM.GetString("btnCancel");
				//Label title- text
				lblTitle.Text						= LocRM.GetString("lblTitle_Updating");
				//Label history- text
				lblHistory.Text						= LocRM.GetString("lblHistory");
				//Label status- text
				lblStatus.Text						= LocRM.GetString("Status_CheckingForUpdates");
			} catch {
			}
		}
		#endregion
		#region loadParams
		/// <summary>
		/// Reads arguments purely by position: 0 is a switch, 1 a URL or application name, 2 a
		/// path, 3 a language and 4 the program to start. For example, "/ur Foo" gives appName Foo,
		/// AutoStart mode and LoadRegistryApp("Foo"). "/ur" and "/urd" read args[1], so without a
		/// second argument the lookup throws and Main reports it.
		/// </summary>
		private static void loadParams(string[] args) {
			string appName = "";
			string appStart = "";

			if(args.Length > 0) {
				//AutoUpdater.exe [parameter] [appUrl] [appPath] [cultureName] [appStart]
				string appUrl = "";
				string appPath = "";				
				
				for(int i=0; i<args.Length;i++) {
					switch(i) {
						case 0:		//Parameter
							//AutoUpdater App started with own settings, start updating
							if(args[i].ToLower() == "/au") {
								appName = "AutoUpdater";
								startMode = (int)StartMode.AutoStart;
							}
								//Faking install status. Autostarting and start with cancelled install status
							else if(args[i].ToLower() == "/i") {
								// Presets the state to failed_offline, so btnAction_Click will
								// exit rather than start an update.
								autoUpdater.updateState = (int)Updater.UpdateStates.failed_offline;
								startMode = (int)StartMode.AutoStart;
							}
								//Show updater
							else if(args[i].ToLower() == "/u") {
								startMode = (int)StartMode.AutoStart;
							}
								//AutoUpdater App started with own settings, start updating selected app
							else if(args[i].ToLower() == "/ur") {
								startMode = (int)StartMode.AutoStart;
								appName = args[1].Trim();
							}
								//AutoUpdater App started with own settings, start updating selected app, wait for parent process to end
							else if(args[i].ToLower() == "/urd") {
								startMode = (int)StartMode.AutoStart;
								appName = args[1].Trim();
								// Sets the Updater's static wait flag; what it waits on is decided
								// inside Updater.
								Updater.wait = true;
							}
								//AutoUpdater App started to create a new xml file
							else if(args[i].ToLower() == "/c") {
								startMode = (int)StartMode.CreateXML;
							}
							break;
						case 1:		//Application Url
							appUrl = args[i].Trim();						
							break;
						case 2:		//Application Path
							appPath = args[i].Trim();							
							break;
						case 3:		//Culture Name
							// Only en, de and fr are accepted; any other value keeps the current
							// code, "en" by default.
							switch(args[i].ToLower().Trim()) {						
								case "en":
									languageCode = "en";
									break;
								case "de":
									languageCode = "de";
									break;
								case "fr":
									languageCode = "fr";
									break;
							}
							break;
						case 4:		//Application Start
							appStart = args[i].Trim();
							break;
					}				
				}
				//Update app- show interface
				if(appName == "AutoUpdater") {
					Updater.LoadRegistry();
				} else if(appName != string.Empty) {
					Updater.LoadRegistryApp(appName);
				} else {
					//Update single app
					Updater.updateApplications.Clear();
					// Here appName is always empty, so the entry's name is blank.
					UpdateApplication updateApp = new UpdateApplication();
					
					updateApp.name			= appName;
					updateApp.path			= appPath;
					updateApp.url			= appUrl;
					updateApp.application	= appStart;
					updateApp.update		= true;
					
					Updater.updateApplications.Add(updateApp);	
				}
			}
		}
		#endregion
		#region statusChanged
		/// <summary>
		/// The download_update_file state opens the progress view and disables the action button
		/// until an end state enables it again. Other states only append a non-empty message and
		/// update the status line. The end states that follow then replace the layout with their
		/// own.
		/// </summary>
		private void statusChanged(object sender, StatusChangedEventArgs e)
		{
			try {
				// Updater events come from the worker thread: the controls are changed on the UI thread.
				if(InvokeRequired) { Invoke(new ChangedEventHandler(statusChanged), new object[] {sender, e}); return; }
				if(e.State == (int)Updater.UpdateStates.download_update_file) {
					lblTitle.Text							= e.Message;
					lblHistory.Visible						= true;
					groupBox2.Visible						= true;
					btnCancel.Visible						= true;
					lblStatus.Visible						= true;
					progressBar.Visible						= true;
					btnAction.Text							= LocRM.GetString("btnClose");
					btnAction.Enabled						= false;
					
					lbHistory.Items.Add(e.Message);
					// Selecting the last item scrolls the history so the newest line stays
					// visible.
					lbHistory.SelectedIndex = lbHistory.Items.Count-1;
				} else {
					if(e.Message != string.Empty) {
						lbHistory.Items.Add(e.Message);
						lbHistory.SelectedIndex = lbHistory.Items.Count-1;
					}
					if(e.Group != string.Empty) {
						lblStatus.Text						= e.Group;
					}
				}
				
				if(e.State == (int)Updater.UpdateStates.start_setup_file) {
					btnCancel.Visible						= false;
				}
				
				//Check for Updates
				if(e.State == (int)Updater.UpdateStates.app_uptodate) {
					lblTitle.Text							= LocRM.GetString("lblTitle_UpToDate");
					lblHistory.Visible						= false;
					groupBox2.Visible						= false;
					btnCancel.Visible						= false;
					lblStatus.Visible						= false;
					progressBar.Visible						= false;
					btnAction.Text							= LocRM.GetString("btnClose");
					btnAction.Enabled						= true;
				}
				
				//End states
				if(e.State == (int)Updater.UpdateStates.failed_appactive) {
					lblTitle.Text							= LocRM.GetString("lblTitle_InstallationStopped");
					lblHistory.Text							= LocRM.GetString("Message_AppActive");
					lblHistory.Visible						= true;
					groupBox2.Visible						= false;
					btnCancel.Visible						= false;
					lblStatus.Visible						= false;
					progressBar.Visible						= false;
					btnAction.Text							= LocRM.GetString("btnClose");
					btnAction.Enabled						= true;
				} else if(e.State == (int)Updater.UpdateStates.success) {
					lblTitle.Text							= LocRM.GetString("lblTitle_UpdateSuccessful");
					lblHistory.Visible						= true;
					groupBox2.Visible						= true;
					btnCancel.Visible						= false;
					lblStatus.Visible						= false;
					progressBar.Visible						= false;
					btnAction.Text							= LocRM.GetString("btnClose");
					btnAction.Enabled						= true;
										
					// Turns true if any application ended with an error other than success or
					// user_cancelled, which switches the title to the failure text.
					bool fail								= false;					
					
					// A blank line separates the running log from the per-application summary.
					lbHistory.Items.Add(string.Empty);		
					foreach(UpdateApplication app in Updater.updateApplications) {
						string message						= app.name;
						switch(app.error) {
							case (int)Updater.ErrorCodes.success:
								// newFiles is one shared counter, so when it is zero every
								// successful application is listed as up to date. When it is not
								// zero, every successful one is listed as updated.
								if(Updater.newFiles == 0) {
									message					= app.name + ": " + LocRM.GetString("lblTitle_UpToDate");
								} else {
									message					= app.name + ": " + LocRM.GetString("lblTitle_UpdateSuccessful");
								}					
								break;
							case (int)Updater.ErrorCodes.user_cancelled:
								message						= app.name + ": " + LocRM.GetString("lblTitle_UpdateCanceled");					
								break;
							default:
								fail						= true;
								message						= app.name + ": " + LocRM.GetString("lblTitle_UpdateFailed");
								break;
						}
						
						lbHistory.Items.Add(message);
					}					
					lbHistory.SelectedIndex = lbHistory.Items.Count-1;
					
					if(fail) {
						lblTitle.Text						= LocRM.GetString("lblTitle_UpdateFailed");
					} else {
						lblTitle.Text						= LocRM.GetString("lblTitle_UpdateSuccessful");
					}
				} else if(e.State == (int)Updater.UpdateStates.success_autoupdater) {
					lblTitle.Text							= LocRM.GetString("lblTitle_UpdateSuccessful");
					lblHistory.Visible						= false;
					groupBox2.Visible						= false;
					btnCancel.Visible						= false;
					lblStatus.Visible						= false;
					progressBar.Visible						= false;
					btnAction.Text							= LocRM.GetString("btnClose");
					btnAction.Enabled						= true;
					
					lbHistory.Items.Add(string.Empty);
				} else if(e.State == (int)Updater.UpdateStates.failed_user_cancelled) {
					lblTitle.Text							= LocRM.GetString("lblTitle_UpdateCanceled");
					btnCancel.Visible						= false;
					lblStatus.Visible						= false;
					progressBar.Visible						= false;
					btnAction.Text							= LocRM.GetString("btnClose");
					btnAction.Enabled						= true;
				} else if(e.State == (int)Updater.UpdateStates.failed_download) {
					lblTitle.ForeColor						= System.Drawing.Color.Red;
					lblTitle.Text							= LocRM.GetString("lblTitle_UpdateFailed");
					btnCancel.Visible						= false;
					lblStatus.Visible						= false;
					progressBar.Visible						= false;
					btnAction.Text							= LocRM.GetString("btnClose");
					btnAction.Enabled						= true;
				}	
				
				// Repaints at once instead of waiting for the message loop.
				this.Refresh();
			} catch {
			}
		}
		#endregion
		#region progressChanged
		/// <summary>
		/// Maximum is set before Value so that a value above the old maximum is accepted. For
		/// example, with Maximum 100, the pair 200/150 would fail if Value were assigned first.
		/// </summary>
		private void progressChanged(object sender, ProgressChangedEventArgs e)
		{
			if(InvokeRequired) { Invoke(new ProgressEventHandler(progressChanged), new object[] {sender, e}); return; }
			progressBar.Maximum							= e.Maximum;
			progressBar.Value							= e.CurrentValue;
			
			this.Refresh();
		}
		#endregion
		#region btnAction_Click
		/// <summary>
		/// One button serves as Start and as Close. It starts an update only when no error is
		/// recorded and nothing has run yet (state none); in every other case it exits the
		/// application.
		/// </summary>
		private void btnAction_Click(object sender, System.EventArgs e)
		{
			try {
				if(Updater.errorCode == (int)Updater.ErrorCodes.success && autoUpdater.updateState == (int)Updater.UpdateStates.none) {	//start updating
					btnAction.Text						= LocRM.GetString("btnClose");
					// Disabling the button also tells btnCancel_Click that an update is in
					// progress.
					btnAction.Enabled					= false;
					btnCancel.Visible					= true;
					
					UpdateCaller = new Thread(new ThreadStart(autoUpdater.Automatic));
					UpdateCaller.Start();
				} else {
					System.Windows.Forms.Application.Exit();
				}
			} catch {
			}
		}
		#endregion
		#region btnCancel_Click
		/// <summary>
		/// btnAction.Enabled stands for "no update running". While the action button is disabled,
		/// Cancel asks the Updater to stop; otherwise it simply closes the application.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try {
				if(btnAction.Enabled) {
					System.Windows.Forms.Application.Exit();
				} else {
					autoUpdater.Cancel();
				}
			} catch {
			}
		}
		#endregion
	}
}
