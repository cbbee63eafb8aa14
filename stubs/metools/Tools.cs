// Stand-in for the product's tools plug-in metools.dll. MeTools loads it and calls the first
// public method of MeTools.Tools with "magic|version|debug"; it checks the magic number and
// answers whether it matched.
using System;

namespace MeTools
{
    public class Tools
    {
        public bool Run(string parameters)
        {
            string[] parts = parameters.Split('|');
            bool matched = parts[0] == "aag9786";
            Console.WriteLine("MeTools.Tools run: version " + (parts.Length > 1 ? parts[1] : "?") + ", magic number " + (matched ? "matched" : "refused"));
            return matched;
        }
    }
}
