namespace QuadaVia.SecondChance.CommLink
{
    partial class BrowserMacroPopup
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowserMacroPopup));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tipMessage = new System.Windows.Forms.ToolTip(this.components);
            this.lblPromptMessage = new System.Windows.Forms.Label();
            this.lblPunyWarning = new System.Windows.Forms.Label();
            this.lnkInfo = new System.Windows.Forms.LinkLabel();
            this.btnKeepGoing = new System.Windows.Forms.Button();
            this.lblPunyUrl = new System.Windows.Forms.Label();
            this.chkRemember = new System.Windows.Forms.CheckBox();
            this.btnTBT = new System.Windows.Forms.Button();
            this.lblHeaderBanner = new System.Windows.Forms.Label();
            this.pnlMessage = new System.Windows.Forms.Panel();
            this.lblMessage = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblUnwindDownloaded = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pnlMessage.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "DALNOLIX-16.JPG");
            this.imageList1.Images.SetKeyName(1, "SecondChanceIcon.ico");
            this.imageList1.Images.SetKeyName(2, "secondchancewhite.jpg");
            this.imageList1.Images.SetKeyName(3, "hand_logo.png");
            // 
            // lblPromptMessage
            // 
            this.lblPromptMessage.AutoSize = true;
            this.lblPromptMessage.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblPromptMessage.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPromptMessage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPromptMessage.Location = new System.Drawing.Point(144, 68);
            this.lblPromptMessage.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPromptMessage.MaximumSize = new System.Drawing.Size(645, 194);
            this.lblPromptMessage.MinimumSize = new System.Drawing.Size(645, 32);
            this.lblPromptMessage.Name = "lblPromptMessage";
            this.lblPromptMessage.Size = new System.Drawing.Size(645, 32);
            this.lblPromptMessage.TabIndex = 2;
            this.lblPromptMessage.Text = "Do you want to proceed opening the link below?";
            // 
            // lblPunyWarning
            // 
            this.lblPunyWarning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblPunyWarning.AutoSize = true;
            this.lblPunyWarning.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPunyWarning.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPunyWarning.Location = new System.Drawing.Point(164, 158);
            this.lblPunyWarning.Margin = new System.Windows.Forms.Padding(4, 5, 4, 0);
            this.lblPunyWarning.MaximumSize = new System.Drawing.Size(627, 194);
            this.lblPunyWarning.MinimumSize = new System.Drawing.Size(627, 24);
            this.lblPunyWarning.Name = "lblPunyWarning";
            this.lblPunyWarning.Size = new System.Drawing.Size(627, 28);
            this.lblPunyWarning.TabIndex = 10;
            this.lblPunyWarning.Text = "This is a potentially dangerous link actually going to:";
            this.lblPunyWarning.Visible = false;
            // 
            // lnkInfo
            // 
            this.lnkInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkInfo.AutoSize = true;
            this.lnkInfo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkInfo.Location = new System.Drawing.Point(448, 226);
            this.lnkInfo.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lnkInfo.Name = "lnkInfo";
            this.lnkInfo.Size = new System.Drawing.Size(162, 25);
            this.lnkInfo.TabIndex = 6;
            this.lnkInfo.TabStop = true;
            this.lnkInfo.Text = "Review 7 Red Flags";
            this.lnkInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkInfo_LinkClicked);
            // 
            // btnKeepGoing
            // 
            this.btnKeepGoing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnKeepGoing.AutoSize = true;
            this.btnKeepGoing.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnKeepGoing.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnKeepGoing.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnKeepGoing.FlatAppearance.BorderSize = 2;
            this.btnKeepGoing.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnKeepGoing.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnKeepGoing.Location = new System.Drawing.Point(129, 246);
            this.btnKeepGoing.Margin = new System.Windows.Forms.Padding(8);
            this.btnKeepGoing.Name = "btnKeepGoing";
            this.btnKeepGoing.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnKeepGoing.Size = new System.Drawing.Size(227, 50);
            this.btnKeepGoing.TabIndex = 1;
            this.btnKeepGoing.Text = "It\'s OK, keep going";
            this.btnKeepGoing.UseVisualStyleBackColor = true;
            this.btnKeepGoing.Click += new System.EventHandler(this.btnKeepGoing_Click);
            // 
            // lblPunyUrl
            // 
            this.lblPunyUrl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblPunyUrl.AutoSize = true;
            this.lblPunyUrl.Font = new System.Drawing.Font("Segoe UI Semibold", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPunyUrl.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblPunyUrl.Location = new System.Drawing.Point(130, 193);
            this.lblPunyUrl.Margin = new System.Windows.Forms.Padding(4, 5, 4, 0);
            this.lblPunyUrl.MaximumSize = new System.Drawing.Size(660, 194);
            this.lblPunyUrl.MinimumSize = new System.Drawing.Size(660, 33);
            this.lblPunyUrl.Name = "lblPunyUrl";
            this.lblPunyUrl.Size = new System.Drawing.Size(660, 33);
            this.lblPunyUrl.TabIndex = 9;
            this.lblPunyUrl.Text = "https://fakedUrl.com";
            this.lblPunyUrl.Visible = false;
            // 
            // chkRemember
            // 
            this.chkRemember.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkRemember.AutoSize = true;
            this.chkRemember.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkRemember.Location = new System.Drawing.Point(429, 231);
            this.chkRemember.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkRemember.Name = "chkRemember";
            this.chkRemember.Size = new System.Drawing.Size(124, 29);
            this.chkRemember.TabIndex = 7;
            this.chkRemember.Text = "Remember";
            this.chkRemember.UseVisualStyleBackColor = true;
            this.chkRemember.CheckedChanged += new System.EventHandler(this.chkRemember_CheckedChanged);
            // 
            // btnTBT
            // 
            this.btnTBT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTBT.AutoSize = true;
            this.btnTBT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnTBT.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnTBT.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnTBT.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(103)))), ((int)(((byte)(33)))));
            this.btnTBT.FlatAppearance.BorderSize = 2;
            this.btnTBT.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(103)))), ((int)(((byte)(33)))));
            this.btnTBT.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnTBT.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTBT.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTBT.ImageKey = "(none)";
            this.btnTBT.ImageList = this.imageList1;
            this.btnTBT.Location = new System.Drawing.Point(624, 246);
            this.btnTBT.Margin = new System.Windows.Forms.Padding(8);
            this.btnTBT.Name = "btnTBT";
            this.btnTBT.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnTBT.Size = new System.Drawing.Size(188, 50);
            this.btnTBT.TabIndex = 0;
            this.btnTBT.Text = "Turn back time";
            this.btnTBT.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnTBT.UseVisualStyleBackColor = true;
            this.btnTBT.Click += new System.EventHandler(this.btnTBT_Click);
            // 
            // lblHeaderBanner
            // 
            this.lblHeaderBanner.AutoEllipsis = true;
            this.lblHeaderBanner.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(103)))), ((int)(((byte)(33)))));
            this.lblHeaderBanner.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblHeaderBanner.Font = new System.Drawing.Font("Segoe UI", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeaderBanner.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.lblHeaderBanner.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblHeaderBanner.ImageKey = "secondchancewhite.jpg";
            this.lblHeaderBanner.ImageList = this.imageList1;
            this.lblHeaderBanner.Location = new System.Drawing.Point(0, 0);
            this.lblHeaderBanner.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHeaderBanner.Name = "lblHeaderBanner";
            this.lblHeaderBanner.Padding = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.lblHeaderBanner.Size = new System.Drawing.Size(830, 56);
            this.lblHeaderBanner.TabIndex = 3;
            this.lblHeaderBanner.Text = "Second Chance Alert";
            this.lblHeaderBanner.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlMessage
            // 
            this.pnlMessage.AutoScroll = true;
            this.pnlMessage.AutoSize = true;
            this.pnlMessage.Controls.Add(this.lblMessage);
            this.pnlMessage.Location = new System.Drawing.Point(129, 107);
            this.pnlMessage.Margin = new System.Windows.Forms.Padding(0);
            this.pnlMessage.MaximumSize = new System.Drawing.Size(676, 294);
            this.pnlMessage.MinimumSize = new System.Drawing.Size(676, 35);
            this.pnlMessage.Name = "pnlMessage";
            this.pnlMessage.Size = new System.Drawing.Size(676, 36);
            this.pnlMessage.TabIndex = 11;
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Font = new System.Drawing.Font("Segoe UI Semibold", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblMessage.Location = new System.Drawing.Point(1, 3);
            this.lblMessage.Margin = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.lblMessage.MaximumSize = new System.Drawing.Size(620, 5250);
            this.lblMessage.MinimumSize = new System.Drawing.Size(620, 33);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(620, 33);
            this.lblMessage.TabIndex = 4;
            this.lblMessage.Text = "https://www.google.com";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.lblUnwindDownloaded);
            this.panel1.Controls.Add(this.lblPunyWarning);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.pnlMessage);
            this.panel1.Controls.Add(this.lblHeaderBanner);
            this.panel1.Controls.Add(this.btnTBT);
            this.panel1.Controls.Add(this.chkRemember);
            this.panel1.Controls.Add(this.lblPunyUrl);
            this.panel1.Controls.Add(this.btnKeepGoing);
            this.panel1.Controls.Add(this.lnkInfo);
            this.panel1.Controls.Add(this.lblPromptMessage);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(830, 314);
            this.panel1.TabIndex = 11;
            // 
            // lblUnwindDownloaded
            // 
            this.lblUnwindDownloaded.AutoSize = true;
            this.lblUnwindDownloaded.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnwindDownloaded.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUnwindDownloaded.Location = new System.Drawing.Point(145, 96);
            this.lblUnwindDownloaded.Margin = new System.Windows.Forms.Padding(4, 5, 4, 0);
            this.lblUnwindDownloaded.MaximumSize = new System.Drawing.Size(627, 194);
            this.lblUnwindDownloaded.MinimumSize = new System.Drawing.Size(627, 24);
            this.lblUnwindDownloaded.Name = "lblUnwindDownloaded";
            this.lblUnwindDownloaded.Size = new System.Drawing.Size(627, 28);
            this.lblUnwindDownloaded.TabIndex = 13;
            this.lblUnwindDownloaded.Text = "This is a potentially dangerous link actually going to:";
            this.lblUnwindDownloaded.Visible = false;
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel2.Location = new System.Drawing.Point(1, 56);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(120, 160);
            this.panel2.TabIndex = 12;
            // 
            // BrowserMacroPopup
            // 
            this.AcceptButton = this.btnTBT;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnTBT;
            this.ClientSize = new System.Drawing.Size(830, 314);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(846, 334);
            this.Name = "BrowserMacroPopup";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "QuadaVia Second Chance";
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BrowserMacroPopup_FormClosed);
            this.Shown += new System.EventHandler(this.BrowserMacroPopup_Shown);
            this.pnlMessage.ResumeLayout(false);
            this.pnlMessage.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolTip tipMessage;
        private System.Windows.Forms.Label lblPromptMessage;
        private System.Windows.Forms.Label lblPunyWarning;
        private System.Windows.Forms.LinkLabel lnkInfo;
        private System.Windows.Forms.Label lblPunyUrl;
        private System.Windows.Forms.CheckBox chkRemember;
        private System.Windows.Forms.Label lblHeaderBanner;
        internal System.Windows.Forms.Button btnTBT;
        internal System.Windows.Forms.Button btnKeepGoing;
        private System.Windows.Forms.Panel pnlMessage;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblUnwindDownloaded;
    }
}
