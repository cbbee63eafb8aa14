// Stand-in for the product's mehelper.exe. Started by MeHelper with: magic number, process name,
// "@_Rename", the program's exe file name, licence flag and key. It waits for the named process
// to end, renames each pending "@_name" file in the program-data folder to "name", and starts the
// program again.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

static class Program
{
    const string MagicNumber = "aag9786";

    static int Main(string[] args)
    {
        if (args.Length < 4 || args[0] != MagicNumber || args[2] != "@_Rename")
        {
            return 1;
        }
        int self = Process.GetCurrentProcess().Id;
        for (int waited = 0; waited < 300; waited++)
        {
            bool running = false;
            foreach (Process p in Process.GetProcessesByName(args[1]))
            {
                running |= p.Id != self;
            }
            if (!running)
            {
                break;
            }
            Thread.Sleep(100);
        }
        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CALRODOR");
        foreach (string pending in Directory.GetFiles(folder, "@_*"))
        {
            string target = Path.Combine(folder, Path.GetFileName(pending).Substring(2));
            File.Delete(target);
            File.Move(pending, target);
        }
        Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, args[3]));
        return 0;
    }
}
