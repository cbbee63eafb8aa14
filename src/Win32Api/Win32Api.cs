using System;

using System.Runtime.InteropServices;
using CALRODOR;
using Win32Api;

using System.Windows.Forms;

namespace Win32Api
{
    // This structure is what we use to pass the state information for the specific key into the API.
    struct KeyStateInfo
    {
        private Keys _key;
        private bool _isPressed;
        private bool _isToggled;

        // Creates a new Instance of key information
        public KeyStateInfo(Keys key, bool ispressed, bool istoggled)
        {
            _key = key;
            _isPressed = ispressed;
            _isToggled = istoggled;
        }

        // The default instance of key state information
        public static KeyStateInfo Default
        {
            get
            {
                return new KeyStateInfo(Keys.None, false, false);
            }
        }

        // Reports which key the state information refers to
        public Keys Key
        {
            get
            {
                return _key;
            }
        }

        // Reports if the key has been pressed.
        public bool IsPressed
        {
            get
            {
                return _isPressed;
            }
        }

        // Reports if the key has been toggled.
        public bool IsToggled
        {
            get
            {
                return _isToggled;
            }
        }
    }

    // This class provides methods relating to the keyboard
    class KeyboardInfo
    {
        /// <summary>
        /// GetKeyState reports the key state as seen by this thread's message queue, so it may
        /// differ from the physical key at the moment of the call.
        /// </summary>
        [DllImport("user32", EntryPoint = "GetKeyState")]
        private static extern short GetKeyState(int vKey);
        // The only constructor for KeyboardInfo... you can't create this object
        // since there is no good reason to; it doesn't have instance members anyway.
        private KeyboardInfo()
        {
        }

        /// <summary>
        /// Gets the state of the specified key. [NOT ASYNCHRONOUS]
        /// </summary>
        /// <param name="key">
        /// The key you wish to get the state of, using a member of 
        /// System.Windows.Forms.Keys enumeration.
        /// </param>
        /// <returns>
        /// A structure containing the key state information needed.
        /// </returns>
        /// <example>
        /// 	KeyStateInfo enterKeyState = Win32API.KeyboardInfo.GetKeyState(Keys.Enter);
        ///	if ( enterKeyState.IsPressed == True ) MessageBox.Show( "Enter Key is pressed" );
        /// </example>
        public static KeyStateInfo GetKeyState(Keys key)
        {
            // After receiving the return, decipher what it means and place it in the structure.
            short keyState = GetKeyState((int)key);
            // BitConverter follows machine byte order; on a little-endian machine index 1 holds
            // the high byte, where GetKeyState reports "down", and index 0 the low byte, whose
            // lowest bit is the toggle bit (a key held down also sets its high bits).
            byte[] keyStateInfo = BitConverter.GetBytes(keyState);

            // Determine if the key is pressed
            bool isPressed = keyStateInfo[1] > 0;

            // Determine if the key is toggled    
            bool isToggled = (keyStateInfo[0] & 1) > 0;

            // Return a new key state info instance WITH this information

            return new KeyStateInfo(key, isPressed, isToggled);
        }
    }//  Keyboard

    class TaskBar
    {
        //handle stuff
        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("shell32.dll")]
        public static extern uint SHAppBarMessage(uint dwMessage, ref APPBARDATA pData);

        //appbarmessages enumeration
        public enum AppBarMessages
        {
            /// <summary>
            /// These members take implicit values 0 to 10 from their order, and those values are
            /// sent as message numbers, so inserting or reordering members changes which message is
            /// sent.
            /// </summary>
            New,                    // ABM_NEW = 0x0
            Remove,                 // ABM_REMOVE = 0x1
            QueryPos,               // ABM_QUERYPOS = 0x2
            SetPos,                 // ABM_SETPOS = 0x3
            GetState,               // ABM_GETSTATE = 0x4
            GetTaskBarPos,          // ABM_GETTASKBARPOS = 0x5
            Activate,               // ABM_ACTIVATE = 0x6
            GetAutoHideBar,         // ABM_GETAUTOHIDEBAR = 0x7
            SetAutoHideBar,         // ABM_SETAUTOHIDEBAR = 0x8
            WindowPosChanged,       // ABM_WINDOWPOSCHANGED = 0x9
            SetState,               // ABM_SETSTATE = 0xA (XP only)
        }
        public enum AppBarStates
        {
            AutoHide = 0x01,
            AlwaysOnTop = 0x2
        }
        //rectangle structure
        public struct RECT
        {
            public uint left;
            public uint top;
            public uint right;
            public uint bottom;
        }

        //APPBARDATA structure
        public struct APPBARDATA
        {
            /// <summary>
            /// The field order must stay as it is, because the struct goes to shell32 by reference
            /// and cbSize is taken from its marshalled size.
            /// </summary>
            public uint cbSize;
            public IntPtr hWnd;
            public uint uCallbackMessage;
            public uint uEdge;
            public RECT rc;
            public int lParam; // message specific
        }
        //taskbar class is required
        const string TaskBarClass = "Shell_TrayWnd";

        public static void SetTaskbarState(AppBarStates mode)
        {
            APPBARDATA msgData = new APPBARDATA();
            // cbSize must be set before the call, since the shell reads the structure according to
            // this size.
            msgData.cbSize = (uint)Marshal.SizeOf(msgData);
            msgData.hWnd = FindWindow(TaskBarClass, null);
            // Values from AppBarStates combine as bits, so AutoHide | AlwaysOnTop sends 3.
            msgData.lParam = (int)mode;
            SHAppBarMessage((uint)AppBarMessages.SetState, ref msgData);

        }

        public static int GetTaskbarState()
        {
            APPBARDATA msgData = new APPBARDATA();
            msgData.cbSize = (uint)Marshal.SizeOf(msgData);
            msgData.hWnd = FindWindow(TaskBarClass, null);
            return (int)SHAppBarMessage((int)AppBarMessages.GetState, ref msgData);

        }

        public static bool IsAutoHide()
        {
            int state = GetTaskbarState();
            // Bit 0x1 is auto-hide: 0 (no bits) and 2 (always-on-top only) give false, while 1, 3
            // or any other value give true.
            if (state == 0x0 | state == 0x2)
            { return false; }
            else
                return true;
        }
        public static void Hide()
        {
            IntPtr handle;
            handle = FindWindow(TaskBarClass, null);
            WinAPI.SetWindowPos(handle, 0, 0, 0, 0, WinAPI.SWP_HIDEWINDOW);
        }

        public static void Show()
        {
            IntPtr handle;
            handle = FindWindow(TaskBarClass, null);
            WinAPI.SetWindowPos(handle, 0, 0, 0, 0, WinAPI.SWP_SHOWWINDOW);
        }


    }

    class DoEvents
    {
        public static void Once()
        {
            System.Windows.Forms.Application.DoEvents();
        }

        // converts seconds argument to miliseconds
        public static void Seconds(int seconds)
        {
            // convert seconds to miliseconds
            int miliseconds = seconds * 1000;

            // forward args to miliseconds method
            Milliseconds(miliseconds);
        }

        // same as above only takes an int as miliseconds argument
        public static void Milliseconds(int miliseconds)
        {
            // determine how many loops neccesary; 1 loop equals 15 ms
            int loops = miliseconds / 15;

            // process the event queue
            // sleep every 15 miliseconds to emulate wm_timer_ticks
            // while the message queue is in this loop, the onscreen form becomes unresponsive
            // however, doevents allows it to execute while in said loop
            for (int i = 0; i < loops; i++)
            {
                // This can run other event handlers, including ones that call back into this wait,
                // before the sleep resumes.
                System.Windows.Forms.Application.DoEvents();

                // Only whole 15 ms steps are waited; 100 ms gives 6 loops or 90 ms, and anything
                // under 15 ms or negative gives no loops at all.
                System.Threading.Thread.Sleep(15);
            }

            // This final pass means messages are processed at least once even when the loop runs
            // zero times.
            System.Windows.Forms.Application.DoEvents();
        }
    }

    /// <summary>
    /// Unlike DoEvents, this blocks the calling thread without processing messages, so a window on
    /// that thread stops responding for the whole wait.
    /// </summary>
    class Sleep
    {
        // converts seconds to miliseconds in Sleep.Miliseconds()
        public static void Seconds(int seconds)
        {
            // convert seconds to miliseconds
            int miliseconds = seconds * 1000;

            // forwards to miliseconds overload
            Sleep.Milliseconds(miliseconds);
        }

        // same as above but takes int as miliseconds argument
        public static void Milliseconds(int miliseconds)
        {
            // pause the thread for the neccesary time
            System.Threading.Thread.Sleep(miliseconds);

        }
    }
}
