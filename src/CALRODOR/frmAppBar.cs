/*
 * Docks a topmost form as an appbar through the Appbar helper and fills it with scaled thumbnails
 * of the desktop windows that the WindowManager reports, so the user can click, drag and scroll
 * those windows. A 1 ms timer drives the Appbar's sliding and HandleDisplayThumbs, which builds
 * ThumbData once each time the bar becomes showing and frees it when the bar hides. Screen pixels
 * and thumbnail pixels convert through hRatio, which is the glass height divided by the
 * working-area height. A left press records a start point, and a move of more than g_dragDeltaMin
 * pixels opens a floating drag form. On release the real window moves by the drag distance
 * converted to screen pixels; without a drag the release snaps the view to the clicked thumb and
 * activates it. The scroll bar value is negated and sent to WindowManager.ShiftWindows,
 * WindowsShifted events set the bar's value again, and the frame, panel and lip forms follow
 * through the viewPort methods.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using AppBarLib;
using CALRODORManagerLib;
using Win32Api;

namespace CALRODOR
{
	/// <summary>
	/// Needs a WindowManager and the main form before its Load runs, because Load, the settings and
	/// the menu handlers read frmMain.AppSettings and g_wm directly.
	/// </summary>
	internal class frmAppBar : System.Windows.Forms.Form
	{

		/// <summary>
		/// The six tip texts that toolTipMain_Popup steps through in order, setting each one on
		/// this form and on the panel form.
		/// </summary>
		public const string toolTip_01 = " Click on a window to select it and bring it into view           ";
		public const string toolTip_02 = " Click and drag windows to move and rearrange them               ";
		public const string toolTip_03 = " Press Windows + Arrow keys to switch between applications       ";
		public const string toolTip_04 = " Right click on a window to exclude/include in auto align        ";
		public const string toolTip_05 = " Press Windows + Tab key to switch between applications          ";
		public const string toolTip_06 = " Use the Mouse Wheel to scroll windows back and forth            ";

		/// <summary>
		/// Number of tip texts that are cycled; toolTipIndex goes back to 0 when it reaches this
		/// count.
		/// </summary>
		public int toolTipCount = 6;
		public int toolTipIndex = 0;

		/// <summary>
		/// Created in Load; until then the rectangle properties return (-1,-1,-1,-1) and the timer
		/// tick does nothing.
		/// </summary>
		internal AppBarLib.Appbar g_aBar;
		internal CALRODORManagerLib.WindowManager g_wm;
		/// <summary>
		/// Floating form that shows the thumbnail under the cursor while a window is being dragged.
		/// </summary>
		private frmDragDrop frmWndDrag;
		/// <summary>
		/// Used only as the reference window when GetWindowBmpDraw reads border thickness and title
		/// bar height.
		/// </summary>
		private frmWinApi frmWApi;
		public frmWinFrame frmWFrame;
		public frmWinPanel frmWPanel;
		public frmWinLip frmWLip;
		public frmMain frmMain;
		internal frmSplash frmSplash;

		/// <summary>
		/// Desktop window handle: it is never dragged, it is skipped by the DWM path and its
		/// picture comes from the WindowManager's desktop image.
		/// </summary>
		private IntPtr ProgManWnd = IntPtr.Zero;
		private bool g_useThumbs = true;
		/// <summary>
		/// Absolute distance moved since the press, set on every left-button move until a drag
		/// starts; -1 means no press is being tracked.
		/// </summary>
		private int g_dragDeltaX = -1;
		private int g_dragDeltaY = -1;
		/// <summary>
		/// Client point of the left press; -1 means no press recorded, and MouseDown only stores a
		/// new point while it is -1.
		/// </summary>
		private int g_dragXStartX = -1;
		private int g_dragXStartY = -1;
		/// <summary>
		/// Drag threshold in thumbnail pixels: a press at (100,50) moved to (104,51) has dx 4 &gt;
		/// 3 and starts a drag, while (103,53) does not.
		/// </summary>
		private int g_dragDeltaMin = 3;
		/// <summary>
		/// Height of the drag form, captured on the first DragwWindow call and reset to 0 on
		/// release or on any move without the left button.
		/// </summary>
		private int g_dragHeight = 3;
		/// <summary>
		/// Offsets that place thumbnails inside the client area; Load sets only the bottom one
		/// (window border) and the top one (Appbar border size).
		/// </summary>
		public int g_frameBorderLeft = 0;
		public int g_frameBorderTop = 0;
		public int g_frameBorderRight = 0;
		public int g_frameBorderBottom = 0;
		/// <summary>
		/// True once DrawThumbs has filled ThumbData for the current showing of the bar, so the
		/// timer does not rebuild it on every tick.
		/// </summary>
		private bool g_thumbsOn = false;
		public bool g_touchPadMode = false;
		/// <summary>
		/// Offset from the cursor to the dragged thumb's top-left corner, so the grab point stays
		/// under the cursor while moving.
		/// </summary>
		private int g_dragDX = 0;
		private int g_dragDY = 0;
		private bool g_dragOn = false;
		/// <summary>
		/// Copy of the dragged thumb; a zero hWnd means no drag thumb, and DragWindowEnd resets it
		/// to a fresh default value.
		/// </summary>
		private ThumbInfo frmWndDrag_thumb;
		/// <summary>
		/// Thumbs in the order DrawThumbs made them, the last window-list entry first; null when
		/// the bar is hidden or no window qualified.
		/// </summary>
		private ThumbInfo[] ThumbData = null;
		/// <summary>
		/// Replaced in Load by a quarter of the screen height and then by the size from the
		/// settings.
		/// </summary>
		public int g_BarHeight = 350;
		private int g_SlideStep = 60;
		/// <summary>
		/// Height of the strip under the glass reserved for the scroll bar; Load sets it to 0, so
		/// the scroll bar gets zero height too.
		/// </summary>
		private int g_NonGlassAreaSize = 25;
		public bool toolTipsOn = false;
		public bool inMouseDown = false;
		public bool inMouseUp = false;
		/// <summary>
		/// While true both mouse-down and mouse-up handlers do nothing.
		/// </summary>
		private bool IgnoreClicks = false;
		/// <summary>
		/// Re-entry guard for DragwWindow, since moving the cursor there can raise further mouse
		/// moves.
		/// </summary>
		private bool inDragWindow = false;
		public HScrollBar hscrollDesktop;
		/// <summary>
		/// SmallChange and LargeChange for the scroll bar; the large change is also added to every
		/// Maximum so the reachable range covers the full overflow.
		/// </summary>
		private int g_scrollSmallChange = 1;
		private int g_scrollLargeChange = 100;
		/// <summary>
		/// Cleared while MoveWindows runs so that scroll events raised during ShiftWindows do not
		/// start another move.
		/// </summary>
		private bool ScrollUpdate = true;
		/// <summary>
		/// Set on any mouse move over the scroll bar and cleared when the mouse leaves it, whatever
		/// the button state.
		/// </summary>
		public bool ScrollBarMouseBtnLeftPressed = false;
		/// <summary>
		/// Index in ThumbData of the thumb with the largest right edge, used for the scroll range;
		/// -1 when no thumbs are built.
		/// </summary>
		private int g_scrollMaxRightIndex = -1;
		/// <summary>
		/// Window under the last mouse press of any button; mouse-up and the context menu handlers
		/// read it, and a left release clears it.
		/// </summary>
		private IntPtr g_WindwoClicked = IntPtr.Zero;
		/// <summary>
		/// centerOnPoint subtracts half the panel width from X before moving; normal and
		/// centerOnWindow use X unchanged.
		/// </summary>
		private enum DesktopShiftMode
		{
			normal = 0,
			centerOnPoint = 1,
			centerOnWindow = 2,
		}
		/// <summary>
		/// The d rectangles are in this form's client pixels and the s rectangles in the source
		/// window's own pixels; the cap versions are trimmed where the window lies above the screen
		/// top or below the working area.
		/// </summary>
		private struct ThumbInfo
		{
			public String wCaption;
			public String wClass;
			public IntPtr tPtr;
			public IntPtr hWnd;
			public Win32Api.RECT dfRect;    // destination full rectangle
			public Win32Api.RECT dcRect;    // destination cap rectangle
			public Win32Api.RECT sfRect;    // source full rectangle
			public Win32Api.RECT scRect;    // source cap rectangle
			/// <summary>
			/// Bitmap used when DWM is off or for the desktop window; with DWM on, tPtr holds the
			/// registered thumbnail instead.
			/// </summary>
			public Image Img;
			/// <summary>
			/// Client coordinates of the press and the release; their difference is the distance
			/// the real window is moved.
			/// </summary>
			public Point mouseDragStart;
			public Point mouseDragEnd;
		}
		/// <summary>
		/// Keeps a tick from running again while the previous tick's work is still running.
		/// </summary>
		private bool inTimer = false;
		/// <summary>
		/// Set while hscrollDesktop_ShowPanel runs; it blocks nested panel shifts and makes
		/// DrawThumbs skip its scroll-range refresh.
		/// </summary>
		private bool inPanelShift = false;
		/// <summary>
		/// When true, WindowsShifted events from the WindowManager leave the scroll bar where it
		/// is.
		/// </summary>
		private bool g_wm_WindowsShifted_PreventShift = false;
		/// <summary>
		/// Captured when the context menu opens and read by the exclude and include handlers, so
		/// they act on the window under the right click.
		/// </summary>
		private bool menu_isProgMan = false;
		private string menu_wndCaption;
		private string menu_wndClass;
		/// <summary>
		/// Guards toolTipMain_Popup while it changes the tooltip texts.
		/// </summary>
		private bool inPopup = false;

		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.ContextMenuStrip ctMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem excludeFromAutoAlignToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem unExcludeFromAutoAlignToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator excludetoolStripSeparator;
		private System.Windows.Forms.ToolStripMenuItem appbarSizeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem tiniestToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem tinyToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem smallestToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem smallToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mediumToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem largeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem largestToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem dockPositionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem topToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem bottomToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem activationTabPositionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem leftToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem leftMiddleToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem middleToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem middleRightToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem rightToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem toolTipToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem autoScrollToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripMenuItem optoinsToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem autoAlignStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripMenuItem viewHelpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem CALRODORHomeToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripMenuItem closeMenuToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		public System.Windows.Forms.ToolTip toolTipMain;

		/// <summary>
		/// components owns the timer, the context menu and the tooltip, so disposing it releases
		/// all three.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Sets the timer interval to 1 ms, which makes ticks run as often as the message loop
		/// allows; the Paint handler and the scroll bar's MouseMove and MouseLeave handlers are
		/// attached in the constructor instead.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.BarTimer = new System.Windows.Forms.Timer(this.components);
			this.hscrollDesktop = new System.Windows.Forms.HScrollBar();
			this.ctMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.excludeFromAutoAlignToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.unExcludeFromAutoAlignToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.excludetoolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.appbarSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tiniestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tinyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.smallestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.smallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mediumToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.largeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.largestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.dockPositionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.topToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.bottomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.activationTabPositionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.leftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.leftMiddleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.middleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.middleRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.rightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.autoAlignStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.autoScrollToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTipToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.optoinsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.viewHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.CALRODORHomeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.closeMenuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTipMain = new System.Windows.Forms.ToolTip(this.components);
			this.ctMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// BarTimer
			// 
			this.BarTimer.Interval = 1;
			this.BarTimer.Tick += new System.EventHandler(this.BarTimer_Tick);
			// 
			// hscrollDesktop
			// 
			this.hscrollDesktop.Location = new Point(4, 140);
			this.hscrollDesktop.Name = "hscrollDesktop";
			this.hscrollDesktop.Size = new Size(224, 35);
			this.hscrollDesktop.TabIndex = 1;
			this.hscrollDesktop.Visible = false;
			this.hscrollDesktop.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hscrollDesktop_Scroll);
			// 
			// ctMenuStrip
			// 
			this.ctMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.excludeFromAutoAlignToolStripMenuItem,
			this.unExcludeFromAutoAlignToolStripMenuItem,
			this.excludetoolStripSeparator,
			this.appbarSizeToolStripMenuItem,
			this.dockPositionToolStripMenuItem,
			this.activationTabPositionToolStripMenuItem,
			this.toolStripSeparator3,
			this.autoAlignStripMenuItem,
			this.autoScrollToolStripMenuItem,
			this.toolTipToolStripMenuItem,
			this.toolStripSeparator4,
			this.optoinsToolStripMenuItem,
			this.toolStripSeparator5,
			this.viewHelpToolStripMenuItem,
			this.CALRODORHomeToolStripMenuItem,
			this.toolStripSeparator6,
			this.closeMenuToolStripMenuItem,
			this.toolStripSeparator2,
			this.aboutToolStripMenuItem,
			this.toolStripSeparator1,
			this.exitToolStripMenuItem});
			this.ctMenuStrip.Name = "ctMenuStrip";
			this.ctMenuStrip.Size = new Size(204, 354);
			this.ctMenuStrip.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.ctMenuStrip_Closing);
			this.ctMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ctMenuStrip_Opening);
			// 
			// excludeFromAutoAlignToolStripMenuItem
			// 
			this.excludeFromAutoAlignToolStripMenuItem.Name = "excludeFromAutoAlignToolStripMenuItem";
			this.excludeFromAutoAlignToolStripMenuItem.Size = new Size(203, 22);
			this.excludeFromAutoAlignToolStripMenuItem.Text = "Exclude from Auto Align";
			this.excludeFromAutoAlignToolStripMenuItem.Click += new System.EventHandler(this.excludeFromAutoAlignToolStripMenuItem_Click);
			// 
			// unExcludeFromAutoAlignToolStripMenuItem
			// 
			this.unExcludeFromAutoAlignToolStripMenuItem.Name = "unExcludeFromAutoAlignToolStripMenuItem";
			this.unExcludeFromAutoAlignToolStripMenuItem.Size = new Size(203, 22);
			this.unExcludeFromAutoAlignToolStripMenuItem.Text = "Include in Auto Align";
			this.unExcludeFromAutoAlignToolStripMenuItem.Click += new System.EventHandler(this.unExcludeFromAutoAlignToolStripMenuItem_Click);
			// 
			// excludetoolStripSeparator
			// 
			this.excludetoolStripSeparator.Name = "excludetoolStripSeparator";
			this.excludetoolStripSeparator.Size = new Size(200, 6);
			// 
			// appbarSizeToolStripMenuItem
			// 
			this.appbarSizeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tiniestToolStripMenuItem,
			this.tinyToolStripMenuItem,
			this.smallestToolStripMenuItem,
			this.smallToolStripMenuItem,
			this.mediumToolStripMenuItem,
			this.largeToolStripMenuItem,
			this.largestToolStripMenuItem});
			this.appbarSizeToolStripMenuItem.Name = "appbarSizeToolStripMenuItem";
			this.appbarSizeToolStripMenuItem.Size = new Size(203, 22);
			this.appbarSizeToolStripMenuItem.Text = "Appbar Size";
			// 
			// tiniestToolStripMenuItem
			// 
			this.tiniestToolStripMenuItem.Name = "tiniestToolStripMenuItem";
			this.tiniestToolStripMenuItem.Size = new Size(119, 22);
			this.tiniestToolStripMenuItem.Text = "Tiniest";
			this.tiniestToolStripMenuItem.Click += new System.EventHandler(this.tiniestToolStripMenuItem_Click);
			// 
			// tinyToolStripMenuItem
			// 
			this.tinyToolStripMenuItem.Name = "tinyToolStripMenuItem";
			this.tinyToolStripMenuItem.Size = new Size(119, 22);
			this.tinyToolStripMenuItem.Text = "Tiny";
			this.tinyToolStripMenuItem.Click += new System.EventHandler(this.tinyToolStripMenuItem_Click);
			// 
			// smallestToolStripMenuItem
			// 
			this.smallestToolStripMenuItem.Name = "smallestToolStripMenuItem";
			this.smallestToolStripMenuItem.Size = new Size(119, 22);
			this.smallestToolStripMenuItem.Text = "Smallest";
			this.smallestToolStripMenuItem.Click += new System.EventHandler(this.smallestToolStripMenuItem_Click);
			// 
			// smallToolStripMenuItem
			// 
			this.smallToolStripMenuItem.Name = "smallToolStripMenuItem";
			this.smallToolStripMenuItem.Size = new Size(119, 22);
			this.smallToolStripMenuItem.Text = "Small";
			this.smallToolStripMenuItem.Click += new System.EventHandler(this.smallToolStripMenuItem_Click);
			// 
			// mediumToolStripMenuItem
			// 
			this.mediumToolStripMenuItem.Name = "mediumToolStripMenuItem";
			this.mediumToolStripMenuItem.Size = new Size(119, 22);
			this.mediumToolStripMenuItem.Text = "Medium";
			this.mediumToolStripMenuItem.Click += new System.EventHandler(this.mediumToolStripMenuItem_Click);
			// 
			// largeToolStripMenuItem
			// 
			this.largeToolStripMenuItem.Name = "largeToolStripMenuItem";
			this.largeToolStripMenuItem.Size = new Size(119, 22);
			this.largeToolStripMenuItem.Text = "Large";
			this.largeToolStripMenuItem.Click += new System.EventHandler(this.largeToolStripMenuItem_Click);
			// 
			// largestToolStripMenuItem
			// 
			this.largestToolStripMenuItem.Name = "largestToolStripMenuItem";
			this.largestToolStripMenuItem.Size = new Size(119, 22);
			this.largestToolStripMenuItem.Text = "Largest";
			this.largestToolStripMenuItem.Click += new System.EventHandler(this.largestToolStripMenuItem_Click);
			// 
			// dockPositionToolStripMenuItem
			// 
			this.dockPositionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.topToolStripMenuItem,
			this.bottomToolStripMenuItem});
			this.dockPositionToolStripMenuItem.Name = "dockPositionToolStripMenuItem";
			this.dockPositionToolStripMenuItem.Size = new Size(203, 22);
			this.dockPositionToolStripMenuItem.Text = "Appbar Dock Postion";
			// 
			// topToolStripMenuItem
			// 
			this.topToolStripMenuItem.Name = "topToolStripMenuItem";
			this.topToolStripMenuItem.Size = new Size(114, 22);
			this.topToolStripMenuItem.Text = "Top";
			this.topToolStripMenuItem.Click += new System.EventHandler(this.topToolStripMenuItem_Click);
			// 
			// bottomToolStripMenuItem
			// 
			this.bottomToolStripMenuItem.Name = "bottomToolStripMenuItem";
			this.bottomToolStripMenuItem.Size = new Size(114, 22);
			this.bottomToolStripMenuItem.Text = "Bottom";
			this.bottomToolStripMenuItem.Click += new System.EventHandler(this.bottomToolStripMenuItem_Click);
			// 
			// activationTabPositionToolStripMenuItem
			// 
			this.activationTabPositionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.leftToolStripMenuItem,
			this.leftMiddleToolStripMenuItem,
			this.middleToolStripMenuItem,
			this.middleRightToolStripMenuItem,
			this.rightToolStripMenuItem});
			this.activationTabPositionToolStripMenuItem.Name = "activationTabPositionToolStripMenuItem";
			this.activationTabPositionToolStripMenuItem.Size = new Size(203, 22);
			this.activationTabPositionToolStripMenuItem.Text = "Activation Tab Position";
			// 
			// leftToolStripMenuItem
			// 
			this.leftToolStripMenuItem.Name = "leftToolStripMenuItem";
			this.leftToolStripMenuItem.Size = new Size(142, 22);
			this.leftToolStripMenuItem.Text = "Left";
			this.leftToolStripMenuItem.Click += new System.EventHandler(this.leftToolStripMenuItem_Click);
			// 
			// leftMiddleToolStripMenuItem
			// 
			this.leftMiddleToolStripMenuItem.Name = "leftMiddleToolStripMenuItem";
			this.leftMiddleToolStripMenuItem.Size = new Size(142, 22);
			this.leftMiddleToolStripMenuItem.Text = "Left Middle";
			this.leftMiddleToolStripMenuItem.Click += new System.EventHandler(this.leftMiddleToolStripMenuItem_Click);
			// 
			// middleToolStripMenuItem
			// 
			this.middleToolStripMenuItem.Name = "middleToolStripMenuItem";
			this.middleToolStripMenuItem.Size = new Size(142, 22);
			this.middleToolStripMenuItem.Text = "Middle";
			this.middleToolStripMenuItem.Click += new System.EventHandler(this.middleToolStripMenuItem_Click);
			// 
			// middleRightToolStripMenuItem
			// 
			this.middleRightToolStripMenuItem.Name = "middleRightToolStripMenuItem";
			this.middleRightToolStripMenuItem.Size = new Size(142, 22);
			this.middleRightToolStripMenuItem.Text = "Middle Right";
			this.middleRightToolStripMenuItem.Click += new System.EventHandler(this.middleRightToolStripMenuItem_Click);
			// 
			// rightToolStripMenuItem
			// 
			this.rightToolStripMenuItem.Name = "rightToolStripMenuItem";
			this.rightToolStripMenuItem.Size = new Size(142, 22);
			this.rightToolStripMenuItem.Text = "Right";
			this.rightToolStripMenuItem.Click += new System.EventHandler(this.rightToolStripMenuItem_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new Size(200, 6);
			// 
			// autoAlignStripMenuItem
			// 
			this.autoAlignStripMenuItem.Name = "autoAlignStripMenuItem";
			this.autoAlignStripMenuItem.Size = new Size(203, 22);
			this.autoAlignStripMenuItem.Text = "Auto Align";
			this.autoAlignStripMenuItem.Click += new System.EventHandler(this.autoAlignStripMenuItem_Click);
			// 
			// autoScrollToolStripMenuItem
			// 
			this.autoScrollToolStripMenuItem.Name = "autoScrollToolStripMenuItem";
			this.autoScrollToolStripMenuItem.Size = new Size(203, 22);
			this.autoScrollToolStripMenuItem.Text = "Auto Scroll";
			this.autoScrollToolStripMenuItem.Click += new System.EventHandler(this.autoScrollToolStripMenuItem_Click);
			// 
			// toolTipToolStripMenuItem
			// 
			this.toolTipToolStripMenuItem.Name = "toolTipToolStripMenuItem";
			this.toolTipToolStripMenuItem.Size = new Size(203, 22);
			this.toolTipToolStripMenuItem.Text = "Tool Tips";
			this.toolTipToolStripMenuItem.Click += new System.EventHandler(this.toolTipToolStripMenuItem_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new Size(200, 6);
			// 
			// optoinsToolStripMenuItem
			// 
			this.optoinsToolStripMenuItem.Name = "optoinsToolStripMenuItem";
			this.optoinsToolStripMenuItem.Size = new Size(203, 22);
			this.optoinsToolStripMenuItem.Text = "&Options...";
			this.optoinsToolStripMenuItem.Click += new System.EventHandler(this.optoinsToolStripMenuItem_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new Size(200, 6);
			// 
			// viewHelpToolStripMenuItem
			// 
			this.viewHelpToolStripMenuItem.Name = "viewHelpToolStripMenuItem";
			this.viewHelpToolStripMenuItem.Size = new Size(203, 22);
			this.viewHelpToolStripMenuItem.Text = "View Help";
			this.viewHelpToolStripMenuItem.Click += new System.EventHandler(this.viewHelpToolStripMenuItem_Click);
			// 
			// CALRODORHomeToolStripMenuItem
			// 
			this.CALRODORHomeToolStripMenuItem.Name = "CALRODORHomeToolStripMenuItem";
			this.CALRODORHomeToolStripMenuItem.Size = new Size(203, 22);
			this.CALRODORHomeToolStripMenuItem.Text = "Visit CALRODOR &Home Page";
			this.CALRODORHomeToolStripMenuItem.Click += new System.EventHandler(this.CALRODORHomeToolStripMenuItem_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new Size(200, 6);
			// 
			// closeMenuToolStripMenuItem
			// 
			this.closeMenuToolStripMenuItem.Name = "closeMenuToolStripMenuItem";
			this.closeMenuToolStripMenuItem.Size = new Size(203, 22);
			this.closeMenuToolStripMenuItem.Text = "&Close Menu";
			this.closeMenuToolStripMenuItem.Click += new System.EventHandler(this.closeMenuToolStripMenuItem_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new Size(200, 6);
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new Size(203, 22);
			this.aboutToolStripMenuItem.Text = "&About...";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new Size(200, 6);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new Size(203, 22);
			this.exitToolStripMenuItem.Text = "&Exit Program";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// toolTipMain
			// 
			this.toolTipMain.AutoPopDelay = 5000;
			this.toolTipMain.InitialDelay = 1000;
			this.toolTipMain.IsBalloon = true;
			this.toolTipMain.ReshowDelay = 1000;
			this.toolTipMain.ShowAlways = true;
			this.toolTipMain.UseAnimation = false;
			this.toolTipMain.Popup += new System.Windows.Forms.PopupEventHandler(this.toolTipMain_Popup);
			// 
			// frmAppBar
			// 
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.ClientSize = new Size(242, 184);
			this.ContextMenuStrip = this.ctMenuStrip;
			this.ControlBox = false;
			this.Controls.Add(this.hscrollDesktop);
			this.ForeColor = System.Drawing.SystemColors.WindowText;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAppBar";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.toolTipMain.SetToolTip(this, "  Click on a window to select it and bring it into view.   ");
			this.TopMost = true;
			this.Activated += new System.EventHandler(this.frmAppBar_Activated);
			this.Load += new System.EventHandler(this.frmAppBar_Load);
			this.Shown += new System.EventHandler(this.frmAppBar_Shown);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmAppBar_MouseDown);
			this.MouseEnter += new System.EventHandler(this.frmAppBar_MouseEnter);
			this.MouseLeave += new System.EventHandler(this.frmAppBar_MouseLeave);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmAppBar_MouseMove);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.frmAppBar_MouseUp);
			this.Move += new System.EventHandler(this.frmAppBar_Move);
			this.Resize += new System.EventHandler(this.frmAppBar_Resize);
			this.ctMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region @@CALRODOR@@
		/// <summary>
		/// Queried on every access, so each drawing path picks DWM or bitmap mode from the current
		/// composition state.
		/// </summary>
		public bool DWMOn
		{
			get
			{
				return Win32Api.DwmApi.DwmIsCompositionEnabled();
			}
		}
		public int hscrollDesktopValue
		{
			get
			{
				return hscrollDesktop.Value;
			}
		}
		/// <summary>
		/// Scale factor from screen pixels to thumbnail pixels: a glass height of 260 over a
		/// 1040-pixel working area gives 0.25. It reads GlassHeight, so g_aBar must exist.
		/// </summary>
		public double hRatio
		{
			get
			{
				double vBarHeight = System.Windows.Forms.Screen.FromHandle(this.Handle).WorkingArea.Height;
				double glassHeight = this.GlassHeight;
				return glassHeight / vBarHeight;
			}
		}
		/// <summary>
		/// Appbar client height minus the top and bottom frame borders and the non-glass strip.
		/// </summary>
		public double GlassHeight
		{
			get
			{
				return (this.g_aBar.ClientHeight - (this.g_frameBorderTop + this.g_frameBorderBottom + this.g_NonGlassAreaSize));
			}
		}
		/// <summary>
		/// Appbar client width minus the left and right frame borders.
		/// </summary>
		public double GlassWidth
		{
			get
			{
				return (this.g_aBar.ClientWidth - (this.g_frameBorderLeft + this.g_frameBorderRight));
			}
		}

		/// <summary>
		/// How far the scroll value is ahead of its proportional share of PanelLeftMax. With
		/// PanelLeftMax 200, Maximum 700, LargeChange 100 and Value 300, the fraction is 300/600 =
		/// 0.5, the share is 100 and the result is 200.
		/// </summary>
		public int PanelThumbShift
		{
			get
			{
				int retVal = this.PanelLeftMax, scrollValCurr = this.hscrollDesktop.Value, retVal2 = 0;
				int vdSW = this.frmMain.g_ScreenWidth;
				int panelWidth = this.frmWFrame.Width;
				float wper = hscrollDesktop.Value / ((float)hscrollDesktop.Maximum - hscrollDesktop.LargeChange);
				retVal = (int)(retVal * wper);
				retVal2 = scrollValCurr - retVal;
				return retVal2;
			}
		}
		/// <summary>
		/// Largest left position for the panel so that its right edge still meets the right edge of
		/// the glass.
		/// </summary>
		public int PanelLeftMax
		{
			get
			{
				System.Drawing.Rectangle vRectR = this.ThumbDesktopVirtualRect;
				return vRectR.Right - this.PanelWidth;
			}
		}
		/// <summary>
		/// Width of one screen scaled into thumbnail pixels, for example 1920 × 0.25 = 480.
		/// </summary>
		public int PanelWidth
		{
			get
			{
				return this.ThumbDesktopRealRect.Width;
			}
		}
		/// <summary>
		/// Screen-sized thumbnail height plus the Appbar border on both edges.
		/// </summary>
		public int PanelHeight
		{
			get
			{
				return this.ThumbDesktopRealRect.Height + this.g_aBar.BorderSize * 2;
			}
		}
		/// <summary>
		/// Glass width minus panel width, plus LargeChange because WinForms reduces the reachable
		/// value by the thumb size: glass 1000 and panel 480 give 620.
		/// </summary>
		public int PanelScrollMax
		{
			get
			{
				System.Drawing.Rectangle vRectR = this.ThumbDesktopVirtualRect;
				return vRectR.Width - this.PanelWidth + g_scrollLargeChange;
			}
		}
		/// <summary>
		/// Right edge of the thumbnail content: the glass width, or the rightmost thumb shifted by
		/// PanelThumbShift when that lies further right.
		/// </summary>
		public int ThumbScreenRight
		{
			get
			{
				int retVal = (int)this.GlassWidth;
				if (ThumbData!= null && g_scrollMaxRightIndex != -1)
				{
					int newRightMax = (this.ThumbData[g_scrollMaxRightIndex].dfRect.right + PanelThumbShift);
					if (newRightMax > retVal)
					{
						retVal = newRightMax;
					}
				}
				return retVal;
			}
		}
		/// <summary>
		/// One screen scaled into thumbnail pixels and offset by the frame borders; both width and
		/// height pass through ScreenToVDesk.
		/// </summary>
		public System.Drawing.Rectangle ThumbDesktopRealRect
		{
			get
			{
				if (this.g_aBar != null)
				{
					double newLeft = g_frameBorderLeft, newTop = g_frameBorderTop;
					double newRight = this.ScreenToVDesk(System.Windows.Forms.Screen.FromHandle(this.Handle).Bounds.Width) + g_frameBorderLeft;
					double newBottom = this.ScreenToVDesk(System.Windows.Forms.Screen.FromHandle(this.Handle).WorkingArea.Height) + g_frameBorderTop;
					return new System.Drawing.Rectangle(g_frameBorderLeft, g_frameBorderTop, (int)(newRight - newLeft), (int)(newBottom - newTop));
				}
				else
				{
					return new System.Drawing.Rectangle(-1, -1, -1, -1);
				}
			}
		}
		/// <summary>
		/// The whole glass area inside the frame borders, which is wider than one screen when the
		/// bar spans more than it.
		/// </summary>
		public System.Drawing.Rectangle ThumbDesktopVirtualRect
		{
			get
			{
				if (this.g_aBar != null)
				{
					return new System.Drawing.Rectangle(g_frameBorderLeft, g_frameBorderTop, (int)this.GlassWidth, (int)this.GlassHeight);
				}
				else
				{
					return new System.Drawing.Rectangle(-1, -1, -1, -1);
				}
			}
		}

		/// <summary>
		/// WindowManager.DesktopLeft scaled into thumbnail pixels; 0 until the Appbar exists.
		/// </summary>
		public int VirtualDesktopLeft
		{
			get
			{
				Double vRatioR = this.hRatio;
				if (this.g_aBar != null && vRatioR != -1.0F)
				{
					return (int)(this.g_wm.DesktopLeft * vRatioR);
				}
				else
				{
					return 0;
				}
			}
		}
		#endregion

		#region @@Standard@@

		internal frmAppBar(frmMain fMain, CALRODORManagerLib.WindowManager wm)
		{
			// The designer setup has to run first, because the lines below use the timer, the
			// scroll bar and the form's handle.
			InitializeComponent();
			this.frmMain = fMain;
			this.g_wm = wm;
			this.ProgManWnd = this.g_wm.GetProgmanWindowHandle();
			// Without DWM the thumbnails are painted as bitmaps in Paint, and double buffering
			// keeps that repainting from flickering.
			if (!this.DWMOn)
			{
				this.DoubleBuffered = true;
			}
			frmWndDrag_thumb = new ThumbInfo();
			frmWndDrag = new frmDragDrop(this);
			frmWApi = new frmWinApi();
			// Reading each Handle creates that window, and its handle is added to the
			// WindowManager's ExcludeWnds list alongside the other helper windows.
			this.g_wm.ExcludeWnds.Add(new CALRODORManagerLib.WindowManager.WndExcludeInfo(this.Handle));
			this.g_wm.ExcludeWnds.Add(new CALRODORManagerLib.WindowManager.WndExcludeInfo(frmWndDrag.Handle));
			this.g_wm.ExcludeWnds.Add(new CALRODORManagerLib.WindowManager.WndExcludeInfo(frmWApi.Handle));
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmAppBar_Paint);
			this.hscrollDesktop.MouseLeave += hscrollDesktop_MouseLeave;
			this.hscrollDesktop.MouseMove += hscrollDesktop_MouseMove;
		}

		private void frmAppBar_Load(object sender, System.EventArgs e)
		{
			// A quarter of the screen height is the starting bar height, replaced by the settings
			// size a few steps below.
			int vDivider = 4;
			int vBorderSize = Win32Api.WinAPI.GetWindowBorderSize(this);
			this.g_frameBorderBottom = vBorderSize;
			this.g_BarHeight = System.Windows.Forms.Screen.FromHandle(this.Handle).Bounds.Height / vDivider;
			this.g_NonGlassAreaSize = 0;
			AppBarLib.Appbar.DockPosition vDockPos = AppBarLib.Appbar.DockPosition.top;
			if (this.frmMain.AppSettings.DockPosition == DockPosition.Bottom)
			{
				vDockPos = AppBarLib.Appbar.DockPosition.bottom;
			}
			// g_aBar is still null at this point, so this only sets g_BarHeight, which the Appbar
			// constructor then receives.
			this.frmAppBar_SetHeight(this.frmMain.AppSettings.ABarSize);
			this.g_SlideStep = this.frmMain.AppSettings.SlideSpeed;
			this.g_aBar = new AppBarLib.Appbar(this, BarTimer, vDockPos, g_BarHeight, g_NonGlassAreaSize, g_SlideStep, 1);
			this.g_aBar.SetForm(this);
			this.g_aBar.BarSlideEnd += new AppBarLib.Appbar.BarSlideEndHandler(this.g_aBar_BarSlideEnd);
			this.g_aBar.BarVisible += new AppBarLib.Appbar.BarVisibleHandler(this.g_aBar_BarVisible);
			this.g_wm.ArrangeAlignAndDisplayWindows_HaveNewWindows += new CALRODORManagerLib.WindowManager.ArrangeAlignAndDisplayWindows_HaveNewWindowsHandler(this.g_wm_ArrangeAlignAndDisplayWindows_HaveNewWindows);
			this.g_wm.WindowsShifted += new CALRODORManagerLib.WindowManager.NewWindowShiftedHandler(this.g_wm_WindowsShifted);
			this.g_wm.WindowsCompressed += new CALRODORManagerLib.WindowManager.WindowsCompressedHandler(this.g_wm_WindowsCompressed);
			// The top border comes from the Appbar, so it can only be read after the Appbar
			// exists; the scroll bar and companion forms are set up next because they depend on
			// these borders.
			this.g_frameBorderTop = this.g_aBar.BorderSize;
			this.hscrollDesktop_Init();
			this.WinFrameInit();
			//' setup the tool tips
			this.toolTipsOn = !(this.frmMain.AppSettings.TootlTips == OnOff.Off);
			this.frmWPanel.toolTipMain.Active = this.toolTipsOn;
			this.toolTipMain.Active = this.toolTipsOn;
			if (this.toolTipsOn)
			{
				this.toolTipMain.SetToolTip(this, toolTip_06);
				this.toolTipMain.ShowAlways = true;
			}
		}

		/// <summary>
		/// With DWM on, window thumbnails are drawn by DWM and only the desktop image is painted
		/// here. Later ThumbData entries paint over earlier ones, and the desktop image is drawn
		/// last.
		/// </summary>
		private void frmAppBar_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			int i = 0;
			if (!this.DWMOn && this.ThumbData != null)
			{
				for (i = 0; i < this.ThumbData.GetLength(0); i++)
				{
					if (this.ThumbData[i].Img != null && this.ThumbData[i].hWnd != this.ProgManWnd)
					{
						e.Graphics.DrawImage(this.ThumbData[i].Img, this.ThumbData[i].dcRect.left, this.ThumbData[i].dcRect.top);
					}
				}
			}
			if (this.g_wm.ProgmanDesktopImageT != null)
			{
				e.Graphics.DrawImage(this.g_wm.ProgmanDesktopImageT, this.g_wm.ProgmanDesktopImage_dcRect.left, this.g_wm.ProgmanDesktopImage_dcRect.top);
			}
		}

		/// <summary>
		/// The null checks are needed because Move and Resize can fire before WinFrameInit has
		/// created the companion forms.
		/// </summary>
		private void frmAppBar_Move(object sender, System.EventArgs e)
		{
			if (this.frmWFrame != null)
			{
				this.viewPortMove(this.hscrollDesktop.Value);
			}
		}

		private void frmAppBar_Resize(object sender, System.EventArgs e)
		{
			if (this.frmWFrame != null)
			{
				this.viewPortResize();
				this.viewPortMakeTop();
			}
		}
		private void frmAppBar_Shown(object sender, System.EventArgs e)
		{
			if (this.frmWFrame != null)
			{
				this.viewPortShow();
				this.viewPortMakeTop();
			}
		}

		/// <summary>
		/// Raises the panel first and the frame second, so the frame ends above the panel.
		/// </summary>
		private void frmAppBar_Activated(object sender, System.EventArgs e)
		{
			if (this.frmWPanel != null)
			{
				frmWPanel.BringFront();
			}
			if (this.frmWFrame != null)
			{
				frmWFrame.BringFront();
			}
		}

		/// <summary>
		/// Every button records the window under the cursor, which is how the right-click menu
		/// knows its target; only a left press with no drag under way and no earlier start point
		/// sets the drag start.
		/// </summary>
		public void frmAppBar_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (!IgnoreClicks)
			{
				this.inMouseDown = true;
				//' ID window down
				g_WindwoClicked = GetWindowClickedhWnd(e.X, e.Y);
				if (e.Button == System.Windows.Forms.MouseButtons.Left && !g_dragOn && g_dragXStartX == -1)
				{
					g_dragXStartX = e.X;
					g_dragXStartY = e.Y;
				}
				viewPortMakeTop();
				this.inMouseDown = false;
			}
		}

		/// <summary>
		/// A drag starts only once the distance passes g_dragDeltaMin, and later moves go to
		/// DragwWindow. The drag form is hidden whenever no drag is active, for example after a
		/// press on the desktop thumb, which cannot be dragged.
		/// </summary>
		public void frmAppBar_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				if (g_dragXStartX != -1)
				{
					if (!g_dragOn)
					{
						g_dragDeltaX = Math.Abs(e.X - g_dragXStartX);
						g_dragDeltaY = Math.Abs(e.Y - g_dragXStartY);
						if (g_dragDeltaX > g_dragDeltaMin || g_dragDeltaY > g_dragDeltaMin)
						{
							this.DragWindowStart(e);
						}
					}
					else
					{
						this.DragwWindow(e);
					}
				}
				if (!g_dragOn)
				{
					frmWndDrag.Hide();
				}
			}
			else
			{
				this.g_dragHeight = 0;
			}
		}

		/// <summary>
		/// Divides the screen height by a factor that depends on the size; on a 1080-pixel screen
		/// Tiniest gives 108, Tiny 135, Smallest 180, Small 216, Medium 270, Large 360 and Largest
		/// 540. Values not listed fall back to Small. The Appbar is updated only when it exists and
		/// the height changed.
		/// </summary>
		public void frmAppBar_SetHeight(AppBarSize aSize)
		{
			int newHeight = 0;
			System.Drawing.Rectangle vBounds;
			switch (aSize)
			{
				case AppBarSize.Tiniest:
					vBounds = System.Windows.Forms.Screen.FromHandle(this.Handle).Bounds;
					newHeight = vBounds.Height / 10;
					break;
				case AppBarSize.Tiny:
					vBounds = System.Windows.Forms.Screen.FromHandle(this.Handle).Bounds;
					newHeight = vBounds.Height / 8;
					break;
				case AppBarSize.Smallest:
					vBounds = System.Windows.Forms.Screen.FromHandle(this.Handle).Bounds;
					newHeight = vBounds.Height / 6;
					break;
				case AppBarSize.Small:
				default:
					vBounds = System.Windows.Forms.Screen.FromHandle(this.Handle).Bounds;
					newHeight = vBounds.Height / 5;
					break;
				case AppBarSize.Medium:
					vBounds = System.Windows.Forms.Screen.FromHandle(this.Handle).Bounds;
					newHeight = vBounds.Height / 4;
					break;
				case AppBarSize.Large:
					vBounds = System.Windows.Forms.Screen.FromHandle(this.Handle).Bounds;
					newHeight = vBounds.Height / 3;
					break;
				case AppBarSize.Largest:
					vBounds = System.Windows.Forms.Screen.FromHandle(this.Handle).Bounds;
					newHeight = vBounds.Height / 2;
					break;
			}
			if (g_BarHeight != newHeight)
			{
				g_BarHeight = newHeight;
				if (this.g_aBar != null)
				{
					this.g_aBar.DockSize = g_BarHeight;
				}
			}
		}
		public void frmAppBar_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (!IgnoreClicks)
			{
				this.inMouseUp = true;
				if (e.Button == System.Windows.Forms.MouseButtons.Left)
				{
					// IsWindow guards against the window closing between press and release; this
					// form is raised again afterwards so the bar stays above the window just
					// brought forward.
					if (g_WindwoClicked != IntPtr.Zero)
					{
						if (Win32Api.WinAPI.IsWindow(g_WindwoClicked))
						{
							Win32Api.WinAPI.BringWindowToFront(g_WindwoClicked);
							Win32Api.WinAPI.BringWindowToFront(this.Handle);
						}
						g_WindwoClicked = IntPtr.Zero;
					}
					// DragWindowEnd runs while g_dragOn still holds this gesture's state, which
					// decides whether the release counts as a drop or a click; the reset lines
					// afterwards restart the timer that DragWindowStart stopped.
					DragWindowEnd(e);
					this.ShiftThumbs();
					g_dragOn = false;
					BarTimer.Enabled = true;
					g_dragHeight = 0;
					g_dragDeltaX = -1;
					g_dragDeltaY = -1;
					g_dragXStartX = -1;
					g_dragXStartY = -1;
				}
				this.inMouseUp = false;
			}
		}
		/// <summary>
		/// ShowAlways is set again on entry because MouseLeave clears it to hide the tip.
		/// </summary>
		private void frmAppBar_MouseEnter(object sender, System.EventArgs e)
		{
			if (this.toolTipsOn)
			{
				this.toolTipMain.ShowAlways = true;
			}
		}

		private void frmAppBar_MouseLeave(object sender, System.EventArgs e)
		{
			this.toolTipMain.ShowAlways = false;
			this.toolTipMain.Hide(this);
		}
		/// <summary>
		/// Turning Active off hides any visible tip; fading and animation are switched off first so
		/// it disappears at once, then restored, on both this form and the panel, if tips are
		/// enabled.
		/// </summary>
		public void HideToolTips()
		{
			bool toolFadeOn = this.toolTipMain.UseFading;
			bool toolAnimateOn = this.toolTipMain.UseAnimation;
			this.toolTipMain.UseFading = false;
			this.toolTipMain.UseAnimation = false;
			this.toolTipMain.Active = false;
			this.frmWPanel.toolTipMain.UseFading = false;
			this.frmWPanel.toolTipMain.UseAnimation = false;
			this.frmWPanel.toolTipMain.Active = false;
			if (this.toolTipsOn)
			{
				this.frmWPanel.toolTipMain.Active = true;
				this.frmWPanel.toolTipMain.UseAnimation = toolAnimateOn;
				this.frmWPanel.toolTipMain.UseFading = toolFadeOn;

				this.toolTipMain.Active = true;
				this.toolTipMain.UseAnimation = toolAnimateOn;
				this.toolTipMain.UseFading = toolFadeOn;
			}
		}
		/// <summary>
		/// Lets other forms pass a message to the Appbar's handler.
		/// </summary>
		public void WndProcCaller(ref System.Windows.Forms.Message msg)
		{
			if (g_aBar != null)
			{
				g_aBar.WndProc(ref msg);
			}
		}

		/// <summary>
		/// The Appbar sees each message after the base form has handled it; a left button press
		/// also raises the frame and panel again.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message msg)
		{
			bool vStopIt = false;
			if (!vStopIt)
			{
				base.WndProc(ref msg);
				if (g_aBar != null)
				{
					g_aBar.WndProc(ref msg);
				}
			}
			switch (msg.Msg)
			{
				case 0x201: //' WM_LBUTTONDOWN
					viewPortMakeTop();
					break;
				case (int)Messages.WM_PAINT:
					break;
				case 0x14: //' WM_ERASEBKGND
					break;
			}

		}
		/// <summary>
		/// Creates the frame, panel and lip forms; each gets WS_EX_NOACTIVATE so clicks on it do
		/// not take activation from other windows, is added to ExcludeWnds and starts hidden.
		/// frmAppBar_Shown later shows frame and panel, and the lip only appears once the bar has
		/// slid away.
		/// </summary>
		private void WinFrameInit()
		{
			this.frmWFrame = new frmWinFrame(this);
			long vExStyle = Win32Api.WinAPI.GetWindowLong(this.frmWFrame.Handle, Win32Api.WinAPI.GWL_EXSTYLE);
			vExStyle = vExStyle | 0x08000000L; //' WS_EX_NOACTIVATE
			Win32Api.WinAPI.SetWindowLong(this.frmWFrame.Handle, Win32Api.WinAPI.GWL_EXSTYLE, (int)vExStyle);
			this.g_wm.ExcludeWnds.Add(new CALRODORManagerLib.WindowManager.WndExcludeInfo(this.frmWFrame.Handle));
			this.frmWFrame.Visible = false;
			this.frmWPanel = new frmWinPanel(this);
			vExStyle = Win32Api.WinAPI.GetWindowLong(this.frmWPanel.Handle, Win32Api.WinAPI.GWL_EXSTYLE);
			vExStyle = vExStyle | 0x08000000L; //' WS_EX_NOACTIVATE
			Win32Api.WinAPI.SetWindowLong(this.frmWPanel.Handle, Win32Api.WinAPI.GWL_EXSTYLE, (int)vExStyle);
			this.g_wm.ExcludeWnds.Add(new CALRODORManagerLib.WindowManager.WndExcludeInfo(this.frmWPanel.Handle));
			this.frmWPanel.Visible = false;
			this.frmWLip = new frmWinLip(this);
			vExStyle = Win32Api.WinAPI.GetWindowLong(this.frmWLip.Handle, Win32Api.WinAPI.GWL_EXSTYLE);
			vExStyle = vExStyle | 0x08000000L; //' WS_EX_NOACTIVATE
			Win32Api.WinAPI.SetWindowLong(this.frmWLip.Handle, Win32Api.WinAPI.GWL_EXSTYLE, (int)vExStyle);
			this.g_wm.ExcludeWnds.Add(new CALRODORManagerLib.WindowManager.WndExcludeInfo(this.frmWLip.Handle));
			this.frmWLip.Visible = false;
			this.viewPortResize();
			this.viewPortMove(this.hscrollDesktop.Value);
			this.viewPortMakeTop();
		}

		/// <summary>
		/// Copies the thumb under the cursor into frmWndDrag_thumb and frees the original entry, so
		/// its DWM thumbnail is released while the drag form shows the window. The desktop thumb is
		/// never dragged.
		/// </summary>
		public void DragWindowStart(System.Windows.Forms.MouseEventArgs e)
		{
			if (ThumbData != null && ThumbData.GetLength(0) > 0)
			{
				int vThumbIndex = GetThumbClicked(e.X, e.Y);
				if (vThumbIndex >= 0)
				{
					if (IsThumbDragabble(ThumbData[vThumbIndex].hWnd))
					{
						frmWndDrag_thumb.hWnd = ThumbData[vThumbIndex].hWnd;
						frmWndDrag_thumb.wCaption = ThumbData[vThumbIndex].wCaption;
						frmWndDrag_thumb.wClass = ThumbData[vThumbIndex].wClass;
						frmWndDrag_thumb.mouseDragStart.X = e.X;
						frmWndDrag_thumb.mouseDragStart.Y = e.Y;
						frmWndDrag_thumb.mouseDragEnd.X = 0;
						frmWndDrag_thumb.mouseDragEnd.Y = 0;
						frmWndDrag_thumb.dfRect = ThumbData[vThumbIndex].dfRect;
						frmWndDrag_thumb.dcRect = ThumbData[vThumbIndex].dcRect;
						frmWndDrag_thumb.sfRect = ThumbData[vThumbIndex].sfRect;
						frmWndDrag_thumb.scRect = ThumbData[vThumbIndex].scRect;
						frmWndDrag_thumb.Img = ThumbData[vThumbIndex].Img;
						this.FreeThumb(ref ThumbData[vThumbIndex]);
						// With DWM a live thumbnail is registered into the drag form at its origin
						// and full size; otherwise the drag form gets a bitmap through SetThumb.
						if (this.DWMOn && this.ProgManWnd != frmWndDrag_thumb.hWnd)
						{
							//' DWM Supported
							Win32Api.RECT vDestRect = new Win32Api.RECT(0, 0, frmWndDrag_thumb.dfRect.width, frmWndDrag_thumb.dfRect.height);
							frmWndDrag_thumb.tPtr = Win32Api.DwmApi.DrawWindowThumbDWM(frmWndDrag_thumb.hWnd, this.frmWndDrag.Handle, vDestRect);
						}
						else
						{
							//' DWM NOT Supported
							if (frmWndDrag_thumb.dfRect.width > 0 && frmWndDrag_thumb.dfRect.height > 0)
							{
								if (this.g_useThumbs)
								{
									frmWndDrag_thumb.Img = this.g_wm.CacheGetThumbBmp(frmWndDrag_thumb.hWnd, frmWndDrag_thumb.dfRect, frmWndDrag_thumb.sfRect, false);
								}
								else
								{
									frmWndDrag_thumb.Img = this.GetWindowBmpDraw(frmWndDrag_thumb.dfRect, frmWndDrag_thumb.sfRect, frmWndDrag_thumb.sfRect);
								}
							}
							else
							{
								frmWndDrag_thumb.Img = null;
							}
							System.Drawing.Rectangle vRect = new Rectangle(frmWndDrag_thumb.dfRect.left, frmWndDrag_thumb.dfRect.top, frmWndDrag_thumb.dfRect.width, frmWndDrag_thumb.dfRect.height);
							this.frmWndDrag.SetThumb(frmWndDrag_thumb.Img, vRect, this.g_useThumbs);
						}
						// Stores where inside the thumb the cursor grabbed it, so
						// GetDragWindowPositionFromMouse keeps that point under the cursor.
						g_dragDX = e.X - frmWndDrag_thumb.dfRect.left;
						g_dragDY = e.Y - frmWndDrag_thumb.dfRect.top;
						frmWndDrag.Left = frmWndDrag_thumb.dfRect.left;
						frmWndDrag.Top = frmWndDrag_thumb.dfRect.top;
						frmWndDrag.Width = frmWndDrag_thumb.dfRect.width;
						frmWndDrag.Height = frmWndDrag_thumb.dfRect.height;
						frmWndDrag.TopMost = true;
						frmWndDrag.Show();
						frmWndDrag.Refresh();
						frmWndDrag.Location = GetDragWindowPositionFromMouse(e.X, e.Y);

						//' Force winows to no overlap
						BarTimer.Enabled = false;
						g_dragOn = true;
					}
				}
			}
		}


		/// <summary>
		/// Keeps the cursor within the bordered area, moves the drag form after the cursor and
		/// trims its height where it would reach below the glass.
		/// </summary>
		public void DragwWindow(System.Windows.Forms.MouseEventArgs e)
		{
			//' check if boundary hit
			if (!inDragWindow)
			{
				inDragWindow = true;
				int vBH = 0;
				System.Drawing.Point vPt;
				if (e.Y > this.Bottom - g_frameBorderBottom)
				{
					vPt = System.Windows.Forms.Cursor.Position;
					vPt.Y = this.Bottom - g_frameBorderBottom;
					System.Windows.Forms.Cursor.Position = vPt;
				}
				if (e.Y < g_frameBorderTop)
				{
					Win32Api.POINT newPt = new Win32Api.POINT(System.Windows.Forms.Cursor.Position.X, g_frameBorderTop);
					Win32Api.WinAPI.ClientToScreen(this.Handle, ref newPt);
					System.Drawing.Point np = new Point(newPt.X, newPt.Y);
					System.Windows.Forms.Cursor.Position = np;
				}
				if (e.X > this.Right - g_frameBorderRight)
				{
					vPt = System.Windows.Forms.Cursor.Position;
					vPt.X = this.Right - g_frameBorderRight;
					System.Windows.Forms.Cursor.Position = vPt;
				}
				if (e.X < g_frameBorderLeft)
				{
					vPt = System.Windows.Forms.Cursor.Position;
					vPt.X = g_frameBorderLeft;
					System.Windows.Forms.Cursor.Position = vPt;
				}


				System.Drawing.Size vSz = frmWndDrag.Size;
				System.Drawing.Point vLc = this.GetDragWindowPositionFromMouse(e.X, e.Y);
				// The full height is kept in g_dragHeight so the form grows back when dragged
				// upward. Example: top 300, full height 100 and a lower limit of 380 give a
				// trimmed height of 80.
				if (g_dragHeight == 0)
				{
					g_dragHeight = frmWndDrag.Size.Height;
				}
				vBH = g_dragHeight;
				if ((frmWndDrag.Top + vBH) > (this.Bottom - (g_frameBorderBottom + g_aBar.BorderSize + g_NonGlassAreaSize)))
				{
					vBH = (this.Bottom - (g_frameBorderBottom + g_aBar.BorderSize + g_NonGlassAreaSize) - frmWndDrag.Top);
				}
				vSz.Height = vBH;
				frmWndDrag.Location = vLc;
				frmWndDrag.Size = vSz;
				frmWndDrag.Refresh();

				this.inDragWindow = false;
			}
		}
		/// <summary>
		/// The release distance in thumbnail pixels is converted to screen pixels and added to the
		/// window's current position: a delta of (50,10) at ratio 0.25 moves it by (200,40). Size,
		/// z-order and activation stay as they are.
		/// </summary>
		public void DragWindowEnd(System.Windows.Forms.MouseEventArgs e)
		{
			if (this.frmWndDrag_thumb.hWnd != IntPtr.Zero)
			{
				this.FreeThumb(ref this.frmWndDrag_thumb);
				this.frmWndDrag_thumb.mouseDragEnd.X = e.X;
				this.frmWndDrag_thumb.mouseDragEnd.Y = e.Y;
				System.Drawing.Point ptThumbDelta = new System.Drawing.Point();
				ptThumbDelta.X = this.frmWndDrag_thumb.mouseDragEnd.X - this.frmWndDrag_thumb.mouseDragStart.X;
				ptThumbDelta.Y = this.frmWndDrag_thumb.mouseDragEnd.Y - this.frmWndDrag_thumb.mouseDragStart.Y;
				this.VDeskToScreen(ref ptThumbDelta);
				Win32Api.RECT vWindRect = new Win32Api.RECT();
				Win32Api.WinAPI.GetWindowRect(this.frmWndDrag_thumb.hWnd, ref vWindRect);
				Win32Api.WinAPI.SetWindowPos(this.frmWndDrag_thumb.hWnd, vWindRect.left + ptThumbDelta.X, vWindRect.top + ptThumbDelta.Y, vWindRect.width, vWindRect.height,
					(uint)(SetWindowPosFlags.SWP_NOZORDER | SetWindowPosFlags.SWP_NOACTIVATE | SetWindowPosFlags.SWP_SHOWWINDOW | SetWindowPosFlags.SWP_NOOWNERZORDER | SetWindowPosFlags.SWP_NOSENDCHANGING));
				// Resetting the drag copy sets hWnd back to zero, which is how the next release is
				// told apart from a drop.
				this.frmWndDrag_thumb = new ThumbInfo();
				this.ShiftThumbs();
				if (!this.DWMOn)
				{
					this.g_aBar.Hide();
				}
				if (!g_dragOn)
				{
					SnapWindowFromPointAndActivate(e.X, e.Y, false);
				}
			}
			else
			{
				// A release with no drag thumb is a plain click: the view snaps to the thumb under
				// the cursor and that window is activated.
				SnapWindowFromPointAndActivate(e.X, e.Y, false);
			}
			this.frmWndDrag.Hide();
			this.viewPortMakeTop();
		}

		//#Region "$$$ Desktop Scroll Bar $$$"
		public void hscrollDesktop_Scroll(int Step)
		{
			// Scrolls by Step without changing Value directly: with Value 120 and Step 30, the
			// shared handler gets 150 and moves the desktop by -150 thumbnail pixels.
			this.HideToolTips();
			ScrollEventArgs newScroll = new ScrollEventArgs(ScrollEventType.ThumbPosition, this.hscrollDesktop.Value + Step);
			this.hscrollDesktop_Scroll(this, newScroll);
		}
		private void hscrollDesktop_MouseMove(object sender, MouseEventArgs e)
		{
			this.ScrollBarMouseBtnLeftPressed = true;
		}
		private void hscrollDesktop_MouseLeave(object sender, EventArgs e)
		{
			this.ScrollBarMouseBtnLeftPressed = false;
		}
		private void hscrollDesktop_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			if (this.frmWFrame != null)
			{
				// Raises the frame and panel above other windows before the shift.
				Win32Api.WinAPI.BringWindowToFront(this.frmWFrame.Handle);
			}
			if (this.frmWPanel != null)
			{
				Win32Api.WinAPI.BringWindowToFront(this.frmWPanel.Handle);
			}
			//' Get the move amd scroll to it
			int vNewVal = e.NewValue;
			// The value is negated because moving the view to the right means shifting the windows
			// to the left.
			int step = -1 * vNewVal;
			this.MoveWindowsScroll(step);

		}
		/// <summary>
		/// Places the scroll bar just below the glass area across the full client width; its height
		/// is the non-glass strip, which is 0 after Load.
		/// </summary>
		private void hscrollDesktop_Init()
		{
			System.Drawing.Rectangle vVRect = this.ThumbDesktopVirtualRect;
			System.Drawing.Rectangle vrRect = this.ThumbDesktopRealRect;
			this.hscrollDesktop.Left = 0;
			this.hscrollDesktop.Top = (vVRect.Top + vVRect.Height + this.g_frameBorderBottom);
			this.hscrollDesktop.Width = (this.ClientSize.Width);
			this.hscrollDesktop.Height = (this.g_NonGlassAreaSize);
			this.hscrollDesktop.Minimum = 0;
			this.hscrollDesktop.Maximum = this.PanelScrollMax;
			this.hscrollDesktop.SmallChange = this.g_scrollSmallChange;
			this.hscrollDesktop.LargeChange = this.g_scrollLargeChange;
		}

		/// <summary>
		/// When all thumbs fit inside the glass, the default range from PanelScrollMax is used;
		/// otherwise the range follows the rightmost thumb, for example right edge 1300, panel 480
		/// and large change 100 give 920. Maximum is assigned only when it changes.
		/// </summary>
		private void hscrollDesktop_Refresh()
		{
			int newMax = this.ThumbScreenRight;
			System.Drawing.Rectangle clientR = this.ThumbDesktopVirtualRect;
			System.Drawing.Rectangle gBarSize = this.ThumbDesktopRealRect;
			if (newMax <= clientR.Width)
			{
				newMax = this.PanelScrollMax;
				if (this.hscrollDesktop.Maximum != newMax)
				{
					hscrollDesktop.Maximum = newMax;
				}
				return;
			}
			int vScrollNewMax = newMax - this.PanelWidth + g_scrollLargeChange;
			if (this.hscrollDesktop.Maximum != vScrollNewMax)
			{
				this.hscrollDesktop.Maximum = vScrollNewMax;
			}
		}
		/// <summary>
		/// Converts DesktopLeft into thumbnail pixels (800 at 0.25 is 200) and clamps it to the
		/// reachable range from Minimum to Maximum minus LargeChange before setting Value; the
		/// return value is that Value in screen pixels.
		/// </summary>
		private int hscrollDesktop_Shift()
		{
			int vDWX = this.ScreenToVDesk(this.g_wm.DesktopLeft);
			int vMin = this.hscrollDesktop.Minimum;
			int vMax = this.hscrollDesktop.Maximum - this.hscrollDesktop.LargeChange;
			if (vDWX >= vMin && vDWX <= vMax)
			{
				this.hscrollDesktop.Value = vDWX;
			}
			else if (vDWX < vMin)
			{
				this.hscrollDesktop.Value = vMin;
			}
			else
			{
				this.hscrollDesktop.Value = vMax;
			}
			this.hscrollDesktop_ShowPanel();
			return this.VDeskToScreen(hscrollDesktop.Value);
		}
		/// <summary>
		/// Realigns the thumbs and, unless frmMain reports InPanelDrag, moves the companion forms;
		/// the flag stops nested calls.
		/// </summary>
		private void hscrollDesktop_ShowPanel()
		{
			if (!this.inPanelShift)
			{
				this.inPanelShift = true;
				this.ShiftThumbs();
				if (!this.frmMain.InPanelDrag)
				{
					this.viewPortMove(hscrollDesktop.Value);
				}
				this.inPanelShift = false;
			}
		}
		//#End Region

		//#Region "$$$ Window Frame Form $$$"
		private void viewPortMove(int Value)
		{
			// Panel and frame get the scroll value; the lip repositions without it.
			if (this.frmWPanel != null)
			{
				this.frmWPanel.PanelMove(Value);
			}
			if (this.frmWFrame != null)
			{
				this.frmWFrame.FrameMove(Value);
			}
			if (this.frmWLip != null)
			{
				this.frmWLip.LipMove();
			}
		}
		public void viewPortMakeTop()
		{
			// TopMost is set again each time, then the frame and the panel are raised in that
			// order.
			this.TopMost = true;
			if (this.frmWFrame != null)
			{
				this.frmWFrame.FrameMakeTop();
			}
			if (this.frmWPanel != null)
			{
				this.frmWPanel.PanelMakeTop();
			}
		}
		private void viewPortResize()
		{
			if (this.frmWPanel != null)
			{
				this.frmWPanel.PanelResize();
			}
			if (this.frmWFrame != null)
			{
				this.frmWFrame.FrameResize();
			}
		}
		private void viewPortShow()
		{
			// Only frame and panel are shown here; the lip's visibility is set by the bar's
			// slide-end event.
			if (this.frmWPanel != null)
			{
				this.frmWPanel.Show();
			}
			if (this.frmWFrame != null)
			{
				this.frmWFrame.Show();
			}
		}
		private void viewPortHide()
		{
			if (this.frmWPanel != null)
			{
				this.frmWPanel.Hide();
			}
			if (this.frmWFrame != null)
			{
				this.frmWFrame.Hide();
			}
		}
		//#End Region

		private void g_aBar_BarSlideEnd(object sender, AppBarLib.SlideEventArgs e)
		{
			// The lip is visible exactly when a slide ends with the bar hidden.
			if (this.frmWLip != null)
			{
				this.frmWLip.Visible = !e.BarShowing;
			}
		}

		private void g_aBar_BarVisible(object sender, bool Visible)
		{
		}

		/// <summary>
		/// The scroll bar position is worked out again from DesktopLeft rather than from dx.
		/// </summary>
		private void g_wm_WindowsShifted(object sender, int dx)
		{
			if (!this.g_wm_WindowsShifted_PreventShift)
			{
				this.hscrollDesktop_Shift();
			}
		}
		private void g_wm_ArrangeAlignAndDisplayWindows_HaveNewWindows(object sender, CALRODORManagerLib.WindowManager.WndInfo[] Wnds)
		{
		}
		/// <summary>
		/// The range is refreshed before the thumbs move, so ShiftThumbs reads a PanelThumbShift
		/// that matches the new range.
		/// </summary>
		private void g_wm_WindowsCompressed(object sender)
		{
			this.hscrollDesktop_Refresh();
			this.ShiftThumbs();
		}

		//#Region "$$$ Desktop Menu Item $$$"
		public void ctMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// ShowStick is paired with HideStick in the Closing handler. The check marks are
			// synced from the settings, and one of exclude or include is shown only when the last
			// press landed on a window that is not the desktop.
			this.frmMain.ContextMenuOn = true;
			this.g_aBar.ShowStick();
			this.toolTipToolStripMenuItem.Checked = !(this.frmMain.AppSettings.TootlTips == OnOff.Off);
			this.autoScrollToolStripMenuItem.Checked = !(this.frmMain.AppSettings.AutoScroll == OnOff.Off);
			this.autoAlignStripMenuItem.Checked = !(this.frmMain.AppSettings.AutoAlign == OnOff.Off);
			this.unExcludeFromAutoAlignToolStripMenuItem.Visible = false;
			this.excludeFromAutoAlignToolStripMenuItem.Visible = false;
			this.excludetoolStripSeparator.Visible = false;
			this.menu_isProgMan = false;
			this.menu_wndCaption = "";
			this.menu_wndClass = "";
			if (this.g_WindwoClicked != IntPtr.Zero)
			{
				this.menu_wndCaption = Win32Api.WinAPI.GetWindowText(g_WindwoClicked);
				this.menu_wndClass = Win32Api.WinAPI.GetClassName(g_WindwoClicked);
				this.menu_isProgMan = this.g_wm.IsProgman(menu_wndCaption, menu_wndClass);
				if (!this.menu_isProgMan)
				{
					if (this.g_wm.isExcludeFromArrangeWindow(this.g_WindwoClicked))
					{
						this.unExcludeFromAutoAlignToolStripMenuItem.Visible = true;
					}
					else
					{
						this.excludeFromAutoAlignToolStripMenuItem.Visible = true;
					}
					this.excludetoolStripSeparator.Visible = true;
				}
			}
			this.tiniestToolStripMenuItem.Checked = false;
			this.tinyToolStripMenuItem.Checked = false;
			this.smallToolStripMenuItem.Checked = false;
			this.smallestToolStripMenuItem.Checked = false;
			this.mediumToolStripMenuItem.Checked = false;
			this.largeToolStripMenuItem.Checked = false;
			this.largestToolStripMenuItem.Checked = false;
			switch (this.frmMain.AppSettings.ABarSize)
			{
				case AppBarSize.Tiniest:
					this.tiniestToolStripMenuItem.Checked = true;
					break;
				case AppBarSize.Tiny:
					this.tinyToolStripMenuItem.Checked = true;
					break;
				case AppBarSize.Smallest:
					this.smallestToolStripMenuItem.Checked = true;
					break;
				case AppBarSize.Small:
					this.smallToolStripMenuItem.Checked = true;
					break;
				case AppBarSize.Medium:
					this.mediumToolStripMenuItem.Checked = true;
					break;
				case AppBarSize.Large:
					this.largeToolStripMenuItem.Checked = true;
					break;
				case AppBarSize.Largest:
					this.largestToolStripMenuItem.Checked = true;
					break;
			}
			this.topToolStripMenuItem.Checked = false;
			this.bottomToolStripMenuItem.Checked = false;
			switch (this.frmMain.AppSettings.DockPosition)
			{
				case DockPosition.Top:
					this.topToolStripMenuItem.Checked = true;
					break;
				case DockPosition.Bottom:
					this.bottomToolStripMenuItem.Checked = true;
					break;
			}
			this.leftToolStripMenuItem.Checked = false;
			this.leftMiddleToolStripMenuItem.Checked = false;
			this.middleToolStripMenuItem.Checked = false;
			this.middleRightToolStripMenuItem.Checked = false;
			this.rightToolStripMenuItem.Checked = false;
			switch (this.frmMain.AppSettings.ATabPos)
			{
				case ActivateTabPositions.Left:
					this.leftToolStripMenuItem.Checked = true;
					break;
				case ActivateTabPositions.LeftMiddle:
					this.leftMiddleToolStripMenuItem.Checked = true;
					break;
				case ActivateTabPositions.Middle:
					this.middleToolStripMenuItem.Checked = true;
					break;
				case ActivateTabPositions.MiddleRight:
					this.middleRightToolStripMenuItem.Checked = true;
					break;
				case ActivateTabPositions.Right:
					this.rightToolStripMenuItem.Checked = true;
					break;
			}
		}

		/// <summary>
		/// Undoes the state that the Opening handler set.
		/// </summary>
		public void ctMenuStrip_Closing(object sender, System.Windows.Forms.ToolStripDropDownClosingEventArgs e)
		{
			this.frmMain.ContextMenuOn = false;
			this.g_aBar.HideStick();
		}
		/// <summary>
		/// The rule applies to every window with the same caption and class, not only this handle.
		/// DisableCheckActive stays true while each modal box is open and is cleared afterwards.
		/// </summary>
		public void excludeFromAutoAlignToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if (this.g_WindwoClicked != IntPtr.Zero)
			{
				if (!menu_isProgMan)
				{
					frmMain.DisableCheckActive = true;
					DialogResult result = System.Windows.Forms.MessageBox.Show(this, "All windows with the Title: [" + this.menu_wndCaption + "] and Class Name [" + this.menu_wndClass + "] will be left out of Auto Align from this point on. To undo this, select the [Include in Auto Align] menu item in the context menu.\r\rPress OK to confirm.", "CALRODOR Desktop 1.00", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Information);
					frmMain.DisableCheckActive = false;
					if (result == DialogResult.OK)
					{
						GU.PtrHOG();
						// On OK the caption and class pair is added to the WindowManager
						// exclusions and the exclude list is saved through the settings.
						this.g_wm.ExcludeFromArrangeWindowAdd(this.menu_wndCaption, this.menu_wndClass, false);
						this.frmMain.AppSettings.SaveExcludes(this.g_wm);
						GU.PtrDEF();
					}
				}
				else
				{
					frmMain.DisableCheckActive = true;
					System.Windows.Forms.MessageBox.Show(this, "Please right click on a Window.", "CALRODOR Desktop 1.00", MessageBoxButtons.OK, MessageBoxIcon.Information);
					frmMain.DisableCheckActive = false;
				}
			}
			else
			{
				frmMain.DisableCheckActive = true;
				System.Windows.Forms.MessageBox.Show(this, "Please right click on a Window.", "CALRODOR Desktop 1.00", MessageBoxButtons.OK, MessageBoxIcon.Information);
				frmMain.DisableCheckActive = false;
			}
		}
		/// <summary>
		/// Mirrors the exclude handler but removes the caption and class pair from the exclusions
		/// before saving.
		/// </summary>
		public void unExcludeFromAutoAlignToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			if (this.g_WindwoClicked != IntPtr.Zero)
			{
				if (!menu_isProgMan)
				{
					frmMain.DisableCheckActive = true;
					DialogResult result = System.Windows.Forms.MessageBox.Show(this, "All windows with the Title: [" + this.menu_wndCaption + "] and Class Name [" + this.menu_wndClass + "] will be included in Auto Align from this point on. To undo this, select the [Exclude from Auto Align] menu item in the context menu.\r\rPress OK to confirm.", "CALRODOR Desktop 1.00", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Information);
					frmMain.DisableCheckActive = false;
					if (result == DialogResult.OK)
					{
						GU.PtrHOG();
						this.g_wm.ExcludeFromArrangeWindowRemove(this.menu_wndCaption, this.menu_wndClass);
						this.frmMain.AppSettings.SaveExcludes(this.g_wm);
						GU.PtrDEF();
					}
				}
				else
				{
					frmMain.DisableCheckActive = true;
					System.Windows.Forms.MessageBox.Show(this, "Please right click on a Window.", "CALRODOR Desktop 1.00", MessageBoxButtons.OK, MessageBoxIcon.Information);
					frmMain.DisableCheckActive = false;
				}
			}
			else
			{
				frmMain.DisableCheckActive = true;
				System.Windows.Forms.MessageBox.Show(this, "Please right click on a Window.", "CALRODOR Desktop 1.00", MessageBoxButtons.OK, MessageBoxIcon.Information);
				frmMain.DisableCheckActive = false;
			}
		}
		/// <summary>
		/// Only stores the size in AppSettings; this form reads ABarSize again in Load and when the
		/// menu opens.
		/// </summary>
		public void tiniestToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.frmMain.AppSettings.ABarSize = AppBarSize.Tiniest;
		}
		public void tinyToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.frmMain.AppSettings.ABarSize = AppBarSize.Tiny;
		}
		public void smallestToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.frmMain.AppSettings.ABarSize = AppBarSize.Smallest;
		}
		public void smallToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.frmMain.AppSettings.ABarSize = AppBarSize.Small;
		}
		public void mediumToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.frmMain.AppSettings.ABarSize = AppBarSize.Medium;
		}
		public void largeToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.frmMain.AppSettings.ABarSize = AppBarSize.Large;
		}
		public void largestToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.frmMain.AppSettings.ABarSize = AppBarSize.Largest;
		}
		/// <summary>
		/// Stores the dock side; Load reads it when the Appbar is created.
		/// </summary>
		public void topToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.frmMain.AppSettings.DockPosition = DockPosition.Top;
		}
		public void bottomToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.frmMain.AppSettings.DockPosition = DockPosition.Bottom;
		}
		/// <summary>
		/// Stores the tab position, which the context menu shows as a check mark.
		/// </summary>
		public void leftToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.frmMain.AppSettings.ATabPos = ActivateTabPositions.Left;
		}
		public void leftMiddleToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.frmMain.AppSettings.ATabPos = ActivateTabPositions.LeftMiddle;
		}
		public void middleToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.frmMain.AppSettings.ATabPos = ActivateTabPositions.Middle;
		}
		public void middleRightToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.frmMain.AppSettings.ATabPos = ActivateTabPositions.MiddleRight;
		}
		public void rightToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.frmMain.AppSettings.ATabPos = ActivateTabPositions.Right;
		}
		public void toolTipToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Any value other than Off turns into Off, and Off turns into On.
			this.frmMain.AppSettings.TootlTips = (this.frmMain.AppSettings.TootlTips == OnOff.Off ? OnOff.On : OnOff.Off);
		}
		public void autoAlignStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.frmMain.AppSettings.AutoAlign = (this.frmMain.AppSettings.AutoAlign == OnOff.Off ? OnOff.On : OnOff.Off);
		}
		public void autoScrollToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.frmMain.AppSettings.AutoScroll = (this.frmMain.AppSettings.AutoScroll == OnOff.Off ? OnOff.On : OnOff.Off);
		}
		public void optoinsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			this.frmMain.fTray.ShowAppWindow();
		}
		public void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Needs a Yes; ExitApp is set on the main form before it is closed.
			DialogResult result = System.Windows.Forms.MessageBox.Show("Are you sure you want to exit?", "CALRODOR Desktop 1.00", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
			if (result == DialogResult.Yes)
			{
				this.frmMain.ExitApp = true;
				this.frmMain.Close();
			}
		}
		public void aboutToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// The about form is created and added to ExcludeWnds only once, then reused for later
			// openings.
			if (this.frmSplash == null)
			{
				//' Create the form
				this.frmSplash = new frmSplash(this.frmMain);
				this.g_wm.ExcludeWnds.Add(new WindowManager.WndExcludeInfo(this.frmSplash.Handle));
			}
			//' Show it
			this.frmSplash.ShowAsDlg(this, true);

		}
		public void viewHelpToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// The address is handed to the shell through Process.Start.
			Process.Start("www.product-site.example/help.html");
		}
		public void CALRODORHomeToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Process.Start("www.product-site.example");
		}
		public void closeMenuToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			ctMenuStrip.Hide();
		}


		/// <summary>
		/// Created by the designer code with a 1 ms interval; it is disabled for the whole of a
		/// drag and enabled again on release.
		/// </summary>
		private System.Windows.Forms.Timer BarTimer;
		private void BarTimer_Tick(System.Object sender, System.EventArgs e)
		{
			// Nothing happens before the Appbar exists; each tick first advances sliding and then
			// builds or frees the thumbnails to match the bar's state.
			if (!inTimer)
			{
				inTimer = true;
				if (g_aBar != null)
				{
					this.g_aBar.HandleSliding();
					this.HandleDisplayThumbs();
				}
				inTimer = false;
			}
		}
		//#End Region

		//#Region "$$$ Utilities $$$"
		public int VDeskToScreen(int fX)
		{
			// X-only overload; Y is a throwaway 0.
			int vY = 0, vX = fX;
			VDeskToScreen(ref vX, ref vY);
			return vX;
		}
		public void VDeskToScreen(ref System.Drawing.Point p)
		{
			int X = p.X, Y = p.Y;
			VDeskToScreen(ref X, ref Y);
			p.X = X;
			p.Y = Y;
		}
		public void VDeskToScreen(ref Win32Api.POINT p)
		{
			int X = p.X, Y = p.Y;
			VDeskToScreen(ref X, ref Y);
			p.X = X;
			p.Y = Y;
		}
		public void VDeskToScreen(ref int X, ref int Y)
		{
			// Divides by hRatio and truncates: at ratio 0.3, a value of 10 becomes 33.33, which
			// truncates to 33.
			Double vRat = 1 / this.hRatio;
			X = (int)(X * vRat);
			Y = (int)(Y * vRat);
		}
		public void ScreenToVDesk(ref System.Drawing.Point p)
		{
			int X = p.X, Y = p.Y;
			this.ScreenToVDesk(ref X, ref Y);
			p.X = X;
			p.Y = Y;
		}
		public int ScreenToVDesk(int fX)
		{
			int fX2 = fX;
			int fY = 0;
			this.ScreenToVDesk(ref fX2, ref fY);
			return fX2;
		}
		public void ScreenToVDesk(ref int X, ref int Y)
		{
			// Multiplies by hRatio and truncates: 1920 at ratio 0.25 becomes 480.
			Double vRat = this.hRatio;
			X = (int)(X * vRat);
			Y = (int)(Y * vRat);
		}
		//#End Region

		//#Region "$$$ Desktop Shift $$$"
		private void CenterWindowFromPoint(int X, int Y)
		{
			//' Snap from middle point (desktop or window)
			int vDWX = X;
			// When a thumb is hit, the point used is the middle of its rectangle (left 100 and
			// width 60 give 130); otherwise the given X is used and centered.
			int vXP = this.GetThumbClicked(X, Y);
			if (vXP != -1)
			{
				if (!this.g_wm.IsProgman(ThumbData[vXP].wCaption, ThumbData[vXP].wClass))
				{
					//' clicked on window
					vDWX = X + this.PanelThumbShift;
				}
				vDWX = ThumbData[vXP].dfRect.left + (ThumbData[vXP].dfRect.width / 2);
			}

			//' Move windows
			this.MoveWindowsFromPoint(vDWX, DesktopShiftMode.centerOnPoint);
		}

		public void SnapWindowFromPointAndActivate(int X, int Y, bool SendClickToDesktop)
		{
			// bwifBlockNext is set before the windows are shifted. A window thumb is brought to
			// the foreground; a desktop thumb, when asked, passes the click point in screen pixels
			// to frmMain.
			this.g_wm.bwifBlockNext = true;
			int vIndex = SnapWindowFromPoint(X, Y);
			if (vIndex != -1)
			{
				try
				{
					if (!this.g_wm.IsProgman(ThumbData[vIndex].wCaption, ThumbData[vIndex].wClass))
					{
						Win32Api.WinAPI.SetForegroundWindow(ThumbData[vIndex].hWnd);
						Win32Api.WinAPI.SetActiveWindow(ThumbData[vIndex].hWnd);
					}
					else if (SendClickToDesktop)
					{
						Win32Api.POINT vPoint = new Win32Api.POINT(X, Y);
						this.VDeskToScreen(ref vPoint);
						this.frmMain.HaveDesktopClickPoint = vPoint;
						this.frmMain.HaveDesktopClick = true;
					}
				}
				catch (Exception)
				{
				}
			}
			// The bar is hidden in every case, including when activation throws.
			this.g_aBar.Hide();
		}
		/// <summary>
		/// On a window thumb the view moves so that thumb's left edge, corrected by the border and
		/// PanelThumbShift, becomes the view's left edge; on the desktop or on empty glass it
		/// centers on X. Returns the thumb index or -1.
		/// </summary>
		private int SnapWindowFromPoint(int X, int Y)
		{
			//' Snap from middle point (desktop or window)
			int vDWX = X;
			int vXP = this.GetThumbClicked(X, Y);
			if (vXP != -1)
			{
				if (!this.g_wm.IsProgman(ThumbData[vXP].wCaption, ThumbData[vXP].wClass))
				{
					//' clicked on window
					vDWX = X + PanelThumbShift;
					int vBWmax = System.Windows.Forms.Screen.FromHandle(this.Handle).Bounds.Width;
					vBWmax = ScreenToVDesk(vBWmax);
					vDWX = ThumbData[vXP].dfRect.left - this.g_frameBorderLeft + PanelThumbShift;
					MoveWindowsFromPoint(vDWX, DesktopShiftMode.normal);
				}
				else
				{
					MoveWindowsFromPoint(vDWX, DesktopShiftMode.centerOnPoint);
				}
			}
			else
			{
				MoveWindowsFromPoint(vDWX, DesktopShiftMode.centerOnPoint);
			}
			return vXP;
		}
		/// <summary>
		/// Example with ratio 0.25: X 500 in centerOnPoint mode with PanelWidth 480 gives 260,
		/// which stays inside the limits 0 and ThumbScreenRight minus PanelWidth (say 520). It
		/// becomes -1040 screen pixels, and MoveWindows adds DesktopLeft to it.
		/// </summary>
		private void MoveWindowsFromPoint(int X, DesktopShiftMode mode)
		{
			int vDWX;
			switch (mode)
			{
				case DesktopShiftMode.centerOnPoint:
					vDWX = X - (this.PanelWidth / 2);
					break;
				case DesktopShiftMode.centerOnWindow:
				case DesktopShiftMode.normal:
				default:
					vDWX = X;
					break;
			}
			if (vDWX < 0)
			{
				vDWX = 0;
			}
			int rightMax = this.ThumbScreenRight - this.PanelWidth;
			if (vDWX > rightMax)
			{
				vDWX = rightMax;
			}
			vDWX = VDeskToScreen(-1 * vDWX);
			this.MoveWindows(vDWX);
			this.hscrollDesktop_Refresh();
		}
		/// <summary>
		/// Does nothing while a MoveWindows call is under way.
		/// </summary>
		public void MoveWindowsScroll(int X)
		{
			int vX = VDeskToScreen(X);
			//' Move windows
			if (this.ScrollUpdate)
			{
				this.MoveWindows(vX);
			}
		}
		/// <summary>
		/// XDelta is relative to the current DesktopLeft, and ShiftWindows receives the resulting
		/// absolute position.
		/// </summary>
		public void MoveWindows(int XDelta)
		{
			this.ScrollUpdate = false;
			XDelta = XDelta + this.g_wm.DesktopLeft;
			this.g_wm.ShiftWindows(XDelta);
			ScrollUpdate = true;
		}

		/// <summary>
		/// Raises the real window behind the thumb at the point, if there is one.
		/// </summary>
		private void ActivateThumbWindowFromPoint(int X, int Y)
		{
			int vXP = this.GetThumbClicked(X, Y);
			if (vXP != -1)
			{
				Win32Api.WinAPI.BringWindowToFront(this.ThumbData[vXP].hWnd);
			}
		}
		/// <summary>
		/// Returns IntPtr.Zero when no thumb contains the point.
		/// </summary>
		private IntPtr GetWindowClickedhWnd(int X, int Y)
		{
			int vXP = this.GetThumbClicked(X, Y);
			IntPtr vhWnd = IntPtr.Zero;
			if (vXP != -1)
			{
				vhWnd = this.ThumbData[vXP].hWnd;
			}
			return vhWnd;
		}
		//#End Region

		//#Region "$$$ Position Routines $$$"
		private int GetThumbClicked(int X, int Y)
		{
			// Edges count as inside. The search runs from the last entry backward and stops at the
			// first hit, so where thumbs overlap the one Paint draws last wins. Returns -1 when
			// ThumbData is null or nothing matches.
			int retThumb = -1;
			if (ThumbData != null)
			{
				for (int i = ThumbData.GetLength(0) - 1; i >= 0; i += -1)
				{
					if ((ThumbData[i].dfRect.left <= X) && (ThumbData[i].dfRect.right >= X) && (ThumbData[i].dfRect.top <= Y) && (ThumbData[i].dfRect.bottom >= Y))
					{
						retThumb = i;
						break;
					}
				}
			}
			return retThumb;
		}
		private System.Drawing.Point GetDragWindowPositionFromMouse(int Left, int Top)
		{
			// Returns a screen position: the x origin is the Appbar border plus the left frame
			// border, and y starts at 0 when docked on top or at the bar's top edge when docked at
			// the bottom. Example for a top dock: mouse (150,60), grab offset (20,10) and border 4
			// give (134,50).
			int newX = this.g_aBar.BorderSize + this.g_frameBorderLeft;
			int newY = 0;
			if (this.frmMain.AppSettings.DockPosition == DockPosition.Bottom)
			{
				newY = this.frmMain.g_ScreenHeight - Height + this.g_aBar.BorderSize + this.g_frameBorderTop;
			}
			return new System.Drawing.Point(newX + (Left - g_dragDX), newY + (Top - g_dragDY));
		}
		//#End Region

		//#Region "$$$ Sliding Thumbnails $$$"
		private void HandleDisplayThumbs()
		{
			// Builds the thumbs once per showing and frees them as soon as the bar is no longer
			// showing.
			if (this.g_aBar.BarShowing)
			{
				if (!g_thumbsOn)
				{
					this.DrawThumbs(true);
				}
			}
			else
			{
				if (g_thumbsOn)
				{
					this.FreeThumbData();
				}
			}
		}
		private void FreeThumbData()
		{
			// Clearing g_thumbsOn makes the next tick that finds the bar showing build the thumbs
			// again.
			int vI = 0;
			if (this.ThumbData != null)
			{
				for (vI = 0; vI < ThumbData.GetLength(0); vI++)
				{
					FreeThumb(ref ThumbData[vI]);
				}
				ThumbData = null;
			}
			this.g_thumbsOn = false;
		}

		/// <summary>
		/// The DWM thumbnail is always released; the image is dropped only while hWnd is still a
		/// window.
		/// </summary>
		private void FreeThumb(ref ThumbInfo thumb)
		{
			// The ref parameter makes both steps act on the stored struct rather than a copy.
			Win32Api.DwmApi.FreeWindowThumbDWM(ref thumb.tPtr);
			if (Win32Api.WinAPI.IsWindow(thumb.hWnd))
			{
				thumb.Img = null;
			}
		}
		/// <summary>
		/// Asks each real window behind a thumb to repaint its whole area.
		/// </summary>
		private void RefreshThumbWindows()
		{
			if (ThumbData != null && ThumbData.GetLength(0) > 0)
			{
				for (int vI = 0; vI < (ThumbData.GetLength(0)); vI++)
				{
					Win32Api.WinAPI.InvalidateRect(ThumbData[vI].hWnd, IntPtr.Zero, true);
				}
			}
		}
		/// <summary>
		/// Rebuilds ThumbData from the WindowManager's window list, which includes the desktop. The
		/// list is read from its last entry to its first, and the array grows in steps of 10 and is
		/// trimmed to the used count at the end. Each window is shifted by DesktopLeft minus the
		/// panel shift in screen pixels, scaled by hRatio and offset by the frame borders.
		/// </summary>
		public void DrawThumbs(bool refresh = false)
		{
			int vI = 0, vJ = 0, vGrow = 10, vGrowBy = 10, vMaxRight = 0;
			this.g_scrollMaxRightIndex = -1;
			this.FreeThumbData();
			this.g_wm.ForceWindowsToShow();
			WindowManager.WndInfo[] vWlist = this.g_wm.GetDesktopWindowsWProgMan();
			if (vWlist.GetLength(0) > 0)
			{
				int vDWleft = 0;
				double vHr, vHrBar, vWr;
				double vRatioR = this.hRatio;
				ThumbData = new ThumbInfo[vGrow];
				// PanelThumbShift is in thumbnail pixels; dividing by hRatio turns it into screen
				// pixels so it can be subtracted from screen coordinates.
				int thumbShift = (int)(PanelThumbShift / this.hRatio);
				vHr = System.Windows.Forms.Screen.FromHandle(this.Handle).WorkingArea.Height;
				vHrBar = (this.GlassWidth);
				vWr = (vHrBar / vRatioR);
				for (vI = vWlist.GetLength(0) - 1; vI >= 0; vI += -1)
				{
					vDWleft = (this.g_wm.DesktopLeft - thumbShift);
					// The desktop window is not shifted with the scroll position.
					if (this.g_wm.IsProgman(vWlist[vI].caption, vWlist[vI].className))
					{
						vDWleft = 0;
					}
					double vWt = vWlist[vI].top, vWty = vRatioR * vWt + this.g_frameBorderTop;
					double vWb = vWlist[vI].bottom, vWby = vRatioR * vWb + this.g_frameBorderTop;
					double vWl = vWlist[vI].left + vDWleft, vWlx = vRatioR * vWl + this.g_frameBorderLeft;
					double vWr2 = vWlist[vI].right + vDWleft, vWrx = vRatioR * vWr2 + this.g_frameBorderLeft;
					// Windows whose thumbnail would be 10 pixels or less wide or tall, or that
					// have closed, are skipped. Example at 0.25 with no shift or borders: left
					// 400, right 1200, top 100, bottom 700 gives (100,25)-(300,175), which is
					// kept.
					if (((vWrx - vWlx) > 10) && ((vWby - vWty) > 10) && (Win32Api.WinAPI.IsWindow(vWlist[vI].hWnd)))
					{
						if (vJ >= vGrow)
						{
							vGrow = vGrow + vGrowBy;
							Array.Resize(ref this.ThumbData, vGrow);
						}

						Double vSRnc_x = 0.0F, vSRnc_y = 0.0F, vRR_x = 0.0F, vRR_y = 0.0F, vBR_x = 0.0F, vBR_y = 0.0F;
						if (vWlist[vI].left + vDWleft < 0)
						{
							vSRnc_x = (vWlist[vI].left * -1.0F);
						}
						// Only vertical trimming reaches the rectangles: a window starting above
						// the screen top has that many source rows skipped, and its drawn top
						// moves down by the same amount times the ratio.
						if (vWlist[vI].top < 0)
						{
							vSRnc_y = (vWlist[vI].top * -1.0F);
							vRR_y = vRatioR * vSRnc_y;
						}
						if (vWlist[vI].right + vDWleft > vWr)
						{
							vRR_x = ((vWr - vWlist[vI].right - vDWleft) * -1.0F);
						}
						// Overflow below the working area is cut from both source and destination:
						// a bottom edge of 1100 against 1040 removes 60 source rows and 15 drawn
						// rows at ratio 0.25.
						if (vWlist[vI].bottom > vHr)
						{
							vBR_y = (vHr - vWlist[vI].bottom) * -1.0F;
							vBR_x = vRatioR * vBR_y;
						}
						try
						{
							ThumbData[vJ].hWnd = vWlist[vI].hWnd;
							ThumbData[vJ].wCaption = vWlist[vI].caption;
							ThumbData[vJ].wClass = vWlist[vI].className;
							ThumbData[vJ].sfRect = new Win32Api.RECT(0, 0, (int)vWr2 - (int)vWl, (int)vWb - (int)vWt);
							ThumbData[vJ].scRect = new Win32Api.RECT(0, (int)vSRnc_y, (int)vWr2 - (int)vWl, (int)vWb - (int)vWt - (int)vBR_y);
							ThumbData[vJ].dfRect = new Win32Api.RECT((int)vWlx, (int)vWty, (int)vWrx, (int)vWby);
							ThumbData[vJ].dcRect = new Win32Api.RECT((int)(vWlx), (int)vWty + (int)vRR_y, (int)(vWrx), (int)vWby - (int)vBR_x);
						}
						catch
						{
							// An exception here ends the rebuild early with g_thumbsOn still
							// false, so the next tick that finds the bar showing tries again.
							return;
						}

						// DWM draws a live thumbnail of the trimmed source rectangle into this
						// form at the trimmed destination rectangle; empty rectangles get no
						// thumbnail.
						if (this.DWMOn && this.ProgManWnd != ThumbData[vJ].hWnd)
						{
							if (ThumbData[vJ].dcRect.width > 0 && ThumbData[vJ].dcRect.height > 0)
							{
								ThumbData[vJ].tPtr = Win32Api.DwmApi.DrawWindowThumbDWM(ThumbData[vJ].hWnd, this.Handle, this.ThumbData[vJ].dcRect, ThumbData[vJ].scRect);
							}
							else
							{
								ThumbData[vJ].tPtr = IntPtr.Zero;
							}
						}
						else
						{
							if (ThumbData[vJ].dcRect.width > 0 && ThumbData[vJ].dcRect.height > 0)
							{
								if (this.g_useThumbs)
								{
									// Without DWM the desktop picture comes from the
									// WindowManager's desktop image and other windows from its
									// bitmap cache, or from GetWindowBmpDraw when g_useThumbs is
									// off.
									if (this.ProgManWnd == ThumbData[vJ].hWnd)
									{
										ThumbData[vJ].Img = this.g_wm.GetProgmanDesktopImage(ThumbData[vJ].dcRect, ThumbData[vJ].scRect, false);
									}
									else
									{
										ThumbData[vJ].Img = this.g_wm.CacheGetThumbBmp(ThumbData[vJ].hWnd, ThumbData[vJ].dcRect, ThumbData[vJ].scRect, false);
									}
								}
								else
								{
									ThumbData[vJ].Img = this.GetWindowBmpDraw(ThumbData[vJ].dcRect, ThumbData[vJ].scRect, ThumbData[vJ].sfRect);
								}
							}
							else
							{
								ThumbData[vJ].Img = null;
							}
						}
						// Records the rightmost thumb, which feeds ThumbScreenRight and therefore
						// the scroll range.
						if (ThumbData[vJ].dfRect.right > vMaxRight)
						{
							vMaxRight = ThumbData[vJ].dfRect.right;
							g_scrollMaxRightIndex = vJ;
						}
						vJ++;
					}
				}
				//' Release unused items
				if (vJ == 0)
				{
					ThumbData = null;
				}
				else
				{
					Array.Resize(ref this.ThumbData, vJ);
				}
			}
			if (refresh)
			{
				Refresh();
			}
			// Skipped during a panel shift, which refreshes the range itself; the thumbs are
			// marked built even when no window qualified.
			if (!inPanelShift)
			{
				this.hscrollDesktop_Refresh();
			}
			this.g_thumbsOn = true;
		}

		/// <summary>
		/// In bitmap mode only, replaces one window's cached bitmap using the same placement and
		/// vertical trimming as DrawThumbs, based on the window's current screen rectangle. With
		/// DWM on it does nothing.
		/// </summary>
		public void CacheRefreshThumb(IntPtr hWnd, bool straightCapture)
		{
			if (!this.DWMOn)
			{
				int vI = 0;
				Double vHr, vHrBar, vWr, vSRnc_x = 0.0F, vSRnc_y = 0.0F, vRR_x = 0.0F, vRR_y = 0.0F, vBR_x = 0.0F, vBR_y = 0.0F;
				Double vRatioR = this.hRatio;
				Win32Api.RECT vNRect = new Win32Api.RECT();
				Win32Api.WinAPI.GetWindowRect(hWnd, ref vNRect);
				Win32Api.RECT vNsfRect, vNdfRect;
				int thumbShift = (int)(PanelThumbShift / this.hRatio);
				vHr = System.Windows.Forms.Screen.FromHandle(this.Handle).WorkingArea.Height;
				vHrBar = (this.GlassWidth);
				vWr = (vHrBar / vRatioR);
				vI = (this.g_wm.DesktopLeft - thumbShift);
				Double vWt = vNRect.top, vWty = vRatioR * vWt + this.g_frameBorderTop;
				Double vWb = vNRect.bottom, vWby = vRatioR * vWb + this.g_frameBorderTop;
				Double vWl = vNRect.left + vI, vWlx = vRatioR * vWl + this.g_frameBorderLeft;
				Double vWr2 = vNRect.right + vI, vWrx = vRatioR * vWr2 + this.g_frameBorderLeft;
				if (((vWrx - vWlx) > 10) && ((vWby - vWty) > 10) && (Win32Api.WinAPI.IsWindow(hWnd)))
				{
					vSRnc_x = 0.0F;
					vSRnc_y = 0.0F;
					vRR_x = 0.0F;
					vRR_y = 0.0F;
					vBR_x = 0.0F;
					vBR_y = 0.0F;
					if (vNRect.left + vI < 0)
					{
						vSRnc_x = (vNRect.left * -1.0F);
					}
					if (vNRect.top < 0)
					{
						vSRnc_y = (vNRect.top * -1.0F);
						vRR_y = vRatioR * vSRnc_y;
					}
					if (vNRect.right + vI > vWr)
					{
						vRR_x = ((vWr - vNRect.right - vI) * -1.0F);
					}
					if (vNRect.bottom > vHr)
					{
						vBR_y = (vHr - vNRect.bottom) * -1.0F;
						vBR_x = vRatioR * vBR_y;
					}
					vNsfRect = new Win32Api.RECT(0, (int)vSRnc_y, (int)vWr2 - (int)vWl, (int)vWb - (int)vWt - (int)vBR_y);
					vNdfRect = new Win32Api.RECT((int)(vWlx), (int)vWty + (int)vRR_y, (int)(vWrx), (int)vWby - (int)vBR_x);
					if (vNdfRect.width > 0 && vNdfRect.height > 0)
					{
						if (this.g_useThumbs == true)
						{
							g_wm.CacheFreeThumbBmp(hWnd);
							g_wm.CacheGetThumbBmp(hWnd, vNdfRect, vNsfRect, straightCapture);
						}
					}
				}
			}
		}
		/// <summary>
		/// Recalculates the rectangles of thumbs that already exist for windows in the current
		/// list, without adding or removing entries. DWM thumbnails are updated in place through
		/// the stored tPtr; bitmap mode keeps the old images and repaints.
		/// </summary>
		public void ShiftThumbs()
		{
			int vI = 0, vJ = 0;
			WindowManager.WndInfo[] vWlist = this.g_wm.GetDesktopWindowsWProgMan();
			if (vWlist.GetLength(0) > 0)
			{
				int vDWleft = 0;
				double vHr, vHrBar, vWr;
				double vRatioR = this.hRatio;
				int thumbShift = (int)(PanelThumbShift / this.hRatio);
				vHr = System.Windows.Forms.Screen.FromHandle(this.Handle).WorkingArea.Height;
				vHrBar = (this.GlassWidth);
				vWr = (vHrBar / vRatioR);
				for (vI = vWlist.GetLength(0) - 1; vI >= 0; vI += -1)
				{
					// With ThumbData null this returns -1 for every window, so nothing is updated.
					vJ = this.GetThumbIndex(vWlist[vI].hWnd);
					if (vJ != -1)
					{
						vDWleft = (this.g_wm.DesktopLeft - thumbShift);
						if (this.g_wm.IsProgman(vWlist[vI].caption, vWlist[vI].className))
						{
							vDWleft = 0;
						}
						double vWt = vWlist[vI].top, vWty = vRatioR * vWt + this.g_frameBorderTop;
						double vWb = vWlist[vI].bottom, vWby = vRatioR * vWb + this.g_frameBorderTop;
						double vWl = vWlist[vI].left + vDWleft, vWlx = vRatioR * vWl + this.g_frameBorderLeft;
						double vWr2 = vWlist[vI].right + vDWleft, vWrx = vRatioR * vWr2 + this.g_frameBorderLeft;

						if (((vWrx - vWlx) > 10) && ((vWby - vWty) > 10) && (Win32Api.WinAPI.IsWindow(vWlist[vI].hWnd)))
						{
							Double vSRnc_x = 0.0F, vSRnc_y = 0.0F, vRR_x = 0.0F, vRR_y = 0.0F, vBR_x = 0.0F, vBR_y = 0.0F;
							if (vWlist[vI].left + vDWleft < 0)
							{
								vSRnc_x = (vWlist[vI].left * -1.0F);
							}
							if (vWlist[vI].top < 0)
							{
								vSRnc_y = (vWlist[vI].top * -1.0F);
								vRR_y = vRatioR * vSRnc_y;
							}
							if (vWlist[vI].right + vDWleft > vWr)
							{
								vRR_x = ((vWr - vWlist[vI].right - vDWleft) * -1.0F);
							}
							if (vWlist[vI].bottom > vHr)
							{
								vBR_y = (vHr - vWlist[vI].bottom) * -1.0F;
								vBR_x = vRatioR * vBR_y;
							}
							ThumbData[vJ].hWnd = vWlist[vI].hWnd;
							ThumbData[vJ].sfRect = new Win32Api.RECT(0, 0, (int)vWr2 - (int)vWl, (int)vWb - (int)vWt);
							ThumbData[vJ].scRect = new Win32Api.RECT(0, (int)(vSRnc_y), (int)vWr2 - (int)vWl, (int)vWb - (int)vWt - (int)vBR_y);
							ThumbData[vJ].dfRect = new Win32Api.RECT((int)vWlx, (int)vWty, (int)vWrx, (int)vWby);
							ThumbData[vJ].dcRect = new Win32Api.RECT((int)(vWlx), (int)vWty + (int)vRR_y, (int)(vWrx), (int)vWby - (int)vBR_x);
							if (this.DWMOn && this.ProgManWnd != this.ThumbData[vJ].hWnd)
							{
								if (ThumbData[vJ].dcRect.width > 0 && ThumbData[vJ].dcRect.height > 0)
								{
									Win32Api.DwmApi.DrawWindowThumbDWM(ref this.ThumbData[vJ].tPtr, ThumbData[vJ].hWnd, this.Handle, ThumbData[vJ].dcRect, ThumbData[vJ].scRect);
								}
							}
						}
					}
				}
			}
			if (!this.DWMOn)
			{
				this.Refresh();
			}
		}
		/// <summary>
		/// Linear search returning the first entry with that handle, or -1.
		/// </summary>
		public int GetThumbIndex(System.IntPtr hWnd)
		{
			if (ThumbData != null)
			{
				for (int i = 0; i < ThumbData.GetLength(0); i++)
				{
					if (ThumbData[i].hWnd == hWnd)
					{
						return i;
					}
				}
			}
			return -1;
		}

		private System.Drawing.Image GetWindowBmpDraw(Win32Api.RECT dRectX, Win32Api.RECT scRectX, Win32Api.RECT sfRectX)
		{
			System.Drawing.Rectangle dRect = new Rectangle(dRectX.left, dRectX.top, dRectX.width, dRectX.height);
			System.Drawing.Rectangle scRect = new Rectangle(scRectX.left, scRectX.top, scRectX.width, scRectX.height);
			System.Drawing.Rectangle sfRect = new Rectangle(sfRectX.left, sfRectX.top, sfRectX.width, sfRectX.height);
			System.Drawing.Rectangle sRect = new System.Drawing.Rectangle(0, 0, sfRect.Width, sfRect.Height);
			int bTsize = Win32Api.WinAPI.GetBorderThickness(this.frmWApi);
			int titleH = Win32Api.WinAPI.GetTitleBarHeight(this.frmWApi);
			int wbx = 0, wby = 0, wbw = 0, wbh = 0;
			int bshadow = 1;

			System.Drawing.Bitmap newWinBmp = new System.Drawing.Bitmap(sfRect.Width, sfRect.Height);
			System.Drawing.Graphics newWinBmpGr = System.Drawing.Graphics.FromImage(newWinBmp);
			newWinBmpGr.SmoothingMode = SmoothingMode.HighQuality;
			newWinBmpGr.CompositingMode = CompositingMode.SourceCopy;

			//' Draw main client color
			System.Drawing.SolidBrush myBr = new System.Drawing.SolidBrush(System.Drawing.SystemColors.Window);
			newWinBmpGr.FillRectangle(myBr, sRect);
			myBr.Dispose();

			//' Draw top title bar
			System.Drawing.Rectangle titleR = new System.Drawing.Rectangle(sRect.Left + bTsize, sRect.Top + bTsize, sRect.Width - (bTsize * 2), titleH);
			myBr = new System.Drawing.SolidBrush(System.Drawing.SystemColors.ActiveCaption);
			newWinBmpGr.FillRectangle(myBr, titleR);
			myBr.Dispose();

			//' Draw Window Shadow/Boder and Borders
			wbx = titleR.Left;
			wby = titleR.Bottom;
			wbw = sRect.Width - (bTsize * 2);
			wbh = sRect.Height - ((bTsize * 2) + titleR.Height);

			//' ....shadow
			myBr = new SolidBrush(SystemColors.ButtonShadow);
			System.Drawing.Rectangle wR = new System.Drawing.Rectangle(wbx, wby, wbw, bshadow);
			newWinBmpGr.FillRectangle(myBr, wR);
			wR = new System.Drawing.Rectangle(wbx, wby, bshadow, wbh);
			newWinBmpGr.FillRectangle(myBr, wR);

			//' ....highlight
			myBr.Dispose();
			myBr = new SolidBrush(SystemColors.ButtonHighlight);
			wR = new Rectangle(wbx, wby + (wbh - bshadow), wbw, bshadow);
			newWinBmpGr.FillRectangle(myBr, wR);
			wR = new Rectangle(wbx + (wbw - bshadow), wby, bshadow, wbh);
			newWinBmpGr.FillRectangle(myBr, wR);

			myBr.Dispose();
			myBr = new SolidBrush(SystemColors.ActiveBorder);
			wR = new Rectangle(sRect.Left, sRect.Top, bTsize, sRect.Height);
			newWinBmpGr.FillRectangle(myBr, wR);
			wR = new Rectangle(sRect.Right - bTsize, sRect.Top, bTsize, sRect.Height);
			newWinBmpGr.FillRectangle(myBr, wR);
			wR = new Rectangle(sRect.Left, sRect.Top, sRect.Width, bTsize);
			newWinBmpGr.FillRectangle(myBr, wR);
			wR = new Rectangle(sRect.Left, sRect.Bottom - bTsize, sRect.Width, bTsize);
			newWinBmpGr.FillRectangle(myBr, wR);

			//' ....highlight
			myBr.Dispose();
			myBr = new SolidBrush(SystemColors.ButtonHighlight);
			wR = new Rectangle(sRect.Left, sRect.Top, bshadow, sRect.Height);
			newWinBmpGr.FillRectangle(myBr, wR);
			wR = new Rectangle(sRect.Left, sRect.Top, sRect.Width, bshadow);
			newWinBmpGr.FillRectangle(myBr, wR);

			myBr.Dispose();
			myBr = new SolidBrush(SystemColors.ButtonShadow);
			wR = new Rectangle(sRect.Right - bshadow, sRect.Top, bshadow, sRect.Height);
			newWinBmpGr.FillRectangle(myBr, wR);
			wR = new Rectangle(sRect.Left, sRect.Bottom - bshadow, sRect.Width, bshadow);
			newWinBmpGr.FillRectangle(myBr, wR);

			myBr.Dispose();

			//' Copy it to a bitmap to return
			System.Drawing.Bitmap newstripBmp = new System.Drawing.Bitmap(dRect.Width, dRect.Height);
			newWinBmpGr = System.Drawing.Graphics.FromImage(newstripBmp);
			newWinBmpGr.SmoothingMode = SmoothingMode.HighQuality;
			System.Drawing.Rectangle newRect = new System.Drawing.Rectangle(0, 0, dRect.Width, dRect.Height);
			System.Drawing.Rectangle newRect2 = new System.Drawing.Rectangle(scRect.Left, scRect.Top, scRect.Width, scRect.Height);
			newWinBmpGr.DrawImage(newWinBmp, newRect, newRect2, GraphicsUnit.Pixel);
			return newstripBmp;
		}
		//#End Region
		private bool IsThumbDragabble(System.IntPtr hWnd)
		{
			bool ret = true;
			IntPtr pWnd = g_wm.GetProgmanWindowHandle();
			if (hWnd == pWnd)
			{
				ret = false;
			}
			return ret;
		}

		public void toolTipMain_Popup(System.Object sender, System.Windows.Forms.PopupEventArgs e)
		{
			// Each time a tip pops up, the text for the current index is set on this form and on
			// the panel, then the index moves on; after index 5 (toolTip_06) it becomes 6, which
			// wraps to 0.
			if (!this.inPopup && this.toolTipsOn) {
				this.inPopup = true;
				switch (this.toolTipIndex){
					case 0:
						this.toolTipMain.SetToolTip(this, toolTip_01);
						this.frmWPanel.toolTipMain.SetToolTip(this.frmWPanel, toolTip_01);
						break;
					case 1:
						this.toolTipMain.SetToolTip(this, toolTip_02);
						this.frmWPanel.toolTipMain.SetToolTip(this.frmWPanel, toolTip_02);
						break;
					case 2:
						this.toolTipMain.SetToolTip(this, toolTip_03);
						this.frmWPanel.toolTipMain.SetToolTip(this.frmWPanel, toolTip_03);
						break;
					case 3:
						this.toolTipMain.SetToolTip(this, toolTip_04);
						this.frmWPanel.toolTipMain.SetToolTip(this.frmWPanel, toolTip_04);
						break;
					case 4:
						this.toolTipMain.SetToolTip(this, toolTip_05);
						this.frmWPanel.toolTipMain.SetToolTip(this.frmWPanel, toolTip_05);
						break;
					case 5:
						this.toolTipMain.SetToolTip(this, toolTip_06);
						this.frmWPanel.toolTipMain.SetToolTip(this.frmWPanel, toolTip_06);
						break;
				}
				this.toolTipIndex++;
				if (this.toolTipIndex >= this.toolTipCount) {
					this.toolTipIndex = 0;
				}
				this.inPopup = false;
			}
		}
		#endregion
	}
}
