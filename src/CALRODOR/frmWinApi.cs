/*
 * Plain designer form with a 171×106 client area and a caption equal to its name; it adds nothing
 * beyond setup and disposal.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace CALRODOR {
    internal class frmWinApi : Form {
        private IContainer components;
        public frmWinApi() {
            InitializeComponent();
        }
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(171, 106);
            Name = "frmWinApi";
            Text = "frmWinApi";
            ResumeLayout(false);
        }
    }
}
