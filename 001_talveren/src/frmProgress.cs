/*
 * Shows a progress dialog that a caller drives through one run of a long task. The caller starts
 * with progressReset, which sets counters and timers and shows the window. It then calls
 * progressStart and progressEnd for each item, errorAdd for failures and actionAdd/actionUpdate
 * for the action list, and ends with progressFinished. The private fields hold the counters, times
 * and localized text shared by these methods. Cancellation is only a public flag that the Cancel
 * button sets for the caller to read. Most methods catch their own exceptions and pass them to
 * Log.writeError rather than throwing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace talveren
{
	/// <summary>
	/// Progress window.
	/// </summary>
	public class frmProgress : System.Windows.Forms.Form
	{
		public System.Windows.Forms.Panel panel1;
		public System.Windows.Forms.Panel panProgress;
		public System.Windows.Forms.Label labelProgress;
        /// <summary>
        /// Set by the Cancel button and cleared by progressReset; this form only sets the flag and
        /// stops no work itself.
        /// </summary>
        public bool cancel = false;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lblProcessing;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Label lblElapsed;
		private System.Windows.Forms.Label lblEstimated;
		private System.Windows.Forms.Label lblOutstanding;
		private System.Windows.Forms.Label lblProcessed;
		private System.Windows.Forms.Label lblProcessingValue;
		private System.Windows.Forms.Label lblStatusValue;
		private System.Windows.Forms.Label lblElapsedValue;
		private System.Windows.Forms.Label lblEstimatedValue;
		private System.Windows.Forms.Label lblOutstandingValue;
		private System.Windows.Forms.Label lblProcessedValue;
		private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox txtErrors;
		private System.Windows.Forms.Label lblErrors;
        private System.Windows.Forms.Button btnSwitchDetails;
		private System.Windows.Forms.TabControl tcProgress;
		private System.Windows.Forms.TabPage tabInfo;
		private System.Windows.Forms.TabPage tabError;
		private System.Windows.Forms.ListView lvAction;
		private System.Windows.Forms.ColumnHeader chFile;
		private System.Windows.Forms.ColumnHeader chStatus;
        private System.Windows.Forms.Panel lineGray;
        private System.Windows.Forms.Panel lineWhite;
        private System.Windows.Forms.TabPage tabAction;

		// Data
		private DateTime startTime = System.DateTime.Now;
        private TimeSpan elapsed = new TimeSpan(0, 0, 0, 0);
        private TimeSpan estimated = new TimeSpan(0, 0, 0, 0);
        private string taskDescription = "";
		/// <summary>
		/// total is the item count from progressReset; processed comes from the caller, and
		/// outstanding is always total minus processed. errors only grows through errorAdd and is
		/// cleared only by progressReset when asked.
		/// </summary>
		private long total = 0;
        private long errors = 0;
        private long processed = 0;
        private long outstanding = 0;
        /// <summary>
        /// Width in pixels of the orange bar from the last progressEnd, not a percentage.
        /// </summary>
        private double progress = 0;
        // localized values
        private string switchDetailsShow = "Details >>";
        private string switchDetailsHide = "<< Details";
        private string errorsText = "Errors";
        private string timeHr = "hr.";
        private string timeMin = "min.";
        private string timeSec = "sec.";
        private string statusCanceled = "Process has been stopped";
        private string statusFinished = "Process completed";
        private string progressFrom = "from";
        // Window sizes
        private const int minimizedHeight = 90;
        private const int maximizedHeight = 311;

        public frmProgress()
		{
			//
			// Required for Windows Form Designer support
			//
			try 
            {
				// InitializeComponent must run first, because localizePage writes text into the
				// controls it creates.
				InitializeComponent();

                localizePage();
                // The window always starts collapsed, with the details hidden.
                this.Height = minimizedHeight;
			} 
            catch (Exception exception) 
            {
				Log.writeError("[frmProgress].frmProgress", exception);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Event Handling

		private void btnSwitchDetails_Click(object sender, EventArgs e)
		{
            try 
            {               
				// 250 lies between the two heights (90 and 311), so any height below it counts as
				// collapsed.
				if (this.Height < 250 ) 
                {
                    showDetails();
				} 
                else 
                {
                    hideDetails();                   
				}
			} 
            catch (Exception exception) 
            {
				Log.writeError("[frmProgress].btnSwitchDetails_Click", exception);
			}
		}

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Hides rather than closes, so the same instance can be shown again by a later
            // progressReset.
            this.Hide();
        }

		private void btnCancel_Click(object sender, EventArgs e)
		{
            try 
            {
				// Besides setting the flag, this shows Close and writes the cancelled status at
				// once, without waiting for the caller to react.
				cancel = true;
				btnClose.Visible = true;
				lblStatusValue.Text = statusCanceled;
			} 
            catch (Exception exception) 
            {
				Log.writeError("[frmProgress].btnCancel_Click", exception);
			}
		}

		#endregion

		#region Helper Functions

        /// <summary>
        /// Localize window.
        /// </summary>
        private void localizePage()
        {
            try
            {
                // Changes the UI culture of the calling thread and replaces the shared
                // Options.resourceManager, so this affects more than this window. After this, all
                // resource lookups in the method use the culture set from Options.languageCode.
                Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(Options.languageCode);
                Options.resourceManager = new ResourceManager("talveren.Localization", Assembly.GetExecutingAssembly());

                this.Text = Options.resourceManager.GetString("frmProgress");
                btnCancel.Text = Options.resourceManager.GetString("btnCancel");
                btnClose.Text = Options.resourceManager.GetString("btnClose");

                tabInfo.Text = Options.resourceManager.GetString("tabInfo");
                tabError.Text = Options.resourceManager.GetString("tabError");
                tabAction.Text = Options.resourceManager.GetString("tabAction");

                lblProcessing.Text = Options.resourceManager.GetString("lblProcessing");
                lblStatus.Text = Options.resourceManager.GetString("lblStatus");
                lblElapsed.Text = Options.resourceManager.GetString("lblElapsed");
                lblEstimated.Text = Options.resourceManager.GetString("lblEstimated");
                lblOutstanding.Text = Options.resourceManager.GetString("lblOutstanding");
                lblProcessed.Text = Options.resourceManager.GetString("lblProcessed");

                // Internal resources
                switchDetailsShow = Options.resourceManager.GetString("showDetails");
                switchDetailsHide = Options.resourceManager.GetString("hideDetails");

                errorsText = Options.resourceManager.GetString("errors");
                timeHr = Options.resourceManager.GetString("timeHr");
                timeMin = Options.resourceManager.GetString("timeMin");
                timeSec = Options.resourceManager.GetString("timeSec");
                progressFrom = Options.resourceManager.GetString("progressFrom");

                statusCanceled = Options.resourceManager.GetString("statusCanceled");
                statusFinished = Options.resourceManager.GetString("statusFinished");
            }
            catch (Exception exception)
            {
                Log.writeError("[frmProgress].localizePage", exception);
            }
        }

		/// <summary>
		/// Show progress details.
		/// </summary>
		private void showDetails() 
        {            
            try
            {
                // The button text switches so that it always names the opposite action.
                this.Height = maximizedHeight;
                btnSwitchDetails.Text = switchDetailsHide;
            }
            catch (Exception exception)
            {
                Log.writeError("[frmProgress].showDetails", exception);
            }
		}

		/// <summary>
		/// Hide progress details.
		/// </summary>
		private void hideDetails() 
        {
            try
            {
                // Mirrors showDetails, using the collapsed height and the "show" text.
                this.Height = minimizedHeight;
                btnSwitchDetails.Text = switchDetailsShow;
            }
            catch (Exception exception)
            {
                Log.writeError("[frmProgress].hideDetails", exception);
            }
		}

		/// <summary>
		/// Reset process and show progress window.
		/// </summary>
        public void progressReset(long max, string task, bool clearErrors, bool clearAction, string ActionHeader0, string ActionHeader1) 
		{
            // Runs localizePage again, so a language change in Options takes effect for each new
            // run.
            try
            {
                // set language
                localizePage();

                // set new column headers
                lvAction.Columns[0].Text = ActionHeader0;
                lvAction.Columns[1].Text = ActionHeader1;

                // set user settings
				cancel = false;
				// max is the expected item count. outstanding starts equal to it, and progressEnd
				// later divides by total.
				total = max;
                processed = 0;
                outstanding = max;
                progress = 0;

                // (re)set errors counter
                if (clearErrors)
                {
                    errors = 0;
                }

                // set timer
                taskDescription = task;
                startTime = System.DateTime.Now;
                elapsed = new TimeSpan(0, 0, 0, 0);
                // First guess of 15 seconds per item before any timing exists; for example, 40
                // items gives 600 seconds. progressEnd replaces it after the first item.
                estimated = new TimeSpan(0, 0, 0, (int)total * 15);

                // update window
                panProgress.Width = 0;
                txtErrors.Text = string.Empty;
                labelProgress.Text = "0 / " + total;
                if (clearAction)
                {
                    lvAction.Items.Clear();
                }
				// Close stays hidden while the task runs and appears only on finish or cancel.
				btnClose.Visible = false;
				hideDetails();
				// Show followed by Refresh paints the reset state at once, even if the caller
				// keeps the UI thread busy.
				Show();

				// update display
				Refresh();
			}
            catch (Exception exception)
            {
                Log.writeError("[frmProgress].progressReset", exception);
			}
		}

		/// <summary>
		/// Reset process to end on 100% and show result message.
		/// </summary>
		public void progressFinished() 
		{
            try
            {
                // complete visible controls
                panProgress.Width = panel1.Width;
                // The count shown is the items that succeeded, processed minus errors; for
                // example, 10 processed with 2 errors out of 10 reads "8 from 10" followed by the
                // task text.
                labelProgress.Text = (processed - errors) + " " + progressFrom + " " + total + " " + taskDescription;
                lblStatusValue.Text = statusFinished;
                
                // calculate end time and elapsed time
                elapsed = System.DateTime.Now.Subtract(startTime);
                // Uses the largest non-zero unit: 1 h 5 m 3 s shows hours, minutes and seconds,
                // while 45 s shows seconds only. The same three-way pattern appears in
                // progressEnd.
                if (elapsed.Hours > 0)
                {
                    lblElapsedValue.Text = elapsed.Hours + " " + timeHr + ", " +
                        elapsed.Minutes + " " + timeMin + ", " + elapsed.Seconds + " " + timeSec;
                }
                else if (elapsed.Minutes > 0)
                {
                    lblElapsedValue.Text = elapsed.Minutes + " " + timeMin + ", " + elapsed.Seconds + " " + timeSec;
                }
                else
                {
                    lblElapsedValue.Text = elapsed.Seconds + " " + timeSec;
                }

                // show final stats
                lblEstimatedValue.Text = lblElapsedValue.Text;
                lblOutstandingValue.Text = "0";
                lblProcessedValue.Text = total.ToString();

                // let user close window
                btnClose.Visible = true;
                // Resets the wait cursor that the designer puts on the form.
                this.Cursor = Cursors.Default;

                // if no errors occured, then close window automatically
                if (errors == 0)
                {
                    // A clean run hides the window on its own. With errors, the window stays open,
                    // expanded on the error tab, until the user presses Close.
                    this.Hide();
                }
                else
                {
                    switchError();
                }
			}
            catch (Exception exception)
            {
                Log.writeError("[frmProgress].progressFinished", exception);
			}
		}

		/// <summary>
		/// Update progress window with the current status and item being processed.
		/// </summary>
		/// <param name="totalProcessed">Processed objects</param>
		/// <param name="status">Status text</param>
		/// <param name="processing">Item being processed</param>
		public void progressStart(long totalProcessed, string status, string processing) 
		{
			try 
            {
				// Takes the caller's running count instead of adding one, so callers pass the
				// absolute number of items done.
				processed = totalProcessed;
				outstanding = total - processed;
                                
				lblStatusValue.Text = status;
                // Long item names are cut to their first 50 characters plus "..."; a 60-character
                // path shows as 53 characters. Names of 51 to 54 characters are shown whole.
                if (processing.Length > 54)
                    lblProcessingValue.Text = processing.Substring(0, 50) + "...";
                else
                    lblProcessingValue.Text = processing;
                lblOutstandingValue.Text = outstanding.ToString();
				lblProcessedValue.Text = processed.ToString();
            }
            catch (Exception exception)
            {
                Log.writeError("[frmProgress].progressStart", exception);
			}
		}

		/// <summary>
		/// Update progress window to add end and percent done progress.
		/// </summary>
		/// <param name="totalProcessed">Processed objects</param>
		public void progressEnd(long totalProcessed) 
		{
            try
            {
				// how much is done?
                processed = totalProcessed;
				outstanding = total - processed;
				
				// initialize controls
				labelProgress.Text = (processed - errors) + " " + progressFrom + " " + total + " " + taskDescription;
				// The bar width is the panel width times the fraction done, plus one pixel. With
				// the designer width 346, a total of 10 and 5 processed: 34.6 * 5 + 1 = 174
				// pixels.
				progress = (panel1.Width * 1.0) / (total * 1.0) * processed + 1;
                panProgress.Width = (int)progress;

                // calculate elapsed time so far, and estimated total time
                elapsed = System.DateTime.Now.Subtract(startTime);
				// Projects total time linearly from the time per item so far. Only the hour,
				// minute and second parts of elapsed are used. Example: 30 s for 3 of 12 items
				// gives 10 s * 12 = 120 s, shown as "2 min., 0 sec.".
				double estimatedSeconds = ((elapsed.Seconds + elapsed.Minutes*60 + elapsed.Hours*3600)*1.0 / processed*1.0) * (total*1.0);
				estimated = new TimeSpan(0, 0, 0, (int)estimatedSeconds);
                // Keeps the estimate at least as long as the time already spent, so it never shows
                // less than has elapsed.
                if (estimated < elapsed) estimated = elapsed;

                // update control values
                if (elapsed.Hours > 0)
                {
                    lblElapsedValue.Text = elapsed.Hours + " " + timeHr + ", " + 
                        elapsed.Minutes + " " + timeMin + ", " + elapsed.Seconds + " " + timeSec;
                }
                else if (elapsed.Minutes > 0)
                {
                    lblElapsedValue.Text = elapsed.Minutes + " " + timeMin + ", " + elapsed.Seconds + " " + timeSec;
                }
                else
                {
                    lblElapsedValue.Text = elapsed.Seconds + " " + timeSec;
                }

                if (estimated.Hours > 0)
                {
                    lblEstimatedValue.Text = estimated.Hours + " " + timeHr + ", " + 
                        estimated.Minutes + " " + timeMin + ", " + estimated.Seconds + " " + timeSec;
                }
                else if (estimated.Minutes > 0)
                {
                    lblEstimatedValue.Text = estimated.Minutes + " " + timeMin + ", " + estimated.Seconds + " " + timeSec;
                }
                else
                {
                    lblEstimatedValue.Text = estimated.Seconds + " " + timeSec;
                }

                lblOutstandingValue.Text = outstanding.ToString();
				lblProcessedValue.Text = processed.ToString();

                // Brings the window to the front and repaints it after each item so it stays
                // visible and current while the caller works.
                BringToFront();
				Refresh();
			}
            catch (Exception exception)
            {
                Log.writeError("[frmProgress].progressEnd", exception);
			}
		}

        /// <summary>
        /// Add error to error log, and update error counter
        /// </summary>
        /// <param name="totalProcessed">Processed objects</param>
        /// <param name="message">Error message</param>
        public void errorAdd(long totalProcessed, string message)
        {
            try
            {
                // Updates processed but leaves outstanding and the labels to progressEnd.
                processed = totalProcessed;
                errors++;

                lblErrors.Text = errors + " " + errorsText;
                // Each message is added with a leading line break; the check below strips it from
                // the first message only, so the box never starts with an empty line.
                txtErrors.Text += "\r\n" + message;
                if (txtErrors.Text.StartsWith("\r\n"))
                    txtErrors.Text = txtErrors.Text.Substring(2);

                // The first error, or any error while another tab is selected, switches to the
                // error tab and expands the window.
                if (tcProgress.SelectedTab != tabError)
                {
                    switchError();
                }
            }
            catch (Exception exception)
            {
                Log.writeError("[frmProgress].errorAdd", exception);
            }
        }

		/// <summary>
		/// Update list of actions in a list view.
		/// </summary>
		/// <param name="action">New action for list</param>
		/// <param name="state">State of the action</param>
		public void actionAdd(string action, string state)
		{
            try
            {
                // Items are appended in call order, so the position of an item in the list is the
                // index that actionUpdate expects.
                ListViewItem lvi = new ListViewItem(action);
                lvi.SubItems.Add(state);
                lvAction.Items.Add(lvi);
                Refresh();
			}
            catch (Exception exception)
            {
                Log.writeError("[frmProgress].actionAdd", exception);
			}
		}

		/// <summary>
		/// Update the state of an action in the list view.
		/// </summary>
		/// <param name="id">Index of the action</param>
		/// <param name="state">New state of the action</param>
		public void actionUpdate(int id, string state)
		{
            try
            {
                // SubItems[1] is the state column set by actionAdd. An index outside the list
                // throws, and the catch below logs it.
                lvAction.Items[id].SubItems[1].Text = state;
				Refresh();
			}
            catch (Exception exception)
            {
                Log.writeError("[frmProgress].actionUpdate", exception);
			}
		}

		/// <summary>
		/// Switch to "Details" tab. Used internal and external.
		/// </summary>
		public void switchInfo(bool details) 
		{
            try 
            {
				// Unlike the other methods, the three switch methods ignore exceptions without
				// logging them. With false, the window height is left as it is.
				tcProgress.SelectedTab = tabInfo;
				if (details) 
                {
					showDetails();
				}
			}
            catch
            {
            }
		}

		/// <summary>
		/// Switch to "Action" tab. Used internal and external.
		/// </summary>
		public void switchAction(bool details)
		{
            try 
            {
				tcProgress.SelectedTab = tabAction;
				if (details) 
                {
					showDetails();
				}
			}
            catch
            {
            }
		}

		/// <summary>
		/// Switch to "Error" tab. Used internal and external.
		/// </summary>
		public void switchError() 
		{
            try 
            {
				// Always expands the window, since the error tab is not visible while collapsed.
				tcProgress.SelectedTab = tabError;
				showDetails();
			}
            catch
            {
            }
		}

		#endregion

        #region Auto-Generated

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.panProgress = new System.Windows.Forms.Panel();
            this.labelProgress = new System.Windows.Forms.Label();
            this.btnSwitchDetails = new System.Windows.Forms.Button();
            this.tcProgress = new System.Windows.Forms.TabControl();
            this.tabInfo = new System.Windows.Forms.TabPage();
            this.lblOutstandingValue = new System.Windows.Forms.Label();
            this.lblOutstanding = new System.Windows.Forms.Label();
            this.lblProcessedValue = new System.Windows.Forms.Label();
            this.lblProcessed = new System.Windows.Forms.Label();
            this.lblStatusValue = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblEstimatedValue = new System.Windows.Forms.Label();
            this.lblEstimated = new System.Windows.Forms.Label();
            this.lblElapsedValue = new System.Windows.Forms.Label();
            this.lblElapsed = new System.Windows.Forms.Label();
            this.lblProcessingValue = new System.Windows.Forms.Label();
            this.lblProcessing = new System.Windows.Forms.Label();
            this.tabError = new System.Windows.Forms.TabPage();
            this.lblErrors = new System.Windows.Forms.Label();
            this.txtErrors = new System.Windows.Forms.TextBox();
            this.tabAction = new System.Windows.Forms.TabPage();
            this.lvAction = new System.Windows.Forms.ListView();
            this.chFile = new System.Windows.Forms.ColumnHeader();
            this.chStatus = new System.Windows.Forms.ColumnHeader();
            this.lineGray = new System.Windows.Forms.Panel();
            this.lineWhite = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.tcProgress.SuspendLayout();
            this.tabInfo.SuspendLayout();
            this.tabError.SuspendLayout();
            this.tabAction.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.panProgress);
            this.panel1.Location = new System.Drawing.Point(8, 35);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(346, 16);
            this.panel1.TabIndex = 1;
            // 
            // panProgress
            // 
            this.panProgress.BackColor = System.Drawing.Color.Orange;
            this.panProgress.Location = new System.Drawing.Point(0, 0);
            this.panProgress.Name = "panProgress";
            this.panProgress.Size = new System.Drawing.Size(346, 16);
            this.panProgress.TabIndex = 1;
            // 
            // labelProgress
            // 
            this.labelProgress.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelProgress.ForeColor = System.Drawing.Color.DimGray;
            this.labelProgress.Location = new System.Drawing.Point(8, 5);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(344, 20);
            this.labelProgress.TabIndex = 2;
            this.labelProgress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelProgress.UseMnemonic = false;
            // 
            // btnSwitchDetails
            // 
            this.btnSwitchDetails.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSwitchDetails.Location = new System.Drawing.Point(362, 31);
            this.btnSwitchDetails.Name = "btnSwitchDetails";
            this.btnSwitchDetails.Size = new System.Drawing.Size(75, 23);
            this.btnSwitchDetails.TabIndex = 3;
            this.btnSwitchDetails.Text = "Details >>";
            this.btnSwitchDetails.Click += new EventHandler(this.btnSwitchDetails_Click);
            // 
            // tcProgress
            // 
            this.tcProgress.Controls.Add(this.tabInfo);
            this.tcProgress.Controls.Add(this.tabError);
            this.tcProgress.Controls.Add(this.tabAction);
            this.tcProgress.Location = new System.Drawing.Point(8, 74);
            this.tcProgress.Name = "tcProgress";
            this.tcProgress.SelectedIndex = 0;
            this.tcProgress.Size = new System.Drawing.Size(428, 200);
            this.tcProgress.TabIndex = 4;
            // 
            // tabInfo
            // 
            this.tabInfo.Controls.Add(this.lblOutstandingValue);
            this.tabInfo.Controls.Add(this.lblOutstanding);
            this.tabInfo.Controls.Add(this.lblProcessedValue);
            this.tabInfo.Controls.Add(this.lblProcessed);
            this.tabInfo.Controls.Add(this.lblStatusValue);
            this.tabInfo.Controls.Add(this.lblStatus);
            this.tabInfo.Controls.Add(this.lblEstimatedValue);
            this.tabInfo.Controls.Add(this.lblEstimated);
            this.tabInfo.Controls.Add(this.lblElapsedValue);
            this.tabInfo.Controls.Add(this.lblElapsed);
            this.tabInfo.Controls.Add(this.lblProcessingValue);
            this.tabInfo.Controls.Add(this.lblProcessing);
            this.tabInfo.Location = new System.Drawing.Point(4, 22);
            this.tabInfo.Name = "tabInfo";
            this.tabInfo.Size = new System.Drawing.Size(420, 174);
            this.tabInfo.TabIndex = 0;
            this.tabInfo.Text = "Info";
            // 
            // lblOutstandingValue
            // 
            this.lblOutstandingValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblOutstandingValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblOutstandingValue.Location = new System.Drawing.Point(112, 148);
            this.lblOutstandingValue.Name = "lblOutstandingValue";
            this.lblOutstandingValue.Size = new System.Drawing.Size(144, 20);
            this.lblOutstandingValue.TabIndex = 11;
            this.lblOutstandingValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblOutstanding
            // 
            this.lblOutstanding.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblOutstanding.Location = new System.Drawing.Point(8, 148);
            this.lblOutstanding.Name = "lblOutstanding";
            this.lblOutstanding.Size = new System.Drawing.Size(100, 20);
            this.lblOutstanding.TabIndex = 10;
            this.lblOutstanding.Text = "Ausstehend:";
            this.lblOutstanding.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblProcessedValue
            // 
            this.lblProcessedValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblProcessedValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblProcessedValue.Location = new System.Drawing.Point(112, 120);
            this.lblProcessedValue.Name = "lblProcessedValue";
            this.lblProcessedValue.Size = new System.Drawing.Size(144, 20);
            this.lblProcessedValue.TabIndex = 9;
            this.lblProcessedValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblProcessed
            // 
            this.lblProcessed.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblProcessed.Location = new System.Drawing.Point(8, 120);
            this.lblProcessed.Name = "lblProcessed";
            this.lblProcessed.Size = new System.Drawing.Size(100, 20);
            this.lblProcessed.TabIndex = 8;
            this.lblProcessed.Text = "Erledigt:";
            this.lblProcessed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblStatusValue
            // 
            this.lblStatusValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblStatusValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblStatusValue.Location = new System.Drawing.Point(112, 36);
            this.lblStatusValue.Name = "lblStatusValue";
            this.lblStatusValue.Size = new System.Drawing.Size(300, 20);
            this.lblStatusValue.TabIndex = 7;
            this.lblStatusValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblStatus
            // 
            this.lblStatus.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblStatus.Location = new System.Drawing.Point(8, 36);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(100, 20);
            this.lblStatus.TabIndex = 6;
            this.lblStatus.Text = "Status:";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblEstimatedValue
            // 
            this.lblEstimatedValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblEstimatedValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblEstimatedValue.Location = new System.Drawing.Point(112, 92);
            this.lblEstimatedValue.Name = "lblEstimatedValue";
            this.lblEstimatedValue.Size = new System.Drawing.Size(144, 20);
            this.lblEstimatedValue.TabIndex = 5;
            this.lblEstimatedValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblEstimated
            // 
            this.lblEstimated.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblEstimated.Location = new System.Drawing.Point(8, 92);
            this.lblEstimated.Name = "lblEstimated";
            this.lblEstimated.Size = new System.Drawing.Size(100, 20);
            this.lblEstimated.TabIndex = 4;
            this.lblEstimated.Text = "Benötigte Zeit:";
            this.lblEstimated.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblElapsedValue
            // 
            this.lblElapsedValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblElapsedValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblElapsedValue.Location = new System.Drawing.Point(112, 64);
            this.lblElapsedValue.Name = "lblElapsedValue";
            this.lblElapsedValue.Size = new System.Drawing.Size(144, 20);
            this.lblElapsedValue.TabIndex = 3;
            this.lblElapsedValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblElapsed
            // 
            this.lblElapsed.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblElapsed.Location = new System.Drawing.Point(8, 64);
            this.lblElapsed.Name = "lblElapsed";
            this.lblElapsed.Size = new System.Drawing.Size(100, 20);
            this.lblElapsed.TabIndex = 2;
            this.lblElapsed.Text = "Verstrichene Zeit:";
            this.lblElapsed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblProcessingValue
            // 
            this.lblProcessingValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblProcessingValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblProcessingValue.Location = new System.Drawing.Point(112, 8);
            this.lblProcessingValue.Name = "lblProcessingValue";
            this.lblProcessingValue.Size = new System.Drawing.Size(300, 20);
            this.lblProcessingValue.TabIndex = 1;
            this.lblProcessingValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblProcessing
            // 
            this.lblProcessing.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblProcessing.Location = new System.Drawing.Point(8, 8);
            this.lblProcessing.Name = "lblProcessing";
            this.lblProcessing.Size = new System.Drawing.Size(100, 20);
            this.lblProcessing.TabIndex = 0;
            this.lblProcessing.Text = "In Bearbeitung:";
            this.lblProcessing.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabError
            // 
            this.tabError.Controls.Add(this.lblErrors);
            this.tabError.Controls.Add(this.txtErrors);
            this.tabError.Location = new System.Drawing.Point(4, 22);
            this.tabError.Name = "tabError";
            this.tabError.Size = new System.Drawing.Size(420, 174);
            this.tabError.TabIndex = 1;
            this.tabError.Text = "Fehler";
            // 
            // lblErrors
            // 
            this.lblErrors.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblErrors.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblErrors.Location = new System.Drawing.Point(8, 150);
            this.lblErrors.Name = "lblErrors";
            this.lblErrors.Size = new System.Drawing.Size(404, 20);
            this.lblErrors.TabIndex = 2;
            this.lblErrors.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtErrors
            // 
            this.txtErrors.Location = new System.Drawing.Point(8, 8);
            this.txtErrors.Multiline = true;
            this.txtErrors.Name = "txtErrors";
            this.txtErrors.ReadOnly = true;
            this.txtErrors.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtErrors.Size = new System.Drawing.Size(404, 136);
            this.txtErrors.TabIndex = 0;
            // 
            // tabAction
            // 
            this.tabAction.Controls.Add(this.lvAction);
            this.tabAction.Location = new System.Drawing.Point(4, 22);
            this.tabAction.Name = "tabAction";
            this.tabAction.Size = new System.Drawing.Size(420, 174);
            this.tabAction.TabIndex = 2;
            this.tabAction.Text = "Aufgaben";
            // 
            // lvAction
            // 
            this.lvAction.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chFile,
            this.chStatus});
            this.lvAction.Location = new System.Drawing.Point(4, 4);
            this.lvAction.Name = "lvAction";
            this.lvAction.Size = new System.Drawing.Size(412, 168);
            this.lvAction.TabIndex = 5;
            this.lvAction.View = System.Windows.Forms.View.Details;
            // 
            // chFile
            // 
            this.chFile.Text = "Aufgabe";
            this.chFile.Width = 268;
            // 
            // chStatus
            // 
            this.chStatus.Text = "Status";
            this.chStatus.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.chStatus.Width = 140;
            // 
            // lineGray
            // 
            this.lineGray.BackColor = System.Drawing.Color.DarkGray;
            this.lineGray.Location = new System.Drawing.Point(8, 59);
            this.lineGray.Name = "lineGray";
            this.lineGray.Size = new System.Drawing.Size(428, 1);
            this.lineGray.TabIndex = 42;
            // 
            // lineWhite
            // 
            this.lineWhite.BackColor = System.Drawing.Color.White;
            this.lineWhite.Location = new System.Drawing.Point(8, 60);
            this.lineWhite.Name = "lineWhite";
            this.lineWhite.Size = new System.Drawing.Size(428, 1);
            this.lineWhite.TabIndex = 41;
            // 
            // btnClose
            // 
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnClose.Location = new System.Drawing.Point(362, 66);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 43;
            this.btnClose.Text = "Schließen";
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(361, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 44;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // frmProgress
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(444, 279);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lineGray);
            this.Controls.Add(this.lineWhite);
            this.Controls.Add(this.tcProgress);
            this.Controls.Add(this.btnSwitchDetails);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.labelProgress);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProgress";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Progresswindow";
            this.panel1.ResumeLayout(false);
            this.tcProgress.ResumeLayout(false);
            this.tabInfo.ResumeLayout(false);
            this.tabError.ResumeLayout(false);
            this.tabError.PerformLayout();
            this.tabAction.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
