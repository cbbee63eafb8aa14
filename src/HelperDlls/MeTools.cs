using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

namespace HelperDlls
{
    class MeTools
    {
        static string ApplicationFolder = Application.StartupPath + "\\";
        string mn = "aag9786";
        string hasLicense = "false";

        public MeTools(bool fhasLicense)
        {
            if (fhasLicense) { hasLicense = "true"; }
        }

        public void Run()
        {
            string AssyVersion = GetProductVersion();
            string lDebug = "false";

            MeUtils.ExecDllNoLock(ApplicationFolder + "metools.dll", "MeTools.Tools", mn + "|" + AssyVersion + "|" + lDebug);
        }

        string GetProductVersion()
        {
            // Find this executables own version
            //
            string AssyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(thisAssembly.Location);
            string productVersion = fileVersionInfo.ProductVersion;

            return AssyVersion;
        }
    }
}
