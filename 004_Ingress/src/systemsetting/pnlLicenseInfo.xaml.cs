/*
 * Shows the VMS license status: it reads activation info on a background worker, passes it to the
 * server, and parses the reply into hardware ID, product key, activation key, expiry date and
 * version. It then sets the status text, colours and button states from that reply. LoadUI is the
 * entry point: it refreshes translated labels only when the language code has changed, and fetches
 * license info only while isFirstLoadUI is true. RunWorkerCompleted clears that flag, so later
 * LoadUI calls reuse what is already displayed. The Activate and Start Trial buttons open a
 * wActivateVMS dialog and fetch again when it returns true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using AppLib.lib;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.IngressLib;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlLicenseInfo.xaml
    /// </summary>
    public partial class pnlLicenseInfo : UserControl
    {
        //only load new time when the UI is started, otherwise just use the current information
        private bool isFirstLoadUI = true;
        /// <summary>
        /// Starts empty, so the first LoadUI call fills the labels unless
        /// SystemSettings.LanguageCode is itself empty.
        /// </summary>
        private string nCurrentLanguage = "";

        public pnlLicenseInfo()
        {
            InitializeComponent();
        }

        public void LoadUI()
        {
            //only populate multilangual if the langauge has been changed or UI has been loaded frist time
            if (nCurrentLanguage != SystemSettings.LanguageCode)
            {
                PopulateMultilangual();
                nCurrentLanguage = SystemSettings.LanguageCode;
            }

            // Once a fetch has completed, isFirstLoadUI is false and this call does nothing.
            LoadDefault(isFirstLoadUI);
        }

        protected void PopulateMultilangual()
        {
            grpVMS.Header = clsFuncs.PopulateMultilangual("With-VMS");
            lblHardwareID.Text = clsFuncs.PopulateMultilangual("Hardware ID");
            lblProductKey.Text = clsFuncs.PopulateMultilangual("Product Key");
            lblActivationKey.Text = clsFuncs.PopulateMultilangual("Activation Key");
            lblStatus.Text = clsFuncs.PopulateMultilangual("Status");
            btnActivate.Content = clsFuncs.PopulateMultilangual("Activate VMS");
            btnStartTrial.Content = clsFuncs.PopulateMultilangual("Start Trial");
            btnBuy.Content = clsFuncs.PopulateMultilangual("Buy VMS");
        }

        /// <summary>
        /// The button handlers pass true here to force a fetch whatever the first-load flag says.
        /// </summary>
        protected void LoadDefault(bool bGetInformation)
        {
            if (bGetInformation)
                GetVMSInfo();
        }


        protected void GetVMSInfo()
        {
            // The wait cursor is reset in RunWorkerCompleted, or in the catch below if starting
            // the worker throws.
            this.Cursor = Cursors.Wait;
            try
            {
                using (var bw = new BackgroundWorker())
                {
                    bw.DoWork += delegate(object s, DoWorkEventArgs e)
                    {
                        string sInfo = AppLib.core.Client.Client_GetVMSActivationInfo();
                        // Only a return of 0 passes the info on; any other value yields an empty
                        // result, which the completion handler shows as not activated.
                        if (MainWindow.SendCommandToServer_BlockClientUI("Client_CheckBCDInfo:" + sInfo, sInfo) == 0)
                        {
                            e.Result = sInfo;
                        }
                        else
                        {
                            e.Result = "";
                        }
                    };

                    // RunWorkerCompleted is raised on the thread that started the worker, here the
                    // UI thread, so it can update controls directly.
                    bw.RunWorkerCompleted += RunWorkerCompleted;
                    bw.RunWorkerAsync();
                }
            }
            catch
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        protected void ShowProductKeyValid(bool isTrial, bool valid, string sDate)
        {
            // Start Trial follows the user's privilege; the purchased and valid branch below turns
            // it off again.
            btnStartTrial.IsEnabled = UserPrivilege.SystemSettings.VMSLicenseInformation;
            if (isTrial)
            {
                DateTime dtStart = clsCommon.ToDateTime(sDate);
                // The trial range runs from the parsed start date to 30 days later.
                DateTime dtEnd = dtStart.AddDays(30);
                // Drops the last three characters of the configured format; for example
                // "yyyy-MM-dd HH" becomes "yyyy-MM-dd". A format shorter than three characters
                // makes Remove throw, and the exception is swallowed by the caller's catch.
                string dateFormat = SystemSettings.DateFormat.Remove(SystemSettings.DateFormat.Length - 3, 3);
                string sText = "(" + dtStart.ToString(dateFormat) + " - " + dtEnd.ToString(dateFormat) + ")";
                if (valid)
                {
                    this.txtStatus.Text = clsFuncs.PopulateMultilangual("Product Key  is Valid (30 days trial version)");
                    this.txtStatus.Foreground = System.Windows.Media.Brushes.Blue;
                    this.txtStatus1.Text = sText;
                    this.txtStatus1.Foreground = System.Windows.Media.Brushes.Blue;
                }
                else
                {
                    this.txtStatus.Text = clsFuncs.PopulateMultilangual("Product Key  is Invalid (30 days trial version)");
                    this.txtStatus.Foreground = System.Windows.Media.Brushes.Red;
                    this.txtStatus1.Text = sText;
                    this.txtStatus1.Foreground = System.Windows.Media.Brushes.Red;
                }
            }
            else
            {
                // The purchased branch shows no date range, so the second status line is cleared.
                this.txtStatus1.Text = string.Empty;
                if (valid)
                {
                    btnStartTrial.IsEnabled = false;
                    this.txtStatus.Text = clsFuncs.PopulateMultilangual("Product Key  is Valid (Purchased)");
                    this.txtStatus.Foreground = System.Windows.Media.Brushes.Blue;
                }
                else
                {
                    this.txtStatus.Text = clsFuncs.PopulateMultilangual("Product Key  is Invalid (Purchased)");
                    this.txtStatus.Foreground = System.Windows.Media.Brushes.Red;
                }
            }
        }

        /// <summary>
        /// Used when the server returns nothing, when the content is empty, or when the activation
        /// key is "-1".
        /// </summary>
        protected void ShowNotActivated()
        {
            btnStartTrial.IsEnabled = true;
            txtStatus.Text = clsFuncs.PopulateMultilangual("Not activated");
            txtStatus.Foreground = System.Windows.Media.Brushes.Red;
            txtStatus1.Text = "";
            txtStatus1.Foreground = System.Windows.Media.Brushes.Red;
        }

        private void RunWorkerCompleted(object s, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // A null or empty result means the server check failed or returned no info.
                if (e.Result != null && e.Result.ToString() != "")
                {
                    string sContent = clsFuncs.GetCmdContentByID(e.Result.ToString().Trim());
                    if (sContent == "")
                    {
                        ShowNotActivated();
                    }
                    else
                    {
                        // Expects at least five parts in this order: product key, activation key,
                        // hardware ID, expiry date, version. If fewer come back, the indexing
                        // throws and the empty catch leaves the display partly updated.
                        string[] vmsInfo = clsFuncs.GetVMSActivationDetails(sContent);
                        string sProductKeyFromInf = vmsInfo[0].Trim();
                        string sActivationKey = vmsInfo[1].Trim();
                        string hardwareID = vmsInfo[2].Trim();
                        string sExpiredDate = vmsInfo[3].Trim();
                        string sVersion = vmsInfo[4].Trim();

                        txtHardwareID.Text = hardwareID;
                        // "-1" marks a missing value, so the product key box is shown blank.
                        txtProductKey.Text = (sProductKeyFromInf == "-1" ? "" : sProductKeyFromInf);

                        if (sActivationKey == "-1")
                        {
                            txtKey1.Text = "";
                            txtKey2.Text = "";
                            txtKey3.Text = "";
                            ShowNotActivated();
                        }
                        else
                        {
                            // The key is expected as three dash-separated groups; for example
                            // "AAA-BBB-CCC" fills the three boxes in turn. Fewer groups throw and
                            // end up in the empty catch.
                            string[] sKey = sActivationKey.Split(new char[] { '-' });
                            txtKey1.Text = sKey[0];
                            txtKey2.Text = sKey[1];
                            txtKey3.Text = sKey[2];

                            int nResult = clsFuncs.VMS_IsValidActivationKey(sProductKeyFromInf, sActivationKey,
                                                                 hardwareID, sVersion,
                                                                 sExpiredDate);
                            // A result of 0 means valid, -1 shows the invalid display with a date
                            // range, and any other value shows the invalid display without one. In
                            // each case ShowProductKeyValid overwrites the text set on the next
                            // line.
                            if (nResult == 0)
                            {
                                this.txtStatus.Text = clsFuncs.PopulateMultilangual("Product Key  is Valid");
                                if (sVersion == "TRIAL")
                                {
                                    ShowProductKeyValid(false, true, "");
                                }
                                else
                                {
                                    ShowProductKeyValid(true, true, sExpiredDate);
                                }
                            }
                            else
                                if (nResult == -1)
                                {
                                    ShowProductKeyValid(true, false, sExpiredDate);
                                }
                                else
                                {
                                    ShowProductKeyValid(false, false, "");
                                }
                        }
                    }
                }
                else
                {
                    ShowNotActivated();
                }
                // Set after every successful pass, including the not-activated cases, but skipped
                // if an exception reached the catch.
                btnActivate.IsEnabled = UserPrivilege.SystemSettings.VMSLicenseInformation;
                btnBuy.IsEnabled = UserPrivilege.SystemSettings.VMSLicenseInformation;
            }
            catch
            {
            }
            // Runs even after an exception, so a failed parse still stops later LoadUI calls from
            // fetching again, and the cursor is always restored.
            isFirstLoadUI = false;
            this.Cursor = Cursors.Arrow;
        }

        private void btnActivate_Click(object sender, RoutedEventArgs e)
        {
            // false opens the dialog for full activation; the Start Trial handler passes true
            // instead.
            wActivateVMS wAct = new wActivateVMS(false);
            bool? retVal = wAct.ShowDialog();
            // ShowDialog returns a nullable bool; a false or null result leaves the current
            // display unchanged.
            if (retVal == true)
            {
                LoadDefault(true);
            }
        }

        private void btnBuy_Click(object sender, RoutedEventArgs e)
        {
            string sURL = SystemSettings.VMSBuyUrl;
            // Passes the configured purchase URL to Process.Start, which hands it to the shell to
            // open.
            Process.Start(sURL);
        }

        private void btnStartTrial_Click(object sender, RoutedEventArgs e)
        {
            wActivateVMS wAct = new wActivateVMS(true);
            bool? retVal = wAct.ShowDialog();
            if (retVal == true)
            {
                LoadDefault(true);
            }
        }
    }
}
