namespace CALRODOR
{
    partial class frmWinFrame : global::System.Windows.Forms.Form
    {
        private frmAppBar _frmAppBar;
        private frmMain _frmMain;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private global::System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new global::System.ComponentModel.Container();
            this.ctMenuStrip = new global::System.Windows.Forms.ContextMenuStrip(this.components);
            this.excludeFromAutoAlignToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.unExcludeFromAutoAlignToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new global::System.Windows.Forms.ToolStripSeparator();
            this.appbarSizeToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.tiniestToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.tinyToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.smallestToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.smallToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.mediumToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.largeToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.largestToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.dockPositionToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.topToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.bottomToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.activationTabPositionToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.leftToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.leftMiddleToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.middleToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.middleRightToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.rightToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new global::System.Windows.Forms.ToolStripSeparator();
            this.autoAlignStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.autoScrollToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.toolTipToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new global::System.Windows.Forms.ToolStripSeparator();
            this.optoinsToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new global::System.Windows.Forms.ToolStripSeparator();
            this.viewHelpToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.CALRODORHomeToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new global::System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.aboutStripSeparator = new global::System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.closeMenuToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new global::System.Windows.Forms.ToolStripSeparator();
            this.ctMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctMenuStrip
            // 
            this.ctMenuStrip.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.excludeFromAutoAlignToolStripMenuItem,
            this.unExcludeFromAutoAlignToolStripMenuItem,
            this.toolStripSeparator2,
            this.appbarSizeToolStripMenuItem,
            this.dockPositionToolStripMenuItem,
            this.activationTabPositionToolStripMenuItem,
            this.toolStripSeparator3,
            this.autoAlignStripMenuItem,
            this.autoScrollToolStripMenuItem,
            this.toolTipToolStripMenuItem,
            this.toolStripSeparator4,
            this.optoinsToolStripMenuItem,
            this.toolStripSeparator1,
            this.viewHelpToolStripMenuItem,
            this.CALRODORHomeToolStripMenuItem,
            this.toolStripSeparator5,
            this.aboutToolStripMenuItem,
            this.aboutStripSeparator,
            this.closeMenuToolStripMenuItem,
            this.toolStripSeparator6,
            this.exitToolStripMenuItem});
            this.ctMenuStrip.Name = "ctMenuStrip";
            this.ctMenuStrip.Size = new global::System.Drawing.Size(204, 376);
            this.ctMenuStrip.Closing += new global::System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.ctMenuStrip_Closing);
            this.ctMenuStrip.Opening += new global::System.ComponentModel.CancelEventHandler(this.ctMenuStrip_Opening);
            // 
            // excludeFromAutoAlignToolStripMenuItem
            // 
            this.excludeFromAutoAlignToolStripMenuItem.Name = "excludeFromAutoAlignToolStripMenuItem";
            this.excludeFromAutoAlignToolStripMenuItem.Size = new global::System.Drawing.Size(203, 22);
            this.excludeFromAutoAlignToolStripMenuItem.Text = "Exclude from Auto Align";
            this.excludeFromAutoAlignToolStripMenuItem.Click += new global::System.EventHandler(this.excludeFromAutoAlignToolStripMenuItem_Click);
            // 
            // unExcludeFromAutoAlignToolStripMenuItem
            // 
            this.unExcludeFromAutoAlignToolStripMenuItem.Name = "unExcludeFromAutoAlignToolStripMenuItem";
            this.unExcludeFromAutoAlignToolStripMenuItem.Size = new global::System.Drawing.Size(203, 22);
            this.unExcludeFromAutoAlignToolStripMenuItem.Text = "Include in Auto Align";
            this.unExcludeFromAutoAlignToolStripMenuItem.Click += new global::System.EventHandler(this.unExcludeFromAutoAlignToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new global::System.Drawing.Size(200, 6);
            // 
            // appbarSizeToolStripMenuItem
            // 
            this.appbarSizeToolStripMenuItem.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.tiniestToolStripMenuItem,
            this.tinyToolStripMenuItem,
            this.smallestToolStripMenuItem,
            this.smallToolStripMenuItem,
            this.mediumToolStripMenuItem,
            this.largeToolStripMenuItem,
            this.largestToolStripMenuItem});
            this.appbarSizeToolStripMenuItem.Name = "appbarSizeToolStripMenuItem";
            this.appbarSizeToolStripMenuItem.Size = new global::System.Drawing.Size(203, 22);
            this.appbarSizeToolStripMenuItem.Text = "Appbar Size";
            // 
            // tiniestToolStripMenuItem
            // 
            this.tiniestToolStripMenuItem.Name = "tiniestToolStripMenuItem";
            this.tiniestToolStripMenuItem.Size = new global::System.Drawing.Size(119, 22);
            this.tiniestToolStripMenuItem.Text = "Tiniest";
            this.tiniestToolStripMenuItem.Click += new global::System.EventHandler(this.tiniestToolStripMenuItem_Click);
            // 
            // tinyToolStripMenuItem
            // 
            this.tinyToolStripMenuItem.Name = "tinyToolStripMenuItem";
            this.tinyToolStripMenuItem.Size = new global::System.Drawing.Size(119, 22);
            this.tinyToolStripMenuItem.Text = "Tiny";
            this.tinyToolStripMenuItem.Click += new global::System.EventHandler(this.tinyToolStripMenuItem_Click);
            // 
            // smallestToolStripMenuItem
            // 
            this.smallestToolStripMenuItem.Name = "smallestToolStripMenuItem";
            this.smallestToolStripMenuItem.Size = new global::System.Drawing.Size(119, 22);
            this.smallestToolStripMenuItem.Text = "Smallest";
            this.smallestToolStripMenuItem.Click += new global::System.EventHandler(this.smallestToolStripMenuItem_Click);
            // 
            // smallToolStripMenuItem
            // 
            this.smallToolStripMenuItem.Name = "smallToolStripMenuItem";
            this.smallToolStripMenuItem.Size = new global::System.Drawing.Size(119, 22);
            this.smallToolStripMenuItem.Text = "Small";
            this.smallToolStripMenuItem.Click += new global::System.EventHandler(this.smallToolStripMenuItem_Click);
            // 
            // mediumToolStripMenuItem
            // 
            this.mediumToolStripMenuItem.Name = "mediumToolStripMenuItem";
            this.mediumToolStripMenuItem.Size = new global::System.Drawing.Size(119, 22);
            this.mediumToolStripMenuItem.Text = "Medium";
            this.mediumToolStripMenuItem.Click += new global::System.EventHandler(this.mediumToolStripMenuItem_Click);
            // 
            // largeToolStripMenuItem
            // 
            this.largeToolStripMenuItem.Name = "largeToolStripMenuItem";
            this.largeToolStripMenuItem.Size = new global::System.Drawing.Size(119, 22);
            this.largeToolStripMenuItem.Text = "Large";
            this.largeToolStripMenuItem.Click += new global::System.EventHandler(this.largeToolStripMenuItem_Click);
            // 
            // largestToolStripMenuItem
            // 
            this.largestToolStripMenuItem.Name = "largestToolStripMenuItem";
            this.largestToolStripMenuItem.Size = new global::System.Drawing.Size(119, 22);
            this.largestToolStripMenuItem.Text = "Largest";
            this.largestToolStripMenuItem.Click += new global::System.EventHandler(this.largestToolStripMenuItem_Click);
            // 
            // dockPositionToolStripMenuItem
            // 
            this.dockPositionToolStripMenuItem.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.topToolStripMenuItem,
            this.bottomToolStripMenuItem});
            this.dockPositionToolStripMenuItem.Name = "dockPositionToolStripMenuItem";
            this.dockPositionToolStripMenuItem.Size = new global::System.Drawing.Size(203, 22);
            this.dockPositionToolStripMenuItem.Text = "Appbar Dock Postion";
            // 
            // topToolStripMenuItem
            // 
            this.topToolStripMenuItem.Name = "topToolStripMenuItem";
            this.topToolStripMenuItem.Size = new global::System.Drawing.Size(114, 22);
            this.topToolStripMenuItem.Text = "Top";
            this.topToolStripMenuItem.Click += new global::System.EventHandler(this.topToolStripMenuItem_Click);
            // 
            // bottomToolStripMenuItem
            // 
            this.bottomToolStripMenuItem.Name = "bottomToolStripMenuItem";
            this.bottomToolStripMenuItem.Size = new global::System.Drawing.Size(114, 22);
            this.bottomToolStripMenuItem.Text = "Bottom";
            this.bottomToolStripMenuItem.Click += new global::System.EventHandler(this.bottomToolStripMenuItem_Click);
            // 
            // activationTabPositionToolStripMenuItem
            // 
            this.activationTabPositionToolStripMenuItem.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.leftToolStripMenuItem,
            this.leftMiddleToolStripMenuItem,
            this.middleToolStripMenuItem,
            this.middleRightToolStripMenuItem,
            this.rightToolStripMenuItem});
            this.activationTabPositionToolStripMenuItem.Name = "activationTabPositionToolStripMenuItem";
            this.activationTabPositionToolStripMenuItem.Size = new global::System.Drawing.Size(203, 22);
            this.activationTabPositionToolStripMenuItem.Text = "Activation Tab Position";
            // 
            // leftToolStripMenuItem
            // 
            this.leftToolStripMenuItem.Name = "leftToolStripMenuItem";
            this.leftToolStripMenuItem.Size = new global::System.Drawing.Size(142, 22);
            this.leftToolStripMenuItem.Text = "Left";
            this.leftToolStripMenuItem.Click += new global::System.EventHandler(this.leftToolStripMenuItem_Click);
            // 
            // leftMiddleToolStripMenuItem
            // 
            this.leftMiddleToolStripMenuItem.Name = "leftMiddleToolStripMenuItem";
            this.leftMiddleToolStripMenuItem.Size = new global::System.Drawing.Size(142, 22);
            this.leftMiddleToolStripMenuItem.Text = "Left Middle";
            this.leftMiddleToolStripMenuItem.Click += new global::System.EventHandler(this.leftMiddleToolStripMenuItem_Click);
            // 
            // middleToolStripMenuItem
            // 
            this.middleToolStripMenuItem.Name = "middleToolStripMenuItem";
            this.middleToolStripMenuItem.Size = new global::System.Drawing.Size(142, 22);
            this.middleToolStripMenuItem.Text = "Middle";
            this.middleToolStripMenuItem.Click += new global::System.EventHandler(this.middleToolStripMenuItem_Click);
            // 
            // middleRightToolStripMenuItem
            // 
            this.middleRightToolStripMenuItem.Name = "middleRightToolStripMenuItem";
            this.middleRightToolStripMenuItem.Size = new global::System.Drawing.Size(142, 22);
            this.middleRightToolStripMenuItem.Text = "Middle Right";
            this.middleRightToolStripMenuItem.Click += new global::System.EventHandler(this.middleRightToolStripMenuItem_Click);
            // 
            // rightToolStripMenuItem
            // 
            this.rightToolStripMenuItem.Name = "rightToolStripMenuItem";
            this.rightToolStripMenuItem.Size = new global::System.Drawing.Size(142, 22);
            this.rightToolStripMenuItem.Text = "Right";
            this.rightToolStripMenuItem.Click += new global::System.EventHandler(this.rightToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new global::System.Drawing.Size(200, 6);
            // 
            // autoAlignStripMenuItem
            // 
            this.autoAlignStripMenuItem.Name = "autoAlignStripMenuItem";
            this.autoAlignStripMenuItem.Size = new global::System.Drawing.Size(203, 22);
            this.autoAlignStripMenuItem.Text = "Auto Align";
            this.autoAlignStripMenuItem.Click += new global::System.EventHandler(this.autoAlignStripMenuItem_Click);
            // 
            // autoScrollToolStripMenuItem
            // 
            this.autoScrollToolStripMenuItem.Name = "autoScrollToolStripMenuItem";
            this.autoScrollToolStripMenuItem.Size = new global::System.Drawing.Size(203, 22);
            this.autoScrollToolStripMenuItem.Text = "Auto Scroll";
            this.autoScrollToolStripMenuItem.Click += new global::System.EventHandler(this.autoScrollToolStripMenuItem_Click);
            // 
            // toolTipToolStripMenuItem
            // 
            this.toolTipToolStripMenuItem.Name = "toolTipToolStripMenuItem";
            this.toolTipToolStripMenuItem.Size = new global::System.Drawing.Size(203, 22);
            this.toolTipToolStripMenuItem.Text = "Tool Tips";
            this.toolTipToolStripMenuItem.Click += new global::System.EventHandler(this.toolTipToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new global::System.Drawing.Size(200, 6);
            // 
            // optoinsToolStripMenuItem
            // 
            this.optoinsToolStripMenuItem.Name = "optoinsToolStripMenuItem";
            this.optoinsToolStripMenuItem.Size = new global::System.Drawing.Size(203, 22);
            this.optoinsToolStripMenuItem.Text = "&Options...";
            this.optoinsToolStripMenuItem.Click += new global::System.EventHandler(this.optoinsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new global::System.Drawing.Size(200, 6);
            // 
            // viewHelpToolStripMenuItem
            // 
            this.viewHelpToolStripMenuItem.Name = "viewHelpToolStripMenuItem";
            this.viewHelpToolStripMenuItem.Size = new global::System.Drawing.Size(203, 22);
            this.viewHelpToolStripMenuItem.Text = "View Help";
            this.viewHelpToolStripMenuItem.Click += new global::System.EventHandler(this.viewHelpToolStripMenuItem_Click);
            // 
            // CALRODORHomeToolStripMenuItem
            // 
            this.CALRODORHomeToolStripMenuItem.Name = "CALRODORHomeToolStripMenuItem";
            this.CALRODORHomeToolStripMenuItem.Size = new global::System.Drawing.Size(203, 22);
            this.CALRODORHomeToolStripMenuItem.Text = "Visit CALRODOR &Home Page";
            this.CALRODORHomeToolStripMenuItem.Click += new global::System.EventHandler(this.CALRODORHomeToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new global::System.Drawing.Size(200, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new global::System.Drawing.Size(203, 22);
            this.aboutToolStripMenuItem.Text = "&About...";
            this.aboutToolStripMenuItem.Click += new global::System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // aboutStripSeparator
            // 
            this.aboutStripSeparator.Name = "aboutStripSeparator";
            this.aboutStripSeparator.Size = new global::System.Drawing.Size(200, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new global::System.Drawing.Size(203, 22);
            this.exitToolStripMenuItem.Text = "&Exit Program";
            this.exitToolStripMenuItem.Click += new global::System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // closeMenuToolStripMenuItem
            // 
            this.closeMenuToolStripMenuItem.Name = "closeMenuToolStripMenuItem";
            this.closeMenuToolStripMenuItem.Size = new global::System.Drawing.Size(203, 22);
            this.closeMenuToolStripMenuItem.Text = "&Close Menu";
            this.closeMenuToolStripMenuItem.Click += new global::System.EventHandler(this.closeMenuToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new global::System.Drawing.Size(200, 6);
            // 
            // frmWinFrame
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(2)))), ((int)(((byte)(3)))));
            this.ClientSize = new System.Drawing.Size(322, 191);
            this.ControlBox = false;
            this.ForeColor = global::System.Drawing.SystemColors.ControlText;
            this.Location = new global::System.Drawing.Point(100, 100);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWinFrame";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(1)))), ((int)(((byte)(2)))), ((int)(((byte)(3)))));
            this.MouseDown += new global::System.Windows.Forms.MouseEventHandler(this.frmWinFrame_MouseDown);
            this.MouseMove += new global::System.Windows.Forms.MouseEventHandler(this.frmWinFrame_MouseMove);
            this.MouseUp += new global::System.Windows.Forms.MouseEventHandler(this.frmWinFrame_MouseUp);
            this.ctMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        public global::System.Windows.Forms.ContextMenuStrip ctMenuStrip;
        private global::System.Windows.Forms.ToolStripMenuItem excludeFromAutoAlignToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripMenuItem unExcludeFromAutoAlignToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private global::System.Windows.Forms.ToolStripMenuItem appbarSizeToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripMenuItem tiniestToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripMenuItem tinyToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripMenuItem smallestToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripMenuItem smallToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripMenuItem mediumToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripMenuItem largeToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripMenuItem largestToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripMenuItem dockPositionToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripMenuItem topToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripMenuItem bottomToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripMenuItem activationTabPositionToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripMenuItem leftToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripMenuItem leftMiddleToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripMenuItem middleToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripMenuItem middleRightToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripMenuItem rightToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private global::System.Windows.Forms.ToolStripMenuItem toolTipToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripMenuItem autoScrollToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private global::System.Windows.Forms.ToolStripMenuItem optoinsToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripSeparator aboutStripSeparator;
        private global::System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripMenuItem autoAlignStripMenuItem;
        private global::System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private global::System.Windows.Forms.ToolStripMenuItem viewHelpToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripMenuItem CALRODORHomeToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private global::System.Windows.Forms.ToolStripMenuItem closeMenuToolStripMenuItem;
        private global::System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
    }
}
