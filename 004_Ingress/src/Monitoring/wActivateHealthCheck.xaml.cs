/*
 * Shows the activation dialog for the Health Check software: it loads the current hardware ID,
 * product key and activation key, shows whether they are valid, and lets the user activate online
 * or offline. The constructor calls PopulateMultilangual to set labels and then GetVMSInfo, which
 * gets license details on a background worker and fills the fields in its completion handler. The
 * activate button calls either OnlineActivate or OfflineActivate, and both close the dialog with
 * DialogResult true on success. Two static flags, shared by every instance of the window, stop
 * Window_Closing from closing the window while loading or activation is in progress.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Documents;

using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.Data;

namespace Ingress.Monitoring
{
    /// <summary>
    /// Interaction logic for wActivateHealthCheck.xaml
    /// </summary>
    public partial class wActivateHealthCheck : DXWindow
    {
        static bool _isWorking = false;    // Check if form is working on something. If yes, do not allow form to close unless completed
        static bool _isActivating = false;  // Activation in progress. If yes, do not allow form to close unless completed
        /// <summary>
        /// Static, so the value passed to the latest constructor is the one every instance sees.
        /// </summary>
        static bool _isTrial = false;
        /// <summary>
        /// Set to true by ShowProductKeyValid only when a non-trial key is reported valid; it is
        /// never reset to false here.
        /// </summary>
        static bool _haveValidKey = false;

        public wActivateHealthCheck(bool trial)
        {
            InitializeComponent();
            _isTrial = trial;

            Ingress.Helpers.AppHelper.SetWindowIcon(this);
            PopulateMultilangual();
            GetVMSInfo();
        }

        protected void PopulateMultilangual()
        {
            Title = clsFuncs.PopulateMultilangual("Activate Software");
            lblHardwareID.Text = clsFuncs.PopulateMultilangual("Hardware ID");
            lblProductKey.Text = clsFuncs.PopulateMultilangual("Product Key");
            lblActivationKey.Text = clsFuncs.PopulateMultilangual("Activation Key");
            btnActivate.Content = clsFuncs.PopulateMultilangual("Activate");
            // The button shows "Deactivate" only if all three activation key boxes are filled at
            // the moment this runs. When GetVMSInfo fills them later, the button is not
            // relabelled.
            if (txtKey1.Text.Trim() != string.Empty && txtKey2.Text.Trim() != string.Empty && txtKey3.Text.Trim() != string.Empty)
            {
                btnCancel.Content = clsFuncs.PopulateMultilangual("Deactivate");
            }
            else
            {
                btnCancel.Content = clsLanguage.Label_Cancel;
            }
            rbOffline.Content = clsFuncs.PopulateMultilangual("Activate without Internet");
            rbOnline.Content = clsFuncs.PopulateMultilangual("Activate with Internet");

            imgInformation.ToolTip = clsFuncs.PopulateMultilangual("To activate your software, send this Hardware ID to your system vendor and request your product key.");
        }

        #region Helper functions

        /// <summary>
        /// Loads license details without blocking the UI. DoWork returns a command string as
        /// e.Result, or "" on failure, and RunWorkerCompleted, which runs back on the UI thread,
        /// reads the reply tied to that command and fills the controls. _isWorking stays true from
        /// here until the completion handler finishes, so the window cannot close before the fields
        /// are filled.
        /// </summary>
        protected void GetVMSInfo()
        {
            _isWorking = true;

            Cursor = Cursors.Wait;
            EnableWindow(false);
            try
            {
                using (BackgroundWorker bgWorker = new BackgroundWorker())
                {

                    bgWorker.DoWork += (s, e) =>
                    {
                        // On the Health Check server the license is read from a local file. On
                        // other installations the request goes to the Health Check server.
                        if (SystemSettings.SoftwareType == TypeOfSoftware.HealthCheck_Server) // For HealthCheck Server
                        {
                            string Cmd = AppLib.core.Client.Client_GetHealthCheckActivationInfo();
                            // The path is the CommonApplicationData folder, then the application
                            // name folder, then the license file name.
                            string LicenseFile = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + clsConst.Application_Name + "\\" + clsConst.LicenseProperties;
                            string sLic = string.Empty;
                            if (System.IO.File.Exists(LicenseFile))
                            {
                                sLic = System.IO.File.ReadAllText(LicenseFile).Trim();
                            }
                                
                            // A missing file and an empty file both end up here, because sLic
                            // stays "" when the file does not exist.
                            if (sLic == "")
                            {
                                // If no license found, build an empty one with this Hardware ID
                                string HardwareID = clsFuncs.HealthCheck_GetHardwareID();
                                sLic = "<head Hardware_ID=\"" + HardwareID + "\" Product_Key=\"\"></head>";
                                // The new placeholder license is stored in encrypted form, while
                                // an existing file's text is stored unchanged in the else branch.
                                clsFuncs.UpdateClientCommand_EncryptContent(Cmd, sLic);
                            }
                            else
                                clsFuncs.UpdateClientCommand(Cmd, sLic);

                            // The command string itself is the result. The completion handler uses
                            // it as an ID to look up the stored content with GetCmdContentByID.
                            e.Result = Cmd;
                        }
                        else // else For DVMS Server
                        {
                            string Cmd = AppLib.core.Client.Client_GetHealthCheckActivationInfo();

                            // Block User Interface and wait for Health Check Server to return results
                            if (MainWindow.SendCommandToServer_BlockClientUI(AppLib.core.Client.Client_GetCommandAppFrom() + Cmd, Cmd) == 0)
                                e.Result = Cmd;
                            else
                                e.Result = "";
                        }
                       
                    };

                    bgWorker.RunWorkerCompleted += (s, e) =>
                    {
                        try
                        {
                            if (e.Result != null && e.Result.ToString() != "")
                            {
                                string Reply = clsFuncs.GetCmdContentByID(e.Result.ToString().Trim());
                                // The returned array is read by position: 0 is the product key, 1
                                // is the activation key, 2 is the hardware ID, 3 is the activation
                                // date and 4 is a status message.
                                string[] lstLic = clsFuncs.GetHealthCheckActivationDetails(Reply);

                                string Product_Key = lstLic[0].Trim();
                                string Activate_Key = lstLic[1].Trim();
                                string HardwareID = lstLic[2].Trim();
                                string ActivationDate = lstLic[3].Trim();
                                string _msg = lstLic[4].Trim();

                                txtHardwareID.Text = HardwareID;
                                // "YOUR_KEY" is treated as a placeholder for no product key, so
                                // the box is left empty.
                                txtProductKey.Text = Product_Key == "YOUR_KEY" ? "" : Product_Key;
                                // "CODE" is treated as a placeholder for no activation key, so the
                                // three key boxes are cleared.
                                if (Activate_Key == "CODE")
                                {
                                    txtKey1.Text = "";
                                    txtKey2.Text = "";
                                    txtKey3.Text = "";
                                    ShowNotActivated();
                                }
                                else
                                {
                                    // The activation key is split at '-' into three parts. For
                                    // example, "AAAA-BBBB-CCCC" fills the three boxes in order,
                                    // which is the reverse of the join in OfflineActivate. A key
                                    // with fewer than three parts throws, and the empty catch
                                    // below swallows the exception, so the boxes after the last
                                    // part are left as they were.
                                    string[] keys = Activate_Key.Split('-');
                                    txtKey1.Text = keys[0];
                                    txtKey2.Text = keys[1];
                                    txtKey3.Text = keys[2];

                                    // The return value picks the display. 0 goes through
                                    // ShowProductKeyValid with valid=true, which replaces the
                                    // "invalid" text set just below. -1 shows the trial date range
                                    // as invalid. Any other value shows a non-trial invalid
                                    // status.
                                    int _ret = clsFuncs.HealthCheck_IsValidActivationKey(Product_Key, Activate_Key, HardwareID, _msg, ActivationDate);
                                    if (_ret == 0)
                                    {
                                        // Check Activation Date
                                        txtStatus.Text = clsFuncs.PopulateMultilangual("Invalid Product Key or Activation Key.");
                                        // With the "Not activate yet" message no activation date
                                        // is known, so the status is shown without a date range.
                                        if (_msg == "Not activate yet")
                                        {
                                            ShowProductKeyValid(false, true, "");
                                        }
                                        else
                                        {
                                            ShowProductKeyValid(true, true, ActivationDate);
                                        }
                                    }
                                    else if (_ret == -1)
                                    {
                                        ShowProductKeyValid(true, false, ActivationDate);
                                    }
                                    else
                                    {
                                        ShowProductKeyValid(false, false, "");
                                    }
                                }
                            }
                            else
                            {
                                ShowNotActivated();
                            }
                        }
                        catch { }

                        // Reached even if parsing threw, so the window is always re-enabled and
                        // can be closed after loading ends.
                        _isWorking = false;
                        EnableWindow(true);
                        Cursor = Cursors.Arrow;
                    };

                    bgWorker.RunWorkerAsync();
                }
            }
            catch
            {
                // Only exceptions raised while setting up or starting the worker reach here.
                // _isWorking and the disabled controls are left as they are.
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// The hardware ID, product key, mode buttons and action buttons follow the flag directly.
        /// The three activation key boxes are enabled only when enabling and offline mode is
        /// selected, because they are used only for offline activation.
        /// </summary>
        protected void EnableWindow(bool enable)
        {
            txtHardwareID.IsEnabled = enable;
            txtProductKey.IsEnabled = enable;
            rbOffline.IsEnabled = enable;
            rbOnline.IsEnabled = enable;
            btnActivate.IsEnabled = enable;
            btnCancel.IsEnabled = enable;

            if (enable)
            {
                if (rbOnline.IsChecked == true)
                {
                    ShowConrolEnabledState(false);
                }
                else
                {
                    ShowConrolEnabledState(true);
                }
            }
            else
            {
                ShowConrolEnabledState(false);
            }
        }

        /// <summary>
        /// In trial mode the status line is followed by the trial period. Activation on day N gives
        /// an expiry on day N+30, and both dates are formatted with the system date format after
        /// its last three characters are removed.
        /// </summary>
        protected void ShowProductKeyValid(bool isTrial, bool valid,string sDate)
        {
            if (isTrial)
            {
                DateTime activationDate = clsCommon.ToDateTime(sDate);
                DateTime expiryDate = activationDate.AddDays(30);
                string s_Date = SystemSettings.DateFormat.Remove(SystemSettings.DateFormat.Length - 3, 3);
                string msg = "(" + activationDate.ToString(s_Date) + " - " + expiryDate.ToString(s_Date) + ")";
                if (valid)
                {
                    txtStatus.Text = clsFuncs.PopulateMultilangual("Product Key, Activation Key are valid.");
                    txtStatus.Foreground = Brushes.Blue;
                    txtStatus1.Text = msg;
                    txtStatus1.Foreground = Brushes.Blue;
                }
                else
                {
                    txtStatus.Text = clsFuncs.PopulateMultilangual("Product Key, Activation Key are invalid.");
                    txtStatus.Foreground = Brushes.Red;
                    txtStatus1.Text = msg;
                    txtStatus1.Foreground = Brushes.Red;
                }
            }
            else
            {
                // Non-trial results clear any trial range left from an earlier display.
                txtStatus1.Text = "";
                if (valid)
                {
                    _haveValidKey = true;

                    txtStatus.Text = clsFuncs.PopulateMultilangual("Product Key, Activation Key are valid.");
                    txtStatus.Foreground = Brushes.Blue;
                }
                else
                {
                    txtStatus.Text = clsFuncs.PopulateMultilangual("Product Key, Activation Key are invalid.");
                    txtStatus.Foreground = Brushes.Red;
                }
            }
        }

        protected void ShowNotActivated()
        {
            txtStatus.Text = clsFuncs.PopulateMultilangual("System is not activated yet!");
            txtStatus.Foreground = Brushes.Red;

            txtStatus1.Text = "";
            txtStatus1.Foreground = Brushes.Red;
        }
        #endregion // Helper functions

        #region Events

        private void btnActivate_Click(object sender, RoutedEventArgs e)
        {
            // A product key is required for both modes, so this check runs before the mode is
            // chosen.
            if (txtProductKey.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Please enter Product Key."), SystemSettings.SoftwareName,
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            if (rbOnline.IsChecked == true)
            {
                // Active online
                OnlineActivate();
            }
            else
            {
                OfflineActivate();
            }
        }

        /// <summary>
        /// Runs synchronously on the UI thread, so the disabled state only matters if the
        /// activation call lets the UI process messages. ret receives an error code by reference,
        /// and GetSoftwareActivationErrorCodeMsg turns it into the failure message.
        /// </summary>
        protected void OnlineActivate()
        {
            _isActivating = true;
            EnableWindow(false);

            int ret = 0;

            if (clsFuncs.ActivateHealthCheck(txtHardwareID.Text.Trim(), txtProductKey.Text.Trim(),ref ret))
            {
                // The flag is cleared before Close, otherwise Window_Closing would cancel the
                // close.
                _isActivating = false;
                EnableWindow(true);
                Cursor = Cursors.Arrow;
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Activation succeeded."), SystemSettings.SoftwareName,
                    MessageBoxButton.OK, MessageBoxImage.Information);

                // Setting DialogResult returns true to the caller of ShowDialog.
                DialogResult = true;
                Close();
            }
            else
            {
                _isActivating = false;
                EnableWindow(true);
                Cursor = Cursors.Arrow;

                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.GetSoftwareActivationErrorCodeMsg(ret), SystemSettings.SoftwareName,
                    MessageBoxButton.OK, MessageBoxImage.Exclamation); 
            }
        }

        protected void OfflineActivate()
        {
            // All three key parts are required, in addition to the product key already checked in
            // btnActivate_Click.
            if (txtKey1.Text.Trim() == string.Empty || txtKey2.Text.Trim() == string.Empty || txtKey3.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Please enter Activation Key."), SystemSettings.SoftwareName,
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            _isActivating = true;
            EnableWindow(false);

            int ret = 0;

            // Joins the parts with '-', matching the format that GetVMSInfo splits. For example,
            // "AAAA", "BBBB" and "CCCC" become "AAAA-BBBB-CCCC".
            string strKey = txtKey1.Text.Trim() + "-" + txtKey2.Text.Trim() + "-" + txtKey3.Text.Trim();
            if (clsFuncs.ActivateVMS_Offline(txtHardwareID.Text.Trim(), txtProductKey.Text.Trim(), strKey,ref ret))
            {
                // As in OnlineActivate, the flag is cleared before Close so the close is not
                // cancelled.
                _isActivating = false;
                EnableWindow(true);
                Cursor = Cursors.Arrow;
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Activation succeeded!"), SystemSettings.SoftwareName,
                    MessageBoxButton.OK, MessageBoxImage.Information);

                DialogResult = true;
                Close();
            }
            else
            {
                _isActivating = false;
                EnableWindow(true);
                Cursor = Cursors.Arrow;

                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.GetSoftwareActivationErrorCodeMsg( ret), SystemSettings.SoftwareName,
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing still goes through Window_Closing, so Cancel does nothing while loading or
            // activation is in progress.
            DialogResult = false;
            Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Both flags are static, so work in progress in one instance of this window also
            // blocks closing any other instance.
            if (_isWorking || _isActivating)
                e.Cancel = true;
        }

        private void TextEdit_KeyUp_1(object sender, KeyEventArgs e)
        {
            // Moves focus to the next box once the current one reaches its maximum length, so the
            // key can be typed straight through.
            if (txtKey1.Text.Length == txtKey1.MaxLength)
                txtKey2.Focus();
        }

        private void TextEdit_KeyUp_2(object sender, KeyEventArgs e)
        {
            if (txtKey2.Text.Length == txtKey2.MaxLength)
                txtKey3.Focus();
        }

        private void rbOnline_Click(object sender, RoutedEventArgs e)
        {
            ShowConrolEnabledState(false);
        }

        /// <summary>
        /// Offline activation needs the activation key, so the boxes are enabled and focus goes to
        /// the first one.
        /// </summary>
        private void rbOffline_Click(object sender, RoutedEventArgs e)
        {
            ShowConrolEnabledState(true);
            txtKey1.Focus();
        }

        /// <summary>
        /// Enables or disables only the three activation key boxes. Any exception is ignored.
        /// </summary>
        protected void ShowConrolEnabledState(bool show)
        {
            try
            {
                txtKey1.IsEnabled = show;
                txtKey2.IsEnabled = show;
                txtKey3.IsEnabled = show;
            }
            catch { }
        }
        #endregion // Events
    }
}
