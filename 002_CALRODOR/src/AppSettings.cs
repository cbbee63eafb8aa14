using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CALRODOR;

namespace CALRODOR
{
    class AppSettings : System.ComponentModel.Component
    {

        public clsRegistry Registry;
        public MRU MRUs;

        private EventHandler MruClick;

        public AppSettings()
        {
            // Only the registry wrapper is created here. Every SettingsGrid property reads and
            // writes through it.
            Registry = new clsRegistry();

        }

        private void LoadState(object sender, RegistryKey key)
        {
        }

        private void SaveState(object sender, RegistryKey key)
        {
        }

        public void SetMruClickEvent(EventHandler mruEventH)
        {
        }


        PersistWindowState m_windowState;

        private void MruMenuItem_Click(object sender, EventArgs e)
        {
        }
 
    }
}
