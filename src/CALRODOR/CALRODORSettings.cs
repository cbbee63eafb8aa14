/*
 * Exposes the application's settings as a property-grid object whose properties each persist
 * immediately through AppSettings' registry store, and also stores the window-arrange exclusion
 * list under its own registry subkey. Every property getter re-reads its stored value and caches
 * it in a backing field, and every setter writes the new value and raises PropertyChange with the
 * property's name, unless Reset is running. Reset assigns the default values, rebinds the grid,
 * and then raises one "Reset" notification. The enum converters at the end let the grid show and
 * accept each enum member's Description text instead of its member name.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Reflection;

using Microsoft.Win32;

using CALRODORManagerLib;

namespace CALRODOR
{
	/// <summary>
	/// Wraps AppSettings for display in a PropertyGrid, so editing a row in the grid calls the
	/// matching setter below, which writes straight to storage.
	/// </summary>
	internal class SettingsGrid
	{
		//Monitor changed properties
		public delegate void PropertyChangeHandler(object sender, string property);
		/// <summary>
		/// Listeners receive the changed property's name, or "Reset" once after Reset finishes;
		/// individual property names are not sent while InReset is true.
		/// </summary>
		public event PropertyChangeHandler PropertyChange;

		//Registry keys for exclude wiondows from autoarrange function
		private const string exWindowsSubKey = "Exclude Windows";
		private const string exWindowsSubKeyItemCaption = "Caption_";
		private const string exWindowsSubKeyItemClass = "Class_";
		private const string exWindowsSubKeyItemCount = "Count";

		/// <summary>
		/// Backing store for every property; getters and setters call Settings.Registry.GetKey and
		/// SetKey with a per-property value name.
		/// </summary>
		private AppSettings Settings;
		private PropertyGrid m_PropGrid;
		private frmMain _frmMain;
		/// <summary>
		/// Suppresses per-property PropertyChange events while Reset assigns its defaults, so
		/// listeners get a single "Reset" notice instead of one event per field.
		/// </summary>
		private bool InReset;

		/// <summary>
		/// Only stores the grid and the form and creates the settings store; the grid is not bound
		/// until Reset assigns SelectedObject.
		/// </summary>
		internal SettingsGrid(PropertyGrid pg, frmMain fMain)
		{
			_frmMain = fMain;
			m_PropGrid = pg;
			Settings = new AppSettings();
		}

		/// <summary>
		/// Restores defaults by going through the public setters, so each default is also written
		/// to storage; values not assigned here keep whatever is already stored.
		/// </summary>
		public void Reset()
		{
			// Must be set before the assignments below, because every setter checks it before
			// raising its own event.
			InReset = true;
			ATabPos = ActivateTabPositions.Middle;
			DockPosition = CALRODOR.DockPosition.Top;
			ABarSize = AppBarSize.Medium;
			AutoAlign = OnOff.On;
			WinKeyShow = OnOff.On;
			WinArrowKey = OnOff.On;
			WinTabKey = OnOff.On;
			WinSpaceKey = OnOff.On;
			WinNumKey = OnOff.On;
			AutoScroll = OnOff.On;
			AutoScrollStep = 100;
			MouseWheelScrollStep = 60;
			LicenseKey = "";
			// Rebinding the grid to this object makes it re-query every property and show the new
			// values.
			m_PropGrid.SelectedObject = this;
			m_PropGrid.Update();

			// Raised after the grid refresh and before InReset is cleared, so a handler that reads
			// properties sees the stored defaults.
			if (PropertyChange != null)
			{
				PropertyChange(this, "Reset");
			}
			InReset = false;
		}

		//Get windows to exclude from autoarrange
		internal void GetExcludes(WindowManager wm)
		{
			GU.PtrHOG();
			// Loop index starts at 1 below, matching the 1-based numbering SaveExcludes writes.
			int i = 0;
			//Get Exclude Windows sub key
			Microsoft.Win32.RegistryKey rkAppRoot = Application.UserAppDataRegistry;
			if (rkAppRoot != null)
			{
				// If the subkey does not exist yet, nothing is loaded and the manager's list is
				// left as it is.
				Microsoft.Win32.RegistryKey rkWinExclude = rkAppRoot.OpenSubKey(exWindowsSubKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
				//Get value, if it is there
				if (rkWinExclude != null)
				{
					// Count is written as an int by SaveExcludes, so the cast holds; a missing
					// Count gives 0 and the loop does not run.
					int i_Count = (int)rkWinExclude.GetValue(exWindowsSubKeyItemCount, 0);
					//Add each exclude window to manager
					for (i = 1; i <= i_Count; i++)
					{
						// A missing Caption_n or Class_n value comes back as an empty string
						// rather than null, so the manager always receives two strings.
						string s = (string)rkWinExclude.GetValue(exWindowsSubKeyItemCaption + i, "");
						string c = (string)rkWinExclude.GetValue(exWindowsSubKeyItemClass + i, "");
						wm.ExcludeFromArrangeWindowAdd(s, c, false);
					}
					rkWinExclude.Close();
				}

				rkAppRoot.Close();
			}

			GU.PtrDEF();
		}

		//Save existing excluded windows to registry
		internal void SaveExcludes(WindowManager wm)
		{
			GU.PtrHOG();
			// Counts only the entries actually written, so Count ends up equal to the number of
			// Caption/Class pairs saved.
			int i = 0;
			//Get Exclude Windows sub key
			Microsoft.Win32.RegistryKey rkAppRoot = Application.UserAppDataRegistry;
			if (rkAppRoot != null)
			{
				// Opens the existing subkey for writing, or creates it on first save, so later
				// reads in GetExcludes can find it.
				Microsoft.Win32.RegistryKey rkWinExclude = rkAppRoot.OpenSubKey(exWindowsSubKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
				//Create subkey if it is not there
				if (rkWinExclude == null)
					rkWinExclude = rkAppRoot.CreateSubKey(exWindowsSubKey);
				if (rkWinExclude != null)
				{
					//Add each entry to it from excluded list
					foreach (CALRODORManagerLib.WindowManager.WndExcludeInfo we in wm.ExcludeFromArrangeWnds)
					{
						// Only entries whose mode is mCaptionClass are saved; entries in any other
						// mode fall to the default case and are not written, so GetExcludes does
						// not restore them.
						CALRODORManagerLib.WindowManager.ExcludeMode emode = we.exMode;
						switch (emode)
						{
							case WindowManager.ExcludeMode.mCaptionClass:
							{
								// Pre-increment makes numbering start at 1. Example: modes
								// mCaptionClass, other, mCaptionClass write Caption_1/Class_1 and
								// Caption_2/Class_2, and Count becomes 2.
								i++;
								// Earlier values with indices above the new Count are not removed,
								// but GetExcludes never reads past Count, so they are ignored.
								rkWinExclude.SetValue(exWindowsSubKeyItemCaption + i, we.caption);
								rkWinExclude.SetValue(exWindowsSubKeyItemClass + i, we.className);
								break;
							}
							default:
							{
								break;
							}
						}
					}

					//Put count in
					rkWinExclude.SetValue(exWindowsSubKeyItemCount, i);
					rkWinExclude.Close();
				}
				rkAppRoot.Close();
			}

			GU.PtrDEF();
		}

		 

		/// <summary>
		/// Grid metadata: the category groups the row, and the converter shows each member's
		/// Description text in the drop-down.
		/// </summary>
		[DescriptionAttribute("Position of Actvitation Tab on the Desktop. The small tab that lowers the appbar when you move the mouse over it.")]
		[CategoryAttribute("Appbar Behavior"),
		DisplayName("Activation Tab Position"),TypeConverter(typeof(ActivateTabPositionsConverter)),
		BrowsableAttribute(true),ReadOnlyAttribute(false)]
    
		public ActivateTabPositions ATabPos
		{
			get{
				// The cached field is passed as the fallback argument and then replaced by the
				// result, so a fresh install reports Middle until something is stored.
				m_ATabPos = (ActivateTabPositions)Settings.Registry.GetKey("ATabPos", (int)m_ATabPos);
				return m_ATabPos;
			}
			set{
				// The value is cached and written before listeners are told, so a handler that
				// reads ATabPos gets the new value.
				m_ATabPos = value;
				Settings.Registry.SetKey("ATabPos", (int)m_ATabPos);
				if (PropertyChange != null && !InReset)
				{
					PropertyChange(this, "ATabPos");
				}
			}
		}
		/// <summary>
		/// Also acts as the first-run default that the getter passes to GetKey.
		/// </summary>
		private ActivateTabPositions m_ATabPos = ActivateTabPositions.Middle;

		 
		[DescriptionAttribute("Docking postion of the appbar on the desktop. You can dock it on the top or bottom of the desktop screen.")]
		[CategoryAttribute("Appbar Behavior"),
		DisplayName("Appbar Dock Position"),TypeConverter(typeof(DockPositionConverter)),
		BrowsableAttribute(true),ReadOnlyAttribute(false)]
		public DockPosition DockPosition
		{
			get{
				// Stored as its integer value; the cast back to DockPosition does not check that
				// the number is a defined member.
				m_DockPosition = (DockPosition)Settings.Registry.GetKey("DockPosition", (int)m_DockPosition);
				return m_DockPosition;
			}
			set{
				m_DockPosition = value;
				Settings.Registry.SetKey("DockPosition", (int)m_DockPosition);
				if (PropertyChange != null && !InReset)
				{
					PropertyChange(this, "DockPosition");
				}
			}
		}
		/// <summary>
		/// Has no initializer, so the first-run fallback is the enum's zero value.
		/// </summary>
		private DockPosition m_DockPosition;

		 
		[DescriptionAttribute("The rate at which the appbar slides up or down when activated/deactivated.")]
		[CategoryAttribute("Appbar Behavior"),
		DisplayName("Appbar Slide Speed"),
		BrowsableAttribute(true),ReadOnlyAttribute(false)]
		public int SlideSpeed
		{
			get{
				m_SlideSpeed = Settings.Registry.GetKey("SlideSpeed", m_SlideSpeed);
				return m_SlideSpeed;
			}
			set{
				// Zero or negative input is rejected with an error box, and both the cache and the
				// stored value stay as they were; no event is raised.
				if (value > 0)
				{
					m_SlideSpeed = value;
					Settings.Registry.SetKey("SlideSpeed", m_SlideSpeed);
					if (PropertyChange != null && !InReset)
					{
						PropertyChange(this, "SlideSpeed");
					}
				}
				else
				{
					System.Windows.Forms.MessageBox.Show("Value for Appbar Slide Speed must be greater than 0!", "CALRODOR Desktop 1.00",
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				}
			}
		}
		/// <summary>
		/// Fallback used until a speed has been stored; Reset does not assign this property.
		/// </summary>
		private int m_SlideSpeed = 60;

		 
		[DescriptionAttribute("The size (height) of the appbar on the desktop.")]
		[CategoryAttribute("Appbar Behavior"),
		DisplayName("Appbar Size"),TypeConverter(typeof(AppBarSizeConverter)),
		BrowsableAttribute(true),ReadOnlyAttribute(false)]
		public AppBarSize ABarSize
		{
			get{
				// Same read-through caching as the other enum properties, keyed "ABarSize".
				m_ABarSize = (AppBarSize)Settings.Registry.GetKey("ABarSize", (int)m_ABarSize);
				return m_ABarSize;
			}
			set{
				m_ABarSize = value;
				Settings.Registry.SetKey("ABarSize", (int)m_ABarSize);
				if (PropertyChange != null && !InReset)
				{
					PropertyChange(this, "ABarSize");
				}
			}
		}
		private AppBarSize m_ABarSize = AppBarSize.Medium;

		 
		[DescriptionAttribute("Display tool tips.")]
		[CategoryAttribute("Appbar Behavior"),
		DisplayName("TootlTips"),TypeConverter(typeof(OnOffConverter)),
		BrowsableAttribute(true),ReadOnlyAttribute(false)]
		public OnOff TootlTips
		{
			get{
				// The storage key uses the property's own spelling, so renaming the property
				// without keeping the key string would lose saved values.
				m_TootlTips = (OnOff)Settings.Registry.GetKey("TootlTips", (int)m_TootlTips);
				return m_TootlTips;
			}
			set{
				m_TootlTips = value;
				Settings.Registry.SetKey("TootlTips", (int)m_TootlTips);
				if (PropertyChange != null && !InReset)
				{
					PropertyChange(this, "TootlTips");
				}
			}
		}
		/// <summary>
		/// No initializer, so the first-run fallback is OnOff's zero value.
		/// </summary>
		private OnOff m_TootlTips;

		 
		[DescriptionAttribute("Automatically align resizeable windows when they are opened and keep them aligned.")]
		[CategoryAttribute("Appbar Behavior"),
		DisplayName("Auto Align Windows"),TypeConverter(typeof(OnOffConverter)),
		BrowsableAttribute(true),ReadOnlyAttribute(false)]
		public OnOff AutoAlign
		{
			get{
				// Reads the stored flag each time, so changes written elsewhere through the same
				// key show up on the next read.
				m_AutoAlign = (OnOff)Settings.Registry.GetKey("AutoAlign", (int)m_AutoAlign);
				return m_AutoAlign;
			}
			set{
				m_AutoAlign = value;
				Settings.Registry.SetKey("AutoAlign", (int)m_AutoAlign);
				if (PropertyChange != null && !InReset)
				{
					PropertyChange(this, "AutoAlign");
				}
			}
		}
		private OnOff m_AutoAlign = OnOff.On;

		 
		/// <summary>
		/// Stored as an int (1 or 0) in the settings store and exposed as a bool; the setter also
		/// mirrors it into the current user's Run key.
		/// </summary>
		[DescriptionAttribute("Run when Windows starts up.")]
		[CategoryAttribute("Appbar Behavior"),
		DisplayName("Load On Windows Start"),TypeConverter(typeof(OnOff)),
		BrowsableAttribute(true),ReadOnlyAttribute(false)]
		public bool LoadOnStart
		{
			get{
				m_LoadOnStart = Settings.Registry.GetKey("LoadOnStart", m_LoadOnStart);
				// Any nonzero stored number counts as true.
				if (m_LoadOnStart != 0) return true;else return false;
			}
			set{
				// Converts the bool to 1 or 0 before storing it, keeping the stored form numeric
				// like the other settings.
				m_LoadOnStart = value?1:0;
				Settings.Registry.SetKey("LoadOnStart", m_LoadOnStart);
				try
				{
					// The value is always deleted first (the false argument means no error if it
					// is absent) and then re-added only when enabling, so turning it off leaves no
					// Run entry behind.
					RegistryKey rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
					rk.DeleteValue("CALRODOR Desktop", false);
					if (value) rk.SetValue("CALRODOR Desktop", Application.ExecutablePath.ToString());
					rk.Close();
				}
				catch
				{};
			}
		}
		/// <summary>
		/// Defaults to 1, so before anything is stored the getter reports true.
		/// </summary>
		private int m_LoadOnStart = 1;

		#region HotKeys
		 
		/// <summary>
		/// Each hot-key property only stores its on/off flag and raises an event; acting on the
		/// flag is left to the PropertyChange handlers.
		/// </summary>
		[DescriptionAttribute("Shows the appbar when you press and then release the Windows key.")]
		[CategoryAttribute("Hot Keys"),
		DisplayName("Windows Key"),TypeConverter(typeof(OnOffConverter)),
		BrowsableAttribute(true),ReadOnlyAttribute(false)]
		public OnOff WinKeyShow
		{
			get{
				m_WinKeyShow = (OnOff)Settings.Registry.GetKey("WinKeyShow", (int)m_WinKeyShow);
				return m_WinKeyShow;
			}
			set{
				m_WinKeyShow = value;
				Settings.Registry.SetKey("WinKeyShow", (int)m_WinKeyShow);
				if (PropertyChange != null && !InReset)
				{
					PropertyChange(this, "WinKeyShow");
				}
			}
		}
		private OnOff m_WinKeyShow = OnOff.On;

		 
		[DescriptionAttribute("Used to move to left or right between apps on the appbar.")]
		[CategoryAttribute("Hot Keys"),
		DisplayName("Windows-Arrow Keys"),TypeConverter(typeof(OnOffConverter)),
		BrowsableAttribute(true),ReadOnlyAttribute(false)]
		public OnOff WinArrowKey
		{
			get{
				// Same cache-and-refresh pattern as WinKeyShow, keyed "WinArrowKey".
				m_WinArrowKey = (OnOff)Settings.Registry.GetKey("WinArrowKey", (int)m_WinArrowKey);
				return m_WinArrowKey;
			}
			set{
				m_WinArrowKey = value;
				Settings.Registry.SetKey("WinArrowKey", (int)m_WinArrowKey);
				if (PropertyChange != null && !InReset)
				{
					PropertyChange(this, "WinArrowKey");
				}
			}
		}
		private OnOff m_WinArrowKey = OnOff.On;

		 
		[DescriptionAttribute("Used to cycle between apps on the appbar.")]
		[CategoryAttribute("Hot Keys"),DisplayName("Win-Tab Key"),TypeConverter(typeof(OnOffConverter)),
		BrowsableAttribute(true),ReadOnlyAttribute(false)]
		public OnOff WinTabKey
		{
			get{
				// Same pattern, keyed "WinTabKey"; Reset turns it on.
				m_WinTabKey = (OnOff)Settings.Registry.GetKey("WinTabKey", (int)m_WinTabKey);
				return m_WinTabKey;
			}
			set{
				m_WinTabKey = value;
				Settings.Registry.SetKey("WinTabKey", (int)m_WinTabKey);
				if (PropertyChange != null && !InReset)
				{
					PropertyChange(this, "WinTabKey");
				}
			}
		}
		private OnOff m_WinTabKey = OnOff.On;

		 
		[DescriptionAttribute("Used to show the appbar.")]
		[CategoryAttribute("Hot Keys"),
		DisplayName("Win-Space Key"),TypeConverter(typeof(OnOffConverter)),
		BrowsableAttribute(true),ReadOnlyAttribute(false)]
		public OnOff WinSpaceKey
		{
			get{
				// Same pattern, keyed "WinSpaceKey".
				m_WinSpaceKey = (OnOff)Settings.Registry.GetKey("WinSpaceKey", (int)m_WinSpaceKey);
				return m_WinSpaceKey;
			}
			set{
				m_WinSpaceKey = value;
				Settings.Registry.SetKey("WinSpaceKey", (int)m_WinSpaceKey);
				if (PropertyChange != null && !InReset)
				{
					PropertyChange(this, "WinSpaceKey");
				}
			}
		}
		private OnOff m_WinSpaceKey = OnOff.On;

		 
		[DescriptionAttribute("Used to activate and set focus windows on the appbar. e.g. If you press the Windows key and the 1 key, the first window on the appbar will activate. ")]
		[CategoryAttribute("Hot Keys"),
		DisplayName("Win-Num Keys"),TypeConverter(typeof(OnOffConverter)),
		BrowsableAttribute(true),ReadOnlyAttribute(false)]
		public OnOff WinNumKey
		{
			get{
				// Same pattern, keyed "WinNumKey".
				m_WinNumKey = (OnOff)Settings.Registry.GetKey("WinNumKey", (int)m_WinNumKey);
				return m_WinNumKey;
			}
			set{
				m_WinNumKey = value;
				Settings.Registry.SetKey("WinNumKey", (int)m_WinNumKey);
				if (PropertyChange != null && !InReset)
				{
					PropertyChange(this, "WinNumKey");
				}
			}
		}
		private OnOff m_WinNumKey = OnOff.On;
		#endregion

		 
		[DescriptionAttribute("Automatically scroll the appbar contents when the mouse is on the left or right edge of the appbar window.")]
		[CategoryAttribute("Scrolling"),
		DisplayName("Auto Scroll"),TypeConverter(typeof(OnOffConverter)),
		BrowsableAttribute(true),ReadOnlyAttribute(false)]
		public OnOff AutoScroll
		{
			get{
				// Same read-through pattern; Reset sets this to On together with a step of 100.
				m_AutoScroll = (OnOff)Settings.Registry.GetKey("AutoScroll", (int)m_AutoScroll);
				return m_AutoScroll;
			}
			set{
				m_AutoScroll = value;
				Settings.Registry.SetKey("AutoScroll", (int)m_AutoScroll);
				if (PropertyChange != null && !InReset)
				{
					PropertyChange(this, "AutoScroll");
				}
			}
		}
		private OnOff m_AutoScroll = OnOff.On;

		 
		[DescriptionAttribute("The rate at which the appbar scrolls contents during autoscroll.")]
		[CategoryAttribute("Scrolling"),
		DisplayName("Auto Scroll Step Size"),
		BrowsableAttribute(true),ReadOnlyAttribute(false)]
		public int AutoScrollStep
		{
			get{
				m_AutoScrollStep = Settings.Registry.GetKey("AutoScrollStep", m_AutoScrollStep);
				return m_AutoScrollStep;
			}
			set{
				// Only positive steps are accepted; zero or negative input shows an error and
				// leaves the stored step unchanged.
				if (value > 0)
				{
					m_AutoScrollStep = value;
					Settings.Registry.SetKey("AutoScrollStep", m_AutoScrollStep);
					if (PropertyChange != null && !InReset)
					{
						PropertyChange(this, "AutoScrollStep");
					}
				}
				else
				{
					System.Windows.Forms.MessageBox.Show("Value for Auto Scroll Step Size must be greater than 0!", "CALRODOR Desktop 1.00",
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				}
			}
		}
		private int m_AutoScrollStep = 100;

		 
		/// <summary>
		/// Marked read-only, so the grid displays the key but does not let the user edit it there;
		/// code can still assign it.
		/// </summary>
		[DescriptionAttribute("License Key obtained by registering at http://www.product-registration.example")]
		[CategoryAttribute("License"),
		DisplayName("License Key"),ReadOnlyAttribute(true),
		BrowsableAttribute(true)]
		public string LicenseKey
		{
			get{
				m_LicenseKey = Settings.Registry.GetKey("LicenseKey", m_LicenseKey);
				return m_LicenseKey;
			}
			set{
				// An empty string is rejected with an error box, and the previous key stays both
				// cached and stored.
				if (value != "")
				{
					m_LicenseKey = value;
					Settings.Registry.SetKey("LicenseKey", m_LicenseKey);
					if (PropertyChange != null && !InReset)
					{
						PropertyChange(this, "LicenseKey");
					}
				}
				else
				{
					System.Windows.Forms.MessageBox.Show("Value for LicenseKey cannot be blank!", "CALRODOR Desktop 1.00",
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				}
			}
		}
		/// <summary>
		/// Shown as the key until a real value has been stored.
		/// </summary>
		private string m_LicenseKey = "TRIAL LICENSE";

		 
		[DescriptionAttribute("The rate at which the appbar scrolls contents when you spin the mouse wheel.")]
		[CategoryAttribute("Scrolling"),
		DisplayName("Mouse Wheel Scroll Step Size"),
		BrowsableAttribute(true),ReadOnlyAttribute(false)]
		public int MouseWheelScrollStep
		{
			get{
				m_MouseWheelScrollStep = Settings.Registry.GetKey("MouseWheelScrollStep", m_MouseWheelScrollStep);
				return m_MouseWheelScrollStep;
			}
			set{
				// Same positive-only rule as the other step sizes; Reset sets it to 60.
				if (value > 0)
				{
					m_MouseWheelScrollStep = value;
					Settings.Registry.SetKey("MouseWheelScrollStep", m_MouseWheelScrollStep);
					if (PropertyChange != null && !InReset)
					{
						PropertyChange(this, "MouseWheelScrollStep");
					}
				}
				else
				{
					System.Windows.Forms.MessageBox.Show("Value for Mouse Wheel Scroll Step Size must be greater than 0!", "CALRODOR Desktop 1.00",
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				}
			}
		}
		private int m_MouseWheelScrollStep = 60;
	}

	#region "Type Converter classes"
	/// <summary>
	/// Maps AppBarSize members to and from their Description text for the grid; the four converters
	/// after it use the same logic for other enums.
	/// </summary>
	internal class AppBarSizeConverter : EnumConverter
	{
		/// <summary>
		/// Kept from the constructor so the reflection calls below can look up fields on the
		/// converted enum type.
		/// </summary>
		private Type _enumType;
        
		public AppBarSizeConverter(Type type) : base(type) 
		{
			_enumType = type;
		}
        
		/// <summary>
		/// Only string output is offered, which is what the grid needs for display.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			return destType == typeof(string);
		}
        
		/// <summary>
		/// Looks up the member's name, then that field's DescriptionAttribute; a member without one
		/// is shown by its name via ToString.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			// Enum.GetName returns null for a number that is not a defined member, and GetField
			// then throws instead of returning a field.
			FieldInfo fi = _enumType.GetField(Enum.GetName(_enumType, value)); 
			DescriptionAttribute dna = 
				(DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute)); 

			if(dna != null) 
				return dna.Description; 
			else 
				return value.ToString();
		}
		
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
		{
			return srcType == typeof(string);
		}
        
		/// <summary>
		/// Reverses ConvertTo: text matching a member's Description gives that member; otherwise
		/// the text is parsed as a member name.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) 
		{
			// Scans the public fields, and any field without a DescriptionAttribute is skipped by
			// the null check; the comparison is exact and case-sensitive.
			foreach (FieldInfo fi in _enumType.GetFields()) 
			{ 
				DescriptionAttribute dna = 
					(DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute)); 

				if ((dna != null) && ((string)value == dna.Description))
					return Enum.Parse(_enumType, fi.Name); 
			} 

			// Text that matches neither a description nor a member name makes Enum.Parse throw,
			// which the grid reports as an invalid value.
			return Enum.Parse(_enumType, (string)value); 
		} 
	}

	/// <summary>
	/// Same description-based mapping, used by the Activation Tab Position row.
	/// </summary>
	internal class ActivateTabPositionsConverter : EnumConverter 
	{ 
		private Type _enumType; 
     
		public ActivateTabPositionsConverter(Type type) : base(type) 
		{ 
			_enumType = type; 
		} 
     
		public override bool CanConvertTo( ITypeDescriptorContext context, Type destType) 
		{ 
			return destType == typeof(string); 
		} 
     
		public override object ConvertTo( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType) 
		{ 
			// A member without a description falls back to its plain name.
			FieldInfo fi = _enumType.GetField(Enum.GetName(_enumType, value)); 
			DescriptionAttribute dna = 
				(DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute)); 

			if(dna != null) 
				return dna.Description; 
			else 
				return value.ToString(); 
		} 
     
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType) 
		{ 
			return srcType == typeof(string); 
		} 
     
		/// <summary>
		/// A description match wins; otherwise the text is parsed as a member name.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) 
		{ 
			foreach (FieldInfo fi in _enumType.GetFields()) 
			{ 
				DescriptionAttribute dna = 
					(DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute)); 

				if ((dna != null) && ((string)value == dna.Description))
					return Enum.Parse(_enumType, fi.Name); 
			} 

			return Enum.Parse(_enumType, (string)value); 
		} 
	}

	/// <summary>
	/// Same description-based mapping for whichever enum type it is constructed with.
	/// </summary>
	internal class YesNoConverter : EnumConverter 
	{ 
		private Type _enumType; 
     
		public YesNoConverter(Type type) : base(type) 
		{ 
			_enumType = type; 
		} 
     
		public override bool CanConvertTo( ITypeDescriptorContext context, Type destType) 
		{ 
			return destType == typeof(string); 
		} 
     
		public override object ConvertTo( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType) 
		{ 
			FieldInfo fi = _enumType.GetField(Enum.GetName(_enumType, value)); 
			DescriptionAttribute dna = 
				(DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute)); 

			if(dna != null) 
				return dna.Description; 
			else 
				return value.ToString(); 
		} 
     
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType) 
		{ 
			return srcType == typeof(string); 
		} 
     
		/// <summary>
		/// Parses exact description text first, then member names; unknown text throws.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) 
		{ 
			foreach (FieldInfo fi in _enumType.GetFields()) 
			{ 
				DescriptionAttribute dna = 
					(DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute)); 

				if ((dna != null) && ((string)value == dna.Description))
					return Enum.Parse(_enumType, fi.Name); 
			} 

			return Enum.Parse(_enumType, (string)value); 
		} 
	}

	/// <summary>
	/// Used by the on/off rows (tool tips, auto align, hot keys, auto scroll) to show OnOff members
	/// by description.
	/// </summary>
	internal class OnOffConverter : EnumConverter 
	{ 
		private Type _enumType; 
     
		public OnOffConverter(Type type) : base(type) 
		{ 
			_enumType = type; 
		} 
     
		public override bool CanConvertTo( ITypeDescriptorContext context, Type destType) 
		{ 
			return destType == typeof(string); 
		} 
     
		public override object ConvertTo( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType) 
		{ 
			FieldInfo fi = _enumType.GetField(Enum.GetName(_enumType, value)); 
			DescriptionAttribute dna = 
				(DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute)); 

			if(dna != null) 
				return dna.Description; 
			else 
				return value.ToString(); 
		} 
     
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType) 
		{ 
			return srcType == typeof(string); 
		} 
     
		/// <summary>
		/// Grid input such as a member's description maps back to that member; anything else goes
		/// through Enum.Parse.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) 
		{ 
			foreach (FieldInfo fi in _enumType.GetFields()) 
			{ 
				DescriptionAttribute dna = 
					(DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute)); 

				if ((dna != null) && ((string)value == dna.Description))
					return Enum.Parse(_enumType, fi.Name); 
			} 

			return Enum.Parse(_enumType, (string)value); 
		} 
	}

	/// <summary>
	/// Converter for the Appbar Dock Position row.
	/// </summary>
	internal class DockPositionConverter : EnumConverter 
	{ 
		private Type _enumType; 
     
		public DockPositionConverter(Type type) : base(type) 
		{ 
			_enumType = type; 
		} 
     
		public override bool CanConvertTo( ITypeDescriptorContext context, Type destType) 
		{ 
			return destType == typeof(string); 
		} 
     
		public override object ConvertTo( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType) 
		{ 
			FieldInfo fi = _enumType.GetField(Enum.GetName(_enumType, value)); 
			DescriptionAttribute dna = 
				(DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute)); 

			if(dna != null) 
				return dna.Description; 
			else 
				return value.ToString(); 
		} 
     
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType) 
		{ 
			return srcType == typeof(string); 
		} 
     
		/// <summary>
		/// Same two-step match as the other converters: Description text first, then the member
		/// name.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) 
		{ 
			foreach (FieldInfo fi in _enumType.GetFields()) 
			{ 
				DescriptionAttribute dna = 
					(DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute)); 

				if ((dna != null) && ((string)value == dna.Description))
					return Enum.Parse(_enumType, fi.Name); 
			} 

			return Enum.Parse(_enumType, (string)value); 
		} 
	}
	#endregion
}
