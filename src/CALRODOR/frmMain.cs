/*
 * Runs the hidden settings window that drives a horizontally scrolling desktop. On start it looks
 * for a running copy, then runs the license and splash steps and installs keyboard and window
 * hooks. frmMain_Reset builds a WindowManager and the app bar form. From then on a 1 ms WinForms
 * timer runs several countdowns through CheckExec. They poll for new, moved, closed, minimized or
 * maximized windows, read keyboard and mouse-button state, scroll at the screen edges and track
 * trial expiry. Arrangeable_Wnds is the shared, sorted snapshot of arrangeable windows:
 * UpdateWndInfo refreshes it, and the tab-navigation, viewport-alignment and min/max handlers
 * index into it, while hook and poll flags set on one tick are read on later ticks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using System.Threading;

using AppBarLib;
using HelperDlls;
using Win32Api;
using CALRODORManagerLib;
using GlobalHooksLib;

namespace CALRODOR
{
    internal class frmMain : Form
    {
        /// <summary>
        /// PrevInstancehWnd looks this caption up to detect a second copy, so its exact text
        /// matters.
        /// </summary>
        public const string g_CALRODORSingleInstanceCaption = "CALRODORMain Don't Change Used in Single Instance";
        public const string g_AppNameAndVer = "CALRODOR Desktop 1.00";
        /// <summary>
        /// Paired with g_AppNameAndVer in frmMain_Reset to build an exclusion entry, so this
        /// program's own message boxes are left out of arranging.
        /// </summary>
        public const string g_AppMessageBoxClass = "#32770";
        public const string g_TrialLicense = "TRIAL LICENSE";
        /// <summary>
        /// These extents start at opposite sentinels (right at g_MinInt, left at g_MaxInt) so that
        /// the first window PreventMinMax compares against replaces them; the *Virtual pair holds
        /// the same edges converted by the app bar's ScreenToVDesk.
        /// </summary>
        public int g_VDeskRightVirtual = g_MinInt;
        public int g_VDeskLeftVirtual = g_MaxInt;
        public int g_VDeskLeft = g_MaxInt;
        public int g_VDeskRight = g_MinInt;
        private const string tipLip = "Move mouse over the tab to display Appbar.";
        /// <summary>
        /// Sentinels used only to seed the min/max search over window edges; any real coordinate
        /// falls inside this range.
        /// </summary>
        public const int g_MaxInt = 999999999;
        public const int g_MinInt = -999999999;
        /// <summary>
        /// Set by frmMain_GetDaysLeft: 100 when licensed, otherwise the trial's remaining days.
        /// </summary>
        public int DaysLeft = -1;
        /// <summary>
        /// Trial limits handed to clsTrial in the constructor.
        /// </summary>
        private int MaxDays = 30;
        private int MaxUses = 120;
        /// <summary>
        /// The drag fields below start at -1; MouseScrollHandle treats PanelOffset == -1 as "first
        /// move of a drag, compute the offsets now".
        /// </summary>
        public int MouseOffset = -1;
        public int PanelOffset = -1;
        public int FrameDragLeft = -1;
        public int FrameMaxLeft = -1;
        public int FrameMaxLeftPlusOffset = -1;
        public int FrameDragLeftPrev = -1;

        private const int WM_SYSCOLORCHANGE = 0x0015;
        private const int WM_SETTINGCHANGE = 0x001A;
        private const int WM_DISPLAYCHANGE = 0x007E;
        private const int WM_SYSCOMMAND = 0x0112;
        private const int WM_THEMECHANGED = 0x031A;
        private const int WM_DWMCOMPOSITIONCHANGED = 0x031E;

        #region Controls
        private System.Windows.Forms.TextBox textBox;
        private System.Windows.Forms.Panel flpDebug;
        private System.Windows.Forms.Panel panelProp;
        private System.Windows.Forms.PropertyGrid propOptions;
        private System.Windows.Forms.Button bntOK;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.LinkLabel llEmail;
        private System.Windows.Forms.LinkLabel llWebsite;
        private System.Windows.Forms.LinkLabel lblReg;
        public System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Label labelMousePosition;
        private System.Windows.Forms.Button btnRecover;
        private System.Windows.Forms.Timer mainTimer;
        private System.ComponentModel.IContainer components;
        #endregion Controls

        private int MainTimer = -1;
        private int MainTimerMax = 10;
        private int FastTimer = -1;
        private int FastTimerMax = 1;
        private int SlowTimer = -1;
        private int SlowTimerMax = 50;
        private int MinuteTimer = -1;
        private int MinuteTimerMax = 4000;
        /// <summary>
        /// Keeps the minute section from running again if a nested DoEvents re-enters
        /// mainTimer_Tick while it is still busy, for example while the splash loop waits.
        /// </summary>
        private bool inMinuteTimer = false;

        /// <summary>
        /// Counts minute-section firings; once it passes TrialCheckMax the trial days are read
        /// again.
        /// </summary>
        private int TrialCheckTimer = -1;
        private int TrialCheckMax = 120;

        /// <summary>
        /// Counts minute-section firings between trial splash screens; GetSplashMax picks the
        /// threshold from the days left.
        /// </summary>
        private int SplashCheckTimer = -1;
        private int SplashCheckMax = 120;

        /// <summary>
        /// Seconds of delay passed to frmMain_Reset when DWM composition or the display resolution
        /// changes.
        /// </summary>
        private int g_ResetDelay = 0;

        /// <summary>
        /// The last DWM state and WM_DISPLAYCHANGE value seen, so a reset runs only when the value
        /// really changes.
        /// </summary>
        private bool g_PrevDWMOn = false;
        private int g_PrevResolution = 0;

        #region Desktop Window State
        private WindowManager g_wm = null;

        private IntPtr ActivehWnd = IntPtr.Zero;
        private IntPtr ActiveArrangeablehWnd = IntPtr.Zero;
        private IntPtr ActiveArrangeablehWndPrev = IntPtr.Zero;
        /// <summary>
        /// Sorted snapshot of the arrangeable desktop windows, rebuilt by UpdateWndInfo; tab
        /// indices, digit hotkeys and min/max handling all index into this array.
        /// </summary>
        private WindowManager.WndInfo[] Arrangeable_Wnds = null;
        /// <summary>
        /// Result of the last new-or-moved comparison in AddNewWindows; non-null also makes the
        /// fast timer check it for orphans.
        /// </summary>
        private WindowManager.WndInfo[] Arrangeable_WndsNew = null;
        /// <summary>
        /// Re-entrancy guard: set while AddNewWindows rearranges, or while CheckActiveWindowChanged
        /// runs, so the active-window handling does not act on a half-arranged desktop.
        /// </summary>
        private bool Disable_CheckActiveWindowChanged = false;
        /// <summary>
        /// Left position given to WindowManager for the initial arrangement;
        /// frmMain_AutoArrangeInit sets it to one pixel past the screen width.
        /// </summary>
        private int _WindowLeftPosStart;
        #endregion Desktop Window State

        #region Keyboard Mouse Events
        private GlobalHooksInt g_gh_int = null;
        /// <summary>
        /// True only between a Win key down and its release with no other key pressed in between;
        /// on release it toggles the app bar.
        /// </summary>
        private bool WinKeyUpDown = false;

        /// <summary>
        /// True while a Win-key switch is in progress; ActivateArrangeableWindow does nothing while
        /// it is set, and HandleWintabPressed activates the chosen window once it clears.
        /// </summary>
        private bool InAppSwitch = false;
        private bool WinTabPressed = false;
        private int delta = 0;
        /// <summary>
        /// Countdown in slow-timer steps that clears AltTabPressed some time after Alt+Tab is
        /// released (see mainTimer_Tick).
        /// </summary>
        private int AltTabTimer = 0;
        private bool AltTabPressed = false;
        public bool DisableCheckActive = false;
        /// <summary>
        /// Fast-tick counter; every fCountMax + 1 ticks HandleAppBarVisibilty pushes the bar
        /// windows to the front again.
        /// </summary>
        private int fCount = 0;
        private int fCountMax = 50;
        /// <summary>
        /// The tab hint balloon is shown once per run; the flag is cleared the first time it is
        /// shown.
        /// </summary>
        private bool fDisplayLipTip = true;
        /// <summary>
        /// Records which state HandleAppBarVisibilty last set up: 1 after the bar was brought to
        /// the front while showing, 0 after the tab was restored while hidden.
        /// </summary>
        private int IsAppBarShowingCount = 0;
        /// <summary>
        /// Set together with HaveDesktopClickPoint elsewhere; the fast timer reads and clears it in
        /// HandleDesktopClick.
        /// </summary>
        public bool HaveDesktopClick = false;
        public Win32Api.POINT HaveDesktopClickPoint;
        public bool ContextMenuOn = false;
        private bool lButtonDown = false;
        private bool mButtonDown = false;
        private bool rButtonDown = false;
        #endregion Keyboard Mouse Events

        #region Global Windows Events
        private GlobalHooksExt g_gh_ext = null;
        #endregion Global Windows Events

        #region Viewport Attributes
        public int g_ScreenWidth = 0; // system screen width
        public int g_ScreenHeight = 0; // system screen height
        public Color g_BackColor;
        public int g_VDeskViewPortWidth = 0;
        public int g_VDeskWidth = 0;
        public int g_VDeskWidthVirtual = 0;
        #endregion Viewport Attributes

        #region Windows
        public frmTray fTray = null;
        internal frmAppBar g_frmAppBar = null;
        internal frmSplash g_frmSplash = null;
        #endregion

        #region Winmain()
        [STAThread]
        public static void Main(string[] args)
        {
            // Any window already carrying the single-instance caption means another copy is
            // running.
            IntPtr prevInstancehWnd = PrevInstancehWnd();

            if (prevInstancehWnd == IntPtr.Zero)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                frmMain mainForm = new frmMain();
                // Exceptions escaping the message loop are swallowed, and Main then returns, so
                // the process ends without reporting them.
                try
                {
                    Application.Run(mainForm);
                    return;
                }
                catch
                {
                }
            }
            else
            {
                MessageBox.Show("CALRODOR Desktop is already running!", g_AppNameAndVer, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Application.Exit();
                return;
            }
        }

        /// <summary>
        /// Detection depends on a window carrying exactly g_CALRODORSingleInstanceCaption. Changing
        /// that constant stops two copies from seeing each other.
        /// </summary>
        private static IntPtr PrevInstancehWnd()
        {
            WindowManager wm = new WindowManager();
            return wm.GetWindowHandle(g_CALRODORSingleInstanceCaption, false);
        }

        #endregion Winmain()

        /// <summary>
        /// Created twice in the constructor: first with propOptions still null, so that LicenseKey
        /// can be read before the designer controls exist.
        /// </summary>
        internal SettingsGrid AppSettings = null;
        internal clsTrial TrialInfo = null;
        public bool hasLicense = false;
        /// <summary>
        /// Result of the splash/licensing step; frmMain_Load closes the form at once when it is
        /// false.
        /// </summary>
        public bool AllowRunApp = false;

        /// <summary>
        /// Close is turned into Hide unless this is set (see frmMain_FormClosing).
        /// </summary>
        public bool ExitApp = false;
        /// <summary>
        /// While set, WndProc skips its own handling and mainTimer_Tick does nothing, so nothing
        /// touches the WindowManager and app bar while they are rebuilt.
        /// </summary>
        public bool InReset = false;
        private bool InRereshDesktop = false;

        #region Form Initialization
        /// <summary>
        /// The order matters: helpers run first and may end the run in command-line mode; the
        /// license and splash come next; controls are built only after that. The hooks are
        /// installed last, because their handlers use the settings and the created window handle.
        /// </summary>
        public frmMain()
        {
            AppSettings = new SettingsGrid(propOptions, this);
            TrialInfo = new clsTrial(g_AppNameAndVer, MaxDays, MaxUses);
            // A true result means the helper ran in command-line mode; the form then closes
            // without showing any UI.
            bool hasHelper = InitializeHelpers();
            if (hasHelper == false)
            {
                // Blocks in the splash's polling loop until the user presses OK.
                AllowRunApp = frmMain_ShowSplash(true);// Splash with logo
                if (AllowRunApp == true)
                {
                    AskDWNOnCheck();
                    GU.PtrHOG();
                    InitializeComponent();
                    // Created again now that propOptions exists, so Reset can refresh the grid.
                    AppSettings = new SettingsGrid(propOptions, this);
                    g_BackColor = this.BackColor;
                    // The width is the full screen bounds but the height is the working area, so
                    // it excludes the taskbar.
                    g_ScreenWidth = Screen.FromHandle(this.Handle).Bounds.Width;
                    g_ScreenHeight = Screen.FromHandle(this.Handle).WorkingArea.Height;
                    // Only the wheel and key events are hooked; mouse move, down and up are
                    // produced by polling in FireMouseEvents.
                    g_gh_int = new GlobalHooksInt();
                    g_gh_int.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.g_gh_int_MouseWheel);
                    g_gh_int.KeyDown += new KeyEventHandler(this.gh_int_KeyDown);
                    g_gh_int.KeyPress += new KeyPressEventHandler(this.gh_int_KeyPress);
                    g_gh_int.KeyUp += new KeyEventHandler(this.gh_int_KeyUp);
                    g_gh_int.Start();
                    // Reading Handle here forces the window handle to be created before the form
                    // is shown, so the external hook can target this window.
                    g_gh_ext = new GlobalHooksExt(Handle);
                    g_gh_ext.CallWndProcLL.Start();                    
                }
                else
                {
                    Close();
                }
            }
            else
            {
                Close();
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.labelMousePosition = new System.Windows.Forms.Label();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnRecover = new System.Windows.Forms.Button();
            this.mainTimer = new System.Windows.Forms.Timer(this.components);
            this.textBox = new System.Windows.Forms.TextBox();
            this.flpDebug = new System.Windows.Forms.Panel();
            this.panelProp = new System.Windows.Forms.Panel();
            this.lblReg = new System.Windows.Forms.LinkLabel();
            this.llWebsite = new System.Windows.Forms.LinkLabel();
            this.llEmail = new System.Windows.Forms.LinkLabel();
            this.propOptions = new System.Windows.Forms.PropertyGrid();
            this.bntOK = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.flpDebug.SuspendLayout();
            this.panelProp.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelMousePosition
            // 
            this.labelMousePosition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMousePosition.BackColor = System.Drawing.SystemColors.Control;
            this.labelMousePosition.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelMousePosition.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelMousePosition.Location = new System.Drawing.Point(3, 30);
            this.labelMousePosition.Name = "labelMousePosition";
            this.labelMousePosition.Size = new System.Drawing.Size(393, 16);
            this.labelMousePosition.TabIndex = 2;
            this.labelMousePosition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnStop
            // 
            this.btnStop.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnStop.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnStop.Location = new System.Drawing.Point(6, 3);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(75, 23);
            this.btnStop.TabIndex = 1;
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnStart
            // 
            this.btnStart.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnStart.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnStart.Location = new System.Drawing.Point(87, 3);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(75, 23);
            this.btnStart.TabIndex = 0;
            this.btnStart.TabStop = false;
            this.btnStart.Text = "Start";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnRecover
            // 
            this.btnRecover.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRecover.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnRecover.Location = new System.Drawing.Point(321, 3);
            this.btnRecover.Name = "btnRecover";
            this.btnRecover.Size = new System.Drawing.Size(75, 23);
            this.btnRecover.TabIndex = 4;
            this.btnRecover.Text = "Recover";
            this.btnRecover.Click += new System.EventHandler(this.btnRecover_Click);
            // 
            // mainTimer
            // 
            this.mainTimer.Interval = 1;
            this.mainTimer.Tick += new System.EventHandler(this.mainTimer_Tick);
            // 
            // textBox
            // 
            this.textBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox.BackColor = System.Drawing.SystemColors.Window;
            this.textBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox.Font = new System.Drawing.Font("Courier New", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.textBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textBox.Location = new System.Drawing.Point(3, 48);
            this.textBox.Multiline = true;
            this.textBox.Name = "textBox";
            this.textBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox.Size = new System.Drawing.Size(393, 432);
            this.textBox.TabIndex = 6;
            this.textBox.WordWrap = false;
            // 
            // flpDebug
            // 
            this.flpDebug.BackColor = System.Drawing.SystemColors.Control;
            this.flpDebug.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flpDebug.Controls.Add(this.textBox);
            this.flpDebug.Controls.Add(this.btnStop);
            this.flpDebug.Controls.Add(this.labelMousePosition);
            this.flpDebug.Controls.Add(this.btnStart);
            this.flpDebug.Controls.Add(this.btnRecover);
            this.flpDebug.Location = new System.Drawing.Point(426, 11);
            this.flpDebug.Name = "flpDebug";
            this.flpDebug.Size = new System.Drawing.Size(401, 488);
            this.flpDebug.TabIndex = 10;
            this.flpDebug.Visible = false;
            // 
            // panelProp
            // 
            this.panelProp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelProp.Controls.Add(this.lblReg);
            this.panelProp.Controls.Add(this.llWebsite);
            this.panelProp.Controls.Add(this.llEmail);
            this.panelProp.Controls.Add(this.propOptions);
            this.panelProp.Location = new System.Drawing.Point(10, 10);
            this.panelProp.Name = "panelProp";
            this.panelProp.Size = new System.Drawing.Size(405, 490);
            this.panelProp.TabIndex = 11;
            // 
            // lblReg
            // 
            this.lblReg.BackColor = System.Drawing.SystemColors.Window;
            this.lblReg.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblReg.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.lblReg.Location = new System.Drawing.Point(11, 361);
            this.lblReg.Name = "lblReg";
            this.lblReg.Size = new System.Drawing.Size(380, 16);
            this.lblReg.TabIndex = 16;
            this.lblReg.Text = "Not Registered";
            // 
            // llWebsite
            // 
            this.llWebsite.BackColor = System.Drawing.SystemColors.Window;
            this.llWebsite.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.llWebsite.ForeColor = System.Drawing.SystemColors.ControlText;
            this.llWebsite.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.llWebsite.Location = new System.Drawing.Point(11, 379);
            this.llWebsite.Name = "llWebsite";
            this.llWebsite.Size = new System.Drawing.Size(380, 15);
            this.llWebsite.TabIndex = 15;
            this.llWebsite.Text = "Website: www.vendor.example";
            // 
            // llEmail
            // 
            this.llEmail.BackColor = System.Drawing.SystemColors.Window;
            this.llEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.llEmail.ForeColor = System.Drawing.SystemColors.ControlText;
            this.llEmail.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.llEmail.Location = new System.Drawing.Point(11, 395);
            this.llEmail.Name = "llEmail";
            this.llEmail.Size = new System.Drawing.Size(380, 15);
            this.llEmail.TabIndex = 14;
            this.llEmail.Text = "E-Mail:  support@vendor.example ";
            // 
            // propOptions
            // 
            this.propOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propOptions.Location = new System.Drawing.Point(0, 0);
            this.propOptions.Name = "propOptions";
            this.propOptions.Size = new System.Drawing.Size(403, 488);
            this.propOptions.TabIndex = 0;
            // 
            // bntOK
            // 
            this.bntOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.bntOK.Location = new System.Drawing.Point(351, 512);
            this.bntOK.Name = "bntOK";
            this.bntOK.Size = new System.Drawing.Size(63, 23);
            this.bntOK.TabIndex = 1;
            this.bntOK.Text = "&OK";
            this.bntOK.UseVisualStyleBackColor = true;
            this.bntOK.Click += new System.EventHandler(this.bntOK_Click);
            // 
            // btnReset
            // 
            this.btnReset.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnReset.Location = new System.Drawing.Point(83, 512);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(63, 23);
            this.btnReset.TabIndex = 2;
            this.btnReset.TabStop = false;
            this.btnReset.Text = "&Defaults";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.DarkRed;
            this.btnExit.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnExit.ForeColor = System.Drawing.Color.White;
            this.btnExit.Location = new System.Drawing.Point(12, 512);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(63, 23);
            this.btnExit.TabIndex = 12;
            this.btnExit.TabStop = false;
            this.btnExit.Text = "&Exit App";
            this.btnExit.UseVisualStyleBackColor = false;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // ttMain
            // 
            this.ttMain.IsBalloon = true;
            // 
            // frmMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(837, 550);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.bntOK);
            this.Controls.Add(this.flpDebug);
            this.Controls.Add(this.panelProp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CALRODOR Desktop Settings";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Move += new System.EventHandler(this.frmMain_Move);
            this.flpDebug.ResumeLayout(false);
            this.flpDebug.PerformLayout();
            this.panelProp.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Returns true when MeHelper.Run reports command-line mode. Otherwise it starts the tools
        /// and updater on two new threads and returns false. These threads are not marked as
        /// background threads, so the process stays alive until both return.
        /// </summary>
        private bool InitializeHelpers()
        {
            // hasLicense is still false here, because frmMain_HasLicense has not run yet.
            MeHelper HasHelper = new MeHelper(hasLicense, AppSettings.LicenseKey);
            bool IsCmdLine = HasHelper.Run();
            if (IsCmdLine == false)
            {
                MeTools RegTools = new MeTools(hasLicense);
                Thread ToolsThread = new Thread(new ThreadStart(RegTools.Run));
                ToolsThread.Start();
                MeUpdater MeU = new MeUpdater();
                Thread MeUThread = new Thread(new ThreadStart(MeU.Run));
                MeUThread.Start();
            }
            return IsCmdLine;
        }

        /// <summary>
        /// An invalid key is overwritten in the settings with the trial marker, so a later read of
        /// LicenseKey returns the trial text, not what the user typed.
        /// </summary>
        private bool frmMain_HasLicense()
        {
            hasLicense = TrialInfo.KeyValid(AppSettings.LicenseKey);
            if (hasLicense == false)
            {
                AppSettings.LicenseKey = g_TrialLicense;
            }
            return hasLicense;
        }

        /// <summary>
        /// Returns the trial days clamped at 0, e.g. -3 from the trial becomes 0; DaysLeft itself
        /// keeps the raw value. A licensed run reports a fixed 100, which passes every "days left"
        /// threshold in this file.
        /// </summary>
        private int frmMain_GetDaysLeft()
        {
            if (hasLicense == true)
            {
                DaysLeft = 100;
            }
            else
            {
                DaysLeft = TrialInfo.DaysToExpiration();
            }
            if (DaysLeft >= 0)
            {
                return DaysLeft;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Shows the splash and waits for OK by polling every 100 ms, keeping the splash topmost
        /// meanwhile. The result stays true unless an exception is thrown, in which case false is
        /// returned and the constructor treats that as not allowed to run.
        /// </summary>
        private bool frmMain_ShowSplash(bool keepOpen = true)
        {
            // Only one splash exists at a time; an old one is closed first.
            if (g_frmSplash != null)
            {
                g_frmSplash.Close();
                g_frmSplash = null;
            }
            bool abort = true;
            hasLicense = frmMain_HasLicense();

            WindowManager wm = new WindowManager();
            g_frmSplash = new frmSplash(this);
            // When called after a reset, the splash is excluded so the window manager does not
            // arrange it.
            if (g_wm != null)
            {
                g_wm.ExcludeWnds.Add(new WindowManager.WndExcludeInfo(g_frmSplash.Handle));
            }
            if (keepOpen == true)
            {
                // The KEEPOPEN tag is set only for the startup splash; the periodic trial splash
                // passes false.
                g_frmSplash.Tag = "KEEPOPEN";
            }
            DaysLeft = frmMain_GetDaysLeft();
            g_frmSplash.ShowAsSplash(this, false);

            try
            {
                while (g_frmSplash.BtnOKPressed == false)
                {
                    WinAPI.MakeWindowTopMost(g_frmSplash.Handle, true);
                    Win32Api.DoEvents.Milliseconds(100);
                }
                // Licensed runs close the splash right away. Unlicensed runs keep it open unless
                // more than 15 days remain, and frmMain_SendSplashToBack later drops it from
                // topmost.
                if (hasLicense == true)
                {
                    g_frmSplash.Close();
                    g_frmSplash = null;
                }
                else
                {
                    // Expired trial: OK is re-armed and shown, and after the message the code
                    // waits a second time for OK. The result is still true, so the run continues
                    // to this point.
                    if (DaysLeft < 1)
                    {
                        abort = true;
                        g_frmSplash.btnOK.Visible = true;
                        g_frmSplash.BtnOKPressed = false;
                        DialogResult res = MessageBox.Show("Your evaluation period has expired. Please register CALRODOR Desktop in order to continue using it.\r\rYour support helps us to improve the features and quality of our software. It also helps us pay the bills. Your support helps us very much and we appreciate it. Thanks in advance for registering.", g_AppNameAndVer, MessageBoxButtons.OK, MessageBoxIcon.Information);

                        g_frmSplash.ShowRegTip();
                        while (g_frmSplash.BtnOKPressed == false)
                        {
                            Win32Api.DoEvents.Milliseconds(100);
                        }
                    }
                    if (DaysLeft > 15)
                    {
                        g_frmSplash.Close();
                        g_frmSplash = null;
                    }
                }
            }
            catch
            {
                abort = false;
            }
            return abort;
        }

        /// <summary>
        /// Acts only after the splash's OK was pressed: it clears topmost, and with ForceBack it
        /// also sends the splash behind other windows.
        /// </summary>
        private void frmMain_SendSplashToBack(bool ForceBack = false)
        {
            if (g_frmSplash != null)
            {
                if (g_frmSplash.BtnOKPressed == true)
                {
                    Win32Api.WinAPI.MakeWindowTopMost(g_frmSplash.Handle, false);
                    if (ForceBack)
                    {
                        Win32Api.WinAPI.SendWindowToBack(g_frmSplash.Handle);
                    }
                }
            }
        }
        #endregion Form Initialization

        public bool InPanelDrag = false;
        public bool InPanelMove = false;
        public int InPanelDragMouseY = 0;
        public int PanelMouseMoveCount = 0;

        /// <summary>
        /// On success it binds the property grid to the settings and sets up the links and labels.
        /// It then runs a first reset after a 1 second delay and hides the form, so the app runs
        /// from the tray.
        /// </summary>
        private void frmMain_Load(object sender, System.EventArgs e)
        {
            if (AllowRunApp == true)
            {
                frmMain_SendSplashToBack(true);
                propOptions.SelectedObject = AppSettings;
                AppSettings.PropertyChange += new SettingsGrid.PropertyChangeHandler(this.AppSettings_PropertyChange);
                this.frmMain_CtlsInit();
                frmMain_Reset(1);
                this.Visible = false;
                this.ShowInTaskbar = false;
                GU.PtrDEF();
                fTray.ShowInitTip();
            }
            else
            {
                ExitApp = true;
                Close();
            }
        }

        /// <summary>
        /// A user close (title bar) only hides the window. Any other close reason, or ExitApp,
        /// stops the timers and hooks, shows the tray's show-desktop button again and restores the
        /// windows.
        /// </summary>
        private void frmMain_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.UserClosing)
            {
                ExitApp = true;
            }
            if (ExitApp == true)
            {
                // Timers stop before the hooks, so no tick runs against hooks or windows that are
                // being torn down.
                EnableTimers(false);
                frmMain_HideTrayShowDesktopButton(false);
                g_gh_int.Stop();
                g_gh_ext.CallWndProcLL.Stop();
                g_gh_ext.CBT.Stop();
                g_gh_ext.Shell.Stop();
                g_wm.RestoreWindows();
            }
            else
            {
                this.Hide();
                e.Cancel = true;
            }
        }

        private void frmMain_Move(System.Object sender, System.EventArgs e)
        {
            SaveTop();
        }

        /// <summary>
        /// Finds the taskbar and its show-desktop child by class name. ShowWindow 0 hides it and 5
        /// shows it. If the child is not found, nothing happens.
        /// </summary>
        private void frmMain_HideTrayShowDesktopButton(bool hide)
        {
            IntPtr hWnd = g_wm.GetWindowHandle("Shell_TrayWnd", true);
            IntPtr hWnd2 = g_wm.GetChildWindowHandle(hWnd, "TrayShowDesktopButtonWClass");
            if (hWnd2 != IntPtr.Zero)
            {
                if (hide == true)
                {
                    WinAPI.ShowWindow(hWnd2, 0);
                }
                else
                {
                    WinAPI.ShowWindow(hWnd2, 5);
                }
            }
        }

        /// <summary>
        /// Resets only on a real change of DWM composition, so repeated notifications with the same
        /// state are ignored.
        /// </summary>
        private void frmMain_DWMHandleReset(int Delay)
        {
            bool DWMOn = DwmApi.DwmIsCompositionEnabled();
            if (DWMOn != g_PrevDWMOn)
            {
                g_PrevDWMOn = DWMOn;
                frmMain_Reset(Delay);
            }
        }

        /// <summary>
        /// The value is the raw WM_DISPLAYCHANGE lParam, which packs width and height, so a change
        /// in either dimension triggers a reset.
        /// </summary>
        private void frmMain_ResolutionHandleReset(int Resolution, int Delay)
        {
            if (Resolution != g_PrevResolution)
            {
                g_PrevResolution = Resolution;
                frmMain_Reset(Delay);
            }
        }

        /// <summary>
        /// Rebuilds the whole arrangement state: the screen size is read again and a fresh
        /// WindowManager gets the exclusions and events. A new app bar form is built and the tray
        /// form is created once. The timers are paused for the duration. Exceptions are swallowed.
        /// </summary>
        private void frmMain_Reset(int Delay)
        {
            try
            {
                // Delay is in seconds; DoEvents.Seconds keeps the message loop running while it
                // waits.
                if (Delay > 0)
                {
                    DoEvents.Seconds(Delay);
                }
                g_ScreenWidth = Screen.FromHandle(this.Handle).Bounds.Width;
                g_ScreenHeight = Screen.FromHandle(this.Handle).WorkingArea.Height;
                // A reset requested while one is running only refreshes the screen size.
                if (!InReset)
                {
                    InReset = true;

                    this.EnableTimers(false);
                    // The previous WindowManager is replaced, not reused, so exclusions from it
                    // are rebuilt below.
                    g_wm = new WindowManager(this);
                    g_wm.WindowsShifted += new WindowManager.NewWindowShiftedHandler(this.g_wm_WindowsShifted);
                    g_wm.WindowExcluded += new WindowManager.WindowExcludedHandler(this.g_wm_WindowExcluded);
                    // This form and the splash are excluded before the saved exclusions and before
                    // CloseAllOpenWindows run.
                    g_wm.ExcludeWnds.Add(new WindowManager.WndExcludeInfo(Handle));
                    if (g_frmSplash != null)
                    {
                        g_wm.ExcludeWnds.Add(new WindowManager.WndExcludeInfo(g_frmSplash.Handle));
                    }
                    AppSettings.GetExcludes(g_wm);
                    g_wm.CloseAllOpenWindows(this.Handle);
                    // This exclusion is added after CloseAllOpenWindows, by caption and class, so
                    // this program's message boxes are left alone from then on.
                    g_wm.ExcludeWnds.Add(new WindowManager.WndExcludeInfo(g_AppNameAndVer, g_AppMessageBoxClass, true));

                    g_frmAppBar = new frmAppBar(this, g_wm);
                    // The tray form survives resets; only its first creation adds its exclusion.
                    if (fTray == null)
                    {
                        fTray = new frmTray(this);
                        fTray.StartPosition = FormStartPosition.CenterScreen;
                        g_wm.ExcludeWnds.Add(new WindowManager.WndExcludeInfo(fTray.Handle));
                        fTray.HideAppWindow(true);
                    }
                    frmMain_HideTrayShowDesktopButton(true);

                    g_frmAppBar.Show();

                    if (this.AppSettings.AutoAlign == 0)
                    {
                        frmMain_AutoArrangeInit();
                    }

                    // EnableTimers(true) resets every countdown to 0, so each section fires on the
                    // next tick.
                    this.EnableTimers(true);

                    InReset = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// Sizes the window and applies DWM subclassing to the form and the debug panel, with
        /// margins taken from panelProp's distance to each client edge. It then sets the
        /// registration label's text and color from hasLicense and wires the link labels.
        /// </summary>
        private void frmMain_CtlsInit()
        {
            this.Width = 430;
            this.Height = 575;
            this.propOptions.Dock = DockStyle.Fill;
            Win32Api.DwmApi.AeroAutoSubclass(this.Handle, DwmApi.ASC_SUBCLASS_ALL_CONTROLS, 0, new Win32Api.RECT(this.panelProp.Left, this.ClientSize.Width - this.panelProp.Right, this.panelProp.Top, this.ClientSize.Height - this.panelProp.Bottom));
            Win32Api.DwmApi.AeroAutoSubclass(this.flpDebug.Handle, DwmApi.ASC_SUBCLASS_ALL_CONTROLS, 0, new Win32Api.RECT(this.panelProp.Left, this.ClientSize.Width - this.panelProp.Right, this.panelProp.Top, this.ClientSize.Height - this.panelProp.Bottom));
            if (hasLicense == true)
            {
                lblReg.ForeColor = Color.Green;
                lblReg.LinkColor = Color.Green;
                lblReg.Text = "Registered";
            }
            else
            {
                lblReg.ForeColor = Color.Red;
                lblReg.LinkColor = Color.Red;
                lblReg.Text = "Not Registered: Click Here to Register";
                // The link spans the whole label text; only unlicensed runs get a clickable
                // registration link.
                lblReg.Links.Add(0, lblReg.Text.Length, "http://www.vendor.example/purchase.html");
                lblReg.LinkClicked += this.lblReg_LinkClicked;
            }
            llEmail.Text = "E-Mail:  support@vendor.example";
            // Start 9 skips the nine-character "E-Mail:  " prefix, so only the address text is
            // clickable.
            llEmail.Links.Add(9, 22, "mailto:support@vendor.example");
            llEmail.LinkClicked += this.llEmail_LinkClicked;
            llWebsite.Text = "Website:  www.vendor.example";
            // Start 10 skips the ten-character "Website:  " prefix.
            llWebsite.Links.Add(10, 18, "http://www.vendor.example");
            llWebsite.LinkClicked += this.llWebsite_LinkClicked;
        }

        private void lblReg_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // LinkData holds the target string set in frmMain_CtlsInit; failures to open it are
            // ignored.
            string target = e.Link.LinkData as string;
            try
            {
                System.Diagnostics.Process.Start(target);
            }
            catch { }
        }

        private void llEmail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.llEmail.Links[this.llEmail.Links.IndexOf(e.Link)].Visited = true;
            string target = e.Link.LinkData as string;
            try
            {
                System.Diagnostics.Process.Start(target);
            }
            catch { }
        }

        private void llWebsite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.llWebsite.Links[this.llWebsite.Links.IndexOf(e.Link)].Visited = true;
            string target = e.Link.LinkData as string;
            try
            {
                System.Diagnostics.Process.Start(target);
            }
            catch { }
        }

        /// <summary>
        /// Arranges all windows from one pixel past the right screen edge, then scrolls the desktop
        /// back to its origin through tab index -1.
        /// </summary>
        private void frmMain_AutoArrangeInit()
        {
            this._WindowLeftPosStart = g_ScreenWidth + 1;
            ArrangeWindows(IntPtr.Zero, true);
            AppBarShowTabWindowAlignLeft(0);
        }

        /// <summary>
        /// Applies one changed setting to the live app bar. Reset and ABarSize both rebuild
        /// everything through frmMain_Reset with no delay.
        /// </summary>
        private void AppSettings_PropertyChange(System.Object sender, string property)
        {
            switch (property)
            {
                case "ATabPos":
                    GU.PtrHOG();
                    g_frmAppBar.frmWLip.LipMove();
                    GU.PtrDEF();
                    break;
                case "DockPosition":
                    GU.PtrHOG();
                    if (this.AppSettings.DockPosition == DockPosition.Top)
                    {
                        g_frmAppBar.g_aBar.DockPos = Appbar.DockPosition.top;
                    }
                    else
                    {
                        g_frmAppBar.g_aBar.DockPos = Appbar.DockPosition.bottom;
                    }
                    GU.PtrDEF();
                    break;
                case "AutoAlign":
                    // A numeric AutoAlign of 0 means alignment is on; the same 0-means-on test is
                    // used throughout this file.
                    g_wm.ArrangeAlignAndDisplay = this.AppSettings.AutoAlign == 0;
                    frmMain_AutoArrangeInit();
                    break;
                case "Reset":
                case "ABarSize":
                    GU.PtrHOG();
                    frmMain_Reset(0);
                    GU.PtrDEF();
                    break;
                case "SlideSpeed":
                    g_frmAppBar.g_aBar.SlideStep = this.AppSettings.SlideSpeed;
                    break;
                case "TootlTips":
                    // A TootlTips value of 0 switches the tooltips on, and the same flag is pushed
                    // to both tooltip components.
                    g_frmAppBar.toolTipsOn = this.AppSettings.TootlTips == 0;
                    g_frmAppBar.frmWPanel.toolTipMain.Active = g_frmAppBar.toolTipsOn;
                    g_frmAppBar.toolTipMain.Active = g_frmAppBar.toolTipsOn;
                    break;
            }
        }

        /// <summary>
        /// Debug panel controls: Start and Stop switch the main timer and all hooks on and off
        /// together; Recover asks the WindowManager to restore the windows.
        /// </summary>
        private void btnStart_Click(object sender, System.EventArgs e)
        {
            this.mainTimer.Enabled = true;
            g_gh_int.Start();
            g_gh_ext.CallWndProcLL.Start();
            g_gh_ext.CBT.Start();
            g_gh_ext.Shell.Start();
        }

        private void btnStop_Click(object sender, System.EventArgs e)
        {
            this.mainTimer.Enabled = false;
            g_gh_int.Stop();
            g_gh_ext.CallWndProcLL.Stop();
            g_gh_ext.CBT.Stop();
            g_gh_ext.Shell.Stop();
        }

        private void btnRecover_Click(object sender, System.EventArgs e)
        {
            g_wm.RestoreWindows();
        }

        private void bntOK_Click(object sender, System.EventArgs e)
        {
            this.Hide();
        }

        private void btnReset_Click(object sender, System.EventArgs e)
        {
            AppSettings.Reset();
        }

        private void btnExit_Click(object sender, System.EventArgs e)
        {
            DialogResult res = MessageBox.Show("Are you sure you want to exit?", g_AppNameAndVer, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (res == DialogResult.Yes)
            {
                ExitApp = true;
                this.Close();
            }
        }

        /// <summary>
        /// Menu minimize goes to the tray, and theme or setting changes refresh the desktop image.
        /// DWM and resolution changes may reset the layout. Every message also goes to the external
        /// hook's processor. All of this is skipped while InReset is set, but base.WndProc still
        /// runs unless the message was suppressed.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Handle each specific message.
            try
            {
                bool suppress = false;

                if (InReset == false)
                {
                    switch (m.Msg)
                    {
                        case WM_SYSCOMMAND:
                            // Minimize
                            int p = (m.WParam.ToInt32() & 0xFFF0);
                            // The low four bits of the WM_SYSCOMMAND wParam are masked off before
                            // comparing; 0xF020 is the minimize command, which here hides to the
                            // tray, and the base handler never sees it.
                            if (p == 0xF020 && this.fTray != null)
                            {
                                this.fTray.HideAppWindow(false);
                                suppress = true;
                            }
                            break;
                        case WM_SYSCOLORCHANGE:
                        case WM_SETTINGCHANGE:
                        case WM_THEMECHANGED:
                            // InRereshDesktop stops a refresh from nesting inside itself if the
                            // refresh causes another setting-change message.
                            if (InRereshDesktop == false && InReset == false && g_wm != null)
                            {
                                InRereshDesktop = true;
                                g_wm.GetProgmanDesktopImageRefresh();
                                InRereshDesktop = false;
                                // Setting 400 loads the minute countdown, so the minute section
                                // (trial checks and the next desktop-image refresh) runs after 401
                                // more ticks instead of waiting out the full 4000.
                                MinuteTimer = 400;
                            }
                            break;
                        case WM_DWMCOMPOSITIONCHANGED:
                            frmMain_DWMHandleReset(g_ResetDelay);
                            break;
                        case WM_DISPLAYCHANGE:
                            frmMain_ResolutionHandleReset(m.LParam.ToInt32(), g_ResetDelay);
                            // Desktop Resolution changed
                            break;
                    }
                    // g_gh_ext is null until the constructor creates it, and messages can arrive
                    // before that.
                    if (g_gh_ext != null)
                    {
                        g_gh_ext.ProcessWindowMessage(ref m);
                    }
                }

                if (!suppress)
                {
                    base.WndProc(ref m);
                }
            }
            catch { }
        }

        private void g_gh_ext_CbtSysCommand(int SysCommand, int lParam)
        {

        }

        private void g_gh_ext_CbtSetFocus(System.IntPtr Handle)
        {

        }

        private void g_gh_ext_CbtMinMax(System.IntPtr Handle)
        {

        }

        private void g_gh_ext_CbtActivate(System.IntPtr Handle)
        {

        }

        private void g_gh_ext_CbtCreateWindow(System.IntPtr Handle)
        {

        }

        private void g_gh_ext_CbtMoveSize(System.IntPtr Handle)
        {

        }

        private void g_gh_ext_CbtDestroyWindow(System.IntPtr Handle)
        {

        }

        private void g_gh_ext_ShellWindowActivated(System.IntPtr Handle)
        {

        }

        private void g_gh_ext_ShellWindowCreated(System.IntPtr Handle)
        {

        }

        private void g_gh_ext_ShellWindowDestroyed(System.IntPtr Handle)
        {

        }

        private void g_gh_ext_ShellRedraw(System.IntPtr Handle)
        {

        }

        /// <summary>
        /// Handlers for mouse move, down and up, called from FireMouseEvents with polled state.
        /// </summary>
        private void g_gh_int_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.MouseSetSlideMode(e.X, e.Y);
            this.MouseScrollHandle(e.X);
        }

        /// <summary>
        /// A button held down sets DisableCheckActive, which pauses AddNewWindows and the
        /// active-window check until it is released.
        /// </summary>
        private void g_gh_int_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.DisableCheckActive = true;
            this.MouseCheckButtonsDown(e);
        }

        private void g_gh_int_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.DisableCheckActive = false;
            this.MouseCheckButtonsUp(e);
        }

        /// <summary>
        /// The wheel scrolls the desktop only while the app bar is visible: up moves by +step, down
        /// by -step.
        /// </summary>
        private void g_gh_int_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int step = this.AppSettings.MouseWheelScrollStep;
            if (this.g_frmAppBar.g_aBar.Visible)
            {
                if (e.Delta > 0)
                {
                    this.g_frmAppBar.hscrollDesktop_Scroll(step);
                }
                else
                {
                    this.g_frmAppBar.hscrollDesktop_Scroll(-1 * step);
                }
            }
        }

        /// <summary>
        /// Reads the Win and Alt keys directly, not from e.Modifiers, and matches on the key's
        /// name. Handled combinations set e.Handled to stop the key reaching other programs.
        /// </summary>
        private void gh_int_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Any key pressed clears the pending Win toggle, so a Win+key combination does not
            // also toggle the bar on release.
            this.WinKeyUpDown = false;
            
            KeyStateInfo LWinInfo = Win32Api.KeyboardInfo.GetKeyState(Keys.LWin);
            bool LWin = LWinInfo.IsPressed;
            KeyStateInfo RWinInfo = Win32Api.KeyboardInfo.GetKeyState(Keys.RWin);
            bool RWin = RWinInfo.IsPressed;
            bool Alt = Win32Api.KeyboardInfo.GetKeyState(Keys.Menu).IsPressed;
            string e_KeyData = e.KeyData.ToString();
            int tabIndex = 0;
            switch (e_KeyData)
            {
                case "Escape":
                    this.g_frmAppBar.g_aBar.HideStick();
                    break;
                case "LWin":
                case "RWin":
                    if (this.AppSettings.WinKeyShow == OnOff.On)
                    {
                        this.WinKeyUpDown = true;
                    }
                    break;
                case "Space":
                    // Win+Space shows the bar and keeps it up while a modifier is held (see
                    // KeyBoardCheck).
                    if ((LWin || RWin) && this.AppSettings.WinSpaceKey == OnOff.On)
                    {
                        e.Handled = true;
                        this.AppBarShow();
                    }
                    break;
                case "Tab":
                    if ((LWin || RWin) && this.AppSettings.WinTabKey == OnOff.On)
                    {
                        this.InAppSwitch = true;
                        this.WinTabPressed = true;
                        e.Handled = true;
                        // Win+Tab moves to the next window on the right, or to the left when Alt
                        // is also held; activation waits until Win is released.
                        this.AppBarHandleTabs(!Alt, false);
                    }
                    break;
                case "Left":
                    if ((LWin || RWin))
                    {
                        if (this.AppSettings.WinArrowKey == OnOff.On)
                        {
                            this.InAppSwitch = true;
                            this.WinTabPressed = true;
                            e.Handled = true;
                            this.AppBarShiftTabWindow(false, false);
                        }
                    }
                    else
                    {
                        // Plain arrow keys move between windows only while the bar is showing.
                        if (this.g_frmAppBar.g_aBar.BarShowing)
                        {
                            this.AppBarShiftTabWindow(false, false);
                            e.Handled = true;
                        }
                    }
                    break;
                case "Right":
                    if ((LWin || RWin))
                    {
                        if (this.AppSettings.WinArrowKey == OnOff.On)
                        {
                            this.InAppSwitch = true;
                            this.WinTabPressed = true;
                            e.Handled = true;
                            this.AppBarShiftTabWindow(true, false);
                        }
                    }
                    else
                    {
                        if (this.g_frmAppBar.g_aBar.BarShowing)
                        {
                            this.AppBarShiftTabWindow(true, false);
                            e.Handled = true;
                        }
                    }
                    break;
                case "D0":
                case "D1":
                case "D2":
                case "D3":
                case "D4":
                case "D5":
                case "D6":
                case "D7":
                case "D8":
                case "D9":
                    // Digit hotkeys need a current window snapshot, because the digit is used as
                    // an index into it.
                    if ((LWin || RWin) && this.AppSettings.WinNumKey == OnOff.On && this.Arrangeable_Wnds != null)
                    {
                        string tabIndexStr = e_KeyData.Substring(1);
                        // "D1" becomes index 0 and "D9" index 8, while "D0" becomes -1, which
                        // AppBarShowTabWindowAlignLeft treats as "scroll back to the desktop
                        // origin".
                        tabIndex = Convert.ToInt32(tabIndexStr) - 1;
                        if (this.AppBarShowTabWindowAlignLeft(tabIndex, true))
                        {
                            e.Handled = true;
                        }
                    }
                    break;
                case "D":
                case "M":
                case "Home":
                    if (LWin || RWin)
                    {
                        // Win+D, Win+M and Win+Home are swallowed while alignment is on, and
                        // nothing else is done with them.
                        if (this.AppSettings.AutoAlign == 0)
                        {
                            e.Handled = true;
                        }
                    }
                    break;
            }
        }

        private void gh_int_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {

        }

        /// <summary>
        /// Releasing Win ends any app switch (so HandleWintabPressed can activate) and toggles the
        /// bar when Win was pressed alone. Tab released with Alt held marks an Alt+Tab for the slow
        /// timer.
        /// </summary>
        private void gh_int_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            KeyStateInfo LWinInfo = Win32Api.KeyboardInfo.GetKeyState(Keys.LWin);
            bool LWin = LWinInfo.IsPressed;
            KeyStateInfo RWinInfo = Win32Api.KeyboardInfo.GetKeyState(Keys.RWin);
            bool RWin = RWinInfo.IsPressed;
            KeyStateInfo AltInfo = Win32Api.KeyboardInfo.GetKeyState(Keys.Menu);
            bool Alt = AltInfo.IsPressed;
            string e_KeyData = e.KeyData.ToString();
            switch (e_KeyData)
            {
                case "LWin":
                case "RWin":
                    this.InAppSwitch = false;
                    if (this.WinKeyUpDown == true)
                    {
                        this.WinKeyUpDown = false;
                        if (this.g_frmAppBar.g_aBar.BarShowing == true)
                        {
                            this.g_frmAppBar.g_aBar.HideStick();
                        }
                        else
                        {
                            this.g_frmAppBar.g_aBar.ShowStick();
                        }
                    }
                    break;
                case "Tab":
                    if (Alt)
                    {
                        this.AltTabPressed = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// After the WindowManager shifts windows, the snapshot is rebuilt so the stored edges
        /// match the new positions.
        /// </summary>
        private void g_wm_WindowsShifted(object sender, int dx)
        {
            this.UpdateWndInfo();
        }

        /// <summary>
        /// Every newly excluded window is written back to the settings at once.
        /// </summary>
        private void g_wm_WindowExcluded(object sender, string wCaption, string wClass)
        {
            AppSettings.SaveExcludes(g_wm);
        }

        #region Debug Functions
        private void DisplayWindowInfo()
        {
            if (this.AppSettings.AutoAlign == 0)
            {
                string buff = "";
                int cnt = g_wm.g_ArrangeWnds.GetLength(0);
                for (int i = 0; i < cnt; i++)
                {
                    buff += g_wm.g_ArrangeWnds[i].caption + " [" + g_wm.g_ArrangeWnds[i].className + "] (" + g_wm.g_ArrangeWnds[i].isNew.ToString() + ")\r\n";
                }
                buff = "";
                cnt = g_wm.g_RawWnds.GetLength(0);
                for (int i = 0; i < cnt; i++)
                {
                    buff += g_wm.g_RawWnds[i].caption + " [" + g_wm.g_RawWnds[i].className + "] (" + g_wm.g_RawWnds[i].isNew.ToString() + ")\r\n";
                }
                string WindowCaption = Win32Api.WinAPI.GetWindowText(ActiveArrangeablehWnd);
                string WindowClass = Win32Api.WinAPI.GetClassName(ActiveArrangeablehWnd); 
            }
        }

        /// <summary>
        /// Writes to the debug text box only while the main timer runs, and keeps the caret at the
        /// end.
        /// </summary>
        public void LogWrite(string txt)
        {
            if (this.mainTimer.Enabled == true)
            {
                this.textBox.AppendText(txt + System.Environment.NewLine);
                this.textBox.SelectionStart = this.textBox.Text.Length;
            }
        }

        /// <summary>
        /// A zero wheel delta keeps the last non-zero value, so the label keeps showing the last
        /// scroll direction.
        /// </summary>
        public void MouseLogWrite(MouseEventArgs e)
        {
            delta = e.Delta == 0 ? delta : e.Delta;
            this.labelMousePosition.Text = string.Format("x={0}  y={1} wheel={2} desktop left = {3}", e.X, e.Y, delta, g_wm.DesktopLeft);
        }
        #endregion Debug Functions

        #region Loop Check
        /// <summary>
        /// Each tick advances four countdowns: main every 11 ticks, slow every 51, fast every 2 and
        /// minute every 4001. Each section does its own share of the polling. Every exception is
        /// swallowed, so one bad tick does not stop the timer.
        /// </summary>
        private void mainTimer_Tick(object sender, System.EventArgs e)
        {
            try
            {
                if (InReset == false)
                {
                    // Window discovery pauses while a mouse button is held down.
                    if (CheckExec(ref MainTimer, MainTimerMax) == true && DisableCheckActive == false)
                    {
                        bool FireFastTimer = this.AddNewWindows();
                        // The active-window check is skipped while the bar is showing, so
                        // navigating in the bar does not pull the viewport.
                        if (FireFastTimer == false && g_frmAppBar.g_aBar.BarShowing == false)
                        {
                            this.CheckActiveWindowChanged();
                        }
                    }
                    if (this.CheckExec(ref SlowTimer, SlowTimerMax) == true)
                    {
                        // AltTabPressed lasts about three slow firings: the first firing after it
                        // is set loads 2, and the next two count down to 0 and clear it.
                        if (AltTabTimer > 0)
                        {
                            AltTabTimer--;
                            if (AltTabTimer <= 0)
                            {
                                AltTabTimer = 0;
                                AltTabPressed = false;
                            }
                        }
                        else if (AltTabPressed)
                        {
                            AltTabTimer = 2;
                        }
                        frmMain_SendSplashToBack();
                    }
                    // The fast section keeps the bar and tab in front, scrolls at the screen
                    // edges, and completes pending Win-key switches. It also polls keyboard and
                    // mouse, catches minimize and maximize, looks for orphans and replays desktop
                    // clicks.
                    if (this.CheckExec(ref FastTimer, FastTimerMax) == true)
                    {
                        this.HandleAppBarVisibilty();
                        this.HandleMouseEdgeAutoScroll();
                        this.HandleWintabPressed();
                        this.KeyBoardCheck();
                        this.FireMouseEvents();
                        this.PreventMinMax();
                        if (this.Arrangeable_WndsNew != null)
                        {
                            this.g_wm.ArrangeCheckForOrphans(this.Arrangeable_WndsNew);
                        }
                        this.HandleDesktopClick();
                    }
                    // The minute section runs the trial checks and the desktop-image refresh.
                    if (inMinuteTimer == false)
                    {
                        inMinuteTimer = true;
                        if (this.CheckExec(ref MinuteTimer, MinuteTimerMax) == true)
                        {
                            // The cached day count drives the splash frequency between the full
                            // rechecks below.
                            int DaysLeft = this.TrialInfo._DaysLeft;
                            if (hasLicense == false)
                            {
                                // Trial days are read again once every TrialCheckMax + 1 minute
                                // firings; when none remain, a message is shown and the app exits.
                                this.TrialCheckTimer += 1;
                                if (this.TrialCheckTimer > this.TrialCheckMax)
                                {
                                    this.TrialCheckTimer = 0;
                                    DaysLeft = this.frmMain_GetDaysLeft();
                                    this.TrialInfo._DaysLeft = DaysLeft;
                                    if (DaysLeft < 1)
                                    {
                                        DialogResult res = MessageBox.Show("Trial Period has expired. Please register to continue use of CALRODOR Desktop. Thanks for your support.", g_AppNameAndVer, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        ExitApp = true;
                                        Close();
                                    }
                                }
                                // Shows the trial splash again once the counter passes the
                                // threshold from GetSplashMax, so it appears more often as expiry
                                // nears.
                                this.SplashCheckTimer += 1;
                                int p = GetSplashMax(DaysLeft);
                                if (SplashCheckTimer > p)
                                {
                                    DaysLeft = this.frmMain_GetDaysLeft();
                                    this.TrialInfo._DaysLeft = DaysLeft;
                                    SplashCheckTimer = 0;
                                    frmMain_ShowSplash(false);
                                    if (g_frmSplash != null && g_wm != null)
                                    {
                                        g_wm.ExcludeWnds.Add(new WindowManager.WndExcludeInfo(g_frmSplash.Handle));
                                    }
                                }
                            }
                            // Runs on every minute firing, licensed or not.
                            g_wm.GetProgmanDesktopImageRefresh();
                        }
                        inMinuteTimer = false;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Maps the remaining trial days to a number of minute firings between splashes. With
        /// SplashCheckMax 120: 25+ days gives 120, 20+ gives 60, 15+ gives 30, 12+ gives 15, 6+
        /// gives 7 (integer 120/16), and fewer than 6 gives 3.
        /// </summary>
        private int GetSplashMax(int numDays)
        {
            int N = 1;
            if (numDays >= 25)
            {
                N = SplashCheckMax;
            }
            else if (numDays >= 20)
            {
                N = SplashCheckMax / 2;
            }
            else if (numDays >= 15)
            {
                N = SplashCheckMax / 4;
            }
            else if (numDays >= 12)
            {
                N = SplashCheckMax / 8;
            }
            else if (numDays >= 6)
            {
                N = SplashCheckMax / 16;
            }
            else
            {
                N = 3;
            }
            return N;
        }

        /// <summary>
        /// Turning on reloads every countdown with 0, so each section fires on the next tick;
        /// turning off sets them to -1, which CheckExec never fires.
        /// </summary>
        private void EnableTimers(bool enabled)
        {
            if (enabled == true)
            {
                MainTimer = 0;
                FastTimer = 0;
                SlowTimer = 0;
                MinuteTimer = 0;
            }
            else
            {
                MainTimer = -1;
                FastTimer = -1;
                SlowTimer = -1;
                MinuteTimer = -1;
            }
            this.mainTimer.Enabled = enabled;
        }

        /// <summary>
        /// Returns true when the counter reaches 0 and reloads it with the max; otherwise it counts
        /// down by one. A negative counter is left alone and never fires. E.g. max 1: 0 fires and
        /// becomes 1, then 1 becomes 0, then it fires again.
        /// </summary>
        private bool CheckExec(ref int TimerTicks, int TimerTicksMax)
        {
            bool RunTimer = false;
            if (TimerTicks >= 0)
            {
                if (TimerTicks == 0)
                {
                    RunTimer = true;
                    TimerTicks = TimerTicksMax;
                }
                else
                {
                    TimerTicks = TimerTicks - 1;
                }
            }
            return RunTimer;
        }

        /// <summary>
        /// On OS major version 6 or later it records the DWM composition state and tells the user
        /// when composition is off; earlier versions leave g_PrevDWMOn false.
        /// </summary>
        private void AskDWNOnCheck()
        {
            this.g_PrevDWMOn = false;
            int verMajor = Environment.OSVersion.Version.Major;
            if (verMajor >= 6)
            {
                this.g_PrevDWMOn = DwmApi.DwmIsCompositionEnabled();
                if (g_PrevDWMOn == false)
                {
                    MessageBox.Show("(Aero) - DWM Composition is disabled. To get the best performance from CALRODOR Desktop 1.00 it should be enabled. \r\n\r\nTo enable it right click on the desktop and select (Personalize) from the context menu to bring up the Personalization window. Once you are there select any (Aero - Theme). Once it is enable click OK.", g_AppNameAndVer, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
        #endregion Loop Check

        #region Pre Fire Procedures
        /// <summary>
        /// When the foreground window changes to an arrangeable or excluded window, the viewport
        /// scrolls to it (a hard snap right after Alt+Tab) and its thumbnail is refreshed. Floating
        /// dialogs are then raised.
        /// </summary>
        private void CheckActiveWindowChanged()
        {
            // The guard also covers the Application.DoEvents below, which can re-enter the timer
            // tick.
            if (!this.Disable_CheckActiveWindowChanged)
            {
                this.Disable_CheckActiveWindowChanged = true;
                IntPtr hWnd = Win32Api.WinAPI.GetForegroundWindow();
                // Nothing happens while the foreground window stays the same, so the check costs
                // one API call per pass.
                if (hWnd != ActivehWnd)
                {
                    ActivehWnd = hWnd;
                    if (this.IsArrangeableWindow(ActivehWnd) || g_wm.isExcludeFromArrangeWindow(ActivehWnd))
                    {
                        this.ActiveArrangeablehWndPrev = ActiveArrangeablehWnd;
                        this.ActiveArrangeablehWnd = ActivehWnd;
                        WinAPI.GetWindowText(hWnd);
                        WinAPI.GetClassName(hWnd);
                        // After Alt+Tab the window snaps left even if part of it is already
                        // visible; otherwise WindowToViewportAlignLeft moves it only when it is
                        // fully off screen.
                        if (this.AltTabPressed)
                        {
                            this.WindowToViewportAlignLeft(ActiveArrangeablehWnd, true);
                        }
                        else
                        {
                            this.WindowToViewportAlignLeft(hWnd, false);
                        }
                        this.DisplayWindowInfo();
                        Application.DoEvents();
                        g_frmAppBar.CacheRefreshThumb(hWnd, false);
                        g_wm.ArrangeFloatDialogsToTop();
                    }
                }
                this.Disable_CheckActiveWindowChanged = false;
            }
        }

        /// <summary>
        /// Recomputes the desktop extents from the snapshot and handles windows the system has
        /// minimized or maximized. A minimized window is restored and scrolled into view. A
        /// maximized one toggles between its saved normal width and a screen-wide normal window.
        /// Returns true if any window was changed.
        /// </summary>
        public bool PreventMinMax()
        {
            bool done = false;
            WindowManager.WndInfo[] wndArray = Arrangeable_Wnds;
            if (wndArray != null)
            {
                if (this.AppSettings.AutoAlign == 0)
                {
                    // The extents are seeded from the opposite sentinels, so the loop's min and
                    // max take the first window's edges.
                    g_VDeskLeft = g_MaxInt;
                    g_VDeskRight = g_MinInt;
                    g_VDeskLeftVirtual = g_MaxInt;
                    g_VDeskRightVirtual = g_MinInt;
                    int windowCount = wndArray.GetLength(0);
                    if (windowCount > 0)
                    {
                        for (int i = 0; i < windowCount; i++)
                        {
                            if (g_VDeskLeft > wndArray[i].left)
                            {
                                g_VDeskLeft = wndArray[i].left;
                                g_VDeskLeftVirtual = g_frmAppBar.ScreenToVDesk(g_VDeskLeft);
                            }
                            if (g_VDeskRight < wndArray[i].right)
                            {
                                g_VDeskRight = wndArray[i].right;
                                g_VDeskRightVirtual = g_frmAppBar.ScreenToVDesk(g_VDeskRight);
                            }
                            // Viewport and desktop widths are recomputed on each pass through the
                            // loop, so after the last window they reflect the full extents.
                            this.g_VDeskViewPortWidth = g_frmAppBar.VDeskToScreen(g_ScreenWidth - (g_frmAppBar.g_frameBorderLeft + g_frmAppBar.g_frameBorderRight + g_frmAppBar.g_aBar.BorderSize * 2));
                            // The desktop width adds one screen width to the edge span, e.g. left
                            // -500 and right 2500 on a 1920 screen give 4920.
                            this.g_VDeskWidth = g_VDeskRight - g_VDeskLeft + g_ScreenWidth;
                            this.g_VDeskWidthVirtual = g_VDeskRightVirtual - g_VDeskLeftVirtual + g_frmAppBar.ScreenToVDesk(g_ScreenWidth);
                            
                            // Windows whose caption matches either debugger name in g_wm are never
                            // minimized or resized here.
                            if (isDevelopemntEnv(wndArray[i].hWnd) == false)
                            { 
                                Win32Api.WinAPI.WINDOWPLACEMENT wp;
                                Win32Api.WinAPI.GetWindowPlacement(wndArray[i].hWnd, out wp);
                                // showCmd 2 is the minimized state and 3 the maximized state of
                                // WINDOWPLACEMENT.
                                if (wp.showCmd == 2)
                                {
                                    this.ArrangeWindowMinmize(i, ref wp);
                                    if (AltTabPressed)
                                    {
                                        this.AppBarShowTabWindowAlignLeft(-1);
                                        AltTabPressed = false;
                                    }
                                    this.ArrangeWindows(IntPtr.Zero);
                                    done = true;
                                }
                                else if (wp.showCmd == 3)
                                { // maximized
                                    // The stored WindowState tells whether this window was already
                                    // widened here; if so, maximizing again restores its saved
                                    // normal width.
                                    if (this.Arrangeable_Wnds[i].WindowState == 2 || this.Arrangeable_Wnds[i].WindowState == 3)
                                    {
                                        this.ArrangeWindowNormal(i, ref wp);
                                    }
                                    else
                                    {
                                        this.ArrangeWindowMaximize(i, ref wp);
                                    }
                                    done = true;
                                }
                            }
                        }
                    }
                }
            }
            return done;
        }

        /// <summary>
        /// Keeps the bar windows in front while the bar shows, and the tab window in front and
        /// topmost while it is hidden. Setup runs once per show/hide change, through
        /// IsAppBarShowingCount, and a re-raise runs every fCountMax + 1 fast ticks.
        /// </summary>
        public void HandleAppBarVisibilty()
        {
            // The counter runs in both states and resets only when a periodic re-raise happens.
            this.fCount++;
            if (g_frmAppBar.g_aBar.BarShowing)
            {
                // Full activation runs on the first tick after the bar shows, or whenever the bar
                // has lost topmost.
                if (!g_frmAppBar.TopMost || this.IsAppBarShowingCount < 1)
                {
                    this.IsAppBarShowingCount = 1;
                    Win32Api.WinAPI.SetActiveWindow(g_frmAppBar.Handle);
                    g_frmAppBar.BringToFront();
                    g_frmAppBar.viewPortMakeTop();
                    g_frmAppBar.g_aBar.Dock(g_frmAppBar.g_aBar.DockPos);
                }
                else if (this.fCount > this.fCountMax)
                {
                    this.fCount = 0;
                    Win32Api.WinAPI.BringWindowToFront(g_frmAppBar.frmWFrame.Handle);
                    Win32Api.WinAPI.BringWindowToFront(g_frmAppBar.frmWPanel.Handle);
                }
            }
            else
            {
                if (this.fDisplayLipTip)
                {
                    if (this.AppSettings.TootlTips == 0)
                    {
                        fDisplayLipTip = false;
                        int tw = g_frmAppBar.frmWLip.Width / 2;
                        // The hint is placed under the tab when the bar is docked at the top, and
                        // measured from the tab's top when docked at the bottom.
                        int th = (g_frmAppBar.frmWLip.fTop * -1) + 2;
                        if (AppSettings.DockPosition == DockPosition.Bottom)
                        {
                            th = g_frmAppBar.frmWLip.Top + 2;
                        }
                        ttMain.Show(tipLip, g_frmAppBar.frmWLip, tw, th);
                        ttMain.Show(tipLip, g_frmAppBar.frmWLip, tw, th);
                    }
                }
                // Restores the tab whenever it is hidden or not topmost, or on the first tick
                // after the bar was hidden.
                if (!g_frmAppBar.frmWLip.Visible || !g_frmAppBar.frmWLip.TopMost || this.IsAppBarShowingCount > 0)
                {
                    g_frmAppBar.frmWLip.Visible = true;
                    g_frmAppBar.frmWLip.TopMost = true;
                    this.IsAppBarShowingCount = 0;
                }
                if (this.fCount > this.fCountMax)
                {
                    this.fCount = 0;
                    Win32Api.WinAPI.BringWindowToFront(g_frmAppBar.frmWLip.Handle);
                }
            }
        }

        /// <summary>
        /// Completes a Win+Tab or Win+arrow switch: once Win is released (InAppSwitch cleared), it
        /// brings the chosen window to the foreground once.
        /// </summary>
        public void HandleWintabPressed()
        {
            if (WinTabPressed && !InAppSwitch)
            {
                WinTabPressed = false;
                Win32Api.WinAPI.SetForegroundWindow(this.ActiveArrangeablehWnd);
            }
        }

        /// <summary>
        /// While the bar shows and AutoScroll is on (0), a cursor within 5 px of either screen edge
        /// moves all windows by at most AutoScrollStep per fast tick. The move stops at the
        /// desktop's extent on the right and at DesktopLeft 0 on the left.
        /// </summary>
        public void HandleMouseEdgeAutoScroll()
        {
            int shiftDelta = 0;
            int delta = this.AppSettings.AutoScrollStep;
            if (g_frmAppBar.g_aBar.BarShowing && this.AppSettings.AutoScroll == 0)
            {
                int ScreenRight;
                // The right edge scrolls only while the cursor is also vertically inside the bar;
                // the left edge needs no vertical check.
                if (Cursor.Position.X >= g_ScreenWidth - 5 &&
                   Cursor.Position.X <= g_ScreenWidth &&
                   Cursor.Position.Y > g_frmAppBar.Top &&
                   Cursor.Position.Y < g_frmAppBar.Bottom)
                {
                    // scroll right
                    ScreenRight = g_frmAppBar.VDeskToScreen(g_ScreenWidth) - g_wm.DesktopLeft;
                    if (this.g_VDeskRight > ScreenRight)
                    {
                        ScreenRight = this.g_VDeskRight;
                    }
                    // Example: screen 1920, furthest right 2300, step 40: shiftDelta 380, so the
                    // windows move -40; with 25 px left they move -25, and at 0 nothing moves.
                    shiftDelta = ScreenRight - g_ScreenWidth;
                    if (shiftDelta >= delta)
                    {
                        g_wm.ShiftWindows(-1 * delta);
                    }
                    else if (shiftDelta > 0)
                    {
                        g_wm.ShiftWindows(-1 * shiftDelta);
                    }
                }
                else if (g_frmAppBar.g_aBar.BarShowing &&
                         Cursor.Position.X <= 5 && 
                         Cursor.Position.X >= 0)
                {
                    // scroll left
                    shiftDelta = g_wm.DesktopLeft;
                    // DesktopLeft is the remaining room to scroll back, e.g. 30 with step 40 moves
                    // +30 and lands at the origin.
                    if (shiftDelta >= delta)
                    {
                        g_wm.ShiftWindows(delta);
                    }
                    else if (shiftDelta > 0)
                    {
                        g_wm.ShiftWindows(shiftDelta);
                    }
                }
            }
        }

        /// <summary>
        /// Replays a recorded desktop click as two clicks 100 ms apart, but only when the window
        /// under the point has caption "FolderView" and class "SysListView32".
        /// </summary>
        public void HandleDesktopClick()
        {
            if (this.HaveDesktopClick)
            {
                this.HaveDesktopClick = false;
                IntPtr ClickWindow = Win32Api.WinAPI.WindowFromPoint(HaveDesktopClickPoint.X, HaveDesktopClickPoint.Y);
                string caption = Win32Api.WinAPI.GetWindowText(ClickWindow);
                string className = Win32Api.WinAPI.GetClassName(ClickWindow);
                if (caption == "FolderView" && className == "SysListView32")
                {
                    Win32Api.WinAPI.ClickOnScreen(HaveDesktopClickPoint.X, HaveDesktopClickPoint.Y);
                    Win32Api.Sleep.Milliseconds(100);
                    Win32Api.WinAPI.ClickOnScreen(HaveDesktopClickPoint.X, HaveDesktopClickPoint.Y);
                }
            }
        }
        #endregion Pre Tick

        /// <summary>
        /// Restores the window to normal (showCmd 1) and snaps it to the left of the viewport;
        /// failures are ignored.
        /// </summary>
        private void ArrangeWindowMinmize(int index, ref Win32Api.WinAPI.WINDOWPLACEMENT wp)
        {
            try
            {
                wp.showCmd = 1;
                Win32Api.WinAPI.SetWindowPlacement(Arrangeable_Wnds[index].hWnd, ref wp);
                this.WindowToViewportAlignLeft(Arrangeable_Wnds[index].hWnd, true);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Replaces a real maximize with a normal window as wide as the screen and marks it with
        /// state 3, so the next maximize restores it.
        /// </summary>
        private void ArrangeWindowMaximize(int index, ref Win32Api.WinAPI.WINDOWPLACEMENT wp)
        {
            // The normal width is saved only from state 1, so a second widening does not overwrite
            // the saved width with the screen width.
            if (Arrangeable_Wnds[index].WindowState == 1)
            { // normal 
                Arrangeable_Wnds[index].NormalWidth = wp.rcNormalPosition.Width;
            }
            wp.showCmd = 1;
            wp.rcNormalPosition.Width = g_ScreenWidth;
            Win32Api.WinAPI.SetWindowPlacement(Arrangeable_Wnds[index].hWnd, ref wp);
            Arrangeable_Wnds[index].WindowState = 3; // state 3
            this.ArrangeWindows(IntPtr.Zero);
            this.WindowToViewportAlignLeft(Arrangeable_Wnds[index].hWnd, true);
        }

        /// <summary>
        /// Returns the window to the width saved by ArrangeWindowMaximize and to state 1, then
        /// rearranges.
        /// </summary>
        private void ArrangeWindowNormal(int index, ref Win32Api.WinAPI.WINDOWPLACEMENT wp)
        {
            wp.showCmd = 1;
            wp.rcNormalPosition.Width = Arrangeable_Wnds[index].NormalWidth;
            Win32Api.WinAPI.SetWindowPlacement(Arrangeable_Wnds[index].hWnd, ref wp);
            Arrangeable_Wnds[index].WindowState = 1;
            this.ArrangeWindows(IntPtr.Zero);
            this.WindowToViewportAlignLeft(Arrangeable_Wnds[index].hWnd, true);
        }

        /// <summary>
        /// Maps the three WINDOWPLACEMENT show states used here to their names; other values give
        /// an empty string.
        /// </summary>
        private string GetShowCommand(int cmd)
        {
            switch (cmd)
            {
                case 2:
                    return "SW_SHOWMINIMIZED";
                case 3:
                    return "SW_SHOWMAXIMIZED";
                case 1:
                    return "SW_SHOWNORMAL";
                default:
                    return "";
            }
        }

        #region Auto Arrange
        /// <summary>
        /// Compares the current desktop windows with the snapshot. New windows are arranged into
        /// the row, and the first new one is scrolled to and activated. Moved windows are
        /// rearranged, activating whichever is in view. Closed windows close the gap, activating
        /// the previous active one. The snapshot is refreshed afterwards, and the first call only
        /// builds it.
        /// </summary>
        private bool AddNewWindows()
        {
            bool done = false;
            if (this.AppSettings.AutoAlign == 0)
            {
                if (this.Arrangeable_Wnds != null)
                {
                    // The active-window check is blocked for the whole comparison and cleared on
                    // every path out.
                    this.Disable_CheckActiveWindowChanged = true;
                    WindowManager.WndInfo[] Wnd = g_wm.ArrangeGetDesktopWindows();
                    this.Arrangeable_WndsNew = g_wm.ArrangeGetNewOrMovedWindows(ref Wnd, this.Arrangeable_Wnds);
                    if (this.Arrangeable_WndsNew != null)
                    {
                        this.Disable_CheckActiveWindowChanged = true;
                        IntPtr hViewPortWnd = IntPtr.Zero;
                        if (g_wm.HaveNewWindows(this.Arrangeable_WndsNew))
                        {
                            // When the foreground window is the tracked arrangeable one, new
                            // windows are inserted relative to it; otherwise the default position
                            // is used.
                            if (this.ActivehWnd == this.ActiveArrangeablehWnd)
                            {
                                this.ArrangeWindows(this.ActiveArrangeablehWnd);
                            }
                            else
                            {
                                this.ArrangeWindows(IntPtr.Zero);
                            }
                            // Element 0 of the new-or-moved list is the window scrolled into view.
                            hViewPortWnd = this.Arrangeable_WndsNew[0].hWnd;
                            this.WindowToViewportAlignLeft(hViewPortWnd, true);
                        }
                        else
                        {
                            // Only moves, no new windows: the row is realigned and the window now
                            // in the viewport becomes the active one.
                            this.ArrangeWindows(IntPtr.Zero);
                            hViewPortWnd = this.GetWindowInViewPort();
                        }
                        if (hViewPortWnd != IntPtr.Zero)
                        {
                            this.ActivateArrangeableWindow(hViewPortWnd);
                            g_frmAppBar.CacheRefreshThumb(hViewPortWnd, true);
                            g_wm.ArrangeFloatDialogsToTop();
                        }
                        this.UpdateWndInfo();
                        this.Disable_CheckActiveWindowChanged = false;
                    }
                    else if (g_wm.ArrangeHaveClosedWindows(Wnd, this.Arrangeable_Wnds))
                    { // lets rearrange
                        // After a close, focus goes back to the previously active arrangeable
                        // window, or to one in the viewport if none was recorded.
                        this.Disable_CheckActiveWindowChanged = true;
                        this.ArrangeWindows(IntPtr.Zero);
                        IntPtr ActiveWnd = this.ActiveArrangeablehWndPrev;
                        if (ActiveArrangeablehWndPrev == IntPtr.Zero)
                        {
                            ActiveWnd = GetWindowInViewPort();
                        }
                        if (ActiveWnd != IntPtr.Zero)
                        {
                            this.ActivateArrangeableWindow(ActiveWnd);
                            g_frmAppBar.CacheRefreshThumb(ActiveWnd, true);
                            g_wm.ArrangeFloatDialogsToTop();
                        }
                        this.UpdateWndInfo();
                        this.Disable_CheckActiveWindowChanged = false;
                    }
                    this.Disable_CheckActiveWindowChanged = false;
                }
                else
                {
                    // With no snapshot yet, this pass only builds one; the next main-timer firing
                    // starts comparing.
                    this.UpdateWndInfo();
                }
            }
            return done;
        }

        /// <summary>
        /// The init path lays all windows out from _WindowLeftPosStart and rebuilds the snapshot.
        /// Otherwise it realigns around InserBefore and redraws the thumbnails if the bar is
        /// visible. Both do nothing unless alignment is on.
        /// </summary>
        private void ArrangeWindows(IntPtr InserBefore, bool init = false)
        {
            if (this.AppSettings.AutoAlign == 0)
            {
                if (init)
                {
                    g_wm.ArrangeWindows(WindowManager.ArrangeMode.init, InserBefore, this._WindowLeftPosStart);
                    this.UpdateWndInfo();
                }
                else
                {
                    this.g_wm.ArrangeAlignAndDisplayWindows(InserBefore, this._WindowLeftPosStart, false);
                    if (this.g_frmAppBar.Visible)
                    {
                        this.g_frmAppBar.DrawThumbs(false);
                    }
                }
            }
        }

        /// <summary>
        /// Linear search of the snapshot by handle; false when no snapshot exists.
        /// </summary>
        private bool IsArrangeableWindow(IntPtr hWnd)
        {
            bool InArray = false;
            if (this.Arrangeable_Wnds != null)
            {
                foreach (WindowManager.WndInfo w in this.Arrangeable_Wnds)
                {
                    if (hWnd == w.hWnd)
                    {
                        InArray = true;
                        break;
                    }
                }
            }
            return InArray;
        }

        /// <summary>
        /// True only when the caption equals one of the two debugger names held by g_wm, so those
        /// windows are never resized here.
        /// </summary>
        private bool isDevelopemntEnv(IntPtr hWnd)
        {
            bool DebuggerResult = false;
            string Caption = Win32Api.WinAPI.GetWindowText(hWnd);
            if (Caption == this.g_wm.vProgDebuggerNameR || Caption == this.g_wm.vProgDebuggerNameD) 
            {
                DebuggerResult = true;
            }
            return DebuggerResult;
        }

        /// <summary>
        /// Position of hWnd in the sorted snapshot, or -1 when it is absent or there is no
        /// snapshot; tab navigation works from this index.
        /// </summary>
        private int GetTabWindowIndex(IntPtr hWnd)
        {
            int wIndex = -1;
            if (this.Arrangeable_Wnds != null)
            {
                int cntWnds = this.Arrangeable_Wnds.GetLength(0);
                for (int i = 0; i < cntWnds; i++)
                {
                    if (hWnd == this.Arrangeable_Wnds[i].hWnd)
                    {
                        wIndex = i;
                        break;
                    }
                }
            }
            return wIndex;
        }

        /// <summary>
        /// Returns the first window in snapshot order with its left or right edge strictly inside
        /// the screen. A window whose edges are both outside, even one covering the whole screen,
        /// does not count. Returns IntPtr.Zero when none match.
        /// </summary>
        private IntPtr GetWindowInViewPort()
        {
            IntPtr hWnd = IntPtr.Zero;
            int ScreenWidth = this.g_ScreenWidth;
            if (this.Arrangeable_Wnds != null)
            {
                foreach (WindowManager.WndInfo w in this.Arrangeable_Wnds)
                {
                    if ((w.left > 0 && w.left < ScreenWidth) ||
                       (w.right > 0 && w.right < ScreenWidth))
                    {
                        hWnd = w.hWnd;
                        break;
                    }
                }
            }
            return hWnd;
        }
        
        /// <summary>
        /// The same visibility test as GetWindowInViewPort, but it returns the index of the visible
        /// window with the smallest left edge, or -1.
        /// </summary>
        private int GetLeftWindowInViewPort()
        {
            int nCnt = 0;
            int x = 0;
            bool firstOne = true;
            int wIndex = -1;
            int ScreenWidth = this.g_ScreenWidth;
            if (this.Arrangeable_Wnds != null)
            {
                nCnt = Arrangeable_Wnds.GetLength(0);
                for (int i = 0; i < nCnt; i++)
                {
                    if (((Arrangeable_Wnds[i].left > 0) && (Arrangeable_Wnds[i].left < ScreenWidth)) ||
                        ((Arrangeable_Wnds[i].right > 0) && (Arrangeable_Wnds[i].right < ScreenWidth)))
                    {
                        if ((firstOne == true) || (Arrangeable_Wnds[i].left < x))
                        {
                            firstOne = false;
                            x = Arrangeable_Wnds[i].left;
                            wIndex = i;
                        }
                    }
                }
            }
            return wIndex;
        }

        /// <summary>
        /// Index of the visible window with the largest right edge, or -1.
        /// </summary>
        private int GetRightWindowInViewPort()
        {
            int nCnt = 0;
            int x = 0;
            bool firstOne = true;
            int wIndex = -1;
            int ScreenWidth = this.g_ScreenWidth;
            if (this.Arrangeable_Wnds != null)
            {
                nCnt = Arrangeable_Wnds.GetLength(0);
                for (int i = 0; i < nCnt; i++)
                {
                    if (((Arrangeable_Wnds[i].left > 0) && (Arrangeable_Wnds[i].left < ScreenWidth)) ||
                        ((Arrangeable_Wnds[i].right > 0) && (Arrangeable_Wnds[i].right < ScreenWidth)))
                    {
                        if ((firstOne == true) || (Arrangeable_Wnds[i].right > x))
                        {
                            firstOne = false;
                            x = Arrangeable_Wnds[i].right;
                            wIndex = i;
                        }
                    }
                }
            }
            return wIndex;
        }

        /// <summary>
        /// Scrolls all windows so hWnd's left edge lands on 0, but only if the window is wholly off
        /// one side or SnapLeft is set. The shift is limited so the desktop does not scroll past
        /// its right extent. Returns whether a shift was made.
        /// </summary>
        public bool WindowToViewportAlignLeft(IntPtr hWnd, bool SnapLeft, bool Activate = true)
        {
            bool bMoved = false;
            Rectangle rectAccum = Win32Api.WinAPI.GetWindowRect(hWnd);
            int ScreenWidth = this.g_ScreenWidth;
            if ((rectAccum.Left < 0 && rectAccum.Right < 0) || (rectAccum.Left > ScreenWidth && rectAccum.Right > ScreenWidth) || SnapLeft)
            {
                int dx = rectAccum.Left;
                int dxLimit = 0;
                // When the rightmost window edge lies beyond the converted screen width, the limit
                // leaves that edge at the screen's right side.
                int DVirtualRight = this.g_frmAppBar.VDeskToScreen(ScreenWidth);
                if (this.g_VDeskRight > DVirtualRight)
                {
                    dxLimit = this.g_VDeskRight - ScreenWidth;
                }
                else
                {
                    dxLimit = DVirtualRight;
                }
                // Example: screen 1920, rightmost edge 3000 (beyond the converted width), window
                // left 2500: the limit is 1080, so the windows move -1080, not -2500. Negative dx
                // values are never limited.
                if (dx > dxLimit)
                {
                    dx = dxLimit;
                }
                g_wm.ShiftWindows(-1 * dx);
                if (Activate)
                {
                    this.ActivateArrangeableWindow(hWnd);
                }
                bMoved = true;
            }
            return bMoved;
        }

        /// <summary>
        /// The mirror of WindowToViewportAlignLeft: the target is xPos = ScreenWidth - width, so
        /// the window's right edge meets the screen's right edge. Example: width 800 at left 3000
        /// on a 1920 screen gives xPos 1120 and dx 1880, before the same limit applies.
        /// </summary>
        public bool WindowToViewportAlignRight(IntPtr hWnd, bool SnapRight, bool Activate = true)
        {
            bool bMoved = false;
            Rectangle rectAccum = Win32Api.WinAPI.GetWindowRect(hWnd);
            int ScreenWidth = this.g_ScreenWidth;
            int xPos = ScreenWidth - rectAccum.Width;
            if ((rectAccum.Left < 0 && rectAccum.Right < 0) || (rectAccum.Left > ScreenWidth && rectAccum.Right > ScreenWidth) || SnapRight)
            {
                int dx = rectAccum.Left - xPos;
                int dxLimit = 0;
                int DVirtualRight = this.g_frmAppBar.VDeskToScreen(ScreenWidth);
                if (this.g_VDeskRight > DVirtualRight)
                {
                    dxLimit = this.g_VDeskRight - ScreenWidth;
                }
                else
                {
                    dxLimit = DVirtualRight;
                }
                if (dx > dxLimit)
                {
                    dx = dxLimit;
                }
                g_wm.ShiftWindows(-1 * dx);
                if (Activate)
                {
                    this.ActivateArrangeableWindow(hWnd);
                }
                bMoved = true;
            }
            return bMoved;
        }

        /// <summary>
        /// Replaces the snapshot with a fresh, sorted list of desktop windows. For each handle also
        /// in the old snapshot it keeps the saved normal width and min/max state, and stores the
        /// old bounds in oRect. Windows that are new get defaults.
        /// </summary>
        private void UpdateWndInfo()
        {
            WindowManager.WndInfo[] OldWnds = this.Arrangeable_Wnds;
            this.Arrangeable_Wnds = g_wm.ArrangeGetDesktopWindows();
            g_wm.ArrangeSortWindows(ref this.Arrangeable_Wnds, IntPtr.Zero);
            if (OldWnds != null)
            {
                int WndCount = this.Arrangeable_Wnds.GetLength(0);
                int OldWndCount = OldWnds.GetLength(0);
                // Handles are matched pairwise, so the cost grows with old count times new count;
                // the first match wins.
                for (int i = 0; i < WndCount; i++)
                {
                    for (int j = 0; j < OldWndCount; j++)
                    {
                        if (Arrangeable_Wnds[i].hWnd == OldWnds[j].hWnd)
                        {
                            Arrangeable_Wnds[i].NormalWidth = OldWnds[j].NormalWidth;
                            Arrangeable_Wnds[i].WindowState = OldWnds[j].WindowState;
                            Arrangeable_Wnds[i].oRect = new Rectangle(OldWnds[j].left, OldWnds[j].top, OldWnds[j].width, OldWnds[j].height);
                            break;
                        }
                    }
                }
            }
        }

        #endregion Auto Arrange

        /// <summary>
        /// Inclusive bounds test against the app bar form; the non-short-circuit &amp; still gives
        /// the same result.
        /// </summary>
        private bool MouseInAppBarWindow(int X, int Y)
        {
            bool InTheWindow = false;
            if (X >= g_frmAppBar.Left & X <= g_frmAppBar.Right & Y >= g_frmAppBar.Top & Y <= g_frmAppBar.Bottom)
            {
                InTheWindow = true;
            }
            return InTheWindow;
        }

        /// <summary>
        /// Slide mode counts as "mouse over" while the cursor is inside the bar or its scroll bar's
        /// left button is held, and as "mouse left" otherwise.
        /// </summary>
        private void MouseSetSlideMode(int X, int Y)
        {
            if (g_frmAppBar.g_aBar != null)
            {
                bool InFrame = this.MouseInAppBarWindow(X, Y);
                if (InFrame == true)
                {
                    g_frmAppBar.g_aBar.BarSlideSetMode((int)Messages.WM_MOUSEMOVE);
                }
                else
                {
                    if (g_frmAppBar.ScrollBarMouseBtnLeftPressed)
                    {
                        g_frmAppBar.g_aBar.BarSlideSetMode((int)Messages.WM_MOUSEMOVE);
                    }
                    else
                    {
                        g_frmAppBar.g_aBar.BarSlideSetMode(Appbar.WM_MOUSELEAVE);
                    }
                }
            }
        }

        /// <summary>
        /// Drives dragging of the bar's frame. The cursor is pinned to the drag row, and the first
        /// move records offsets. Later moves place the frame and panel and scroll the desktop in
        /// proportion. InPanelMove keeps the handler from re-entering while it repositions the
        /// cursor.
        /// </summary>
        private void MouseScrollHandle(int MouseX)
        {
            int dx = 0;
            if (this.InPanelDrag == true && this.InPanelMove == false)
            {
                System.Drawing.Point p1 = Cursor.Position;
                // Pinning Y keeps the drag strictly horizontal.
                p1.Y = this.InPanelDragMouseY;
                Cursor.Position = p1;
                this.PanelMouseMoveCount++;
                this.InPanelMove = true;

                // First move of a drag: the panel is centred in the frame, and the grab offset and
                // the furthest frame left are saved. E.g. screen 1920 and frame 400 give
                // FrameMaxLeft 1520.
                if (this.PanelOffset == -1)
                {
                    this.PanelOffset = (g_frmAppBar.frmWFrame.Width - g_frmAppBar.frmWPanel.Width) / 2;
                    this.MouseOffset = MouseX - g_frmAppBar.frmWFrame.Left;
                    this.FrameMaxLeft = g_ScreenWidth - g_frmAppBar.frmWFrame.Width;
                    this.FrameMaxLeftPlusOffset = this.FrameMaxLeft + MouseOffset;
                    this.FrameDragLeftPrev = MouseX;
                }
                else
                {
                    this.FrameDragLeft = MouseX - this.MouseOffset;
                    dx = this.FrameDragLeft - this.FrameDragLeftPrev;
                    if (dx != 0)
                    {
                        // Positions that would take the frame past either end are dropped, and
                        // within range the frame is clamped to 0 or FrameMaxLeft.
                        if (this.FrameDragLeft > -this.MouseOffset && this.FrameDragLeft < this.FrameMaxLeftPlusOffset)
                        {
                            if (MouseX < this.MouseOffset)
                            {
                                this.FrameDragLeft = 0;
                            }
                            else if (MouseX > this.FrameMaxLeftPlusOffset)
                            {
                                this.FrameDragLeft = this.FrameMaxLeft;
                            }
                            if (this.FrameDragLeft != this.FrameDragLeftPrev)
                            {
                                float ScaleFactor = 1;
                                // Scale maps frame travel to desktop travel: a scroll range of
                                // 4560 against FrameMaxLeft 1520 gives 3, so a frame at 100
                                // scrolls windows by -300. With a range no larger than the travel
                                // the scale stays 1.
                                int VirtualRight = g_frmAppBar.hscrollDesktop.Maximum - g_frmAppBar.hscrollDesktop.LargeChange;
                                if (VirtualRight > this.FrameMaxLeft)
                                {
                                    ScaleFactor = (float)VirtualRight / (float)this.FrameMaxLeft;
                                }

                                int ScrollDelta = (int)(this.FrameDragLeft * ScaleFactor);
                                g_frmAppBar.frmWFrame.Left = this.FrameDragLeft;
                                g_frmAppBar.frmWPanel.Left = this.FrameDragLeft + this.PanelOffset;
                                g_frmAppBar.MoveWindowsScroll(-1 * ScrollDelta);
                            }
                        }
                    }
                    // The previous position updates even when nothing moved, so the next dx is
                    // measured from here.
                    this.FrameDragLeftPrev = this.FrameDragLeft;
                }
                this.InPanelMove = false;
            }
        }

        /// <summary>
        /// Any button press hides the bar unless a context menu is open.
        /// </summary>
        private void MouseCheckButtonsDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (!ContextMenuOn)
            {
                g_frmAppBar.g_aBar.HideStick();
            }
        }

        /// <summary>
        /// A release outside the bar while one of its context menus is open closes both menus and
        /// hides the bar; releases inside the bar are ignored.
        /// </summary>
        private void MouseCheckButtonsUp(System.Windows.Forms.MouseEventArgs e)
        {
            if (g_frmAppBar.g_aBar.BarShowing)
            {
                if (Cursor.Position.X >= g_frmAppBar.Left &&
                    Cursor.Position.X <= g_frmAppBar.Right &&
                    Cursor.Position.Y >= g_frmAppBar.Top &&
                    Cursor.Position.Y <= g_frmAppBar.Bottom)
                {
                    // do nothing for now
                }
                else
                {
                    if (g_frmAppBar.frmWFrame.ctMenuStrip.Visible || g_frmAppBar.ctMenuStrip.Visible)
                    {
                        g_frmAppBar.frmWFrame.ctMenuStrip.Hide();
                        g_frmAppBar.ctMenuStrip.Hide();
                        g_frmAppBar.g_aBar.HideStick();
                    }
                }
            }
        }

        /// <summary>
        /// Polls the three mouse buttons to produce down, move and up calls, since the hook only
        /// delivers the wheel. A release is a button held on the last poll and now free; the states
        /// are saved at the end for the next poll.
        /// </summary>
        private void FireMouseEvents()
        {
            KeyStateInfo LMouseInfo = Win32Api.KeyboardInfo.GetKeyState(Keys.LButton);
            bool LButton = LMouseInfo.IsPressed;
            KeyStateInfo MMouseInfo = Win32Api.KeyboardInfo.GetKeyState(Keys.MButton);
            bool MButton = MMouseInfo.IsPressed;
            KeyStateInfo RMouseInfo = Win32Api.KeyboardInfo.GetKeyState(Keys.RButton);
            bool RButton = RMouseInfo.IsPressed;
            bool LButtonUp = lButtonDown && !LButton;
            bool MButtonUp = mButtonDown && !MButton;
            bool RButtonUp = rButtonDown && !RButton;
            MouseEventArgs e = new MouseEventArgs(Control.MouseButtons,
                                    0,
                                    Control.MousePosition.X,
                                    Control.MousePosition.Y, 0);
            // Down fires on every poll while any button is held, not once per press.
            if (LButton || MButton || RButton)
            {
                g_gh_int_MouseDown(this, e);
            }
            // Move fires on every poll, whether or not the mouse moved.
            g_gh_int_MouseMove(this, e);
            if (LButtonUp || MButtonUp || RButtonUp)
            {
                MouseButtons MB = MouseButtons.None;
                if (LButtonUp)
                {
                    MB = MB | MouseButtons.Left;
                }
                if (MButtonUp)
                {
                    MB = MB | MouseButtons.Middle;
                }
                if (RButtonUp)
                {
                    MB = MB | MouseButtons.Right;
                }
                e = new MouseEventArgs(MB,
                                       0,
                                       Control.MousePosition.X,
                                       Control.MousePosition.Y, 0);
                g_gh_int_MouseUp(this, e);
            }
            lButtonDown = LButton;
            mButtonDown = MButton;
            rButtonDown = RButton;
        }

        /// <summary>
        /// Once no Alt or Win key is held, ShowStickCounter counts down each fast tick and hides
        /// the bar at 0. With ShowStickCounterMax 1, that is the first fast tick after all such
        /// keys are released; holding a key reloads it.
        /// </summary>
        private void KeyBoardCheck()
        {
            bool LWin, RWin, Alt;

            KeyStateInfo LWinInfo = Win32Api.KeyboardInfo.GetKeyState(Keys.LWin);
            LWin = LWinInfo.IsPressed;
            KeyStateInfo RWinInfo = Win32Api.KeyboardInfo.GetKeyState(Keys.RWin);
            RWin = RWinInfo.IsPressed;
            KeyStateInfo AltInfo = Win32Api.KeyboardInfo.GetKeyState(Keys.Menu);
            Alt = AltInfo.IsPressed;
            
            if (!Alt && !LWin && !RWin)
            {
                if (ShowStickCounter > 0)
                {
                    ShowStickCounter--;
                    if (ShowStickCounter <= 0)
                    {
                        this.AppBarHide();
                    }
                }
            }
            else
            {
                ShowStickCounter = ShowStickCounterMax;
            }
        }

        /// <summary>
        /// ShowStick records that AppBarShow opened the bar, so AppBarHide closes only a bar it
        /// opened.
        /// </summary>
        bool ShowStick = false;
        int ShowStickCounter = 0;
        int ShowStickCounterMax = 1;

        #region AppBar Procs
        /// <summary>
        /// An auto-hide taskbar is hidden while the bar shows and brought back by AppBarHide.
        /// </summary>
        private void AppBarShow()
        {
            if (Win32Api.TaskBar.IsAutoHide())
            {
                Win32Api.TaskBar.Hide();
            }
            this.ShowStick = true;
            ShowStickCounter = ShowStickCounterMax;
            this.g_frmAppBar.g_aBar.ShowStick();
        }

        private void AppBarHide()
        {
            if (this.ShowStick == true)
            {
                this.g_frmAppBar.g_aBar.HideStick();
            }
            if (Win32Api.TaskBar.IsAutoHide())
            {
                Win32Api.TaskBar.Show();
            }
            ShowStick = false;
            ShowStickCounter = 0;
        }

        /// <summary>
        /// Shows the bar and moves to the next or previous tab window.
        /// </summary>
        private void AppBarHandleTabs(bool GetWindowOnRight, bool Activate)
        {
            this.AppBarShow();
            this.AppBarShowNextTabWindow(GetWindowOnRight, Activate);
        }

        private void AppBarShowNextTabWindow(bool GetWindowOnRight, bool Activate)
        {
            if (this.Arrangeable_Wnds != null)
            {
                int wNext = this.GetNextTabWindow(GetWindowOnRight);
                this.AppBarShowTabWindowAlignLeft(wNext, Activate);
            }
        }

        /// <summary>
        /// Moves one step right or left. If the current window is cut off on that side, it is
        /// revealed fully first; if it is already aligned, the step goes to the next window,
        /// aligned to the side that reveals it. With no current window, the first window or the
        /// origin is used.
        /// </summary>
        private void AppBarShiftTabWindow(bool GetWindowOnRight, bool Activate)
        {
            if (this.Arrangeable_Wnds != null)
            {
                int LeftEdge = 0;
                int RightEdge = g_ScreenWidth;
                int wCurrent = this.GetTabWindowIndex(ActiveArrangeablehWnd);
                int wNext = this.GetNextTabWindow(GetWindowOnRight);
                if (GetWindowOnRight)
                {
                    // A wrap-around past the last window (lower index) stays on the current
                    // window, not jumping back to the start.
                    if (wNext < wCurrent)
                    {
                        wNext = wCurrent;
                    }
                    if (wCurrent == -1)
                    {
                        wCurrent = 0;
                        this.AppBarShowTabWindowAlignRight(wCurrent, Activate);
                    }
                    else if ((wNext > (-1)) && (wCurrent > (-1)))
                    {
                        Rectangle rectCurrent = Win32Api.WinAPI.GetWindowRect(this.Arrangeable_Wnds[wCurrent].hWnd);
                        Rectangle rectNext = Win32Api.WinAPI.GetWindowRect(this.Arrangeable_Wnds[wNext].hWnd);
                        // Order of checks going right: current overflows right, so align it right;
                        // current not at the left edge, so align it left; next overflows right, so
                        // align it right; otherwise align next left.
                        if (rectCurrent.Right > RightEdge)
                        {
                            wNext = wCurrent;
                            this.AppBarShowTabWindowAlignRight(wNext, Activate);
                        }
                        else if (rectCurrent.Left > LeftEdge)
                        {
                            wNext = wCurrent;
                            this.AppBarShowTabWindowAlignLeft(wNext, Activate);
                        }
                        else if (rectNext.Right > RightEdge)
                        {
                            this.AppBarShowTabWindowAlignRight(wNext, Activate);
                        }
                        else
                        {
                            this.AppBarShowTabWindowAlignLeft(wNext, Activate);
                        }
                    }
                }
                else
                {
                    // With no current window, going left starts from index 0 and targets the
                    // origin (-1).
                    if (wCurrent == -1)
                    {
                        wCurrent = 0;
                        wNext = -1;
                    }
                    if ((wNext > -2) && (wCurrent > (-1)))
                    {
                        
                        Rectangle rectCurrent = Win32Api.WinAPI.GetWindowRect(this.Arrangeable_Wnds[wCurrent].hWnd);
                        Rectangle rectNext;
                        if (wNext == -1)
                        {
                            rectNext = Win32Api.WinAPI.GetWindowRect(this.Arrangeable_Wnds[0].hWnd);
                        }
                        else
                        {
                            rectNext = Win32Api.WinAPI.GetWindowRect(this.Arrangeable_Wnds[wNext].hWnd);
                        }
                        // Mirror order going left: current overflows left, so align it left;
                        // current short of the right edge, so align it right; next overflows left,
                        // so align it left; otherwise align next right.
                        if (rectCurrent.Left < LeftEdge)
                        {
                            wNext = wCurrent;
                            this.AppBarShowTabWindowAlignLeft(wNext, Activate);
                        }
                        else if (rectCurrent.Right < RightEdge)
                        {
                            wNext = wCurrent;
                            this.AppBarShowTabWindowAlignRight(wNext, Activate);
                        }
                        else if (rectNext.Left < LeftEdge)
                        {
                            this.AppBarShowTabWindowAlignLeft(wNext, Activate);
                        }
                        else
                        {
                            this.AppBarShowTabWindowAlignRight(wNext, Activate);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cycles through -1..count-1, where -1 is the desktop origin. The current index becomes
        /// 1-based W (0 when not found), steps by one with wrap, and is shifted back by one. With 3
        /// windows: going right from index 2 gives -1, from not found gives 0; going left from
        /// index 0 gives -1 and from not found gives 2.
        /// </summary>
        private int GetNextTabWindow(bool GetWindowOnRight)
        {
            int hIndex = 0;
            int cntWInfo = this.Arrangeable_Wnds.GetLength(0);
            int Lim = cntWInfo;
            if (cntWInfo > 0)
            {
                int W = this.GetTabWindowIndex(ActiveArrangeablehWnd);
                // After this increment W is at least 0.
                W++;
                if (cntWInfo > 0)
                {
                    if (W == -1)
                    {
                        if (GetWindowOnRight)
                        {
                            hIndex = 0;
                        }
                        else
                        {
                            hIndex = cntWInfo;
                        }
                    }
                    else if (GetWindowOnRight)
                    {
                        // W + 1 past count wraps to 0, which the final -1 turns into the origin
                        // slot.
                        hIndex = W + 1;
                        if (hIndex > Lim)
                        {
                            hIndex = 0;
                        }
                    }
                    else
                    {
                        // Below 0 wraps to count, i.e. the last window after the final -1.
                        hIndex = W - 1;
                        if (hIndex < 0)
                        {
                            hIndex = Lim;
                        }
                    }
                }
            }
            return hIndex - 1;
        }

        /// <summary>
        /// Accepts -1..count-1: -1 scrolls all windows back to offset 0 and clears the active
        /// window; a valid index snaps that window to the left. Returns false for anything else,
        /// such as an index from a digit key beyond the window count.
        /// </summary>
        private bool AppBarShowTabWindowAlignLeft(int wNext, bool Activate = true)
        {
            bool done = false;
            int cntWInfo = this.Arrangeable_Wnds.GetLength(0);
            this.g_frmAppBar.HideToolTips();
            if (wNext > -2 && wNext < cntWInfo)
            {
                if (wNext == -1)
                {
                    this.g_frmAppBar.MoveWindows(0);
                    this.ActiveArrangeablehWnd = IntPtr.Zero;
                }
                else
                {
                    this.WindowToViewportAlignLeft(this.Arrangeable_Wnds[wNext].hWnd, true, Activate);
                    this.ActiveArrangeablehWnd = this.Arrangeable_Wnds[wNext].hWnd;
                }
                done = true;
            }
            return done;
        }

        /// <summary>
        /// The same as AppBarShowTabWindowAlignLeft, but it snaps the window's right edge to the
        /// screen's right edge.
        /// </summary>
        private bool AppBarShowTabWindowAlignRight(int wNext, bool Activate = true)
        {
            bool done = false;
            int cntWInfo = this.Arrangeable_Wnds.GetLength(0);
            this.g_frmAppBar.HideToolTips();
            if (wNext > -2 && wNext < cntWInfo)
            {
                if (wNext == -1)
                {
                    this.g_frmAppBar.MoveWindows(0);
                    this.ActiveArrangeablehWnd = IntPtr.Zero;
                }
                else
                {
                    this.WindowToViewportAlignRight(this.Arrangeable_Wnds[wNext].hWnd, true, Activate);
                    this.ActiveArrangeablehWnd = this.Arrangeable_Wnds[wNext].hWnd;
                }
                done = true;
            }
            return done;
        }
        #endregion AppBar Procs

        /// <summary>
        /// Skipped while a Win-key switch is in progress, so focus moves only after the key is
        /// released. Otherwise it brings hWnd to the foreground and focuses it, unless it is
        /// already in front.
        /// </summary>
        private void ActivateArrangeableWindow(IntPtr hWnd)
        {
            if (InAppSwitch == false)
            {
                IntPtr FgWnd = Win32Api.WinAPI.GetForegroundWindow();
                if (FgWnd != hWnd)
                {
                    Win32Api.WinAPI.SetForegroundWindow(hWnd);
                    Win32Api.WinAPI.SetActiveWindow(hWnd);
                    Win32Api.WinAPI.SetFocus(hWnd);
                }
            }
        }

        /// <summary>
        /// Records the form's top for the tray form, unless the form sits at the tray's hide
        /// position.
        /// </summary>
        private void SaveTop()
        {
            if (fTray != null)
            {
                if (this.Top != fTray.fTopHide)
                {
                    fTray._frmMainTop = this.Top;
                }
            }
        }

    }
}
