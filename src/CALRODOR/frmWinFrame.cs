/*
 * A window that sits over the appbar panel and hands almost everything it receives to the owning
 * frmAppBar: mouse events, context-menu events and window messages. Its BackColor equals its
 * TransparencyKey, so its background shows through. Mouse positions are converted from this
 * window's client space into the appbar's client space before being relayed, unless the main form
 * reports InReset. The appbar decides the frame's size and placement by calling FrameResize and
 * FrameMove. Every mouse handler reads _frmMain without a null check, so the appbar passed to the
 * constructor must already have frmMain set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Win32Api;

//Windows Forms version

namespace CALRODOR
{
    /// <summary>
    /// Docked frame
    /// </summary>
    internal partial class frmWinFrame : Form
    {
        /// <summary>
        /// Initialize form
        /// </summary>
        /// <param name="abar">Appbar</param>
        internal frmWinFrame(frmAppBar abar)
        {
            // Designer setup runs first, and then the appbar and its main form are stored for the
            // handlers below to use.
            InitializeComponent();
            _frmAppBar = abar;
            _frmMain = abar.frmMain;
        }

        /// <summary>
        /// Translate mouse pointer from form coordinate into appbar coordinates and relay mousedown event to appbar process
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Event parameters of type MouseEventArgs</param>
        private void frmWinFrame_MouseDown(object sender, MouseEventArgs e)
        {
            // While the main form is in reset the press is dropped entirely. Otherwise the
            // appbar's own handler receives it with appbar-relative coordinates and this form as
            // sender.
            if (!(_frmMain.InReset))
            {
                _frmAppBar.frmAppBar_MouseDown(sender, FrameMouseTranslate(e));
            }
        }

        /// <summary>
        /// Translate mouse pointer from form coordinate into appbar coordinates and relay mousemove event to appbar process
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Event parameters of type MouseEventArgs</param>
        private void frmWinFrame_MouseMove(object sender, MouseEventArgs e)
        {
            if (!(_frmMain.InReset))
            {
                _frmAppBar.frmAppBar_MouseMove(sender, FrameMouseTranslate(e));
            }
        }

        /// <summary>
        /// Translate mouse pointer from form coordinate into appbar coordinates and relay mouseup event to appbar process
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Event parameters of type MouseEventArgs</param>
        private void frmWinFrame_MouseUp(object sender, MouseEventArgs e)
        {
            if (!(_frmMain.InReset))
            {
                _frmAppBar.frmAppBar_MouseUp(sender, FrameMouseTranslate(e));
            }
        }

        /// <summary>
        /// Translate mouse pointer from form coordinate into appbar coordinates
        /// </summary>
        /// <param name="e">Event parameters of type MouseEventArgs</param>
        /// <returns>Translated mouse pointer reference of type MouseEventArgs</returns>
        private MouseEventArgs FrameMouseTranslate(MouseEventArgs e)
        {
            // The point goes from this window's client space to screen space, then into the
            // appbar's client space. For example, with this client origin at screen (300,40) and
            // the appbar's at (0,40), a click at (10,5) becomes screen (310,45) and then appbar
            // (310,5). During reset the coordinates pass through unchanged. Button, click count
            // and wheel delta are always copied as they are.
            POINT pt = new POINT(e.X, e.Y);
            if (!(_frmMain.InReset))
            {
                WinAPI.ClientToScreen(this.Handle, ref pt);
                WinAPI.ScreenToClient(_frmAppBar.Handle, ref pt);
            }
            return (new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta));
        }

        /// <summary>
        /// Resize frame to appbar size
        /// </summary>
        public void FrameResize()
        {
            // The width is the panel width plus one border on each side, so PanelWidth 300 with
            // BorderSize 4 gives 308. The height is PanelHeight alone, with no border added.
            this.Size = new Size(
                (_frmAppBar.PanelWidth + _frmAppBar.g_aBar.BorderSize * 2),
                _frmAppBar.PanelHeight);
        }

        /// <summary>
        ///  Move frame to position
        /// </summary>
        public void FrameMove(int fLeft)
        {
            // The left edge is the requested position minus the thumb shift, capped at
            // PanelLeftMax. Only the upper bound is enforced. For example, with shift 20 and max
            // 450, fLeft 300 gives 280 and fLeft 500 gives 450. The top is the thumb desktop
            // rectangle's top plus the appbar's Top.
            Rectangle scrArea = _frmAppBar.ThumbDesktopVirtualRect;
            int maxFLeft = _frmAppBar.PanelLeftMax;
            int Shift = _frmAppBar.PanelThumbShift;

            if ( fLeft - Shift <= maxFLeft)
                this.Location = new System.Drawing.Point(fLeft - Shift, scrArea.Top + _frmAppBar.Top);
            else
                this.Location = new System.Drawing.Point(maxFLeft, scrArea.Top + _frmAppBar.Top);
        }

        /// <summary>
        /// make frame topmost
        /// </summary>
        public void FrameMakeTop()
        {
            // This sets again the topmost flag that the designer already sets at creation, so
            // callers can apply it once more on demand.
            this.TopMost = true;
        }

        /// <summary>
        /// bring frame to front
        /// </summary>
        public void BringFront()
        {
            // This uses the window handle directly, so calling it creates the handle if it does
            // not exist yet.
            WinAPI.BringWindowToFront(this.Handle);
        }

        #region ContextMenu operations
        // main menu
        private void ctMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The appbar receives the same CancelEventArgs instance, so if it sets Cancel, this
            // form's menu stays closed.
            _frmAppBar.ctMenuStrip_Opening(sender, e);
        }

        private void ctMenuStrip_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            // Closing arguments are passed by reference in the same way, so the appbar can cancel
            // the close, for example to keep the menu open after a click.
            _frmAppBar.ctMenuStrip_Closing(sender, e);
        }

        /// <summary>
        /// This and every click handler below forward to the same-named appbar handler. The sender
        /// is this form's menu item, not the appbar's.
        /// </summary>
        private void excludeFromAutoAlignToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.excludeFromAutoAlignToolStripMenuItem_Click(sender, e);
        }
        
        private void unExcludeFromAutoAlignToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.unExcludeFromAutoAlignToolStripMenuItem_Click(sender, e);
        }
        
        /// <summary>
        /// The seven size entries each map to their own appbar handler, in menu order from Tiniest
        /// to Largest.
        /// </summary>
        private void tiniestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.tiniestToolStripMenuItem_Click(sender, e);
        }

        private void tinyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.tinyToolStripMenuItem_Click(sender, e);
        }

        private void smallestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.smallestToolStripMenuItem_Click(sender, e);
        }

        private void smallToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.smallToolStripMenuItem_Click(sender, e);
        }

        private void mediumToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.mediumToolStripMenuItem_Click(sender, e);
        }
        
        private void largeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.largeToolStripMenuItem_Click(sender, e);
        }

        private void largestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.largestToolStripMenuItem_Click(sender, e);
        }
        
        /// <summary>
        /// The two dock entries forward separately, so the appbar handles Top and Bottom in
        /// distinct methods.
        /// </summary>
        private void topToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.topToolStripMenuItem_Click(sender, e);
        }

        private void bottomToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.bottomToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// The five tab-position entries likewise forward one-to-one, from Left to Right.
        /// </summary>
        private void leftToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.leftToolStripMenuItem_Click(sender, e);
        }
        
        private void leftMiddleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.leftMiddleToolStripMenuItem_Click(sender, e);
        }

        private void middleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.middleToolStripMenuItem_Click(sender, e);
        }

        private void middleRightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.middleRightToolStripMenuItem_Click(sender, e);
        }

        private void rightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.rightToolStripMenuItem_Click(sender, e);
        }

        private void toolTipToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.toolTipToolStripMenuItem_Click(sender, e);
        }

        private void autoAlignStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.autoAlignStripMenuItem_Click(sender, e);
        }
        private void autoScrollToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.autoScrollToolStripMenuItem_Click(sender, e);
        }

        private void optoinsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.optoinsToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Exit is only relayed. Any shutdown is left to the appbar.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.exitToolStripMenuItem_Click(sender, e);
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.aboutToolStripMenuItem_Click(sender, e);
        }

        private void viewHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.viewHelpToolStripMenuItem_Click(sender, e);
        }

        private void CALRODORHomeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.CALRODORHomeToolStripMenuItem_Click(sender, e);
        }

        private void closeMenuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _frmAppBar.closeMenuToolStripMenuItem_Click(sender, e);
        }
        #endregion

        /// <summary>
        /// WndProc
        /// </summary>
        /// <param name="msg">Windows Message Parameter</param>
        protected override void WndProc(ref Message msg)
        {
            // When this flag is set, neither default processing nor the appbar relay happens for
            // the current message.
            Boolean SkipDefProc = false;
            int msg1 = msg.Msg;

            // Every hit test is answered as client area, so Windows never treats any point as a
            // caption or border. As a result, all mouse input arrives as the client mouse events
            // handled above.
            if (msg1 == (int)Messages.WM_NCHITTEST)
            {
                msg.Result = (IntPtr)1; // HTCLIENT
                SkipDefProc = true;
            }

            if (!(SkipDefProc))
            {
                // All other messages get default form processing first, and only then are they
                // passed on to the appbar.
                base.WndProc(ref msg);
                // This guards against messages delivered before the constructor has assigned
                // _frmAppBar.
                if (_frmAppBar != null)
                {
                    _frmAppBar.WndProcCaller(ref msg);
                }
            }
        }

    }
}
