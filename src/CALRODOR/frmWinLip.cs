using System;
using System.Windows.Forms;
using Win32Api;
using System.Drawing.Drawing2D;

namespace CALRODOR {
    /// <summary>
    /// Translucent tab at the screen edge. Moving the mouse over it asks the app bar to slide in,
    /// which is how the bar is opened from the tab.
    /// </summary>
    internal class frmWinLip : Form {
        private frmAppBar _frmAppBar;
        public int fLeft;
        public int fTop;
        private System.ComponentModel.IContainer components;
        internal frmWinLip(frmAppBar abar) {
            InitializeComponent();
            _frmAppBar = abar;
            if (DwmApi.DwmIsCompositionEnabled()) {
                // Glass is applied only when composition is enabled at construction time.
                DwmApi.GlassOnClientArea(this, false, -1, -1, -1, -1);
            }
        }
        private void frmWinLip_MouseMove(object sender, MouseEventArgs e) {
            // Any mouse movement over the lip puts the bar's slide logic into its mouse-move mode.
            _frmAppBar.g_aBar.BarSlideSetMode((int)Messages.WM_MOUSEMOVE);
        }
        /// <summary>
        /// Default processing runs first, then the app bar sees the same message. g_aBar stays null
        /// until the app bar form has loaded, hence the check.
        /// </summary>
        protected override void WndProc(ref Message msg) {
            bool handled = false;
            if (!handled) {
                base.WndProc(ref msg);
                if (_frmAppBar.g_aBar != null) {
                    _frmAppBar.g_aBar.WndProc(ref msg);
                }
            }
        }
        /// <summary>
        /// Places and sizes the lip from the app settings; horizontal placement depends on the tab
        /// position, vertical placement on the dock position.
        /// </summary>
        public void LipMove() {
            const int LipHeight = 150;
            const int LipThickness = 7;
            // Width here is the lip's width before it is resized further down, so the offsets use
            // the previous size.
            switch (_frmAppBar.frmMain.AppSettings.ATabPos) {
                case ActivateTabPositions.Left:
                    fLeft = 10;
                    break;
                case ActivateTabPositions.LeftMiddle:
                    // Example with a 1920-pixel app bar and a 192-pixel lip: the free span is
                    // 1728, giving LeftMiddle 432, Middle 864, MiddleRight 1296 and Right 1718.
                    fLeft = (_frmAppBar.Width - Width) / 4;
                    break;
                case ActivateTabPositions.Middle:
                    fLeft = (_frmAppBar.Width - Width) / 2;
                    break;
                case ActivateTabPositions.MiddleRight:
                    fLeft = (_frmAppBar.Width - Width) / 4;
                    fLeft += (_frmAppBar.Width - Width) / 2;
                    break;
                case ActivateTabPositions.Right:
                    fLeft = (_frmAppBar.Width - Width) - 10;
                    break;
            }
            switch (_frmAppBar.frmMain.AppSettings.DockPosition) {
                case DockPosition.Top:
                    // Top dock puts the lip 150 pixels above y = 0, leaving only its bottom
                    // 7-pixel strip at the edge.
                    fTop = (-1 * LipHeight);
                    break;
                case DockPosition.Bottom:
                    // Bottom dock leaves only the top 7 pixels above the bottom of the screen;
                    // other dock positions keep the previous fTop.
                    fTop = System.Windows.Forms.Screen.FromHandle(Handle).Bounds.Height - LipThickness;
                    break;
            }
            // The lip is one tenth of the screen wide and 157 pixels tall (150 hidden plus 7
            // showing).
            int width = System.Windows.Forms.Screen.FromHandle(Handle).Bounds.Width / 10;
            Size = new System.Drawing.Size(width, (LipHeight + LipThickness));
            Location = new System.Drawing.Point(fLeft, fTop);
        }
        public void LipMakeTop() {
            TopMost = true;
        }
        public void BringFront() {
            Win32Api.WinAPI.BringWindowToFront(Handle);
        }
        /// <summary>
        /// Each show or hide brings the lip to the front and makes it topmost again so other
        /// windows do not cover it.
        /// </summary>
        private void frmWinLip_VisibleChanged(object sender, EventArgs e) {
            BringFront();
            TopMost = true;
        }
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.ActiveCaption;
            ClientSize = new System.Drawing.Size(180, 23);
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmWinLip";
            Opacity = 0.65;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            VisibleChanged += new EventHandler(frmWinLip_VisibleChanged);
            MouseMove += new MouseEventHandler(frmWinLip_MouseMove);
            ResumeLayout(false);
        }
    }
}
