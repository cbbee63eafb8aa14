/*
 * Shows a startup and about window that reports license state, lets an unlicensed user type a key,
 * and holds back the OK button behind a one-second timer. The constructor picks an initial wait
 * from the main form's license flag, and the Load handler then draws either the registered or the
 * unregistered layout and wires up the contact links. On each tick, while the main form reports
 * days left other than -1, the form counts one tick against the trial days already used and
 * enables OK once the count reaches that number. The OK handler checks a typed key through the
 * main form's trial object, and the Show methods choose between an owned dialog and a borderless
 * splash, optionally stopping the timer first.
 */
#region ################  NameSpaces  #################

using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;


#endregion using System;

namespace CALRODOR
{
    internal partial class frmSplash : Form
    {
        private int seconds = 0; // seconds counted = number of days used
        /// <summary>
        /// Initial wait in ticks; the constructor overwrites it, and each tick replaces it with the
        /// days used whenever the main form reports days left.
        /// </summary>
        private int _waitSeconds = 10;

        /// <summary>
        /// Set only by the ShowAsSplash overloads; it routes a trial-key OK click into the
        /// translucent nag layout instead of hiding the form.
        /// </summary>
        public bool isSplash = false;
        /// <summary>
        /// Set by every OK path that accepts the user's choice, and by the timer once a licensed
        /// wait ends; this class itself never reads it.
        /// </summary>
        public bool BtnOKPressed = false;
        private frmMain _frmMain;

        /// <summary>
        /// fMain must not be null, because its license flag is read here before InitializeComponent
        /// and again in every handler.
        /// </summary>
        public frmSplash(frmMain fMain)
        {
            _frmMain = fMain;
            _waitSeconds = 1;
            if (_frmMain.hasLicense == true)
            { _waitSeconds = 2; }
            InitializeComponent();
        }

        private void frmSplash_Load(object sender, EventArgs e)
        {

            // Captured before lblReg's text changes; since the label autosizes, the width changes
            // with the text, and the left edge is reset later to keep the right edge fixed, e.g.
            // 544 + 113 = 657, so a label 300 wide would move to 357.
            int RightEdge = lblReg.Left + lblReg.Width;

            if (_frmMain.hasLicense == true)
            {
                btnOK.ForeColor = Color.Green;
                lblReg.ForeColor = Color.Green;

                lblReg.LinkColor = Color.Green;
                lblReg.Text = "Registered";

                btnOK.Text = "OK";
                btnOK.Refresh();
                btnOK.Enabled = true;
                lblRegMsg.Text = _frmMain.AppSettings.LicenseKey;
                lblRegMsg.Visible = true;
                lblRegMsg.Left = 462;

                lblLicense.Visible = false;
                txtLicense.Visible = false;

            }
            else
            {
                btnOK.ForeColor = Color.Red;
                // The designer enables the timer, so this test normally leaves the button red
                // until a tick or TimerOff turns it green.
                if (timerSplash.Enabled == true)
                {
                    btnOK.ForeColor = Color.Red;
                }
                else
                {
                    btnOK.ForeColor = Color.Green;
                }
                btnOK.Refresh();
                lblReg.ForeColor = Color.Red;

                lblReg.LinkColor = Color.Red;
                lblReg.Text = "Not Registered: Click Here to Register";

                // The whole label text becomes one link, whose target is passed to the click
                // handler as LinkData.
                lblReg.Links.Add(0, lblReg.Text.Length, "http://www.vendor.example/purchase.html");
                lblReg.LinkClicked += new LinkLabelLinkClickedEventHandler(lblReg_LinkClicked);

                lblRegMsg.Visible = false;
                lblLicense.Visible = true;
                txtLicense.Visible = true;
                // Pre-fills the stored key, so an OK click on a stored trial sentinel takes the
                // continue-trial branch.
                txtLicense.Text = _frmMain.AppSettings.LicenseKey;
            }

            lblReg.Left = RightEdge - lblReg.Width;

            llEmail.Text = "E-Mail:  support@vendor.example";
            // The link range starts at character 9, just past the "E-Mail:" prefix and its two
            // spaces, so only the address part is clickable.
            llEmail.Links.Add(9,22, "mailto:support@vendor.example");
            llEmail.LinkClicked += new LinkLabelLinkClickedEventHandler(llEmail_LinkClicked);

            llWebsite.Text = "Website:  www.vendor.example";
            // Starts at character 10, just past "Website:" and its two spaces.
            llWebsite.Links.Add(10,18, "http://www.vendor.example");
            llWebsite.LinkClicked += new LinkLabelLinkClickedEventHandler(llWebsite_LinkClicked);

            lblCopyRight.Text = "Copyright " + char.ConvertFromUtf32(169) + " 2012 - " + DateTime.Today.Year.ToString()
                + " CALRODOR Software. All rights reserved.";

            this.ControlBox = false;

        }

        void lblReg_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Any exception from launching the target is discarded, so a failed launch leaves the
            // window unchanged.
            var data = e.Link.LinkData as string;
            try
            {
                Process.Start(data);
            }
            catch
            {
            }
        }

        void llEmail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Marks the clicked link as visited so it repaints in the visited color; the
            // registration link does not do this.
            llEmail.Links[llEmail.Links.IndexOf(e.Link)].Visited = true;
            var data = e.Link.LinkData as string;
            try
            {
                Process.Start(data);
            }
            catch
            {
            }
        }

        void llWebsite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            llWebsite.Links[llWebsite.Links.IndexOf(e.Link)].Visited = true;
            var data = e.Link.LinkData as string;
            try
            {
                Process.Start(data);
            }
            catch
            {
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (_frmMain.hasLicense == true)
            {
                this.Hide();
                BtnOKPressed = true;
            }
            else
            {
                // The key is upper-cased before this comparison and before it is stored, so "trial
                // license" typed in any case counts as the trial sentinel.
                if (txtLicense.Text.ToUpper() != "TRIAL LICENSE")
                {
                    _frmMain.AppSettings.LicenseKey = txtLicense.Text.ToUpper();
                    // The main form's license flag is overwritten here, so a failed check also
                    // leaves the application marked unlicensed.
                    _frmMain.hasLicense = _frmMain.TrialInfo.KeyValid(_frmMain.AppSettings.LicenseKey);
                    if (_frmMain.hasLicense == false)
                    {
                        // Resets the stored key to the trial sentinel, so a bad entry is never
                        // kept as the current key.
                        _frmMain.AppSettings.LicenseKey = "TRIAL LICENSE";
                        MessageBox.Show("You entered an invalid License Key. Please enter a valid key or enter TRIAL LICENSE to continue trial. ",
                                        "CALRODOR Desktop 1.00", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        // Same right-edge re-anchoring as in Load, because the label text becomes
                        // "Registered".
                        int RightEdge = lblReg.Left + lblReg.Width;
             
                        btnOK.ForeColor = Color.Green;
                        lblReg.ForeColor = Color.Green;
                        lblReg.LinkColor = Color.Green;

                        lblReg.Text = "Registered";
                        btnOK.Text = "OK";
                        btnOK.Refresh();

                        btnOK.Enabled = true;
                        lblRegMsg.Text = _frmMain.AppSettings.LicenseKey;
                        lblRegMsg.Visible = true;
                        lblRegMsg.Left = 462;

                        lblLicense.Visible = false;
                        txtLicense.Visible = false;

                        lblReg.Left = RightEdge - lblReg.Width;

                        // Stores the key in the trial object's formatted form only after it has
                        // passed validation.
                        _frmMain.AppSettings.LicenseKey = _frmMain.TrialInfo.FormatKey(_frmMain.AppSettings.LicenseKey);
                        if (_frmMain.g_frmSplash != null) { _frmMain.g_frmSplash.Close(); }
                        MessageBox.Show("License Key Validated. Thanks for your generosity and for your support of our hard work.",
                                          "CALRODOR Desktop 1.00", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        BtnOKPressed = true;
                    }
                }
                else
                {
                    // user doesn't yet have a license key 
                    if (isSplash == true)
                    {
                        // set to transparentish to show before appication window opens and app is hidden behind
                        this.Opacity = 0.7;
                        // Shifted left to fit the longer, two-line trial message.
                        lblRegMsg.Left = 382;
                        lblRegMsg.Text =
                            _frmMain.TrialInfo._DaysLeft + " Days or "
                             + _frmMain.TrialInfo._RunsInTrial + " Uses left in Trial Period.\r"
                             + "Please register to remove this window.";
                        // With OK hidden, this splash instance offers no further way to accept
                        // from the button.
                        btnOK.Visible = false;

                        lblRegMsg.Visible = true;
                        lblLicense.Visible = false;
                        txtLicense.Visible = false;
                        BtnOKPressed = true;
                    }
                    else
                    {
                        this.Hide();
                        BtnOKPressed = true;
                    }
                }
            }
        }

        private void timerSplash_Tick(object sender, EventArgs e)
        {
            // A value of -1 makes every tick do nothing, so the timer keeps running until TimerOff
            // is called.
            if (_frmMain.DaysLeft != -1)
            {
                // Days used: with 30 trial days and 25 left, the wait is 5, so ticks 1 to 4 show
                // "Days Used: 1" to "4" and tick 5 enables OK.
                _waitSeconds = _frmMain.TrialInfo._DaysInTrial - _frmMain.DaysLeft;

                seconds++;
                if (seconds >= _waitSeconds)
                {
                    btnOK.ForeColor = Color.Green;
                    btnOK.Text = "OK";
                    // Stops the timer and enables the button, which starts disabled in the
                    // designer.
                    TimerOff();
                    if (_frmMain.hasLicense == true)
                    {
                        BtnOKPressed = true;
                    }
                }
                else
                {
                    if (_frmMain.hasLicense == false)
                    {
                        btnOK.ForeColor = Color.Red;
                        btnOK.Text = "Days Used: " + seconds;
                        btnOK.Refresh();
                    }
                    else
                    {
                        btnOK.ForeColor = Color.Green;
                        btnOK.Text = "OK";
                        btnOK.Refresh();
                    }
                }
            }
        }

        public void TimerOff()
        {
            // Disabling the timer stops further ticks, so the day-count wait is skipped entirely.
            this.timerSplash.Enabled = false;
            btnOK.Enabled = true;
            btnOK.ForeColor = System.Drawing.Color.Green;
            btnOK.Text = "OK";
        }

        public void ShowAsDlg(IWin32Window frm, bool TimerDisable = true)
        {
            // Reuses an already visible instance by activating it instead of showing it a second
            // time.
            if (!Visible)
            {
                FormBorderStyle = FormBorderStyle.FixedDialog;
                ControlBox = false;
                this.Text = "About CALRODOR Desktop 1.00";
                if (TimerDisable == true)
                {
                    TimerOff();
                }
                // The window is shown modelessly and owned by frm, so it stays above that window.
                Show(frm);
            }
            else
            {
                Activate();
            }
        }

        /// <summary>
        /// The form is borderless, and isSplash routes a trial-key OK click to the nag layout.
        /// </summary>
        public void ShowAsSplash(bool TimerDisable = true)
        {
            isSplash = true;
            FormBorderStyle = FormBorderStyle.None;
            if (TimerDisable == true)
            {
                TimerOff();
            }
            base.Show();
        }

        public void ShowAsSplash(IWin32Window frm, bool TimerDisable = true)
        {
            isSplash = true;
            FormBorderStyle = FormBorderStyle.None;
            if (TimerDisable == true)
            {
                TimerOff();
            }
            base.Show();
        }

        public void ShowRegTip()
        {
            // The balloon is placed relative to this form, 60 pixels left of its right edge and 25
            // above its top, near the registration label.
            toolTip.Show("Click here to register", this, Width - 60, -25);
        }
    }
}
