using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

namespace HelperDlls
{
    class MeHelper
    {
        static string ProgramDataFolder;
        static string ApplicationFolder = Application.StartupPath + "\\";
        static string Helper = "mehelper.exe";
        static string mn = "aag9786";
        static string AppExe = Environment.GetCommandLineArgs()[0];
        bool hasLicense = false;
        string LicenseKey = "TRIAL LICENSE";

        public  MeHelper(bool fhasLicense, string fLicenseKey)
        {
            this.hasLicense = fhasLicense;
            this.LicenseKey = fLicenseKey;
        }

        public bool Run()
        {
            bool didRenameWork = false;
            bool asAdmin = false;
            ProgramDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\CALRODOR\\";
            try
            {
                var renameFilesList = Directory.GetFiles(ProgramDataFolder, "@_*");
                if (renameFilesList.GetLength(0) > 0)
                {
                    // Check if we need to run mehelper.exe as admin
                    //
                    Process thisProc = Process.GetCurrentProcess();
                    string commandLine = mn + " " + thisProc.ProcessName + " @_Rename " + Path.GetFileName(AppExe) + " " + this.hasLicense + " " + this.LicenseKey;

                    if (MeUtils.NeedsPermissionsFolder(""))
                    {
                        asAdmin = true;
                    }
                    //
                    // Run mehelper.exe to rename the pending application files
                    //
                    MeUtils.ExecApp(Helper, commandLine, asAdmin);
                    //
                    // Helper started
                    //
                    didRenameWork = true;
                }
            }
            catch (DirectoryNotFoundException)
            {
            }
            return didRenameWork;
        }
    }
}
