/*
 * Borderless, 90%-opaque white window that shows an image supplied through SetThumb. It keeps a
 * reference to the app bar form and reads that form's DWMOn once, in the constructor. When
 * composition is off it paints itself: the client area is cleared with the back colour, then the
 * image is drawn at the top-left corner.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace CALRODOR {
    internal class frmDragDrop : Form {
        private frmAppBar _frmABar;
        private Image Img;
        private Rectangle thumbRect;
        private bool g_useThumbs;
        private bool haveImage;
        private IContainer components;
        internal frmDragDrop(frmAppBar frm) {
            InitializeComponent();
            _frmABar = frm;
            // The Paint handler and double buffering are set up only when composition is off; with
            // it on, no custom painting is hooked.
            if (!_frmABar.DWMOn) {
                DoubleBuffered = true;
                this.Paint += this.frmDragDrop_Paint;
            }
        }
        private void frmDragDrop_Paint(object sender, PaintEventArgs e) {
            System.Drawing.SolidBrush b = new System.Drawing.SolidBrush(BackColor);
            e.Graphics.FillRectangle(b, ClientRectangle);
            b.Dispose();
            // Until SetThumb has run, only the background is painted.
            if (haveImage && Img != null) {
                e.Graphics.DrawImage(Img, 0, 0);
            }
        }
        /// <summary>
        /// Stores the image and marks it present without invalidating the form, so it appears on
        /// the next repaint.
        /// </summary>
        public void SetThumb(Image I, Rectangle r, bool useThumbs) {
            Img = I;
            thumbRect = r;
            g_useThumbs = useThumbs;
            haveImage = true;
        }
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(275, 245);
            FormBorderStyle = FormBorderStyle.None;
            Name = "frmDragDrop";
            Opacity = 0.9;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            ResumeLayout(false);
        }
    }
}
