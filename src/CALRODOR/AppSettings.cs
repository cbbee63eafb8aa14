using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;
using Microsoft.Win32;

namespace CALRODOR
{

	class AppSettings : Component
    {
        public clsRegistry Registry;
        public MRU MRUs;
        EventHandler MruClick;
        PersistWindowState m_windowState;

        public AppSettings()
        {
            Registry =  new clsRegistry();
        }

        public AppSettings(Form frmMain)
        {
            Registry = new clsRegistry();
        }

        void LoadState(object sender, RegistryKey key)
        {
        }

                void SaveState(object sender, RegistryKey key)
        {
        }

        public void SetMruClickEvent(EventHandler mruEventH)
        {
        }

        void MruMenuItem_Click(object sender, EventArgs e)
        {
        }
    }

    class MRU
    {
        EventHandler MruClick;
        Collection<string> items;
        int maxItems = 12;

        public MRU(EventHandler EvH)
        {
            MruClick = EvH;
        }

        public Collection<string> Items
        {
            get { return items; }
        }

        public int MaxItems
        {
            get { return maxItems; }
            set { maxItems = value; }
        }

        public void Load()
        {
            items = new Collection<string>();
            RegistryKey MRUKey;

            MRUKey = Application.UserAppDataRegistry.OpenSubKey("MRU");
            if (MRUKey != null)
            {
                RegistryKey SettingsKey;
                string[] keyNameArr;

                SettingsKey = MRUKey.OpenSubKey("Settings");
                if (SettingsKey != null)
                {
                    MaxItems = (int)SettingsKey.GetValue("Max");
                    SettingsKey.Close();
                }
                keyNameArr = MRUKey.GetValueNames();
                foreach (string keyName in keyNameArr)
                {
                    Items.Add(MRUKey.GetValue(keyName).ToString());
                }
                MRUKey.Close();
            }
            while (Items.Count > MaxItems - 1)
            {
                Items.RemoveAt(Items.Count - 1);
            }
        }

        public void Save()
        {
            RegistryKey MRUKey;

            MRUKey = Application.UserAppDataRegistry.OpenSubKey("MRU");
            if (MRUKey != null)
            {
                MRUKey.Close();
                Application.UserAppDataRegistry.DeleteSubKeyTree("MRU");
            }
            MRUKey = Application.UserAppDataRegistry.CreateSubKey("MRU");
            RegistryKey SettingsKey;
            SettingsKey = MRUKey.CreateSubKey("Settings");
            SettingsKey.SetValue("Max", MaxItems);
            SettingsKey.Close();
            int i = 0;
            foreach (string Item in Items)
            {
                MRUKey.SetValue(i.ToString(), Item);
                i++;
            }
            MRUKey.Close();
        }

        public void Insert(string fileName)
        {
            while (Items.Count > MaxItems - 1)
            {
                Items.RemoveAt(Items.Count - 1);
            }
            if (Items.Contains(fileName))
            {
                Items.Remove(fileName);
                Items.Insert(0, fileName);
            }
            else
            {
                Items.Insert(0, fileName);
            }
            Save();
        }

        public void Remove(string fileName)
        {
            if (Items.Contains(fileName))
            {
                Items.Remove(fileName);
            }
            Save();
        }

        public void UpdateMRUMenu(ToolStripMenuItem menuItem)
        {
            Collection<string> checkItems = new Collection<string>();
            int in_Count = 0;

            if (Items != null)
            {
                menuItem.DropDownItems.Clear();
                foreach (string Item in Items)
                {
                    if (System.IO.File.Exists(Item)) //Check if File exists in my local filesystem
                    {
                        ToolStripMenuItem newMenu = new ToolStripMenuItem();
                        in_Count += 1;
                        newMenu.Text = "&" + in_Count.ToString() + " " + Item;
                        newMenu.Tag = Item;
                        newMenu.Click += new EventHandler(MruClick);
                        menuItem.DropDownItems.Add(newMenu);
                    }
                    else
                    {
                        checkItems.Add(Item); //Collect it in a second list to be removed
                    }
                }
                foreach (string Item in checkItems)
                {
                    Items.Remove(Item); //Cleanup the list
                }
            }
        }
    }

    class clsRegistry
    {
        // Opened again for each read and write: under Mono, closing any handle of a key makes
        // every other open handle of it unusable, and SettingsGrid closes its own.
        private RegistryKey key
        {
            get { return Application.UserAppDataRegistry; }
        }

        public // Constructor initializes private member.
            clsRegistry()
        {
        }

        public // Registry Get and Set procedures
        string GetKey(string keyName, string defVal = "")
        {
            string dataStr = (string)key.GetValue(keyName, defVal);
            return dataStr;
        }

        public int GetKey(string keyName, int defVal = 0)
        {
            string dataStr = (string)key.GetValue(keyName, defVal.ToString());
            return Convert.ToInt32(dataStr);
        }

        public void SetKey(string keyName, string keyValue = "")
        {
            key.SetValue(keyName, keyValue);
        }

        public void SetKey(string keyName, int keyValue = 0)
        {
            key.SetValue(keyName, keyValue.ToString());
        }
    }
}
