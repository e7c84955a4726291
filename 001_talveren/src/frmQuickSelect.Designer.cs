namespace talveren
{
    partial class frmQuickSelect
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tvFolder = new System.Windows.Forms.TreeView();
            this.lblNewFolder = new System.Windows.Forms.Label();
            this.txtNewFolder = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // tvFolder
            // 
            this.tvFolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvFolder.Location = new System.Drawing.Point(0, 0);
            this.tvFolder.Name = "tvFolder";
            this.tvFolder.ShowRootLines = false;
            this.tvFolder.Size = new System.Drawing.Size(377, 200);
            this.tvFolder.TabIndex = 0;
            this.tvFolder.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tvFolder_KeyPress);
            this.tvFolder.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tvFolder_KeyDown);
            // 
            // lblNewFolder
            // 
            this.lblNewFolder.AutoSize = true;
            this.lblNewFolder.Location = new System.Drawing.Point(8, 5);
            this.lblNewFolder.Name = "lblNewFolder";
            this.lblNewFolder.Size = new System.Drawing.Size(61, 13);
            this.lblNewFolder.TabIndex = 1;
            this.lblNewFolder.Text = "New Folder";
            // 
            // txtNewFolder
            // 
            this.txtNewFolder.Location = new System.Drawing.Point(75, 2);
            this.txtNewFolder.Name = "txtNewFolder";
            this.txtNewFolder.Size = new System.Drawing.Size(290, 20);
            this.txtNewFolder.TabIndex = 2;
            this.txtNewFolder.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNewFolder_KeyDown);
            this.txtNewFolder.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNewFolder_KeyPress);
            // 
            // frmQuickSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(377, 200);
            this.Controls.Add(this.tvFolder);
            this.Controls.Add(this.txtNewFolder);
            this.Controls.Add(this.lblNewFolder);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmQuickSelect";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TreeView tvFolder;
        private System.Windows.Forms.Label lblNewFolder;
        private System.Windows.Forms.TextBox txtNewFolder;
    }
}
