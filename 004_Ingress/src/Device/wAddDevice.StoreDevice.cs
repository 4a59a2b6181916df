/*
 * Saves a new device from the add-device dialog. It first checks the form, then hands the entry to
 * one of several add routines chosen by device type, communication mode and serial number. Both
 * buttons set the shared isSaving flag around an awaited StoreDevice call, which returns true only
 * when the chosen routine succeeds. StoreDevice shows its own warnings, re-enables controls and
 * resets the cursor when validation fails, a serial number already exists or an exception occurs,
 * so the callers only decide what the dialog does next.
 */
using System;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using AppLib;
using AppLib.lib;
using System.Threading.Tasks;
using System.ServiceModel;

namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for wAddDevice.xaml
    /// </summary>
    public partial class wAddDevice
    {
        #region Class

        private class DeviceType
        {
            public string sID { get; set; }
            public string sDeviceType { get; set; }
        }
        #endregion

        /// <summary>
        /// Carries the values chosen for a new device, from type, name and serial number to
        /// communication key, mode, time sync and online flags.
        /// </summary>
        public class ObjAddDeviceSelection
        {
            public string DeviceTypeID { get; set; }
            public string DeviceName { get; set; }
            public string DeviceSerialNo { get; set; }
            public string DeviceID { get; set; }
            public string CommKey { get; set; }
            public string CommModeTypeID { get; set; }
            public bool IsAutoSyncTime { get; set; }
            public bool IsOnline { get; set; }
        }

        /// <summary>
        /// On success the dialog closes with a true DialogResult; on failure the form is re-enabled
        /// and stays open for correction.
        /// </summary>
        private async void btnOK_Click(object sender, RoutedEventArgs e) {
	isSaving = true;
	if (await StoreDevice() == true)
	{ 
		isSaving = false;
		DialogResult = true;
		Close(); 
	}
	else 
		EnableFormAfterSave();
	isSaving = false;
}

        /// <summary>
        /// Keeps the dialog open for the next device: LoadDefault and EnableFormAfterSave run
        /// whether or not the save worked, and the status text is cleared only on success.
        /// </summary>
        private async void btnContinue_Click(object sender, RoutedEventArgs e) {
	isSaving = true;
	if (await StoreDevice() == true)
	{
		txtStatus.Visibility = Visibility.Collapsed;
		txtStatus.Text = "";
	};
	LoadDefault();
	EnableFormAfterSave();
	isSaving = false;
}


        /// <summary>
        /// Returns true only when a device was added; every early exit and the catch return false.
        /// Branches are tested in order and the first match wins, so a trial serial number takes
        /// precedence over the keylock type, and the USB check comes before the AWDMS checks.
        /// </summary>
        private async Task<Boolean> StoreDevice() {
	const int iDeviceType_IngressBioTerminalV2 = 0;
	const int iDeviceType_KeylockIngressTerminal = 2;
	const int iDeviceType_BrasarixBiometricTime = 3;
	const int iDeviceType_TimeTerminalV2 = 4;
	const int iCommMode_Storage_DeviceFetch_FromUSB = 2;
	const int iCommModeType_AWDMS = 5;
	const int iCommModeType_LR_AWDMS = 6;

	string sErrorText;
	Boolean bAddDevice;
	Boolean bAddDeviceNoTerminal;
	Boolean bAddDeviceKeylockTerminal;
	Boolean bAddDeviceUDB;
	Exception ex;
	
	string DTName;
	string Message;

	// Stops before any validation or message when the server configuration has changed.
	if (MainWindow.IsServerConfigurationChange() == true)
		return false;

	try
	{ 
		// A non-blank result from ErrorFreeAddDevice is shown as a warning and blocks the save;
		// blank or whitespace lets it go on.
		if (!string.IsNullOrWhiteSpace((sErrorText = ErrorFreeAddDevice())))
		{ 
			EnableControl(true);
			Cursor = Cursors.Arrow;
			MainWindow.ShowMessageBox(Window.GetWindow(this), sErrorText, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Adorner);
			return false;
		}
		else
			txtAddDeviceDescription.Visibility = Visibility.Collapsed;

		// The serial number comes from the txtIP box, trimmed, and both duplicate checks below use
		// it.
		string DeviceSerialNo = txtIP.Text.Trim();
		
		// The Brasarix check runs before the trial serial number check, so a Brasarix device
		// always takes its own route whatever its serial number looks like.
		if (clsCommon.ToInt(cboDeviceType.EditValue) == iDeviceType_BrasarixBiometricTime) // BRASARIX
		{
			// A non-empty ID means a device with this serial number is already stored, so the add
			// is refused.
			if (clsFuncs.GetIDDeviceBySerialNo(DeviceSerialNo) != string.Empty)
			{ 
				EnableControl(true);
				Cursor = Cursors.Arrow;
				MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual(frmPublicDevice.str.Sys_ThisDevice), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Adorner);
				return false;
			}
			else
				return AddDevice_BRASARIX();
		}

		// Any trial serial number is added without a terminal whatever type was picked, apart from
		// Brasarix, which returned above.
		if (clsFuncs.IsTrialSerialNo(DeviceSerialNo))
		{ 
			if (clsFuncs.GetIDDeviceBySerialNo(DeviceSerialNo) != string.Empty)
			{ 
				EnableControl(true);
				Cursor = Cursors.Arrow;
				DTName = clsFuncs.GetDeviceNameByIIDDevice(clsCommon.ToInt(DeviceSerialNo));
				Message = clsFuncs.PopulateMultilangual(frmPublicDevice.str.Sys_ThisDevice) + "\n" + clsFuncs.PopulateMultilangual(frmPublicDevice.str.Sys_IsExistingAs) + "\n" + DTName;
				MainWindow.ShowMessageBox(Window.GetWindow(this), Message, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Adorner);
				return false;
			}
			
			bAddDeviceNoTerminal = AddDevice_NoTerminalMethod();
			if (bAddDeviceNoTerminal == true)
			{
				{ MainWindow.ShowMessageBox(Window.GetWindow(this), u0R1IxvNgD0, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Adorner); };
			};
			return bAddDeviceNoTerminal;
		}
		else if (clsCommon.ToInt(cboDeviceType.EditValue) == iDeviceType_KeylockIngressTerminal)
		{ 
			// The information message appears only when the routine reports success.
			bAddDeviceKeylockTerminal = AddDevice_Keylock();
			if (bAddDeviceKeylockTerminal == true)
			{
				{ MainWindow.ShowMessageBox(Window.GetWindow(this), u0R1IxvNgD0, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Adorner); };
			};
			return bAddDeviceKeylockTerminal;
		}
		else if ((clsCommon.ToInt(cboDeviceType.EditValue) == iDeviceType_IngressBioTerminalV2 || clsCommon.ToInt(cboDeviceType.EditValue) == iDeviceType_TimeTerminalV2) && clsCommon.ToInt(cboCommunicationMode.EditValue) == iCommMode_Storage_DeviceFetch_FromUSB)
		{
			// Reached only for type 0 or 4 with communication mode 2; for example a type 4 device
			// in mode 2 takes this route.
			bAddDeviceUDB = AddDevice_USB_File();
			if (bAddDeviceUDB == true)
			{
				{ MainWindow.ShowMessageBox(Window.GetWindow(this), u0R1IxvNgD0, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Adorner); };
			};
			return bAddDeviceUDB;
		}
		else if (clsCommon.ToInt(cboDeviceType.EditValue) == iDeviceType_IngressBioTerminalV2 && clsCommon.ToInt(cboCommunicationMode.EditValue) == iCommModeType_AWDMS)
		{
			// Only type 0 reaches the AWDMS routes, so a type 4 device in mode 5 or 6 falls
			// through to the generic AddDevice. These routes show no success message from this
			// method.
			return await AddDevice_AWDMS();
		}
		else if (clsCommon.ToInt(cboDeviceType.EditValue) == iDeviceType_IngressBioTerminalV2 && clsCommon.ToInt(cboCommunicationMode.EditValue) == iCommModeType_LR_AWDMS)
		{
			return await AddDevice_AWDMSATT();
		}
		else
		{
			// Every other type and mode combination ends here, with no success message from this
			// method.
			bAddDevice = AddDevice();
			return bAddDevice;
		};
	}
	catch (Exception ex_3)
	{
		// Any exception is logged under code STO016, the form is re-enabled, a warning is shown
		// and the save counts as failed.
		ex = ex_3;
		EnableControl(true);
		Cursor = Cursors.Arrow;
		clsFuncs.WriteErrorLog("wAddDevice ", "StoreDevice", "STO016", ex.Message);
		MainWindow.ShowMessageBox(Window.GetWindow(this), LVl1ICbeCsX, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Adorner);
		return false;
	}
} 
	
    }
}
