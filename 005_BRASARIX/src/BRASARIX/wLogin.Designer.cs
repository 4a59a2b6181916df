namespace BRASARIX
{
    partial class wLogin
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(wLogin));
            this.picLogin = new System.Windows.Forms.PictureBox();
            this.lblSystemUsername = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.txtPswd = new System.Windows.Forms.TextBox();
            this.btnLogin = new System.Windows.Forms.Button();
            this.lbToolTip = new System.Windows.Forms.Label();
            this.chkRememberMe = new System.Windows.Forms.CheckBox();
            this.lblSeparator = new System.Windows.Forms.Label();
            this.picOpen = new System.Windows.Forms.PictureBox();
            this.lblFingerPrintTemplate = new System.Windows.Forms.Label();
            this.lblWarningBackground = new System.Windows.Forms.Label();
            this.lblWarningNote = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblTemporaryKey = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picLogin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOpen)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // picLogin
            // 
            this.picLogin.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picLogin.Image = global::BRASARIX.Properties.Resources.login;
            this.picLogin.Location = new System.Drawing.Point(0, -1);
            this.picLogin.Name = "picLogin";
            this.picLogin.Size = new System.Drawing.Size(507, 215);
            this.picLogin.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picLogin.TabIndex = 0;
            this.picLogin.TabStop = false;
            // 
            // lblSystemUsername
            // 
            this.lblSystemUsername.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSystemUsername.AutoSize = true;
            this.lblSystemUsername.Location = new System.Drawing.Point(3, 0);
            this.lblSystemUsername.Name = "lblSystemUsername";
            this.lblSystemUsername.Size = new System.Drawing.Size(75, 27);
            this.lblSystemUsername.TabIndex = 1;
            this.lblSystemUsername.Text = "Username";
            this.lblSystemUsername.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPassword
            // 
            this.lblPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(3, 27);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(75, 34);
            this.lblPassword.TabIndex = 2;
            this.lblPassword.Text = "Password";
            this.lblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtUser
            // 
            this.txtUser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUser.Location = new System.Drawing.Point(84, 3);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(185, 21);
            this.txtUser.TabIndex = 1;
            // 
            // txtPswd
            // 
            this.txtPswd.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPswd.Location = new System.Drawing.Point(84, 30);
            this.txtPswd.Name = "txtPswd";
            this.txtPswd.PasswordChar = '*';
            this.txtPswd.Size = new System.Drawing.Size(185, 21);
            this.txtPswd.TabIndex = 2;
            // 
            // btnLogin
            // 
            this.btnLogin.Location = new System.Drawing.Point(194, 383);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(90, 23);
            this.btnLogin.TabIndex = 4;
            this.btnLogin.Text = "Login";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // lbToolTip
            // 
            this.lbToolTip.AutoSize = true;
            this.lbToolTip.Location = new System.Drawing.Point(286, 387);
            this.lbToolTip.Name = "lbToolTip";
            this.lbToolTip.Size = new System.Drawing.Size(20, 13);
            this.lbToolTip.TabIndex = 7;
            this.lbToolTip.Text = "(i)";
            this.lbToolTip.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // chkRememberMe
            // 
            this.chkRememberMe.AutoSize = true;
            this.chkRememberMe.Location = new System.Drawing.Point(99, 360);
            this.chkRememberMe.Name = "chkRememberMe";
            this.chkRememberMe.Size = new System.Drawing.Size(145, 17);
            this.chkRememberMe.TabIndex = 3;
            this.chkRememberMe.Text = "Remember Me";
            this.chkRememberMe.UseVisualStyleBackColor = true;
            // 
            // lblSeparator
            // 
            this.lblSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSeparator.Location = new System.Drawing.Point(329, 279);
            this.lblSeparator.Name = "lblSeparator";
            this.lblSeparator.Size = new System.Drawing.Size(2, 160);
            this.lblSeparator.TabIndex = 9;
            // 
            // picOpen
            // 
            this.picOpen.Image = global::BRASARIX.Properties.Resources.opt_ofislogin;
            this.picOpen.Location = new System.Drawing.Point(377, 279);
            this.picOpen.Name = "picOpen";
            this.picOpen.Size = new System.Drawing.Size(101, 131);
            this.picOpen.TabIndex = 10;
            this.picOpen.TabStop = false;
            this.picOpen.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picOpen_MouseUp);
            // 
            // lblFingerPrintTemplate
            // 
            this.lblFingerPrintTemplate.Location = new System.Drawing.Point(350, 412);
            this.lblFingerPrintTemplate.Name = "lblFingerPrintTemplate";
            this.lblFingerPrintTemplate.Size = new System.Drawing.Size(150, 35);
            this.lblFingerPrintTemplate.TabIndex = 11;
            this.lblFingerPrintTemplate.Text = "Fingerprint Login";
            this.lblFingerPrintTemplate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblWarningBackground
            // 
            this.lblWarningBackground.BackColor = System.Drawing.Color.Gray;
            this.lblWarningBackground.ForeColor = System.Drawing.Color.White;
            this.lblWarningBackground.Location = new System.Drawing.Point(0, 214);
            this.lblWarningBackground.Name = "lblWarningBackground";
            this.lblWarningBackground.Size = new System.Drawing.Size(507, 55);
            this.lblWarningBackground.TabIndex = 12;
            this.lblWarningBackground.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblWarningNote
            // 
            this.lblWarningNote.BackColor = System.Drawing.Color.Gray;
            this.lblWarningNote.ForeColor = System.Drawing.Color.White;
            this.lblWarningNote.Location = new System.Drawing.Point(55, 222);
            this.lblWarningNote.Name = "lblWarningNote";
            this.lblWarningNote.Size = new System.Drawing.Size(393, 38);
            this.lblWarningNote.TabIndex = 13;
            this.lblWarningNote.Text = "{WarningNote}";
            this.lblWarningNote.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this.tableLayoutPanel1.Controls.Add(this.lblSystemUsername, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblPassword, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.txtUser, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtPswd, 1, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(14, 293);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(272, 61);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // lblTemporaryKey
            // 
            this.lblTemporaryKey.AutoSize = true;
            this.lblTemporaryKey.Font = new System.Drawing.Font("Tahoma", 6.5F);
            this.lblTemporaryKey.ForeColor = System.Drawing.Color.Gray;
            this.lblTemporaryKey.Location = new System.Drawing.Point(4, 429);
            this.lblTemporaryKey.Name = "lblTemporaryKey";
            this.lblTemporaryKey.Size = new System.Drawing.Size(30, 11);
            this.lblTemporaryKey.TabIndex = 15;
            this.lblTemporaryKey.Text = "Key";
            // 
            // wLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(508, 446);
            this.Controls.Add(this.lblTemporaryKey);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.lblWarningNote);
            this.Controls.Add(this.lblWarningBackground);
            this.Controls.Add(this.lblFingerPrintTemplate);
            this.Controls.Add(this.picOpen);
            this.Controls.Add(this.lblSeparator);
            this.Controls.Add(this.chkRememberMe);
            this.Controls.Add(this.lbToolTip);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.picLogin);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("wLogin.IconOptions.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "wLogin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Login";
            ((System.ComponentModel.ISupportInitialize)(this.picLogin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOpen)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox picLogin;
        private System.Windows.Forms.Label lblSystemUsername;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.TextBox txtPswd;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.Label lbToolTip;
        private System.Windows.Forms.CheckBox chkRememberMe;
        private System.Windows.Forms.Label lblSeparator;
        private System.Windows.Forms.PictureBox picOpen;
        private System.Windows.Forms.Label lblFingerPrintTemplate;
        private System.Windows.Forms.Label lblWarningBackground;
        private System.Windows.Forms.Label lblWarningNote;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblTemporaryKey;
    }
}
