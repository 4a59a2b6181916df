/*
 * Shows the clientcmd table, joined to device names, in a grid. The window loads it once when it
 * opens and again on each Refresh click.
 */
using System;
using System.Windows;
using AppLib.lib;
using AppLib.IngressLib;
using DevExpress.Xpf.Core;

namespace Ingress.Device
{
    /// <summary>
    /// The device command queue (DeviceManagement.DeviceCommandQueue): the commands sent to the
    /// application server for the devices, newest first, with their status and error code.
    /// </summary>
    public partial class wDeviceCommandQueue : DXWindow
    {
        public wDeviceCommandQueue()
        {
            // InitializeComponent must run first, because the column and button objects set below
            // exist only after it.
            InitializeComponent();
            colDeviceName.Header = clsFuncs.PopulateMultilangual("DeviceName");
            colCommand.Header = clsFuncs.PopulateMultilangual("Command");
            colStatus.Header = clsFuncs.PopulateMultilangual("Status");
            colErrorCode.Header = clsFuncs.PopulateMultilangual("ErrorCode");
            colCreatedTime.Header = clsFuncs.PopulateMultilangual("CreatedTime");
            btnRefresh.Content = clsFuncs.PopulateMultilangual("ctxRefresh");
            btnClose.Content = clsLanguage.Label_Cancel;
            LoadQueue();
        }

        private void LoadQueue()
        {
            try
            {
                // The LEFT JOIN keeps commands whose DeviceID matches no device row, so those
                // commands still appear, with no device name.
                grdQueue.ItemsSource = clsCommon.SQLDataTable("SELECT d.DeviceName, c.Command, c.Status, c.ErrorCode, c.CreatedTime FROM clientcmd c LEFT JOIN device d ON d.DeviceID = c.DeviceID ORDER BY c.CmdID DESC").DefaultView;
            }
            catch (Exception ex)
            {
                // A failed query is only logged. The grid keeps whatever ItemsSource it had
                // before, which is nothing on the first load.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "wDeviceCommandQueue", "LoadQueue", ex.ToString());
            }
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            LoadQueue();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
