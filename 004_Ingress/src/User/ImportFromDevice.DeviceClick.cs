/*
 * Handles a mouse press on the device list by selecting the item under the pointer, loading that
 * device's users into a table on a background task, then marking each row as existing or new and
 * binding the table to the grid. The entry "AWDMS" uses its own loader when isAWDMS is set. Every
 * other device must pass a connection check and must not be behind Terminal Agent. Controls stay
 * disabled from the start of the load until the grid is filled or an error is caught.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Data;
using DevExpress.Xpf.Grid;
using System.Threading.Tasks;
using System.IO.Ports;
using AppLib.lib;
using AppLib.IngressLib;
using System.Security;
using DevExpress.Xpf.Docking.VisualElements;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for ImportFromDevice.xaml
    /// </summary>
    public partial class ImportFromDevice : UserControl
    {
        private async void ListBoxEdit_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The click is ignored entirely while a server configuration change is reported.
            if (MainWindow.IsServerConfigurationChange()) return;
            DataTable dt = new DataTable();

            var listBoxEditElement = (DevExpress.Xpf.Editors.ListBoxEdit)sender;
            // Hit-tests at the pointer and walks up to the enclosing list item, so presses on
            // empty space or non-item parts of the list return without doing anything.
            var htr = listBoxEditElement.InputHitTest(e.GetPosition(listBoxEditElement)) as DependencyObject;
            var item = DevExpress.Xpf.Core.Native.LayoutHelper.FindParentObject<DevExpress.Xpf.Editors.ListBoxEditItem>(htr);
            if (item == null) return;

            string sDeviceID = string.Empty;
            // Reset before loading so the completion message below appears only if this load sets
            // the flag again.
            isDeviceRead = false;

            try
            {
                // Preview events run before the list applies its own selection, so the item is
                // selected here to make EditValue refer to the clicked device.
                item.IsSelected = true;
                if (listBoxEdit1.EditValue == null)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please select device"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                sDeviceID = listBoxEdit1.EditValue.ToString();
                // The AWDMS loader is chosen only when the isAWDMS flag is on and the selected ID
                // is exactly "AWDMS".
                IsSelectedAWDMS = isAWDMS && sDeviceID == "AWDMS";
                if (IsSelectedAWDMS)
                {
                    Cursor = Cursors.Wait;
                    grpLog.Visibility = Visibility.Visible;
                    EnabledController(false);
                    // The loader runs on the thread pool and fills dt, and the await resumes on
                    // the UI thread, so the grid can be bound below.
                    await Task.Run(async () =>
                    {
                        await LoaddtAWDMS(sDeviceID, dt);
                    });
                }
                else
                {
                    int iCommunicationMode_ = clsFuncs.GetDeviceCommunicationMode(sDeviceID);
                    // IP_BACKUP devices skip the connection check, and any other disconnected
                    // device stops here with a status message.
                    if (iCommunicationMode_ != (int)eProtocolType.IP_BACKUP)
                    {
                        if (clsSQL.Device_GetConnectionStatus(sDeviceID) == false)
                        {
                            ShowCurrentUpdateStatus(string.Empty, clsFuncs.PopulateMultilangual("This device is disconnected, please check network of device"), true);
                            return;
                        }
                    }

                    // This runs after the connection check, so a disconnected Terminal Agent or
                    // multi-school device gets the disconnection message instead.
                    if (iCommunicationMode_ == (int)eProtocolType.TERMINAL_AGENT || iCommunicationMode_ == (int)eProtocolType.MULTI_SCHOOL)
                    {
                        ShowCurrentUpdateStatus(string.Empty, clsFuncs.PopulateMultilangual("This device is protected by Terminal Agent, please import through Terminal Agent."), true);
                        return;
                    }

                    Cursor = Cursors.Wait;
                    grpLog.Visibility = Visibility.Visible;
                    EnabledController(false);

                    await Task.Run(async () =>
                    {
                        await LoaddtNotAWDMS(sDeviceID, dt);
                    });
                }

                newUserIDs = new List<string>();
                DataTable exsistUser = clsFuncs.GetAllUserID();

                // The sort does not change the lookup below, which scans the list
                // case-insensitively.
                List<string> lstID = exsistUser.AsEnumerable().Select(x => x.Field<string>("UserID")).
                    OrderBy(x => x).ToList();

                foreach (DataRow row in dt.Rows)
                {
                    var id = row["User ID"].ToString();
                    // For example, a device ID "a01" matches a stored "A01" and is marked 1. An
                    // unmatched ID is marked 0 and added to newUserIDs.
                    if (lstID.Contains(id, StringComparer.OrdinalIgnoreCase)) row["Exists"] = 1;
                    else
                    {
                        row["Exists"] = 0;
                        newUserIDs.Add(id);
                    }
                }
                gridControl1.ItemsSource = dt;
                if (isDeviceRead) MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Getting all device information completed"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                EnabledController(true);
                // The header checkbox and import link are reset after every successful load.
                SetViewHeaderChecked(false);
                EnableImportLink(false);
            }
            catch (Exception er)
            {
                // Errors are logged and shown, and the controls are re-enabled here. The cursor
                // reset below still runs.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, System.Reflection.MethodInfo.GetCurrentMethod().Name, "151", er.ToString());
                EnabledController(true);
                ShowCurrentUpdateStatus(string.Empty, er.Message, true);
            }
            // Restores the cursor after success or a caught error. The early returns above exit
            // before the wait cursor is set.
            Cursor = Cursors.Arrow;
        }
    }
}
