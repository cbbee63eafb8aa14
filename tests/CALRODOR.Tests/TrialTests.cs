using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using CALRODOR;
using Xunit;

namespace CALRODOR.Tests
{
    /// <summary>
    /// The trial store behind the splash, kept in two encrypted files; here in a folder of
    /// the test's own so the running program's store is not touched.
    /// </summary>
    public class TrialStoreTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "trial-" + Guid.NewGuid().ToString("N"));

        public TrialStoreTests()
        {
            Directory.CreateDirectory(dir);
        }

        private clsTrial Trial()
        {
            var trial = new clsTrial(frmMain.g_AppNameAndVer, 30, 120);
            trial.HideFilePath_01 = Path.Combine(dir, "a.pdl");
            typeof(clsTrial).GetField("_HideFilePath_02", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(trial, Path.Combine(dir, "b.scx"));
            return trial;
        }

        [Fact]
        public void FirstStartWritesBothFilesEncryptedAndTheNextCountsARun()
        {
            Assert.Equal(30, Trial().DaysToExpiration());
            foreach (string file in new[] { "a.pdl", "b.scx" })
            {
                string raw = Encoding.UTF8.GetString(File.ReadAllBytes(Path.Combine(dir, file)));
                Assert.DoesNotContain(";30;120;", raw);
                Assert.Contains(";30;120;", FileEncrypt.FileReadWrite.ReadFile(Path.Combine(dir, file)));
            }
            clsTrial second = Trial();
            Assert.Equal(30, second.DaysToExpiration());
            Assert.Equal(119, second._RunsInTrial);
            Assert.Contains(";30;119;", FileEncrypt.FileReadWrite.ReadFile(Path.Combine(dir, "a.pdl")));
        }

        [Fact]
        public void AMissingOrDifferingFileEndsTheTrial()
        {
            Trial().DaysToExpiration();
            FileEncrypt.FileReadWrite.WriteFile(Path.Combine(dir, "b.scx"), "1;30;120;1;");
            Assert.Equal(0, Trial().DaysToExpiration());
            File.Delete(Path.Combine(dir, "b.scx"));
            Assert.Equal(0, Trial().DaysToExpiration());
        }

        [Fact]
        public void UsedUpRunsEndTheTrial()
        {
            Trial().DaysToExpiration();
            string stored = FileEncrypt.FileReadWrite.ReadFile(Path.Combine(dir, "a.pdl")).Replace(";30;120;", ";30;0;");
            FileEncrypt.FileReadWrite.WriteFile(Path.Combine(dir, "a.pdl"), stored);
            FileEncrypt.FileReadWrite.WriteFile(Path.Combine(dir, "b.scx"), stored);
            Assert.Equal(0, Trial().DaysToExpiration());
        }

        [Fact]
        public void AKeyOutsideTheTableIsRefused()
        {
            Assert.False(Trial().KeyValid("ABCDE-FGHIJ-KLMNO-PQRST-UVWXY"));
            Assert.False(Trial().KeyValid("TRIAL LICENSE"));
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }
    }

    /// <summary>
    /// The trial in the running program: the splash.
    /// </summary>
    public partial class DesktopTests
    {
        [Fact]
        public void TheRunningTrialCountsThirtyDaysAndRefusesATypedWrongKey()
        {
            Assert.Equal(30, desk.Ui(() => desk.Main.TrialInfo._DaysLeft));
            desk.Messages.Clear();
            frmSplash splash = desk.Ui(() =>
            {
                var s = new frmSplash(desk.Main);
                s.ShowAsDlg(desk.Main);
                Desktop.Field<TextBox>(s, "txtLicense").Text = "ABCDE-FGHIJ-KLMNO-PQRST-UVWXY";
                s.btnOK.PerformClick();
                return s;
            });
            Assert.Contains(desk.Messages, m => m.Contains("invalid License Key"));
            Assert.False(desk.Ui(() => desk.Main.hasLicense));
            Assert.Equal(frmMain.g_TrialLicense, desk.Ui(() => desk.Main.AppSettings.LicenseKey));
            Assert.StartsWith("Not Registered", desk.Ui(() => Desktop.Field<LinkLabel>(splash, "lblReg").Text));
            desk.Ui(() => splash.Close());
        }
    }
}
