/*
 * Lays out visible top-level windows side by side at full working-area height on a horizontal
 * strip that is scrolled by moving every window at once. GetDesktopWindows and isValidWindow drop
 * tiny windows, windows on a built-in caption/class list and ExcludeWnds matches.
 * ArrangeGetDesktopWindows also drops windows excluded from arranging. g_desktopLeft holds the
 * strip's scroll offset, and g_ArrangeWnds holds the snapshot retaken after each arrangement or
 * shift, against which new, moved and closed windows are found. The arrangement and shift batches
 * report to a native library through SetWndInfo and SetWndLock, and the class also keeps a desktop
 * background capture and a per-handle thumbnail cache.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using CALRODOR;
using Win32Api;
using System.Runtime.InteropServices;

namespace CALRODORManagerLib
{
    /// <summary>
    /// All layout state lives in instance fields. The in* flags are plain booleans set and cleared
    /// on the calling thread. They stop nested calls on one instance, such as calls dispatched by
    /// Application.DoEvents during a shift, but they do not stop concurrent calls.
    /// </summary>
    internal class WindowManager
    {
        #region class vars
        public const string ProgManName = "Program Manager";
        public const string ProgManClass = "Progman";
        public const string WorkerWClass = "WorkerW";
        /// <summary>
        /// Windows whose caption equals either of these strings are treated by
        /// isProgManWindowMember as members of the excluded set, so they are never listed, arranged
        /// or shifted.
        /// </summary>
        public const string cProgDebuggerNameR = "CALRODORDesktop (Running) - Microsoft Visual Studio";
        public const string cProgDebuggerNameD = "CALRODORDesktop (Debugging) - Microsoft Visual Studio";

        /// <summary>
        /// Standard Win32 SetWindowPos flags, OR-ed together below. NOZORDER keeps the stacking
        /// order and NOACTIVATE leaves focus alone. NOSENDCHANGING skips WM_WINDOWPOSCHANGING, so a
        /// window gets no chance to adjust the requested rectangle before it is applied.
        /// </summary>
        private const uint SWP_NOZORDER = 0x0004;
        private const uint SWP_NOREDRAW = 0x0008;
        private const uint SWP_NOACTIVATE = 0x0010;
        private const uint SWP_SHOWWINDOW = 0x0040;
        private const uint SWP_NOOWNERZORDER = 0x0200;
        private const uint SWP_NOSENDCHANGING = 0x0400;
        /// <summary>
        /// GetAncestor flag used by IsAltTabWindow to climb to the top of a window's owner chain.
        /// </summary>
        private const uint GA_ROOTOWNER = 3;
        /// <summary>
        /// showCmd values for WINDOWPLACEMENT. 1 restores to normal, 2 is what ForceWindowsToShow
        /// compares against to find minimized windows, and 4 shows a window in its most recent size
        /// and position without activating it.
        /// </summary>
        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;
        private const int SW_SHOWNOACTIVATE = 4;

        /// <summary>
        /// Thumbnail cache keyed by window handle. It only grows, one slot per append. A slot is
        /// released by setting its hWnd to IntPtr.Zero and is later reused by CacheGetThumbBmp.
        /// </summary>
        private BmpInfo[] CacheBmpList = new BmpInfo[0];


        public string vProgDebuggerNameR = cProgDebuggerNameR;
        public string vProgDebuggerNameD = cProgDebuggerNameD;

        /// <summary>
        /// Sentinel meaning no mouse X has been recorded yet; it lies far outside any screen
        /// coordinate. While g_px holds it, the first mouse move only records its X and shifts
        /// nothing.
        /// </summary>
        private const int c_pxNoValue = -1111111;
        private int g_px = c_pxNoValue;
        /// <summary>
        /// Horizontal distance between the last two mouse moves, which is the amount one shift step
        /// moves every window.
        /// </summary>
        private int g_dx = c_pxNoValue;
        /// <summary>
        /// Compared with KeyEventArgs.KeyData.ToString(), so the match is on the enum's text form,
        /// and a KeyData that carries modifier bits does not match.
        /// </summary>
        private const string c_moveKey01 = "LControlKey";
        private const string c_moveKey02 = "LShiftKey";
        /// <summary>
        /// A shift step needs both move-key flags set, no other key flagged and no mouse button
        /// flagged.
        /// </summary>
        private bool g_moveKey01 = false;
        private bool g_moveKey02 = false;
        private bool g_otherKey = false;
        private bool g_mouseKey = false;
        /// <summary>
        /// Scroll offset of the strip, lowered by every shift's dx. Arrangement places the strip
        /// origin at screen x = LeftStartPosition - g_desktopLeft. Example: after one shift of -300
        /// the offset is 300, so a fresh arrangement with LeftStartPosition 0 starts at x = -300
        /// and lines up with the windows already shifted.
        /// </summary>
        private int g_desktopLeft = 0;
        /// <summary>
        /// Pixel gap left between one arranged window's right edge and the next window's left edge.
        /// </summary>
        private int g_verticalWindowSpacing = 5;
        /// <summary>
        /// Minimum size for isValidWindow. Shown windows need a width and a height of at least 50.
        /// Minimized ones need their restored width or height to reach it.
        /// </summary>
        private int g_minWindowSize = 50;
        /// <summary>
        /// Last full result of GetDesktopWindows, overwritten on every enumeration.
        /// </summary>
        public WindowManager.WndInfo[] g_RawWnds;
        /// <summary>
        /// Snapshot taken after each arrangement and each shift, and null until the first one. It
        /// is the baseline for detecting new, moved and closed windows, and it is the list
        /// BringWindowIntoFrame searches.
        /// </summary>
        public WindowManager.WndInfo[] g_ArrangeWnds;
        /// <summary>
        /// Windows found new or moved by the latest ArrangeGetNewOrMovedWindows comparison, or null
        /// when there were none. It is sent out with ArrangeAlignAndDisplayWindows_HaveNewWindows.
        /// </summary>
        public WindowManager.WndInfo[] g_ArrangeNewWnds;
        /// <summary>
        /// Windows matching these entries are dropped by isValidWindow, so they disappear from
        /// every enumeration, shifts included.
        /// </summary>
        public List<WndExcludeInfo> ExcludeWnds = new List<WndExcludeInfo>();
        /// <summary>
        /// Windows matching these entries are still enumerated and shifted but are left out of
        /// arrangement.
        /// </summary>
        public List<WndExcludeInfo> ExcludeFromArrangeWnds = new List<WndExcludeInfo>();
        /// <summary>
        /// Master switch for arranging. When false, ArrangeAlignAndDisplayWindows and
        /// ForceWindowsToShow do nothing.
        /// </summary>
        public bool ArrangeAlignAndDisplay = true;

        /// <summary>
        /// WindowsCompressed fires after CompressWindows has positioned at least one window.
        /// WindowsShifted fires after each shift with its dx. WindowExcluded fires when the user
        /// agrees to exclude a window that would not take its position.
        /// </summary>
        public event WindowsCompressedHandler WindowsCompressed;
        public delegate void WindowsCompressedHandler(object sender);
        /// <summary>
        /// Raised at the end of an arrangement that moved a new window forward and was allowed to
        /// shift, with g_ArrangeNewWnds as its argument.
        /// </summary>
        public event ArrangeAlignAndDisplayWindows_HaveNewWindowsHandler ArrangeAlignAndDisplayWindows_HaveNewWindows;
        public delegate void ArrangeAlignAndDisplayWindows_HaveNewWindowsHandler(object sender, WndInfo[] Wnds);
        public event NewWindowShiftedHandler WindowsShifted;
        public delegate void NewWindowShiftedHandler(object sender, int dx);
        public event WindowExcludedHandler WindowExcluded;
        public delegate void WindowExcludedHandler(object sender, string wCaption, string wClass);


        /// <summary>
        /// Null when the parameterless constructor is used; LogWrite then writes nothing.
        /// </summary>
        private CALRODOR.frmMain _frmMain = null;
        /// <summary>
        /// Counts consecutive shift steps. Every mouse button, wheel and key-press event, and every
        /// key event except a KeyDown of a move key, resets it to 0.
        /// </summary>
        private int numticks = 0;
        /// <summary>
        /// Set while BringWindowIntoFrame runs, so a nested call returns false at once.
        /// </summary>
        private bool inBwif = false;
        /// <summary>
        /// When set, the next BringWindowIntoFrame call does nothing. Every call clears it, so it
        /// blocks exactly one call.
        /// </summary>
        public bool bwifBlockNext = false;

        /// <summary>
        /// True only for the duration of an ArrangeMode.init request. It makes
        /// ArrangeAlignAndDisplayWindows reset each window's placement before positioning it.
        /// </summary>
        private bool g_doInit = false;

        /// <summary>
        /// Re-entry guards for ArrangeWindows and ArrangeAlignAndDisplayWindows; a nested call
        /// skips its work.
        /// </summary>
        private bool inArrange = false;
        private bool inArrangeAlignAndDisplay = false;

        /// <summary>
        /// L holds the full combined desktop capture, and T holds the copy scaled to dcRect that
        /// GetProgmanDesktopImage returns. The two rects are kept so that
        /// GetProgmanDesktopImageRefresh can repeat the last capture.
        /// </summary>
        public System.Drawing.Image ProgmanDesktopImageL = null;
        public System.Drawing.Image ProgmanDesktopImageT = null;
        public RECT ProgmanDesktopImage_dcRect = default(RECT);
        public RECT ProgmanDesktopImage_scRect = default(RECT);

        public void LogWrite(string txt)
        {
            if (_frmMain != null)
            {
                _frmMain.LogWrite(txt);
            }
        }
        #endregion

        public WindowManager()
        {
        }
        public WindowManager(CALRODOR.frmMain fMain)
        {
            _frmMain = fMain;
            // An AutoAlign value of 0 turns arranging on; any other value turns it off.
            ArrangeAlignAndDisplay = (fMain.AppSettings.AutoAlign == 0);
        }

        #region WINDOW STRUCT, ENUM, CLASSES

        /// <summary>
        /// Native calls into CALRODORLib32.dll. In ArrangeAlignAndDisplayWindows and
        /// ShiftWindowsLeftRight, SetWndInfo receives the target layout before any window moves.
        /// The SetWindowPos loop that follows sits between SetWndLock(true) and SetWndLock(false).
        /// </summary>
        [DllImport("CALRODORLib32.dll", EntryPoint = "SetWndLock")]
        static extern private void SetWndLock(bool f_WndLock);
        [DllImport("CALRODORLib32.dll", EntryPoint = "SetWndInfo")]
        static extern private void SetWndInfo(WindowManager.WndInfo[] f_WndInfo, int f_WndInfoCount);

        /// <summary>
        /// How ArrangeWindows calls ArrangeAlignAndDisplayWindows. init also resets window
        /// placements and may shift, force arranges and may shift, and noshift arranges without the
        /// final shift. normal, like any other value, arranges only when ArrangeWindowsChanged
        /// reports a difference.
        /// </summary>
        public enum ArrangeMode : int
        {
            init = 0,
            force = 1,
            normal = 2,
            noshift = 3
        }
        /// <summary>
        /// Selects which WndExcludeInfo fields an exclusion check compares: the handle, the
        /// caption, the class name, or caption and class together.
        /// </summary>
        public enum ExcludeMode : int
        {
            mHandle = 0,
            mCaption = 1,
            mClass = 2,
            mCaptionClass = 3,
        }
        /// <summary>
        /// Snapshot of one top-level window. left, top, right and bottom are screen coordinates,
        /// which arrangement code overwrites with target positions before applying them. isNew is
        /// set only by ArrangeGetNewOrMovedWindows and stays false otherwise.
        /// </summary>
        public struct WndInfo
        {
            public IntPtr hWnd;
            public int left;
            public int top;
            public int right;
            public int bottom;
            public int width;
            public int height;
            public string caption;
            public string className;
            public Win32Api.WinAPI.WINDOWPLACEMENT wp;
            public bool isNew;
            /// <summary>
            /// Rectangle read by GetDesktopWindows at enumeration time; target positions written
            /// later never overwrite it.
            /// </summary>
            public Rectangle oRect;
            /// <summary>
            /// GetDesktopWindows sets WindowState to 1 and NormalWidth to the current width; no
            /// other code in this class writes them.
            /// </summary>
            public int WindowState;
            public int NormalWidth;
        }
        public struct WndExcludeInfo
        {
            public ExcludeMode exMode;
            public IntPtr hWnd;
            public string caption;
            public string className;
            public bool topMost;
            /// <summary>
            /// Handle-based entry; caption and class stay empty.
            /// </summary>
            public WndExcludeInfo(IntPtr phWnd)
            {
                topMost = false;
                exMode = ExcludeMode.mHandle;
                hWnd = phWnd;
                caption = "";
                className = "";
            }

            /// <summary>
            /// The string goes into caption for mCaption or into className for mClass; for any
            /// other mode both fields stay empty.
            /// </summary>
            public WndExcludeInfo(string pStr, ExcludeMode pexMode)
            {
                topMost = false;
                exMode = pexMode;
                hWnd = IntPtr.Zero;
                caption = (exMode == ExcludeMode.mCaption ? pStr : "");
                className = (exMode == ExcludeMode.mClass ? pStr : "");
            }

            /// <summary>
            /// Caption-plus-class entry. topMost makes isExcludeWindow raise matching windows to
            /// the front and pin them topmost each time it checks them.
            /// </summary>
            public WndExcludeInfo(string pcaption, string pclass, bool tMost)
            {
                exMode = ExcludeMode.mCaptionClass;
                hWnd = IntPtr.Zero;
                caption = pcaption;
                className = pclass;
                topMost = tMost;
            }
        }

        #endregion

        /// <summary>
        /// Runs on every mouse move, and dx is the change in X since the previous move. Example: a
        /// previous X of 400 and a current X of 430 give dx = 30, so every window moves 30 px right
        /// and g_desktopLeft falls by 30. g_px is updated whether or not a shift happened, so dx
        /// never spans more than one move event.
        /// </summary>
        public void ShiftWindowsMouseMove(MouseEventArgs e)
        {

            if (g_px != c_pxNoValue)
            {
                g_dx = e.X - g_px;
                if (g_moveKey01 && g_moveKey02 && !g_otherKey && !g_mouseKey)
                {
                    // Re-reads the live state of both keys. If either key is up, its flag is
                    // cleared here, and no shifting happens until a new KeyDown sets the flag
                    // again.
                    g_moveKey01 = Win32Api.KeyboardInfo.GetKeyState(Keys.LControlKey).IsPressed;
                    g_moveKey02 = Win32Api.KeyboardInfo.GetKeyState(Keys.LShiftKey).IsPressed;
                    if (g_moveKey01 && g_moveKey02)
                    {
                        numticks += 1;
                        ShiftWindows(g_dx);
                    }
                }
            }
            g_px = e.X;
        }
        /// <summary>
        /// A held mouse button blocks shifting until MouseUp.
        /// </summary>
        public void ShiftWindowsMouseDown(MouseEventArgs e)
        {
            numticks = 0;
            g_mouseKey = true;
        }
        public void ShiftWindowsMouseUp(MouseEventArgs e)
        {
            numticks = 0;
            g_mouseKey = false;
        }
        public void ShiftWindowsMouseWheel(MouseEventArgs e)
        {
            numticks = 0;
        }
        /// <summary>
        /// Left Control and left Shift only set their flags. Any other key counts as a blocking key
        /// until its KeyUp, and it restarts the tick count.
        /// </summary>
        public void ShiftWindowsKeyDown(KeyEventArgs e)
        {
            string k = e.KeyData.ToString();
            if (k == c_moveKey01)
            {
                g_moveKey01 = true;
            }
            else
            {
                if (k == c_moveKey02)
                {
                    g_moveKey02 = true;
                }
                else
                {
                    numticks = 0;
                    g_otherKey = true;
                }
            }
        }
        public void ShiftWindowsKeyPress(KeyPressEventArgs e)
        {
            numticks = 0;
        }
        /// <summary>
        /// A KeyUp of any key other than the two move keys clears g_otherKey, even if another
        /// non-move key is still held down.
        /// </summary>
        public void ShiftWindowsKeyUp(KeyEventArgs e)
        {
            numticks = 0;

            string k = e.KeyData.ToString();
            if (k == c_moveKey01)
            {
                g_moveKey01 = false;
            }
            else
            {
                if (k == c_moveKey02)
                {
                    g_moveKey02 = false;
                }
                else
                {
                    g_otherKey = false;
                }
            }
        }

        /// <summary>
        /// Scrolls the strip so the given window starts at screen x 0. The window is looked up in
        /// the g_ArrangeWnds snapshot and put back at its recorded rectangle, and then all windows
        /// shift by minus its recorded left. Example: a recorded left of 1250 gives
        /// ShiftWindows(-1250), so g_desktopLeft grows by 1250. Returns false when blocked, when no
        /// snapshot exists, or when the handle is not in the snapshot.
        /// </summary>
        public bool BringWindowIntoFrame(IntPtr hWnd)
        {
            bool ret = false;
            // inBwif stops nested calls, which the Application.DoEvents inside ShiftWindows can
            // dispatch; bwifBlockNext skips exactly this one call.
            if ((inBwif == false) && (bwifBlockNext == false))
            {
                inBwif = true;
                if (g_ArrangeWnds != null)
                {
                    int wCount = g_ArrangeWnds.GetLength(0);
                    for (int i = 0; i < wCount; i++)
                    {
                        if (hWnd == g_ArrangeWnds[i].hWnd)
                        {
                            Win32Api.WinAPI.GetWindowRect(hWnd);
                            Win32Api.WinAPI.SetWindowPos(g_ArrangeWnds[i].hWnd, g_ArrangeWnds[i].left, g_ArrangeWnds[i].top,
                                g_ArrangeWnds[i].width, g_ArrangeWnds[i].height,
                                SWP_NOZORDER | SWP_NOACTIVATE | SWP_SHOWWINDOW | SWP_NOOWNERZORDER | SWP_NOSENDCHANGING);
                            //shift windows
                            ShiftWindows(-1 * g_ArrangeWnds[i].left);
                            ret = true;
                            break;
                        }
                    }
                }
                inBwif = false;
            }
            bwifBlockNext = false;
            return ret;
        }

        /// <summary>
        /// Packs the arrangeable windows side by side without the retries, the exclusion prompt or
        /// the snapshot refresh that ArrangeAlignAndDisplayWindows performs, then raises
        /// WindowsCompressed. Example: widths 800 and 600, LeftStartPosition 0 and g_desktopLeft 0
        /// give lefts 0 and 805 and rights 800 and 1405.
        /// </summary>
        public void CompressWindows(int LeftStartPosition)
        {
            IntPtr InsertBefore = IntPtr.Zero;
            WindowManager.WndInfo[] Wnds = ArrangeGetDesktopWindows();
            int WindowsCount = Wnds.GetLength(0);
            if (WindowsCount > 0)
            {
                // Sorting also marks isNew and replaces g_ArrangeNewWnds as a side effect; the
                // returned new-window flag is ignored here.
                ArrangeSortWindows(ref Wnds, InsertBefore);
                // Only the first sorted window's screen is measured, and every window gets that
                // height and a top of 0, even when it sits on another monitor.
                int workingHeight = Screen.FromHandle(Wnds[0].hWnd).WorkingArea.Height;
                //position and display
                int i;
                for (i = 0; i < WindowsCount; i++)
                {
                    Wnds[i].left = 0;
                    Wnds[i].right = Wnds[i].width;
                    Wnds[i].top = 0;
                    Wnds[i].bottom = workingHeight;
                    Wnds[i].height = workingHeight;
                    if (i > 0)
                    {
                        Wnds[i].left = Wnds[i - 1].right + g_verticalWindowSpacing;
                    }
                    else
                    {
                        Wnds[i].left = LeftStartPosition - g_desktopLeft;
                    }
                    Wnds[i].right = Wnds[i].left + Wnds[i].width;
                    //starting point
                    Win32Api.WinAPI.SetWindowPos(Wnds[i].hWnd, Wnds[i].left, Wnds[i].top, Wnds[i].width, Wnds[i].height,
                        SWP_NOZORDER | SWP_NOACTIVATE | SWP_SHOWWINDOW | SWP_NOOWNERZORDER | SWP_NOSENDCHANGING);
                }

                if (WindowsCompressed != null)
                {
                    WindowsCompressed(this);
                }
            }
        }

        /// <summary>
        /// Restores minimized arrangeable windows first, when arranging is on, so they take part in
        /// the move. It then moves every enumerated window, including those excluded from
        /// arranging, and pumps pending messages.
        /// </summary>
        public void ShiftWindows(int f_dx)
        {
            ForceWindowsToShow();

            WindowManager.WndInfo[] Wnds = GetDesktopWindows();
            ShiftWindowsLeftRight(Wnds, f_dx);

            Application.DoEvents();
        }

        /// <summary>
        /// Only left is shifted in the array. SetWindowPos takes left, top, width and height, so
        /// the stale right and bottom values are not used here.
        /// </summary>
        private void ShiftWindowsLeftRight(WindowManager.WndInfo[] Wnds, int dx)
        {
            // The offset moves opposite to the windows: a dx of 30 moves the windows right and
            // lowers g_desktopLeft by 30.
            g_desktopLeft -= (dx);
            int wCount = Wnds.GetLength(0);
            for (int i = 0; i < wCount; i++)
            {
                Wnds[i].left += dx;
            }

            SetWndInfo(Wnds, wCount);
            SetWndLock(true);
            for (int i = 0; i < wCount; i++)
            {
                Win32Api.WinAPI.SetWindowPos(Wnds[i].hWnd, Wnds[i].left, Wnds[i].top,
                    Wnds[i].width, Wnds[i].height,
                    SWP_NOZORDER | SWP_NOACTIVATE | SWP_SHOWWINDOW | SWP_NOOWNERZORDER | SWP_NOSENDCHANGING);
            }
            SetWndLock(false);

            // Retakes the snapshot at the shifted positions. Without this, the next
            // ArrangeMode.normal request would see every window's left as changed and would
            // rearrange.
            g_ArrangeWnds = ArrangeGetDesktopWindows();

            if (WindowsShifted != null)
            {
                WindowsShifted(this, dx);
            }
        }

        /// <summary>
        /// Moves a single window by f_dx from its current rectangle. g_desktopLeft, the snapshot
        /// and the native window info are left untouched.
        /// </summary>
        public void ShiftWindowLeftRight(IntPtr hWnd, int f_dx)
        {
            Rectangle r = Win32Api.WinAPI.GetWindowRect(hWnd);
            Win32Api.WinAPI.SetWindowPos(hWnd, r.Left + f_dx, r.Top, r.Width, r.Height,
                (SWP_NOZORDER | SWP_NOACTIVATE | SWP_SHOWWINDOW | SWP_NOOWNERZORDER | SWP_NOSENDCHANGING));
        }

        /// <summary>
        /// Returns true whenever an arrangement was requested, which for normal means only when
        /// something changed. The result does not show whether ArrangeAlignAndDisplayWindows
        /// actually did anything, since it skips itself when disabled or already running.
        /// </summary>
        public bool ArrangeWindows(ArrangeMode aMode, IntPtr InserBefore, int LeftStartPosition = 0)
        {
            bool ret = false;
            if (inArrange == false)
            {
                inArrange = true;
                switch (aMode)
                {
                    case ArrangeMode.init:
                        {
                            // g_doInit is read inside ArrangeAlignAndDisplayWindows and reset
                            // straight after the call, so only this request resets placements.
                            g_doInit = true;
                            ArrangeAlignAndDisplayWindows(InserBefore, LeftStartPosition, true);
                            g_doInit = false;
                            ret = true;
                            break;
                        }

                    case ArrangeMode.force:
                        {
                            ArrangeAlignAndDisplayWindows(InserBefore, LeftStartPosition);
                            ret = true;
                            break;
                        }

                    case ArrangeMode.noshift:
                        {
                            ArrangeAlignAndDisplayWindows(InserBefore, LeftStartPosition, false);
                            ret = true;
                            break;
                        }

                    default:
                        {
                            if (ArrangeWindowsChanged())
                            {
                                ArrangeAlignAndDisplayWindows(InserBefore, LeftStartPosition, true);
                                ret = true;
                            }
                            break;
                        }
                }
                inArrange = false;
            }
            return ret;
        }

        /// <summary>
        /// Arranges every arrangeable window left to right at full working-area height, in
        /// virtual-desktop coordinates offset by g_desktopLeft. Does nothing when
        /// ArrangeAlignAndDisplay is false or a call is already running. The outer loop runs again
        /// after a window refused its position and the user chose to exclude it, so the next pass
        /// re-enumerates and that window drops out.
        /// </summary>
        public void ArrangeAlignAndDisplayWindows(IntPtr InserBefore, int LeftStartPosition = 0, bool Shift = true)
        {
            if (inArrangeAlignAndDisplay == false)
            {
                inArrangeAlignAndDisplay = true;
                if (ArrangeAlignAndDisplay == true)
                {
                    int i;
                    int loopcount;
                    Rectangle r;
                    bool need2init;
                    bool restartArrange;
                    do
                    {
                        // Per-pass reset. Only the last pass's need2init decides the final shift.
                        restartArrange = false;
                        loopcount = 0;
                        need2init = false;
                        // Un-minimizes arrangeable windows so that the positions set below apply
                        // to visible windows.
                        ForceWindowsToShow();
                        WindowManager.WndInfo[] Wnds = ArrangeGetDesktopWindows();
                        int WindowsCount = Wnds.GetLength(0);
                        if (WindowsCount > 0)
                        {
                            // True when sorting moved at least one newly appeared window forward.
                            // If the InsertBefore handle is present, sorting also moves the first
                            // window next to it.
                            need2init = ArrangeSortWindows(ref Wnds, InserBefore);
                            int workingHeight = Screen.FromHandle(Wnds[0].hWnd).WorkingArea.Height;
                            //position and display
                            for (i = 0; i < WindowsCount; i++)
                            {
                                Wnds[i].left = 0;
                                Wnds[i].right = Wnds[i].width;
                                Wnds[i].top = 0;
                                Wnds[i].bottom = workingHeight;
                                Wnds[i].height = workingHeight;
                                // During init, each window gets a normal placement of (0, 0,
                                // width, workingHeight) with SW_SHOWNORMAL. This un-maximizes it
                                // before the real position is applied.
                                if (g_doInit == true)
                                {
                                    //restore all windows to be arranged
                                    Wnds[i].wp.rcNormalPosition = new Rectangle(Wnds[i].left, Wnds[i].top, Wnds[i].right - Wnds[i].left, workingHeight);
                                    Wnds[i].wp.showCmd = SW_SHOWNORMAL;
                                    Win32Api.WinAPI.SetWindowPlacement(Wnds[i].hWnd, ref Wnds[i].wp);
                                }
                                // Chains the windows left to right. Example: g_desktopLeft 300,
                                // LeftStartPosition 0, widths 800 and 600 and the 5 px gap give
                                // lefts -300 and 505.
                                if (i > 0)
                                {
                                    Wnds[i].left = Wnds[i - 1].right + g_verticalWindowSpacing;
                                }
                                else
                                {
                                    Wnds[i].left = LeftStartPosition - g_desktopLeft;
                                }
                                Wnds[i].right = Wnds[i].left + Wnds[i].width;
                                // This init move and the retry loop below pass only SHOWWINDOW and
                                // NOSENDCHANGING, without the NOZORDER and NOACTIVATE flags that
                                // shifts use.
                                if (g_doInit == true)
                                {
                                    //starting point
                                    Win32Api.WinAPI.SetWindowPos(Wnds[i].hWnd, Wnds[i].left, Wnds[i].top, Wnds[i].width, Wnds[i].height,
                                        SWP_SHOWWINDOW | SWP_NOSENDCHANGING);
                                }
                            }
                            // The native layout is sent once per pass, before any window moves.
                            SetWndInfo(Wnds, WindowsCount);
                            bool restoredToNormal = false;
                            SetWndLock(true);
                            for (i = 0; i < WindowsCount; i++)
                            {
                                loopcount = 0;
                                restoredToNormal = false;
                                // Each window gets up to 300 tries, and its rectangle is read back
                                // after every SetWindowPos. After every 100 tries the thread
                                // sleeps 300 ms, so a window that never matches costs 300 calls
                                // and 900 ms of sleep before the user is asked.
                                for (int attempts = 0; attempts < 300; attempts++)
                                {
                                    loopcount++;
                                    if (loopcount >= 100)
                                    {
                                        loopcount = 0;
                                        System.Threading.Thread.Sleep(300);
                                    }
                                    Win32Api.WinAPI.SetWindowPos(Wnds[i].hWnd, Wnds[i].left, Wnds[i].top, Wnds[i].width, Wnds[i].height,
                                        SWP_SHOWWINDOW | SWP_NOSENDCHANGING);
                                    r = Win32Api.WinAPI.GetWindowRect(Wnds[i].hWnd);
                                    // All four edges must match, so bottom is checked against
                                    // workingHeight because top is 0. On a mismatch,
                                    // ForceWindowToShow restores a minimized or maximized window
                                    // before the next try.
                                    if (Wnds[i].left != r.Left || Wnds[i].right != r.Right || Wnds[i].top != r.Top || Wnds[i].bottom != r.Bottom)
                                    {
                                        ForceWindowToShow(Wnds[i].hWnd);
                                    }
                                    else
                                    {
                                        restoredToNormal = true;
                                        break;
                                    }
                                }
                                // Reached only after all 300 tries failed. The caption and class
                                // read here become an arrange exclusion, chosen by
                                // ExcludeFromArrangeWindowAdd according to which of them is empty.
                                if (!restoredToNormal)
                                {
                                    string cCaption = Win32Api.WinAPI.GetWindowText(Wnds[i].hWnd);
                                    string cClass = Win32Api.WinAPI.GetClassName(Wnds[i].hWnd);
                                    DialogResult wWantToExclude = MessageBox.Show(
                                        "The window [" + cCaption + "] is having problems with the Auto-Align feature. Would you like to exclude it from auto align?",
                                        "CALRODOR Desktop 1.00", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                                    if (wWantToExclude == DialogResult.Yes)
                                    {
                                        ExcludeFromArrangeWindowAdd(cCaption, cClass, false);
                                        if (WindowExcluded != null)
                                            WindowExcluded.Invoke(this, cCaption, cClass);
                                        // Breaking out leaves the later windows unplaced in this
                                        // pass. The lock is still released below, and the do-while
                                        // runs a new pass without the excluded window.
                                        restartArrange = true;
                                        break;
                                    }
                                    // A window the user keeps stays where it is, and the next
                                    // window is positioned.
                                }
                            }
                            SetWndLock(false);
                            // Dialog-like windows are raised only after a pass that was not
                            // restarted.
                            if (!restartArrange)
                            {
                                ArrangeFloatDialogsToTop();
                            }
                        }
                    }
                    while (restartArrange);

                    // New windows were sorted to the strip's start, so the strip is scrolled back
                    // to it. ShiftWindows(g_desktopLeft - LeftStartPosition) with g_desktopLeft
                    // 300 and LeftStartPosition 0 moves everything 300 px right, leaving the first
                    // window at x 0 and g_desktopLeft at 0.
                    if (need2init == true)
                    {
                        if (Shift == true)
                        {
                            this.ShiftWindows(g_desktopLeft - LeftStartPosition);
                            if (ArrangeAlignAndDisplayWindows_HaveNewWindows != null)
                            {
                                ArrangeAlignAndDisplayWindows_HaveNewWindows(this, g_ArrangeNewWnds);
                            }
                        }
                    }

                    // A fresh baseline for the next change check, taken even when nothing was
                    // shifted.
                    g_ArrangeWnds = ArrangeGetDesktopWindows();
                }
                inArrangeAlignAndDisplay = false;
            }
        }

        /// <summary>
        /// Reorders Wnds in place and returns whether any new window was moved forward. The x sort
        /// is an exchange sort on left, so windows with equal lefts keep no guaranteed order.
        /// </summary>
        public bool ArrangeSortWindows(ref WindowManager.WndInfo[] Wnds, IntPtr InsertBefore)
        {
            int i, j;
            WindowManager.WndInfo temp;
            int WindowsCount = Wnds.GetLength(0);
            bool NewWindowExists = false;

            // Sets isNew on each entry by comparing it with g_ArrangeWnds, and stores the
            // new-or-moved list in g_ArrangeNewWnds. With no snapshot yet, no entry is marked new.
            ArrangeHaveMovedOrNewWindows(ref Wnds, g_ArrangeWnds);

            //sort by x position
            for (i = 0; i < WindowsCount; i++)
            {
                for (j = i + 1; j < WindowsCount; j++)
                {
                    if (Wnds[j].left < Wnds[i].left)
                    {
                        temp = Wnds[i];
                        Wnds[i] = Wnds[j];
                        Wnds[j] = temp;
                    }
                }
            }
            //move new windows to the front of the queue
            for (i = 0; i < WindowsCount; i++)
            {
                // Each step rotates the next new window into position i and shifts the rest right
                // by one, keeping their relative order. Example: [A, B*, C, D*] becomes [B*, D*,
                // A, C]. The loop stops at the first position that already holds a new window.
                if (Wnds[i].isNew == true)
                {
                    break;
                }
                for (j = i + 1; j < WindowsCount; j++)
                {
                    if (Wnds[j].isNew == true)
                    {
                        temp = Wnds[j];
                        int k;
                        for (k = j; k > i; k--)
                        {
                            Wnds[k] = Wnds[k - 1];
                        }
                        Wnds[i] = temp;
                        NewWindowExists = true;
                        break;
                    }
                }
            }
            // Moves the current first window to just before the InsertBefore window. Example: [A,
            // B, C, D] with InsertBefore C becomes [B, A, C, D]. A handle at index 0 or 1 leaves
            // the order unchanged, and a handle not in the list is ignored.
            if (InsertBefore != IntPtr.Zero)
            {
                for (i = 0; i < WindowsCount; i++)
                {
                    if (Wnds[i].hWnd == InsertBefore)
                    {
                        int k;
                        temp = Wnds[0];
                        for (k = 1; k < i; k++)
                        {
                            Wnds[k - 1] = Wnds[k];
                        }
                        if (k < WindowsCount)
                        {
                            Wnds[k - 1] = temp;
                        }
                        break;
                    }
                }
            }
            return NewWindowExists;
        }

        /// <summary>
        /// True when any window is new, moved or closed relative to g_ArrangeWnds, and the first
        /// check also replaces g_ArrangeNewWnds. With no snapshot yet, the closed-window check
        /// returns true, so the first normal request always arranges.
        /// </summary>
        public bool ArrangeWindowsChanged()
        {
            bool ret = false;
            WindowManager.WndInfo[] Wnds = ArrangeGetDesktopWindows();
            ret = ArrangeHaveMovedOrNewWindows(ref Wnds, g_ArrangeWnds);
            if (ret == false)
            {
                ret = ArrangeHaveClosedWindows(Wnds, g_ArrangeWnds);
            }
            return ret;
        }

        public bool ArrangeHaveClosedWindows()
        {
            WindowManager.WndInfo[] Wnds = ArrangeGetDesktopWindows();
            return ArrangeHaveClosedWindows(Wnds, g_ArrangeWnds);
        }

        /// <summary>
        /// True when any handle in the previous list is missing from the current one, or when there
        /// is no previous list. New windows alone do not count.
        /// </summary>
        public bool ArrangeHaveClosedWindows(WindowManager.WndInfo[] curr_ArrangeWnds, WindowManager.WndInfo[] prev_ArrangeWnds)
        {
            bool ret = false;
            int curr_WindowsCount = curr_ArrangeWnds.GetLength(0);
            int j;
            if (prev_ArrangeWnds != null)
            {
                int prev_WindowsCount = prev_ArrangeWnds.GetLength(0);
                for (j = 0; j < prev_WindowsCount; j++)
                {
                    bool wndFound = false;
                    for (int i = 0; i < curr_WindowsCount; i++)
                    {
                        if (prev_ArrangeWnds[j].hWnd == curr_ArrangeWnds[i].hWnd)
                        {
                            wndFound = true;
                        }
                    }
                    if (!wndFound)
                    {
                        ret = true;
                        break;
                    }
                }
            }
            else
            {
                ret = true;
            }
            return ret;

        }

        /// <summary>
        /// Compares left, top, width and height for windows present in both lists. Windows that
        /// appeared or closed are ignored, and a null snapshot gives false.
        /// </summary>
        public bool ArrangeHaveMovedWindows()
        {
            bool ret = false;
            int i, j;
            WindowManager.WndInfo[] curr_ArrangeWnds = ArrangeGetDesktopWindows();
            int curr_WindowsCount = curr_ArrangeWnds.GetLength(0);
            if (g_ArrangeWnds != null)
            {
                int prev_WindowsCount = g_ArrangeWnds.GetLength(0);
                for (i = 0; i < curr_WindowsCount; i++)
                {
                    for (j = 0; j < prev_WindowsCount; j++)
                    {
                        if (curr_ArrangeWnds[i].hWnd == g_ArrangeWnds[j].hWnd)
                        {
                            if ((curr_ArrangeWnds[i].left != g_ArrangeWnds[j].left) ||
                                (curr_ArrangeWnds[i].top != g_ArrangeWnds[j].top) ||
                                (curr_ArrangeWnds[i].width != g_ArrangeWnds[j].width) ||
                                (curr_ArrangeWnds[i].height != g_ArrangeWnds[j].height))
                            {
                                ret = true;
                                break;
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// A null array makes the foreach throw, and the empty catch turns that into false.
        /// </summary>
        public bool HaveNewWindows(WindowManager.WndInfo[] Wnds)
        {
            bool ret = false;
            try
            {
                foreach (WindowManager.WndInfo w in Wnds)
                {
                    if (w.isNew)
                    {
                        ret = true;
                    }
                }
            }
            catch
            { }
            return ret;
        }
        /// <summary>
        /// On a new-or-moved list, entries with isNew false are the moved ones, so this reports
        /// whether any window moved. It expects a non-null array.
        /// </summary>
        public bool HaveMovedWindows(WindowManager.WndInfo[] Wnds)
        {
            bool ret = false;
            foreach (WindowManager.WndInfo w in Wnds)
            {
                if (w.isNew == false)
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Replaces g_ArrangeNewWnds on every call. A non-null result always holds at least one
        /// entry, so only null means nothing changed.
        /// </summary>
        public bool ArrangeHaveMovedOrNewWindows(ref WindowManager.WndInfo[] new_ArrangeWnds, WindowManager.WndInfo[] prev_ArrangeWnds)
        {
            g_ArrangeNewWnds = ArrangeGetNewOrMovedWindows(ref new_ArrangeWnds, prev_ArrangeWnds);
            if (g_ArrangeNewWnds != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Writes isNew into curr_ArrangeWnds through the ref array, and leaves isNew untouched
        /// when prev is null. Returns the entries that are new or whose left, top, width or height
        /// differ, or null when nothing differs or there is no previous list. Example: previous [A
        /// at 0, B at 805] and current [A at 0, B at 900, C] give [B (isNew false), C (isNew
        /// true)].
        /// </summary>
        public WindowManager.WndInfo[] ArrangeGetNewOrMovedWindows(ref WindowManager.WndInfo[] curr_ArrangeWnds, WindowManager.WndInfo[] prev_ArrangeWnds)
        {
            int i, j;
            int curr_WindowsCount = curr_ArrangeWnds.GetLength(0);
            int addit = 10;
            int foundit = 0;
            int k = 0;
            WindowManager.WndInfo[] ret = null;
            if (prev_ArrangeWnds != null)
            {
                int prev_WindowsCount = prev_ArrangeWnds.GetLength(0);
                for (i = 0; i < curr_WindowsCount; i++)
                {
                    bool found = false;
                    curr_ArrangeWnds[i].isNew = true;
                    for (j = 0; j < prev_WindowsCount; j++)
                    {
                        if (curr_ArrangeWnds[i].hWnd == prev_ArrangeWnds[j].hWnd)
                        {
                            curr_ArrangeWnds[i].isNew = false;
                            if ((curr_ArrangeWnds[i].left != prev_ArrangeWnds[j].left) ||
                                (curr_ArrangeWnds[i].top != prev_ArrangeWnds[j].top) ||
                                (curr_ArrangeWnds[i].width != prev_ArrangeWnds[j].width) ||
                                (curr_ArrangeWnds[i].height != prev_ArrangeWnds[j].height))
                            {
                                break;
                            }
                            else
                            {
                                found = true;
                                break;
                            }
                        }
                    }
                    if (!found)
                    {
                        // Result storage grows in steps of 10 and is trimmed to the count found at
                        // the end.
                        if (k >= foundit)
                        {
                            if (ret == null)
                            {
                                ret = new WindowManager.WndInfo[1];
                            }
                            foundit += addit;
                            Array.Resize(ref ret, foundit + 1);
                        }
                        ret[k] = curr_ArrangeWnds[i];
                        k += 1;
                    }
                }
            }
            if (ret != null)
            {
                Array.Resize(ref ret, k);
            }
            return ret;
        }

        /// <summary>
        /// Centres each enumerated window whose parent is one of pWnds horizontally over that
        /// parent, keeping the window's own top. Example: a parent at x 100 that is 800 wide and a
        /// child 400 wide give left = 100 + (800 - 400) / 2 = 300. Returns true if any window
        /// moved; null or empty input returns false.
        /// </summary>
        public bool ArrangeCheckForOrphans(WindowManager.WndInfo[] pWnds)
        {
            bool ret = false;
            if ((pWnds != null) && (pWnds.GetLength(0) > 0))
            {
                WindowManager.WndInfo[] Wnds;

                Wnds = GetDesktopWindows();
                foreach (WindowManager.WndInfo w in Wnds)
                {
                    IntPtr hWndParent = Win32Api.WinAPI.GetParent(w.hWnd);
                    foreach (WindowManager.WndInfo p in pWnds)
                    {
                        if (p.hWnd == hWndParent)
                        {
                            Rectangle wndrc = Win32Api.WinAPI.GetWindowRect(w.hWnd);
                            Rectangle pwndrc = Win32Api.WinAPI.GetWindowRect(p.hWnd);
                            int left = pwndrc.X + ((pwndrc.Width - wndrc.Width) / 2);
                            int top = wndrc.Y;
                            if ((wndrc.X != left) || (wndrc.Y != top))
                            {
                                Win32Api.WinAPI.SetWindowPos(w.hWnd, left, top, wndrc.Width, wndrc.Height, SWP_SHOWWINDOW | SWP_NOSENDCHANGING);
                                ret = true;
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Raises every enumerated window for which HasMaximizeBoxAndThickFrame is false, in
        /// enumeration order.
        /// </summary>
        public void ArrangeFloatDialogsToTop()
        {
            
            WindowManager.WndInfo[] Wnds = ArrangeGetDesktopDialogs();
            int WindowsCount = Wnds.GetLength(0);
            for (int i = 0; i < WindowsCount; i++)
            {
                Win32Api.WinAPI.BringWindowToFront(Wnds[i].hWnd);
            }
        }

        #region window functions

        /// <summary>
        /// Enumerated windows for which HasMaximizeBoxAndThickFrame is true and that are not
        /// excluded from arranging. Always returns an array, which is empty when none qualify, so
        /// callers use GetLength(0) without a null check.
        /// </summary>
        public WindowManager.WndInfo[] ArrangeGetDesktopWindows()
        {
            int addit = 10;
            int foundit = 0;
            int k = 0;
            foundit = 1;
            WindowManager.WndInfo[] ret = new WindowManager.WndInfo[1];
            k = 0;
            WindowManager.WndInfo[] Wnds = GetDesktopWindows();
            int WindowsCount = Wnds.GetLength(0);

            for (int i = 0; i < WindowsCount; i++)
            {
                // Storage grows before the filter test, so it can be larger than needed; the final
                // resize trims it to k.
                if (k >= foundit)
                {
                    foundit += addit;
                    Array.Resize(ref ret, foundit + 1);
                }
                if ((Win32Api.WinAPI.HasMaximizeBoxAndThickFrame(Wnds[i].hWnd)) && (isExcludeFromArrangeWindow(Wnds[i].hWnd) == false))
                {
                    ret[k] = Wnds[i];
                    k += 1;
                }
            }
            Array.Resize(ref ret, k);
            return ret;
        }

        /// <summary>
        /// The complement of the style test in ArrangeGetDesktopWindows; arrange exclusions are not
        /// applied here.
        /// </summary>
        public WindowManager.WndInfo[] ArrangeGetDesktopDialogs()
        {
            int addit = 10;
            int foundit = 0;
            int k = 0;
            foundit = 1;
            WindowManager.WndInfo[] ret = new WindowManager.WndInfo[1];
            k = 0;
            WindowManager.WndInfo[] Wnds = GetDesktopWindows();
            int WindowsCount = Wnds.GetLength(0);

            for (int i = 0; i < WindowsCount; i++)
            {
                if (k >= foundit)
                {
                    foundit += addit;
                    Array.Resize(ref ret, foundit + 1);
                }
                if (!Win32Api.WinAPI.HasMaximizeBoxAndThickFrame(Wnds[i].hWnd))
                {
                    ret[k] = Wnds[i];
                    k += 1;
                }
            }
            Array.Resize(ref ret, k);
            return ret;
        }

        /// <summary>
        /// Enumerates the top-level windows of the current desktop, which is what the null desktop
        /// handle passed to EnumDesktopWindows selects, and keeps those that isValidWindow accepts.
        /// The callback fills the captured Wnds array, growing it in steps of 10, and returns true
        /// to keep enumeration going.
        /// </summary>
        public WindowManager.WndInfo[] GetDesktopWindows()
        {
            int WndsInc = 10;
            int WndsSize = 0;
            int WndsIndex = 0;

            Rectangle r = new Rectangle();
            WndsSize = 1;
            WindowManager.WndInfo[] Wnds = new WindowManager.WndInfo[1];
            WndsIndex = 0;

            Win32Api.WinAPI.EnumDelegate filter = delegate(IntPtr hWnd, int lParam)
            {
                string str = Win32Api.WinAPI.GetWindowText(hWnd);
                string cls = Win32Api.WinAPI.GetClassName(hWnd);

                // isValidWindow calls isExcludeWindow, so any topMost caption-plus-class exclusion
                // is reapplied to its windows on every enumeration.
                if (isValidWindow(hWnd))
                {
                    if (WndsIndex >= WndsSize)
                    {
                        WndsSize += WndsInc;
                        Array.Resize(ref Wnds, WndsSize + 1);
                    }
                    Wnds[WndsIndex].hWnd = hWnd;
                    Wnds[WndsIndex].caption = Win32Api.WinAPI.GetWindowText(hWnd);
                    Wnds[WndsIndex].className = Win32Api.WinAPI.GetClassName(hWnd);
                    r = Win32Api.WinAPI.GetWindowRect(Wnds[WndsIndex].hWnd);
                    Wnds[WndsIndex].oRect = r;
                    Wnds[WndsIndex].left = r.Left;
                    Wnds[WndsIndex].top = r.Top;
                    Wnds[WndsIndex].right = r.Right;
                    Wnds[WndsIndex].bottom = r.Bottom;
                    Wnds[WndsIndex].width = r.Right - r.Left;
                    Wnds[WndsIndex].height = r.Bottom - r.Top;
                    Win32Api.WinAPI.GetWindowPlacement(Wnds[WndsIndex].hWnd, out Wnds[WndsIndex].wp);
                    Wnds[WndsIndex].WindowState = 1;
                    Wnds[WndsIndex].NormalWidth = Wnds[WndsIndex].width;
                    WndsIndex++;
                }

                return true;
            };

            Win32Api.WinAPI.EnumDesktopWindows(IntPtr.Zero, filter, IntPtr.Zero);
            Array.Resize(ref Wnds, WndsIndex);
            // g_RawWnds and the returned value are the same array object, so callers that change
            // entries in place, such as ShiftWindowsLeftRight, also change g_RawWnds.
            g_RawWnds = Wnds;

            return Wnds;
        }

        /// <summary>
        /// The same list as GetDesktopWindows with the Program Manager window appended as the last
        /// entry, so the array is one longer than the enumeration.
        /// </summary>
        public WindowManager.WndInfo[] GetDesktopWindowsWProgMan()
        {
            WindowManager.WndInfo[] Wnds = GetDesktopWindows();
            int WindowsCount = Wnds.GetLength(0);
            WindowManager.WndInfo[] ret = new WindowManager.WndInfo[WindowsCount + 1];
            int count = 0;
            foreach (WindowManager.WndInfo w in Wnds)
            {
                ret[count] = w;
                count++;
            }
            {
                IntPtr hWnd = GetProgmanWindowHandle();
                ret[count].hWnd = hWnd;
                ret[count].caption = Win32Api.WinAPI.GetWindowText(hWnd);
                ret[count].className = Win32Api.WinAPI.GetClassName(hWnd);
                {
                    Rectangle r = Win32Api.WinAPI.GetWindowRect(hWnd);
                    ret[count].left = r.Left;
                    ret[count].top = r.Top;
                    ret[count].right = r.Right;
                    ret[count].bottom = r.Bottom;
                    ret[count].width = r.Right - r.Left;
                    ret[count].height = r.Bottom - r.Top;
                    Win32Api.WinAPI.GetWindowPlacement(ret[count].hWnd, out ret[count].wp);
                }
            }
            return ret;
        }

        /// <summary>
        /// Builds a WndInfo for the window found by the Program Manager caption and class.
        /// </summary>
        public WindowManager.WndInfo GetProgManWindowInfo()
        {
            WindowManager.WndInfo wInfo = new WindowManager.WndInfo();
            IntPtr hWnd = GetProgmanWindowHandle();
            wInfo.hWnd = hWnd;
            wInfo.caption = Win32Api.WinAPI.GetWindowText(hWnd);
            wInfo.className = Win32Api.WinAPI.GetClassName(hWnd);
            Rectangle r = Win32Api.WinAPI.GetWindowRect(hWnd);
            wInfo.left = r.Left;
            wInfo.top = r.Top;
            wInfo.right = r.Right;
            wInfo.bottom = r.Bottom;
            wInfo.width = r.Right - r.Left;
            wInfo.height = r.Bottom - r.Top;
            Win32Api.WinAPI.GetWindowPlacement(wInfo.hWnd, out wInfo.wp);
            return wInfo;
        }

        /// <summary>
        /// Exact caption and class match. Enumeration does not stop on a hit, so the last matching
        /// window wins; returns IntPtr.Zero when none match.
        /// </summary>
        public IntPtr GetWindowHandle(string caption, string classname)
        {
            IntPtr rhWnd = IntPtr.Zero;
            Win32Api.WinAPI.EnumDelegate filter = delegate(IntPtr hWnd, int lParam)
            {
                string str = Win32Api.WinAPI.GetWindowText(hWnd);
                string cls = Win32Api.WinAPI.GetClassName(hWnd);
                if ((str == caption) && (cls == classname))
                {
                    rhWnd = hWnd;
                }
                return true;
            };
            Win32Api.WinAPI.EnumDesktopWindows(IntPtr.Zero, filter, IntPtr.Zero);
            return rhWnd;
        }

        /// <summary>
        /// Matches on class when ByClass is true and on caption otherwise. The last match wins, and
        /// the result is IntPtr.Zero when nothing matches.
        /// </summary>
        public IntPtr GetWindowHandle(string fTxt, bool ByClass = true)
        {
            string Txt = "";
            IntPtr rhWnd = IntPtr.Zero;
            Win32Api.WinAPI.EnumDelegate filter = delegate(IntPtr hWnd, int lParam)
            {
                if (ByClass == true)
                {
                    Txt = Win32Api.WinAPI.GetClassName(hWnd);
                    if (Txt == fTxt)
                    {
                        rhWnd = hWnd;
                    }
                }
                else
                {
                    Txt = Win32Api.WinAPI.GetWindowText(hWnd);
                    if (Txt == fTxt)
                    {
                        rhWnd = hWnd;
                    }
                }
                return true;
            };
            Win32Api.WinAPI.EnumDesktopWindows(IntPtr.Zero, filter, IntPtr.Zero);
            return rhWnd;
        }

        /// <summary>
        /// Collects every match. Each hit resizes the array to WndsSize + 1, so after n ≥ 1 hits it
        /// has n + 1 entries with IntPtr.Zero last; with no hits it is empty.
        /// </summary>
        public IntPtr[] GetWindowHandles(string fTxt, bool ByClass = true)
        {
            string Txt = "";
            int WndsSize = 0;
            IntPtr[] Wnds = new IntPtr[0];
            Win32Api.WinAPI.EnumDelegate filter = delegate(IntPtr hWnd, int lParam)
            {
                if (ByClass == true)
                {
                    Txt = Win32Api.WinAPI.GetClassName(hWnd);
                    if (Txt == fTxt)
                    {
                        WndsSize++;
                        Array.Resize(ref Wnds, WndsSize + 1);
                        Wnds[WndsSize - 1] = hWnd;
                    }
                }
                else
                {
                    Txt = Win32Api.WinAPI.GetWindowText(hWnd);
                    if (Txt == fTxt)
                    {
                        WndsSize++;
                        Array.Resize(ref Wnds, WndsSize + 1);
                        Wnds[WndsSize - 1] = hWnd;
                    }
                }
                return true;
            };
            Win32Api.WinAPI.EnumDesktopWindows(IntPtr.Zero, filter, IntPtr.Zero);
            return Wnds;
        }

        /// <summary>
        /// EnumChildWindows walks all descendants of hWndParent. The last one with the given class
        /// wins, and the result is IntPtr.Zero when none has it.
        /// </summary>
        public IntPtr GetChildWindowHandle(IntPtr hWndParent, string classname)
        {
            IntPtr rhWnd = IntPtr.Zero;
            Win32Api.WinAPI.EnumDelegate filter = delegate(IntPtr hWnd, int lParam)
            {
                string cls = Win32Api.WinAPI.GetClassName(hWnd);
                if (cls == classname)
                {
                    rhWnd = hWnd;
                }
                return true;
            };
            Win32Api.WinAPI.EnumChildWindows(hWndParent, filter, IntPtr.Zero);
            return rhWnd;
        }

        /// <summary>
        /// Enumerated windows that pass IsAltTabWindow. Fields are copied and the placement is
        /// re-read, while isNew, oRect, WindowState and NormalWidth keep their default values.
        /// </summary>
        public WindowManager.WndInfo[] GetTaskListWindows()
        {
            int addit = 10;
            int foundit = 0;
            int k = 0;
            foundit = 1;
            WindowManager.WndInfo[] ret = new WindowManager.WndInfo[1];
            k = 0;
            WindowManager.WndInfo[] Wnds = GetDesktopWindows();
            foreach (WindowManager.WndInfo w in Wnds)
            {
                if ((IsAltTabWindow(w.hWnd)) && (isProgManWindowMember(w.hWnd) == false))
                {
                    if (k >= foundit)
                    {
                        foundit += addit;
                        Array.Resize(ref ret, foundit + 1);
                    }
                    ret[k].hWnd = w.hWnd;
                    ret[k].caption = w.caption;
                    ret[k].className = w.className;
                    ret[k].left = w.left;
                    ret[k].top = w.top;
                    ret[k].right = w.right;
                    ret[k].bottom = w.bottom;
                    ret[k].width = w.width;
                    ret[k].height = w.height;
                    Win32Api.WinAPI.GetWindowPlacement(ret[k].hWnd, out ret[k].wp);
                    k += 1;
                }
            }
            Array.Resize(ref ret, k);
            return ret;
        }

        /// <summary>
        /// One entry per process that has a main window, skipping windows in the excluded set and
        /// ExcludeWnds matches. Unlike GetDesktopWindows, it applies no visibility or size test.
        /// </summary>
        public WindowManager.WndInfo[] GetProcessWindows()
        {
            int addit = 10;
            int foundit = 0;
            int k = 0;
            Rectangle r = new Rectangle();
            Process[] Processes = Process.GetProcesses();

            foundit = 1;
            WindowManager.WndInfo[] ret = new WindowManager.WndInfo[1];
            k = 0;
            foreach (Process p in Processes)
            {
                IntPtr hWnd = p.MainWindowHandle;
                if ((hWnd != IntPtr.Zero) && (isProgManWindowMember(hWnd) == false) && isExcludeWindow(hWnd) == false)
                {
                    if (k >= foundit)
                    {
                        foundit += addit;
                        Array.Resize(ref ret, foundit + 1);
                    }
                    ret[k].hWnd = hWnd;
                    ret[k].caption = Win32Api.WinAPI.GetWindowText(hWnd);
                    ret[k].className = Win32Api.WinAPI.GetClassName(hWnd);
                    r = Win32Api.WinAPI.GetWindowRect(ret[k].hWnd);
                    ret[k].left = r.Left;
                    ret[k].top = r.Top;
                    ret[k].right = r.Right;
                    ret[k].bottom = r.Bottom;
                    ret[k].width = r.Right - r.Left;
                    ret[k].height = r.Bottom - r.Top;
                    Win32Api.WinAPI.GetWindowPlacement(ret[k].hWnd, out ret[k].wp);
                    k += 1;
                }
            }
            Array.Resize(ref ret, k);
            return ret;
        }

        public IntPtr GetProgmanWindowHandle()
        {
            return GetWindowHandle(ProgManName, ProgManClass);
        }

        /// <summary>
        /// Repeats the last capture with its saved rects. It does nothing before the first capture,
        /// while the saved source width is still 0.
        /// </summary>
        public void GetProgmanDesktopImageRefresh()
        {
            if (ProgmanDesktopImage_scRect.width != 0)
                GetProgmanDesktopImage(this.ProgmanDesktopImage_dcRect, this.ProgmanDesktopImage_scRect, true);
        }
        /// <summary>
        /// Returns the cached scaled image unless refresh is set or nothing has been captured yet.
        /// A capture snaps the Program Manager window into wd_Img, overlays the matching WorkerW
        /// snap, and scales the scRect part of the result into a new bitmap of dcRect's size.
        /// Example: a 1920x1080 scRect and a 192x108 dcRect give a one-tenth image.
        /// </summary>
        public Image GetProgmanDesktopImage(Win32Api.RECT dcRect, Win32Api.RECT scRect, bool refresh = false)
        {
            Image pd_Img = null;
            Image wd_Img = null; 
            Image retImg = null;
            Graphics g = null;


            if (refresh || ProgmanDesktopImageT == null)
            {
                ProgmanDesktopImage_dcRect = dcRect;
                ProgmanDesktopImage_scRect = scRect;
                IntPtr pd_Wnd = GetProgmanWindowHandle(); 
                
                wd_Img = Win32Api.DwmApi.WindowSnap(pd_Wnd, scRect, scRect, true);

                IntPtr wd_Wnd = this.GetProgmanWorkerWindowHandle(pd_Wnd);
                // Without a matching WorkerW window, the Program Manager snap is used alone.
                if (wd_Wnd != System.IntPtr.Zero)
                { 
                    pd_Img = Win32Api.DwmApi.WindowSnap(wd_Wnd, scRect, scRect, true);

                    //combine progman and workerW to get correct icons
                    g = Graphics.FromImage(wd_Img);
                    ((Bitmap)pd_Img).MakeTransparent(Color.Black);
                    // Every pure black pixel of the WorkerW snap in pd_Img was made transparent,
                    // so only its other pixels cover the snap in wd_Img.
                    g.DrawImage(pd_Img, new System.Drawing.Point(0, 0));
                    g.Dispose();
                    pd_Img.Dispose();
                }

                // dcRect sets the output size and scRect the source area; DrawImage stretches one
                // onto the other, so differing aspect ratios distort the image.
                retImg = new Bitmap(dcRect.width, dcRect.height);
                g = Graphics.FromImage(retImg);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                Rectangle dest = new Rectangle(0, 0, dcRect.width, dcRect.height);
                Rectangle src = new Rectangle(scRect.left, scRect.top, scRect.width, scRect.height);
                g.DrawImage(wd_Img, dest, src, GraphicsUnit.Pixel);
                g.Dispose();

                // Pending messages are processed before the cached images are replaced, and the
                // previous full capture is disposed first.
                Application.DoEvents();
                if (ProgmanDesktopImageL != null)
                {
                    ProgmanDesktopImageL.Dispose();
                }
                ProgmanDesktopImageL = wd_Img;
                ProgmanDesktopImageT = retImg;
            }
            return ProgmanDesktopImageT;
        }

        /// <summary>
        /// Picks the first parentless WorkerW window whose rectangle equals the Program Manager's
        /// exactly; returns IntPtr.Zero when there is none.
        /// </summary>
        public IntPtr GetProgmanWorkerWindowHandle(IntPtr ProgManWnd)
        {
            IntPtr ret = IntPtr.Zero;
            Rectangle pr = Win32Api.WinAPI.GetWindowRect(ProgManWnd);
            IntPtr[] Wnds = GetWindowHandles(WorkerWClass);
            int WindowsCount = Wnds.GetLength(0);
            for (int i = 0; i < WindowsCount; i++)
            {
                if (Win32Api.WinAPI.GetParent(Wnds[i]) == IntPtr.Zero)
                {
                    Rectangle r = Win32Api.WinAPI.GetWindowRect(Wnds[i]);
                    if ((r.Left == pr.Left) && (r.Top == pr.Top) && (r.Bottom == pr.Bottom) && (r.Right == pr.Right))
                    {
                        ret = Wnds[i];
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Minimized windows are judged by their restored rectangle and are accepted if its width
        /// or height reaches g_minWindowSize. Shown windows need both current dimensions at that
        /// size, and a restored left and top other than -32000. Example: a window restored at 40 by
        /// 300 passes while minimized but fails once shown, because 40 &lt; 50.
        /// </summary>
        private bool isValidWindow(IntPtr hWnd)
        {
            bool ret = false;

            Win32Api.WinAPI.WINDOWPLACEMENT wp = new Win32Api.WinAPI.WINDOWPLACEMENT();
            Win32Api.WinAPI.GetWindowPlacement(hWnd, out wp);
            if (Win32Api.WinAPI.IsIconic(hWnd))
            {
                if (((wp.rcNormalPosition.Width >= g_minWindowSize) || (wp.rcNormalPosition.Height >= g_minWindowSize))
                    && Win32Api.WinAPI.IsWindowVisible(hWnd)
                    && (!isProgManWindowMember(hWnd))
                    && (!isExcludeWindow(hWnd)))
                {
                    ret = true;
                }
            }
            else
            {
                if (Win32Api.WinAPI.IsWindowVisible(hWnd)
                    && (!isProgManWindowMember(hWnd))
                    && (!isExcludeWindow(hWnd))
                    && isMinimumSize(hWnd, g_minWindowSize)
                    && (wp.rcNormalPosition.Left != -32000)
                    && (wp.rcNormalPosition.Top != -32000)
                    )
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// A negative minSize turns the test off; otherwise both width and height must reach it.
        /// </summary>
        private bool isMinimumSize(IntPtr hWnd, int minSize)
        {
            bool ret = true;
            if (minSize > -1)
            {
                Rectangle r = Win32Api.WinAPI.GetWindowRect(hWnd);
                if ((r.Width < minSize) || (r.Height < minSize))
                {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// Climbs from the window's root owner through GetLastActivePopup until it reaches a
        /// visible popup or a window that is its own last popup. Returns true when that walk ends
        /// on hwnd. A window with no owner and no popups passes. An owned dialog whose owner's last
        /// active popup is that dialog stops at the owner and fails.
        /// </summary>
        private bool IsAltTabWindow(IntPtr hwnd)
        {
            IntPtr hwndTry;
            IntPtr hwndWalk = Win32Api.WinAPI.GetAncestor(hwnd, GA_ROOTOWNER);
            while ((hwndTry = Win32Api.WinAPI.GetLastActivePopup(hwndWalk)) != hwndWalk)
            {
                if (Win32Api.WinAPI.IsWindowVisible(hwndTry)) break;
                hwndWalk = hwndTry;
            }
            return (hwndWalk == hwnd);
        }

        /// <summary>
        /// True for windows that are never listed. This covers specific caption-and-class pairs,
        /// the two debugger captions, a list of class names, and any class containing
        /// tooltips_class32. The AfxWnd42u and MS-SDIb cases also require the current rectangle to
        /// sit at -32000, -32000.
        /// </summary>
        private bool isProgManWindowMember(IntPtr hWnd)
        {
            bool prog = false;

            string txt = Win32Api.WinAPI.GetWindowText(hWnd);
            Rectangle r = Win32Api.WinAPI.GetWindowRect(hWnd);
            Win32Api.WinAPI.WINDOWPLACEMENT wp = new Win32Api.WinAPI.WINDOWPLACEMENT();
            Win32Api.WinAPI.GetWindowPlacement(hWnd, out wp);
            // A restored position of -32000, -32000 on its own marks the window as a member,
            // before the caption is looked at.
            if ((wp.rcNormalPosition.Left == -32000) && (wp.rcNormalPosition.Top == -32000))
            {
                prog = true;
            }
            else
            {
                switch (txt)
                {
                    case ProgManName:
                        string cls = Win32Api.WinAPI.GetClassName(hWnd);
                        if (cls == ProgManClass)
                        {
                            prog = true;
                        }
                        break;
                    case "Start":
                        cls = Win32Api.WinAPI.GetClassName(hWnd);
                        if (cls == "Button")
                        {
                            prog = true;
                        }
                        break;
                    case "Start menu":
                        cls = Win32Api.WinAPI.GetClassName(hWnd);
                        if (cls == "DV2ControlHost")
                        {
                            prog = true;
                        }
                        break;
                    case "View Available Networks":
                        cls = Win32Api.WinAPI.GetClassName(hWnd);
                        if (cls == "NativeHWNDHost")
                        {
                            prog = true;
                        }
                        break;
                    case "Drag":
                        cls = Win32Api.WinAPI.GetClassName(hWnd);
                        if (cls == "SysDragImage")
                        {
                            prog = true;
                        }
                        break;
                    case "Resolution Slider Pane":
                        cls = Win32Api.WinAPI.GetClassName(hWnd);
                        if (cls == "ResolutionControlClass")
                        {
                            prog = true;
                        }
                        break;
                    case "View Slider Control":
                        cls = Win32Api.WinAPI.GetClassName(hWnd);
                        if (cls == "ViewControlClass")
                        {
                            prog = true;
                        }
                        break;
                    case "AdminBrowserWindow":
                        cls = Win32Api.WinAPI.GetClassName(hWnd);
                        if ((cls == "AfxWnd42u") && (r.Left == -32000) && (r.Top == -32000))
                        {
                            prog = true;
                        }
                        break;
                    case cProgDebuggerNameR:
                        prog = true;
                        break;
                    case cProgDebuggerNameD:
                        prog = true;
                        break;

                }
                if (prog == false)
                {
                    string cl = Win32Api.WinAPI.GetClassName(hWnd);
                    switch (cl)
                    {
                        case "tooltips_class32":
                            prog = true;
                            break;
                        case "BaseBar":
                            prog = true;
                            break;
                        case "DV2ControlHost":
                            prog = true;
                            break;
                        case "ClockFlyoutWindow":
                            prog = true;
                            break;
                        case WorkerWClass:
                            prog = true;
                            break;
                        case "NotifyIconOverflowWindow":
                            prog = true;
                            break;
                        case "Shell_TrayWnd":
                            prog = true;
                            break;
                        case "TaskListOverlayWnd":
                            prog = true;
                            break;
                        case "TaskListThumbnailWnd":
                            prog = true;
                            break;
                        case "BasicWindow":
                            prog = true;
                            break;
                        case "Internet Explorer_Hidden":
                            prog = true;
                            break;
                        case "SideBar_HTMLHostWindow":
                            prog = true;
                            break;
                        case "Desktop User Picture":
                            prog = true;
                            break;
                        case "MS-SDIb":
                            if ((r.Left == -32000) && (r.Top == -32000))
                            {
                                prog = true;
                            }
                            break;
                    }
                    if ((prog == false) && (cl.IndexOf("tooltips_class32") != -1))
                    {
                        prog = true;
                    }
                }
            }
            return prog;
        }

        /// <summary>
        /// True when the string equals either the Program Manager class or the Program Manager
        /// caption.
        /// </summary>
        public bool IsProgman(string NameOrClass)
        {
            bool ret = false;
            if ((NameOrClass == ProgManClass) || (NameOrClass == ProgManName))
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Caption and class must both match. This keeps the Program Manager window out of the
        /// arrange exclusion list.
        /// </summary>
        public bool IsProgman(string Name, string Class)
        {
            bool ret = false;
            if ((Class == ProgManClass) && (Name == ProgManName))
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// The first matching entry decides. A caption-plus-class entry with topMost set raises the
        /// window and pins it topmost on every check that matches it.
        /// </summary>
        private bool isExcludeWindow(IntPtr hWnd)
        {
            bool ret = false;
            string cc = Win32Api.WinAPI.GetWindowText(hWnd);
            string cs = Win32Api.WinAPI.GetClassName(hWnd);
            foreach (WindowManager.WndExcludeInfo f in ExcludeWnds)
            {
                if ((f.exMode == ExcludeMode.mHandle) && (f.hWnd == hWnd))
                    return true;
                if ((f.exMode == ExcludeMode.mCaption) && (f.caption == cc))
                    return true;
                if ((f.exMode == ExcludeMode.mClass) && (f.className == cs))
                    return true;
                if (f.exMode == ExcludeMode.mCaptionClass)
                {
                    if ((f.caption == cc) && (f.className == cs))
                    {
                        if (f.topMost)
                        {
                            Win32Api.WinAPI.BringWindowToFront(hWnd);
                            Win32Api.WinAPI.MakeWindowTopMost(hWnd, true);
                        }
                        return true;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// The duplicate check compares the handles of all entries, whatever their mode.
        /// </summary>
        public void ExcludeWindowAdd(IntPtr hWnd)
        {
            bool exists = false;
            foreach (WindowManager.WndExcludeInfo f in ExcludeWnds)
            {
                if (f.hWnd == hWnd)
                {
                    exists = true;
                    break;
                }
            }
            if (exists == false)
            {
                ExcludeWnds.Add(new WindowManager.WndExcludeInfo(hWnd));
            }
        }

        /// <summary>
        /// The duplicate check looks at the caption-and-class pair across all entries, and the
        /// added entry is always caption-plus-class.
        /// </summary>
        public void ExcludeWindowAdd(string wndCaption, string wndClass, bool topMost)
        {
            bool exists = false;
            foreach (WindowManager.WndExcludeInfo f in ExcludeWnds)
            {
                if ((f.caption == wndCaption) && (f.className == wndClass))
                {
                    exists = true;
                    break;
                }
            }
            if (exists == false)
            {
                ExcludeWnds.Add(new WindowManager.WndExcludeInfo(wndCaption, wndClass, topMost));
            }
        }

        /// <summary>
        /// The break straight after Remove is needed, because continuing a foreach over a List
        /// after changing it throws InvalidOperationException. Only the first matching entry is
        /// removed.
        /// </summary>
        public void ExcludeWindowRemove(IntPtr hWnd)
        {
            foreach (WindowManager.WndExcludeInfo f in ExcludeWnds)
            {
                if (f.hWnd == hWnd)
                {
                    ExcludeWnds.Remove(f);
                    break;
                }
            }
        }

        /// <summary>
        /// The same single-removal rule, matched on caption and class.
        /// </summary>
        public void ExcludeWindowRemove(string wndCaption, string wndClass)
        {
            foreach (WindowManager.WndExcludeInfo f in ExcludeWnds)
            {
                if ((f.caption == wndCaption) && (f.className == wndClass))
                {
                    ExcludeWnds.Remove(f);
                    break;
                }
            }
        }

        /// <summary>
        /// Windows of class MMCMainFrame or #32770 are always kept out of arranging before the list
        /// is consulted; after that, the first matching list entry decides.
        /// </summary>
        public bool isExcludeFromArrangeWindow(IntPtr hWnd)
        {
            bool ret = false;
            string wCap = Win32Api.WinAPI.GetWindowText(hWnd);
            string wCls = Win32Api.WinAPI.GetClassName(hWnd);

            switch (wCls)
            {
                case "MMCMainFrame":
                    ret = true;
                    break;
                case "#32770":
                    ret = true;
                    break;
                default:
                    break;
            }
            if (!ret)
            {
                foreach (WindowManager.WndExcludeInfo f in ExcludeFromArrangeWnds)
                {
                    if ((f.exMode == ExcludeMode.mHandle) && (f.hWnd == hWnd))
                        return true;
                    if ((f.exMode == ExcludeMode.mCaption) && (f.caption == wCap))
                        return true;
                    if ((f.exMode == ExcludeMode.mClass) && (f.className == wCls))
                        return true;
                    if (f.exMode == ExcludeMode.mCaptionClass)
                    {
                        if ((f.caption == wCap) && (f.className == wCls))
                        {
                            return true;
                        }
                    }
                }
            }
            return ret;
        }

        public void ExcludeFromArrangeWindowAdd(IntPtr hWnd)
        {
            bool exists = false;
            foreach (WindowManager.WndExcludeInfo f in ExcludeFromArrangeWnds)
            {
                if (f.hWnd == hWnd)
                {
                    exists = true;
                    break;
                }
            }
            if (exists == false)
            {
                ExcludeFromArrangeWnds.Add(new WindowManager.WndExcludeInfo(hWnd));
            }
        }

        /// <summary>
        /// The Program Manager pair is refused. The mode follows which strings are empty: an empty
        /// caption with a class gives mClass, and a caption with an empty class gives mCaption.
        /// Anything else, both set or both empty, gives mCaptionClass. Duplicates are checked for
        /// that mode. Only a new caption-plus-class entry keeps topMost and also moves matching
        /// windows to the strip origin through ExcludeMoveToDesktop.
        /// </summary>
        public void ExcludeFromArrangeWindowAdd(string wndCaption, string wndClass, bool topMost)
        {
            bool exists = false;

            if (!IsProgman(wndCaption, wndClass))
            {
                ExcludeMode eM = ExcludeMode.mCaptionClass;
                if ((wndCaption == "") && (wndClass != ""))
                {
                    eM = ExcludeMode.mClass;
                }
                else
                {
                    if ((wndCaption != "") && (wndClass == ""))
                    {
                        eM = ExcludeMode.mCaption;
                    }
                }
                foreach (WindowManager.WndExcludeInfo f in ExcludeFromArrangeWnds)
                {
                    if (eM == ExcludeMode.mCaptionClass)
                    {
                        if ((f.caption == wndCaption) && (f.className == wndClass))
                        {
                            exists = true;
                            break;
                        }
                    }
                    else
                    {
                        if (eM == ExcludeMode.mClass)
                        {
                            if ((f.caption == "") && (f.className == wndClass))
                            {
                                exists = true;
                                break;
                            }
                        }
                        else
                        {
                            if ((f.caption == wndCaption) && (f.className == "") && (f.caption == wndCaption))
                            {
                                exists = true;
                                break;
                            }
                        }
                    }
                }
                if (exists == false)
                {
                    if (eM == ExcludeMode.mCaptionClass)
                    {
                        ExcludeFromArrangeWnds.Add(new WindowManager.WndExcludeInfo(wndCaption, wndClass, topMost));
                        ExcludeMoveToDesktop(wndCaption, wndClass);
                    }
                    else
                    {
                        if (eM == ExcludeMode.mClass)
                        {
                            ExcludeFromArrangeWnds.Add(new WindowManager.WndExcludeInfo(wndClass, eM));
                        }
                        else
                        {
                            if (eM == ExcludeMode.mCaption)
                            {
                                ExcludeFromArrangeWnds.Add(new WindowManager.WndExcludeInfo(wndCaption, eM));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Needs the caption and class exactly as stored, so remove an mClass entry with an empty
        /// caption and an mCaption entry with an empty class. The break after Remove keeps the
        /// foreach from throwing.
        /// </summary>
        public void ExcludeFromArrangeWindowRemove(string wndCaption, string wndClass)
        {
            if (!IsProgman(wndCaption, wndClass))
            {
                foreach (WindowManager.WndExcludeInfo f in ExcludeFromArrangeWnds)
                {
                    if ((f.caption == wndCaption) && (f.className == wndClass))
                    {
                        ExcludeFromArrangeWnds.Remove(f);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Moves each enumerated window with this exact caption and class to x = -DesktopLeft, y =
        /// 0. That is the strip origin arrangement uses when LeftStartPosition is 0; for example, a
        /// g_desktopLeft of 300 places the window at screen x -300.
        /// </summary>
        public void ExcludeMoveToDesktop(string wndCaption, string wndClass)
        {
            Rectangle r = new Rectangle();
            WindowManager.WndInfo[] Wnds = GetDesktopWindows();
            foreach (WindowManager.WndInfo w in Wnds)
            {
                if ((w.caption == wndCaption) && (w.className == wndClass))
                {
                    r = Win32Api.WinAPI.GetWindowRect(w.hWnd);
                    Win32Api.WinAPI.SetWindowPos(w.hWnd, -1 * DesktopLeft, 0, r.Width, r.Height, SWP_SHOWWINDOW | SWP_NOSENDCHANGING);
                }
            }
        }

        /// <summary>
        /// Current strip offset; ExcludeMoveToDesktop uses its negation as the strip origin.
        /// </summary>
        public int DesktopLeft
        {
            get
            {
                return g_desktopLeft;
            }
        }

        #endregion

        #region handle window display issues

        /// <summary>
        /// Steps every enumerated window from (10, 10) in 10 px increments within the primary
        /// screen's working area. A coordinate that reaches the edge minus 10 wraps back to 10, and
        /// the method then calls CascadeWindows with a zero parent. g_desktopLeft and the snapshot
        /// are not updated.
        /// </summary>
        public void RestoreWindows()
        {
            int i = 0;
            int top = 0;
            int left = 0;
            int offset = 10;
            Rectangle r = Screen.PrimaryScreen.WorkingArea;
            int screenHeight = r.Height;
            int screenWidth = Screen.PrimaryScreen.WorkingArea.Width;
            WindowManager.WndInfo[] Wnds = GetDesktopWindows();
            for (i = 0; i < Wnds.GetLength(0); i++)
            {
                left += offset;
                top += offset;
                if (left >= screenWidth - offset)
                {
                    left = offset;
                }
                if (top >= screenHeight - offset)
                {
                    top = offset;
                }
                Win32Api.WinAPI.SetWindowPos(Wnds[i].hWnd, left, top, Wnds[i].width, Wnds[i].height, SWP_NOREDRAW | SWP_NOACTIVATE);
            }
            Win32Api.WinAPI.CascadeWindows(IntPtr.Zero);
        }

        /// <summary>
        /// Only when arranging is on, each arrangeable window whose placement says minimized is
        /// shown again in its last size without activation, walking the list from the end.
        /// </summary>
        public void ForceWindowsToShow()
        {
            if (ArrangeAlignAndDisplay == true)
            {
                int i;
                WindowManager.WndInfo[] Wnds = ArrangeGetDesktopWindows();
                for (i = Wnds.GetLength(0) - 1; i >= 0; i--)
                {
                    Win32Api.WinAPI.GetWindowPlacement(Wnds[i].hWnd, out Wnds[i].wp);
                    if ((Wnds[i].wp.showCmd == SW_SHOWMINIMIZED) && (isExcludeFromArrangeWindow(Wnds[i].hWnd) == false))
                    {
                        Wnds[i].wp.showCmd = SW_SHOWNOACTIVATE;
                        Win32Api.WinAPI.SetWindowPlacement(Wnds[i].hWnd, ref Wnds[i].wp);
                    }
                }
            }
        }

        /// <summary>
        /// Any show state other than normal, such as minimized or maximized, is replaced by
        /// SW_SHOWNOACTIVATE.
        /// </summary>
        public void ForceWindowToShow(IntPtr hWnd)
        {
            Win32Api.WinAPI.WINDOWPLACEMENT wp = new Win32Api.WinAPI.WINDOWPLACEMENT();
            Win32Api.WinAPI.GetWindowPlacement(hWnd, out wp);
            if (wp.showCmd != SW_SHOWNORMAL)
            {
                wp.showCmd = SW_SHOWNOACTIVATE;
                Win32Api.WinAPI.SetWindowPlacement(hWnd, ref wp);
            }
        }

        /// <summary>
        /// Sets SW_SHOWNORMAL unconditionally, which puts a minimized or maximized window back at
        /// its normal rectangle.
        /// </summary>
        public void PreventMinMax(IntPtr hWnd)
        {
            Win32Api.WinAPI.WINDOWPLACEMENT wp = new Win32Api.WinAPI.WINDOWPLACEMENT();
            Win32Api.WinAPI.GetWindowPlacement(hWnd, out wp);
            wp.showCmd = SW_SHOWNORMAL;
            Win32Api.WinAPI.SetWindowPlacement(hWnd, ref wp);
        }

        /// <summary>
        /// Copies OpenForms first, because closing a form removes it from that collection, which
        /// would break the enumeration. Forms whose handle is hWndMain, or whose Tag is the string
        /// KEEPOPEN, stay open. A Tag of any non-string type makes the cast throw.
        /// </summary>
        public void CloseAllOpenWindows(IntPtr hWndMain)
        {
            List<Form> fList = new List<Form>();
            foreach (Form f in Application.OpenForms)
            {
                fList.Add(f);
            }
            foreach (Form f in fList)
            {
                if ((f.Handle != hWndMain) && ((string)f.Tag != "KEEPOPEN"))
                {
                    f.Close();
                    Application.DoEvents();
                }
            }
        }
        /// <summary>
        /// Checks only this application's own forms, not arbitrary windows.
        /// </summary>
        public bool WindowIsOpen(IntPtr hWnd)
        {
            bool ret = false;
            foreach (Form f in Application.OpenForms)
            {
                if (f.Handle == hWnd)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Appends one slot; CacheGetThumbBmp reuses a freed slot before calling this.
        /// </summary>
        private void CacheAddThumbBmp(IntPtr hWnd, Image Img)
        {
            int oldsize = this.CacheBmpList.GetLength(0);
            Array.Resize(ref CacheBmpList, oldsize + 1);
            CacheBmpList[oldsize].hWnd = hWnd;
            CacheBmpList[oldsize].Img = Img;
        }

        public Image CacheGetThumbBmp(IntPtr hWnd, RECT dcRect, RECT scRect, bool straightCapture)
        {
            bool chk = false;
            return CacheGetThumbBmp(hWnd, dcRect, scRect, straightCapture, ref chk);
        }
        /// <summary>
        /// Purges dead windows first, then returns the cached image for hWnd. The rects matter only
        /// when a capture happens, so a cached image is returned even if they differ. On a miss,
        /// the first free slot is filled, or a slot is appended when none is free, and isNew is
        /// false only on a hit. Example: with cache [A, free, B], a request for C fills slot 1.
        /// </summary>
        public Image CacheGetThumbBmp(IntPtr hWnd, RECT dcRect, RECT scRect, bool straightCapture, ref bool isNew)
        {
            int index = -1;
            CacheCompressThumbsBmp();
            Image Img = null;
            isNew = true;
            int WindowsCount = CacheBmpList.GetLength(0);
            for (int i = 0; i < WindowsCount; i++)
            {
                if (CacheBmpList[i].hWnd == hWnd)
                {
                    index = i;
                    Img = CacheBmpList[i].Img;
                    isNew = false;
                    break;
                }
                else
                {
                    // Remembers only the first free slot. A later exact match overwrites index and
                    // wins, so in [A, free, B] a request for B returns B's image.
                    if ((index == -1) && (CacheBmpList[i].hWnd == IntPtr.Zero))
                    {
                        index = i;
                        Img = null;
                    }
                }
            }
            if (index == -1)
            {
                Img = Win32Api.DwmApi.GetWindowBmp(hWnd, dcRect, scRect, straightCapture);
                CacheAddThumbBmp(hWnd, Img);
            }
            else
            {
                if (Img == null)
                {
                    CacheBmpList[index].hWnd = hWnd;
                    CacheBmpList[index].Img = Win32Api.DwmApi.GetWindowBmp(hWnd, dcRect, scRect, straightCapture);
                    Img = CacheBmpList[index].Img;
                }
            }
            return Img;
        }

        /// <summary>
        /// Frees the slot of any handle that IsWindow no longer recognises.
        /// </summary>
        private void CacheCompressThumbsBmp()
        {
            int WindowsCount = CacheBmpList.GetLength(0);
            for (int i = 0; i < WindowsCount; i++)
            {
                if (!Win32Api.WinAPI.IsWindow(CacheBmpList[i].hWnd))
                {
                    CacheBmpList[i].hWnd = IntPtr.Zero;
                    CacheBmpList[i].Img = null;
                }
            }
        }

        /// <summary>
        /// Frees only the first slot that holds this handle.
        /// </summary>
        public void CacheFreeThumbBmp(IntPtr hWnd)
        {
            int WindowsCount = CacheBmpList.GetLength(0);
            for (int i = 0; i < WindowsCount; i++)
            {
                if (CacheBmpList[i].hWnd == hWnd)
                {
                    CacheBmpList[i].hWnd = IntPtr.Zero;
                    CacheBmpList[i].Img = null;
                    break;
                }
            }
        }

        /// <summary>
        /// Cache slot; an hWnd of IntPtr.Zero marks it free.
        /// </summary>
        private struct BmpInfo
        {
            public IntPtr hWnd;
            public System.Drawing.Image Img;
        }

        #endregion

    }
}
