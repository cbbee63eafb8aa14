using System.Runtime.InteropServices;
using System.Drawing;
using System;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
namespace Win32Api
{
    class DwmApi
    {
        private const string PROGRAMMANAGER = "Program Manager";
        private const string RUNDLL = "RunDLL";
        public const uint ASC_NO_FRAME_EXTENSION = 0x00000001;
        public const uint ASC_SUBCLASS_STATIC = 0x00000002;
        public const uint ASC_SUBCLASS_BUTTON = 0x00000004;
        public const uint ASC_SUBCLASS_LISTBOX = 0x00000008;
        public const uint ASC_SUBCLASS_LISTCTRL = 0x00000010;
        public const uint ASC_SUBCLASS_HDRCTRL = 0x00000020;
        public const uint ASC_SUBCLASS_EDIT = 0x00000040;
        public const uint ASC_SUBCLASS_COMBOBOX = 0x00000080;
        public const uint ASC_SUBCLASS_ANIMATION = 0x00000100;
        public const uint ASC_SUBCLASS_SLIDER = 0x00000200;
        public const uint ASC_SUBCLASS_SPINCTRL = 0x00000400;
        public const uint ASC_SUBCLASS_IPADRCTRL = 0x00000800;
        public const uint ASC_SUBCLASS_DATETIMEP = 0x00001000;
        public const uint ASC_SUBCLASS_TREECTRL = 0x00002000;
        public const uint ASC_SUBCLASS_PRGSCTRL = 0x00004000;
        public const uint ASC_SUBCLASS_WINDOW = 0x00008000;
        /// <summary>
        /// 0xFFFE is the OR of every SUBCLASS bit from 0x0002 to 0x8000 and leaves out
        /// NO_FRAME_EXTENSION.
        /// </summary>
        public const uint ASC_SUBCLASS_ALL_CONTROLS = 0x0000FFFE;
        private const uint DWM_EC_DISABLECOMPOSITION = 0;
        private const uint DWM_EC_ENABLECOMPOSITION = 1;
        /// <summary>
        /// Four bytes per pixel must match Format32bppArgb in ChangeImageOpacity.
        /// </summary>
        private const int bytesPerPixel = 4;
        //win7 and vista only
        [DllImport("dwmapi.dll", PreserveSig = false)]
        public static extern void DwmGetColorizationColor(
            out uint ColorizationColor,
            [MarshalAs(UnmanagedType.Bool)] out bool ColorizationOpaqueBlend);
        /// <summary>
        /// With PreserveSig false, a failing HRESULT becomes an exception instead of a return code.
        /// </summary>
        [DllImport("dwmapi.dll", PreserveSig = false)]
        public static extern void DwmEnableBlurBehindWindow(IntPtr hWnd, DWM_BLURBEHIND pBlurBehind);
        [DllImport("dwmapi.dll", PreserveSig = false)]
        public static extern void DwmExtendFrameIntoClientArea(IntPtr hWnd, MARGINS pMargins);
        [DllImport("CALRODORLib32.dll", EntryPoint = "AeroAutoSubclass")]
        public static extern bool AeroAutoSubclass( IntPtr hWnd, uint dwFlags, uint dwReserved, RECT rc);
        /// <summary>
        /// The managed name must differ from the wrapper DwmIsCompositionEnabled, which has the
        /// same empty parameter list. The native out BOOL becomes the return value.
        /// </summary>
        [DllImport("dwmapi.dll", EntryPoint = "DwmIsCompositionEnabled", PreserveSig = false)]
        public static extern bool DwmIsCompositionEnabledA();
        //win7 and win vista only
        [DllImport("dwmapi.dll", PreserveSig = false)]
        public static extern void DwmGetColorizationColor(out int pcrColorization, [MarshalAs(UnmanagedType.Bool)] out bool pfOpaqueBlend);
        /// <summary>
        ///Enables or disables desktop composition. Desktop composition is not supported on Windows 8, or with Remote Desktop connections.
        ///</summary>
        [DllImport("dwmapi.dll", PreserveSig = false)]
        public static extern void DwmEnableComposition(uint bEnable);
        /// <summary>
        ///Creates or updates a DWM thumbnail relationship.
        ///</summary>
        [DllImport("dwmapi.dll", PreserveSig = false)]
        public static extern System.IntPtr DwmRegisterThumbnail( IntPtr dest, IntPtr source);
        /// <summary>
        ///Removes a DWM thumbnail relationship.
        ///</summary>
        [DllImport("dwmapi.dll", PreserveSig = false)]
        public static extern void DwmUnregisterThumbnail(IntPtr hThumbnail);
        /// <summary>
        ///Updates the properties for a DWM thumbnail.
        ///</summary>
        [DllImport("dwmapi.dll", PreserveSig = false)]
        public static extern void DwmUpdateThumbnailProperties(IntPtr hThumbnail,DWM_THUMBNAIL_PROPERTIES props);
        /// <summary>
        ///Queries the source size of the DWM thumbnail.
        ///</summary>
        [DllImport("dwmapi.dll", PreserveSig = false)]
        public static extern void DwmQueryThumbnailSourceSize(IntPtr hThumbnail, out Size size);
        /// <summary>
        /// Packs as 0x00BBGGRR with red in the low byte, and alpha is dropped. For example, R=0x12,
        /// G=0x34, B=0x56 gives 0x00563412, and GetColor returns alpha 255.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct COLORREF
        {
            public uint ColorDWORD;

            public COLORREF(Color color)
            {
                ColorDWORD = color.R + ((uint)color.G << 8) + ((uint)color.B << 16);
            }

            public Color GetColor()
            {
                return Color.FromArgb((int)(0x000000FFU & ColorDWORD), (int)((0x0000FF00U & ColorDWORD) >> 8), (int)((0x00FF0000U & ColorDWORD) >> 16));
            } 

            public void SetColor(Color color)
            {
                ColorDWORD = color.R + ((uint)color.G << 8) + ((uint)color.B << 16);
            }
        }

        /// <summary>
        /// Declared as a class, so the layout reaches native code by reference as the pointer DWM
        /// expects. Field order and sizes must match the native struct, and the bools marshal as
        /// 4-byte BOOL.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class DWM_THUMBNAIL_PROPERTIES
        {
            public const uint DWM_TNP_RECTDESTINATION = 0x00000001;
            public const uint DWM_TNP_RECTSOURCE = 0x00000002;
            public const uint DWM_TNP_OPACITY = 0x00000004;
            public const uint DWM_TNP_VISIBLE = 0x00000008;
            public const uint DWM_TNP_SOURCECLIENTAREAONLY = 0x00000010;
            public uint dwFlags;
            public RECT rcDestination;
            public RECT rcSource;
            public byte opacity;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fVisible;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fSourceClientAreaOnly;
        }
        /// <summary>
        /// Fields are in native order left, right, top, bottom, while the constructor takes left,
        /// top, right, bottom. Keep the field order when editing.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MARGINS
        {
            public int cxLeftWidth;
            public int cxRightWidth;
            public int cyTopHeight;
            public int cyBottomHeight;
            public MARGINS(int left, int top, int right, int bottom)
            {
                cxLeftWidth = left;
                cyTopHeight = top;
                cxRightWidth = right;
                cyBottomHeight = bottom;
            }
        }
        [StructLayout(LayoutKind.Sequential)]
        public class DWM_BLURBEHIND
        {
            public const uint DWM_BB_ENABLE = 0x00000001;
            public const uint DWM_BB_BLURREGION = 0x00000002;
            public const uint DWM_BB_TRANSITIONONMAXIMIZED = 0x00000004;

            public uint dwFlags;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fEnable;
            public IntPtr hRegionBlur;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fTransitionOnMaximized;
        }
        // colorization parameters (win7 and vista only)
        private struct COLORIZATIONPARAMS
        {
            private COLORREF clrColor;
            private COLORREF clrAftGlow;
            private uint nIntensity;
            private uint clrAftGlowBal;
            private uint clrBlurBal;
            private uint clrGlassReflInt;
            private bool fOpaque;
        }
        //- ################### methods ########################################
        public static Color DwmGetColorizationColor()
        {
            uint colColor;
            bool isOpaqueBlend = false;
            DwmGetColorizationColor(out colColor, out isOpaqueBlend);
            return Color.FromArgb((int)colColor);
        }

        /// <summary>
        /// True only for version 6.0 or 6.1 with composition on. Version 6.2 and later report false
        /// even with composition enabled.
        /// </summary>
        public static bool DwmHasGlass()
        {
            bool bln = false;
            if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor < 2)
            {
                bln = DwmIsCompositionEnabledA();
            }
            return bln;
        }
        /// <summary>
        /// Versions below 6 skip the call, since dwmapi.dll is absent there and the call would
        /// throw DllNotFoundException.
        /// </summary>
        public static bool DwmIsCompositionEnabled()
        {
            bool bln = false;
            if (Environment.OSVersion.Version.Major >= 6)
            {
                bln = DwmIsCompositionEnabledA();
            }
            return bln;
        }
        /// <summary>
        /// ENABLE plus BLURREGION, with fEnable false and a zero region, switches blur off and
        /// clears any earlier blur region.
        /// </summary>
        public static void ResetDwmBlurBehind(Form frm)
        {
            if (DwmIsCompositionEnabled())
            {
                DwmApi.DWM_BLURBEHIND blurBehind = new DwmApi.DWM_BLURBEHIND();
                blurBehind.dwFlags = DwmApi.DWM_BLURBEHIND.DWM_BB_ENABLE | DwmApi.DWM_BLURBEHIND.DWM_BB_BLURREGION;
                blurBehind.fEnable = false;
                blurBehind.hRegionBlur = IntPtr.Zero;
                DwmApi.DwmEnableBlurBehindWindow(frm.Handle, blurBehind);
            }
        }
        /// <summary>
        ///Enables or disables desktop composition. Desktop composition is not supported on Windows 8, or with Remote Desktop connections.
        ///</summary>
        public static bool EnableComposition(bool enable)
        {
            try
            {
                if (enable)
                {
                    DwmApi.DwmEnableComposition(DWM_EC_ENABLECOMPOSITION);
                }
                else
                {
                    DwmApi.DwmEnableComposition(DWM_EC_DISABLECOMPOSITION);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// The default margins of -1 extend the frame over the whole client area.
        /// </summary>
        public static void GlassOnClientArea(Form frm, bool OwnerDraw = false, int mLeft = -1, int mTop = -1, int mRight = -1, int mBottom = -1)
        {
            if (DwmIsCompositionEnabled())
            {
                // Black pixels over the extended frame render as glass. OwnerDraw keeps the form's
                // own back color.
                if (!OwnerDraw)
                    frm.BackColor = Color.Black;
                ResetDwmBlurBehind(frm);
                DwmApi.MARGINS objMargins = new DwmApi.MARGINS(mLeft, mTop, mRight, mBottom);//set the negative value for complate transparent
                if (DwmIsCompositionEnabled())
                    DwmApi.DwmExtendFrameIntoClientArea(frm.Handle, objMargins);
                // The border style changes only when composition is on. Invalidate repaints with
                // the new back color.
                frm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                frm.Invalidate();
            }
        }
        public static void GlassOnClientArea(Form frm, bool OwnerDraw = false )
        {
            if (DwmIsCompositionEnabled())
            {  if (!OwnerDraw) frm.BackColor = Color.Black;
                ResetDwmBlurBehind(frm);
                DwmApi.MARGINS objMargins = new DwmApi.MARGINS(-1, -1, -1, -1);//set the negative value for complate transparent
                if (DwmIsCompositionEnabled())
                    DwmApi.DwmExtendFrameIntoClientArea(frm.Handle, objMargins);
                frm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                frm.Invalidate();
            }
        }
        public static void GlassOffClientArea( Form frm, Color bkColor)
        {
            // The back color changes even without composition, and zero margins remove any frame
            // extension.
            frm.BackColor = bkColor;
            if (DwmIsCompositionEnabled())
            {
                ResetDwmBlurBehind(frm);
                DwmApi.MARGINS objMargins = new DwmApi.MARGINS(0, 0, 0, 0);
                if (DwmIsCompositionEnabled())
                    DwmApi.DwmExtendFrameIntoClientArea(frm.Handle, objMargins);
                frm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                frm.Invalidate();
            }
        }
        /// <summary>
        /// Each call registers a new thumbnail. The caller owns the returned handle and must free
        /// it with FreeWindowThumbDWM, or each call leaves another thumbnail in place.
        /// </summary>
        public static IntPtr DrawWindowThumbDWM( IntPtr sourceWindow, IntPtr destWindow, RECT DrawRC, RECT SrcRC)
        {
            IntPtr ThumbPtr = IntPtr.Zero;
                 return DrawWindowThumbDWM(ref ThumbPtr, sourceWindow, destWindow, DrawRC, SrcRC);
        }
        /// <summary>
        /// Registration happens only while ThumbPtr is zero, so later calls with the same variable
        /// just update the existing thumbnail. ThumbPtr stays zero when composition is off.
        /// </summary>
        public static IntPtr DrawWindowThumbDWM(ref IntPtr ThumbPtr, IntPtr sourceWindow, IntPtr destWindow, RECT DrawRC, RECT SrcRC)
        {
            
            if (DwmIsCompositionEnabled())
            {

                if (ThumbPtr == IntPtr.Zero)
                {
                    ThumbPtr = DwmRegisterThumbnail(destWindow, sourceWindow);
                }
                DwmApi.DWM_THUMBNAIL_PROPERTIES props = new DwmApi.DWM_THUMBNAIL_PROPERTIES();
                // With this flag set and fSourceClientAreaOnly false, the whole source window is
                // shown, frame included. rcSource is in source window pixels and rcDestination in
                // the destination's client coordinates.
                props.dwFlags = (DWM_THUMBNAIL_PROPERTIES.DWM_TNP_RECTSOURCE | DWM_THUMBNAIL_PROPERTIES.DWM_TNP_RECTDESTINATION | DWM_THUMBNAIL_PROPERTIES.DWM_TNP_OPACITY | DWM_THUMBNAIL_PROPERTIES.DWM_TNP_VISIBLE | DWM_THUMBNAIL_PROPERTIES.DWM_TNP_SOURCECLIENTAREAONLY);
                props.opacity = 255;
                props.fVisible = true;

                props.rcDestination = DrawRC;
                props.rcSource = SrcRC;
                props.fSourceClientAreaOnly = false;
                DwmUpdateThumbnailProperties(ThumbPtr, props);
            }
            return ThumbPtr;
        }
        public static IntPtr DrawWindowThumbDWM(IntPtr sourceWindow, IntPtr destWindow, RECT DrawRC)
        {
            IntPtr ThumbPtr = IntPtr.Zero;
                if (DwmIsCompositionEnabled())
                {
                    ThumbPtr = DwmRegisterThumbnail( destWindow, sourceWindow);
                    DwmApi.DWM_THUMBNAIL_PROPERTIES props = new DwmApi.DWM_THUMBNAIL_PROPERTIES();
                    // Without the source rectangle flag, the whole source window is scaled into
                    // DrawRC.
                    props.dwFlags = (DWM_THUMBNAIL_PROPERTIES.DWM_TNP_RECTDESTINATION | DWM_THUMBNAIL_PROPERTIES.DWM_TNP_OPACITY| DWM_THUMBNAIL_PROPERTIES.DWM_TNP_VISIBLE | DWM_THUMBNAIL_PROPERTIES.DWM_TNP_SOURCECLIENTAREAONLY);
                    props.opacity = 0xff;
                    props.fVisible = true;
                    props.rcDestination = DrawRC;
                    props.fSourceClientAreaOnly = false;
                    DwmUpdateThumbnailProperties(ThumbPtr, props);
                }
                return ThumbPtr;
        }
        /// <summary>
        ///Removes a DWM thumbnail relationship.
        ///</summary>
        public static void FreeWindowThumbDWM(ref IntPtr ThumbPtr)
        {
            // The handle is zeroed even when composition is off and nothing is unregistered. The
            // variable then always reads as free and can go back into the ref overload.
            if (ThumbPtr != IntPtr.Zero)
            {
                if (DwmIsCompositionEnabled())
                {
                    DwmUnregisterThumbnail(ThumbPtr);
                }
                ThumbPtr = IntPtr.Zero;
            }
        }
        public static Image GetWindowBmp(IntPtr sourceWindow, RECT DrawRC, RECT SrcRC, bool straightCapture)
        {
            return WindowSnap(sourceWindow, DrawRC, SrcRC, straightCapture);
        }
        public static Image GetWindowBmp(IntPtr sourceWindow, RECT DrawRC)
        {
            return CapturePrintWindow(sourceWindow, DrawRC);
        }
        //------------------------------------------------------------------------------
        public static Bitmap CaptureCopyWindowBmp(IntPtr hWnd)
        {
            RECT rect = new RECT();

            if (!WinAPI.GetWindowRect(hWnd, ref rect))
            {
                return null;
            }

            Bitmap bitmap = new Bitmap(rect.width, rect.height);
            Graphics image = Graphics.FromImage(bitmap);
            IntPtr hDcBmp = image.GetHdc();
            IntPtr hDcWindow = WinAPI.GetWindowDC(hWnd);

            WinAPI.BitBlt(hDcBmp, 0, 0, rect.width, rect.height, hDcWindow, 0, 0, 0x00CC0020u); // SRCCOPY

            image.ReleaseHdc(hDcBmp);
            WinAPI.ReleaseDC(hWnd, hDcWindow);
            image.Dispose();

            return bitmap;
        }
        public static Bitmap CaptureCopyWindowClipBmp(IntPtr hWnd, RECT rcClip)
        {

            Bitmap bitmap = new Bitmap(rcClip.width, rcClip.height);
            Graphics image = Graphics.FromImage(bitmap);
            IntPtr hDcBmp = image.GetHdc();
            IntPtr hDcWindow = WinAPI.GetWindowDC(hWnd);

            // rcClip's left and top are offsets from the window's top-left corner, frame included.
            // The output has rcClip's size.
            WinAPI.BitBlt(hDcBmp, 0, 0, rcClip.width, rcClip.height, hDcWindow, rcClip.left, rcClip.top, 0x00CC0020u); // SRCCOPY

            image.ReleaseHdc(hDcBmp);
            WinAPI.ReleaseDC(hWnd, hDcWindow);
            image.Dispose();

            return bitmap;
        }
        /// <summary>
        /// The three points map the upper-left, upper-right and lower-left corners. For example, r
        /// from (10,20) to (110,70) draws 100x50 at (10,20), and right less than left mirrors the
        /// image.
        /// </summary>
        public static void CaptureDrawImage(Graphics gr, Image Img, RECT r)
        {
            Point ulCorner = new Point(r.left, r.top);
            Point urCorner = new Point(r.right, r.top);
            Point llCorner = new Point(r.left, r.bottom);
            Point[] descPara = { ulCorner, urCorner, llCorner };
            gr.DrawImage(Img, descPara);
        }

        //--------------------------------------------------------------------------------------------
        public static Image CapturePrintWindow(IntPtr hWnd, RECT DrawRC, RECT SrcRC)
        {
            Rectangle visRec = Rectangle.Empty;
            IntPtr hdcWindow = WinAPI.GetWindowDC(hWnd);
            using (Graphics gWindow = Graphics.FromHdc(hdcWindow))
            {
                visRec = Rectangle.Round(gWindow.VisibleClipBounds);
            }
            WinAPI.ReleaseDC(hWnd, hdcWindow);
            // The buffer size comes from the window DC's visible clip bounds. An empty area makes
            // the Bitmap constructor throw ArgumentException.
            Bitmap bmpVis = new Bitmap(visRec.Width, visRec.Height);
            Graphics gVis = Graphics.FromImage(bmpVis);
            IntPtr hdcBitmap = gVis.GetHdc();
            try
            {
                WinAPI.PrintWindow(hWnd, hdcBitmap, 0);
            }
            finally
            {
                gVis.ReleaseHdc(hdcBitmap);
                gVis.Dispose();
            }
            var bmpRet = new Bitmap(DrawRC.width, DrawRC.height);
            gVis = Graphics.FromImage(bmpRet);
            gVis.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            Rectangle srcDrawRec = new Rectangle(0, 0, DrawRC.width, DrawRC.height);
            // SrcRC is in pixels of the printed buffer and is scaled to DrawRC's size. DrawRC's
            // left and top are not used.
            Rectangle srcSrcRec = new Rectangle(SrcRC.left, SrcRC.top, SrcRC.width, SrcRC.height);
            gVis.DrawImage(bmpVis, srcDrawRec, srcSrcRec, GraphicsUnit.Pixel);
            gVis.Dispose();
            bmpVis.Dispose();
            return bmpRet;
        }
        //--------------------------------------------------------------------------------------------
        public static Image CapturePrintWindow(IntPtr hWnd, RECT DrawRC)
        {
            Rectangle visRec = Rectangle.Empty;
            IntPtr hdcWindow = WinAPI.GetWindowDC(hWnd);
            using (var gWindow = System.Drawing.Graphics.FromHdc(hdcWindow))
            {
                visRec = System.Drawing.Rectangle.Round(gWindow.VisibleClipBounds);
            }
            WinAPI.ReleaseDC(hWnd, hdcWindow);
            System.Drawing.Bitmap bmpVis = new System.Drawing.Bitmap(visRec.Width, visRec.Height);
            System.Drawing.Graphics gVis = System.Drawing.Graphics.FromImage(bmpVis);
            IntPtr hdcBitmap = gVis.GetHdc();
            try
            {
                WinAPI.PrintWindow(hWnd, hdcBitmap, 0);
            }
            finally
            {
                gVis.ReleaseHdc(hdcBitmap);
                gVis.Dispose();
            }
            var bmpRet = new System.Drawing.Bitmap(DrawRC.width, DrawRC.height);
            gVis = System.Drawing.Graphics.FromImage(bmpRet);
            gVis.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            // The whole print is scaled to DrawRC's width and height.
            gVis.DrawImage(bmpVis, 0, 0, DrawRC.width, DrawRC.height);
            gVis.Dispose();
            bmpVis.Dispose();
            return bmpRet;
        }
        //--------------------------------------------------------------------------------------------
        public static Image CapturePrintWindow(IntPtr hWnd)
        {
            Rectangle visRec = Rectangle.Empty;
            IntPtr hdcWindow = WinAPI.GetWindowDC(hWnd);
            using (var gWindow = System.Drawing.Graphics.FromHdc(hdcWindow))
            {
                visRec = System.Drawing.Rectangle.Round(gWindow.VisibleClipBounds);
            }
            WinAPI.ReleaseDC(hWnd, hdcWindow);
            System.Drawing.Bitmap bmpVis = new System.Drawing.Bitmap(visRec.Width, visRec.Height);
            System.Drawing.Graphics gVis = System.Drawing.Graphics.FromImage(bmpVis);
            var hdcBitmap = gVis.GetHdc();
            try
            {
                WinAPI.PrintWindow(hWnd, hdcBitmap, 0);
            }
            finally
            {
                gVis.ReleaseHdc(hdcBitmap);
                gVis.Dispose();
            }
            // Returned at print size, unscaled.
            return bmpVis;
        }
        /// <summary>
        /// Uses the Win32 API to print a window.  Returns a bitmap of the window.
        /// </summary>
        /// <param name="WindowHandle"></param>
        /// <returns></returns>
        public static Image PrintBitmap(IntPtr WindowHandle)
        {

            RECT window = new RECT();
            WinAPI.GetWindowRect(WindowHandle, ref window);
            // If GetWindowRect fails, the rectangle stays zero and the Bitmap constructor throws
            // ArgumentException.
            Image img = new Bitmap(window.right - window.left, window.bottom - window.top, PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(img);
            IntPtr hdcBitmap = g.GetHdc();
            WinAPI.PrintWindow(WindowHandle, hdcBitmap, 0);
            g.ReleaseHdc(hdcBitmap);
            g.Dispose();
            return img;
        }

        /// <summary>
        /// This uses PrintWindow to print the window in the Win32 API.
        /// </summary>
        /// <param name="hwnd"></param>
        /// <returns></returns>
        public static Bitmap PrintWindowBmp(IntPtr hwnd)
        {
            RECT rc = new RECT(); WinAPI.GetWindowRect(hwnd, ref rc);
            Bitmap bmp = new Bitmap(rc.width, rc.height, PixelFormat.Format32bppArgb);
            var gfxBmp = Graphics.FromImage(bmp);
            //hdcDest is a bitmap dc of the dimensions of your window.  The bitmap is named bmp here.
            IntPtr hdcBitmap = gfxBmp.GetHdc();
            //PrintWindow will draw directly on the bitmap here.  hWnd is the window handle.
            bool succeeded = WinAPI.PrintWindow(hwnd, hdcBitmap, 0);
            gfxBmp.ReleaseHdc(hdcBitmap);

            // A failed print is filled gray, so the caller still gets a window-sized image.
            if (!succeeded)
            {
                gfxBmp.FillRectangle(new SolidBrush(Color.Gray), new Rectangle(Point.Empty, bmp.Size));
            }

            //Creates a region object from the Win32 HRGN
            IntPtr hRgn = WinAPI.CreateRectRgn(0, 0, 0, 0);
            // GetWindowRgn fills hRgn only when the window has a region. Otherwise it stays empty
            // and nothing is cleared. Region coordinates share the bitmap's top-left origin.
            WinAPI.GetWindowRgn(hwnd, hRgn);
            Region region = Region.FromHrgn(hRgn);
            if (!region.IsEmpty(gfxBmp))
            {
                //This lets you "draw in" the blank transparent area that is 
                //revealed by the setting of the Window Region into the 
                //output image
                gfxBmp.ExcludeClip(region);
                // Clearing under the exclusion clip makes pixels outside the window region
                // transparent, and Format32bppArgb keeps that alpha.
                gfxBmp.Clear(Color.Transparent);
            }
            region.ReleaseHrgn(hRgn);
            region.Dispose();

            gfxBmp.Dispose();
            return bmp;
        }
        /// <summary>
        ///Composes a snapshot of the window and makes a bitmap
        /// from it.
        /// </summary>
        /// <param name="hWnd"> The handle of the window to capture</param>
        /// <param name="DrawRC">The rectangle </param>
        /// <param name="SrcRC"></param>
        /// <param name="straightCapture"></param>
        /// <returns>A reference to the copy of image of
        /// the window captured</returns>
        public static Image WindowSnap(IntPtr hWnd, RECT DrawRC, RECT SrcRC, bool straightCapture)
        {
            //------------------------------------------------------------
            bool bUseAPI = true;
            RECT thumbRect;
            thumbRect = new RECT();
            WinAPI.GetWindowRect(hWnd, ref thumbRect);
            RECT RC = new RECT(0, 0, thumbRect.width, thumbRect.height);
            bool bIsOutScreen = false;
            //------------------------------------
            IntPtr parentPtr = WinAPI.GetParent(hWnd);
            WINDOWINFO wi;
            wi = new WINDOWINFO();
            RECT windowRect;
            windowRect = new RECT();
            int oldExtendedStyle = 0;
            // Without straightCapture, the window is altered for the capture and restored below in
            // reverse order. The old extended style is written back last, so the window stays
            // nearly transparent until it is back in place.
            if (!straightCapture)
            {
                oldExtendedStyle = WinAPI.GetWindowLong(hWnd, (int)WindowLongFlags.GWL_EXSTYLE); // Store old window style
                // The OR keeps every existing extended style bit, and oldExtendedStyle holds the
                // value written back after the capture.
                WinAPI.SetWindowLong(hWnd, (int)WindowLongFlags.GWL_EXSTYLE, (int)(oldExtendedStyle | (uint)WindowExStyles.WS_EX_LAYERED)); // Create new window style from old

                WinAPI.SetLayeredWindowAttributes(hWnd, 0, 1, 2); // Make window invisible

                //--------------------------------
                WinAPI.SetWindowPos(hWnd,RC.left, RC.top, RC.width, RC.height, (uint)(SetWindowPosFlags.SWP_NOSIZE | SetWindowPosFlags.SWP_NOZORDER
                    | SetWindowPosFlags.SWP_NOREDRAW | SetWindowPosFlags.SWP_NOACTIVATE | SetWindowPosFlags.SWP_SHOWWINDOW
                    | SetWindowPosFlags.SWP_NOOWNERZORDER | SetWindowPosFlags.SWP_NOSENDCHANGING));
                WinAPI.SendMessage(hWnd, (uint)Messages.WM_PAINT, 0, 0);	// Send a paint message, because we make it invisible. We don't paint when invisible!
                wi.cbSize = WINDOWINFO.GetSize();
                WinAPI.GetWindowInfo(hWnd, ref wi);
                // Only child windows (non-zero parent) with a sunken client edge are detached.
                // GetWindowInfo needs cbSize set first, as done just above.
                if (bUseAPI && parentPtr != IntPtr.Zero && (wi.dwExStyle & (uint)WindowExStyles.WS_EX_CLIENTEDGE) == (uint)WindowExStyles.WS_EX_CLIENTEDGE)
                {
                    StringBuilder temp = new StringBuilder();
                    // Only RUNDLL.Length + 1 = 7 characters are copied, terminator included, so at
                    // most six characters of the class name reach the comparison. Any class whose
                    // name starts with "RunDLL" therefore counts as equal.
                    WinAPI.GetClassName(parentPtr, temp, RUNDLL.Length + 1);
                    if (temp.ToString() != RUNDLL)
                    {
                        bIsOutScreen = true;
                        // Both coordinates at int.MaxValue put the window outside any visible area
                        // before SetParent(0) makes it top-level.
                        WinAPI.MoveWindow(hWnd, int.MaxValue, int.MaxValue, RC.width, RC.height, bIsOutScreen);
                        WinAPI.SetParent(hWnd, IntPtr.Zero);
                        // windowRect is the parent's screen rectangle. It is filled only on this
                        // path and is used later to place the window back relative to the parent.
                        WinAPI.GetWindowRect(parentPtr, ref windowRect);
                    }
                }
            }
            //create bitmap
            Bitmap bitmap = null;
            Bitmap bitmapRC = null;
            Graphics destGraphics;
            IntPtr uHDC;
            Rectangle destRect;
            Rectangle srcRecr;
            Size size = RC.size;
            // A zero or negative window size skips the capture and returns null, but the restore
            // block below still runs.
            if (!size.IsEmpty && RC.height > 0 && RC.width > 0)
            { 
                // Any GDI+ or interop failure inside is swallowed and yields null, so the window
                // is still restored afterwards.
                try
                {
                    bitmap = new Bitmap(RC.width, RC.height);
                    destGraphics = Graphics.FromImage(bitmap);
                    uHDC = destGraphics.GetHdc();
                    WinAPI.PrintWindow(hWnd, uHDC, 0);
                    destGraphics.ReleaseHdc();
                    destGraphics.Dispose();
                    // SrcRC selects part of the full print in window pixels, which is scaled to
                    // DrawRC's width and height. DrawRC's left and top are not used.
                    bitmapRC = new Bitmap(DrawRC.width, DrawRC.height);
                    destGraphics = Graphics.FromImage(bitmapRC);
                    destGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    destRect = new Rectangle(0, 0, DrawRC.width, DrawRC.height);
                    srcRecr = new Rectangle(SrcRC.left, SrcRC.top, SrcRC.width, SrcRC.height);
                    destGraphics.DrawImage(bitmap, destRect, srcRecr, GraphicsUnit.Pixel);
                    destGraphics.Dispose();
                    bitmap.Dispose();
                }
                catch
                {
                    bitmapRC = null;
                }
            }
            if (!straightCapture)
            {
                if (bIsOutScreen)
                {
                    WinAPI.SetParent(hWnd, parentPtr);
                    // The window's screen position becomes an offset from the parent's outer
                    // rectangle, less the 3D border for a sizing frame. For example, parent at
                    // (100,50) and window at (130,90) give (30,40), and with a 2x2 border (28,38).
                    int left = wi.rcWindow.left - windowRect.left;
                    int top = wi.rcWindow.top - windowRect.top;
                    if ((wi.dwStyle & (uint)WindowStyles.WS_THICKFRAME) == (uint)WindowStyles.WS_THICKFRAME)
                    {
                        left -= System.Windows.Forms.SystemInformation.Border3DSize.Width;
                        top -= System.Windows.Forms.SystemInformation.Border3DSize.Height;
                    }
                    WinAPI.MoveWindow(hWnd, left, top, RC.width, RC.height, true);
                }
                // thumbRect was read before anything changed, in screen coordinates; a child window
                // takes its parent's client coordinates. SWP_NOSIZE means only its left and top apply.
                POINT origin = new POINT(thumbRect.left, thumbRect.top);
                WinAPI.ScreenToClient(WinAPI.GetAncestor(hWnd, 1), ref origin);
                WinAPI.SetWindowPos(hWnd, origin.X, origin.Y, thumbRect.width, thumbRect.height,
                    (uint)(SetWindowPosFlags.SWP_NOSIZE | SetWindowPosFlags.SWP_NOZORDER | SetWindowPosFlags.SWP_NOREDRAW | SetWindowPosFlags.SWP_NOACTIVATE
                    | SetWindowPosFlags.SWP_SHOWWINDOW | SetWindowPosFlags.SWP_NOOWNERZORDER | SetWindowPosFlags.SWP_NOSENDCHANGING));
                // Writing the old style back also drops WS_EX_LAYERED unless the window had it
                // before.
                WinAPI.SetWindowLong(hWnd, (int)WindowLongFlags.GWL_EXSTYLE, oldExtendedStyle);
            }
            return bitmapRC;
        }
        //-----------------------------------------------
        public static Image ChangeImageOpacity(Image originalImage, double opacity)
        {
            if ((originalImage.PixelFormat & PixelFormat.Indexed) == PixelFormat.Indexed)
            {
                // Cannot modify an image with indexed colors
                return originalImage;
            }

            // Indexed images above come back as the same instance, not a copy, so disposing the
            // result disposes the input. Every other image yields a new Bitmap owned by the
            // caller.
            Bitmap bmp = (Bitmap)originalImage.Clone();

            // Specify a pixel format.
            PixelFormat pxf = PixelFormat.Format32bppArgb;

            // Lock the bitmap's bits.
            Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            // Locking as Format32bppArgb gives a 4-byte pixel buffer whatever the clone's own
            // format is.
            BitmapData bmpData = bmp.LockBits(rect, ImageLockMode.ReadWrite, pxf); 

            // Get the address of the first line.
            IntPtr ptr = bmpData.Scan0;

            // Declare an array to hold the bytes of the bitmap.
            int numBytes = bmp.Width * bmp.Height * bytesPerPixel;
            byte[] argbValues = new byte[numBytes];

            // Copy the ARGB values into the array.
            System.Runtime.InteropServices.Marshal.Copy(ptr, argbValues, 0, numBytes);

            for (int i = 0; i < argbValues.Length; i += bytesPerPixel)
            {
                // Bytes lie in memory as B, G, R, A, so offset 3 is alpha. Fully transparent
                // pixels are left alone.
                if (argbValues[i + bytesPerPixel - 1] != 0)
                {
                    // opacity must stay within 0..1, where alpha 200 at 0.5 becomes 100. A product
                    // above 255 does not convert to a defined byte.
                    argbValues[i + 3] = (byte)(argbValues[i + 3] * opacity);
                }
            }
            // Copy the ARGB values back to the bitmap
            System.Runtime.InteropServices.Marshal.Copy(argbValues, 0, ptr, numBytes);

            // Unlock the bits.
            bmp.UnlockBits(bmpData); 

            return bmp;
        }
        public Image SetImageOpacity(Image image, float opacity)
        {
            try
            {
                //create a Bitmap the size of the image provided  
                Bitmap bmp = new Bitmap(image.Width, image.Height);

                //create a graphics object from the image  
                using (Graphics gfx = Graphics.FromImage(bmp))
                {

                    //create a color matrix object  
                    ColorMatrix matrix = new ColorMatrix();
                    // Matrix33 scales alpha while the rest of the identity matrix keeps the
                    // colors. For example, 0.25 turns alpha 200 into 50. Any failure shows a
                    // message box and returns null.
                    matrix.Matrix33 = opacity;

                    //create image attributes  
                    ImageAttributes attributes = new ImageAttributes();

                    //set the color(opacity) of the image  
                    attributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                    //now draw the image  
                    gfx.DrawImage(image, new Rectangle(0, 0, bmp.Width, bmp.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
                }
                return bmp;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                return null;
            }
        }
    }
}
