using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;


namespace CALRODOR
{
    /// <summary>
    /// Most-recently-used file list, newest first, kept under the MRU subkey of the per-user
    /// application registry key.
    /// </summary>
    class MRU
    {
        EventHandler MruClick;
        private Collection<string> items;
        //This property holds the list of MRU file names

        public Collection<string> Items
        {
            get { return items; }
        }
        private int maxItems = 12;

        /// <summary>
        /// This handler is attached to every menu item that UpdateMRUMenu builds.
        /// </summary>
        public MRU(EventHandler EvH)
        {
            MruClick = EvH;
        }

        public int MaxItems
        {
            get { return maxItems; }
            set { maxItems = value; }
        }
        public void Load()
        {
            // Load replaces the list, so Items stays null until Load has run.
            items = new Collection<string>();

            RegistryKey k = Application.UserAppDataRegistry.OpenSubKey("MRU");
            if (k != null)
            {
                RegistryKey s = k.OpenSubKey("Settings");

                if (s != null)
                {
                    // Save writes Max as an int, which the registry stores as a DWORD, so this
                    // cast matches it.
                    this.MaxItems = (int)s.GetValue("Max");
                }

                // Only values of the MRU key itself are read. Max lives in the Settings subkey, so
                // it never shows up among these names.
                string[] vlist = k.GetValueNames();
                foreach (string v in vlist)
                {
                    this.Items.Add(k.GetValue(v).ToString()); //add it.
                }
                k.Close();
            }

            // Trims to MaxItems - 1 entries, leaving room for one Insert. With Max 12 and 15
            // entries loaded, the last 4 go and 11 remain.
            while (this.Items.Count > (this.MaxItems - 1))
            {
                this.Items.RemoveAt(Items.Count - 1);
            }
        }


        public void Save()
        {
            //clear registry values beginning with the key name
            //e.g MRU is the reference key	then reset.

            RegistryKey k = Application.UserAppDataRegistry.OpenSubKey("MRU");
            if (k != null)
            {
                k.Close();
                // The handle is closed before the tree is deleted. Deleting the whole key means no
                // numbered values from an earlier, longer list survive the rewrite.
                Application.UserAppDataRegistry.DeleteSubKeyTree("MRU");
            }

            k = Application.UserAppDataRegistry.CreateSubKey("MRU");

            RegistryKey settings = k.CreateSubKey("Settings");

            settings.SetValue("Max", this.MaxItems);

            int itemCount = 0;
            foreach (string fileName in this.Items)
            {
                // Values are named by list position, so the newest file is stored as "0".
                k.SetValue(itemCount.ToString(), fileName);
                itemCount++;
            }

            k.Close();

        }
        // Insert or Delete switch 

        public void Insert(string fileName)
        {
            // Trimming before inserting keeps the list at most MaxItems long afterwards.
            while (this.Items.Count > (this.MaxItems - 1))
            {
                this.Items.RemoveAt(Items.Count - 1);
            }
            // An existing entry moves to the top instead of being listed twice.
            if (this.Items.Contains(fileName))
            {
                this.Items.Remove(fileName);
                this.Items.Insert(0, fileName);
            }
            else
            {
                this.Items.Insert(0, fileName);   //put it at the top
            }
            Save();
        }

        public void Remove(string fileName)
        {
            if (this.Items.Contains(fileName))
            {
                this.Items.Remove(fileName);
            }
            Save();

        }

        // Add MRU to menu

        //we need to cycle through a set of valid files

        public void UpdateMRUMenu(ToolStripMenuItem menuItem)
        {
            int m = 0; //this is used to count items in list
            List<string> del = new List<string>();    //used to track invalids

            if (this.Items != null)
            {
                //empty the MRU menu
                menuItem.DropDownItems.Clear();


                foreach (string i in this.Items)
                {
                    // Missing files get no menu item, and the number prefix counts only the items
                    // shown.
                    if (File.Exists(i))
                    {
                        //found one valid file in list
                        ToolStripMenuItem ei = new ToolStripMenuItem();
                        m += 1;

                        // The ampersand makes the digit an access key. The third shown file reads
                        // "&3 path".
                        ei.Text = "&" + m.ToString() + " " + i;
                        ei.Tag = i;
                        // The handler gets the full path from Tag. A null handler from the
                        // constructor throws here once a file exists.
                        ei.Click += this.MruClick.Invoke;

                        menuItem.DropDownItems.Add(ei);
                    }
                    else
                    {
                        del.Add(i); //add invalids to delete list

                    }
                }

                // Entries are removed after the loop because changing Items while enumerating it
                // throws. They are not written back until the next Save.
                foreach (var i in del)
                {
                    //remove any del list items from MRU list
                    this.Items.Remove(i);
                }


            }

        }
    }
}
