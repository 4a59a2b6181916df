/*
 * Shows a dialog that reports a device's activation status and activates it either offline, from a
 * three-part product key typed or pasted by the user, or online, by sending an activation command
 * through clsFuncs. The constructor fills the read-only device fields from a DeviceInfo, chooses
 * the mode and reads the stored key for the node selected in MainWindow to show the current
 * status. The Activate button runs ActivateDevice, which validates and stores an offline key or
 * hands over to OnlineActivateDevice, which may first query the terminal through GetDeviceInfo on
 * a background worker. m_wait is shared by every activation path and blocks the window from
 * closing while work runs, and m_reload_window reaches the caller through ReloadWindow. Successful
 * paths set DialogResult to true, and Cancel sets it to false.
 */
using AppLib.lib;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using DevExpress.Xpf.Core;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Web.Script.Serialization;
using AppLib.model;
using System.Threading;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for wOnlineActivateDevice.xaml
    /// </summary>
    public partial class wOnlineActivateDevice : DXWindow
    {
        /// <summary>
        /// Device shown in the dialog; the online paths read its serial, model, firmware and
        /// connection settings from here.
        /// </summary>
        DeviceInfo m_DeviceInfo = null;
        /// <summary>
        /// Returned by ReloadWindow; set when device details are written to the database or when
        /// ActivateDevice ends in an exception.
        /// </summary>
        bool m_reload_window = false;
        /// <summary>
        /// True while an activation is in progress; Window_Closing cancels any close while it is
        /// set, so every path must clear it before calling Close.
        /// </summary>
        bool m_wait = false;

        /// <summary>
        /// Controller type of the device; it decides whether offline entry is forced and which
        /// lookup and store calls the online path makes.
        /// </summary>
        string m_Controller_Flag = string.Empty;

        /// <summary>
        /// Translated status texts, filled by PopulateMultilangual and shown by
        /// ShowProductKeyValid; they stay empty until PopulateMultilangual has run.
        /// </summary>
        string m_activated_msg = string.Empty;
        string m_deactivated_msg = string.Empty;
        string m_expired_msg = string.Empty;
        string m_trial_msg = string.Empty;

        /// <summary>
        /// Lets ShowCurrentStatus re-post itself to the UI thread when a background worker calls
        /// it.
        /// </summary>
        private delegate void ShowStatusDelegate(string msg);

        public wOnlineActivateDevice(DeviceInfo obj)
        {
            // Fields are reset before the try block so they hold defaults even if
            // InitializeComponent throws.
            m_DeviceInfo = null;
            m_reload_window = false;
            m_wait = false;
            m_Controller_Flag = clsGlobal.COL_ACCESSDEVICE;
            m_activated_msg = string.Empty;
            m_deactivated_msg = string.Empty;
            m_expired_msg = string.Empty;
            m_trial_msg = string.Empty;
            try
            {
                InitializeComponent();
                m_DeviceInfo = obj;
                txtDeviceName.Text = obj.DeviceName;
                txtModel.Text = obj.Model;
                txtFirmware.Text = obj.Firmware;
                txtSerialNo.Text = obj.SerialNo;
                // Overwrites the default flag set above with the device's own controller flag.
                m_Controller_Flag = obj.ControllerFlag;
                this.DataContext = this;
                // Must run before ShowProductKeyValid below, because the status messages it shows
                // are only filled here.
                PopulateMultilangual();
                // Intercom devices are locked into offline key entry: both radio buttons are
                // disabled and the key boxes are enabled.
                if (m_Controller_Flag == clsGlobal.ControllerFlag_Intercom)
                {
                    rbOffline.IsEnabled = false;
                    rbOnline.IsEnabled = false;
                    ShowOnlineActivationControl(false);
                }
                else
                    ShowOnlineActivationControl(true);
                // The stored activation record is looked up by the node selected in the main
                // window, not by any field of obj.
                String deviceid = MainWindow.selectedNodeID.ToString();
                using (DataTable dt = clsFuncs.GetDeviceActivationInfo(deviceid))
                {
                    // No row and an empty key both end in the same red "not activated" text.
                    if (dt.Rows.Count > 0)
                    {
                        // Column 0 holds the stored product key, and column 1, passed to the check
                        // below, holds the stored licence data.
                        string product_key = dt.Rows[0][0].ToString();
                        if (string.IsNullOrEmpty(product_key))
                        {
                            txtStatus.Text = clsFuncs.PopulateMultilangual("This device is not activated.");
                            txtStatus.Foreground = Brushes.Red;
                        }
                        else
                        {
                            // A key with at least three dash-separated parts fills the three
                            // boxes; parts after the third are ignored, so "AB12-CD34-EF56-X"
                            // shows AB12, CD34 and EF56.
                            string[] arr = product_key.Split('-');
                            if (arr.Length >= 3)
                            {
                                txtKey1.Text = arr[0];
                                txtKey2.Text = arr[1];
                                txtKey3.Text = arr[2];
                                bool is_trial = false;
                                string activationkey = txtKey1.Text.Trim() + "-" + txtKey2.Text.Trim() + "-" + txtKey3.Text.Trim();
                                // The check passes false in its fourth argument, where
                                // ActivateDevice passes true; a result of 0 means valid and
                                // is_trial reports whether the key is a trial.
                                int valid = clsFuncs.IsDeviceActivationValid_TrailCheck(txtSerialNo.Text.Trim(), activationkey,
                                    dt.Rows[0][1].ToString(), false, ref is_trial);
                                this.ShowProductKeyValid(is_trial, valid);
                            }
                            else
                            {
                                // A key with fewer than three parts, such as "AB12-CD34", is shown
                                // with code -1 as not trial, which gives the red deactivated text.
                                this.ShowProductKeyValid(false, -1);
                            }
                        }
                    }
                    else
                    {
                        txtStatus.Text = clsFuncs.PopulateMultilangual("This device is not activated.");
                        txtStatus.Foreground = Brushes.Red;
                    }
                }
                // The paste handler is attached only to the first key box, so a full key can be
                // pasted there and spread over all three.
                DataObject.AddPastingHandler(txtKey1, OnTextboxPaste);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets every label, button text and status message through the translation lookup.
        /// </summary>
        protected void PopulateMultilangual()
        {
            this.Title = clsFuncs.PopulateMultilangual("Activate Device");

            m_activated_msg = clsFuncs.PopulateMultilangual("This device is activated.");
            m_deactivated_msg = clsFuncs.PopulateMultilangual("This device is deactivated.");
            m_expired_msg = clsFuncs.PopulateMultilangual("Activation expired.");
            m_trial_msg = clsFuncs.PopulateMultilangual("Trial activated.");

            txtCopy.Text = clsFuncs.PopulateMultilangual("Copied");

            lblProductKey.Text = clsFuncs.PopulateMultilangual("Product Key");
            lblDeviceName.Text = clsFuncs.PopulateMultilangual("Name");
            lblSerial.Text = clsFuncs.PopulateMultilangual("Serial No.");
            lblFirmware.Text = clsFuncs.PopulateMultilangual("Firmware Version");
            lblModel.Text = clsFuncs.PopulateMultilangual("Model");
            lblActivateDevice.Text = clsFuncs.PopulateMultilangual("Activate Device");
            lblStatus.Text = clsFuncs.PopulateMultilangual("Status");

            btnActivate.Content = clsFuncs.PopulateMultilangual("Activate");
            btnCopy.Content = clsFuncs.PopulateMultilangual("Copy");
            rbOffline.Content = clsFuncs.PopulateMultilangual("Offline Activation");
            rbOnline.Content = clsFuncs.PopulateMultilangual("Online Activation");

            // The cancel button reads Close when all three key boxes hold text, and the shared
            // cancel label otherwise.
            if ((txtKey1.Text.Trim() != string.Empty) &&
                (txtKey2.Text.Trim() != string.Empty) &&
                (txtKey3.Text.Trim() != string.Empty))
                btnCancel.Content = clsFuncs.PopulateMultilangual("Close");
            else
                btnCancel.Content = clsLanguage.Label_Cancel;
        }

        /// <summary>
        /// Writes the progress line and can be called from any thread.
        /// </summary>
        protected void ShowCurrentStatus(String txt)
        {
            // Calls from the background worker in GetDeviceInfo are queued to the UI thread with
            // BeginInvoke, so the worker does not wait for the UI.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ShowStatusDelegate(ShowCurrentStatus), txt);
            }
            else
            {
                try
                {
                    textBlock1.Text = txt;
                    // On the UI thread the activation calls run synchronously, so the dispatcher
                    // is pumped here to make the new text appear before the next step starts.
                    DoEvents();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Disables both buttons during work and enables them afterwards; the progress line is
        /// visible only while the buttons are disabled.
        /// </summary>
        protected void EnableControl(bool state)
        {
            btnActivate.IsEnabled = state;
            btnCancel.IsEnabled = state;
            if(state)
            {
                textBlock1.Visibility = Visibility.Collapsed;
            }
            else
            {
                textBlock1.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Online mode disables the key boxes because no key is typed in that mode, while offline
        /// mode enables them for entry.
        /// </summary>
        protected void ShowOnlineActivationControl(bool isShow)
        {
            if(isShow)
            {
                rbOnline.IsChecked = true;
                rbOffline.IsChecked = false;
                this.txtKey1.IsEnabled = false;
                this.txtKey2.IsEnabled = false;
                this.txtKey3.IsEnabled = false;
            }
            else
            {
                rbOnline.IsChecked = false;
                rbOffline.IsChecked = true;
                this.txtKey1.IsEnabled = true;
                this.txtKey2.IsEnabled = true;
                this.txtKey3.IsEnabled = true;
                // set initial focus
                txtKey1.Focus();
            }
        }

        /// <summary>
        /// valid is a result code where 0 means success and any other value means failure.
        /// </summary>
        protected void ShowProductKeyValid(bool isTrial, int valid)
        {
            // For a trial key the second status line shows the trial date range of the selected
            // node, blue while valid and red once expired.
            if (isTrial)
            {
                // For example, isTrial true with valid 3 gives the expired message in red, with
                // the date range also in red.
                string date_range=clsFuncs.GetDeviceTrialDateRange(MainWindow.selectedNodeID.ToString());
                if (valid == 0)
                {
                    txtStatus.Text = this.m_trial_msg;
                    txtStatus.Foreground = Brushes.Blue;
                    txtStatus1.Text = date_range;
                    txtStatus1.Foreground = Brushes.Blue;
                }
                else
                {
                    txtStatus.Text = this.m_expired_msg;
                    txtStatus.Foreground = Brushes.Red;
                    txtStatus1.Text = date_range;
                    txtStatus1.Foreground = Brushes.Red;
                }
            }
            else
            {
                // The second line is cleared for non-trial keys, so it shows nothing left over
                // from a trial result.
                txtStatus1.Text = string.Empty;
                if (valid == 0)
                {
                    txtStatus.Text = this.m_activated_msg;
                    txtStatus.Foreground = Brushes.Blue;
                }
                else
                {
                    txtStatus.Text = this.m_deactivated_msg;
                    txtStatus.Foreground = Brushes.Red;
                }
            }
        }

        /// <summary>
        /// Read by the caller after the dialog closes to decide whether to reload its own view.
        /// </summary>
        public bool ReloadWindow
        {
            get
            {
                return m_reload_window;
            }
        }

        /// <summary>
        /// Runs the Activate button: online mode passes straight to OnlineActivateDevice, and
        /// offline mode validates the typed key, checks it and stores it.
        /// </summary>
        protected void ActivateDevice()
        {
            try
            {
                if (rbOnline.IsChecked == true)
                {
                    // The wait cursor, m_wait and the disabled buttons stay in place until
                    // OnlineActivateDevice clears them on its success or failure path.
                    this.Cursor = Cursors.Wait;
                    m_wait = true;
                    EnableControl(false);
                    this.OnlineActivateDevice();
                }
                else
                {
                    // Each failed check below shows a warning and then an instruction, and it
                    // returns before m_wait is set, so the dialog stays usable.
                    if (txtDeviceName.Text.Trim() == string.Empty)
                    {
                        MainWindow.ShowMessageBox(Window.GetWindow(this),
                            clsFuncs.PopulateMultilangual("System could not perform activation as the device does not have a name."),
                            AppLib.IngressLib.SystemSettings.SoftwareName,
                            MessageBoxButton.OK, MessageBoxImage.Warning);
                        MainWindow.ShowMessageBox(Window.GetWindow(this),
                            clsFuncs.PopulateMultilangual("Please enter the device name."),
                            AppLib.IngressLib.SystemSettings.SoftwareName,
                            MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    if (txtSerialNo.Text.Trim() == string.Empty)
                    {
                        MainWindow.ShowMessageBox(Window.GetWindow(this),
                            clsFuncs.PopulateMultilangual("System could not perform activation as the device does not have a serial number."),
                            AppLib.IngressLib.SystemSettings.SoftwareName,
                            MessageBoxButton.OK, MessageBoxImage.Warning);
                        MainWindow.ShowMessageBox(Window.GetWindow(this),
                            clsFuncs.PopulateMultilangual("Please enter the device serial no."),
                            AppLib.IngressLib.SystemSettings.SoftwareName,
                            MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    // All three key parts are required; whitespace alone counts as empty because
                    // of Trim.
                    if ((txtKey1.Text.Trim() == string.Empty) ||
                        (txtKey2.Text.Trim() == string.Empty) ||
                        (txtKey3.Text.Trim() == string.Empty))
                    {
                        MainWindow.ShowMessageBox(Window.GetWindow(this),
                            clsFuncs.PopulateMultilangual("The device product key is invalid."),
                            AppLib.IngressLib.SystemSettings.SoftwareName,
                            MessageBoxButton.OK, MessageBoxImage.Warning);
                        MainWindow.ShowMessageBox(Window.GetWindow(this),
                            clsCommon.ReplaceStringMessageSlash(clsFuncs.PopulateMultilangual("Please key in the device product key.")),
                            AppLib.IngressLib.SystemSettings.SoftwareName,
                            MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    // Set from here on so the window cannot be closed while the key is checked and
                    // stored.
                    m_wait = true;
                    EnableControl(false);

                    // Builds the key in the same dash-joined form that the constructor splits
                    // apart, for example "AB12" + "CD34" + "EF56" gives "AB12-CD34-EF56".
                    string activationkey = txtKey1.Text.Trim() + "-" + txtKey2.Text.Trim() + "-" + txtKey3.Text.Trim();

                    string deviceid = MainWindow.selectedNodeID.ToString();

                    // The stored licence data for the selected node is read decrypted and checked
                    // against the typed key and serial.
                    string orgLicencedata = clsFuncs.GetDeviceActivationInfo_Decrypt(deviceid, false);
                    bool is_trial = false;
                    int valid = clsFuncs.IsDeviceActivationValid_TrailCheck(txtSerialNo.Text.Trim(), activationkey,
                        orgLicencedata,
                        true,
                        ref is_trial);

                    if (valid == 0)
                    {
                        // The key is persisted only after the check returns 0.
                        if (clsFuncs.UpdateDeviceActivationInfo(MainWindow.selectedNodeID, activationkey,
                            txtSerialNo.Text.Trim()))
                        {
                            // Cleared before DialogResult is set, because setting it closes the
                            // window and Window_Closing would cancel that close while m_wait is
                            // true.
                            m_wait = false;

                            MainWindow.ShowMessageBox(Window.GetWindow(this),
                                clsFuncs.PopulateMultilangual("Device has been successfully activated."),
                                AppLib.IngressLib.SystemSettings.SoftwareName,
                                MessageBoxButton.OK, MessageBoxImage.Information);

                            this.DialogResult = true;
                            this.Close();


                        }
                        else
                        {
                            // The store failed: the buttons are enabled again so the user can
                            // retry or cancel.
                            m_wait = false;
                            EnableControl(true);
                            MainWindow.ShowMessageBox(Window.GetWindow(this),
                                clsFuncs.PopulateMultilangual("System could not perform activation, please check your security configurations."),
                                AppLib.IngressLib.SystemSettings.SoftwareName,
                                MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                    }
                    else
                    {
                        m_wait = false;
                        EnableControl(true);
                        // The non-zero result code is turned into its message by clsFuncs.
                        MainWindow.ShowMessageBox(Window.GetWindow(this),
                            clsFuncs.GetActivationErrorCodeMsg(valid),
                            AppLib.IngressLib.SystemSettings.SoftwareName,
                            MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }
            }
            catch
            {
                m_wait = false;
                EnableControl(true);
                m_reload_window = true;
                this.Cursor = Cursors.Arrow;
            }
            // Reached after the online hand-off or a normal run, and clears the flag even if a
            // path left it set.
            m_wait = false;
        }

        /// <summary>
        /// Chooses how to activate in this order: trial serial, key-lock node, communication modes
        /// 2, 5 or 11, and otherwise a live query of the terminal. Each success path clears m_wait
        /// and restores the cursor before closing with DialogResult true, and each failure path
        /// enables the controls again and shows the message for error_no.
        /// </summary>
        protected void OnlineActivateDevice()
        {
            // A trial serial is activated with "0" and "TRIAL" values instead of real keys and
            // never contacts the terminal first.
            if (clsFuncs.IsTrialSerialNo(txtSerialNo.Text.Trim()))
            {
                int error_no = 0;
                ShowCurrentStatus(clsFuncs.PopulateMultilangual("Sending activation command..."));
                if (clsFuncs.ActivateDevice(MainWindow.selectedNodeID,
                    txtSerialNo.Text.Trim(),
                    "0", "TRIAL", "TRIAL", "TRIAL",
                    ref error_no))
                {
                    ShowCurrentStatus(clsFuncs.PopulateMultilangual("Done, waiting for action..."));
                    // Only this path resets m_reload_window explicitly, so no reload is requested
                    // after a trial activation.
                    m_reload_window = false;
                    m_wait = false;
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(Window.GetWindow(this),
                            clsFuncs.PopulateMultilangual("Device has been successfully activated."),
                            AppLib.IngressLib.SystemSettings.SoftwareName,
                            MessageBoxButton.OK, MessageBoxImage.Information);
                    this.DialogResult = true;
                    this.Close();
                }
                else
                {
                    m_wait = false;
                    EnableControl(true);
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(Window.GetWindow(this),
                        clsFuncs.GetActivationErrorCodeMsg(error_no),
                        AppLib.IngressLib.SystemSettings.SoftwareName,
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            else
            {
                // For a key-lock node the command uses the device's own serial, model and firmware
                // together with clsGlobal constants in the key positions.
                if (clsFuncs.IsKeylock(MainWindow.selectedNodeID))
                {
                    int error_no = 0;
                    ShowCurrentStatus(clsFuncs.PopulateMultilangual("Sending activation command..."));
                    if (clsFuncs.ActivateDevice(MainWindow.selectedNodeID,
                        m_DeviceInfo.SerialNo,
                        clsGlobal.COL_ACTIVATION_KEY, m_DeviceInfo.Model, clsGlobal.COL_LICENSE_KEY, m_DeviceInfo.Firmware,
                        ref error_no))
                    {
                        ShowCurrentStatus(clsFuncs.PopulateMultilangual("Done, waiting for action..."));
                        m_wait = false;
                        this.Cursor = Cursors.Arrow;
                        MainWindow.ShowMessageBox(Window.GetWindow(this),
                                clsFuncs.PopulateMultilangual("Device has been successfully activated."),
                                AppLib.IngressLib.SystemSettings.SoftwareName,
                                MessageBoxButton.OK, MessageBoxImage.Information);
                        this.DialogResult = true;
                        this.Close();
                    }
                    else
                    {
                        m_wait = false;
                        EnableControl(true);
                        this.Cursor = Cursors.Arrow;
                        MainWindow.ShowMessageBox(Window.GetWindow(this),
                            clsFuncs.GetActivationErrorCodeMsg(error_no),
                            AppLib.IngressLib.SystemSettings.SoftwareName,
                            MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }

                }
                else if ((m_DeviceInfo.CommunicationMode == 2) ||
                    (m_DeviceInfo.CommunicationMode == 5) ||
                    (m_DeviceInfo.CommunicationMode == 11))
                {
                    int error_no = 0;
                    ShowCurrentStatus(clsFuncs.PopulateMultilangual("Sending activation command..."));
                    if (clsFuncs.ActivateDevice(MainWindow.selectedNodeID,
                        m_DeviceInfo.SerialNo,
                        clsGlobal.COL_ACTIVATION_KEY, clsGlobal.MODEL_Secugen_Fingerprint_FDU04, clsGlobal.COL_LICENSE_KEY, clsGlobal.MODEL_Secugen_Fingerprint_HF_FDU04,
                        ref error_no))
                    {
                        ShowCurrentStatus(clsFuncs.PopulateMultilangual("Done, waiting for action..."));
                        m_wait = false;
                        this.Cursor = Cursors.Arrow;
                        MainWindow.ShowMessageBox(Window.GetWindow(this),
                                clsFuncs.PopulateMultilangual("Device has been successfully activated."),
                                AppLib.IngressLib.SystemSettings.SoftwareName,
                                MessageBoxButton.OK, MessageBoxImage.Information);
                        this.DialogResult = true;
                        this.Close();
                    }
                    else
                    {
                        m_wait = false;
                        EnableControl(true);
                        this.Cursor = Cursors.Arrow;
                        MainWindow.ShowMessageBox(Window.GetWindow(this),
                            clsFuncs.GetActivationErrorCodeMsg(error_no),
                            AppLib.IngressLib.SystemSettings.SoftwareName,
                            MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                }
                else
                {
                    // In every other case the terminal is queried first, and the values it returns
                    // are sent in the activation command.
                    using (DataTable dtDeviceInfo = GetDeviceInfo(m_DeviceInfo.IPAddress, m_DeviceInfo.Port, m_DeviceInfo.SerialPort, m_DeviceInfo.Baudrate.ToString(), m_DeviceInfo.CommunicationMode,
                        m_DeviceInfo.CommKey, m_DeviceInfo.MachineNo))
                    {
                        // GetDeviceInfo returns null when the device is unreachable, when the
                        // controller flag matches neither known type or when the query throws, and
                        // it returns an empty table when the access-controller lookup is rejected;
                        // all of these, and a blank serial, end in the failure message below.
                        if ((dtDeviceInfo != null) && (dtDeviceInfo.Rows.Count > 0) &&
                            (dtDeviceInfo.Rows[0][clsGlobal.COL_SERIALNO].ToString().Trim() != string.Empty))
                        {
                            int error_no = 0;
                            ShowCurrentStatus(clsFuncs.PopulateMultilangual("Sending activation command..."));
                            if (clsFuncs.ActivateDevice(MainWindow.selectedNodeID,
                                dtDeviceInfo.Rows[0][clsGlobal.COL_SERIALNO].ToString(),
                                dtDeviceInfo.Rows[0][clsGlobal.COL_ACTIVATION_KEY].ToString(),
                                dtDeviceInfo.Rows[0][clsGlobal.COL_MODEL].ToString(),
                                dtDeviceInfo.Rows[0][clsGlobal.COL_LICENSE_KEY].ToString(),
                                dtDeviceInfo.Rows[0][clsGlobal.COL_FIRMWARE].ToString(),
                                ref error_no))
                            {
                                ShowCurrentStatus(clsFuncs.PopulateMultilangual("Done, waiting for action..."));
                                // Store device info in database
                                ShowCurrentStatus(clsFuncs.PopulateMultilangual("Storing device information in database..."));
                                // The queried details are saved with the store call that matches
                                // the controller type, and only a successful save requests a
                                // reload; any other flag saves nothing, yet the activation is
                                // still reported as successful.
                                if (m_Controller_Flag == clsGlobal.ControllerFlag_Intercom)
                                {
                                    if (clsFuncs.StoreIngressusInfoToDB(MainWindow.selectedNodeID,
                                        m_DeviceInfo.DeviceName,
                                        m_DeviceInfo.CommunicationMode,
                                        false,
                                        dtDeviceInfo))
                                    {
                                        m_reload_window = true;
                                    }
                                }
                                else if (m_Controller_Flag == clsGlobal.ControllerFlag_AccessController)
                                {
                                    if (clsFuncs.StoreDeviceInfoToDB(MainWindow.selectedNodeID, m_DeviceInfo.CommunicationMode, dtDeviceInfo))
                                    {
                                        m_reload_window = true;
                                    }
                                }
                                m_wait = false;
                                this.Cursor = Cursors.Arrow;
                                MainWindow.ShowMessageBox(Window.GetWindow(this),
                                clsFuncs.PopulateMultilangual("Device has been successfully activated."),
                                AppLib.IngressLib.SystemSettings.SoftwareName,
                                MessageBoxButton.OK, MessageBoxImage.Information);
                                this.DialogResult = true;
                                this.Close();
                            }
                            else
                            {
                                m_wait = false;
                                EnableControl(true);
                                this.Cursor = Cursors.Arrow;
                                MainWindow.ShowMessageBox(Window.GetWindow(this),
                                    clsFuncs.GetActivationErrorCodeMsg(error_no),
                                    AppLib.IngressLib.SystemSettings.SoftwareName,
                                    MessageBoxButton.OK, MessageBoxImage.Warning);
                                return;
                            }
                        }
                        else
                        {
                            m_wait = false;
                            EnableControl(true);
                            this.Cursor = Cursors.Arrow;
                            MainWindow.ShowMessageBox(Window.GetWindow(this),
                                        clsFuncs.PopulateMultilangual("System could not perform activation, please check your Android terminal."),
                                        AppLib.IngressLib.SystemSettings.SoftwareName,
                                        MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Queries the device on a BackgroundWorker but returns only after the worker has finished.
        /// ipaddress and communicationmode drive the connection check, while the lookups themselves
        /// read m_DeviceInfo directly.
        /// </summary>
        protected DataTable GetDeviceInfo(string ipaddress, int port, string serialport, string Baudrate, int communicationmode, string commkey, int machineno)
        {
            DataTable dtData = null;

            // Stays true for every communication mode except 0, which alone runs the ping check.
            bool isConnected = true;
            bool isPortForwarding = false;

            BackgroundWorker m_work = new BackgroundWorker();
            m_work.DoWork += delegate(object s, DoWorkEventArgs args)
            {
                try
                {
                    // check connection
                    ShowCurrentStatus(clsFuncs.PopulateMultilangual("Sending socket communication..."));
                    // Mode 0 is pinged unless the node is set up for port forwarding; in that case
                    // the ping is skipped and the flag is passed on to the terminal query.
                    if (communicationmode == 0)
                    {
                        // check port forwarding
                        if (!clsFuncs.IsPortForwardingDevice(MainWindow.selectedNodeID.ToString()))
                        {
                            // Check connection
                            ShowCurrentStatus(clsFuncs.PopulateMultilangual("Checking connection..."));
                            if (!clsFuncs.IsDeviceConnected_ping(ipaddress))
                            {
                                isConnected = false;
                                ShowCurrentStatus(clsFuncs.PopulateMultilangual("Timeout, no connection..."));
                            }
                        }
                        else
                        {
                            isPortForwarding = true;
                        }
                    }
                    // When the ping fails, args.Result is never set, so the caller receives null.
                    if (isConnected)
                    {
                        if (m_Controller_Flag == clsGlobal.ControllerFlag_Intercom)
                        {
                            ShowCurrentStatus(clsFuncs.PopulateMultilangual("Getting ingressus information..."));
                            args.Result = clsFuncs.GetIngressusInfo(m_DeviceInfo.IPAddress, m_DeviceInfo.Port, m_DeviceInfo.SerialPort, m_DeviceInfo.Baudrate.ToString(), m_DeviceInfo.CommunicationMode,
                                m_DeviceInfo.CommKey, m_DeviceInfo.MachineNo);
                        }
                        else if (m_Controller_Flag == clsGlobal.ControllerFlag_AccessController)
                        {
                            ShowCurrentStatus(clsFuncs.PopulateMultilangual("Getting device information..."));
                            DataTable dt = clsFuncs.GetDeviceInfoFromTerminal(m_DeviceInfo.IPAddress, m_DeviceInfo.Port, m_DeviceInfo.SerialPort, m_DeviceInfo.Baudrate.ToString(), m_DeviceInfo.CommunicationMode,
                                m_DeviceInfo.CommKey, m_DeviceInfo.MachineNo, isPortForwarding,
                                false, false);
                            // An access-controller result is accepted only when it has a row whose
                            // serial clsFuncs.IsIngressusDevice rejects; otherwise an empty table
                            // is returned, which the caller treats as failure.
                            if (dt != null && dt.Rows.Count > 0 &&
                                !clsFuncs.IsIngressusDevice(dt.Rows[0][clsGlobal.COL_SERIALNO].ToString()))
                            {
                                args.Result = dt;
                            }
                            else
                            {
                                args.Result = new DataTable();
                            }
                        }
                        ShowCurrentStatus(clsFuncs.PopulateMultilangual("Done..."));
                    }
                }
                catch
                {
                }
            };
            // The completion handler runs through the UI dispatcher, so it only gets to assign
            // dtData while the loop below pumps messages.
            m_work.RunWorkerCompleted += delegate(object s, RunWorkerCompletedEventArgs args)
            {
                dtData = args.Result as DataTable;
            };
            m_work.RunWorkerAsync();
            // Polls every 500 ms and pumps the dispatcher each time, so status updates posted by
            // the worker and the completion handler can run while this thread waits.
            while (m_work.IsBusy)
            {
                System.Threading.Thread.Sleep(500);
                DoEvents();
            }
            return dtData;
        }

        /// <summary>
        /// Flushes pending UI work: an empty delegate invoked at Background priority returns only
        /// after queued work of higher priority, such as rendering, has run.
        /// </summary>
        protected void DoEvents()
        {
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(delegate { }));
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing with DialogResult false tells the caller nothing was activated;
            // Window_Closing still refuses the close while m_wait is set.
            this.DialogResult = false;
            this.Close();
        }

        private void btnActivate_Click(object sender, RoutedEventArgs e)
        {
            this.ActivateDevice();
            // Clears the flag after every path through ActivateDevice, including early returns, so
            // the window can be closed afterwards.
            this.m_wait = false;
        }

        private void rbOnline_Click(object sender, RoutedEventArgs e)
        {
            ShowOnlineActivationControl(true);
        }

        private void rbOffline_Click(object sender, RoutedEventArgs e)
        {
            ShowOnlineActivationControl(false);
        }

        /// <summary>
        /// Copies the serial so it can be sent for an offline key; the Copied label shows only
        /// after a successful copy of a non-empty serial.
        /// </summary>
        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.txtSerialNo.Text))
                {
                    Clipboard.SetText(this.txtSerialNo.Text);
                    this.txtCopy.Visibility = Visibility.Visible;
                }
                else
                    this.txtCopy.Visibility = Visibility.Collapsed;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Blocks every close, whether from the title bar, Close or setting DialogResult, while an
        /// activation is running.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (m_wait)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Moves focus to the next box once this one reaches its MaxLength, so a key can be typed
        /// straight through; the third box has no such handler.
        /// </summary>
        private void txtKey1_KeyUp(object sender, KeyEventArgs e)
        {
            if (txtKey1.Text.Length == txtKey1.MaxLength)
            {
                this.txtKey2.Focus();
            }
        }

        private void txtKey2_KeyUp(object sender, KeyEventArgs e)
        {
            if (txtKey2.Text.Length == txtKey2.MaxLength)
            {
                this.txtKey3.Focus();
            }
        }

        /// <summary>
        /// A pasted string that splits into exactly three parts on '-' is spread over the three
        /// boxes, and the default paste is cancelled.
        /// </summary>
        private void OnTextboxPaste(object sender, DataObjectPastingEventArgs e)
        {
            try
            {
                if (e.DataObject.GetDataPresent(typeof(String)))
                {
                    string txt = (string)e.DataObject.GetData(typeof(String));
                    string[] arrTxt = txt.Split(new char[] { '-' });
                    // For example "AAAA-BBBB-CCCC" fills all three boxes, while "AAAA-BBBB" or a
                    // string with four parts falls through to an ordinary paste into the first
                    // box. Parts are not trimmed, and MaxLength does not limit text set in code.
                    if (arrTxt.Length == 3)
                    {
                        this.txtKey1.Text = arrTxt[0];
                        this.txtKey2.Text = arrTxt[1];
                        this.txtKey3.Text = arrTxt[2];
                        e.CancelCommand();
                    }
                }
            }
            catch
            {
            }
        }
    }
}
