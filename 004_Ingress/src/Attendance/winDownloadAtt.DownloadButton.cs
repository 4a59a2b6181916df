/*
 * Runs the download command for the attendance window. It walks the device tree, wraps each
 * checked device's table row, tree tag, progress bar and status image in a TransferDeviceInfo,
 * then awaits the download for that list and saves a flag for the same list. The tree item's Tag
 * array links the UI to the device table: its first element filters the row and its fourth decides
 * whether an item is a group. A helper asks a remote API for one device's connection state.
 */
namespace Ingress.Attendance
{
    using AppLib.Data.api;
    using AppLib.IngressLib;
    using AppLib.lib;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Editors;
    using Ingressus;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;

    public partial class winDownloadAtt : DXWindow
    {
        /// <summary>
        /// Delegate types that take the control to update, for setting a device's info image,
        /// progress value, and the start and end of its progress.
        /// </summary>
        private delegate void ShowInfoDelegate(Image imgInfo, string sDeviceName, string sSerialNo, string sContent);

        private delegate void SetProgressValueDelegate(ProgressBarEdit prgBar, double value);

        private delegate void StartProgressDelegate(ProgressBarEdit prgBar);

        private delegate void EndProgressDelegate(ProgressBarEdit prgBar);

        /// <summary>
        /// Picks one of two API calls from a column of the row and returns true only when the
        /// returned state matches. An empty list, a non-matching value, neither branch applying, or
        /// any exception from the row or the call all give false.
        /// </summary>
        private async Task<bool> isAcDeviceConnectStatus(DataRow drDevice)
        {
            try
            {
                if (drDevice[""].ToString() == "")
                {
                    List<AdmsAccDeviceConnectState> lstState = await ADMSapi.GetAccDeviceConnectState(drDevice[""].ToString());
                    if (lstState.Count > 0 && lstState[0].connectState == "")
                        return true;
                }
                else if (drDevice[""].ToString() == "")
                {
                    string sStatus = await ADMSapi.GetAttDeviceStatusBySn(drDevice[""].ToString());
                    if (sStatus == "")
                        return true;
                }
            }
            catch
            {
            }
            return false;
        }

        private async void btnDownload_Click(object sender, RoutedEventArgs e)
        {
            // Returns at once when the main window reports a changed server configuration, before
            // any tree item is touched.
            if (MainWindow.IsServerConfigurationChange())
                return;

            List<TransferDeviceInfo> lstTransferDevice = new List<TransferDeviceInfo>();
            try
            {
                // Deleting logs needs confirmation, and any answer but Yes cancels the whole
                // download.
                if (chkDeleteLog.IsChecked == true)
                {
                    if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("") + "" + clsFuncs.PopulateMultilangual(""), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Asterisk) != MessageBoxResult.Yes)
                        return;
                }

                TreeViewItem rootItem = DeviceTreeView.Items[0] as TreeViewItem;
                foreach (TreeViewItem item in rootItem.Items)
                {
                    // Top-level items whose fourth Tag element matches are treated as groups and
                    // their children as devices; other items are devices themselves. Only these
                    // two levels are walked.
                    if (((object[])item.Tag)[3].ToString() == "")
                    {
                        foreach (TreeViewItem childItem in item.Items)
                        {
                            // Every visited device item is collapsed, whether or not it is
                            // checked.
                            SetTreeItemVisibility(childItem, Visibility.Collapsed);
                            if (IsTreeItemChecked(childItem))
                            {
                                object[] objTag = childItem.Tag as object[];
                                ProgressBarEdit prgBar = GetTreeItemProgressBar(childItem);
                                Image imgInfo = GetTreeItemInfoImage(childItem);
                                imgInfo.Visibility = Visibility.Collapsed;
                                // The first Tag element builds the row filter. Only the first
                                // matching row is used, and a checked item with no matching row is
                                // skipped silently.
                                DataRow[] drDevices = _dtDevice.Select("" + objTag[0].ToString() + "");
                                if (drDevices.Length != 0)
                                    lstTransferDevice.Add(new TransferDeviceInfo() { drDevice = drDevices[0], objTag = objTag, prgBar = prgBar, imgInfo = imgInfo });
                            }
                        }
                    }
                    else
                    {
                        SetTreeItemVisibility(item, Visibility.Collapsed);
                        if (IsTreeItemChecked(item))
                        {
                            object[] objTag = item.Tag as object[];
                            ProgressBarEdit prgBar = GetTreeItemProgressBar(item);
                            Image imgInfo = GetTreeItemInfoImage(item);
                            imgInfo.Visibility = Visibility.Collapsed;
                            DataRow[] drDevices = _dtDevice.Select("" + objTag[0].ToString() + "");
                            if (drDevices.Length != 0)
                                lstTransferDevice.Add(new TransferDeviceInfo() { drDevice = drDevices[0], objTag = objTag, prgBar = prgBar, imgInfo = imgInfo });
                        }
                    }
                }

                if (lstTransferDevice.Count > 0)
                {
                    // The flag is saved only after the awaited download has returned, for the same
                    // list.
                    await DownloadAttendance(lstTransferDevice);
                    SaveDownAttFlag(lstTransferDevice);
                }
                else
                {
                    // Shown when no checked device had a matching row, including when nothing was
                    // checked.
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(""), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the awaited download, is logged and not
                // rethrown from this async void handler. Devices collected up to that point are
                // dropped without a flag.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "", "", ex.ToString());
            }
        }
    }
}
