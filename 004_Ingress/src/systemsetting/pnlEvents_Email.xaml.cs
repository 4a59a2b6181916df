/*
 * Drives a settings panel for outgoing SMTP mail and for the list of system-event email
 * recipients, with two separate edit modes: one for the server fields and one for the recipient
 * grid. LoadUI has to run first, because it creates RecipientDelIDTable and fills both sections
 * through lib.clsFuncs before showing them read-only. Server changes are checked by
 * ErrorFreeSMTPServer and written field by field, each with its own audit entry. Recipient changes
 * stay in the grid's DataTable until Apply; rows not yet saved carry negative IDs taken from
 * NewRecipient. The test-mail path copies the form into fields, sends on a BackgroundWorker, and
 * reports the result through ErrorFlag and ErrorMessage.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Text;
using DevExpress.Xpf.Editors;
using System.Data;
using AppLib;
using System.Windows.Input;
using IngressLib = AppLib.IngressLib;

namespace Ingress.systemsetting
{
    using lib = AppLib.lib;
    public partial class pnlEvents_Email
    {
        #region Member Variables
        /// <summary>
        /// Set only by ShowServerEmailEnableState. StoreEmailInfo reads it to decide whether the
        /// server fields still need saving.
        /// </summary>
        private bool ServerEditState = false;
        /// <summary>
        /// Recipient counterpart of ServerEditState. It is set by ShowRecipientEnableState and read
        /// by StoreEmailInfo.
        /// </summary>
        private bool RecipientEditState = false;
        /// <summary>
        /// Mirrors the recipient edit mode. chkSelect_Click and grdRecipient_MouseDown do nothing
        /// while it is false, so check-box clicks in view mode change no flags.
        /// </summary>
        private bool ViewCheckState = false;
        /// <summary>
        /// Counts down from 0. AddRecipient decrements it before each use, so the first added row
        /// gets -1 and the next -2. StoreRecipientEmail treats any negative ID as a row to insert.
        /// The value is not reset by LoadUI, so the negative IDs stay distinct for the life of the
        /// panel.
        /// </summary>
        private int NewRecipient = 0;
        /// <summary>
        /// Language code the labels were last built for. LoadUI compares it with the current system
        /// language and calls PopulateMultilangual only when the two differ.
        /// </summary>
        private string LangCode = string.Empty;
        /// <summary>
        /// Localized suffix placed after a label's text in validation messages. It is filled only
        /// by PopulateMultilangual.
        /// </summary>
        private string NotFillIn = string.Empty;
        /// <summary>
        /// Written by SendEmail on the worker thread and read on completion. bw_RunWorkerCompleted
        /// resets it after reporting, because SendEmail only ever sets it to true.
        /// </summary>
        private bool ErrorFlag = false;
        /// <summary>
        /// Holds the exception message from a failed send, or a localized generic text for other
        /// failures. It is shown only when ErrorFlag is set.
        /// </summary>
        private string ErrorMessage = string.Empty;
        /// <summary>
        /// SMTPServer through EmailSubject are copied from the controls on the UI thread before the
        /// worker starts. SendEmail reads only these fields and no controls.
        /// </summary>
        private string SMTPServer = string.Empty;
        /// <summary>
        /// Starts at 25, the standard SMTP port. btnTest_Click overwrites it with the parsed port
        /// text before every send.
        /// </summary>
        private int SMTPPort = 25;
        private string EmailUserName = string.Empty;
        private string EmailPassword = string.Empty;
        private string EmailSSLRequired = string.Empty;
        private string EmailRecipient = string.Empty;
        private string EmailHRRecipient = string.Empty;
        private string EmailBody = string.Empty;
        private string EmailSubject = string.Empty;
        /// <summary>
        /// Text of the last key seen by grdRecipient_KeyDown, for example "Space".
        /// grdRecipient_KeyUp clears it, and grdRecipient_MouseDown branches on its value.
        /// </summary>
        private string GridKeyPressed = string.Empty;
        /// <summary>
        /// Has a single int column, "RecipientID". DeleteRecipient appends the IDs of rows removed
        /// from the grid. LoadUI replaces the table, which drops any IDs collected before.
        /// </summary>
        private DataTable RecipientDelIDTable = null;     // For collect delete recipientID
        #endregion

        #region Public method
        /// <summary>
        /// Only builds the XAML controls. The panel has no data until LoadUI is called.
        /// </summary>
        public pnlEvents_Email()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters: labels first (NotFillIn comes from them), then a fresh delete-ID table,
        /// then both data loads, then both sections locked. Both lock calls set
        /// SystemSettings.IsEditState to false, so the panel always opens in view mode.
        /// </summary>
        public void LoadUI()
        {
            // Re-translates only when the language has changed since the last LoadUI, which avoids
            // rebuilding every label on each visit.
            if (LangCode != IngressLib.SystemSettings.LanguageCode)
            {
                PopulateMultilangual();
                LangCode = IngressLib.SystemSettings.LanguageCode;
            }

            // Recreated on every LoadUI, so deletions collected in an earlier visit are discarded.
            RecipientDelIDTable = new DataTable();
            RecipientDelIDTable.Columns.Add("RecipientID", typeof(int));
            LoadDefaultServer();
            LoadDefaultRecipient();

            // Server section first, recipient section second. Each call writes the shared
            // IsEditState flag, so the later call decides its final value.
            ShowServerEmailEnableState(false);
            ShowRecipientEnableState(false);

            // Enable control by user privilege
            btnEdit.IsEnabled = IngressLib.UserPrivilege.SystemSettings.Email;
            // The Edit buttons follow the user's Email privilege. EnableController later sets them
            // while also checking that privilege.
            btnREdit.IsEnabled = IngressLib.UserPrivilege.SystemSettings.Email;
        }

        /// <summary>
        /// Method for populate multilangual dynamically
        /// </summary>
        protected void PopulateMultilangual()
        {
            // The catch is empty, so a failure on one key stops at that label. The labels after it
            // keep their previous text, and LoadUI continues.
            try
            {
                gbEmailConfiguration.Header = lib.clsFuncs.PopulateMultilangual("Email_Alert");
                gbRecipientInfo.Header = lib.clsFuncs.PopulateMultilangual("Recipient_Info");
                lblServer.Text = lib.clsFuncs.PopulateMultilangual("SMTP_Server");
                lblPort.Text = lib.clsFuncs.PopulateMultilangual("SMTP_Port");
                lblUserName.Text = lib.clsFuncs.PopulateMultilangual("SMTP_UserName");
                lblPassword.Text = lib.clsFuncs.PopulateMultilangual("Login_Password");
                lblConfirmPassword.Text = lib.clsFuncs.PopulateMultilangual("Client_Confirm_Password");
                lblSSLRequired.Text = lib.clsFuncs.PopulateMultilangual("SSL_is_Required");

                btnEdit.Content = lib.clsLanguage.Label_Edit;
                btnCancel.Content = lib.clsLanguage.Label_Cancel;
                btnSave.Content = lib.clsLanguage.Label_Apply;
                btnREdit.Content = lib.clsLanguage.Label_Edit;
                btnRCancel.Content = lib.clsLanguage.Label_Cancel;
                btnRApply.Content = lib.clsLanguage.Label_Apply;
                btnAdd.Content = lib.clsFuncs.PopulateMultilangual("Client_Add");
                btnDelete.Content = lib.clsFuncs.PopulateMultilangual("Layout_Del");
                btnModify.Content = lib.clsFuncs.PopulateMultilangual("Client_Modify");
                btnTest.Content = lib.clsFuncs.PopulateMultilangual("Client_Test");

                grcNo.Header = lib.clsFuncs.PopulateMultilangual("Users_No");
                // Name and Email here are grid columns declared in the XAML, not the strings of
                // the same name.
                Name.Header = lib.clsFuncs.PopulateMultilangual("Client_Name");
                Email.Header = lib.clsFuncs.PopulateMultilangual("Client_Email");
                // Cached rather than looked up per message, because ErrorFreeSMTPServer appends it
                // once for each empty field.
                NotFillIn = lib.clsFuncs.PopulateMultilangual("Client_NotFillIn");
            }
            catch { }
        }

        /// <summary>
        /// Enable/disable control true is enable else disable
        /// </summary>
        /// <param name="isEnabled">true is enable else disable</param>
        protected void EnableController(bool isEnabled)
        {
            // Called with false while the test mail is being sent and with true when it finishes.
            // The Edit buttons are ANDed with the Email privilege, so re-enabling them after a
            // send never turns them on for a user who lacks that privilege.
            btnEdit.IsEnabled = isEnabled && IngressLib.UserPrivilege.SystemSettings.Email;
            btnTest.IsEnabled = isEnabled;
            btnREdit.IsEnabled = isEnabled && IngressLib.UserPrivilege.SystemSettings.Email;
        }

        /// <summary>
        /// Load information of email server info
        /// </summary>
        protected void LoadDefaultServer()
        {
            try
            {
                // Load information of email server info
                string sUsername = string.Empty, sSSLframe = string.Empty,
                    sServer = string.Empty, sPassword = string.Empty, sPort = string.Empty;

                // The five stored values come back through the ref parameters. The locals start
                // empty, so a failure inside the call leaves empty strings in the form.
                lib.clsFuncs.GetSystemEventEmailSMTP(ref sUsername,
                    ref sPassword, ref sServer, ref sPort, ref sSSLframe);

                txtUserName.Text = sUsername;
                txtPassword.Text = sPassword;
                // The stored password goes into both boxes, so ErrorFreeSMTPServer's match check
                // passes until the user changes one of them.
                txtConfirmPassword.Text = sPassword;
                txtServer.Text = sServer;
                txtPort.Text = sPort;
                
                // show chkSSLRequired is checked or not
                chkSSLRequired.IsChecked = (sSSLframe == "1") ? true : false;
            }
            catch (Exception ex)
            {
                // On failure the error is only logged, and the text boxes keep whatever they held
                // before.
                lib.clsFuncs.WriteErrorLog("eventemail",
                                          "loaddefaultserver",
                                          "loaddefaultsereveremailsetting",
                                          ex.ToString());
            }
        }

        /// <summary>
        /// Method to invoke when button edit is pressed
        /// To make user single account editable
        /// </summary>
        /// <param name="sender">Sender Object</param>
        /// <param name="e">Routed Arg</param>
        void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Unlocks the server fields and swaps Edit for Apply and Cancel. The stored data is
            // not reloaded, so the current values become the starting point.
            ShowServerEmailEnableState(true);
        }

        /// <summary>
        /// To make user single account non editable
        /// </summary>
        /// <param name="sender">Sender Object</param>
        /// <param name="e">Routed Arg</param>
        void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Reloads before locking so that unsaved edits are thrown away and the form shows the
            // stored settings again.
            LoadDefaultServer();
            ShowServerEmailEnableState(false);
        }

        /// <summary>
        /// Email Test
        /// </summary>
        /// <param name="sender">Sender Object</param>
        /// <param name="e">Routed Arg</param>
        void btnTest_Click(object sender, RoutedEventArgs e)
        {
            // Validates first, then copies the form into fields and sends on a worker thread. The
            // test uses the values on screen, even if they have not been saved.
            try
            {
                // Check the SMTP Sever setting fields must not be empty
                string sErrorMessage = ErrorFreeSMTPServer();

                // There is no error
                if (sErrorMessage == "")
                {
                    // Email body and subject info
                    string sSSLframe = string.Empty;
                    
                    // The flag is kept as the strings "1" or "0", the same form LoadDefaultServer
                    // reads back from storage.
                    if (chkSSLRequired.IsChecked == true)
                    {
                        sSSLframe = "1";
                    }
                    else
                    {
                        sSSLframe = "0";
                    }

                    // The port text is converted with clsCommon.ToInt, for example "587" becomes
                    // 587, and SmtpClient is built with that number.
                    SMTPServer = txtServer.Text.Trim();
                    SMTPPort = AppLib.lib.clsCommon.ToInt(txtPort.Text.Trim()); 
                    EmailUserName = txtUserName.Text.Trim();
                    EmailPassword = txtPassword.Text.Trim();
                    EmailSSLRequired = sSSLframe;
                    // The test goes to the login user name itself. The same value serves as the
                    // recipient address and as its display name, and SendEmail also uses it as the
                    // sender.
                    EmailRecipient = txtUserName.Text.Trim();
                    EmailHRRecipient = txtUserName.Text.Trim();

                    // Only the subject differs between the two software types; the body text is
                    // the same.
                    if (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Limited)  //Limited
                    {
                        EmailBody = "Email testing from ICC...";
                        EmailSubject = "Test Mail";
                    }
                    else
                    {
                        EmailBody = "Email testing from ICC...";
                        EmailSubject = "This email is sent for testing purpose by ICC administrator.";
                    }

                    // The wait cursor and the disabled buttons stay in place until
                    // bw_RunWorkerCompleted restores them, which blocks a second test while one is
                    // running.
                    this.Cursor = Cursors.Wait;
                    EnableController(false);
                    // Email test in background thread
                    using (BackgroundWorker bw = new BackgroundWorker())
                    {
                        // use background worker to do this job
                        bw.DoWork += new DoWorkEventHandler(bw_DoWork);
                        // In WPF, BackgroundWorker raises RunWorkerCompleted on the UI thread that
                        // started it, so the completion handler can touch the controls and the
                        // cursor.
                        bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                        // Run the background worker
                        bw.RunWorkerAsync();
                    }
                }
                else
                {
                    // The message lists each problem found. Nothing is sent, and the buttons were
                    // never disabled.
                    MainWindow.ShowMessageBox(sErrorMessage, IngressLib.SystemSettings.SoftwareName);
                }
            }
            catch { }
        }

        /// <summary>
        /// Send the test email in background
        /// </summary>
        /// <param name="sender">Sender Object</param>
        /// <param name="e">Work Arg</param>
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread. SendEmail catches all of its own exceptions, so the
            // outcome reaches the completion handler through ErrorFlag and ErrorMessage rather
            // than e.Error.
            SendEmail();
        }

        /// <summary>
        /// Inform user about the result of the test email
        /// </summary>
        /// <param name="sender">Sender Object</param>
        /// <param name="e">Completed Arg</param>
        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Restores the cursor and the buttons before showing any message, so the panel is
            // usable again whatever the result.
            this.Cursor = Cursors.Arrow;
            EnableController(true);

            // ErrorFlag is false here only if SendEmail finished without any exception.
            if (!ErrorFlag)
            {
                MainWindow.ShowMessageBox(lib.clsFuncs.PopulateMultilangual("test_email_sent_successfully"),
                                   IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                MainWindow.ShowMessageBox(ErrorMessage,
                                   IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // Cleared after reporting so that the next test does not inherit this failure.
                ErrorFlag = false;
            }
        }

        /// <summary>
        /// Send email from system server to system recipient
        /// </summary>
        public void SendEmail()
        {
            // Public, and it depends only on the fields, so any caller must set SMTPServer through
            // EmailSubject first, as btnTest_Click does.
            try
            {
                // The using block disposes the SmtpClient after Send, or after an exception leaves
                // the block.
                using (System.Net.Mail.SmtpClient MailClient = new System.Net.Mail.SmtpClient(SMTPServer, SMTPPort))
                {
                    // "1" enables SSL. Any other value, including empty, sends without SSL.
                    MailClient.EnableSsl = (EmailSSLRequired == "1") ? true : false;
                    // Set to false so that the Windows account's credentials are not sent in place
                    // of the configured ones.
                    MailClient.UseDefaultCredentials = false;

                    // Set credentials only when a password is given
                    if (!string.IsNullOrEmpty(EmailPassword))
                    {
                        // With an empty password no credentials are attached, and the send is
                        // attempted without authentication.
                        System.Net.NetworkCredential Credentials =
                            new System.Net.NetworkCredential(EmailUserName, EmailPassword);

                        MailClient.Credentials = Credentials;
                    }

                    // define the from address
                    System.Net.Mail.MailAddress myFromAddress = new System.Net.Mail.MailAddress(EmailUserName, EmailUserName);

                    // define to address where you would email the Email message
                    System.Net.Mail.MailAddress myToAddress = new System.Net.Mail.MailAddress(EmailRecipient, EmailHRRecipient);

                    // define a Email message
                    System.Net.Mail.MailMessage myEmail = new System.Net.Mail.MailMessage(myFromAddress, myToAddress);
                    myEmail.Subject = EmailSubject;
                    // UTF-8 is set for both subject and body, so non-ASCII translated text
                    // survives the send.
                    myEmail.SubjectEncoding = System.Text.Encoding.UTF8;
                    myEmail.Body = EmailBody;
                    myEmail.BodyEncoding = System.Text.Encoding.UTF8;
                    // The body is sent as HTML, so any markup in EmailBody is rendered by the
                    // receiving client.
                    myEmail.IsBodyHtml = true;

                    // send the Email message
                    MailClient.Send(myEmail);
                }
            }
            catch (System.Net.Mail.SmtpFailedRecipientException ex)
            {
                // SmtpFailedRecipientException derives from SmtpException, so it has to be caught
                // before it. Both keep the library's message text.
                ErrorFlag = true;
                ErrorMessage = ex.Message;
            }
            catch (System.Net.Mail.SmtpException ex)
            {
                ErrorFlag = true;
                ErrorMessage = ex.Message;
            }
            // catches other exception
            catch
            {
                // Any other failure, such as an invalid address format, gets a localized generic
                // message instead of the exception text.
                ErrorFlag = true;
                ErrorMessage = lib.clsFuncs.PopulateMultilangual("unknown_error_occur_when_sending_email__please_try_later");
            }
        }

        /// <summary>
        /// Enable/disable edit control true is enable else disable
        /// Disable is used for displaying data to non-editable state
        /// </summary>
        /// <param name="state">true is enable else disable</param>
        protected void ShowServerEmailEnableState(bool state)
        {
            // The Confirm Password box is locked and unlocked together with the others, so the
            // match check always sees two boxes in the same state.
            txtServer.IsEnabled = state;
            txtPort.IsEnabled = state;
            txtUserName.IsEnabled = state;
            txtPassword.IsEnabled = state;
            txtConfirmPassword.IsEnabled = state;
            chkSSLRequired.IsEnabled = state;

            // This flag is shared with ShowRecipientEnableState, so whichever section changed mode
            // last decides its value.
            IngressLib.SystemSettings.IsEditState = state;
            // Recorded so that StoreEmailInfo can save pending server edits when the panel is
            // saved from outside.
            ServerEditState = state;
            
            // Check edit mode true or false
            // if edit mode is true then disable edit button
            // otherwise enable edit button
            if (state)
            {
                // Edit mode shows Apply and Cancel in place of Edit; view mode reverses the swap.
                btnSave.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Visible;
                btnEdit.Visibility = Visibility.Collapsed;
            }
            else
            {
                btnSave.Visibility = Visibility.Collapsed;
                btnCancel.Visibility = Visibility.Collapsed;
                btnEdit.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// To save or update email server information
        /// </summary>
        /// <param name="sender">Sender Object</param>
        /// <param name="e">Routed Arg</param>
        void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // The panel leaves edit mode only after a successful save. On failure it stays
            // editable with the user's input intact.
            if (StoreServerEmail())
            {
                LoadDefaultServer();
                ShowServerEmailEnableState(false);
            }
        }

        /// <summary>
        /// Save email setting into SQL database
        /// </summary>
        /// <returns>true if completed whereas false if not</returns>
        public bool StoreServerEmail()
        {
            // Returns false both on validation errors and on storage failures, and shows its own
            // message in each case, so callers need not report anything.
            try
            {
                // Check the SMTP Sever setting fields must not be empty
                string sErrorMessage = ErrorFreeSMTPServer();
                // A non-empty string means at least one problem. Nothing has been written yet at
                // this point.
                if (sErrorMessage != "")
                {
                    // inform user using message box
                    MainWindow.ShowMessageBox(sErrorMessage, IngressLib.SystemSettings.SoftwareName);
                    return false;
                }
                else
                {
                    // The wait cursor covers the storage calls. Each path that follows restores
                    // the arrow before it returns.
                    this.Cursor = Cursors.Wait;

                    // Save or update data into SQL SMTP Information
                    if (StoreServerEmailInfo())
                    {
                        this.Cursor = Cursors.Arrow;
                        return true;
                    }
                    else
                    {
                        this.Cursor = Cursors.Arrow;
                        // This "unsucc" text is for a write that returned false. The "fail" text
                        // in the catch below is for an exception.
                        MainWindow.ShowMessageBox(lib.clsFuncs.PopulateMultilangual("store_email_info_fail_update_unsucc"),
                                           IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk,
                                           MessageBoxResult.OK, MessageBoxOptions.None);
                        return false;
                    }
                }
            }
            catch
            {
                this.Cursor = Cursors.Arrow;
                // Setting writes done before the exception stay saved, because nothing is rolled
                // back.
                MainWindow.ShowMessageBox(lib.clsFuncs.PopulateMultilangual("store_email_info_fail_update_fail"),
                                        IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk,
                                        MessageBoxResult.OK, MessageBoxOptions.None);
                return false;
            }
        }

        /// <summary>
        /// Save email setting into SQL database
        /// </summary>
        /// <returns>true if completed whereas false if not</returns>
        protected bool StoreServerEmailInfo()
        {
            // Load information of email server info
            string sUsername = string.Empty, sSSLframe = string.Empty,
                sServer = string.Empty, sPassword = string.Empty, sPort = string.Empty;

            // Reads the stored values again so that each field can be compared and only the
            // changed ones are written and audited.
            lib.clsFuncs.GetSystemEventEmailSMTP(ref sUsername,
                ref sPassword, ref sServer, ref sPort, ref sSSLframe);

            // Build Change information send to server
            StringBuilder sbNewInfo = new StringBuilder();
            // Build server information send to server
            sbNewInfo.AppendLine("ServerIPAddress=" + sServer + "\n" + "NewServerIPAddress="
                + AppLib.lib.clsCommon.AddSlashToSpecialChar(txtServer.Text.Trim()));
            sbNewInfo.AppendLine("ServerPort=" + sPort + "\n" + "NewServerPort="
                + AppLib.lib.clsCommon.AddSlashToSpecialChar(txtPort.Text.Trim()));
            sbNewInfo.AppendLine("Username=" + sUsername + "\n" + "NewUsername="
                + AppLib.lib.clsCommon.AddSlashToSpecialChar(txtUserName.Text.Trim()));
            sbNewInfo.AppendLine("Password=" + sPassword + "\n" + "NewPassword="
                + AppLib.lib.clsCommon.AddSlashToSpecialChar(txtPassword.Text.Trim()));

            // Both sides are trimmed, so a change in whitespace only writes nothing. When a write
            // does happen, the untrimmed text is stored and the audit records the trimmed text.
            if (sServer.Trim() != txtServer.Text.Trim())
            {
                // The audit entry is written only after UpdateSystemSettings reports success. Its
                // module name is the second element of MainWindow.selectedNode's Tag array.
                if (lib.clsFuncs.UpdateSystemSettings("SMTPServer", txtServer.Text))
                {
                    lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Settings.ToString(),
                        "", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "System Parameters - SMTPServer", sServer, txtServer.Text.Trim(), "");
                }
                else
                {
                    // Returns at the first failed write. Settings written before it stay changed,
                    // and Client_ChangeSMTPEmail is not called.
                    return false;
                }
            }

            // The port is compared as text, so "25" and "025" count as different and trigger a
            // write.
            if (sPort.Trim() != txtPort.Text.Trim())
            {
                if (lib.clsFuncs.UpdateSystemSettings("SMTPPort", txtPort.Text))
                {
                    lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Settings.ToString(),
                        "", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "System Parameters - SMTPPort", sPort, txtPort.Text.Trim(), "");
                }
                else
                {
                    return false;
                }
            }
            
            if (sUsername.Trim() != txtUserName.Text.Trim())
            {
                if (lib.clsFuncs.UpdateSystemSettings("SMTPUsername", txtUserName.Text))
                {
                    lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Settings.ToString(),
                        "", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "System Parameters - SMTPUsername", sUsername, txtUserName.Text.Trim(), "");
                }
                else
                {
                    return false;
                }
            }

            // Same compare-then-write step as the other fields. The audit entry deliberately gives
            // no values for this one.
            if (sPassword.Trim() != txtPassword.Text.Trim())
            {
                if (lib.clsFuncs.UpdateSystemSettings("SMTPPassword", txtPassword.Text))
                {
                    // Passwords are masked in the audit trail
                    lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Settings.ToString(),
                        "", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                        "System Parameters - SMTPPassword", "******", "******", "");
                }
                else
                {
                    return false;
                }
            }
            
            // The SSL setting is written only when the box disagrees with the stored flag. For
            // example, stored "0" with the box checked writes "1". A stored value other than "0"
            // or "1" matches neither inner test, so nothing is written.
            if (chkSSLRequired.IsChecked == true)
            {
                // The appended line's value comes from GetTrueFalseDesc of the stored flag, for
                // example "1" gives "True".
                sbNewInfo.AppendLine("EnableSSL = 1\nNewEnableSSL = "
                                     + GetTrueFalseDesc(sSSLframe));
                if (sSSLframe == "0")
                {
                    if (lib.clsFuncs.UpdateSystemSettings("SMTPSSLRequired", "1"))
                    {
                        lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Settings.ToString(),
                            "", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                            "System Parameters - SMTPSSLRequired", "1", "True", "");
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                sbNewInfo.AppendLine("EnableSSL = 1\nNewEnableSSL = "
                                     + GetTrueFalseDesc(sSSLframe));
                if (sSSLframe == "1")
                {
                    if (lib.clsFuncs.UpdateSystemSettings("SMTPSSLRequired", "0"))
                    {
                        lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Settings.ToString(),
                            "", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                            "System Parameters - SMTPSSLRequired", "0", "False", "");
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // Sent after every write has succeeded. Any reply other than "Success" is forwarded to
            // MainWindow.SendCommandToServer.
            string sCommand = AppLib.core.Client.Client_ChangeSMTPEmail(sbNewInfo.ToString());
            if (sCommand != "Success") MainWindow.SendCommandToServer(sCommand);

            // Also true when no field changed, in which case only the change notice is built and
            // sent.
            return true;
        }

        /// <summary>
        /// Check the SMTP Sever setting fields must not be empty
        /// </summary>
        /// <returns>error message, empty if there's no error</returns>
        protected string ErrorFreeSMTPServer()
        {
            // Collects every problem rather than stopping at the first. For example, an empty
            // server and an empty port give two lines, each made of the label text, a space and
            // NotFillIn.
            string errorMessage = "";
            try
            {
                // Check the SMTP Sever setting fields must not be empty
                if (txtServer.Text.Trim() == "")
                {
                    errorMessage += lblServer.Text + " " + NotFillIn + "\n";
                }

                // Only emptiness is checked here. A non-numeric port passes and is later converted
                // by clsCommon.ToInt.
                if (txtPort.Text.Trim() == "")
                {
                    errorMessage += lblPort.Text + " " + NotFillIn + "\n";
                }

                if (txtUserName.Text.Trim() == "")
                {
                    errorMessage += lblUserName.Text + " " + NotFillIn + "\n";
                }

                // Check Password equal to Confirm Password
                if (txtPassword.Text.Trim() != txtConfirmPassword.Text.Trim())
                {
                    errorMessage += lib.clsFuncs.PopulateMultilangual("The_Password_and_the_Confirmation_Password_do_not_match_Please_re_enter_your_password");
                }
            }
            catch (Exception ex)
            {
                // Replacing the text with the exception keeps the result non-empty, so callers
                // still treat it as failure.
                errorMessage = ex.ToString();
            }

            return errorMessage;
        }

        /// <summary>
        /// Get string equivalence for Ture or False value in string type
        /// </summary>
        /// <param name="str">Ture or False value in string type</param>
        /// <returns>Text in ture or false in string</returns>
        protected string GetTrueFalseDesc(string str)
        {
            // Only the exact string "1" maps to "True". "0", empty, null and anything else give
            // "False".
            if (str == "1")
                return "True";
            else
                return "False";
        }

        /// <summary>
        /// Load Default Recipiants
        /// </summary>
        protected void LoadDefaultRecipient()
        {
            // Builds the five-column table that AddRecipient and DeleteRecipient recreate with the
            // same names and types. All three have to stay in step, because the grid columns bind
            // to these names.
            try
            {
                DataRow newRow;
                DataTable gridNewDt = new DataTable();

                #region Default Columns

                // Add column to datatable
                gridNewDt.Columns.Add("No", typeof(int));
                // Holds the database ID for stored rows and a negative placeholder for rows added
                // in the grid.
                gridNewDt.Columns.Add("RecipientID", typeof(int));
                gridNewDt.Columns.Add("Name", typeof(string));
                gridNewDt.Columns.Add("Email", typeof(string));
                // Per-row check flag. It is shown only in edit mode and drives EnableButton,
                // DeleteRecipient and the header check box.
                gridNewDt.Columns.Add("Select1", typeof(bool));

                #endregion

                // Get all system event recipiants
                using (DataTable dataDT = lib.clsFuncs.GetAllSystemEventEmailRecipient())
                {
                    // Check data available
                    if (dataDT.Rows.Count > 0)
                    {
                        // Loop all recipiants
                        foreach (DataRow dt in dataDT.Rows)
                        {
                            // Create new row
                            newRow = gridNewDt.NewRow();

                            // Update new row value
                            newRow["No"] = gridNewDt.Rows.Count + 1;
                            // The recipient rows are read by position: 0 is the ID, 1 the name and
                            // 2 the email.
                            newRow["RecipientID"] = Convert.ToInt32(dt[0]);
                            newRow["Name"] = dt[1].ToString();
                            newRow["Email"] = dt[2].ToString();
                            newRow["Select1"] = false;

                            // Add a new row in a new datagrid datatable
                            gridNewDt.Rows.Add(newRow);
                        }
                    }
                }

                // Begin and EndDataUpdate bracket the selection reset and the source swap, so the
                // grid refreshes once.
                grdRecipient.BeginDataUpdate();

                // Clear grid control all selection
                grdRecipient.UnselectAll();

                // Update grid control data source
                grdRecipient.ItemsSource = gridNewDt;

                grdRecipient.EndDataUpdate();

                // Call this function to commit any data pass into grid control
                grdRecipient.View.CommitEditing();

                // Every row was just loaded unchecked, so the header check box is reset to match.
                SetViewHeaderChecked(false);
            }
            catch { }
        }

        /// <summary>
        /// Method to invoke when button recipient edit is pressed
        /// To make user single account editable
        /// </summary>
        /// <param name="sender">Sender Object</param>
        /// <param name="e">Routed Arg</param>
        void btnREdit_Click(object sender, RoutedEventArgs e)
        {
            // An empty catch, so a failure while switching mode leaves the UI in whatever partial
            // state it reached.
            try
            {
                // Enters edit mode before refreshing the buttons, because Modify and Delete depend
                // on the Select1 flags, which are now visible.
                ShowRecipientEnableState(true);

                // Refresh enable state of button when something change
                EnableButton();
            }
            catch { }
        }

        /// <summary>
        /// To make user single account non editable
        /// </summary>
        /// <param name="sender">Sender Object</param>
        /// <param name="e">Routed Arg</param>
        void btnRCancel_Click(object sender, RoutedEventArgs e)
        {
            // Locks the grid and then reloads it from the database, discarding adds, deletes and
            // modifications that were not applied.
            ShowRecipientEnableState(false);
            LoadDefaultRecipient();
        }

        /// <summary>
        /// Enable/disable edit control true is enable else disable
        /// Disable is used for displaying data to non-editable state
        /// </summary>
        /// <param name="state">true is enable else disable</param>
        protected void ShowRecipientEnableState(bool state)
        {
            // Shares IsEditState with the server section, so this call overrides whatever that
            // section set.
            IngressLib.SystemSettings.IsEditState = state;
            RecipientEditState = state;

            // Check edit mode true or false
            // if edit mode is true then disable edit button
            // otherwise enable edit button
            if (state)
            {
                // Select1 is the check-box column. It is visible only while editing, and
                // ViewCheckState gates its click handlers.
                ViewCheckState = state;
                Select1.Visible = state;

                btnREdit.Visibility = Visibility.Collapsed;
                btnRCancel.Visibility = Visibility.Visible;
                btnRApply.Visibility = Visibility.Visible;
                btnAdd.Visibility = Visibility.Visible;
                btnDelete.Visibility = Visibility.Visible;
                btnModify.Visibility = Visibility.Visible;

                // Double-click opens the modify dialog only in edit mode. The handler is attached
                // here and removed when leaving edit mode.
                grdRecipient.MouseDoubleClick += grdRecipient_MouseDoubleClick;
            }
            else
            {
                ViewCheckState = state;
                Select1.Visible = state;

                btnREdit.Visibility = Visibility.Visible;
                btnRCancel.Visibility = Visibility.Collapsed;
                btnRApply.Visibility = Visibility.Collapsed;
                btnAdd.Visibility = Visibility.Collapsed;
                btnDelete.Visibility = Visibility.Collapsed;
                btnModify.Visibility = Visibility.Collapsed;

                // Removing a handler that was never attached does nothing, so the first call from
                // LoadUI is harmless.
                grdRecipient.MouseDoubleClick -= grdRecipient_MouseDoubleClick;
            }
        }

        /// <summary>
        /// To save or update email recipient information
        /// </summary>
        /// <param name="sender">Sender Object</param>
        /// <param name="e">Routed Arg</param>
        void btnRApply_Click(object sender, RoutedEventArgs e)
        {
            // Saves, then reloads so that the negative placeholder IDs are replaced by the IDs now
            // stored in the database.
            StoreRecipientEmail();
            ShowRecipientEnableState(false);
            LoadDefaultRecipient();
        }

        /// <summary>
        /// Save the server and recipient settings that are in edit state
        /// </summary>
        public void StoreEmailInfo()
        {
            // Entry point for saving from outside this panel. It saves only the sections still in
            // edit mode and does not reload or leave edit mode.
            if (ServerEditState)
            {
                StoreServerEmail();
            }

            if (RecipientEditState)
            {
                StoreRecipientEmail();
            }
        }

        /// <summary>
        /// Save or update system event recipient email
        /// </summary>
        public void StoreRecipientEmail()
        {
            try
            {
                // One pass turns the grid into database calls: existing rows are collected for
                // update, negative-ID rows for insert, then deletes, inserts and updates run in
                // that order.
                this.Cursor = Cursors.Wait;
                bool isSuccess = false;

                // Keep information to update the db if success
                DataTable updateRecipient = new DataTable();
                updateRecipient.Columns.Clear();
                // Rows added to this table hold the name and the email, in that order, and are
                // passed to InsertSystemEmailRecipient in the same order.
                updateRecipient.Columns.Add("RecipientID");
                updateRecipient.Columns.Add("RecipientEmail");

                // Holds the ID, name and email of rows that already exist in the database.
                DataTable modifyRecipient = new DataTable();
                modifyRecipient.Columns.Clear();
                modifyRecipient.Columns.Add("RecipientID");
                modifyRecipient.Columns.Add("RecipientName");
                modifyRecipient.Columns.Add("RecipientEmail");

                // Previous recipient from database
                using (DataTable oldRecipient = lib.clsFuncs.GetAllSystemEventEmailRecipient())
                {
                    #region Reload new data into database

                    // Check row available to add or update
                    if (grdRecipient.VisibleRowCount > 0)
                    {
                        // Keep recipient id for delete selected recipient
                        string recipientIDList = "";

                        // Check all row in data grid
                        for (int i = 0; i <= grdRecipient.VisibleRowCount - 1; i++)
                        {
                            // Get row handle for check whether a group row
                            int rowHandle = grdRecipient.GetRowHandleByVisibleIndex(i);
                            if (!grdRecipient.IsGroupRowHandle(rowHandle))
                            {
                                string sRecipientID = grdRecipient.GetCellDisplayText(rowHandle, "RecipientID");
                                string sName = grdRecipient.GetCellDisplayText(rowHandle, "Name");
                                string sEmail = grdRecipient.GetCellDisplayText(rowHandle, "Email");

                                // Rows with an empty ID display text are skipped altogether: they
                                // are neither inserted nor kept.
                                if (sRecipientID != null && sRecipientID != "" && sName != null && sEmail != null)
                                {
                                    // Check whether new or existing recipient
                                    if (AppLib.lib.clsCommon.ToInt(sRecipientID) < 0)
                                    {
                                        string[] c = { grdRecipient.GetCellValue(rowHandle, "Name") as string,
                                                         grdRecipient.GetCellValue(rowHandle, "Email") as string };

                                        updateRecipient.Rows.Add(c);
                                    }
                                    else
                                    {
                                        // Quotes each kept ID. For example, IDs 3 and 7 give
                                        // "'3','7',", and the trailing comma is stripped before
                                        // the call below.
                                        recipientIDList += "'" + sRecipientID + "'" + ",";

                                        string[] c = { sRecipientID, 
                                                         grdRecipient.GetCellValue(rowHandle, "Name") as string, 
                                                         grdRecipient.GetCellValue(rowHandle, "Email") as string };

                                        modifyRecipient.Rows.Add(c);
                                    }
                                }
                            }
                        }

                        // Delete missing recipient in database
                        recipientIDList = AppLib.lib.clsCommon.RemoveLastChar(recipientIDList, 1);
                        // The list holds the IDs of existing recipients that are still in the
                        // grid. It runs before the inserts, so the new rows are not in that list.
                        lib.clsFuncs.RemoveSystemEmailByID(recipientIDList);

                        // Update data into database
                        foreach (DataRow dr in updateRecipient.Rows)
                        {
                            lib.clsFuncs.InsertSystemEmailRecipient(dr[0].ToString(), dr[1].ToString());
                        }

                        foreach (DataRow dr in modifyRecipient.Rows)
                        {
                            lib.clsFuncs.UpdateSystemEmailRecipient(dr[0].ToString(), dr[1].ToString(), dr[2].ToString());
                        }

                        // At this point every insert and update call has returned without
                        // throwing.
                        isSuccess = true;
                    }
                    else
                    {
                        // With no rows left in the grid, every stored recipient is removed.
                        isSuccess = true;

                        // Clear data if any
                        lib.clsFuncs.RemoveAllSystemEmail();
                    }
                    #endregion

                    // Update to write audit trail
                    if (isSuccess)
                    {
                        // Compares the snapshot taken before the writes with a fresh read, so the
                        // audit shows only what actually changed in storage.
                        WriteAuditTrail(oldRecipient);
                        this.Cursor = Cursors.Arrow;
                    }
                    else
                    {
                        this.Cursor = Cursors.Arrow;
                        MainWindow.ShowMessageBox(lib.clsFuncs.PopulateMultilangual("store_recipient_email_fail_update_unsucc"),
                                        MessageBoxImage.Asterisk);
                    }
                }
            }
            catch (Exception ex)
            {
                // Writes made before the exception stay, and the audit trail is not written for
                // them.
                this.Cursor = Cursors.Arrow;
                lib.clsFuncs.WriteErrorLog("Update new data into database",
                                          "StoreRecipientEmailInfo",
                                          "updatenewdataintodb",
                                          ex.ToString());
                MainWindow.ShowMessageBox(lib.clsFuncs.PopulateMultilangual("store_recipient_email_fail_update_fail"),
                                        MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Write audit trail for all recipient
        /// </summary>
        /// <param name="dtRecipient">Recipient data before updating</param>
        protected void WriteAuditTrail(DataTable dtRecipient)
        {
            // Loop previous recipient from database (DB)
            using (DataTable dbRecipient = lib.clsFuncs.GetAllSystemEventEmailRecipient())
            {
                // Keep information to write audit trail if success
                using (DataTable dt = new DataTable())
                {
                    // Buffer of name and email changes. Each change row holds the ID, "name
                    // (email)", which field changed, the old value and the new value.
                    dt.Columns.Clear();
                    dt.Columns.Add("RecipientID");
                    dt.Columns.Add("Description");
                    dt.Columns.Add("Name");
                    dt.Columns.Add("OldEmail");
                    dt.Columns.Add("NewEmail");

                    // Check recipient before updating
                    foreach (DataRow dr in dtRecipient.Rows)
                    {
                        // This is an existing recipient
                        if (AppLib.lib.clsCommon.ToInt(dr[0].ToString()) > 0)
                        {
                            // Flag of recipient still in DB
                            bool isNew = false;

                            // Check recipient in DB
                            foreach (DataRow row in dbRecipient.Rows)
                            {
                                // Get recipient id from DB, compare same record
                                if (row[0].ToString() == dr[0].ToString())
                                {
                                    // Check whether recipient name changed
                                    if (dr[1].ToString() != row[1].ToString())
                                    {
                                        // For example, recipient 5 renamed from A to B adds the
                                        // row 5, "A (email)", " name", A, B.
                                        string[] c = { dr[0].ToString(),
                                                         dr[1].ToString() + " (" + dr[2].ToString() + ")",
                                                         " name",
                                                         dr[1].ToString(),
                                                         row[1].ToString()};

                                        dt.Rows.Add(c);    // add to datatable
                                    }

                                    // Check email changed
                                    if (dr[2].ToString() != row[2].ToString())
                                    {
                                        string[] c = { dr[0].ToString(),
                                                         dr[1].ToString() + " (" + dr[2].ToString() + ")",
                                                         " email",
                                                         dr[2].ToString(),
                                                         row[2].ToString()};

                                        dt.Rows.Add(c);    // add to datatable
                                    }

                                    // isNew becomes true when the old ID is still present after
                                    // the save.
                                    isNew = true;
                                    // Deleting and then accepting removes the row from the
                                    // collection. The break that follows is required, because the
                                    // loop must not continue over the changed collection.
                                    row.Delete();
                                    row.AcceptChanges();

                                    break;
                                }
                            }

                            // Recipient is no longer in DB
                            if (!isNew)
                            {
                                // An old ID with no match in the new data gets a single entry that
                                // carries only its ID and its "name (email)".
                                lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Settings.ToString(),
                                "", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                                "System Event - Recipient email setting", dr[0].ToString(),
                                 dr[1].ToString() + " (" + dr[2].ToString() + ")", "", "", "", "");
                            }
                        }
                    }

                    // Update recipients only found in DB
                    foreach (DataRow dr in dbRecipient.Rows)
                    {
                        // These are the rows left over after matching, that is, recipients present
                        // now but absent from the snapshot.
                        lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Settings.ToString(),
                                "", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                                "System Event - Recipient email setting", dr[0].ToString(),
                                 dr[1].ToString() + " (" + dr[2].ToString() + ")", "", "", "", "");
                    }

                    // Update modification
                    foreach (DataRow dr in dt.Rows)
                    {
                        // One entry per changed field, with the field label and the old and new
                        // values taken from the buffer.
                        lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Settings.ToString(),
                                "", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                                "System Event - Recipient email setting", dr[0].ToString(),
                                 dr[1].ToString(), dr[2].ToString(), dr[3].ToString(), dr[4].ToString(), "");
                    }
                }
            }
        }

        /// <summary>
        /// To create new recipient into grid view
        /// </summary>
        /// <param name="sender">Sender Object</param>
        /// <param name="e">Routed Argument</param>
        void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Keeps reopening the dialog until the user enters an email that is not in use, or
                // cancels.
                while (true)
                {
                    // Get information from user
                    wEvents_Email dialog = new wEvents_Email("Add Email Recipient", "", "");
                    bool? result = dialog.ShowDialog();
                    if (result == true)
                    {
                        // Check email address must not used by another recipient
                        if (!CheckRecipientEmailExist(dialog.Email, ""))
                        {
                            // No duplicate email address, then create new one
                            AddRecipient(dialog.Name, dialog.Email);
                            break;
                        }
                        else
                        {
                            MainWindow.ShowMessageBox(lib.clsFuncs.PopulateMultilangual("The_authenticated_Email_is_already_being_used_by_other_account"),
                                           IngressLib.SystemSettings.SoftwareName);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// To add new recipient in grid view
        /// </summary>
        /// <param name="newName">New recipient name</param>
        /// <param name="newEmail">New recipient email</param>
        protected void AddRecipient(string newName, string newEmail)
        {
            // Adds a row to the grid only. Nothing reaches the database until Apply runs
            // StoreRecipientEmail.
            try
            {
                DataTable dt;

                // Check the datagrid any data, if no any data
                // create a new data for adding new row
                if (grdRecipient.VisibleRowCount > 0)
                {
                    dt = grdRecipient.ItemsSource as DataTable;
                }
                else
                {
                    dt = new DataTable();
                    dt.Columns.Add("No", typeof(int));
                    dt.Columns.Add("RecipientID", typeof(int));
                    dt.Columns.Add("Name", typeof(string));
                    dt.Columns.Add("Email", typeof(string));
                    dt.Columns.Add("Select1", typeof(bool));
                }

                // Decremented before use, so each new row gets a fresh negative ID, for example -1
                // and then -2.
                NewRecipient--;
                DataRow newRow = dt.NewRow();

                // The running number continues from the current row count, for example 3 rows give
                // 4.
                newRow["No"] = (int)(dt.Rows.Count + 1);
                newRow["RecipientID"] = NewRecipient;
                newRow["Name"] = newName;
                newRow["Email"] = newEmail;
                newRow["Select1"] = false;

                dt.Rows.Add(newRow);

                // Select newly added row
                if (grdRecipient.VisibleRowCount == 0)
                {
                    grdRecipient.UnselectAll();
                    grdRecipient.View.FocusedRowHandle = -1;
                }
                else
                {
                    grdRecipient.View.FocusedRowHandle = 0;
                    grdRecipient.SelectItem(0);
                    SetViewHeaderChecked(false);
                }

                // The source is assigned again inside a data update so that the grid shows the
                // newly created table when it was empty.
                grdRecipient.BeginDataUpdate();
                grdRecipient.ItemsSource = dt;
                grdRecipient.EndDataUpdate();

                // Refresh enable state of button when something change
                EnableButton();
            }
            catch { }
        }

        /// <summary>
        /// To delete selected recipient from grid view
        /// </summary>
        /// <param name="sender">Sender Object</param>
        /// <param name="e">Routed Argument</param>
        void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Delete the checked recipients
            DeleteRecipient();
        }

        /// <summary>
        /// To Delete recipient where select flag is true
        /// </summary>
        protected void DeleteRecipient()
        {
            // Rebuilds the grid from the unchecked rows and renumbers them. For example, with rows
            // 1 to 3 and row 2 checked, the result has two rows numbered 1 and 2.
            try
            {
                DataRow newRow;
                DataTable newDt = new DataTable();
                newDt.Columns.Add("No", typeof(int));
                newDt.Columns.Add("RecipientID", typeof(int));
                newDt.Columns.Add("Name", typeof(string));
                newDt.Columns.Add("Email", typeof(string));
                newDt.Columns.Add("Select1", typeof(bool));

                for (int i = 0; i < grdRecipient.VisibleRowCount; i++)
                {
                    int rowHandle = grdRecipient.GetRowHandleByVisibleIndex(i);
                    if (!grdRecipient.IsGroupRowHandle(rowHandle))
                    {
                        // Select1 is the check flag. Selection in the grid does not count; only
                        // checked rows are deleted.
                        bool currentState = Convert.ToBoolean(grdRecipient.GetCellValue(rowHandle, "Select1"));

                        if (!currentState)
                        {
                            newRow = newDt.NewRow();
                            newRow["No"] = (int)(newDt.Rows.Count + 1);
                            // The ID is parsed from its display text, so it has to be a plain
                            // integer for Convert.ToInt32 to succeed.
                            newRow["RecipientID"] = Convert.ToInt32(grdRecipient.GetCellDisplayText(rowHandle, "RecipientID"));
                            newRow["Name"] = grdRecipient.GetCellDisplayText(rowHandle, "Name").ToString();
                            newRow["Email"] = grdRecipient.GetCellDisplayText(rowHandle, "Email").ToString();
                            newRow["Select1"] = false;
                            newDt.Rows.Add(newRow);
                        }
                        else
                        {
                            // Collect deleted recipientID
                            newRow = RecipientDelIDTable.NewRow();
                            // Negative IDs of rows that were never saved are collected here too.
                            newRow["RecipientID"] = Convert.ToInt32(grdRecipient.GetCellDisplayText(rowHandle, "RecipientID"));
                            RecipientDelIDTable.Rows.Add(newRow);
                        }
                    }
                }

                // if there is no row in grid means no select checkbox
                if (newDt.Rows.Count == 0)
                    SetViewHeaderChecked(false);

                grdRecipient.BeginDataUpdate();
                grdRecipient.ItemsSource = newDt;
                // Clears any selection left from the old source, because the row handles now refer
                // to different rows.
                grdRecipient.UnselectAll();
                grdRecipient.EndDataUpdate();

                // Refresh enable state of button when something change
                EnableButton();
            }
            catch { }
        }

        /// <summary>
        /// Handle double mouse event to open modify dialog
        /// </summary>
        /// <param name="sender">Sender Object</param>
        /// <param name="e">Event Argument</param>
        void grdRecipient_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A hit that is not a data row, such as a header or empty space, returns before the
            // dialog opens.
            try
            {
                int rowHandle = grdRecipient.View.GetRowHandleByMouseEventArgs(e);
                if (rowHandle < 0) return;
            }
            catch { }

            // Modify recipient name and email allowed
            UpdateRecipient();
        }

        /// <summary>
        /// To modify selected row data in recipient grid view
        /// </summary>
        /// <param name="sender">Sender Object</param>
        /// <param name="e">Routed Argument</param>
        void btnModify_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is opened while MainWindow.IsServerConfigurationChange() returns true.
            if (MainWindow.IsServerConfigurationChange()) return;

            // Modify recipient name and email allowed
            try
            {
                // The row comes from HelperClass.GetCurrentRowHandle, not from the Select1 check
                // flags.
                int rowHandle = HelperClass.GetCurrentRowHandle(grdRecipient);
                string focusRecipientID = grdRecipient.GetCellValue(rowHandle, "RecipientID").ToString();
                string name = grdRecipient.GetCellValue(rowHandle, "Name").ToString();

                // The dialog receives the row's ID and its current name. On OK the grid values are
                // taken from its Email and Name.
                wEvents_Email mailevents = new wEvents_Email("Modify Event Email Recipient", focusRecipientID, name);
                bool? result = mailevents.ShowDialog();
                if (result == true)
                {
                    // This row's own ID is passed so that keeping its current email is not
                    // reported as a duplicate.
                    if (!CheckRecipientEmailExist(mailevents.Email, grdRecipient.GetCellValue(rowHandle, "RecipientID").ToString()))
                    {
                        grdRecipient.BeginDataUpdate();
                        grdRecipient.SetCellValue(rowHandle, "Email", mailevents.Email);
                        grdRecipient.SetCellValue(rowHandle, "Name", mailevents.Name);
                        // Only the grid cells change here; storage is updated when Apply runs.
                        grdRecipient.EndDataUpdate();
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(lib.clsFuncs.PopulateMultilangual("The_authenticated_Email_is_already_being_used_by_other_account"),
                                            IngressLib.SystemSettings.SoftwareName);
                    }
                }
            }
            catch (Exception ex)
            {
                // The log entry names the double-click handler, but it is written by the Modify
                // button.
                lib.clsFuncs.WriteErrorLog("Update_Rcipient",
                                          "grdrecipient_mousedoubleclick",
                                          "modify_recipient_information_fail",
                                          ex.ToString());
            }
        }

        /// <summary>
        /// To update the selected row data in recipient grid view
        /// </summary>
        protected void UpdateRecipient()
        {
            try
            {
                // Does nothing on an empty grid, and asks for a row when none is focused.
                if (grdRecipient.VisibleRowCount > 0)
                {
                    if (grdRecipient.View.FocusedRowHandle < 0)
                    {
                        MainWindow.ShowMessageBox(lib.clsFuncs.PopulateMultilangual("please_select_the_row_first"),
                                           IngressLib.SystemSettings.SoftwareName);
                        return;
                    }

                    // Reopens the dialog after each duplicate warning until the email is accepted
                    // or the dialog is cancelled.
                    while (true)
                    {
                        string focusRecipientID = grdRecipient.GetFocusedRowCellValue("RecipientID").ToString();
                        string name = grdRecipient.GetFocusedRowCellValue("Name").ToString();

                        wEvents_Email mailevents = new wEvents_Email("Modify Event Email Recipient", focusRecipientID, name);
                        bool? result = mailevents.ShowDialog();
                        if (result == true)
                        {
                            // The ID is passed as display text so that it compares as a string in
                            // CheckRecipientEmailExist.
                            if (!CheckRecipientEmailExist(mailevents.Email,
                                grdRecipient.GetFocusedRowCellDisplayText("RecipientID").ToString()))
                            {
                                grdRecipient.BeginDataUpdate();
                                grdRecipient.SetFocusedRowCellValue("Email", mailevents.Email);
                                grdRecipient.SetFocusedRowCellValue("Name", mailevents.Name);
                                grdRecipient.EndDataUpdate();
                                break;
                            }
                            else
                            {
                                MainWindow.ShowMessageBox(lib.clsFuncs.PopulateMultilangual("The_authenticated_Email_is_already_being_used_by_other_account"),
                                                    IngressLib.SystemSettings.SoftwareName);

                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }                
            }
            catch { }
        }

        /// <summary>
        /// Check whether email address used by another account
        /// </summary>
        /// <param name="email">Email address</param>
        /// <param name="recipientID">Recipient ID</param>
        /// <returns>true if the email address is used by another recipient</returns>
        protected bool CheckRecipientEmailExist(string email, string recipientID)
        {
            try
            {
                // Looks in storage first. The call returns the owning recipient's ID, or an empty
                // string when no stored recipient uses the email.
                string RetRecipientID = lib.clsFuncs.GetSystemEventRecipientIDByEmail(email);

                // Not stored: it is a duplicate only if another grid row, one with a different ID,
                // has the same email.
                if (RetRecipientID == "")
                {
                    for (int i = 0; i <= grdRecipient.VisibleRowCount - 1; i++)
                    {
                        int rowHandle = grdRecipient.GetRowHandleByVisibleIndex(i);
                        if (!grdRecipient.IsGroupRowHandle(rowHandle))
                        {
                            // Exact, case-sensitive string comparison of the email and of the ID.
                            if (grdRecipient.GetCellValue(rowHandle, "Email").ToString() == email
                                && grdRecipient.GetCellValue(rowHandle, "RecipientID").ToString() != recipientID)
                            {
                                return true;
                            }
                        }
                    }

                    return false;
                }
                else
                {
                    // Stored under this same recipient, which means it is the recipient's own
                    // email. The grid is still scanned for another row using it.
                    if (RetRecipientID == recipientID)
                    {
                        for (int i = 0; i <= grdRecipient.VisibleRowCount - 1; i++)
                        {
                            int rowHandle = grdRecipient.GetRowHandleByVisibleIndex(i);
                            if (!grdRecipient.IsGroupRowHandle(rowHandle))
                            {
                                if (grdRecipient.GetCellValue(rowHandle, "Email").ToString() == email
                                    && grdRecipient.GetCellValue(rowHandle, "RecipientID").ToString() != recipientID)
                                {
                                    return true;
                                }
                            }
                        }

                        // For example, editing ID 4 while keeping its saved email: storage returns
                        // "4", the scan skips row 4, and the method returns false.
                        return false;
                    }
                    else
                    {
                        // Stored under a different ID. That counts as a duplicate even if the
                        // owning row was deleted in the grid and the change has not been applied.
                        return true;
                    }
                }
            }
            catch
            {
                // Any failure counts as "in use", which blocks the add or modify rather than
                // allowing a possible duplicate.
                return true;
            }
        }

        /// <summary>
        /// To set flag behind each row for query
        /// </summary>
        protected void SetViewFlag()
        {
            // Counts the checked rows in order to set the header check box.
            int count = 0;
            try
            {
                for (int i = 0; i <= grdRecipient.VisibleRowCount - 1; i++)
                {
                    int rowHandle = grdRecipient.GetRowHandleByVisibleIndex(i);
                    if (!grdRecipient.IsGroupRowHandle(rowHandle))
                    {
                        bool state = AppLib.lib.clsCommon.ToBoolean(grdRecipient.GetCellValue(rowHandle, "Select1"));
                        if (state == true)
                        {
                            count++;
                            grdRecipient.SetCellValue(rowHandle, "IsUpdateFlag", true);
                            grdRecipient.View.CommitEditing();
                        }
                    }
                }

                // The header is checked only when every visible row is checked and at least one
                // exists. For example, 3 of 3 gives checked, 2 of 3 unchecked, and 0 rows
                // unchecked.
                if (count == grdRecipient.VisibleRowCount && count != 0)
                    SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                lib.clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName,
                                          "setviewflag",
                                          "set_view_flag_whereby_row_select_is_true",
                                          ex.ToString());
            }
        }

        /// <summary>
        /// To set grid view header check box
        /// </summary>
        /// <param name="status">checked status of grid view header check box</param>
        protected void SetViewHeaderChecked(bool status)
        {
            // The header of column 0 gets a new template built with the requested state, and its
            // mouse-down is wired to HeaderCheckBox_MouseDown.
            try
            {
                // Just add the header CheckEdit at the first column
                // The trick is not to visible the checkbox but event trigger
                grdRecipient.Columns[0].HeaderTemplate = Ingress.Defines.CreateCheckEditTemplate(status, HeaderCheckBox_MouseDown);
            }
            catch (Exception ex)
            {
                lib.clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName,
                                          "setviewheaderchecked",
                                          "set_view_header_with_check_box",
                                          ex.ToString());
            }
        }

        // Enable button if there any select flag is true
        void EnableButton()
        {
            // Counts the checked Select1 flags. Modify needs exactly one and Delete at least one.
            // For example, 2 checked enables Delete and disables Modify.
            int selected = 0;
            try
            {
                // Refering author of grid view tutoral, sometime will has error
                // due to delay event for querying rowhandle
                for (int i = 0; i < grdRecipient.VisibleRowCount; i++)
                {
                    int rowHandle = grdRecipient.GetRowHandleByVisibleIndex(i);
                    if (!grdRecipient.IsGroupRowHandle(rowHandle))
                    {
                        // Convert.ToBoolean treats a DBNull cell as false, so rows with no flag
                        // count as unchecked.
                        bool flag = System.Convert.ToBoolean(grdRecipient.GetCellValue(rowHandle, "Select1"));
                        if (flag) selected++;
                    }
                }

                // This to enable or disable modify button and delete button
                btnModify.IsEnabled = (selected == 1 ? true : false);
                btnDelete.IsEnabled = (selected > 0 ? true : false);
            }
            catch { }
        }

        // This method is used to update all the users as checked/unchecked and enable/disable the Modify and Remove buttons.
        // In detailed, change all the Select1 flag of users to checked/unchecked.
        void SetCheckedToAllRecipients(bool checkStatus)
        {
            // Begun outside the try, so the finally always ends the update it started and then
            // refreshes the buttons.
            grdRecipient.BeginDataUpdate();

            try
            {
                for (int i = 0; i <= grdRecipient.VisibleRowCount - 1; i++)
                {
                    int rowHandle = grdRecipient.GetRowHandleByVisibleIndex(i);
                    if (!grdRecipient.IsGroupRowHandle(rowHandle))
                    {
                        // Only the Select1 flags change here; the header box and the selection are
                        // handled by the caller.
                        grdRecipient.SetCellValue(rowHandle, "Select1", checkStatus);
                    }
                }
            }
            catch (Exception ex)
            {
                lib.clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName,
                                          "setcheckedtoallrecipients",
                                          "set_checked_to_all_recipients",
                                          ex.ToString());
            }
            finally
            {
                grdRecipient.EndDataUpdate();
                EnableButton();
            }
        }

        // use to set the header
        void HeaderCheckBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The header box's state before the click decides the action: checked clears every
                // row, unchecked checks every row. The grid selection follows the flags.
                CheckEdit cb = sender as CheckEdit;
                if (cb.IsChecked == true)
                {
                    SetCheckedToAllRecipients(false);
                    grdRecipient.UnselectAll();
                }
                else
                {
                    SetCheckedToAllRecipients(true);
                    grdRecipient.SelectAll();
                }
                // Commits the cell edits and returns focus to the grid so that keyboard input goes
                // to it.
                grdRecipient.View.CommitEditing();
                grdRecipient.Focus();
            }
            catch (Exception ex)
            {
                lib.clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName,
                                          "odr_a",
                                          "recipient_grid_control",
                                          ex.ToString());
            }
        }

        // Update view flag when the row check box is clicked
        void chkSelect_Click(object sender, RoutedEventArgs e)
        {
            // Ignored outside edit mode. The header state is updated first, then the button
            // states.
            if (ViewCheckState)
            {
                SetViewFlag();
                EnableButton();
            }
        }

        // To set view flag which keys are press and check all recipients
        void grdRecipient_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Outside edit mode clicks change no flags.
            if (!ViewCheckState)
                return;

            try
            {
                // When a key is being held, the flags are changed before the usual refresh.
                if (GridKeyPressed != "")
                {
                    grdRecipient.BeginDataUpdate();

                    bool bCurrentState = AppLib.lib.clsCommon.ToBoolean(grdRecipient.GetFocusedRowCellValue("Select1"));
                    // Space toggles the focused row's flag. For example, an unchecked row becomes
                    // checked.
                    if (GridKeyPressed == "Space" || GridKeyPressed == "ALT, Space")
                    {
                        grdRecipient.SetFocusedRowCellValue("Select1", !bCurrentState);
                    }
                    else if (GridKeyPressed == "Ctrl, A" || GridKeyPressed == "Ctrl, Shift, A")
                    {
                        // Clears every flag, then sets it again only on the rows in the grid's
                        // current selection.
                        for (int i = 0; i < grdRecipient.VisibleRowCount; i++)
                        {
                            int rowHandle = grdRecipient.GetRowHandleByVisibleIndex(i);
                            if (!grdRecipient.IsGroupRowHandle(rowHandle))
                            {
                                grdRecipient.SetCellValue(rowHandle, "Select1", false);
                            }
                        }

                        // the rows that has selected
                        foreach (DataRowView dr in grdRecipient.SelectedItems)
                        {
                            dr["Select1"] = true;
                        }
                    }

                    grdRecipient.EndDataUpdate();
                }

                // Runs on every click in edit mode, so the header box and the buttons follow the
                // flags.
                SetViewFlag();

                // Refresh enable state of button when something change
                EnableButton();
            }
            catch (Exception ex)
            {
                lib.clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName,
                                          "grdrecipient_mouse_donw",
                                          "set_flag_from_mouse_click_event",
                                          ex.ToString());
            }
            finally
            {
                // When a key was recorded, the finally block also ends the data update and commits
                // edits, and it does so even if the code above threw.
                if (ViewCheckState && GridKeyPressed != "")
                {
                    grdRecipient.EndDataUpdate();
                    grdRecipient.View.CommitEditing();
                }
            }
        }

        // This method use to get the keys pressed while in the recipient grid
        void grdRecipient_KeyDown(object sender, KeyEventArgs e)
        {
            // The key is stored as its enum name, for example "Space" or "A".
            GridKeyPressed = e.Key.ToString();
        }

        // This method use to get the keys pressed while in the recipient grid
        void grdRecipient_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Refreshes Modify and Delete after keyboard changes to the flags, then clears the
                // key so that later clicks see no held key.
                EnableButton();
                GridKeyPressed = "";
            }
            catch { }
        }
        #endregion
    }
}
