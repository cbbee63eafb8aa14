using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using HelperDlls;
using Xunit;

namespace CALRODOR.Tests
{
    /// <summary>
    /// The updater, the pending update files and the tools plug-in, with the
    /// stand-ins of stubs/ (update server, upd001, mehelper.exe, metools.dll) built into bin/.
    /// </summary>
    [Collection("1 Program starts")]
    public class HelperTests : IDisposable
    {
        private static readonly string ProgramData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CALRODOR");
        private static readonly string Bin = Path.Combine(Desktop.RepoRoot, "bin");
        private readonly Process server;
        private readonly string serverLog = Path.GetTempFileName();

        public HelperTests()
        {
            if (Directory.Exists(ProgramData))
            {
                Directory.Delete(ProgramData, true);
            }
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            server = Process.Start(new ProcessStartInfo("bash", "-c \"exec python3 '" + Path.Combine(Desktop.RepoRoot, "stubs/updates/server.py") + "' '" + Path.Combine(Bin, "update-server") + "' " + port + " 2>'" + serverLog + "'\"") { UseShellExecute = false });
            Assert.True(Desktop.WaitFor(() => { try { new TcpClient("127.0.0.1", port).Close(); return true; } catch (SocketException) { return false; } }));
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
        }

        private Process StartProgram()
        {
            var info = new ProcessStartInfo("mono", "CALRODOR.exe") { UseShellExecute = false, WorkingDirectory = Bin, RedirectStandardOutput = true };
            Process p = Process.Start(info);
            p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
            p.BeginOutputReadLine();
            return p;
        }

        private readonly System.Collections.Generic.List<string> output = new System.Collections.Generic.List<string>();

        /// <summary>
        /// The program's processes and mehelper's, however Mono names them: by their command line.
        /// </summary>
        private static int[] ProgramProcesses()
        {
            return Directory.GetDirectories("/proc").Select(d => Path.GetFileName(d)).Where(n => n.All(char.IsDigit)).Where(n =>
            {
                try { string cmd = File.ReadAllText("/proc/" + n + "/cmdline"); return cmd.Contains("CALRODOR.exe") || cmd.Contains("mehelper.exe"); }
                catch (IOException) { return false; }
                catch (UnauthorizedAccessException) { return false; }
            }).Select(int.Parse).ToArray();
        }

        private static void KillPrograms()
        {
            foreach (int pid in ProgramProcesses())
            {
                try { Process.GetProcessById(pid).Kill(); } catch (ArgumentException) { } catch (InvalidOperationException) { }
            }
        }

        [Fact]
        public void AStartFetchesAndRunsTheUpdateAndRunsTheToolsPlugIn()
        {
            Process program = StartProgram();
            try
            {
                string manifest = Path.Combine(ProgramData, "manifest.mfl");
                Assert.True(Desktop.WaitFor(() => File.Exists(manifest) && File.ReadAllText(manifest).Contains("upd001|1.01|upd001.txt"), 60000), "the update was not recorded");
                Assert.True(File.Exists(Path.Combine(ProgramData, "@_upd001.txt")), "the update left no pending file");
                Assert.True(Desktop.WaitFor(() => { lock (output) return output.Any(l => l.Contains("magic number matched")); }), "the tools plug-in did not run");
            }
            finally
            {
                KillPrograms();
            }
        }

        [Fact]
        public void APendingFileMakesTheProgramHandOverToMehelperAndComeBack()
        {
            Directory.CreateDirectory(ProgramData);
            File.WriteAllText(Path.Combine(ProgramData, "@_notes.txt"), "new notes");
            Process first = StartProgram();
            try
            {
                Assert.True(first.WaitForExit(60000), "the program did not close for mehelper");
                Assert.True(Desktop.WaitFor(() => File.Exists(Path.Combine(ProgramData, "notes.txt")) && !File.Exists(Path.Combine(ProgramData, "@_notes.txt"))), "mehelper did not rename the pending file");
                Assert.True(Desktop.WaitFor(() => ProgramProcesses().Any()), "the program did not come back");
            }
            finally
            {
                KillPrograms();
            }
        }

        [Fact]
        public void AnUpdateInTheLocalManifestIsNotFetchedAgain()
        {
            Directory.CreateDirectory(ProgramData);
            File.WriteAllText(Path.Combine(ProgramData, "manifest.mfl"), "upd001|1.01|upd001.txt\n");
            new MeUpdater().Run();
            Assert.True(Desktop.WaitFor(() => File.ReadAllText(serverLog).Contains("manifest.mfl")), "the web manifest was not read");
            Assert.DoesNotContain("upd001.dll", File.ReadAllText(serverLog));
            Assert.Equal("upd001|1.01|upd001.txt\n", File.ReadAllText(Path.Combine(ProgramData, "manifest.mfl")));
        }

        [Fact]
        public void OnlyFilesNamedLikePendingUpdatesHandOver()
        {
            Directory.CreateDirectory(ProgramData);
            File.WriteAllText(Path.Combine(ProgramData, "notes.txt"), "");
            Assert.False(new MeHelper(false, frmMain.g_TrialLicense).Run());
            File.WriteAllText(Path.Combine(ProgramData, "@_notes.txt"), "");
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Path.GetTempPath();
            try
            {
                Assert.True(new MeHelper(false, frmMain.g_TrialLicense).Run());
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }

        public void Dispose()
        {
            server.Kill();
            Environment.SetEnvironmentVariable("http_proxy", null);
            if (Directory.Exists(ProgramData))
            {
                Directory.Delete(ProgramData, true);
            }
        }
    }
}
