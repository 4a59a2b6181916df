/*
 * A dialog that shows and changes the VMS activation state. At construction it starts a background
 * query to the server for the stored product key, activation key, hardware ID and two further
 * fields, then fills the text boxes and status lines from the reply. The user activates online
 * with the product key alone, or offline with a three-part activation key typed into the key
 * boxes. EnableWindow and the static m_query and m_activating flags lock the controls and block
 * closing while a query or activation is running.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;
using System.Diagnostics;
using AppLib.lib;
using AppLib.core;
using AppLib.IngressLib;

namespace Ingress.systemsetting
{

    public partial class wActivateVMS : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Static, so shared by every instance of this window: true from the start of GetVMSInfo
        /// until its completion handler finishes, and read by DXWindow_Closing.
        /// </summary>
        private static bool m_query = false;
        /// <summary>
        /// Set only for the span of an activation attempt, so that closing is refused meanwhile.
        /// </summary>
        private static bool m_activating = false;
        /// <summary>
        /// Chooses which path the browser address in button1_Click uses.
        /// </summary>
        private static bool m_bTrial = false;
        /// <summary>
        /// Set only when ShowProductKeyValid reports a valid non-trial key, after which
        /// EnableWindow keeps button1 disabled.
        /// </summary>
        private static bool m_activated;

        public wActivateVMS(bool trial)
        {
            // The controls must exist before the trial flag, localized labels and query code touch
            // them.
            InitializeComponent();
            // Stored before the query starts so button1_Click always sees the constructor's value.
            m_bTrial = trial;
            Helpers.AppHelper.InitializeWindow(this);
            PopulateMultilangual();
            GetVMSInfo();
        }

        protected void PopulateMultilangual()
        {
            this.Title = clsFuncs.PopulateMultilangual("hMFOB2FmJY");

            lblHardwareID.Text = clsFuncs.PopulateMultilangual("hY8B2x8q0t");
            lblProductKey.Text = clsFuncs.PopulateMultilangual("HJSBHoYyPS");
            lblActivationKey.Text = clsFuncs.PopulateMultilangual("gEbBpnJcDS");
            btnActivate.Content = clsFuncs.PopulateMultilangual("nMfBQVVLmZ");
            // The cancel label is chosen from the key boxes' contents at the time of the call,
            // which in the constructor comes before GetVMSInfo fills them.
            if (txtKey1.Text.Trim() != string.Empty && txtKey2.Text.Trim() != string.Empty && txtKey3.Text.Trim() != string.Empty)
                btnCancel.Content = clsFuncs.PopulateMultilangual("BUVwCtswY4");
            else
                btnCancel.Content = clsLanguage.Label_Cancel;
            rbOffline.Content = clsFuncs.PopulateMultilangual("acty9KC0CT");
            rbOnline.Content = clsFuncs.PopulateMultilangual("6z3BIyUpzx");

            imgInformation.ToolTip = clsFuncs.PopulateMultilangual("C8HBog7xrf");
            button1.Content = clsFuncs.PopulateMultilangual("ZsUwiYHpFr");
        }

        protected void GetVMSInfo()
        {
            // Raised before the worker starts, so the window cannot be closed while the server
            // request is in flight.
            m_query = true;
            Cursor = Cursors.Wait;
            EnableWindow(false);
            try
            {
                using (BackgroundWorker bw = new BackgroundWorker())
                {
                    bw.DoWork += (s, e) =>
                    {
                        // The returned ID is appended to the request command and also passed as
                        // the ID to wait on, so the reply can be looked up later by that ID.
                        string cmdID = AppLib.core.Client.Client_GetVMSActivationInfo();
                        // A return of 0 means the request succeeded; anything else yields an empty
                        // result, which the completion handler treats as not activated.
                        if (MainWindow.SendCommandToServer_BlockClientUI(AppLib.core.cCommand.Client_Request_VMS_Activation_Status + cmdID, cmdID) == 0)
                        {
                            e.Result = cmdID;
                        }
                        else
                        {
                            e.Result = "";
                        }
                    };
                    // Runs on the UI thread, so it may set text boxes directly.
                    bw.RunWorkerCompleted += (s, e) =>
                    {
                        try
                        {
                            if (e.Result != null && e.Result.ToString() != "")
                            {
                                // The reply is split into fields read by position: 0 pk, 1 ak, 2
                                // hid, 3 ver, 4 dis.
                                string[] sResult = clsFuncs.GetVMSActivationDetails(clsFuncs.GetCmdContentByID(e.Result.ToString().Trim()));
                                string pk = sResult[0].Trim();
                                string ak = sResult[1].Trim();
                                string hid = sResult[2].Trim();
                                string ver = sResult[3].Trim();
                                string dis = sResult[4].Trim();

                                txtHardwareID.Text = hid;
                                // The text NULL in the product key field is shown as an empty box.
                                txtProductKey.Text = (pk == "NULL") ? "" : pk;
                                // An activation key of 0 means none is stored: the key boxes are
                                // cleared and the not-activated status is shown.
                                if (ak == "0")
                                {
                                    txtKey1.Text = "";
                                    txtKey2.Text = "";
                                    txtKey3.Text = "";

                                    ShowNotActivated();
                                }
                                else
                                {
                                    // The stored key has the same dash-separated three-part form
                                    // that OfflineActivate builds, so each part goes back into its
                                    // own box.
                                    string[] keys = ak.Split('-');
                                    txtKey1.Text = keys[0];
                                    txtKey2.Text = keys[1];
                                    txtKey3.Text = keys[2];

                                    // Result 0 with dis equal to 2 shows a valid full activation;
                                    // 0 otherwise shows a valid trial dated from ver; -1 shows the
                                    // trial in red; any other value shows an invalid full key.
                                    int ret = clsFuncs.VMS_IsValidActivationKey(pk, ak, hid, dis, ver);
                                    if (ret == 0)
                                    {
                                        txtStatus.Text = clsFuncs.PopulateMultilangual("nNK0sr4HQW");
                                        if (dis == "2")
                                            ShowProductKeyValid(false, true, "");
                                        else
                                            ShowProductKeyValid(true, true, ver);
                                    }
                                    else if (ret == -1)
                                        ShowProductKeyValid(true, false, ver);
                                    else
                                        ShowProductKeyValid(false, false, "");
                                }
                            }
                            else
                            {
                                ShowNotActivated();
                            }
                        }
                        catch
                        {
                        }
                        // Reached after the empty catch too, so a malformed reply still releases
                        // the close lock and re-enables the controls.
                        m_query = false;
                        EnableWindow(true);
                        Cursor = Cursors.Arrow;
                    };
                    bw.RunWorkerAsync();
                }
            }
            catch
            {
                // Only the cursor is restored here; m_query stays as set.
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Locks or unlocks the input controls as a group during queries and activations.
        /// </summary>
        protected void EnableWindow(bool enable)
        {
            this.txtHardwareID.IsEnabled = enable;
            this.txtProductKey.IsEnabled = enable;
            this.rbOffline.IsEnabled = enable;
            this.rbOnline.IsEnabled = enable;
            this.btnActivate.IsEnabled = enable;
            this.btnCancel.IsEnabled = enable;
            if (enable)
            {
                // Once activation is confirmed, button1 stays disabled even when the rest of the
                // window is enabled.
                if (m_activated == true)
                    button1.IsEnabled = false;
                else
                    button1.IsEnabled = true;
            }
            else
            {
                button1.IsEnabled = false;
            }

            // The key boxes are enabled only when the window is enabled and offline mode is
            // selected.
            if (enable)
            {
                if (rbOnline.IsChecked == true)
                    ShowConrolEnabledState(false);
                else
                    ShowConrolEnabledState(true);
            }
            else
            {
                ShowConrolEnabledState(false);
            }
        }

        /// <summary>
        /// With isTrial true, sDate is parsed as the trial start and the status shows a
        /// start-to-end range in blue or red by valid; with isTrial false, the range line is
        /// cleared and only a valid or invalid message is shown.
        /// </summary>
        protected void ShowProductKeyValid(bool isTrial, bool valid, string sDate)
        {
            if (isTrial == true)
            {
                DateTime verDT = clsCommon.ToDateTime(sDate);
                // The trial end is fixed at 30 days after the parsed start.
                DateTime endDT = verDT.AddDays(30);
                
                // Drops the last three characters of the configured date format before formatting
                // both dates.
                string dtFormat = SystemSettings.DateFormat.Remove(SystemSettings.DateFormat.Length - 3, 3);
                string sDate1 = "(SD" + verDT.ToString(dtFormat) + " to ED" + endDT.ToString(dtFormat) + ")";

                if (valid)
                {
                    txtStatus.Text = clsFuncs.PopulateMultilangual("H49BHr12IH");
                    txtStatus.Foreground = Brushes.Blue;

                    txtStatus1.Text = sDate1;
                    txtStatus1.Foreground = Brushes.Blue;
                }
                else
                {
                    txtStatus.Text = clsFuncs.PopulateMultilangual("4WFBS01hfy");
                    txtStatus.Foreground = Brushes.Red;

                    txtStatus1.Text = sDate1;
                    txtStatus1.Foreground = Brushes.Red;
                }
            }
            else
            {
                txtStatus1.Text = "";
                if (valid)
                {
                    m_activated = true;
                    txtStatus.Text = clsFuncs.PopulateMultilangual("tKtBHIotUp");
                    txtStatus.Foreground = Brushes.Blue;
                }
                else
                {
                    txtStatus.Text = clsFuncs.PopulateMultilangual("45oBe4k4be");
                    txtStatus.Foreground = Brushes.Red;
                }
            }
        }

        /// <summary>
        /// Red status with an empty second line, used when no activation key is stored or the query
        /// returned nothing.
        /// </summary>
        protected void ShowNotActivated()
        {
            txtStatus.Text = clsFuncs.PopulateMultilangual("WJaBckxpaM");
            txtStatus.Foreground = Brushes.Red;
            txtStatus1.Text = "";
            txtStatus1.Foreground = Brushes.Red;
        }

        private void btnActivate_Click(object sender, RoutedEventArgs e)
        {
            // Both online and offline activation need the product key, so an empty one stops here
            // with a warning.
            if (this.txtProductKey.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("YmCB1kZXZG"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
                return;
            }
            if (rbOnline.IsChecked == true)
            {
                OnlineActivate();
            }
            else
            {
                OfflineActivate();
            }
        }

        /// <summary>
        /// Runs the activation synchronously on the UI thread using only the hardware ID and
        /// product key.
        /// </summary>
        protected void OnlineActivate()
        {
            m_activating = true;
            EnableWindow(false);

            int error = 0;
            if (clsFuncs.ActivateVMS(this.txtHardwareID.Text.Trim(), this.txtProductKey.Text.Trim(), ref error))
            {
                // The flag is cleared before Close is called; otherwise DXWindow_Closing would
                // cancel the close.
                m_activating = false;
                EnableWindow(true);
                Cursor = Cursors.Arrow;

                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("6mSBheZTtq"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);

                this.DialogResult = true;
                this.Close();
            }
            else
            {
                m_activating = false;
                EnableWindow(true);
                Cursor = Cursors.Arrow;

                // On failure the error code set by the call is turned into a message, and the
                // window stays open for another try.
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.GetSoftwareActivationErrorCodeMsg(error), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
            }
        }

        protected void OfflineActivate()
        {
            // All three key parts are required; the empty check comes before the lock so nothing
            // needs undoing on early return.
            if (txtKey1.Text.Trim() == string.Empty || txtKey2.Text.Trim() == string.Empty || txtKey3.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("FVxByltJTe"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
                return;
            }

            m_activating = true;
            EnableWindow(false);

            int error = 0;
            // Parts are trimmed and joined with dashes, matching the form GetVMSInfo splits on.
            string key = txtKey1.Text.Trim() + "-" + txtKey2.Text.Trim() + "-" + txtKey3.Text.Trim();
            if (clsFuncs.ActivateVMS_Offline(this.txtHardwareID.Text.Trim(), this.txtProductKey.Text.Trim(), key, ref error))
            {
                // As in OnlineActivate, the flag is cleared before closing so the close is not
                // cancelled.
                m_activating = false;
                EnableWindow(true);
                Cursor = Cursors.Arrow;

                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("OtxBHHRTiT"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);

                this.DialogResult = true;
                this.Close();
            }
            else
            {
                m_activating = false;
                EnableWindow(true);
                Cursor = Cursors.Arrow;

                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.GetSoftwareActivationErrorCodeMsg(error), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// Refuses to close while a query or activation is running, which also blocks the Cancel
        /// button's Close.
        /// </summary>
        private void DXWindow_Closing(object sender, CancelEventArgs e)
        {
            if (m_query || m_activating)
                e.Cancel = true;
        }

        /// <summary>
        /// Moves focus to the next key box once this one reaches its maximum length.
        /// </summary>
        private void txtKey1_KeyUp(object sender, KeyEventArgs e)
        {
            if (txtKey1.Text.Length == txtKey1.MaxLength)
                txtKey2.Focus();
        }

        private void txtKey2_KeyUp(object sender, KeyEventArgs e)
        {
            if (txtKey2.Text.Length == txtKey2.MaxLength)
                txtKey3.Focus();
        }

        private void rbOnline_Click(object sender, RoutedEventArgs e)
        {
            ShowConrolEnabledState(false);
        }

        /// <summary>
        /// The boxes are enabled before focusing, since a disabled box cannot take focus.
        /// </summary>
        private void rbOffline_Click(object sender, RoutedEventArgs e)
        {
            ShowConrolEnabledState(true);

            txtKey1.Focus();
        }

        protected void ShowConrolEnabledState(bool show)
        {
            try
            {
                this.txtKey1.IsEnabled = show;
                this.txtKey2.IsEnabled = show;
                this.txtKey3.IsEnabled = show;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens a browser address that carries the escaped hardware ID, using one path segment
        /// when the window was opened in trial mode and another otherwise.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (m_bTrial)
            {
                string url = "http://licensing.example:8001/license/apply/t/" + Uri.EscapeDataString(txtHardwareID.Text.Trim()) + "/c/3003";
                Process.Start(url);
            }
            else
            {
                string url = "http://licensing.example:8001/license/apply/q/" + Uri.EscapeDataString(txtHardwareID.Text.Trim()) + "/c/3003";
                Process.Start(url);
            }
        }
    }

}
