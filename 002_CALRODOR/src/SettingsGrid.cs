using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace CALRODOR
{
    /// <summary>
    /// Object shown in the PropertyGrid. Each getter reads the registry, using the field as the
    /// default, and each setter writes the registry and then raises PropertyChange. Registry value
    /// names equal the property names, so renaming one orphans users' saved values.
    /// </summary>
    class SettingsGrid
    {
        /// <summary>
        /// The string is the changed property's name, or "Reset" after Reset.
        /// </summary>
        public delegate void PropertyChangeHandler(System.Object sender, string property); //its based on this delegate
        public event PropertyChangeHandler PropertyChange; //an object instance of the delegate

        private AppSettings Settings;

        System.Windows.Forms.PropertyGrid m_PropGrid;  // The PropertyGrid that displays this class
        const string exWindowsSubKey = "Exclude Windows";
        const string exWindowsSubKeyItemCaption = "Caption_";
        const string exWindowsSubKeyItemClass = "Class_";
        const string exWindowsSubKeyItemCount= "Count";

        /// <summary>
        /// True while Reset assigns defaults, so setters store values without raising one event per
        /// property.
        /// </summary>
        bool InReset;

        public SettingsGrid(System.Windows.Forms.PropertyGrid pg)
        {
            m_PropGrid = pg;
            Settings = new CALRODOR.AppSettings();
     
        }

   
        /// <summary>
        /// Writes every default below to the registry, then raises a single "Reset" event in place
        /// of one event per property.
        /// </summary>
        public void Reset()
        {
            this.InReset = true;

            this.ATabPos = ActivateTabPositions.Middle;
            this.DockPosition = CALRODOR.DockPosition.Top;
            this.ABarSize = AppBarSize.Medium;
            this.AutoAlign = OnOff.On;

            this.WinKeyShow = OnOff.On;
            this.WinArrowKey = OnOff.On;
            this.WinTabKey = OnOff.On;
            this.WinSpaceKey = OnOff.On;
            this.WinNumKey = OnOff.On;
       
            this.AutoScroll = OnOff.On;
            this.AutoScrollStep = 100;

            this.MouseWheelScrollStep = 60;

            this.LicenseKey = "";
                 
            // Reassigning SelectedObject makes the grid read every property again, now from the
            // registry.
            m_PropGrid.SelectedObject = this;
            m_PropGrid.Update();

            if (PropertyChange != null) //check that there calls to the even in other routines
            {
                PropertyChange(this, "Reset");
            }

            // Cleared only after the Reset event, so setters called from its handlers raise no
            // events either.
            this.InReset = false;
        }   //reset

        /// <summary>
        /// The initial value is only the fallback used while the registry holds no ATabPos value.
        /// </summary>
        ActivateTabPositions m_ATabPos = ActivateTabPositions.Middle;
        [Browsable(true)]
        [DisplayName("Activation Tab Position")]
        [TypeConverterAttribute(typeof(ActivateTabPositionsConverter))]
        [Category("Appbar Behavior")]
        [Description("Position of Actvitation Tab on the Desktop. The small tab that lowers the appbar when you move the mouse over it.")]
        [ReadOnly(false)]
        public ActivateTabPositions ATabPos
        {
            // Reads hit the registry every time, and the field keeps the last value read. A stored
            // number outside the enum is cast without a check and comes back as that raw value.
            get { m_ATabPos = (ActivateTabPositions)Settings.Registry.GetKey("ATabPos", (int)m_ATabPos); return m_ATabPos; }
            set
            {
                m_ATabPos = value;
                // Stored as the enum's integer, written as a string by clsRegistry.
                Settings.Registry.SetKey("ATabPos", (int)m_ATabPos);
         
                // Setters raise PropertyChange only outside Reset.
                if (PropertyChange != null && (this.InReset != true))
                {
                    PropertyChange(this, "ATabPos");
           
                }
            }


        } //ATabPos
        /// <summary>
        /// No initializer, so with nothing stored the getter returns the enum member whose value is
        /// 0. The same holds for every OnOff property below.
        /// </summary>
        DockPosition m_DockPosition;
        [Browsable(true)]
        [DisplayName("Appbar Dock Position")]
        [Description("Docking postion of the appbar on the desktop. You can dock it on the top or bottom of the desktop screen.")]
        [TypeConverterAttribute(typeof(DockPosition))]
        [ReadOnly(false)]
        [Category("Appbar Behavior")]
        public DockPosition DockPosition
        {
            get { m_DockPosition = (DockPosition)Settings.Registry.GetKey("DockPosition", (int)m_DockPosition); return m_DockPosition; }
            set { m_DockPosition = value;
            Settings.Registry.SetKey("DockPosition", (int)m_DockPosition);

            if (PropertyChange != null && (this.InReset != true))
            {
                PropertyChange(this, "DockPosition");

            }
            } //set
        } // DockPosition

        int m_SlideSpeed = 60;
        [Browsable(true)]
        [Category("Appbar Behavior")]
        [DisplayName("Appbar Slide Speed")]
        [Description("The rate at which the appbar slides up or down when activated/deactivated.")]
        [ReadOnly(false)]
        public int SlideSpeed
        {
            get
            {
                m_SlideSpeed = Settings.Registry.GetKey("SlideSpeed", m_SlideSpeed);

                return m_SlideSpeed;
            }
            set
            {
                // Zero and negative speeds are ignored. The field and the registry keep the old
                // value, and no event is raised.
                if (value > 0)
                {
                    m_SlideSpeed = value;
                    Settings.Registry.SetKey("SlideSpeed", m_SlideSpeed);

                    if (PropertyChange != null && (this.InReset != true))
                    {
                        PropertyChange(this, "SlideSpeed");

                    }

                }
            }
        } //SlideSpeed

        AppBarSize m_ABarSize = AppBarSize.Medium;
        [Category("Appbar Behavior")]
        [Description("The size (height) of the appbar on the desktop.")]
        [TypeConverterAttribute(typeof(AppBarSize))]
        [ReadOnly(false)]
        [Browsable(true)]
        [DisplayName("Appbar Size")]
        public AppBarSize ABarSize
        {
            get { m_ABarSize = (AppBarSize)Settings.Registry.GetKey("ABarSize", (int)m_ABarSize); return m_ABarSize; }
            set { m_ABarSize = value;
            Settings.Registry.SetKey("ABarSize", (int)m_ABarSize);

            if (PropertyChange != null && (this.InReset != true))
            {
                PropertyChange(this, "ABarSize");

            }
            }  // set
        } //Appbar

        /// <summary>
        /// Stored under the name TootlTips, spelled as it stands. Changing the spelling would drop
        /// saved settings.
        /// </summary>
        OnOff m_TootlTips;
        [Category("Appbar Behavior")]
        [Browsable(true)]
        [Description("Display tool tips.")]
        [TypeConverterAttribute(typeof(OnOff))]
        [DisplayName("TootlTips")]
        [ReadOnly(false)]
        public OnOff TootlTips
        {
            get
            {
                m_TootlTips = (OnOff)Settings.Registry.GetKey("TootlTips", (int)m_TootlTips);
                return m_TootlTips;
            }
            set
            {
                m_TootlTips = value;
                Settings.Registry.SetKey("TootlTips", (int)m_TootlTips);

                if (PropertyChange != null && (this.InReset != true))
                {
                    PropertyChange(this, "TootlTips");

                }
            }

        } //TootlTips
        OnOff m_AutoAlign;
        [Browsable(true)]
        [DisplayName("Auto Align Windows")]
        [Description("Automatically align resizeable windows when they are opened and keep them aligned.")]
        [TypeConverterAttribute(typeof(OnOff))]
        [ReadOnly(false)]
        [Category("Appbar Behavior")]
        public OnOff AutoAlign
        {
            get
            {
                m_AutoAlign = (OnOff)Settings.Registry.GetKey("AutoAlign", (int)m_AutoAlign);
                return m_AutoAlign;
            }
            set
            {
                m_AutoAlign = value;
                Settings.Registry.SetKey("AutoAlign", (int)m_AutoAlign);

                if (PropertyChange != null && (this.InReset != true))
                {
                    PropertyChange(this, "AutoAlign");

                }
            }

        } //AutoAlign


        OnOff m_WinKeyShow;

        [Category("Hot Keys")]
        [Browsable(true)]
        [TypeConverterAttribute(typeof(OnOff))]
        [ReadOnly(false)]
        [DisplayName("Windows Key")]
        [Description("Shows the appbar when you press and then release the Windows key.")]
        public OnOff WinKeyShow
        {
            get
            {
                m_WinKeyShow = (OnOff)Settings.Registry.GetKey("WinKeyShow", (int)m_WinKeyShow);
                return m_WinKeyShow;
            }
            set
            {
                m_WinKeyShow = value;
                Settings.Registry.SetKey("WinKeyShow", (int)m_WinKeyShow);

                if (PropertyChange != null && (this.InReset != true))
                {
                    PropertyChange(this, "WinKeyShow");

                }
            }

        } //WinKeyShow

        OnOff m_WinArrowKey;
        [Browsable(true)]
        [Category("Hot Keys")]
        [DisplayName("Windows-Arrow Keys")]
        [Description("Used to move to left or right between apps on the appbar.")]
        [TypeConverterAttribute(typeof(OnOff))]
        [ReadOnly(false)]
        public OnOff WinArrowKey
        {
            get
            {
                m_WinArrowKey = (OnOff)Settings.Registry.GetKey("WinArrowKey", (int)m_WinArrowKey);
                return m_WinArrowKey;
            }
            set
            {
                m_WinArrowKey = value;
                Settings.Registry.SetKey("WinArrowKey", (int)m_WinArrowKey);

                if (PropertyChange != null && (this.InReset != true))
                {
                    PropertyChange(this, "WinArrowKey");

                }
            }


        } //WinArrowKey

        OnOff m_WinTabKey;
        [Browsable(true)]
        [DisplayName("Win-Tab Key")]
        [Description("Used to cycle between apps on the appbar.")]
        [TypeConverterAttribute(typeof(OnOff))]
        [ReadOnly(false)]
        [Category("Hot Keys")]
        public OnOff WinTabKey
        {
            get
            {
                m_WinTabKey = (OnOff)Settings.Registry.GetKey("WinTabKey", (int)m_WinTabKey);
                return m_WinTabKey;
            }
            set
            {
                m_WinTabKey = value;
                Settings.Registry.SetKey("WinTabKey", (int)m_WinTabKey);

                if (PropertyChange != null && (this.InReset != true))
                {
                    PropertyChange(this, "WinTabKey");

                }
            }

        } //WinTabKey

        OnOff m_WinSpaceKey;
        [Browsable(true)]
        [DisplayName("Win-Space Key")]
        [Description("Used to show the appbar.")]
        [TypeConverterAttribute(typeof(OnOff))]
        [ReadOnly(false)]
        [Category("Hot Keys")]

        public OnOff WinSpaceKey
        {
            get
            {
                m_WinSpaceKey = (OnOff)Settings.Registry.GetKey("WinSpaceKey", (int)m_WinSpaceKey);
                return m_WinSpaceKey;
            }
            set
            {
                m_WinSpaceKey = value;
                Settings.Registry.SetKey("WinSpaceKey", (int)m_WinSpaceKey);

                if (PropertyChange != null && (this.InReset != true))
                {
                    PropertyChange(this, "WinSpaceKey");

                }
            }

        } //WinSpaceKey

        OnOff m_WinNumKey;
        [Browsable(true)]
        [DisplayName("Win-Num Keys")]
        [Description("Used to activate and set focus windows on the appbar. e.g. If you press the Windows key and the 1 key, the first window on the appbar will activate. ")]
        [TypeConverterAttribute(typeof(OnOff))]
        [ReadOnly(false)]
        [Category("Hot Keys")]
        public OnOff WinNumKey
        {
            get
            {
                m_WinNumKey = (OnOff)Settings.Registry.GetKey("WinNumKey", (int)m_WinNumKey);
                return m_WinNumKey;
            }
            set
            {
                m_WinNumKey = value;
                Settings.Registry.SetKey("WinNumKey", (int)m_WinNumKey);

                if (PropertyChange != null && (this.InReset != true))
                {
                    PropertyChange(this, "WinNumKey");

                }
            }
        } //WinNumKey

        OnOff m_AutoScroll;

        [Category("Scrolling")]
        [DisplayName("Auto Scroll")]
        [Description("Automatically scroll the appbar contents when the mouse is on the left or right edge of the appbar window.")]
        [Browsable(true)]
        [ReadOnly(false)]
        [TypeConverterAttribute(typeof(OnOff))]
        public OnOff AutoScroll
        {
            get
            {
                m_AutoScroll = (OnOff)Settings.Registry.GetKey("AutoScroll", (int)m_AutoScroll);
                return m_AutoScroll;
            }
            set
            {
                m_AutoScroll = value;
                Settings.Registry.SetKey("AutoScroll", (int)m_AutoScroll);

                if (PropertyChange != null && (this.InReset != true))
                {
                    PropertyChange(this, "AutoScroll");

                }
            }

        } //AutoScroll


        /// <summary>
        /// 100 matches the value Reset assigns.
        /// </summary>
        int m_AutoScrollStep = 100;
        [Browsable(true)]
        [Category("Scrolling")]
        [DisplayName("Auto Scroll Step Size")]
        [Description("The rate at which the appbar scrolls contents during autoscroll.")]
        [ReadOnly(false)]
        public int AutoScrollStep
        {
            get
            {
                m_AutoScrollStep = Settings.Registry.GetKey("AutoScrollStep", m_AutoScrollStep);

                return m_AutoScrollStep;
            }
            set
            {
                // Values of zero or less are ignored, as with SlideSpeed.
                if (value > 0)
                {
                    m_AutoScrollStep = value;
                    Settings.Registry.SetKey("AutoScrollStep", m_AutoScrollStep);

                    if (PropertyChange != null && (this.InReset != true))
                    {
                        PropertyChange(this, "AutoScrollStep");

                    }

                }
            }
        } //AutoScrollStep

        /// <summary>
        /// "TRIAL LICENSE" is returned while no LicenseKey value is stored.
        /// </summary>
        string m_LicenseKey = "TRIAL LICENSE";
        /// <summary>
        /// Read-only in the grid, so users can see the key but not edit it there. Only code assigns
        /// it.
        /// </summary>
        [Browsable(true)]
        [Category("License")]
        [DisplayName("License Key")]
        [Description("License Key obtained by registering at http://www.licensing.example")]
        [ReadOnly(true)]
        public string LicenseKey
        {
            get
            {
                m_LicenseKey = Settings.Registry.GetKey("LicenseKey", m_LicenseKey);

                return m_LicenseKey;
            }
            set
            {
                // An empty string is ignored, so this setter cannot clear a stored key.
                if (value != "")
                {
                    m_LicenseKey = value;
                    Settings.Registry.SetKey("LicenseKey", m_LicenseKey);

                    if (PropertyChange != null && (this.InReset != true))
                    {
                        PropertyChange(this, "LicenseKey");

                    }

                }
            }

        } //LicenseKey



        /// <summary>
        /// 60 matches the value Reset assigns.
        /// </summary>
        int m_MouseWheelScrollStep = 60;
        [Browsable(true)]
        [DisplayName("Mouse Wheel Scroll Step Size")]
        [Category("Scrolling")]
        [Description("The rate at which the appbar scrolls contents when you spin the mouse wheel.")]
        [ReadOnly(false)]
        public int MouseWheelScrollStep
        {
            get
            {
                m_MouseWheelScrollStep = Settings.Registry.GetKey("MouseWheelScrollStep", m_MouseWheelScrollStep);

                return m_MouseWheelScrollStep;
            }
            set
            {
                // Values of zero or less are ignored, as with SlideSpeed.
                if (value > 0)
                {
                    m_MouseWheelScrollStep = value;
                    Settings.Registry.SetKey("MouseWheelScrollStep", m_MouseWheelScrollStep);

                    if (PropertyChange != null && (this.InReset != true))
                    {
                        PropertyChange(this, "MouseWheelScrollStep");

                    }

                }
            }

        } //MouseWheelScrollStep

    } //class
} //namespace
