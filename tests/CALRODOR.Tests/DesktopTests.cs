using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CALRODOR;
using CALRODORManagerLib;
using Microsoft.Win32;
using Win32Api;
using Xunit;

namespace CALRODOR.Tests
{
    /// <summary>
    /// Everything runs through the one program that Desktop starts, grouped by part below.
    /// </summary>
    [Collection("2 Desktop")]
    public partial class DesktopTests
    {
        private readonly Desktop desk;

        public DesktopTests(Desktop desk)
        {
            this.desk = desk;
        }
    }

    /// <summary>
    /// One copy only, the settings window, the tray, load on start.
    /// </summary>
    public partial class DesktopTests
    {

        [Fact]
        public void ASecondCopyFindsTheFirstByTheTrayCaption()
        {
            IntPtr tray = desk.Ui(() => desk.Main.fTray.Handle);
            MethodInfo prev = typeof(frmMain).GetMethod("PrevInstancehWnd", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.Equal(tray, (IntPtr)prev.Invoke(null, null));
            Assert.Equal(frmMain.g_CALRODORSingleInstanceCaption, WinAPI.GetWindowText(tray));
            Assert.False(WinAPI.IsWindowVisible(tray));
        }

        [Fact]
        public void TheTrayShowsTheSettingsWindowOkHidesItAndMinimizeSendsItBack()
        {
            desk.Ui(() => desk.Main.g_frmAppBar.optoinsToolStripMenuItem_Click(null, EventArgs.Empty));
            Assert.True(desk.Ui(() => desk.Main.Visible && desk.Main.Top == desk.Main.fTray._frmMainTop));
            Assert.IsType<SettingsGrid>(desk.Ui(() => Desktop.Field<PropertyGrid>(desk.Main, "propOptions").SelectedObject));
            Rectangle ok = desk.Ui(() => { Button b = Desktop.Field<Button>(desk.Main, "bntOK"); return b.RectangleToScreen(b.ClientRectangle); });
            Desktop.Key("mousemove " + (ok.Left + ok.Width / 2) + " " + (ok.Top + ok.Height / 2) + " click 1");
            Assert.True(Desktop.WaitFor(() => !desk.Ui(() => desk.Main.Visible)), "OK did not hide the settings window");

            desk.Ui(() => desk.Main.fTray.ShowAppWindow());
            desk.Ui(() =>
            {
                Message minimize = Message.Create(desk.Main.Handle, 0x0112, new IntPtr(0xF020), IntPtr.Zero);
                Desktop.Call(desk.Main, "WndProc", minimize);
            });
            Assert.False(desk.Ui(() => desk.Main.Visible));
            Assert.Equal(desk.Ui(() => desk.Main.fTray.fTopHide), desk.Ui(() => desk.Main.Top));
        }

        [Fact]
        public void SettingsAreStoredAndTakeEffectAtOnce()
        {
            SettingsGrid settings = desk.Ui(() => desk.Main.AppSettings);
            desk.Ui(() => settings.DockPosition = DockPosition.Bottom);
            Assert.Equal(AppBarLib.Appbar.DockPosition.bottom, desk.Ui(() => desk.Main.g_frmAppBar.g_aBar.DockPos));
            Assert.Equal("1", Application.UserAppDataRegistry.GetValue("DockPosition"));
            desk.Ui(() => settings.DockPosition = DockPosition.Top);

            desk.Ui(() => settings.SlideSpeed = 33);
            Assert.Equal(33, desk.Ui(() => desk.Main.g_frmAppBar.g_aBar.SlideStep));

            desk.Ui(() => settings.TootlTips = OnOff.Off);
            Assert.False(desk.Ui(() => desk.Main.g_frmAppBar.toolTipsOn));
            desk.Ui(() => settings.TootlTips = OnOff.On);

            frmAppBar before = desk.Ui(() => desk.Main.g_frmAppBar);
            desk.Ui(() => settings.ABarSize = AppBarSize.Small);
            Assert.NotSame(before, desk.Ui(() => desk.Main.g_frmAppBar));
            Assert.Equal(800 / 5, desk.Ui(() => desk.Main.g_frmAppBar.g_BarHeight));

            desk.Ui(() => settings.ATabPos = ActivateTabPositions.Left);
            Assert.Equal(10, desk.Ui(() => desk.Main.g_frmAppBar.frmWLip.Left));
            desk.Ui(() => Desktop.Call(desk.Main, "btnReset_Click", null, EventArgs.Empty));
            Assert.Equal(ActivateTabPositions.Middle, desk.Ui(() => settings.ATabPos));
            Assert.Equal(AppBarSize.Medium, desk.Ui(() => settings.ABarSize));
        }

        [Fact]
        public void AZeroStepOrSpeedIsRefusedWithAMessage()
        {
            SettingsGrid settings = desk.Ui(() => desk.Main.AppSettings);
            int speed = desk.Ui(() => settings.SlideSpeed);
            desk.Messages.Clear();
            desk.Ui(() => settings.SlideSpeed = 0);
            Assert.Equal(speed, desk.Ui(() => settings.SlideSpeed));
            Assert.Contains(desk.Messages, m => m.Contains("greater than 0"));
            int step = desk.Ui(() => settings.MouseWheelScrollStep);
            desk.Ui(() => settings.MouseWheelScrollStep = 0);
            Assert.Equal(step, desk.Ui(() => settings.MouseWheelScrollStep));
        }

        [Fact]
        public void LoadOnWindowsStartWritesAndRemovesTheRunEntry()
        {
            const string run = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run";
            SettingsGrid settings = desk.Ui(() => desk.Main.AppSettings);
            desk.Ui(() => settings.LoadOnStart = true);
            Assert.Equal(Application.ExecutablePath, Registry.CurrentUser.OpenSubKey(run).GetValue("CALRODOR Desktop"));
            desk.Ui(() => settings.LoadOnStart = false);
            Assert.Null(Registry.CurrentUser.OpenSubKey(run).GetValue("CALRODOR Desktop"));
            Assert.False(desk.Ui(() => settings.LoadOnStart));
        }
    }

    /// <summary>
    /// The app bar, the arranged strip, scrolling it, dragging a thumbnail.
    /// </summary>
    public partial class DesktopTests
    {

        private WindowManager.WndInfo[] Arranged()
        {
            return desk.Ui(() => desk.Arranged());
        }

        private static bool SideBySide(WindowManager.WndInfo[] wnds)
        {
            Rectangle[] rects = wnds.Select(w => Desktop.Rect(w.hWnd)).OrderBy(r => r.Left).ToArray();
            return Enumerable.Range(1, rects.Length - 1).All(i => rects[i].Left == rects[i - 1].Right + 5);
        }

        private bool BarShowing()
        {
            return desk.Ui(() => desk.Main.g_frmAppBar.g_aBar.BarShowing);
        }

        /// <summary>
        /// Lets go of a bar a test has shown, as moving the mouse away does.
        /// </summary>
        private void HideBar()
        {
            desk.Ui(() => desk.Main.g_frmAppBar.g_aBar.HideStick());
            Desktop.Key("mousemove 640 500");
            Assert.True(Desktop.WaitFor(() => !BarShowing()), "the bar stayed in");
        }

        [Fact]
        public void MovingOverTheTabSlidesTheBarInWithRealThumbnailsAndAwayOut()
        {
            HideBar();
            frmWinLip lip = desk.Ui(() => desk.Main.g_frmAppBar.frmWLip);
            Assert.True(Desktop.WaitFor(() => desk.Ui(() => lip.Visible && lip.Top < 0)), "the tab is not at the top edge");
            Rectangle tab = desk.Ui(() => lip.RectangleToScreen(lip.ClientRectangle));
            Assert.True(Desktop.WaitFor(() =>
            {
                Desktop.Key("mousemove " + (tab.Left + 10 + DateTime.Now.Millisecond % 20) + " 0");
                return desk.Ui(() => desk.Main.g_frmAppBar.g_aBar.BarShowing && desk.Main.g_frmAppBar.Bottom > 0);
            }), "the bar did not slide in");
            IntPtr clock = new WindowManager().GetWindowHandle("xclock", false);
            Assert.True(Desktop.WaitFor(() => desk.Ui(() => desk.Thumb(clock)?.Item3 != null)), "no thumbnail of xclock");
            var bmp = new Bitmap(desk.Ui(() => (Image)desk.Thumb(clock).Item3.Clone()));
            var pixels = Enumerable.Range(2, bmp.Width - 4).SelectMany(x => Enumerable.Range(2, bmp.Height - 4).Select(y => bmp.GetPixel(x, y))).ToList();
            Assert.True(pixels.Select(c => c.ToArgb()).Distinct().Count() > 1, "the thumbnail holds no pixels of the window");
            Assert.True(pixels.All(c => c.A == 255), "the thumbnail lets the bar show through the window's dark pixels");

            Desktop.Key("mousemove 640 500");
            Assert.True(Desktop.WaitFor(() => !desk.Ui(() => desk.Main.g_frmAppBar.g_aBar.BarShowing)), "the bar did not slide out");
        }

        [Fact]
        public void WindowsLieSideBySideFromTheRightEdgeAndNewOrClosedOnesKeepTheRow()
        {
            Assert.True(Desktop.WaitFor(() => SideBySide(Arranged())), "the windows are not side by side");
            IntPtr added = desk.StartApp("xlogo");
            Assert.True(Desktop.WaitFor(() => Arranged().Any(w => w.hWnd == added)), "the new window was not put in the row");
            Assert.True(Desktop.WaitFor(() => SideBySide(Arranged())), "the new window left the row uneven");
            Rectangle r = Desktop.Rect(added);
            Assert.InRange(r.Left, 0, Desktop.ScreenWidth - 1);

            System.Diagnostics.Process.GetProcessesByName("xlogo").OrderBy(p => p.StartTime).Last().Kill();
            Assert.True(Desktop.WaitFor(() => Arranged().All(w => w.hWnd != added)), "the closed window stayed in the row");
            Assert.True(Desktop.WaitFor(() => SideBySide(Arranged())), "the closed window left a gap");
        }

        private static bool IsMaximized(IntPtr hWnd)
        {
            WinAPI.WINDOWPLACEMENT wp;
            WinAPI.GetWindowPlacement(hWnd, out wp);
            return wp.showCmd == 3;
        }

        [Fact]
        public void MinimizeAndMaximizeAreReplacedByTheProgramsOwn()
        {
            IntPtr eyes = new WindowManager().GetWindowHandle("xeyes", false);
            int width = Desktop.Rect(eyes).Width;
            WinAPI.ShowWindow(eyes, 6);
            Assert.True(Desktop.WaitFor(() => !WinAPI.IsIconic(eyes) && WinAPI.IsWindowVisible(eyes)), "the minimized window was not restored");
            Rectangle r = Desktop.Rect(eyes);
            Assert.InRange(r.Left, 0, Desktop.ScreenWidth - 1);

            WinAPI.ShowWindow(eyes, 3);
            Assert.True(Desktop.WaitFor(() => Desktop.Rect(eyes).Width == Desktop.ScreenWidth && !IsMaximized(eyes)), "maximize did not make a screen-wide normal window in the row");
            WinAPI.ShowWindow(eyes, 3);
            Assert.True(Desktop.WaitFor(() => Desktop.Rect(eyes).Width == width), "a second maximize did not give the width back");
        }

        [Fact]
        public void ScrollBarAndWheelMoveAllWindowsTogetherAndAThumbnailClickBringsItsWindowLeft()
        {
            WindowManager.WndInfo[] wnds = Arranged();
            int[] lefts = wnds.Select(w => Desktop.Rect(w.hWnd).Left).ToArray();
            desk.Ui(() => desk.Main.g_frmAppBar.hscrollDesktop_Scroll(100));
            int[] moved = wnds.Select(w => Desktop.Rect(w.hWnd).Left).ToArray();
            Assert.NotEqual(lefts[0], moved[0]);
            Assert.All(Enumerable.Range(0, lefts.Length), i => Assert.Equal(moved[0] - lefts[0], moved[i] - lefts[i]));

            desk.Ui(() => desk.Main.g_frmAppBar.g_aBar.ShowStick());
            Assert.True(Desktop.WaitFor(() => desk.Ui(() => desk.Main.g_frmAppBar.g_aBar.BarShowing)));
            int first = Desktop.Rect(wnds[0].hWnd).Left;
            Desktop.Key("click 5");
            Assert.True(Desktop.WaitFor(() => Desktop.Rect(wnds[0].hWnd).Left != first), "the wheel did not scroll");

            IntPtr target = wnds.Last().hWnd;
            Assert.True(Desktop.WaitFor(() => desk.Ui(() => desk.Thumb(target)) != null));
            Rectangle thumb = desk.Ui(() => desk.Thumb(target).Item2);
            var click = new MouseEventArgs(MouseButtons.Left, 1, thumb.Left + thumb.Width / 2, thumb.Top + thumb.Height / 2, 0);
            desk.Ui(() =>
            {
                desk.Main.g_frmAppBar.frmAppBar_MouseDown(null, click);
                desk.Main.g_frmAppBar.frmAppBar_MouseUp(null, click);
            });
            Assert.True(Desktop.WaitFor(() => Desktop.Rect(target).Left <= 0 || Desktop.Rect(target).Right <= Desktop.ScreenWidth), "the clicked window was not scrolled into view");
            Assert.Equal(target, WinAPI.GetForegroundWindow());
            HideBar();
        }

        [Fact]
        public void DraggingAThumbnailMovesItsWindowToTheDrop()
        {
            desk.Ui(() => desk.Main.g_frmAppBar.g_aBar.ShowStick());
            Assert.True(Desktop.WaitFor(() => desk.Ui(() => desk.Main.g_frmAppBar.g_aBar.BarShowing)));
            IntPtr first = Arranged()[0].hWnd, second = Arranged()[1].hWnd;
            Assert.True(Desktop.WaitFor(() => desk.Ui(() => desk.Thumb(first) != null && desk.Thumb(second) != null)));
            Rectangle from = desk.Ui(() => desk.Thumb(first).Item2), to = desk.Ui(() => desk.Thumb(second).Item2);
            int y = from.Top + from.Height / 2;
            desk.Ui(() =>
            {
                frmAppBar bar = desk.Main.g_frmAppBar;
                bar.frmAppBar_MouseDown(null, new MouseEventArgs(MouseButtons.Left, 1, from.Left + 2, y, 0));
                for (int x = from.Left + 2; x <= to.Right + 5; x += 5)
                {
                    bar.frmAppBar_MouseMove(null, new MouseEventArgs(MouseButtons.Left, 0, x, y, 0));
                }
                bar.frmAppBar_MouseUp(null, new MouseEventArgs(MouseButtons.Left, 1, to.Right + 5, y, 0));
            });
            Assert.True(Desktop.WaitFor(() => Desktop.Rect(first).Left > Desktop.Rect(second).Left), "the dragged window did not move past its neighbour");
            HideBar();
        }
    }

    /// <summary>
    /// Hot keys, the bar's menu, display changes, exit.
    /// </summary>
    public partial class DesktopTests
    {

        [Fact]
        public void HotKeysToggleTheBarAndStepThroughTheWindows()
        {
            HideBar();
            Desktop.Key("key super");
            Assert.True(Desktop.WaitFor(BarShowing), "Win alone did not show the bar");
            Desktop.Key("key super");
            Assert.True(Desktop.WaitFor(() => !BarShowing()), "Win alone did not hide the bar");

            WindowManager.WndInfo[] wnds = desk.Ui(() => desk.Arranged());
            Desktop.Key("key super+1");
            Assert.True(Desktop.WaitFor(() => Desktop.Rect(wnds[0].hWnd).Left == 0), "Win+1 did not bring the first window to the left edge");
            Desktop.Key("key super+Right");
            Assert.True(Desktop.WaitFor(() => desk.Ui(() => Desktop.Field<IntPtr>(desk.Main, "ActiveArrangeablehWnd")) == wnds[1].hWnd), "Win+Right did not step to the next window");
            Desktop.Key("keydown super key space");
            try
            {
                Assert.True(Desktop.WaitFor(BarShowing), "Win+Space did not show the bar");
                Desktop.Key("key Escape");
                Assert.True(Desktop.WaitFor(() => !BarShowing()), "Esc did not hide the bar");
            }
            finally
            {
                Desktop.Key("keyup super");
            }

            // A start with auto-align off never fills the window list; Win+1 then does nothing.
            SettingsGrid settings = desk.Ui(() => desk.Main.AppSettings);
            desk.Ui(() => settings.AutoAlign = OnOff.Off);
            desk.Ui(() => typeof(frmMain).GetField("Arrangeable_Wnds", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(desk.Main, null));
            Desktop.Key("key super+1");
            desk.Ui(() => settings.AutoAlign = OnOff.On);
            Desktop.Key("key super");
            Assert.True(Desktop.WaitFor(BarShowing), "the hot keys stopped after Win+1 with no window list");
            HideBar();
        }

        /// <summary>
        /// Opens the bar's menu where the window was right-clicked and chooses an item.
        /// </summary>
        private void ChooseFromTheBarsMenu(frmAppBar bar, string item)
        {
            desk.Ui(() =>
            {
                bar.ctMenuStrip.Show(bar, Point.Empty);
                Desktop.Field<ToolStripMenuItem>(bar, item).PerformClick();
                bar.ctMenuStrip.Close();
            });
            Assert.False(desk.Ui(() => desk.Main.ContextMenuOn));
            HideBar();
        }

        [Fact]
        public void ExcludeFromAutoAlignTakesAWindowOutOfTheRowAndIsLoadedAgain()
        {
            IntPtr clock = new WindowManager().GetWindowHandle("xclock", false);
            frmAppBar bar = desk.Ui(() => desk.Main.g_frmAppBar);
            desk.Ui(() => bar.GetType().GetField("g_WindwoClicked", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(bar, clock));
            ChooseFromTheBarsMenu(bar, "excludeFromAutoAlignToolStripMenuItem");
            Assert.True(Desktop.WaitFor(() => desk.Ui(() => desk.Arranged()).All(w => w.hWnd != clock)), "the excluded window stayed in the row");
            RegistryKey saved = Application.UserAppDataRegistry.OpenSubKey("Exclude Windows");
            Assert.Equal("xclock", saved.GetValue("Caption_1"));

            var fresh = new WindowManager();
            desk.Ui(() => desk.Main.AppSettings.GetExcludes(fresh));
            Assert.True(fresh.isExcludeFromArrangeWindow(clock));

            ChooseFromTheBarsMenu(bar, "unExcludeFromAutoAlignToolStripMenuItem");
            Assert.True(Desktop.WaitFor(() => desk.Ui(() => desk.Arranged()).Any(w => w.hWnd == clock)), "the window did not come back into the row");

            // A caption-and-class rule with topMost, as for the program's own message boxes,
            // raises the window that it matches.
            IntPtr logo = new WindowManager().GetWindowHandle("xlogo", false);
            WinAPI.SendWindowToBack(logo);
            var rules = new WindowManager();
            rules.ExcludeWnds.Add(new WindowManager.WndExcludeInfo("xlogo", "XLogo", true));
            rules.GetDesktopWindows();
            IntPtr[] order = new WindowManager().GetDesktopWindows().Select(w => w.hWnd).ToArray();
            WinAPI.MakeWindowTopMost(logo, false);
            Assert.True(Array.IndexOf(order, logo) < Array.IndexOf(order, clock), "the matching window was not raised");
        }

        [Fact]
        public void ADisplayChangeRebuildsTheBarAndAThemeChangeRefreshesTheDesktopImage()
        {
            frmAppBar before = desk.Ui(() => desk.Main.g_frmAppBar);
            desk.Ui(() => Desktop.Call(desk.Main, "WndProc", Message.Create(desk.Main.Handle, 0x007E, new IntPtr(24), new IntPtr(12345))));
            Assert.NotSame(before, desk.Ui(() => desk.Main.g_frmAppBar));
            int minute = desk.Ui(() =>
            {
                Desktop.Call(desk.Main, "WndProc", Message.Create(desk.Main.Handle, 0x031A, IntPtr.Zero, IntPtr.Zero));
                return Desktop.Field<int>(desk.Main, "MinuteTimer");
            });
            Assert.Equal(400, minute);
        }

        [Fact]
        public void ExitPutsEveryMovedWindowBackOnTheScreen()
        {
            WindowManager.WndInfo[] wnds = desk.Ui(() => desk.Arranged());
            Rectangle tray = Desktop.Rect(desk.Tray);
            desk.Ui(() => desk.Main.g_frmAppBar.MoveWindows(-3000));
            Assert.Contains(wnds, w => Desktop.Rect(w.hWnd).Right <= 0 || Desktop.Rect(w.hWnd).Left >= Desktop.ScreenWidth);
            Assert.Equal(tray, Desktop.Rect(desk.Tray));
            desk.Exit();
            Assert.All(wnds, w => Assert.InRange(Desktop.Rect(w.hWnd).Left, 0, Desktop.ScreenWidth - 1));
            // The taskbar's tray stays where it is, and the icon leaves it.
            Assert.Equal(tray, Desktop.Rect(desk.Tray));
            Assert.True(desk.Main.fTray.IsDisposed);
        }
    }
}
