using System;
using System.Windows.Forms;

namespace CALRODOR {
    /// <summary>
    /// Hidden form behind the tray icon. Its caption is the single-instance caption that a second
    /// copy looks for, so it is created once and never shown. The icon's menu and double click
    /// bring back the settings window, which hides to the tray.
    /// </summary>
    internal class frmTray : Form {
        private frmMain _frmMain;
        /// <summary>
        /// Top of the settings window while it is hidden: far above the screen.
        /// </summary>
        public int fTopHide = -32000;
        /// <summary>
        /// Top of the settings window to restore; frmMain.SaveTop keeps it current.
        /// </summary>
        public int _frmMainTop = 0;
        private NotifyIcon niTray;
        private ContextMenuStrip ctTray;
        private ToolStripMenuItem mnuOptions;
        private ToolStripMenuItem mnuExit;
        private System.ComponentModel.IContainer components;
        internal frmTray(frmMain fMain) {
            _frmMain = fMain;
            InitializeComponent();
            niTray.Icon = _frmMain.Icon;
            Text = frmMain.g_CALRODORSingleInstanceCaption;
            // The icon leaves the notification area when the program ends.
            _frmMain.FormClosed += delegate { Dispose(); };
        }
        /// <summary>
        /// The start balloon on the tray icon.
        /// </summary>
        public void ShowInitTip() {
            niTray.ShowBalloonTip(5000, frmMain.g_AppNameAndVer, "CALRODOR Desktop is running. Right click this icon for options.", ToolTipIcon.Info);
        }
        /// <summary>
        /// Moves the settings window off screen and hides it. On the first call, at start, its
        /// current Top is kept as the one to restore.
        /// </summary>
        public void HideAppWindow(bool atStart) {
            if (atStart) {
                _frmMainTop = _frmMain.Top;
            }
            _frmMain.Top = fTopHide;
            _frmMain.Hide();
        }
        public void ShowAppWindow() {
            _frmMain.Top = _frmMainTop;
            _frmMain.WindowState = FormWindowState.Normal;
            _frmMain.Show();
            _frmMain.Activate();
        }
        private void mnuOptions_Click(object sender, EventArgs e) {
            ShowAppWindow();
        }
        /// <summary>
        /// Exits as the settings window's Exit App does once confirmed.
        /// </summary>
        private void mnuExit_Click(object sender, EventArgs e) {
            _frmMain.ExitApp = true;
            _frmMain.Close();
        }
        protected override void Dispose(bool disposing) {
            if (disposing) {
                niTray.Visible = false;
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            niTray = new NotifyIcon(components);
            ctTray = new ContextMenuStrip(components);
            mnuOptions = new ToolStripMenuItem();
            mnuExit = new ToolStripMenuItem();
            ctTray.SuspendLayout();
            SuspendLayout();
            mnuOptions.Name = "mnuOptions";
            mnuOptions.Text = "Options...";
            mnuOptions.Click += new EventHandler(mnuOptions_Click);
            mnuExit.Name = "mnuExit";
            mnuExit.Text = "Exit Program";
            mnuExit.Click += new EventHandler(mnuExit_Click);
            ctTray.Items.AddRange(new ToolStripItem[] { mnuOptions, mnuExit });
            ctTray.Name = "ctTray";
            niTray.ContextMenuStrip = ctTray;
            niTray.Text = frmMain.g_AppNameAndVer;
            niTray.Visible = true;
            niTray.DoubleClick += new EventHandler(mnuOptions_Click);
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(120, 40);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "frmTray";
            ShowInTaskbar = false;
            ctTray.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
