using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

namespace HelperDlls
{
    static class MeUtils
    {
        // Is our application running.
        // Assumes any running is what we are looking for.
        // Won't work in multitasking multiple identical program instances.
        //
        public static bool IsRunning(string AppName)
        {
            Process[] localByName = Process.GetProcessesByName(AppName);
            if (localByName.Length > 0) { return true; }
            return false;
        }
        
        // True if not permissions to in current folder
        //
        public static bool NeedsPermissionsFolder(string FolderPath)
        {
            bool needsIt = false;
            try
            {
                File.WriteAllText(FolderPath + "test.txt", "test");
                File.Delete(FolderPath + "test.txt");
            }
            catch
            {
                needsIt = true;
            }
            return (needsIt);
        }

        public static bool ExecApp(string AppExeFileName, string CommandLine, bool Elevate = false, bool Wait = false)
        {
            bool Success = false;
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.UseShellExecute = Wait;
            startInfo.FileName = AppExeFileName;
            startInfo.Arguments = CommandLine;
            if (Elevate)
            {
                startInfo.Verb = "runas";
                startInfo.UseShellExecute = true;
            }
            else
            {
                startInfo.UseShellExecute = Wait;
            }
            try
            {
                Process.Start(startInfo);
                Success = true;
            }
            catch
            {
            }
            return Success;
        }

        public static bool ExecDllNoLock(string fileName, string className, string dparams)
        {
            bool showRet = false;
            try
            {
                // This let's us execute the DLL file, and still update it
                //
                byte[] file = File.ReadAllBytes(fileName);
                Assembly clsLibAssy = Assembly.Load(file);
                Type proc = clsLibAssy.GetType(className);
                // Instance our procLib class
                object clsLibModule = Activator.CreateInstance(proc);
                MethodInfo[] methods = proc.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                showRet = (bool)methods[0].Invoke(clsLibModule, new object[] { dparams });
            }
            catch
            { }
            return showRet;
        }
    }
}
