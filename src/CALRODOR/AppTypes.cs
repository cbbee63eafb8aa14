namespace CALRODOR
{
	/// <summary>
	/// On is 0: frmMain reads AutoAlign == 0 and TootlTips == 0 as switched on.
	/// </summary>
	internal enum OnOff
	{
		On = 0,
		Off = 1
	}

	internal enum DockPosition
	{
		Top,
		Bottom
	}

	internal enum AppBarSize
	{
		Tiniest,
		Tiny,
		Smallest,
		Small,
		Medium,
		Large,
		Largest
	}

	internal enum ActivateTabPositions
	{
		Left,
		LeftMiddle,
		Middle,
		MiddleRight,
		Right
	}

	/// <summary>
	/// AppSettings keeps a field of this type; nothing reads or writes it.
	/// </summary>
	internal class PersistWindowState
	{
	}
}
