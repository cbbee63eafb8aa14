/*
 * Left-docked app bar form that shows a scaled thumbnail of the desktop window while the bar is
 * showing. A 1 ms timer drives the bar's sliding and, on each tick, builds the thumbnail data when
 * the bar becomes visible and frees it when the bar hides. With composition on, the thumbnail is a
 * DWM thumbnail registered against this form; with it off, a bitmap of the window is captured and
 * drawn in Paint. Once the Appbar object exists, every window message is passed on to it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Win32Api;
using System.Drawing;
using CALRODORManagerLib;

namespace CALRODOR {
    internal class frmSideBar : Form {
        internal AppBarLib.Appbar g_aBar;
        private WindowManager g_wm;
        private struct ThumbInfo {
            public IntPtr tPtr;
            public IntPtr hWnd;
            public RECT dcRect;
            public RECT scRect;
            public Image Img;
        }
        /// <summary>
        /// Null while no thumbnails exist; otherwise one entry per displayed window.
        /// </summary>
        private ThumbInfo[] ThumbData;
        private bool g_thumbsOn;
        /// <summary>
        /// Re-entrancy guard for the timer handler.
        /// </summary>
        private bool inTimer;
        private IContainer components;
        private Timer BarTimer;
        /// <summary>
        /// Queried live on each use, so a composition change between calls changes the paint path.
        /// </summary>
        public bool DWMOn { get { return DwmApi.DwmIsCompositionEnabled(); } }
        public int g_frameBorderLeft = 6;
        public int g_frameBorderTop = 6;
        public int g_frameBorderRight = 6;
        public int g_frameBorderBottom = 6;
        public int g_Width = 200;
        private bool g_useThumbs = true;
        private frmSideBar(WindowManager wm) {
            InitializeComponent();
            g_wm = wm;
            if (!DWMOn) {
                DoubleBuffered = true;
            }
            // Reading Handle here forces the window handle to be created during construction.
            g_wm.ExcludeWnds.Add(new WindowManager.WndExcludeInfo(Handle));
        }
        private void frmSideBar_Load(object sender, EventArgs e) {
            // Created in Load rather than the constructor, so g_aBar is null until then; WndProc
            // and the timer check for that.
            g_aBar = new AppBarLib.Appbar(this, BarTimer, AppBarLib.Appbar.DockPosition.left, g_Width, 0, 60, 0);
            g_aBar.OwnerDrawGlass = false;
            g_aBar.BarSlideEnd += g_aBar_BarSlideEnd;
        }
        private void frmSideBar_Paint(object sender, PaintEventArgs e) {
            // Under composition the DWM draws the thumbnails itself, so only the bitmap path
            // paints here.
            if (DWMOn) { return; }
            if (ThumbData != null) {
                for (int thumb = 0; thumb < ThumbData.GetLength(0); thumb++) {
                    if (ThumbData[thumb].Img != null) {
                        e.Graphics.DrawImage(ThumbData[thumb].Img, ThumbData[thumb].dcRect.left, ThumbData[thumb].dcRect.top);
                    }
                }
            }
        }
        protected override void WndProc(ref Message msg) {
            bool handled = false;
            if (!handled) {
                base.WndProc(ref msg);
                if (g_aBar != null) {
                    g_aBar.WndProc(ref msg);
                }
            }
        }
        private void g_aBar_BarSlideEnd(object sender, AppBarLib.SlideEventArgs e) {
        }
        private void g_wm_ArrangeAlignAndDisplayWindows_HaveNewWindows(object sender) {
        }
        private void BarTimer_Tick(object sender, EventArgs e) {
            // A tick arriving while a previous one is still inside the handler is skipped, so
            // sliding and thumbnail work never nest.
            if (!inTimer) {
                inTimer = true;
                if (g_aBar != null) {
                    g_aBar.HandleSliding();
                    HandleDisplayBar();
                }
                inTimer = false;
            }
        }
        /// <summary>
        /// Acts only on transitions: thumbnails are built when the bar shows and g_thumbsOn is
        /// false, and freed when it hides and g_thumbsOn is true.
        /// </summary>
        private void HandleDisplayBar() {
            if (g_aBar.BarShowing) {
                if (!g_thumbsOn) {
                    DrawThumbs(true);
                }
            } else {
                if (g_thumbsOn) {
                    FreeThumbData();
                }
            }
        }
        /// <summary>
        /// Rebuilds ThumbData from scratch: existing thumbnails are freed first, a ten-slot array
        /// is allocated, slot 0 is filled for the desktop window, and the array is then trimmed to
        /// one entry.
        /// </summary>
        public void DrawThumbs(bool refresh = false) {
            int thumb = 0;
            int lastThumb = 9;
            FreeThumbData();

            ThumbData = new ThumbInfo[lastThumb + 1];
            /* proportionate to screen */

            double screenWidth = System.Windows.Forms.Screen.FromHandle(Handle).Bounds.Width;
            // The thumbnail fills the client width minus the left and right frame borders; the
            // scale maps screen pixels to that width.
            double appWidth = g_aBar.ClientWidth - (g_frameBorderLeft + g_frameBorderRight);
            // Example: a 1920-pixel screen and a 200-pixel client give appWidth 188 and screenMult
            // about 0.098.
            double screenMult = appWidth / screenWidth;

            //prog man
            ThumbData[thumb].hWnd = g_wm.GetProgmanWindowHandle();
            double top, left, bottom, right, t, b, l, r;
            Rectangle rect = WinAPI.GetWindowRect(ThumbData[thumb].hWnd);
            top = rect.Top;
            // Each edge is scaled and then offset by the frame border; a 1920×1080 window at the
            // origin maps to left 6, top 6, right 194, bottom 111 (105.75 + 6, truncated).
            t = (screenMult * top) + g_frameBorderTop;
            bottom = rect.Bottom;
            b = (screenMult * bottom) + g_frameBorderTop;
            left = rect.Left;
            l = (screenMult * left) + g_frameBorderLeft;
            right = rect.Right;
            r = (screenMult * right) + g_frameBorderLeft;
            // Source area is the whole window from its own origin, in unscaled pixels.
            ThumbData[thumb].scRect = new RECT(0, 0, (int)right - (int)left, (int)bottom - (int)top);
            ThumbData[thumb].dcRect = new RECT((int)l, (int)t, (int)r, (int)b);
            if (DWMOn) {
                // A destination with no width or height gets no DWM thumbnail, and tPtr is left as
                // IntPtr.Zero.
                if (ThumbData[thumb].dcRect.width > 0 && ThumbData[thumb].dcRect.height > 0) {
                    ThumbData[thumb].tPtr = DwmApi.DrawWindowThumbDWM(ThumbData[thumb].hWnd, Handle,
                                                                         ThumbData[thumb].dcRect, ThumbData[thumb].scRect);
                } else {
                    ThumbData[thumb].tPtr = IntPtr.Zero;
                }
            } else {
                if (ThumbData[thumb].dcRect.width > 0 && ThumbData[thumb].dcRect.height > 0) {
                    // With g_useThumbs false the slot keeps Img null, so Paint draws nothing for
                    // it.
                    if (g_useThumbs) {
                        ThumbData[thumb].Img = DwmApi.GetWindowBmp(ThumbData[thumb].hWnd, ThumbData[thumb].dcRect,
                                                                      ThumbData[thumb].scRect, false);
                    }
                } else {
                    ThumbData[thumb].Img = null;
                }
            }
            thumb = 1;
            g_thumbsOn = true;
            if (thumb == 0) {
                ThumbData = null;
            } else {
                // thumb counts the filled slots, so the unused tail of the ten-slot array is
                // dropped here.
                Array.Resize<ThumbInfo>(ref ThumbData, thumb);
            }
        }
        /// <summary>
        /// Frees every slot, then clears the array and the showing flag so HandleDisplayBar will
        /// rebuild on the next show.
        /// </summary>
        private void FreeThumbData() {
            int thumb = 0;
            if (ThumbData != null) {
                for (thumb = 0; thumb < (ThumbData.GetLength(0)); thumb++) {
                    FreeThumb(ref ThumbData[thumb]);
                }

                ThumbData = null;
            }
            g_thumbsOn = false;
        }
        private void FreeThumb(ref ThumbInfo thumb) {
            // The DWM thumbnail belongs to this form and is released even when its source window
            // is gone; the bitmap only while the source window still exists.
            DwmApi.FreeWindowThumbDWM(ref thumb.tPtr);
            if (WinAPI.IsWindow(thumb.hWnd)) {
                if (thumb.Img != null) {
                    thumb.Img.Dispose();
                }
                thumb.Img = null;
            }
        }
        private void frmSideBar_MouseUp(object sender, MouseEventArgs e) {
            if (e.Button == System.Windows.Forms.MouseButtons.Left) {
                int desktopWidth = Screen.FromHandle(Handle).Bounds.Width;
                // A left click asks the window manager to shift windows to one screen width past
                // DesktopLeft.
                g_wm.ShiftWindows(g_wm.DesktopLeft + desktopWidth);
            }
        }
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            components = new Container();
            BarTimer = new Timer(components);
            SuspendLayout();
            BarTimer.Interval = 1;
            BarTimer.Tick += new EventHandler(BarTimer_Tick);
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            ClientSize = new Size(640, 234);
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmSideBar";
            ShowIcon = false;
            ShowInTaskbar = false;
            TopMost = true;
            Load += new EventHandler(frmSideBar_Load);
            Paint += new PaintEventHandler(frmSideBar_Paint);
            MouseUp += new MouseEventHandler(frmSideBar_MouseUp);
            ResumeLayout(false);
        }
    }
}
