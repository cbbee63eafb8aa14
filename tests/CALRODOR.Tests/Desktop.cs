using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CALRODOR;
using CALRODORManagerLib;
using Win32Api;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("CALRODOR.Tests.ByName", "CALRODOR.Tests")]
[assembly: TestCaseOrderer("CALRODOR.Tests.ByName", "CALRODOR.Tests")]

namespace CALRODOR.Tests
{
    [CollectionDefinition("2 Desktop")]
    public class DesktopCollection : ICollectionFixture<Desktop>
    {
    }

    /// <summary>
    /// Collections and test cases run in the order of their names: the program's own starts
    /// (1) before the desktop (2) runs it in this process, and in the desktop Exit last.
    /// </summary>
    public class ByName : ITestCollectionOrderer, ITestCaseOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
        {
            return collections.OrderBy(c => c.DisplayName, StringComparer.Ordinal);
        }

        public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> cases) where T : ITestCase
        {
            return cases.OrderBy(c => c.TestMethod.Method.Name.StartsWith("Exit")).ThenBy(c => c.TestMethod.Method.Name, StringComparer.Ordinal);
        }
    }

    /// <summary>
    /// The program as a user starts it: the tray host, xlogo, xclock and xeyes on the X desktop,
    /// then frmMain run on a UI thread of its own, as Main runs it. The splash's OK is pressed once
    /// it is enabled and message boxes are answered with Answer, their texts kept in Messages. It
    /// runs once; the test that exits it runs last.
    /// </summary>
    public sealed class Desktop : IDisposable
    {
        public const int ScreenWidth = 1280;
        public readonly List<string> Messages = new List<string>();
        public DialogResult Answer = DialogResult.OK;
        /// <summary>
        /// The tray host's window, which stands for the taskbar as in start.sh.
        /// </summary>
        public readonly IntPtr Tray;
        private readonly List<Process> apps = new List<Process>();
        private frmMain main;
        private Thread ui;
        private Control pump;
        private bool starting;

        public Desktop()
        {
            // No update files wait from an earlier start.
            string programData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CALRODOR");
            if (Directory.Exists(programData))
            {
                Directory.Delete(programData, true);
            }
            Tray = StartApp("wmsystemtray", null, "--non-wmaker -geometry -0-0");
            foreach (string app in new[] { "xlogo", "xclock", "xeyes" })
            {
                StartApp(app);
            }
            Start();
        }

        internal frmMain Main
        {
            get { return main; }
        }

        public static string RepoRoot
        {
            get
            {
                string dir = Path.GetDirectoryName(typeof(Desktop).Assembly.Location);
                while (!File.Exists(Path.Combine(dir, "CALRODOR.csproj")))
                {
                    dir = Path.GetDirectoryName(dir.TrimEnd('/'));
                }
                return dir;
            }
        }

        private void Start()
        {
            var created = new ManualResetEvent(false);
            starting = true;
            frmMain started = null;
            ui = new Thread(() =>
            {
                pump = new Control();
                pump.CreateControl();
                var closer = new System.Windows.Forms.Timer { Interval = 100 };
                closer.Tick += (s, e) => AnswerDialogs();
                closer.Start();
                started = new frmMain();
                created.Set();
                Application.Run(started);
                closer.Stop();
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Assert.True(created.WaitOne(60000), "frmMain was not created");
            main = started;
            starting = false;
            Assert.True(WaitFor(() => Ui(() => main.g_frmAppBar != null && main.fTray != null && !main.InReset && Arranged().Length >= 3), 60000), "the program did not arrange the desktop");
        }

        /// <summary>
        /// Ends the program the way Exit Program does (the question answered Yes), then ends its
        /// UI thread, whose other forms a process exit would close.
        /// </summary>
        public void Exit()
        {
            if (!main.IsDisposed)
            {
                Answer = DialogResult.Yes;
                main.BeginInvoke((Action)(() => main.g_frmAppBar.exitToolStripMenuItem_Click(this, EventArgs.Empty)));
                Assert.True(WaitFor(() => main.IsDisposed, 30000), "the program did not exit; open: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " " + f.Text)) + "; messages: " + string.Join(" | ", Messages));
                pump.BeginInvoke((Action)Application.ExitThread);
                ui.Join(10000);
            }
        }

        private void AnswerDialogs()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (f is frmSplash splash)
                {
                    // Only the start's splash; a test's own splash is the test's to answer.
                    if (starting && splash.Visible && splash.btnOK.Visible && splash.btnOK.Enabled && !splash.BtnOKPressed)
                    {
                        splash.btnOK.PerformClick();
                    }
                }
                else if (f.GetType().Name == "MessageBoxForm")
                {
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Messages.Add(text != null ? (string)text.GetValue(f) : f.Text);
                    Button[] buttons = AllControls(f).OfType<Button>().ToArray();
                    Button answer = buttons.FirstOrDefault(b => b.Text.Replace("&", "") == Answer.ToString())
                        ?? buttons.FirstOrDefault(b => b.Text.Replace("&", "") == "OK" || b.Text.Replace("&", "") == "Yes");
                    if (answer != null)
                    {
                        answer.PerformClick();
                    }
                    else
                    {
                        f.Close();
                    }
                }
            }
        }

        private static IEnumerable<Control> AllControls(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control grand in AllControls(child))
                {
                    yield return grand;
                }
            }
        }

        /// <summary>
        /// Runs f on the program's UI thread; a minute without an answer fails the test.
        /// </summary>
        public T Ui<T>(Func<T> f)
        {
            IAsyncResult call = Main.BeginInvoke(f);
            if (!call.AsyncWaitHandle.WaitOne(60000))
            {
                throw new TimeoutException("the UI thread did not answer; messages: " + string.Join(" | ", Messages));
            }
            return (T)Main.EndInvoke(call);
        }

        public void Ui(Action a)
        {
            Ui(() => { a(); return 0; });
        }

        public static bool WaitFor(Func<bool> condition, int ms = 15000)
        {
            var sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < ms)
            {
                try
                {
                    if (condition())
                    {
                        return true;
                    }
                }
                catch (InvalidOperationException)
                {
                }
                Thread.Sleep(100);
            }
            return false;
        }

        /// <summary>
        /// Starts an X program and waits for its shown window, found by title through the program's
        /// own window manager.
        /// </summary>
        public IntPtr StartApp(string name, string title = null, string arguments = "")
        {
            var before = new WindowManager().GetWindowHandles(title ?? name, false).Where(h => h != IntPtr.Zero).ToList();
            Process p = Process.Start(new ProcessStartInfo(name, arguments) { UseShellExecute = false });
            apps.Add(p);
            IntPtr found = IntPtr.Zero;
            Assert.True(WaitFor(() => (found = new WindowManager().GetWindowHandles(title ?? name, false).FirstOrDefault(h => h != IntPtr.Zero && !before.Contains(h) && WinAPI.IsWindowVisible(h))) != IntPtr.Zero), name + " did not show a window");
            return found;
        }

        public static void Key(string keys)
        {
            using (Process p = Process.Start(new ProcessStartInfo("xdotool", keys) { UseShellExecute = false }))
            {
                p.WaitForExit();
            }
        }

        internal static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).GetValue(o);
        }

        internal static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);
        }

        /// <summary>
        /// The arranged windows as frmMain keeps them, sorted left to right. Call on the UI thread.
        /// </summary>
        internal WindowManager.WndInfo[] Arranged()
        {
            return Field<WindowManager.WndInfo[]>(main, "Arrangeable_Wnds") ?? new WindowManager.WndInfo[0];
        }

        /// <summary>
        /// A thumbnail of the app bar: its window, where it is drawn on the bar, and its image.
        /// </summary>
        internal Tuple<IntPtr, Rectangle, Image> Thumb(IntPtr hWnd)
        {
            frmAppBar bar = main.g_frmAppBar;
            int i = bar.GetThumbIndex(hWnd);
            if (i < 0)
            {
                return null;
            }
            object thumb = Field<Array>(bar, "ThumbData").GetValue(i);
            RECT df = Field<RECT>(thumb, "dfRect");
            return Tuple.Create(Field<IntPtr>(thumb, "hWnd"), new Rectangle(df.left, df.top, df.width, df.height), Field<Image>(thumb, "Img"));
        }

        public static Rectangle Rect(IntPtr hWnd)
        {
            return WinAPI.GetWindowRect(hWnd);
        }

        public void Dispose()
        {
            Exit();
            foreach (Process p in apps)
            {
                try
                {
                    p.Kill();
                }
                catch (InvalidOperationException)
                {
                }
            }
        }
    }
}
