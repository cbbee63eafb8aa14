/*
 * Shows a translucent, topmost tool window over the bar's thumb area and forwards its mouse input
 * to the owning frmAppBar after mapping each point into the bar's client coordinates. Only three
 * picture boxes are visible: a scroll handle and two buttons. The hidden ones only hold images,
 * which SelectImages copies into the visible three according to the bar size setting and the hover
 * state. A press on the scroll handle sets drag state on frmAppBar.frmMain, and the release clears
 * it. PanelResize and PanelMove take their size and position from the bar's thumb rectangles and
 * frame, and WndProc passes each message on to the bar after default handling.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Win32Api;


namespace CALRODOR
{
	internal class frmWinPanel : System.Windows.Forms.Form
	{
		
		/// <summary>
		/// The owning bar. Every handler and layout method reads its state through this field and
		/// its frmMain, so none of them work before the constructor assigns it.
		/// </summary>
		private frmAppBar _frmAppBar;

		public int borderAdjust;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// One of the three visible controls. The variants below it keep Visible false and only
		/// supply images.
		/// </summary>
		private System.Windows.Forms.PictureBox picScroll;

		private System.Windows.Forms.PictureBox picScrollNormal;

		private System.Windows.Forms.PictureBox picScrollHov;

		private System.Windows.Forms.PictureBox picScrollHov_Small;

		private System.Windows.Forms.PictureBox picScrollNormal_Small;

		private System.Windows.Forms.PictureBox picScrollHov_Medium;

		private System.Windows.Forms.PictureBox picScrollNormal_Medium;

		public System.Windows.Forms.ToolTip toolTipMain;

		private System.Windows.Forms.PictureBox picOptions;

		private System.Windows.Forms.PictureBox picOptionsNormal;

		private System.Windows.Forms.PictureBox picOptionsHov;

		private System.Windows.Forms.PictureBox picOptionsHov_Small;

		private System.Windows.Forms.PictureBox picOptionsNormal_Small;

		private System.Windows.Forms.PictureBox picMenuHov_Small;

		private System.Windows.Forms.PictureBox picMenuNormal_Small;

		private System.Windows.Forms.PictureBox picMenuHov;

		private System.Windows.Forms.PictureBox picMenuNormal;

		private System.Windows.Forms.PictureBox picMenu;

		internal frmWinPanel(frmAppBar abar)
		{
			base.MouseDown += new MouseEventHandler(this.frmWinPanel_MouseDown);
			base.MouseMove += new MouseEventHandler(this.frmWinPanel_MouseMove);
			base.MouseUp += new MouseEventHandler(this.frmWinPanel_MouseUp);
			this.InitializeComponent();
			this._frmAppBar = abar;
			// This value is copied once here and does not follow later changes to BorderSize.
			this.borderAdjust = this._frmAppBar.g_aBar.BorderSize;
			// The panel shares the bar's context menu, so a right-click here opens the same menu
			// that picMenu_Click shows.
			base.ContextMenuStrip = this._frmAppBar.ctMenuStrip;
			// The cast requires the resource image to be a Bitmap. MakeTransparent changes that
			// bitmap in place, and picOptions is then pointed at the same object.
			Bitmap bitmap = (Bitmap)this.picOptionsNormal.Image;
			// White becomes transparent only in these two normal bitmaps. The other variants are
			// used as loaded.
			bitmap.MakeTransparent(Color.White);
			this.picOptionsNormal.Image = bitmap;
			this.picOptions.Image = this.picOptionsNormal.Image;
			bitmap = (Bitmap)this.picMenuNormal.Image;
			bitmap.MakeTransparent(Color.White);
			this.picMenuNormal.Image = bitmap;
			this.picMenu.Image = this.picMenuNormal.Image;
			// Tooltip state follows the bar's toolTipsOn only at construction. When it is on, this
			// SetToolTip replaces the form's own tip set in InitializeComponent.
			this.toolTipMain.Active = this._frmAppBar.toolTipsOn;
			if (this._frmAppBar.toolTipsOn)
			{
				this.toolTipMain.SetToolTip(this, " Press Windows + Arrow keys to switch between applications       ");
			}
		}
		private void frmWinPanel_MouseDown(object sender, MouseEventArgs e)
		{
			// Panel mouse events are passed on in the bar's coordinates, so the bar handles them
			// as its own.
			this._frmAppBar.frmAppBar_MouseDown(sender, this.FrameMouseTranslate(base.Handle, e));
		}

		private void frmWinPanel_MouseMove(object sender, MouseEventArgs e)
		{
			this._frmAppBar.frmAppBar_MouseMove(sender, this.FrameMouseTranslate(base.Handle, e));
		}

		private void frmWinPanel_MouseUp(object sender, MouseEventArgs e)
		{
			this._frmAppBar.frmAppBar_MouseUp(sender, this.FrameMouseTranslate(base.Handle, e));
		}

		/// <summary>
		/// Maps a point from hWnd's client space to the bar's client space through screen
		/// coordinates. If ScreenToClient throws, the error is swallowed and the returned point
		/// stays in screen coordinates.
		/// </summary>
		private MouseEventArgs FrameMouseTranslate(IntPtr hWnd, MouseEventArgs e)
		{
			// e is relative to hWnd's client area, so the caller must pass the handle of the
			// control that raised the event.
			POINT point = new POINT(e.X, e.Y);
			WinAPI.ClientToScreen(hWnd, ref point);
			try
			{
				WinAPI.ScreenToClient(this._frmAppBar.Handle, ref point);
			}
			catch
			{
			}
			return new MouseEventArgs(e.Button, e.Clicks, point.X, point.Y, e.Delta);
		}

		private void picScroll_MouseDown(object sender, MouseEventArgs e)
		{
			// VisibleStick stays true only while the scroll handle is held, and picScroll_MouseUp
			// sets it back to false.
			this._frmAppBar.g_aBar.VisibleStick = true;
			this._frmAppBar.frmMain.PanelMouseMoveCount = 0;
			this._frmAppBar.frmMain.PanelOffset = -1;
			this._frmAppBar.frmMain.InPanelDrag = true;
			// The start Y is read in screen coordinates from Control.MousePosition rather than
			// from e, which is relative to picScroll.
			this._frmAppBar.frmMain.InPanelDragMouseY = Control.MousePosition.Y;
		}

		private void picScroll_MouseUp(object sender, MouseEventArgs e)
		{
			// A press with fewer than 4 counted moves is passed on to the bar as a mouse-up, so it
			// acts like a click on the bar. Longer drags are not passed on.
			if (this._frmAppBar.frmMain.PanelMouseMoveCount < 4)
			{
				// The event position is relative to picScroll, so its handle is used for the
				// translation, not the form's.
				this._frmAppBar.frmAppBar_MouseUp(sender, this.FrameMouseTranslate(this.picScroll.Handle, e));
			}
			// These fields are reset to the same values as on mouse-down, so the next drag starts
			// fresh.
			this._frmAppBar.g_aBar.VisibleStick = false;
			this._frmAppBar.frmMain.PanelMouseMoveCount = 0;
			this._frmAppBar.frmMain.PanelOffset = -1;
			this._frmAppBar.frmMain.InPanelDrag = false;
		}

		private void picOptions_Click(object sender, EventArgs e)
		{
			this._frmAppBar.frmMain.fTray.ShowAppWindow();
		}

		private void picMenu_Click(object sender, EventArgs e)
		{
			// The menu opens at the cursor's screen position, the same strip the form uses for
			// right-clicks.
			this._frmAppBar.ctMenuStrip.Show(Control.MousePosition.X, Control.MousePosition.Y);
		}

		private void toolTipMain_Popup(object sender, PopupEventArgs e)
		{
			this._frmAppBar.toolTipMain_Popup(sender, e);
		}


		public void PanelResize()
		{
			int margin = 2;
			Rectangle thumbDesktopRealRect = this._frmAppBar.ThumbDesktopRealRect;
			base.Size = new Size(thumbDesktopRealRect.Width, thumbDesktopRealRect.Height);
			// The picture boxes auto-size to their image, so images are chosen before layout and
			// the positions below use the new sizes. For example, with a client height of 240 and
			// a 20 px icon, the top is 240 - (20 + 2) = 218.
			this.SelectImages(false);
			this.picOptions.Top = base.ClientSize.Height - (this.picOptions.Size.Height + margin);
			this.picOptions.Left = margin;
			this.picMenu.Top = base.ClientSize.Height - (this.picMenu.Size.Height + margin);
			// picMenu sits to the right of picOptions with the same gap. For example, options at
			// left 2 and width 20 give Right 22, so the menu's left is 24.
			this.picMenu.Left = this.picOptions.Right + margin;
			// picScroll is centred, with integer division rounding down. On the 318 by 240 client
			// with an 80 px box, top is (240 - 80) / 2 = 80 and left is (318 - 80) / 2 = 119.
			this.picScroll.Top = (base.ClientSize.Height - this.picScroll.Size.Height) / 2;
			this.picScroll.Left = (base.ClientSize.Width - this.picScroll.Width) / 2;
			// picScroll starts hidden in InitializeComponent, so it appears only after the first
			// PanelResize.
			this.picScroll.Visible = true;
		}

		public void PanelMove(int fLeft)
		{
			// Half of the frame's non-client width, which assumes the left and right borders are
			// equal.
			int borderX = (this._frmAppBar.frmWFrame.Width - this._frmAppBar.frmWFrame.ClientSize.Width) / 2;
			int borderY = (this._frmAppBar.frmWFrame.Height - this._frmAppBar.frmWFrame.ClientSize.Height) / 2;
			// The top edge is the thumb's virtual top plus the bar's own Top and borderY, and it
			// does not depend on fLeft or the clamp below.
			Rectangle thumbDesktopVirtualRect = this._frmAppBar.ThumbDesktopVirtualRect;
			int panelLeftMax = this._frmAppBar.PanelLeftMax;
			int panelThumbShift = this._frmAppBar.PanelThumbShift;
			// The left edge is clamped to PanelLeftMax. For example, with fLeft 500, shift 20 and
			// max 400, 480 exceeds 400, so the left is 400 + borderX, and the shift is not
			// applied.
			if (fLeft - panelThumbShift <= panelLeftMax)
			{
				base.Location = new Point(fLeft + borderX - panelThumbShift, thumbDesktopVirtualRect.Top + this._frmAppBar.Top + borderY);
				return;
			}
			base.Location = new Point(panelLeftMax + borderX, thumbDesktopVirtualRect.Top + this._frmAppBar.Top + borderY);
		}

		public void PanelMakeTop()
		{
			base.TopMost = true;
		}

		public void BringFront()
		{
			WinAPI.BringWindowToFront(base.Handle);
		}

		protected override void WndProc(ref Message msg)
		{
			bool handled = false;
			if (!handled)
			{
				base.WndProc(ref msg);
				// _frmAppBar is unset until the constructor assigns it, so messages that arrive
				// earlier are only handled by the base class.
				if (this._frmAppBar != null)
				{
					// The bar sees each message after base processing, so the form's default
					// handling has already run.
					this._frmAppBar.WndProcCaller(ref msg);
				}
			}
		}
		/// <summary>
		/// Entering or leaving any of the three buttons switches all three images at once, because
		/// SelectImages always sets them as a group.
		/// </summary>
		private void picScroll_MouseEnter(object sender, EventArgs e)
		{
			this.SelectImages(true);
		}

		private void picScroll_MouseLeave(object sender, EventArgs e)
		{
			this.SelectImages(false);
		}

		private void picOptions_MouseEnter(object sender, EventArgs e)
		{
			this.SelectImages(true);
		}

		private void picOptions_MouseLeave(object sender, EventArgs e)
		{
			this.SelectImages(false);
		}

		private void picMenu_MouseEnter(object sender, EventArgs e)
		{
			this.SelectImages(true);
		}

		private void picMenu_MouseLeave(object sender, EventArgs e)
		{
			this.SelectImages(false);
		}

		private void SelectImages(bool Hov)
		{
			// Tiniest and Tiny use the small icons. Smallest and Small use the medium scroll icon
			// with full-size buttons. Enum values not listed here leave the images unchanged.
			switch (this._frmAppBar.frmMain.AppSettings.ABarSize)
			{
			case AppBarSize.Tiniest:
			case AppBarSize.Tiny:
				this.picScroll.Image = (Hov ? this.picScrollHov_Small.Image : this.picScrollNormal_Small.Image);
				this.picOptions.Image = (Hov ? this.picOptionsHov_Small.Image : this.picOptionsNormal_Small.Image);
				this.picMenu.Image = (Hov ? this.picMenuHov_Small.Image : this.picMenuNormal_Small.Image);
				break;
			case AppBarSize.Smallest:
			case AppBarSize.Small:
				this.picScroll.Image = (Hov ? this.picScrollHov_Medium.Image : this.picScrollNormal_Medium.Image);
				this.picOptions.Image = (Hov ? this.picOptionsHov.Image : this.picOptionsNormal.Image);
				this.picMenu.Image = (Hov ? this.picMenuHov.Image : this.picMenuNormal.Image);
				break;
			case AppBarSize.Medium:
			case AppBarSize.Large:
			case AppBarSize.Largest:
				this.picScroll.Image = (Hov ? this.picScrollHov.Image : this.picScrollNormal.Image);
				this.picOptions.Image = (Hov ? this.picOptionsHov.Image : this.picOptionsNormal.Image);
				this.picMenu.Image = (Hov ? this.picMenuHov.Image : this.picMenuNormal.Image);
				break;
			}
		}
		protected override void Dispose(bool disposing)
		{
			// Among the members created here, components holds only toolTipMain. The picture boxes
			// are disposed through the form's Controls collection by base.Dispose.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Each picture box is initialised between BeginInit and EndInit while layout is suspended.
		/// The hidden variants are placed beside the visible ones with Visible false. Handlers and
		/// tooltips are attached only to the three visible boxes, and the form is set to 0.65
		/// opacity and topmost, with no control box, icon or taskbar entry.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWinPanel));
			this.picScroll = new System.Windows.Forms.PictureBox();
			this.picScrollNormal = new System.Windows.Forms.PictureBox();
			this.picScrollHov = new System.Windows.Forms.PictureBox();
			this.picScrollHov_Small = new System.Windows.Forms.PictureBox();
			this.picScrollNormal_Small = new System.Windows.Forms.PictureBox();
			this.picScrollHov_Medium = new System.Windows.Forms.PictureBox();
			this.picScrollNormal_Medium = new System.Windows.Forms.PictureBox();
			this.toolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.picOptions = new System.Windows.Forms.PictureBox();
			this.picMenu = new System.Windows.Forms.PictureBox();
			this.picOptionsNormal = new System.Windows.Forms.PictureBox();
			this.picOptionsHov = new System.Windows.Forms.PictureBox();
			this.picOptionsHov_Small = new System.Windows.Forms.PictureBox();
			this.picOptionsNormal_Small = new System.Windows.Forms.PictureBox();
			this.picMenuHov_Small = new System.Windows.Forms.PictureBox();
			this.picMenuNormal_Small = new System.Windows.Forms.PictureBox();
			this.picMenuHov = new System.Windows.Forms.PictureBox();
			this.picMenuNormal = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.picScroll)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picScrollNormal)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picScrollHov)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picScrollHov_Small)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picScrollNormal_Small)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picScrollHov_Medium)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picScrollNormal_Medium)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picOptions)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picMenu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picOptionsNormal)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picOptionsHov)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picOptionsHov_Small)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picOptionsNormal_Small)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picMenuHov_Small)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picMenuNormal_Small)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picMenuHov)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picMenuNormal)).BeginInit();
			base.SuspendLayout();
			this.picScroll.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.picScroll.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.picScroll.Cursor = System.Windows.Forms.Cursors.Default;
			this.picScroll.Image = (System.Drawing.Image)resources.GetObject("picScroll.Image");
			this.picScroll.Location = new System.Drawing.Point(0, 50);
			this.picScroll.Name = "picScroll";
			this.picScroll.Size = new System.Drawing.Size(80, 80);
			this.picScroll.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picScroll.TabIndex = 0;
			this.picScroll.TabStop = false;
			this.toolTipMain.SetToolTip(this.picScroll, "Drag to scroll aligned windows");
			this.picScroll.Visible = false;
			this.picScroll.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picScroll_MouseDown);
			this.picScroll.MouseEnter += new System.EventHandler(this.picScroll_MouseEnter);
			this.picScroll.MouseLeave += new System.EventHandler(this.picScroll_MouseLeave);
			this.picScroll.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picScroll_MouseUp);
			this.picScrollNormal.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.picScrollNormal.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.picScrollNormal.Cursor = System.Windows.Forms.Cursors.Default;
			this.picScrollNormal.Image = (System.Drawing.Image)resources.GetObject("picScrollNormal.Image");
			this.picScrollNormal.Location = new System.Drawing.Point(86, 9);
			this.picScrollNormal.Name = "picScrollNormal";
			this.picScrollNormal.Size = new System.Drawing.Size(80, 80);
			this.picScrollNormal.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picScrollNormal.TabIndex = 1;
			this.picScrollNormal.TabStop = false;
			this.picScrollNormal.Visible = false;
			this.picScrollHov.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.picScrollHov.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.picScrollHov.Cursor = System.Windows.Forms.Cursors.Default;
			this.picScrollHov.Image = (System.Drawing.Image)resources.GetObject("picScrollHov.Image");
			this.picScrollHov.Location = new System.Drawing.Point(86, 95);
			this.picScrollHov.Name = "picScrollHov";
			this.picScrollHov.Size = new System.Drawing.Size(80, 80);
			this.picScrollHov.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picScrollHov.TabIndex = 2;
			this.picScrollHov.TabStop = false;
			this.picScrollHov.Visible = false;
			this.picScrollHov_Small.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.picScrollHov_Small.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.picScrollHov_Small.Cursor = System.Windows.Forms.Cursors.Default;
			this.picScrollHov_Small.Image = (System.Drawing.Image)resources.GetObject("picScrollHov_Small.Image");
			this.picScrollHov_Small.Location = new System.Drawing.Point(238, 95);
			this.picScrollHov_Small.Name = "picScrollHov_Small";
			this.picScrollHov_Small.Size = new System.Drawing.Size(40, 40);
			this.picScrollHov_Small.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picScrollHov_Small.TabIndex = 4;
			this.picScrollHov_Small.TabStop = false;
			this.picScrollHov_Small.Visible = false;
			this.picScrollNormal_Small.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.picScrollNormal_Small.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.picScrollNormal_Small.Cursor = System.Windows.Forms.Cursors.Default;
			this.picScrollNormal_Small.Image = (System.Drawing.Image)resources.GetObject("picScrollNormal_Small.Image");
			this.picScrollNormal_Small.Location = new System.Drawing.Point(238, 9);
			this.picScrollNormal_Small.Name = "picScrollNormal_Small";
			this.picScrollNormal_Small.Size = new System.Drawing.Size(40, 40);
			this.picScrollNormal_Small.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picScrollNormal_Small.TabIndex = 3;
			this.picScrollNormal_Small.TabStop = false;
			this.picScrollNormal_Small.Visible = false;
			this.picScrollHov_Medium.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.picScrollHov_Medium.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.picScrollHov_Medium.Cursor = System.Windows.Forms.Cursors.Default;
			this.picScrollHov_Medium.Image = (System.Drawing.Image)resources.GetObject("picScrollHov_Medium.Image");
			this.picScrollHov_Medium.Location = new System.Drawing.Point(172, 95);
			this.picScrollHov_Medium.Name = "picScrollHov_Medium";
			this.picScrollHov_Medium.Size = new System.Drawing.Size(60, 60);
			this.picScrollHov_Medium.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picScrollHov_Medium.TabIndex = 6;
			this.picScrollHov_Medium.TabStop = false;
			this.picScrollHov_Medium.Visible = false;
			this.picScrollNormal_Medium.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.picScrollNormal_Medium.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.picScrollNormal_Medium.Cursor = System.Windows.Forms.Cursors.Default;
			this.picScrollNormal_Medium.Image = (System.Drawing.Image)resources.GetObject("picScrollNormal_Medium.Image");
			this.picScrollNormal_Medium.Location = new System.Drawing.Point(172, 9);
			this.picScrollNormal_Medium.Name = "picScrollNormal_Medium";
			this.picScrollNormal_Medium.Size = new System.Drawing.Size(60, 60);
			this.picScrollNormal_Medium.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picScrollNormal_Medium.TabIndex = 5;
			this.picScrollNormal_Medium.TabStop = false;
			this.picScrollNormal_Medium.Visible = false;
			this.toolTipMain.AutoPopDelay = 5000;
			this.toolTipMain.InitialDelay = 1000;
			this.toolTipMain.IsBalloon = true;
			this.toolTipMain.ReshowDelay = 1000;
			this.toolTipMain.ShowAlways = true;
			this.toolTipMain.Popup += new System.Windows.Forms.PopupEventHandler(this.toolTipMain_Popup);
			this.picOptions.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.picOptions.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.picOptions.Cursor = System.Windows.Forms.Cursors.Default;
			this.picOptions.Image = (System.Drawing.Image)resources.GetObject("picOptions.Image");
			this.picOptions.Location = new System.Drawing.Point(9, 217);
			this.picOptions.Name = "picOptions";
			this.picOptions.Size = new System.Drawing.Size(20, 20);
			this.picOptions.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picOptions.TabIndex = 7;
			this.picOptions.TabStop = false;
			this.toolTipMain.SetToolTip(this.picOptions, "Click to change settings");
			this.picOptions.Click += new System.EventHandler(this.picOptions_Click);
			this.picOptions.MouseEnter += new System.EventHandler(this.picOptions_MouseEnter);
			this.picOptions.MouseLeave += new System.EventHandler(this.picOptions_MouseLeave);
			this.picMenu.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.picMenu.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.picMenu.Cursor = System.Windows.Forms.Cursors.Default;
			this.picMenu.Image = (System.Drawing.Image)resources.GetObject("picMenu.Image");
			this.picMenu.Location = new System.Drawing.Point(35, 217);
			this.picMenu.Name = "picMenu";
			this.picMenu.Size = new System.Drawing.Size(20, 20);
			this.picMenu.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picMenu.TabIndex = 12;
			this.picMenu.TabStop = false;
			this.toolTipMain.SetToolTip(this.picMenu, "Click to show menu");
			this.picMenu.Click += new System.EventHandler(this.picMenu_Click);
			this.picMenu.MouseEnter += new System.EventHandler(this.picMenu_MouseEnter);
			this.picMenu.MouseLeave += new System.EventHandler(this.picMenu_MouseLeave);
			this.picOptionsNormal.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.picOptionsNormal.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.picOptionsNormal.Cursor = System.Windows.Forms.Cursors.Default;
			this.picOptionsNormal.Image = (System.Drawing.Image)resources.GetObject("picOptionsNormal.Image");
			this.picOptionsNormal.Location = new System.Drawing.Point(9, 197);
			this.picOptionsNormal.Name = "picOptionsNormal";
			this.picOptionsNormal.Size = new System.Drawing.Size(20, 20);
			this.picOptionsNormal.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picOptionsNormal.TabIndex = 8;
			this.picOptionsNormal.TabStop = false;
			this.picOptionsNormal.Visible = false;
			this.picOptionsHov.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.picOptionsHov.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.picOptionsHov.Cursor = System.Windows.Forms.Cursors.Default;
			this.picOptionsHov.Image = (System.Drawing.Image)resources.GetObject("picOptionsHov.Image");
			this.picOptionsHov.Location = new System.Drawing.Point(9, 177);
			this.picOptionsHov.Name = "picOptionsHov";
			this.picOptionsHov.Size = new System.Drawing.Size(20, 20);
			this.picOptionsHov.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picOptionsHov.TabIndex = 9;
			this.picOptionsHov.TabStop = false;
			this.picOptionsHov.Visible = false;
			this.picOptionsHov_Small.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.picOptionsHov_Small.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.picOptionsHov_Small.Cursor = System.Windows.Forms.Cursors.Default;
			this.picOptionsHov_Small.Image = (System.Drawing.Image)resources.GetObject("picOptionsHov_Small.Image");
			this.picOptionsHov_Small.Location = new System.Drawing.Point(9, 162);
			this.picOptionsHov_Small.Name = "picOptionsHov_Small";
			this.picOptionsHov_Small.Size = new System.Drawing.Size(15, 15);
			this.picOptionsHov_Small.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picOptionsHov_Small.TabIndex = 11;
			this.picOptionsHov_Small.TabStop = false;
			this.picOptionsHov_Small.Visible = false;
			this.picOptionsNormal_Small.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.picOptionsNormal_Small.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.picOptionsNormal_Small.Cursor = System.Windows.Forms.Cursors.Default;
			this.picOptionsNormal_Small.Image = (System.Drawing.Image)resources.GetObject("picOptionsNormal_Small.Image");
			this.picOptionsNormal_Small.Location = new System.Drawing.Point(9, 147);
			this.picOptionsNormal_Small.Name = "picOptionsNormal_Small";
			this.picOptionsNormal_Small.Size = new System.Drawing.Size(15, 15);
			this.picOptionsNormal_Small.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picOptionsNormal_Small.TabIndex = 10;
			this.picOptionsNormal_Small.TabStop = false;
			this.picOptionsNormal_Small.Visible = false;
			this.picMenuHov_Small.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.picMenuHov_Small.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.picMenuHov_Small.Cursor = System.Windows.Forms.Cursors.Default;
			this.picMenuHov_Small.Image = (System.Drawing.Image)resources.GetObject("picMenuHov_Small.Image");
			this.picMenuHov_Small.Location = new System.Drawing.Point(35, 162);
			this.picMenuHov_Small.Name = "picMenuHov_Small";
			this.picMenuHov_Small.Size = new System.Drawing.Size(15, 15);
			this.picMenuHov_Small.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picMenuHov_Small.TabIndex = 16;
			this.picMenuHov_Small.TabStop = false;
			this.picMenuHov_Small.Visible = false;
			this.picMenuNormal_Small.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.picMenuNormal_Small.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.picMenuNormal_Small.Cursor = System.Windows.Forms.Cursors.Default;
			this.picMenuNormal_Small.Image = (System.Drawing.Image)resources.GetObject("picMenuNormal_Small.Image");
			this.picMenuNormal_Small.Location = new System.Drawing.Point(35, 147);
			this.picMenuNormal_Small.Name = "picMenuNormal_Small";
			this.picMenuNormal_Small.Size = new System.Drawing.Size(15, 15);
			this.picMenuNormal_Small.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picMenuNormal_Small.TabIndex = 15;
			this.picMenuNormal_Small.TabStop = false;
			this.picMenuNormal_Small.Visible = false;
			this.picMenuHov.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.picMenuHov.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.picMenuHov.Cursor = System.Windows.Forms.Cursors.Default;
			this.picMenuHov.Image = (System.Drawing.Image)resources.GetObject("picMenuHov.Image");
			this.picMenuHov.Location = new System.Drawing.Point(35, 177);
			this.picMenuHov.Name = "picMenuHov";
			this.picMenuHov.Size = new System.Drawing.Size(20, 20);
			this.picMenuHov.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picMenuHov.TabIndex = 14;
			this.picMenuHov.TabStop = false;
			this.picMenuHov.Visible = false;
			this.picMenuNormal.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.picMenuNormal.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.picMenuNormal.Cursor = System.Windows.Forms.Cursors.Default;
			this.picMenuNormal.Image = (System.Drawing.Image)resources.GetObject("picMenuNormal.Image");
			this.picMenuNormal.Location = new System.Drawing.Point(35, 197);
			this.picMenuNormal.Name = "picMenuNormal";
			this.picMenuNormal.Size = new System.Drawing.Size(20, 20);
			this.picMenuNormal.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picMenuNormal.TabIndex = 13;
			this.picMenuNormal.TabStop = false;
			this.picMenuNormal.Visible = false;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.ClientSize = new System.Drawing.Size(318, 240);
			this.ControlBox = false;
			this.Controls.Add(this.picMenuHov_Small);
			this.Controls.Add(this.picMenuNormal_Small);
			this.Controls.Add(this.picMenuHov);
			this.Controls.Add(this.picMenuNormal);
			this.Controls.Add(this.picMenu);
			this.Controls.Add(this.picOptionsHov_Small);
			this.Controls.Add(this.picOptionsNormal_Small);
			this.Controls.Add(this.picOptionsHov);
			this.Controls.Add(this.picOptionsNormal);
			this.Controls.Add(this.picOptions);
			this.Controls.Add(this.picScrollHov_Medium);
			this.Controls.Add(this.picScrollNormal_Medium);
			this.Controls.Add(this.picScrollHov_Small);
			this.Controls.Add(this.picScrollNormal_Small);
			this.Controls.Add(this.picScrollHov);
			this.Controls.Add(this.picScrollNormal);
			this.Controls.Add(this.picScroll);
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Location = new System.Drawing.Point(100, 100);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmWinPanel";
			this.Opacity = 0.65;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.toolTipMain.SetToolTip(this, "  Click on a window to select it and bring it into view.   ");
			this.TopMost = true;
			this.TransparencyKey = System.Drawing.Color.FromArgb(1, 2, 3);
			((System.ComponentModel.ISupportInitialize)(this.picScroll)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picScrollNormal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picScrollHov)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picScrollHov_Small)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picScrollNormal_Small)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picScrollHov_Medium)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picScrollNormal_Medium)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picOptions)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picMenu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picOptionsNormal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picOptionsHov)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picOptionsHov_Small)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picOptionsNormal_Small)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picMenuHov_Small)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picMenuNormal_Small)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picMenuHov)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picMenuNormal)).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
