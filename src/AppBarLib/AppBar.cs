/*
 * Keeps a form docked to one screen edge and slides it onto and off that edge. Dock sizes the form
 * from the screen bounds and the window border, and records a shown and a hidden coordinate for
 * the chosen edge. The Visible setter jumps straight to one of them. BarSlideSetMode only sets the
 * target from mouse messages; BarDoSlide, reached through HandleSliding, then moves the form one
 * step per call toward it and reports each step through BarSlideEnd. Whether DWM composition is on
 * decides the glass and back color, and whether slides animate or snap.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace AppBarLib
{
	/// <summary>
	/// Snapshot of the bar after one slide step: NoSlide receives the flag that a showing step
	/// moved nothing, and AtMaxSize that the form was already at its shown position before the
	/// step.
	/// </summary>
	internal class SlideEventArgs : System.EventArgs
	{
	  public bool Visible;
	  public bool JustBecameVisible;
	  public bool NoSlide;
	  public bool BarShowing;
	  public bool AtMaxSize;

	  public SlideEventArgs(bool v, bool j, bool n, bool s, bool a)
	  {
		Visible = v;
		JustBecameVisible = j;
		NoSlide = n;
		BarShowing = s;
		AtMaxSize = a;
	  }
	}

	


	internal class Appbar
	{
		internal delegate void BarSlideEndHandler(object sender, SlideEventArgs e);
		/// <summary>
		/// Raised once per BarDoSlide step, whether or not the form moved.
		/// </summary>
		internal event BarSlideEndHandler BarSlideEnd;
		internal delegate void BarVisibleHandler(object sender, bool Visible);
		/// <summary>
		/// Raised by the Visible setter only, not by animated slides.
		/// </summary>
		internal event BarVisibleHandler BarVisible;
		internal enum DockPosition
		{
			left = 0,
			top = 1,
			right = 2,
			bottom = 3
		}

		private const int WM_NCHITTEST = 0x0084;
		internal const int WM_MOUSELEAVE = 0x02A3;

		bool _OwnerDrawGlass;
		/// <summary>
		/// Extra offset added beyond the form size when Dock computes the hidden coordinate; it
		/// must be set before Dock runs, so the full constructor assigns it before Init.
		/// </summary>
		public int HideSliderPixel;
		public DockPosition _dockPosition;
		bool _barShowing = true;
		/// <summary>
		/// These four hold the end positions set by Dock; for top and left, Max is the shown and
		/// Min the hidden position, while for bottom and right the roles are reversed.
		/// </summary>
		int _dockTopMin;
		int _dockLeftMin;
		int _dockTopMax;
		int _dockLeftMax;
		bool _useGlass = true;
		int _borderSize;
		int _slideStep = 20;
		int _dockSize = 150;       // Size of AppBar
		/// <summary>
		/// Height of the glass margin passed to GlassOnClientArea; zero makes UseGlass pass -1 for
		/// every margin.
		/// </summary>
		int _dockGlassSize = 120;
		/// <summary>
		/// Number of HandleSliding calls skipped before sliding starts; it is counted down once and
		/// never reset.
		/// </summary>
		int _timerWait = 25;

		CALRODOR.frmAppBar _frmAppBar;

		Color _frmBackColor = System.Drawing.Color.Black;
		// Show and hide the AppBarForm
		bool _visible = true;
		System.Windows.Forms.Form _frm;
		System.Windows.Forms.Timer _timer;
		/// <summary>
		/// While set, BarSlideSetMode keeps the target as shown whatever mouse message arrives.
		/// </summary>
		bool _visibleStick = false;
		bool _AtMaxSize;

		public Appbar(System.Windows.Forms.Form frm, System.Windows.Forms.Timer timer)
		{
			Init(frm, timer, DockPosition.top, _dockSize);
		}

		internal Appbar(System.Windows.Forms.Form frm, System.Windows.Forms.Timer timer, DockPosition docPisition)
		{
			Init(frm, timer, docPisition, _dockSize);
		}

		internal Appbar(System.Windows.Forms.Form frm, System.Windows.Forms.Timer timer, DockPosition docPisition, int dSize, int _dNonGlassSize, int slideStep, int fHideSliderPixel)
		{
			HideSliderPixel = fHideSliderPixel;
			// Computed before Init because Init applies UseGlass, which reads _dockGlassSize; for
			// example, dSize 150 with a non-glass size of 30 gives a glass margin of 120.
			_dockGlassSize = dSize - _dNonGlassSize;
			Init(frm, timer, docPisition, dSize, slideStep);
		}

		private void Init(System.Windows.Forms.Form frm, System.Windows.Forms.Timer timer, DockPosition docPisition, int dSize, int sTep = 20, bool useGlass = true)
		{
			_frmBackColor = frm.BackColor;

		  _frm = frm;
		  _timer = timer;
		  _dockSize = dSize;
		  _useGlass = useGlass;
			_borderSize = Win32Api.WinAPI.GetWindowBorderSize(_frm);
			// Without composition the step is 2, but BarDoSlide then snaps straight to the end
			// position anyway.
			if (DWMOn)
				_slideStep = sTep;
			else	
				_slideStep = 2;
			// Applied while _OwnerDrawGlass is still false.
			UseGlass = _useGlass;
		  Dock(docPisition);
		  // Dock leaves the form at its shown position; clearing _visible afterwards makes the
		  // first slides after the timer wait carry it to the hidden position.
		  _visible = false;
		  _timer.Enabled = true;
		}
		public void SetForm(CALRODOR.frmAppBar fAppBar)
		{
			_frmAppBar = fAppBar;
		}
		public int SlideStep
		{
		  get { return _slideStep; }
		  set { _slideStep = value; }
		}

		public int DockSize
		{
			get { return _dockSize; }
			// Re-docks so the form size and both end positions follow the new size at once.
			set { _dockSize = value; Dock(_dockPosition); }
		}
		internal DockPosition DockPos
		{
			get { return _dockPosition; }
			set { _dockPosition = value; 
				Dock(_dockPosition); 
			}
		}

	public bool VisibleStick
		{
		  get { return _visibleStick; }
		  set { _visibleStick = value; }
		}

		public bool DWMOn
		{
			get
			{
				return Win32Api.DwmApi.DwmIsCompositionEnabled();
			}
		}

	public bool OwnerDrawGlass
		{
			get { return _OwnerDrawGlass; }
			set
			{
				// With composition on, true restores the form's original back color and false sets
				// black; without composition the original color is kept and the flag is left
				// unchanged. Glass is not reapplied here.
				if (DWMOn)
				{
					_OwnerDrawGlass = value;
					if (_OwnerDrawGlass)
						_frm.BackColor = _frmBackColor;
					else
						_frm.BackColor = System.Drawing.Color.Black;
				}
				else
				{
					_frm.BackColor = _frmBackColor;
				}
			}
		}

		public bool UseGlass
		{
			get { return _useGlass; }
			set
			{
				_useGlass = value;
				if (DWMOn)
				{
					if (_useGlass)
					{
						if (_dockGlassSize != 0)
							Win32Api.DwmApi.GlassOnClientArea(_frm, _OwnerDrawGlass, 0, _dockGlassSize, 0, 0);
						else
							Win32Api.DwmApi.GlassOnClientArea(_frm, _OwnerDrawGlass, -1, -1, -1, -1);
					}
					else
					{
						Win32Api.DwmApi.GlassOffClientArea(_frm, _frmBackColor);
					}
				}
			}
		}

		public int BorderSize
		{
			get
			{
				return _borderSize;
			}
		}

		public bool BarShowing
		{
			get
			{
			return _barShowing;
			}
		}

		public int ClientHeight
		{
		  get
		  {
				int clientHeight = 0;
				int WAh = 0;
				// Vertical edges use the working-area height here, while Dock sizes the form from
				// the full screen bounds.
				WAh = Screen.FromHandle(_frm.Handle).WorkingArea.Height;
				switch (_dockPosition)
				{
				  case DockPosition.top:
				  case DockPosition.bottom:
					clientHeight = _dockSize;
					break;
				  case DockPosition.left:
				  case DockPosition.right:
					clientHeight = WAh;
					break;
			}
			return clientHeight;
		  }
		}

		public int ClientWidth
		{
		  get
		  {
				int clientWidth = 0;
				int ScW = Screen.FromHandle(_frm.Handle).Bounds.Width;
			switch (_dockPosition)
			{
			  case DockPosition.top:
			  case DockPosition.bottom:
				clientWidth = ScW;
				break;
			  case DockPosition.left:
			  case DockPosition.right:
				clientWidth = _dockSize;
				break;
			}
			return clientWidth;
		  }
		}

		public bool Visible
		{
		  get { return _visible; }
		  set
		  {
				// Moves the form directly to an end position without animating, clears the sticky
				// flag on hide, and raises BarVisible with the new state.
				_visible = value;
			if (!_visible)
			  _visibleStick = false;
			_barShowing = _visible;

		  switch (_dockPosition)
		  {
			case DockPosition.left:
			  if (_visible)
				_frm.Left = _dockLeftMax;
			  else
				_frm.Left = _dockLeftMin;
			  break;
			case DockPosition.top:
			  if (_visible)
				_frm.Top = _dockTopMax;
			  else
				_frm.Top = _dockTopMin;
			  break;
			case DockPosition.right:
			  if (_visible)
				_frm.Left = _dockLeftMin;
			  else
				_frm.Left = _dockLeftMax;
			  break;
			case DockPosition.bottom:
			  if (_visible)
				_frm.Top = _dockTopMin;
			  else
				_frm.Top = _dockTopMax;
			  break;
		  }
					BarVisible(this, _visible);
		  }
		}

		public void ShowStick()
		{
		  if (!_visibleStick)
		  {
			_visibleStick = true;
			Visible = true;
		  }
		}

		/// <summary>
		/// Only clears the flag; the bar stays shown until a mouse-leave message reaches
		/// BarSlideSetMode.
		/// </summary>
		public void HideStick()
		{
		  if (_visibleStick)
			_visibleStick = false;
		}

		public void Show()
		{
		  Visible = true;
		}

		public void Hide()
		{
		  // The window itself is hidden too; BarDoSlide makes it visible again once a showing
		  // slide reaches its end.
		  _frm.Visible = false;
		  _visibleStick = false;
		  Visible = false;
		}

		/// <summary>
		/// Answers every WM_NCHITTEST with 1 (HTCLIENT), so the whole window counts as client area;
		/// the method always returns true.
		/// </summary>
		public bool WndProc(ref System.Windows.Forms.Message msg)
		{
			bool bHandled = true;
			int Msg = msg.Msg;
			switch (Msg)
			{
				case WM_NCHITTEST:
					if (1 != msg.Result.ToInt32())
					{
						msg.Result = new System.IntPtr(1);
					}
					break;
			};
			return bHandled;
		}

		/// <summary>
		/// Top example with dock size 150 and border 4: the height is 158, the shown Top is -4 so
		/// the top border lies above the screen, and the hidden Top is -158 - HideSliderPixel.
		/// </summary>
		public void Dock(DockPosition position)
		{
			_dockPosition = position;

			int borderSize = _borderSize;

			int ScW = 0;
			int ScH = 0;
			int clHeight = 0;
			int clWidth = 0;
			int edHeight = 0;
			int edWidth = 0;

			Rectangle ScreenSize = Screen.FromHandle(_frm.Handle).Bounds;
			ScW = ScreenSize.Width;
			ScH = Screen.FromHandle(_frm.Handle).Bounds.Height;

			//Docking sizes
			clHeight = _dockSize + borderSize * 2;
			clWidth = ScW;

			edHeight = ScH + borderSize * 2;
			edWidth = _dockSize + borderSize * 2;
			int ofs = -borderSize;

			switch (position)
			{
				case DockPosition.top:
					_frm.Left = 0;
					_frm.Top = borderSize * -1;
					_frm.Width = clWidth;
					_frm.Height = clHeight;
					_dockTopMin = _frm.Height * -1  - HideSliderPixel;
					_dockTopMax = _frm.Top;
					break;
				case DockPosition.left:
					_frm.Left = borderSize * -1;
					_frm.Top = ofs;
					_frm.Width = edWidth;
					_frm.Height = edHeight;
					_dockLeftMin = _frm.Width * -1 - HideSliderPixel;
					_dockLeftMax = _frm.Left;
					break;
				case DockPosition.bottom:
					_frm.Left = 0;
					_frm.Width = clWidth;
					_frm.Height = clHeight;
					// Bottom example with screen height 1080, height 158 and border 4: shown Top
					// is 926 and hidden Top is 1080 + HideSliderPixel.
					_frm.Top = ScH - _frm.Height + borderSize;
					_dockTopMin = _frm.Top;
					_dockTopMax = ScH + HideSliderPixel;
					break;
				case DockPosition.right:
					_frm.Top = borderSize * -1;
					_frm.Width = edWidth;
					_frm.Height = edHeight;
					_frm.Left = ScW - _frm.Width + borderSize;
					_dockLeftMin = _frm.Left;
					_dockLeftMax = ScW + HideSliderPixel;
					break;
			}
		}

	  /// <summary>
	  /// Only sets the target state; the form moves on later BarDoSlide calls. Messages other than
	  /// mouse move and mouse leave leave the target unchanged.
	  /// </summary>
	  public void BarSlideSetMode(int MouseMsg)
	  {
		if (_visibleStick)
		{
		  _visible = true;
		  return;
		}
		if (MouseMsg == (int)Win32Api.Messages.WM_MOUSEMOVE)
		{
		  _visible = true;
		  return;
		}
		if (MouseMsg == WM_MOUSELEAVE)
		{
		  _visible = false;
		  return;
		}
	  }

	  bool isShowing;
	  bool inSlide;
	  /// <summary>
	  /// inSlide blocks re-entry while the BarSlideEnd handler runs. Showing moves _slideStep
	  /// pixels per call and hiding half that, clamped to the end position, or snapped there when
	  /// composition is off.
	  /// </summary>
	  private void BarDoSlide()
	  {
		if (!inSlide)
		{
		  inSlide = true;
		  _barShowing = true;
		  bool slidingDone = false;
		  bool justBecameVisible = false;
				int step = _slideStep;
				if (!_visible)
					step = _slideStep / 2;
				int l = 0, t = 0, r = 0, b = 0;
				// True only on the first call after the target turns from hidden to shown, since
				// isShowing keeps the previous call's target.
				if (isShowing != _visible && _visible)
		  {
			justBecameVisible = true;
		  }
		  isShowing = _visible;
		  _AtMaxSize = false;
		  // Dock as per the position.
		  switch (_dockPosition)
		  {
			case DockPosition.left:
			  if (_visible)
			  {
						l = _frm.Left;
				if (_frm.Left < _dockLeftMax)
						_frm.Left += step; 
						if (_frm.Left > _dockLeftMax || !DWMOn)
							_frm.Left = _dockLeftMax;
				// Showing is done when a call moves nothing. Top example with step 20 and shown
				// Top -4: -60 goes to -40, then -20, then 0 is clamped to -4; the next call leaves
				// -4 unchanged, so slidingDone and _AtMaxSize are both true.
				if (l == _frm.Left)
				  slidingDone = true;
				if (l >= _dockLeftMax)
				  _AtMaxSize = true;
			  }
			  else
			  {
				if (_frm.Left > _dockLeftMin)
						_frm.Left -= step; 
						if (_frm.Left < _dockLeftMin || !DWMOn)
							_frm.Left = _dockLeftMin;
				// _barShowing, set true above, turns false only once the hidden position is
				// reached.
				if (_frm.Left <= _dockLeftMin)
				  _barShowing = false;
			  }
			  break;
			case DockPosition.top:
			  if (_visible)
			  {
						t = _frm.Top;
				if (_frm.Top < _dockTopMax)
						_frm.Top += step; 
						if (_frm.Top > _dockTopMax || !DWMOn)
							_frm.Top = _dockTopMax;
				if (t == _frm.Top)
				  slidingDone = true;
				if (t >= _dockTopMax)
				  _AtMaxSize = true;
			  }
			  else
			  {
				if (_frm.Top > _dockTopMin)
						_frm.Top -= step; 
						if (_frm.Top < _dockTopMin || !DWMOn)
							_frm.Top = _dockTopMin;
				if (_frm.Top <= _dockTopMin)
				  _barShowing = false;
			  }
			  break;
			case DockPosition.right:
			  if (_visible)
			  {
						l = _frm.Left;
				// The right edge mirrors the left: its shown position is _dockLeftMin, so showing
				// moves the form leftward.
				if (_frm.Left > _dockLeftMin)
						_frm.Left -= step; 
						if (_frm.Left< _dockLeftMin || !DWMOn)
							_frm.Left = _dockLeftMin;
				if (l == _frm.Left)
				  slidingDone = true;
				if (l <= _dockLeftMin)
				  _AtMaxSize = true;
			  }
			  else
			  {
				if (_frm.Left < _dockLeftMax)
						_frm.Left += step; 
						if (_frm.Left > _dockLeftMax || !DWMOn)
							_frm.Left = _dockLeftMax;
				if (_frm.Left >= _dockLeftMax)
				  _barShowing = false;
			  }
			  break;
			case DockPosition.bottom:
			  if (_visible)
			  {
						t = _frm.Top;
				if (_frm.Top > _dockTopMin)
						_frm.Top -= step;
						if (_frm.Top < _dockTopMin || !DWMOn)
							_frm.Top = _dockTopMin;
						if (t == _frm.Top)
				  slidingDone = true;
				if (t <= _dockTopMin)
				  _AtMaxSize = true;
			  }
			  else
			  {
				if (_frm.Top < _dockTopMax)
						_frm.Top += step;
						if (_frm.Top > _dockTopMax || !DWMOn)
							_frm.Top = _dockTopMax;
				if (_frm.Top >= _dockTopMax)
				  _barShowing = false;
			  }
			  break;
		  }

		  SlideEventArgs e = new SlideEventArgs(_visible, justBecameVisible, slidingDone, _barShowing, _AtMaxSize);
		  BarSlideEnd(this, e);
		  // Restores the window if Hide switched it off.
		  if(slidingDone)
			_frm.Visible = true;	//ensure is visible
		  inSlide = false;
		}
	  }

	  // Which screen edge is the point closest to?
	  private int DockEdgeCalc(int X, int Y)
	  {
		// Returns 0 to 3 in DockPosition order, picking the edge nearest the point. Strict
		// comparisons send any tie to 3. Example on a 1920-wide screen with working height 1040:
		// (10, 500) is nearest the left, giving 0, while (0, 0) ties left and top and gives 3.
		int ScW = 0;
		int clWorkH = 0;
		int whichEdge = 0;

		int xLeft; int yTop;
		int xRight; int yBot;

		Rectangle r = Screen.FromHandle(_frm.Handle).Bounds;
		ScW = r.Width;
		clWorkH = Screen.FromHandle(_frm.Handle).WorkingArea.Height;

		whichEdge = 0;

		xLeft = X;
		yTop = Y;
		xRight = ScW - X;
		yBot = clWorkH - Y;

		if (xLeft < yTop
		  && xLeft < xRight
		  && xLeft < yBot)
		  whichEdge = 0;
		else if (yTop < xLeft
			  && yTop < xRight
			  && yTop < yBot)
		  whichEdge = 1;
		else if (xRight < xLeft
			  && xRight < yTop
			  && xRight < yBot)
		  whichEdge = 2;
		else
		  whichEdge = 3; ;

		return whichEdge;
	  }

	  public void HandleSliding()
	  {
			// The first 25 calls only count _timerWait down; every later call runs one slide step.
			if (_timerWait>0)
			{
				_timerWait -= 1;
				return;
			}
			BarDoSlide();
	  }
	}
}
