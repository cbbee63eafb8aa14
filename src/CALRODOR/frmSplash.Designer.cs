namespace CALRODOR
{
    partial class frmSplash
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSplash));
            this.timerSplash = new System.Windows.Forms.Timer(this.components);
            this.panelSplash = new System.Windows.Forms.Panel();
            this.lblLicense = new System.Windows.Forms.Label();
            this.txtLicense = new System.Windows.Forms.TextBox();
            this.lblRegMsg = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.llEmail = new System.Windows.Forms.LinkLabel();
            this.llWebsite = new System.Windows.Forms.LinkLabel();
            this.lblReg = new System.Windows.Forms.LinkLabel();
            this.lblCopyRight = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelSplash.SuspendLayout();
            this.SuspendLayout();
            // 
            // timerSplash
            // 
            this.timerSplash.Enabled = true;
            this.timerSplash.Interval = 1000;
            this.timerSplash.Tick += new System.EventHandler(this.timerSplash_Tick);
            // 
            // panelSplash
            // 
            this.panelSplash.BackColor = System.Drawing.Color.Transparent;
            this.panelSplash.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelSplash.BackgroundImage")));
            this.panelSplash.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelSplash.Controls.Add(this.lblLicense);
            this.panelSplash.Controls.Add(this.txtLicense);
            this.panelSplash.Controls.Add(this.lblRegMsg);
            this.panelSplash.Controls.Add(this.btnOK);
            this.panelSplash.Controls.Add(this.llEmail);
            this.panelSplash.Controls.Add(this.llWebsite);
            this.panelSplash.Controls.Add(this.lblReg);
            this.panelSplash.Controls.Add(this.lblCopyRight);
            this.panelSplash.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSplash.Location = new System.Drawing.Point(0, 0);
            this.panelSplash.Name = "panelSplash";
            this.panelSplash.Size = new System.Drawing.Size(669, 226);
            this.panelSplash.TabIndex = 8;
            // 
            // lblLicense
            // 
            this.lblLicense.AutoSize = true;
            this.lblLicense.Location = new System.Drawing.Point(340, 27);
            this.lblLicense.Name = "lblLicense";
            this.lblLicense.Size = new System.Drawing.Size(96, 13);
            this.lblLicense.TabIndex = 17;
            this.lblLicense.Text = "Enter License Key:";
            // 
            // txtLicense
            // 
            this.txtLicense.BackColor = System.Drawing.Color.Silver;
            this.txtLicense.Location = new System.Drawing.Point(442, 24);
            this.txtLicense.Name = "txtLicense";
            this.txtLicense.Size = new System.Drawing.Size(211, 20);
            this.txtLicense.TabIndex = 15;
            // 
            // lblRegMsg
            // 
            this.lblRegMsg.AutoSize = true;
            this.lblRegMsg.ForeColor = System.Drawing.Color.White;
            this.lblRegMsg.Location = new System.Drawing.Point(472, 25);
            this.lblRegMsg.Name = "lblRegMsg";
            this.lblRegMsg.Size = new System.Drawing.Size(187, 13);
            this.lblRegMsg.TabIndex = 14;
            this.lblRegMsg.Text = "Please register to remove this window.";
            this.lblRegMsg.Visible = false;
            // 
            // btnOK
            // 
            this.btnOK.Enabled = false;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOK.Location = new System.Drawing.Point(547, 176);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(109, 36);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "Working ...";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // llEmail
            // 
            this.llEmail.AutoSize = true;
            this.llEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.llEmail.ForeColor = System.Drawing.Color.White;
            this.llEmail.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.llEmail.Location = new System.Drawing.Point(234, 177);
            this.llEmail.Name = "llEmail";
            this.llEmail.Size = new System.Drawing.Size(230, 15);
            this.llEmail.TabIndex = 12;
            this.llEmail.Text = "E-Mail:  support@vendor.example ";
            // 
            // llWebsite
            // 
            this.llWebsite.AutoSize = true;
            this.llWebsite.BackColor = System.Drawing.Color.Transparent;
            this.llWebsite.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.llWebsite.ForeColor = System.Drawing.Color.White;
            this.llWebsite.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.llWebsite.Location = new System.Drawing.Point(234, 161);
            this.llWebsite.Name = "llWebsite";
            this.llWebsite.Size = new System.Drawing.Size(204, 15);
            this.llWebsite.TabIndex = 13;
            this.llWebsite.Text = "Website: www.vendor.example";
            // 
            // lblReg
            // 
            this.lblReg.AutoSize = true;
            this.lblReg.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblReg.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.lblReg.Location = new System.Drawing.Point(544, 5);
            this.lblReg.Name = "lblReg";
            this.lblReg.Size = new System.Drawing.Size(113, 16);
            this.lblReg.TabIndex = 0;
            this.lblReg.Text = "Not Registered";
            // 
            // lblCopyRight
            // 
            this.lblCopyRight.AutoSize = true;
            this.lblCopyRight.BackColor = System.Drawing.Color.Transparent;
            this.lblCopyRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCopyRight.ForeColor = System.Drawing.Color.White;
            this.lblCopyRight.Location = new System.Drawing.Point(234, 144);
            this.lblCopyRight.Name = "lblCopyRight";
            this.lblCopyRight.Size = new System.Drawing.Size(342, 15);
            this.lblCopyRight.TabIndex = 8;
            this.lblCopyRight.Text = "Copyright (c) 2012 CALRODOR Software. All rights reserved.";
            // 
            // toolTip
            // 
            this.toolTip.IsBalloon = true;
            // 
            // frmSplash
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(669, 225);
            this.ControlBox = false;
            this.Controls.Add(this.panelSplash);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSplash";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TransparencyKey = System.Drawing.Color.FromArgb(1, 2, 3);
            this.Load += new System.EventHandler(this.frmSplash_Load);
            this.panelSplash.ResumeLayout(false);
            this.panelSplash.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer timerSplash;
        private System.Windows.Forms.Panel panelSplash;
        public System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lblCopyRight;
        private System.Windows.Forms.LinkLabel llEmail;
        private System.Windows.Forms.LinkLabel lblReg;
        private System.Windows.Forms.LinkLabel llWebsite;
        private System.Windows.Forms.Label lblRegMsg;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TextBox txtLicense;
        private System.Windows.Forms.Label lblLicense;
    }
}
