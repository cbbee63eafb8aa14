// Stand-in for one update of the update server. MeUpdater downloads upd001.dll and upd001.txt
// into the temp folder and calls the first public method of ProcLib.proc with the magic number.
// The update leaves its new file in the program-data folder as a pending "@_" file, which
// mehelper.exe puts in place at the next start.
using System;
using System.IO;

namespace ProcLib
{
    public class proc
    {
        public bool Install(string magicNumber)
        {
            if (magicNumber != "aag9786")
            {
                return false;
            }
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CALRODOR");
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(Path.GetTempPath(), "upd001.txt"), Path.Combine(folder, "@_upd001.txt"), true);
            return true;
        }
    }
}
