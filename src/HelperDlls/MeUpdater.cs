using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Reflection;
using WebIO;

namespace HelperDlls
{
    class MeUpdater
    {
        static string magicNumber = "aag9786";
        static string className = "ProcLib.proc";
        static string updateListFileName = "manifest.mfl";
        static string URL = "http://updates.example/updates/";
        const char CHAR_CR = '\n';
        const char CHAR_PIPE = '|';
        const char CHAR_COMMA = ',';

        static string ProgramDataFolder;

        public void Run()
        {
            // Don't try if already running
            //
            if (!MeUpdater.PrevInstance())
            {
                try
                {
                    ProgramDataFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\CALRODOR\\";
                    bool didGetOne = false;
                    string localFile = "", webFile = "";
                    string tempFolder = Path.GetTempPath();

                    // Setup our max filesize to download at a time at 10k
                    //
                    webdata.chunkSize = 10240;

                    // Make sure our path exists
                    //
                    if (!Directory.Exists(ProgramDataFolder)) { Directory.CreateDirectory(ProgramDataFolder); }

                    // Get our local list of files already installed
                    // If file doesn't exist, create
                    if (!File.Exists(ProgramDataFolder + updateListFileName)) { File.WriteAllText(ProgramDataFolder + updateListFileName, ""); }
                    localFile = File.ReadAllText(ProgramDataFolder + updateListFileName);
                    //
                    // Read the web manifest
                    //
                    webFile = WebIO.webdata.readFromWeb(URL, updateListFileName);
                    webFile = webFile.Replace("\r", "");

                    // Did we actually get a web file?
                    //
                    if (webFile != null)
                    {
                        if (webFile != "")
                        {
                            char[] lineSep = new char[1];
                            char[] fileSep = new char[1];
                            string[] lines;

                            lineSep[0] = CHAR_CR;
                            lines = webFile.Split(lineSep);

                            foreach (string line in lines)
                            {
                                fileSep[0] = CHAR_PIPE;
                                string[] fileInfo;

                                fileInfo = line.Split(fileSep);
                                // Is it already in our manifest? There each entry starts a line with its name
                                // and a pipe.
                                //
                                if (!(CHAR_CR + localFile).Contains(CHAR_CR + fileInfo[0] + CHAR_PIPE))
                                {
                                    didGetOne = false;

                                    // Download the primary part of a zip/dll update
                                    //
                                    string webFolder, fileDll;
                                    string[] files;

                                    webFolder = fileInfo[0] + "/";
                                    fileDll = fileInfo[0] + ".dll";
                                    fileSep[0] = CHAR_COMMA;
                                    files = fileInfo[2].Split(fileSep);
                                    if (WebIO.webdata.downloadFromWeb(URL + webFolder, fileDll, tempFolder))
                                    {
                                        // Download any extensions if we have some
                                        //
                                        foreach (string rfile in files)
                                        {
                                            didGetOne = true;
                                            if (!WebIO.webdata.downloadFromWeb(URL + webFolder, rfile, tempFolder))
                                            {
                                                didGetOne = false;
                                                break;
                                            }
                                        }
                                        // Did we get the needed files
                                        //
                                        if (didGetOne)
                                        {
                                            if (!ExecDllNoLock(tempFolder + fileDll))
                                            {
                                                break;
                                            }
                                            // Add to our local manifest
                                            //
                                            StreamWriter sw = File.AppendText(ProgramDataFolder + updateListFileName);
                                            sw.WriteLine(line);
                                            sw.Close();
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        bool ExecDll(string fileName)
        {
            bool showRet = false;
            try
            {
                Assembly clsLibAssy = Assembly.LoadFrom(fileName);
                Type proc = clsLibAssy.GetType(className);
                // Instance our procLib class
                object clsLibModule = Activator.CreateInstance(proc);
                MethodInfo[] methods = proc.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                showRet = (bool)methods[0].Invoke(clsLibModule, new object[] { magicNumber });
            }
            catch
            { }
            return showRet;
        }

        bool ExecDllNoLock(string fileName)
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
                showRet = (bool)methods[0].Invoke(clsLibModule, new object[] { magicNumber });
            }
            catch
            { }
            return showRet;
        }

        // Brings forward our first running program, and sets focus to it
        //
        [DllImport("user32.dll")] static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")] static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll")] static extern bool IsIconic(IntPtr hWnd);

        public static bool PrevInstanceSetFocus()
        {
            Process thisProc = Process.GetCurrentProcess();
            //
            // Find other processes named the same thing as we are
            //
            Process[] otherProcs = Process.GetProcessesByName(thisProc.ProcessName);
            if (otherProcs.Length > 1)
            {
                int i = 0;
                while (i < otherProcs.Length)
                {
                    if (otherProcs[i].Id != thisProc.Id)
                    {
                        IntPtr hWnd = otherProcs[i].MainWindowHandle;
                        if (IsIconic(hWnd))
                        {
                            ShowWindowAsync(hWnd, 9);
                        }
                        SetForegroundWindow(hWnd);
                        return (true);
                    }
                    i += 1;
                }
            }
            return (false);
        }

        public static bool PrevInstance()
        {
            Process thisProc = Process.GetCurrentProcess();
            //
            // Find other processes named the same thing as we are
            //
            Process[] otherProcs = Process.GetProcessesByName(thisProc.ProcessName);
            if (otherProcs.Length > 1)
            {
                int i = 0;
                while (i < otherProcs.Length)
                {
                    if (otherProcs[i].Id != thisProc.Id)
                    {
                        return (true);
                    }
                    i += 1;
                }
            }
            return (false);
        }
    }
}
