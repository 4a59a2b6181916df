/*
 * Deletes the device selected in the device tree. The user confirms first. Deletion stops if the
 * device is on alarm, and a device used in a door or zone needs a second confirmation. A removal
 * activation is then recorded and the server client is asked to remove the device; a reply
 * matching one resource string ends the method early. Otherwise the schedule settings, audit
 * trail, ADMS device and area-person records and tree node are updated, and the server reply is
 * forwarded as a command. It relies on MainWindow.selectedNode, whose Tag is an object array, and
 * MainWindow.SelectedDeviceId.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AppLib;
using AppLib.Data.api;
using AppLib.IngressLib;
using AppLib.lib;
using System.Runtime.Remoting.Contexts;
using DevExpress.Xpf.Printing;

namespace Ingress.Device
{
    /// <summary>
    /// Interaction logic for DeviceManagement.xaml
    /// </summary>
    public partial class DeviceManagement
    {
        /// <summary>
        /// The selected node's Tag is read by position: index 1 is the name shown to the user,
        /// index 3 picks whether the guard below applies, and index 5 holds the system type.
        /// </summary>
        private async void DeleteDevice_Click(object sender, RoutedEventArgs e)
        {
            // The edit-state and device-id guard applies only when Tag[3] matches this resource
            // string; for any other node kind, deletion goes ahead without it.
            if (((object[])MainWindow.selectedNode.Tag)[3].ToString() == StringResources.StringResources.GetString2(2028540))
            {
                if (MainWindow.IsServerConfigurationChange() || MainWindow.IsInEditState() || MainWindow.SelectedDeviceId == 0 || MainWindow.SelectedDeviceId == -1)
                {
                    return;
                }
            }

            try
            {
                // Any answer other than Yes reaches the else branch and returns with nothing
                // changed.
                if (MainWindow.ShowMessageBox(clsCommon.ShowStringMessage_AddItemName(AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(2028556)), ((object[])MainWindow.selectedNode.Tag)[1].ToString()), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // The alarm check runs after the first confirmation, so the user answers Yes
                    // and is then told the device cannot be removed.
                    if (clsFuncs.IsDeviceOnAlarm(MainWindow.SelectedDeviceId))
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(2028606)), MessageBoxImage.Exclamation);
                        return;
                    }
                    // Use in a door or zone does not block deletion; it only asks a second Yes/No,
                    // and No returns before any change.
                    if (clsFuncs.IsDeviceUsedInDoor(MainWindow.SelectedDeviceId) || clsFuncs.IsDeviceUsedInZone(MainWindow.SelectedDeviceId))
                    {
                        if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(2028652)), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                        {
                            return;
                        }
                    }

                    // The serial number is read once here and reused by the schedule update, audit
                    // entry and ADMS deletes below.
                    string SerialNo = clsFuncs.GetSerialNoByIdDevice(MainWindow.SelectedDeviceId.ToString());
                    // This runs before the server call, so the activation record stays in place
                    // even when the reply below causes an early return.
                    clsFuncs.InsertDeviceActivation_RemoveDevice(MainWindow.SelectedDeviceId);

                    //send to server
                    string sendResult = AppLib.core.Client.Client_RemoveDevice(MainWindow.SelectedDeviceId);
                    // A reply equal to this resource string shows an information message and
                    // returns before the tree, schedule, audit and ADMS steps. Any other reply
                    // counts as success and is passed on to SendCommandToServer later.
                    if (sendResult.Equals(StringResources.StringResources.GetString2(2028728)))
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(2028734)), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    LoadDeviceZoneNode(false);
                    clsFuncs.UpdateScheSettings_RemoveDevice(SerialNo);

                    clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.device.ToString(), StringResources.StringResources.GetString2(2028770), MainWindow.SelectedDeviceId.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), AppLib.lib.clsFuncs.PopulateMultilangual(LanguageCode.serial_no) + " " + SerialNo, StringResources.StringResources.GetString2(2028786));

                    // remove from ADMS server
                    if (((object[])MainWindow.selectedNode.Tag)[5].ToString() == ((int)clsConst.SystemType.ACCESS).ToString()) // Access
                    {
                        await ADMSapi.DeleteAccDevice(SerialNo);
                    }

                    else if (((object[])MainWindow.selectedNode.Tag)[5].ToString() == ((int)clsConst.SystemType.ATTENDANCE).ToString()) // Attendance
                    {
                        await ADMSapi.DeleteAttDevice(SerialNo);
                    }

                    AdmsAreaPersonPins pins = await ADMSapi.GetAreaPersonPinsByCode(MainWindow.SelectedDeviceId.ToString());

                    // Pins are looked up with the device id as the code; an empty array skips both
                    // deletes.
                    if(pins.pins.Length > 0)
                    {
                        AdmsAreaPersonSet apin = new AdmsAreaPersonSet()
                        {
                            code = MainWindow.SelectedDeviceId.ToString(),
                            pins = new List<string>(pins.pins)
                        };

                        // The att_areaperson delete runs only when the pin deletion reports
                        // success.
                        bool isAreaPersonOK = await ADMSapi.DeleteAreaPersonByPins(apin);
                        // delete in att_areaperson
                        if (isAreaPersonOK)
                        {
                            await ADMSapi.AttAreaPersonDelete(MainWindow.SelectedDeviceId.ToString());
                        }
                    }


                    // remove from treeview

                    TreeViewItem SelectedItemParentNode = (TreeViewItem)MainWindow.selectedNode.Parent;
                    // The node is removed first, then the id is reset to 0 and selection moves to
                    // the parent, so ShowTreeItem shows the parent.
                    SelectedItemParentNode.Items.Remove(MainWindow.selectedNode);
                    MainWindow.SelectedDeviceId = 0;
                    MainWindow.selectedNode = SelectedItemParentNode;
                    ShowTreeItem();

                    // When the parent's Tag[0] differs from this string, the parent shows its
                    // remaining child count and the grandparent shows the total device count. For
                    // example, 4 children become 3. Otherwise the parent itself gets the total.
                    if (((object[])SelectedItemParentNode.Tag)[0].ToString() != StringResources.StringResources.GetString2(2028804))
                    {
                        TreeViewHelpers.ControlInvoker.SetItemCount(SelectedItemParentNode, SelectedItemParentNode.Items.Count, StringResources.StringResources.GetString2(2028810));

                        TreeViewItem ParentParentNode = (TreeViewItem)SelectedItemParentNode.Parent;
                        TreeViewHelpers.ControlInvoker.SetItemCount(ParentParentNode, clsFuncs.GetAllDeviceInfo_TreeView().Rows.Count, StringResources.StringResources.GetString2(2028820));
                    }
                    else
                    {
                        TreeViewHelpers.ControlInvoker.SetItemCount(SelectedItemParentNode, clsFuncs.GetAllDeviceInfo_TreeView().Rows.Count, StringResources.StringResources.GetString2(2028830));
                    }

                    MainWindow.SendCommandToServer(sendResult);
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(StringResources.StringResources.GetString2(2028840)), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    MainWindow.EnableModules_HasDevice();
                    MainWindow.ShowDeviceCommandQueue();
                }
                else
                {
                    return;
                }

            }
            catch (Exception ex)
            {
                // Any exception, including one from an awaited ADMS call, is only logged with its
                // message; steps done before it stay done.
                clsFuncs.WriteErrorLog(StringResources.StringResources.GetString2(2028882), StringResources.StringResources.GetString2(2028898), StringResources.StringResources.GetString2(2028960), ex.Message);
            }
        }
    }
}
