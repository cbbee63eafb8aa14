using Microsoft.Win32;
using System;
using System.Windows.Forms;

namespace CALRODOR
{
    /// <summary>
    /// Wrapper over the per-user application registry key. Every value, numbers included, is stored
    /// as a string.
    /// </summary>
    class clsRegistry
    {

        RegistryKey key;

        public clsRegistry()
        {
            key = Application.UserAppDataRegistry;
        }

        public String GetKey(String keyName, String defVal = "")
        {
            String s = (String)key.GetValue(keyName, defVal);
            return s;
        }
        public int GetKey(String keyName, int defVal = 0)
        {
            // A stored string that is not a number makes Convert.ToInt32 throw.
            String s = (String)key.GetValue(keyName, defVal.ToString());
            return Convert.ToInt32(s);
        }
        public void SetKey(String keyName, String keyValue = "")
        {
            key.SetValue(keyName, keyValue);
        }
        public void SetKey(String keyName, int keyValue = 0)
        {
            key.SetValue(keyName, keyValue.ToString());
        }
    }
}
