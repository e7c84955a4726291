/*
 * A borderless popup shows a sender, subject and message beside one of four icons near the
 * bottom-right corner of the primary screen, then fades out and closes itself. The constructor
 * stores the four strings, builds the controls and starts a thread that runs showPopUp. showPopUp
 * positions the form, fills the labels, picks the icon, shows the form and then calls slowHide.
 * slowHide waits, lowers the opacity step by step and closes the form. Paint draws a dark blue
 * frame and a seven-row blue band across the top.
 */
namespace talveren 
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Threading;

	public class frmPopUp : System.Windows.Forms.Form
	{
		#region Windows-Code
		/// <summary>
		/// Created in showPopUp rather than the constructor; Paint draws the frame with it.
		/// </summary>
		private System.Drawing.Pen drawPen;
        private System.Drawing.SolidBrush drawBrush;
       
        private string sender;
        private string subject;
        private string message;
        private string imageType;
        /// <summary>
        /// The same width applies to the frame pen and to every header line drawn in Paint.
        /// </summary>
        private int penWidth = 1; // 5 for not smooth rectangle.

		private System.Windows.Forms.Label lblSender;
		private System.Windows.Forms.Label lblSubject;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.PictureBox picTask;
		private System.Windows.Forms.PictureBox picJournal;
		private System.Windows.Forms.PictureBox picUpdate;
		private System.Windows.Forms.PictureBox picContact;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		} // End of Dispose

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPopUp));
			this.lblSender = new System.Windows.Forms.Label();
			this.lblMessage = new System.Windows.Forms.Label();
			this.picTask = new System.Windows.Forms.PictureBox();
			this.picJournal = new System.Windows.Forms.PictureBox();
			this.lblSubject = new System.Windows.Forms.Label();
			this.picUpdate = new System.Windows.Forms.PictureBox();
			this.picContact = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.picTask)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picJournal)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picUpdate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picContact)).BeginInit();
			this.SuspendLayout();
			// 
			// lblSender
			// 
			this.lblSender.Font = new System.Drawing.Font("Tahoma", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSender.ForeColor = System.Drawing.Color.MediumBlue;
			this.lblSender.Location = new System.Drawing.Point(42, 12);
			this.lblSender.Name = "lblSender";
			this.lblSender.Size = new System.Drawing.Size(275, 15);
			this.lblSender.TabIndex = 0;
			// 
			// lblMessage
			// 
			this.lblMessage.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblMessage.Location = new System.Drawing.Point(42, 46);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(270, 15);
			this.lblMessage.TabIndex = 1;
			this.lblMessage.Text = "Ihr Taskeintrag wurde generiert!";
			// 
			// picTask
			// 
			this.picTask.Image = ((System.Drawing.Image)(resources.GetObject("picTask.Image")));
			this.picTask.Location = new System.Drawing.Point(8, 12);
			this.picTask.Name = "picTask";
			this.picTask.Size = new System.Drawing.Size(20, 20);
			this.picTask.TabIndex = 2;
			this.picTask.TabStop = false;
			this.picTask.Visible = false;
			// 
			// picJournal
			// 
			this.picJournal.Image = ((System.Drawing.Image)(resources.GetObject("picJournal.Image")));
			this.picJournal.Location = new System.Drawing.Point(8, 12);
			this.picJournal.Name = "picJournal";
			this.picJournal.Size = new System.Drawing.Size(20, 20);
			this.picJournal.TabIndex = 3;
			this.picJournal.TabStop = false;
			this.picJournal.Visible = false;
			// 
			// lblSubject
			// 
			this.lblSubject.Font = new System.Drawing.Font("Tahoma", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSubject.ForeColor = System.Drawing.Color.MediumBlue;
			this.lblSubject.Location = new System.Drawing.Point(42, 28);
			this.lblSubject.Name = "lblSubject";
			this.lblSubject.Size = new System.Drawing.Size(270, 15);
			this.lblSubject.TabIndex = 4;
			// 
			// picUpdate
			// 
			this.picUpdate.Image = ((System.Drawing.Image)(resources.GetObject("picUpdate.Image")));
			this.picUpdate.Location = new System.Drawing.Point(8, 12);
			this.picUpdate.Name = "picUpdate";
			this.picUpdate.Size = new System.Drawing.Size(20, 20);
			this.picUpdate.TabIndex = 5;
			this.picUpdate.TabStop = false;
			this.picUpdate.Visible = false;
			// 
			// picContact
			// 
			this.picContact.Image = ((System.Drawing.Image)(resources.GetObject("picContact.Image")));
			this.picContact.Location = new System.Drawing.Point(8, 12);
			this.picContact.Name = "picContact";
			this.picContact.Size = new System.Drawing.Size(20, 20);
			this.picContact.TabIndex = 6;
			this.picContact.TabStop = false;
			this.picContact.Visible = false;
			// 
			// frmPopUp
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Lavender;
			this.ClientSize = new System.Drawing.Size(330, 70);
			this.Controls.Add(this.picUpdate);
			this.Controls.Add(this.lblSubject);
			this.Controls.Add(this.picJournal);
			this.Controls.Add(this.picTask);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.lblSender);
			this.Controls.Add(this.picContact);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmPopUp";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmPopUp_Paint);
			((System.ComponentModel.ISupportInitialize)(this.picTask)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picJournal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picUpdate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picContact)).EndInit();
			this.ResumeLayout(false);

		} // End of InitializeComponent
		#endregion

		#region public methods
		/// <summary>
		/// Constructor
		/// </summary>
		public frmPopUp(string Sender, string Subject, string Message, string ImageType) 
		{
			this.sender = Sender;
			this.subject = Subject;
			this.message = Message; 
			this.imageType = ImageType;

			InitializeComponent();

			// Showing the PopUp in a thread.
			System.Threading.Thread tShowInfo = new System.Threading.Thread(showPopUp);
			// Started after InitializeComponent, so the labels and pictures already exist when
			// showPopUp fills them.
			tShowInfo.Start();
		} // End of Constructor

		private void frmPopUp_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Width-1 and Height-1 keep the right and bottom edges of the frame inside the 330x70
			// form.
			e.Graphics.DrawRectangle(drawPen, 0, 0, this.Width - 1, this.Height - 1); 
			// Rows 1 to 7 each get one full-width line, darker on each row, forming a gradient
			// header band.
			e.Graphics.DrawLine(new Pen(Color.FromArgb(90,138,222), penWidth), 0, 1, this.Width  - 1, 1); 
			e.Graphics.DrawLine(new Pen(Color.FromArgb(82,125,214), penWidth), 0, 2, this.Width  - 1, 2); 
			e.Graphics.DrawLine(new Pen(Color.FromArgb(66,113,198), penWidth), 0, 3, this.Width  - 1, 3); 
			e.Graphics.DrawLine(new Pen(Color.FromArgb(49,101,189), penWidth), 0, 4, this.Width  - 1, 4); 
			e.Graphics.DrawLine(new Pen(Color.FromArgb(41,89,181), penWidth), 0, 5, this.Width  - 1, 5); 
			e.Graphics.DrawLine(new Pen(Color.FromArgb(24,77,165), penWidth), 0, 6, this.Width  - 1, 6); 
			e.Graphics.DrawLine(new Pen(Color.FromArgb(16,65,156), penWidth), 0, 7, this.Width  - 1, 7); 
		} // End of frmPopUp_Paint
		#endregion


		#region private methods

		private void slowHide()
		{
			System.Threading.Thread.Sleep(2000); 
			// Starting at full opacity, about ten steps of 0.1 every 300 ms fade the form over
			// roughly three seconds, after the two-second wait.
			while(base.Opacity>0)
			{
				System.Threading.Thread.Sleep(300);

				Opacity -= 0.1;
				this.Refresh();
				// Lets pending messages run, so each opacity change is shown while this loop keeps
				// the thread busy.
				Application.DoEvents();
			}
			this.Close();
		} // End of slowHide


		private void showPopUp()
		{
			this.drawPen = new System.Drawing.Pen(System.Drawing.Color.DarkBlue, this.penWidth);
			this.drawBrush = new System.Drawing.SolidBrush(System.Drawing.Color.DarkBlue);

			//New 29.04.2010: Popups kommt immer hinter dem Task Bar auf Höhe.
			this.Left = SystemInformation.PrimaryMonitorSize.Width  - this.Width - 40;
			// For example, a 1920x1080 screen and this 330x70 form give Left 1550 and Top 940.
			this.Top = SystemInformation.PrimaryMonitorSize.Height - this.Height - 70; 

			// Text over 40 characters is cut to 37 plus " ..." (41 in all); text of 40 or fewer is
			// shown whole.
			if(this.sender.Length>40) 
			{
				this.lblSender.Text = this.sender.Substring(0, 37) + " ...";
			}
			else
			{
				this.lblSender.Text = this.sender;
			}
			if(this.subject.Length>40) 
			{
				this.lblSubject.Text = this.subject.Substring(0, 37) + " ...";
			}
			else
			{
				this.lblSubject.Text = this.subject;
			}
			this.lblMessage.Text = this.message;

			// All four icons share the same spot at (8,12), so at most one is made visible; an
			// unmatched type leaves none showing.
			switch (this.imageType) 
			{
				case "Update":
					this.picUpdate.Visible = true;
					break;
				case "Task":
					this.picTask.Visible = true;
					break;
				case "Journal":
					this.picJournal.Visible = true;
					break;
				case "Contact":
					this.picContact.Visible = true;
					break;
			}
			this.Show();
			this.Refresh();
			// Mono paints the labels only when this thread handles its messages
			Application.DoEvents();
			// Runs on this same thread once the form is shown, so the popup hides and closes
			// itself.
			slowHide();
		} // End of showPopUp
		#endregion
	} // End of public class frmPopUp
} // End of namespace talveren
