/*
 * A WPF dialog that takes a device record through LoadUI, lets the user edit its name, address,
 * port, gateway, subnet and communication key, and registers the device. OK and Continue both run
 * StoreDevice. It validates the input with ErrorFreeAddDevice, re-addresses the device by MAC,
 * pings and queries it, then adds it, stores its details, writes an audit entry and activates it
 * online or with an offline key. If the device cannot be reached, InsertDevice_ConnectFailed can
 * store it disabled after the user confirms. Closing only hides the window unless CloseWindow is
 * true, so the caller reads ContinueAdd and CancelAddDevice afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using AppLib.IngressLib;
namespace Ingress.Device
{
	/// <summary>
	/// Interaction logic for wAddIngressus.xaml
	/// </summary>
	public partial class wAddIngressus : DevExpress.Xpf.Core.DXWindow
    {

		#region " Private Variables "

		/// <summary>
		/// Set by LoadUI. LoadDefault reads it, and StoreDevice uses its MacAddress and SerialNo.
		/// If LoadUI was never called, LoadDefault throws and StoreDevice logs the error and
		/// returns false.
		/// </summary>
		private AppLib.model.DeviceInfo m_oTmpDeviceInfo = null;

		/// <summary>
		/// Localized messages filled by PopulateMultilangual. If that method throws partway
		/// through, the strings after the failing key stay empty.
		/// </summary>
		private string m_DEVICE_NAME_EXIST_MESSAGE = string.Empty;
		private string m_ADD_SUCCESSFUL_MESSAGE = string.Empty;

		private string m_DEVCIE_CONNECTION_FAILED_MESSAGE	= string.Empty;
		private string m_MESSAGE_ERROR = string.Empty;
		private string m_SERIAL_NO_EXIST_MESSAGE				= string.Empty;
		private string m_IP_ADDRESS_CHANGE_ERROR = string.Empty;
		private string m_MANUFACTURER_CHECK_ERROR = string.Empty;

		private string m_ERROR_IP_EXIST = string.Empty;
		private string m_ERROR_IP_ALREADY_EXIST = string.Empty;

		private string m_REQUIRED_MESSAGE = string.Empty;
		private string m_CHECK_CONNECTIN_STATUS = string.Empty;
		private string m_TRY_COMMUNICATE_DEVICE = string.Empty;

		private string m_SETTING_TIME = string.Empty;
		private string m_ONLINE_ACTIVATED_SUCCESSFUL = string.Empty;
		private string m_OFFLINE_ACTIVATION_FAILED = string.Empty;
		private string m_ONLINE_ACTIVATION = string.Empty;
		private string m_OFFLINE_ACTIVATION_KEY_REQUIRED = string.Empty;
		private string m_SYNTIME = string.Empty;
		private string m_ADD_SUCCESS = string.Empty;

		/// <summary>
		/// While false, Window_Closing cancels every close and hides the window instead, so the
		/// instance and its flags survive for the caller.
		/// </summary>
		private bool m_bCloseWindow = false;

		/// <summary>
		/// Set only by the Cancel button and never reset here, so it stays true across later reuse
		/// of a hidden instance.
		/// </summary>
		private bool m_bCancelAddDevice = false;

		/// <summary>
		/// Set only when Continue stores a device successfully, and readable but not writable from
		/// outside.
		/// </summary>
		private bool m_bIsContinue = false;

		#endregion
		

		#region " Constructor "

		public wAddIngressus()
		{
			// Any exception during construction is swallowed without logging, which can leave the
			// window partly initialized.
			try
			{
				this.InitializeComponent();

				PopulateMultilangual();

				// The product key boxes start collapsed and appear only when rbOffline is checked.
				ShowConrolEnabledState(false);

				AppLib.lib.clsFuncs.LoadWindowScreenPosition(this);

				// Lets a full dashed key pasted into the first box fill all three key boxes.
				DataObject.AddPastingHandler(txtKey1, DataObject_OnPastingKey1);
			}
			catch
			{
			}
		}
		#endregion

		#region " Public Properties "

		public bool CloseWindow
		{
			get { return m_bCloseWindow; }
			set { m_bCloseWindow = value; }
		}

		public bool CancelAddDevice
		{
			get { return m_bCancelAddDevice; }
			set { m_bCancelAddDevice = value; }
		}

		public bool ContinueAdd
		{
			get { return m_bIsContinue; }
		}

		#endregion

		#region " Public Methods "
        /// <summary>
        /// Each text is looked up by key through clsFuncs.PopulateMultilangual. One failed lookup
        /// stops the remaining assignments, and the error is logged rather than thrown.
        /// </summary>
        protected void PopulateMultilangual()
		{
			try
			{
				this.Title						= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_Title");

				m_ADD_SUCCESSFUL_MESSAGE		= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_AddSuccessMsg");		
				m_DEVCIE_CONNECTION_FAILED_MESSAGE = AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_DeviceConnectFailedMsg");

				m_DEVICE_NAME_EXIST_MESSAGE		= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_DeviceNameExistMsg");				m_ERROR_IP_ALREADY_EXIST		= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_ErrorIPExist");				

				m_ERROR_IP_EXIST				= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_ErrorIPValueExist");
				
				m_IP_ADDRESS_CHANGE_ERROR		= AppLib.lib.clsFuncs.PopulateMultilangual("Msg_Client_ChangeIP_Error");
				m_MANUFACTURER_CHECK_ERROR		= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_IncorrectManufacturerMsg");
			
				m_MESSAGE_ERROR					= AppLib.lib.clsFuncs.PopulateMultilangual("Msg_Common_MsgError");
				
				m_REQUIRED_MESSAGE				= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_ErrorRequiredMsg");
				m_CHECK_CONNECTIN_STATUS		= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_ErrorConnStatus");
				
				m_SERIAL_NO_EXIST_MESSAGE		= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_DeviceSerialNoExistMsg");
				m_TRY_COMMUNICATE_DEVICE		= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_ErrorDeviceCommType");

				m_SETTING_TIME					= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_SyncTime");
				m_ONLINE_ACTIVATED_SUCCESSFUL	= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_ActivatedOnlineSuccessful");
				m_OFFLINE_ACTIVATION_FAILED		= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_ActivatedFailed");
				m_ONLINE_ACTIVATION				= AppLib.lib.clsFuncs.PopulateMultilangual("Common_ActivationConstants_Online");
				m_OFFLINE_ACTIVATION_KEY_REQUIRED = AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_ActivationKeyRequired");
				
				m_SYNTIME						= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_Auto_Synctime");
				m_ADD_SUCCESS					= AppLib.lib.clsFuncs.PopulateMultilangual("Msg_Common_Add");
			
				btnContinue.Content				= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_Continue");
			
				btnCancel.Content				= AppLib.lib.clsFuncs.PopulateMultilangual("Common_Btn_Cancel");
				btnOK.Content					= AppLib.lib.clsFuncs.PopulateMultilangual("Common_Btn_Ok");
				lblSerialNo.Text				= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_SerialNo");
				lblMAC.Text						= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_MacAddress");
				lblDeviceName.Text				= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_DeviceName");
				lblCommkey.Text					= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_CommunicationKey");
				lblAutoSynTime.Text				= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_Auto_Synctime");
				// The checkbox gets no caption because lblAutoSynTime carries the text.
				chkAutoSynTime.Content			= "";
				lblCurrentIP.Text				= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_Current_IP");
				lblNewIP.Text					= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_New_IP");
				lblPort.Text					= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_Port");
				lblGateway.Text					= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_Gateway");
				lblSubnet.Text					= AppLib.lib.clsFuncs.PopulateMultilangual("Add_Device_Subnet");
				lblOnlineActivate.Text			= AppLib.lib.clsFuncs.PopulateMultilangual("Device_Online_Activate");
				lblProductKey.Text				= AppLib.lib.clsFuncs.PopulateMultilangual("Common_Global_ProductKey");
				rbOffline.Content				= AppLib.lib.clsFuncs.PopulateMultilangual("Device_Offline");
				rbOnline.Content				= AppLib.lib.clsFuncs.PopulateMultilangual("Device_Online");
			}
			catch(Exception ex)
			{
				AppLib.lib.clsFuncs.WriteErrorLog("wAddIngressus", "PopulateMultilangual", "Error in populating multilingual strings", ex.Message);
			}
		}

		/// <summary>
		/// This is the entry point before showing the window. It keeps the record for StoreDevice
		/// and refills the fields from it.
		/// </summary>
		public void LoadUI(AppLib.model.DeviceInfo obj)
		{
			m_oTmpDeviceInfo = obj;
	
			LoadDefault();
		}
		#endregion		

		#region " Private Methods "

		/// <summary>
		/// The new IP, key boxes and status are cleared on every load, so a reused hidden window
		/// does not keep a previous entry. txtCommkey and chkAutoSynTime are not touched here and
		/// keep their current values.
		/// </summary>
		protected void LoadDefault()
		{
			txtSerialNo.Text		= m_oTmpDeviceInfo.SerialNo;
			txtMAC.Text				= m_oTmpDeviceInfo.MacAddress;
			txtDeviceName.Text		= m_oTmpDeviceInfo.DeviceName;
			txtCurrentIP.Text		= m_oTmpDeviceInfo.IPAddress;
			txtIP.Text				= "";
			txtPort.Text			= m_oTmpDeviceInfo.Port.ToString();
			txtSubnet.Text			= m_oTmpDeviceInfo.Subnet;
			txtGateway.Text			= m_oTmpDeviceInfo.Gateway;
			txtKey1.Text			= "";
			txtKey2.Text			= "";
			txtKey3.Text			= "";
			txtStatus.Text			= "";
		}

		private void btnOK_Click(object sender, RoutedEventArgs e)
		{
			// Closing here goes through Window_Closing, so with CloseWindow false the window is
			// hidden, not destroyed.
			if (StoreDevice())
			{

                MainWindow.ShowMessageBox(Window.GetWindow(this), m_ADD_SUCCESSFUL_MESSAGE, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                this.Close();
			}
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			m_bCancelAddDevice = true;
			this.Close();
		}

		/// <summary>
		/// Works like OK, but it also sets m_bIsContinue before closing so the caller can tell that
		/// the user wants to add another device.
		/// </summary>
		private void btnContinue_Click(object sender, RoutedEventArgs e)
		{
			if (StoreDevice())
			{
				m_bIsContinue = true;

                MainWindow.ShowMessageBox(Window.GetWindow(this), m_ADD_SUCCESSFUL_MESSAGE, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                this.Close();
			}
		}

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling the close and hiding the window keeps the object alive for the caller.
			// The caller sets CloseWindow to true to really close it.
			if (!m_bCloseWindow)
			{
				e.Cancel = true;
				this.Visibility = Visibility.Hidden;
			}
		}

		/// <summary>
		/// Builds one string from every failed check. An empty result means valid. Any exception
		/// returns the generic error message, which StoreDevice treats as a failure.
		/// </summary>
		protected string ErrorFreeAddDevice()
		{
			try
			{												
				string sErrMsg = "";
				
				if (txtDeviceName.Text.Trim() == "")
					sErrMsg += lblDeviceName.Text.ToString() + " " + m_REQUIRED_MESSAGE + "\n";
				else
				{
					// The trimmed name is compared with every existing device name using an exact,
					// case-sensitive Equals. For example, "Door1" clashes with "Door1" but not
					// with "door1".
					using (DataTable dt = AppLib.lib.clsFuncs.GetAllDeviceName())
					{
						List<string> _Lst = new List<string>();

						for (int i = 0; i <= dt.Rows.Count - 1; i++)
						{
							_Lst.Add(dt.Rows[i][0].ToString());
						}

						foreach (string oItem in _Lst)
						{
							if (oItem.Equals(txtDeviceName.Text.Trim()))
							{
								sErrMsg += lblDeviceName.Text.ToString() + " " + m_DEVICE_NAME_EXIST_MESSAGE + "\n";
								break;
							}
							else
							{
								continue;
							}
						}
					}

				}

				if (AppLib.lib.clsFuncs.GetDeviceIDByIpAddress(txtCurrentIP.Text.Trim()) > 0)
				{					
					if (txtIP.Text.Trim() == string.Empty)
					{
						sErrMsg += m_ERROR_IP_EXIST;
					}
				}
				
				// The lookup uses the raw text, which may still be a host name at this point.
				// StoreDevice resolves it to an IP later.
				if (txtIP.Text.Trim() != string.Empty && AppLib.lib.clsFuncs.GetDeviceIDByIpAddress(txtIP.Text.Trim()) > 0)
				{					
					sErrMsg += m_ERROR_IP_ALREADY_EXIST;							
				}

				if (txtPort.Text.Trim() == "")
					sErrMsg += lblPort.Text.ToString() + " " + m_REQUIRED_MESSAGE + "\n";

				if(txtGateway.Text.Trim() == "")
					sErrMsg += lblGateway.Text.ToString() + " " + m_REQUIRED_MESSAGE + "\n";

				if(txtSubnet.Text.Trim() == "")
					sErrMsg += lblSubnet.Text.ToString() + " " + m_REQUIRED_MESSAGE + "\n";

				// Offline activation needs all three key parts. Online mode skips this check.
				if (rbOffline.IsChecked == true && (txtKey1.Text.Trim() == string.Empty
					|| txtKey2.Text.Trim() == string.Empty || txtKey3.Text.Trim() == string.Empty))
				{
					sErrMsg += m_OFFLINE_ACTIVATION_KEY_REQUIRED;
				}

				return sErrMsg;
			}
			catch
			{
				return m_MESSAGE_ERROR;
			}
		}	
			
		/// <summary>
		/// Returns true only when a device record was created, either after a successful query or
		/// through the connect-failed path. Activation failures still count as success. A pending
		/// server configuration change aborts before any validation.
		/// </summary>
		protected bool StoreDevice()
		{	
			if (MainWindow.IsServerConfigurationChange() == true) { return false; }

			try
			{			
				string sErrorFreeMsg = ErrorFreeAddDevice();

				if (sErrorFreeMsg == "")
				{
					// The UI is locked and a wait cursor is shown because every following call
					// blocks the UI thread. Each exit path below re-enables the controls and
					// restores the arrow cursor.
					this.Cursor = Cursors.Wait;

					txtStatus.Visibility = Visibility.Visible;

					EnableControl(false);

					ShowCurrentStatus(m_SETTING_TIME, false);

					string strNewIPAddress				= string.Empty;
					string url							= string.Empty;

					string serialPort		            = "";
					string strCommKey					= txtCommkey.Text.Trim();
					string sDeviceName = txtDeviceName.Text.Trim();

					// Machine number 1, baud rate 0, an empty serial port and device type 0 are
					// fixed. iDevicePort starts at 4370 but is always replaced by the parsed
					// txtPort value before it is used.
					int iMachineNo						= 1;
					const int iBaudrate					= 0;
					int iDevicePort						= 4370;
					int intDeviceType                   = 0;

					// Even without a new IP, the device is re-addressed by MAC at its current IP,
					// which applies the entered gateway and subnet.
					if (txtIP.Text.Trim() == string.Empty)
					{
						strNewIPAddress = txtCurrentIP.Text.Trim();
						AppLib.core.PullSDK clsPullSDK = new AppLib.core.PullSDK();

						if (!clsPullSDK.ModifyDeviceIP(m_oTmpDeviceInfo.MacAddress, strNewIPAddress, txtGateway.Text.Trim(), txtSubnet.Text.Trim()))
						{
							EnableControl(true);
							this.Cursor = Cursors.Arrow;
							MainWindow.ShowMessageBox(Window.GetWindow(this), m_IP_ADDRESS_CHANGE_ERROR, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
							return false;
						}
					}
					else
					{
						// Text that is not an IP is treated as a host name. It is kept in url for
						// storage and resolved to an address for the connection.
						if (AppLib.lib.clsCommon.IsIP(txtIP.Text.Trim()) == false)
						{
							url = txtIP.Text.Trim();
							strNewIPAddress = AppLib.lib.clsCommon.GetIpAddressByURL(txtIP.Text.Trim());
						}
						else
						{
							strNewIPAddress = txtIP.Text.Trim();
						}

						AppLib.core.PullSDK clsPullSDK = new AppLib.core.PullSDK();

						if (!clsPullSDK.ModifyDeviceIP(m_oTmpDeviceInfo.MacAddress, strNewIPAddress, txtGateway.Text.Trim(), txtSubnet.Text.Trim()))
						{
							EnableControl(true);
							this.Cursor = Cursors.Arrow;
							MainWindow.ShowMessageBox(Window.GetWindow(this), m_IP_ADDRESS_CHANGE_ERROR, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
							return false;
						}
					}

					iDevicePort = AppLib.lib.clsCommon.ToInt(txtPort.Text.Trim());

					ShowCurrentStatus(m_TRY_COMMUNICATE_DEVICE, false);
					// Reachability is checked with a ping first. If the ping fails, the query is
					// skipped and control falls through to the connect-failed prompt at the end.
					bool blnIsConnect = AppLib.lib.clsFuncs.IsDeviceConnected_ping(strNewIPAddress);

					if (!blnIsConnect)
					{
						ShowCurrentStatus(m_CHECK_CONNECTIN_STATUS, false);
					}

					if (blnIsConnect)
					{
						ShowCurrentStatus(m_TRY_COMMUNICATE_DEVICE + "...", false);
						// A table with at least one row means the device answered. Row 0 supplies
						// "SerialNo" and "Coloumns6", and the whole table is passed to
						// ClientUpdateDevice.
						using (DataTable tblCanCommunicate = CheckDeviceAbleToConnect(strNewIPAddress, iDevicePort, serialPort, Convert.ToString(iBaudrate), strCommKey, intDeviceType, iMachineNo))
						{
							if (tblCanCommunicate != null && tblCanCommunicate.Rows.Count > 0)
							{
								ShowCurrentStatus(m_TRY_COMMUNICATE_DEVICE + " - SUCCESSFUL", false);
								
								// A non-empty result means this serial number is already
								// registered, so the add is refused.
								string strOldDeviceSerial = AppLib.lib.clsFuncs.GetIDDeviceBySerialNo(tblCanCommunicate.Rows[0]["SerialNo"].ToString());

								if (strOldDeviceSerial != string.Empty)
								{
									EnableControl(true);
									this.Cursor = Cursors.Arrow;
									MainWindow.ShowMessageBox(Window.GetWindow(this), m_SERIAL_NO_EXIST_MESSAGE, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
									return false;
								}							

								// The device is rejected when IsManufacturerDevice does not accept
								// the "Coloumns6" value from the query.
								if (!AppLib.lib.clsFuncs.IsManufacturerDevice(tblCanCommunicate.Rows[0]["Coloumns6"].ToString()))
								{
									EnableControl(true);
									this.Cursor = Cursors.Arrow;
									MainWindow.ShowMessageBox(Window.GetWindow(this), m_MANUFACTURER_CHECK_ERROR, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
									return false;
								}

								ShowCurrentStatus(m_SYNTIME, false);
						
								int idDevice = 0;
								
								// Only this call gets the name escaped through
								// AddSlashToSpecialChar. ClientUpdateDevice and the audit trail
								// receive the raw name. idDevice is filled through ref, and "0"
								// means failure.
								string _result = AppLib.core.Client.Client_AddDevice(
									strNewIPAddress, url, iDevicePort, serialPort, Convert.ToString(iBaudrate),
									AppLib.lib.clsCommon.AddSlashToSpecialChar(sDeviceName),
									intDeviceType,
									strCommKey, iMachineNo, ref idDevice);
								
								if (_result != "0")
								{
									ShowCurrentStatus(m_ADD_SUCCESS, false);

									// A failure inside ClientUpdateDevice only shows a message.
									// The add continues and still returns true.
									ClientUpdateDevice(idDevice, sDeviceName, intDeviceType, tblCanCommunicate);
	                                
									AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Device.ToString(), "A", idDevice.ToString(), sDeviceName, "", m_oTmpDeviceInfo.SerialNo, "", "");

									AppLib.lib.clsFuncs.UpdateDeviceSyncTimeAndPortForwarding(idDevice, chkAutoSynTime.IsChecked.Value, false);

									// Activation failures do not undo the add. The device is
									// disabled, the error is shown, and the method still returns
									// true.
									if (rbOnline.IsChecked == true)
									{
										ShowCurrentStatus(m_ONLINE_ACTIVATION, false);
										// Online

										int iErrCode = 0;

										if (AppLib.lib.clsFuncs.OnlineActivateDevice(idDevice, ref iErrCode))
										{
											ShowCurrentStatus(m_ONLINE_ACTIVATED_SUCCESSFUL, false);
										}
										else
										{
											AppLib.lib.clsFuncs.EnableDevice(idDevice, false);
											ShowCurrentStatus(AppLib.lib.clsFuncs.GetActivationErrorCodeMsg(iErrCode), true);
										}
									}
									else
									{
										// The three parts are rejoined with dashes. For example,
										// "A1", "B2" and "C3" become "A1-B2-C3".
										string sKey = txtKey1.Text.Trim() + "-" + txtKey2.Text.Trim() + "-" + txtKey3.Text.Trim();

										// Offline
										// Get the device activation info
										string sFeatures = AppLib.lib.clsFuncs.GetDeviceActivationInfo_Decrypt(idDevice.ToString(), false);
										// Validate the device activation - TrailCheck
										bool bTrialExpired = false;
										int iErrorCode = AppLib.lib.clsFuncs.IsDeviceActivationValid_TrailCheck(m_oTmpDeviceInfo.SerialNo, sKey, sFeatures, true, ref bTrialExpired);

										// Zero means the key is valid. Any other code is turned
										// into a message by GetActivationErrorCodeMsg.
										if (iErrorCode == 0)
										{
											if (AppLib.lib.clsFuncs.UpdateDeviceActivationInfo(idDevice, sKey, m_oTmpDeviceInfo.SerialNo))
											{
												ShowCurrentStatus(m_ONLINE_ACTIVATED_SUCCESSFUL, false);
											}
											else
											{
												ShowCurrentStatus(m_OFFLINE_ACTIVATION_FAILED, true);
												AppLib.lib.clsFuncs.EnableDevice(idDevice, false);
											}
										}
										else
										{
											ShowCurrentStatus(AppLib.lib.clsFuncs.GetActivationErrorCodeMsg(iErrorCode), true);
											AppLib.lib.clsFuncs.EnableDevice(idDevice, false);
										}
									}

									// The non-"0" result from Client_AddDevice is forwarded to the
									// server after the activation step, whatever its outcome.
									MainWindow.SendCommandToServer(_result);
									EnableControl(true);
									this.Cursor = Cursors.Arrow;
		
									return true;
								}
								else
								{
									EnableControl(true);
									this.Cursor = Cursors.Arrow;
	                                MainWindow.ShowMessageBox(Window.GetWindow(this), m_MESSAGE_ERROR, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
									return false;
								}
							}
							else
							{
								ShowCurrentStatus(m_TRY_COMMUNICATE_DEVICE + " - FAILED", false);

	                            // The ping succeeded but the query returned no rows, so the user
	                            // is offered to store the device without its details.
	                            blnIsConnect = false;
								return InsertDevice_ConnectFailed(strNewIPAddress, url, iDevicePort, serialPort, Convert.ToString(iBaudrate), sDeviceName, intDeviceType, 
									strCommKey, iMachineNo);
							}
						}
					}									

					// Reached only when the ping failed.
					return InsertDevice_ConnectFailed(strNewIPAddress, url, iDevicePort, serialPort, Convert.ToString(iBaudrate), sDeviceName, intDeviceType, 
						strCommKey, iMachineNo);

				}
				else
				{
					EnableControl(true);
					this.Cursor = Cursors.Arrow;					
					MainWindow.ShowMessageBox(Window.GetWindow(this), sErrorFreeMsg, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
					return false;
				}
			}
			catch(Exception ex)
			{
				// On exceptions the error is logged and the UI restored, but no message is shown
				// to the user.
				EnableControl(true);				
				AppLib.lib.clsFuncs.WriteErrorLog("wAddDevice", "StoreDevice", "Error in storing device", ex.Message);
				this.Cursor = Cursors.Arrow;
				return false;
			}
		}		

		/// <summary>
		/// Saves the queried device table under the new id. The cursor switches to an arrow only
		/// while the error box is open and then returns to wait, because StoreDevice is still
		/// running.
		/// </summary>
		protected void ClientUpdateDevice(int idDevice, string deviceName, int communicationmode, DataTable dtDevice)
		{
			try
			{
				if (!AppLib.lib.clsFuncs.StoreIngressusInfoToDB(idDevice, deviceName, communicationmode, true, dtDevice))
				{
					this.Cursor = Cursors.Arrow;
					MainWindow.ShowMessageBox(Window.GetWindow(this), m_MESSAGE_ERROR, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					this.Cursor = Cursors.Wait;
				}

			}
			catch (Exception ex)
			{
				AppLib.lib.clsFuncs.WriteErrorLog("wAddDevice", "ClientUpdateDevice", "Error in updating device", ex.Message);
			}
		}

		/// <summary>
		/// Asks the user whether to store an unreachable device. On Yes, it inserts the record
		/// without contacting the device, adds a status row, disables the device, saves the sync
		/// flag and writes an audit entry with the serial number read back from the database. On
		/// No, nothing is stored and false is returned.
		/// </summary>
		protected bool InsertDevice_ConnectFailed(string ipaddress, string url, int port, string serialport, string Baudrate, string devicename, int communicationMode,
			string commkey, int machineno)
		{
			this.Cursor = Cursors.Arrow;

			if (MainWindow.ShowMessageBox(AppLib.lib.clsCommon.ReplaceStringMessageSlash(m_DEVCIE_CONNECTION_FAILED_MESSAGE), AppLib.IngressLib.SystemSettings.SoftwareName,
				MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
			{
				this.Cursor = Cursors.Wait;

				ShowCurrentStatus(m_ADD_SUCCESS, false);

				long idDevice = AppLib.lib.clsFuncs.InsertDevice(ipaddress, url, port, serialport, Baudrate, devicename, communicationMode, commkey, "", 1, "");// 1 - Client side

				// An id of 0 means the insert failed.
				if (idDevice != 0)
				{
					AppLib.lib.clsFuncs.InsertDeviceStatus(idDevice);

					// The long id is converted to int through its string form for EnableDevice.
					AppLib.lib.clsFuncs.EnableDevice(AppLib.lib.clsCommon.ToInt(idDevice.ToString()), false);
					AppLib.lib.clsFuncs.UpdateDeviceSyncTimeAndPortForwarding(idDevice, chkAutoSynTime.IsChecked.Value, false);

					AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Device.ToString(), "A", idDevice.ToString(), devicename, "", AppLib.lib.clsFuncs.GetSerialNoByIdDevice(idDevice.ToString()), "", "");

					EnableControl(true);
					this.Cursor = Cursors.Arrow;

					return true;
				}
				else
				{
					EnableControl(true);
					this.Cursor = Cursors.Arrow;
					
                    MainWindow.ShowMessageBox(Window.GetWindow(this), m_MESSAGE_ERROR, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					
					return false;
				}									
			}
			else
			{
				EnableControl(true);
				this.Cursor = Cursors.Arrow;
				return false;
			}
		}
		

		/// <summary>
		/// A thin wrapper. Note that GetIngressusInfo takes communicationmode before commkey,
		/// unlike this method's parameter order.
		/// </summary>
		protected DataTable CheckDeviceAbleToConnect(string ipaddress, int port, string serialport, string baudrate, string commkey, int communicationmode, int machineNo)
		{
			return AppLib.lib.clsFuncs.GetIngressusInfo(ipaddress, port, serialport, baudrate, communicationmode, commkey, machineNo);
		}

		/// <summary>
		/// Show current status
		/// </summary>
		/// <param name="txt"></param>
		/// <param name="showMessageBox"></param>
		protected void ShowCurrentStatus(string txt, bool showMessageBox)
		{
			try
			{
				// A true flag shows a modal box and leaves the status text unchanged. A false flag
				// updates the status line and forces a repaint.
				if (showMessageBox)
				{
                    MainWindow.ShowMessageBox(Window.GetWindow(this), txt, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				}
				else
				{
					txtStatus.Text = txt;
					InvalidateVisualStatus();
				}
			}
			catch
			{
				// Ignore the exception
			}
		}

		/// <summary>
		/// Invoking an empty action at Background priority blocks until higher-priority queued
		/// work, such as rendering, has run. This lets the status text repaint while StoreDevice
		/// keeps the UI thread busy.
		/// </summary>
		private void InvalidateVisualStatus()
		{
			Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background,
				new Action(() => { }));
		}
		
		/// <summary>
		/// The serial number, MAC and current IP boxes are left as they are.
		/// </summary>
		protected void EnableControl(bool state)
		{
			txtCommkey.IsEnabled				= state;
			txtDeviceName.IsEnabled				= state;
			txtGateway.IsEnabled				= state;
			txtIP.IsEnabled						= state;
			txtPort.IsEnabled					= state;
			txtSubnet.IsEnabled					= state;
			chkAutoSynTime.IsEnabled			= state;
			rbOffline.IsEnabled					= state;
			rbOnline.IsEnabled					= state;
			txtKey1.IsEnabled					= state;
			txtKey2.IsEnabled					= state;
			txtKey3.IsEnabled					= state;
			btnCancel.IsEnabled					= state;
			btnContinue.IsEnabled				= state;
			btnOK.IsEnabled						= state;
		}

		#endregion

		private void rbOnline_Checked(object sender, RoutedEventArgs e)
		{
			// Hiding the key boxes keeps their text, but ErrorFreeAddDevice ignores the keys
			// unless rbOffline is checked.
			ShowConrolEnabledState(false);
		}

		private void rbOffline_Checked(object sender, RoutedEventArgs e)
		{
			ShowConrolEnabledState(true);

			txtKey1.Focus();
		}

		protected void ShowConrolEnabledState(bool show)
		{
			try
			{
				if (show == true)
				{
					txtKey1.Visibility = Visibility.Visible;
					txtKey2.Visibility = Visibility.Visible;
					txtKey3.Visibility = Visibility.Visible;
					lblProductKey.Visibility = Visibility.Visible;
					lblD1.Visibility = Visibility.Visible;
					lblD2.Visibility = Visibility.Visible;
				}
				else
				{
					lblD2.Visibility = Visibility.Collapsed;
					lblD1.Visibility = Visibility.Collapsed;
					lblProductKey.Visibility = Visibility.Collapsed;
					txtKey1.Visibility = Visibility.Collapsed;
					txtKey2.Visibility = Visibility.Collapsed;
					txtKey3.Visibility = Visibility.Collapsed;
				}
			}
			catch
			{
			}
		}

		private void txtKey1_KeyUp(object sender, KeyEventArgs e)
		{
			// Focus moves on only when the box reaches its MaxLength from the XAML, so typing
			// flows from one key part into the next.
			if (txtKey1.Text.Length == txtKey1.MaxLength)
			{
				txtKey2.Focus();
			}
		}

		private void txtKey2_KeyUp(object sender, KeyEventArgs e)
		{
			if (txtKey2.Text.Length == txtKey2.MaxLength)
			{
				txtKey3.Focus();
			}
		}

		private void DataObject_OnPastingKey1(object sender, DataObjectPastingEventArgs e)
		{
			try
			{
				// If the pasted text splits on '-' into exactly three parts, such as
				// "AB12-CD34-EF56", the parts fill the three boxes untrimmed and the normal paste
				// is cancelled. Any other text is pasted into txtKey1 as usual.
				if (e.DataObject.GetDataPresent(typeof(string)))
				{
					string text = (string)e.DataObject.GetData(typeof(string));
					string[] arr = text.Split(new char[] { '-' });

					if (arr.Length == 3)
					{
						txtKey1.Text = arr[0];
						txtKey2.Text = arr[1];
						txtKey3.Text = arr[2];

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
