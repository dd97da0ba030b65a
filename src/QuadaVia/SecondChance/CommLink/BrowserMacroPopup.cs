/*
 * Shows a topmost warning dialog for a link and records the user's choice in AllowIt. Assigning
 * GPD fills the labels and buttons from the reply's settings, then resizes the form to fit them.
 * Turn back time, keep going and closing the window all hide the form and set AllowIt; only keep
 * going sets it to true. The caller should read AllowIt once the dialog is hidden.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using QuadaVia.SecondChance.Arsenal;
using QuadaVia.SecondChance.Rpc;
using QuadaVia.SecondChance.TrayComm;

namespace QuadaVia.SecondChance.CommLink
{
    public partial class BrowserMacroPopup : Form
    {
        /// <summary>
        /// Starts false, and stays false unless the keep going button is clicked.
        /// </summary>
        public bool AllowIt { get; set; }

        /// <summary>
        /// Analogous to a 'Setter' for the GPD or "GenericPromptData" property - setting a value creates Adjust + Layout operations
        /// </summary>
        GenericPromptData _genericPromptData;

        public BrowserMacroPopup()
        {
            InitializeComponent();
            AllowIt = false;
        }

        public GenericPromptData GPD
        {
            get { return _genericPromptData; }
            // Adjust must run before Layout, because Layout reads lblPunyUrl.Text and panel sizes
            // that Adjust has just set.
            set { _genericPromptData = value; AdjustControlsFor(value); LayoutControlsFor(value); }
        }


        private bool IsBadReply(DispositionReply reply)
        {
            // The reply counts as bad if either the admin disposition or the Kb4 disposition is
            // DispKnownBad; otherwise the unknown texts are used.
            return reply.AdminDisposition == Disposition.DispKnownBad || reply.Kb4Disposition == Disposition.DispKnownBad;
        }

        private void BrowserMacroPopup_Shown(object sender, System.EventArgs e)
        {
            TopMost = true;
            this.BringToFront();
            // Focus starts on Turn back time, which is also the form's accept and cancel button,
            // so Enter or Escape chooses the cautious option.
            btnTBT.Focus();
        }

        /// <summary>
        /// Set by either button so that FormClosed does not record a second, default choice.
        /// </summary>
        bool wasClicked = false;

        private void btnTBT_Click(object sender, EventArgs e)
        {
            wasClicked = true;
            this.AllowIt = false;
            // Turning back sets DialogResult to OK and AllowIt to false.
            this.DialogResult = DialogResult.OK;
            this.Visible = false;
        }

        private void btnKeepGoing_Click(object sender, EventArgs e)
        {
            wasClicked = true;
            this.AllowIt = true;
            this.DialogResult = DialogResult.Cancel;
            this.Visible = false;
        }

        /// <summary>
        /// Set only by AdjustControlsFor, for a known-bad reply; it makes the info link open
        /// BadInfoLink instead of UnkInfoLink.
        /// </summary>
        bool isBad = false;

        private void lnkInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process p = new Process();
            string link = GPD.DispositionReply.Settings.UnkInfoLink.Url;
            if (isBad)
                link = GPD.DispositionReply.Settings.BadInfoLink.Url;


            p.StartInfo = new ProcessStartInfo(link);
            // The URL from settings is passed straight to Process.Start as a file name.
            p.Start();
        }

        private void chkRemember_CheckedChanged(object sender, EventArgs e)
        {
            // While Remember is checked, the keep going button is disabled, so only turning back
            // is possible.
            btnKeepGoing.Enabled = !chkRemember.Checked;
        }


        private void AdjustControlsFor(GenericPromptData data)
        {
            DispositionReply reply = data.DispositionReply;
            Settings settings = reply.Settings;

            // The clicked URL is always shown, whatever the prompt type.
            lblMessage.Text = reply.Url;
            if (IsBadReply(reply))
            {
                isBad = true;
                lblHeaderBanner.Text = settings.BadMessageBannerText.Text;
                lblPromptMessage.Text = settings.BadMessagePromptText.Text;
                // Only Reverse and Unicode prompts show the warning line and the unwrapped URL;
                // other types hide both labels.
                if (data.PromptType == PromptTypeEnum.Reverse || data.PromptType == PromptTypeEnum.Unicode)
                {
                    lblPunyWarning.Text = data.PromptType == PromptTypeEnum.Unicode ? settings.BadPunycodeText.Text : settings.BadReversePunycodeText.Text;
                    lblPunyUrl.Text = data.UnwrappedURL;
                    lblPunyWarning.Visible = lblPunyUrl.Visible = true;
                }
                else
                {
                    lblPunyWarning.Visible = lblPunyUrl.Visible = false;
                }
                btnKeepGoing.Visible = settings.BadAllowButton.Visible;
                btnKeepGoing.Text = settings.BadAllowButton.Text;
                btnTBT.Text = settings.BadTurnBackTimeButton.Text;
            }
            else
            {
                lblHeaderBanner.Text = settings.UnkMessageBannerText.Text;
                lblPromptMessage.Text = settings.UnkMessagePromptText.Text;
                if (data.PromptType == PromptTypeEnum.Reverse || data.PromptType == PromptTypeEnum.Unicode)
                {
                    lblPunyWarning.Text = data.PromptType == PromptTypeEnum.Unicode ? settings.UnkPunycodeText.Text : settings.UnkReversePunycodeText.Text;
                    lblPunyUrl.Text = data.UnwrappedURL;
                    lblPunyWarning.Visible = lblPunyUrl.Visible = true;
                }
                else
                {
                    lblPunyWarning.Visible = lblPunyUrl.Visible = false;
                }
                btnKeepGoing.Visible = settings.UnkAllowButton.Visible;
                btnKeepGoing.Text = settings.UnkAllowButton.Text;
                btnTBT.Text = settings.UnkTurnBackTimeButton.Text;
            }

            if (data.PromptType == PromptTypeEnum.Unwrapped)
            {
                lblUnwindDownloaded.Visible = true;
                // If reading the settings text throws, a built-in sentence is shown instead, so
                // the dialog still opens.
                try
                {
                    lblUnwindDownloaded.Text = settings.UnwindingPromptText.Text;
                }
                catch
                {
                    lblUnwindDownloaded.Text = "We've decoded this link for you. It actually takes you to:";
                }

            }
            if (data.PromptType == PromptTypeEnum.Attachment)
            {
                lblUnwindDownloaded.Visible = true;
                try
                {
                    lblUnwindDownloaded.Text = settings.AttachmentPromptText.Text;
                }
                catch
                {
                    lblUnwindDownloaded.Text = "The attachment was downloaded from your email. The link you clicked will take you to:";
                }
            }


            // Both stay hidden for every reply, whatever the designer or earlier code set.
            lnkInfo.Visible = false;
            chkRemember.Visible = false;

        }



        private void LayoutControlsFor(GenericPromptData data)
        {
            // Grows the form by how far the message panel grew past its 35-pixel minimum; a panel
            // that auto-sized to 95 adds 60. Each GPD assignment adds to the current size.
            this.Size = new System.Drawing.Size(this.Width, Size.Height + (pnlMessage.Size.Height - pnlMessage.MinimumSize.Height));

            // Still holding the designer's placeholder means the punycode labels were never
            // filled, so the 88 pixels they occupy are removed.
            if (lblPunyUrl.Text == "https://fakedUrl.com") {
                this.Size = new Size(this.Width, Size.Height - 88);
            }
               
            if (data.PromptType == PromptTypeEnum.Unwrapped || data.PromptType == PromptTypeEnum.Attachment)
            {

                // Moves the message down 24 pixels to make room for lblUnwindDownloaded and grows
                // the form by the same amount.
                pnlMessage.Location = new System.Drawing.Point(pnlMessage.Location.X, pnlMessage.Location.Y + 24);
                this.Size = new System.Drawing.Size(this.Width, Size.Height + 24);

            }
        }

        private void BrowserMacroPopup_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the window without a button is treated like Turn back time: AllowIt stays
            // false.
            if (!wasClicked)
            {
                wasClicked = true;
                this.AllowIt = false;
                this.DialogResult = DialogResult.OK;
                this.Visible = false;
            }
        }

    }

}
