/*
 * Handles the upload button: it reads which kinds of user data to send, collects the chosen users
 * and target devices, locks the form, loads activation and access tables, and awaits a parallel
 * upload to the devices. Validation failures show a message and return before the form is locked.
 * Any exception is logged, the form is unlocked and the error is shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using AppLib.model;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winUploadUser.xaml
    /// </summary>
    public partial class winUploadUser : DXWindow
    {
        /// <summary>
        /// Runs on the UI thread as an async void handler; every exception is caught below and
        /// written to the error log, shown to the user, and the form is unlocked again.
        /// </summary>
        private async void uploadBtn_Click(object sender, RoutedEventArgs e)
        {
            // When this check returns true the handler stops before reading any option or locking
            // the form.
            if (MainWindow.IsServerConfigurationChange())
                return;

            string accessGroup = string.Empty;
            string group_CardNumber = string.Empty;
            bool isScanTemplate = false;
            bool isKeep = false;
            try
            {
                // IsChecked is a nullable bool, so comparing with true maps an unset or
                // indeterminate box to false; these fields carry the choices into the upload.
                is_Fp = exportToDevice.chkFingerprint.IsChecked == true;
                is_Face = exportToDevice.chkFaceID.IsChecked == true;
                is_Card = exportToDevice.chkCardID.IsChecked == true;
                is_UserInfo = exportToDevice.chkUserInfo.IsChecked == true;
                is_Photo = exportToDevice.chkPhoto.IsChecked == true;
                is_Access = exportToDevice.chkAccess.IsChecked == true;

                // At least one data kind must be ticked, otherwise a warning is shown and nothing
                // is uploaded.
                if (!is_Fp && !is_Face && !is_Card && !is_UserInfo && !is_Photo && !is_Access)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("4000399"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                List<AppLib.model.ObjUserInfo> _user = new List<AppLib.model.ObjUserInfo>();
                List<DeviceInfo> devices = new List<DeviceInfo>();

                // group_CardNumber is filled by reference here and later selects the rows of the
                // access table.
                _user = GetUploadUserList(is_Fp, is_Face, is_Access, is_Photo, ref group_CardNumber);
                if (_user.Count == 0)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("4000452"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // This call fills accessGroup, isScanTemplate and is_ActNew by reference. An empty
                // device list is accepted only when is_ActNew is true.
                devices = DeviceTreeHelper.Get_Devices_For_Upload(exportToDevice.DeviceTreeView, ref accessGroup, ref isScanTemplate, ref is_ActNew);
                if (devices.Count == 0)
                    if (!is_ActNew)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("4000496"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                // The form is locked only after every validation has passed, so the early returns
                // above leave it usable.
                LockUnlockForm(false);

                #region New Access
                // Both tables are disposed once the awaited upload finishes or throws. accessGroup
                // selects the activation rows.
                using (DataTable _dtNewPerson = clsFuncs.GetDeviceInfo_Activation(accessGroup))
                #endregion

                #region Access
                using (DataTable _dtAccessPerson = clsSQL.Access_GetAccess_Device_User(group_CardNumber))
                #endregion
                {
                    // isKeep becomes true only if a scan template was requested and the WDMS
                    // connection succeeds; on failure a status is shown and the upload still runs
                    // with isKeep false.
                    if (isScanTemplate)
                    {
                        bool _connection = await ConnectWDMS();
                        if (_connection)
                            isKeep = true;
                        else
                            exportToDevice.ShowCurrentUpdateStatus("No Connection To WDMS", clsFuncs.PopulateMultilangual("4000508"), false, sbText);
                    }

                    await UploadUser_ParallelVerAsync(_user, devices, _dtNewPerson, _dtAccessPerson, is_Fp, is_Face, is_Card, is_UserInfo, is_Photo, is_Access, isKeep);
                }
            }
            catch (Exception ex)
            {
                // The log receives the full exception text, while the user sees only ex.Message.
                string _exceptionCatch = ex.ToString();

                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "uploadUser - uploadBtn_Click", "Upload User - catch Error Message", _exceptionCatch);
                LockUnlockForm(true);
                MainWindow.ShowMessageBox(ex.Message, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
