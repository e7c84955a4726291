/*
 * Shows a 20-by-20 image button built from three stacked picture boxes, one per state, and swaps
 * their visibility to show enabled, disabled and hover looks. Hovering over the enabled image
 * reveals the hover image, which is frontmost because it is added to Controls first. Leaving the
 * hover image hides it again. Clicks and the tooltip belong only to the hover image, so
 * ToolBarButtonClicked fires only after the hover image has appeared.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace talveren
{
	public class ToolBarButton : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.PictureBox picEnabled;
		private System.Windows.Forms.PictureBox picDisabled;
		private System.Windows.Forms.PictureBox picHover;
        private System.Windows.Forms.ToolTip ttButton;
		private System.ComponentModel.IContainer components;

        public event System.EventHandler ToolBarButtonClicked;
        private string toolTipText = "";
		
		public ToolBarButton()
		{
			InitializeComponent();
		}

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

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            this.picDisabled = new System.Windows.Forms.PictureBox();
            this.picEnabled = new System.Windows.Forms.PictureBox();
            this.picHover = new System.Windows.Forms.PictureBox();
            this.ttButton = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // picDisabled
            // 
            this.picDisabled.Location = new System.Drawing.Point(0, 0);
            this.picDisabled.Name = "picDisabled";
            this.picDisabled.Size = new System.Drawing.Size(20, 20);
            this.picDisabled.TabIndex = 0;
            this.picDisabled.TabStop = false;
            this.picDisabled.Visible = false;
            // 
            // picEnabled
            // 
            this.picEnabled.Location = new System.Drawing.Point(0, 0);
            this.picEnabled.Name = "picEnabled";
            this.picEnabled.Size = new System.Drawing.Size(20, 20);
            this.picEnabled.TabIndex = 1;
            this.picEnabled.TabStop = false;
            this.picEnabled.MouseHover += new System.EventHandler(this.picEnabled_MouseHover);
            // 
            // picHover
            // 
            this.picHover.Location = new System.Drawing.Point(0, 0);
            this.picHover.Name = "picHover";
            this.picHover.Size = new System.Drawing.Size(20, 20);
            this.picHover.TabIndex = 2;
            this.picHover.TabStop = false;
            this.picHover.Visible = false;
            this.picHover.Click += new System.EventHandler(this.picHover_Click);
            this.picHover.MouseLeave += new System.EventHandler(this.picHover_MouseLeave);
            // 
            // ToolBarButton
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.picHover);
            this.Controls.Add(this.picEnabled);
            this.Controls.Add(this.picDisabled);
            this.Name = "ToolBarButton";
            this.Size = new System.Drawing.Size(20, 20);
            this.ResumeLayout(false);

		}
		#endregion

		public Image ImageEnabled
		{
			get
			{
				return picEnabled.Image;
			}
			set
			{
				picEnabled.Image = value;
			}
		}

		public Image ImageDisabled
		{
			get
			{
				return picDisabled.Image;
			}
			set
			{
				picDisabled.Image = value;
			}
		}

		public Image ImageHover
		{
			get
			{
				return picHover.Image;
			}
			set
			{
				picHover.Image = value;
			}
		}

        public string ToolTipText
        {
            get
            {
                return toolTipText;
            }
            set
            {
                toolTipText = value;
                // The tooltip is set on picHover because that is the box under the cursor while
                // hovering.
                ttButton.SetToolTip(picHover, value);
            }
        }

		public bool ButtonEnabled
		{
			get
			{
				return this.Enabled;
			}
			set
			{
				// Disabling this control also stops mouse input to its child boxes, so hover and
				// click cannot fire.
				this.Enabled = value;
				if (value)
				{
					picEnabled.Visible = true;
					picDisabled.Visible = false;
				}
				else
				{
					picEnabled.Visible = false;
					picDisabled.Visible = true;
				}
			}
		}

		private void picEnabled_MouseHover(object sender, System.EventArgs e)
		{
			picHover.Visible = true;
		}

		private void picHover_MouseLeave(object sender, System.EventArgs e)
		{
			picHover.Visible = false;
		}

		private void picHover_Click(object sender, System.EventArgs e)
		{
			if (ToolBarButtonClicked != null)
			{
				// The sender passed on is picHover, not this ToolBarButton.
				ToolBarButtonClicked(sender, e);
			}
		}
	}
}
