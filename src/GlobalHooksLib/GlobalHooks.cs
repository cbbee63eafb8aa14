using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GlobalHooksLib
{
	/// <summary>
	/// One Windows hook of a given type, installed by Start and removed by Stop. The procedure
	/// passes every call on to the next hook unless OnHook answers that it swallowed it.
	/// </summary>
	internal class Hook
	{
		internal delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);
		internal delegate bool HookHandler(IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")] private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);
		[DllImport("user32.dll")] private static extern bool UnhookWindowsHookEx(IntPtr hhk);
		[DllImport("user32.dll")] private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

		private int _hookType;
		private bool _global;
		private IntPtr _hHook = IntPtr.Zero;
		// Held here so the collector keeps the delegate that native code calls.
		private HookProc _proc;
		private HookHandler _onHook;

		/// <summary>
		/// A global hook sees every thread's input (the low-level hooks); otherwise the hook is
		/// set on the calling thread only.
		/// </summary>
		internal Hook(int hookType, bool global, HookHandler onHook)
		{
			_hookType = hookType;
			_global = global;
			_onHook = onHook;
			_proc = new HookProc(HookCallback);
		}

		public void Start()
		{
			if (_hHook == IntPtr.Zero)
			{
				IntPtr hMod = Marshal.GetHINSTANCE(typeof(Hook).Module);
#pragma warning disable 618
				uint threadId = _global ? 0 : (uint)AppDomain.GetCurrentThreadId();
#pragma warning restore 618
				_hHook = SetWindowsHookEx(_hookType, _proc, hMod, threadId);
			}
		}

		public void Stop()
		{
			if (_hHook != IntPtr.Zero)
			{
				UnhookWindowsHookEx(_hHook);
				_hHook = IntPtr.Zero;
			}
		}

		private IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
		{
			if (nCode >= 0 && _onHook != null && _onHook(wParam, lParam))
			{
				return new IntPtr(1);
			}
			return CallNextHookEx(_hHook, nCode, wParam, lParam);
		}
	}

	/// <summary>
	/// Low-level keyboard and mouse hooks: every key press and release and every wheel turn on
	/// the desktop, whichever window has the focus. A KeyDown or KeyUp handler that sets Handled
	/// swallows the key.
	/// </summary>
	internal class GlobalHooksInt
	{
		private const int WH_KEYBOARD_LL = 13;
		private const int WH_MOUSE_LL = 14;
		private const int WM_KEYDOWN = 0x0100;
		private const int WM_KEYUP = 0x0101;
		private const int WM_SYSKEYDOWN = 0x0104;
		private const int WM_SYSKEYUP = 0x0105;
		private const int WM_MOUSEWHEEL = 0x020A;

		[StructLayout(LayoutKind.Sequential)]
		private struct KBDLLHOOKSTRUCT
		{
			public int vkCode;
			public int scanCode;
			public int flags;
			public int time;
			public IntPtr dwExtraInfo;
		}

		[StructLayout(LayoutKind.Sequential)]
		private struct MSLLHOOKSTRUCT
		{
			public Win32Api.POINT pt;
			public int mouseData;
			public int flags;
			public int time;
			public IntPtr dwExtraInfo;
		}

		public event MouseEventHandler MouseWheel;
		public event KeyEventHandler KeyDown;
		public event KeyPressEventHandler KeyPress;
		public event KeyEventHandler KeyUp;

		private Hook _keyboard;
		private Hook _mouse;

		public GlobalHooksInt()
		{
			_keyboard = new Hook(WH_KEYBOARD_LL, true, new Hook.HookHandler(KeyboardHook));
			_mouse = new Hook(WH_MOUSE_LL, true, new Hook.HookHandler(MouseHook));
		}

		public void Start()
		{
			_keyboard.Start();
			_mouse.Start();
		}

		public void Stop()
		{
			_keyboard.Stop();
			_mouse.Stop();
		}

		private bool KeyboardHook(IntPtr wParam, IntPtr lParam)
		{
			KBDLLHOOKSTRUCT kb = (KBDLLHOOKSTRUCT)Marshal.PtrToStructure(lParam, typeof(KBDLLHOOKSTRUCT));
			Keys key = (Keys)kb.vkCode;
			int msg = wParam.ToInt32();
			KeyEventArgs e = new KeyEventArgs(key);
			if (msg == WM_KEYDOWN || msg == WM_SYSKEYDOWN)
			{
				if (KeyDown != null)
				{
					KeyDown(this, e);
				}
				// Space, digits and letters carry their character in their key code.
				if (KeyPress != null && !e.Handled && ((key >= Keys.D0 && key <= Keys.Z) || key == Keys.Space))
				{
					KeyPressEventArgs p = new KeyPressEventArgs((char)kb.vkCode);
					KeyPress(this, p);
					e.Handled = p.Handled;
				}
			}
			else if ((msg == WM_KEYUP || msg == WM_SYSKEYUP) && KeyUp != null)
			{
				KeyUp(this, e);
			}
			return e.Handled;
		}

		private bool MouseHook(IntPtr wParam, IntPtr lParam)
		{
			if (wParam.ToInt32() == WM_MOUSEWHEEL && MouseWheel != null)
			{
				MSLLHOOKSTRUCT ms = (MSLLHOOKSTRUCT)Marshal.PtrToStructure(lParam, typeof(MSLLHOOKSTRUCT));
				// The wheel delta is the high word of mouseData.
				MouseWheel(this, new MouseEventArgs(MouseButtons.None, 0, ms.pt.X, ms.pt.Y, (short)(ms.mouseData >> 16)));
			}
			return false;
		}
	}

	/// <summary>
	/// The window-message, CBT and shell hooks of the program's own thread. The program takes no
	/// event from them, so they pass every call on and leave the form's messages as they are.
	/// </summary>
	internal class GlobalHooksExt
	{
		private const int WH_CALLWNDPROC = 4;
		private const int WH_CBT = 5;
		private const int WH_SHELL = 10;

		public Hook CallWndProcLL;
		public Hook CBT;
		public Hook Shell;

		/// <summary>
		/// handle is the form whose messages come to ProcessWindowMessage.
		/// </summary>
		public GlobalHooksExt(IntPtr handle)
		{
			CallWndProcLL = new Hook(WH_CALLWNDPROC, false, null);
			CBT = new Hook(WH_CBT, false, null);
			Shell = new Hook(WH_SHELL, false, null);
		}

		/// <summary>
		/// Called with each message of the form; none of the hooks reports through it.
		/// </summary>
		public void ProcessWindowMessage(ref Message m)
		{
		}
	}
}
