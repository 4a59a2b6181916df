/*
 * Carries out one device-management action, such as clearing data, powering off, rebooting or
 * syncing the clock, on the terminal that is the panel's parent item, and reports success as a
 * bool. It reads the terminal's settings from the first row returned by GetMonitorEnabledTerminal.
 * With connection type 0 it connects straight to the device through ZkemSDK, or through a raw
 * CZKEMClass for photo clearing. With any other type it asks a Client helper for a command string
 * and relays it through MainWindow.SendCommandToServer. The wait cursor, SDK disposal and the
 * arrow cursor are handled around every exit path.
 */
using AppLib;
using AppLib.core;
using AppLib.lib;
using System;
using System.Data;
using System.Windows;
using zkemkeeper;

namespace Ingress.Device
{
    public partial class pnlDevice
    {
        #region Terminal Action

        /// <summary>
        /// proses dijalankan untuk clear data, clear administrator, clear transaction log, power off, reboot terminal, synchronize date time
        /// </summary>
        /// <param name="action">pilihan aksi dari enum</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected bool TerminalAction(DeviceManageOptions action)
        {
            // Declared outside the try so the finally block can dispose it even when an exception
            // is thrown after it is built.
            ZkemSDK sdk = null;
            try
            {
                // Paired with ShowArrowCursor in finally, so the cursor is restored on every
                // return and on exceptions.
                ShowWaitCursor();

                // Only the first row is used; an empty table skips everything and ends at the
                // return false below.
                using (DataTable dtParent = AppLib.lib.clsFuncs.GetMonitorEnabledTerminal(GetParentItemID()))
                {
                    if (dtParent.Rows.Count > 0)
                    {
                        int machineNumber = AppLib.lib.clsCommon.ToInt(dtParent.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1158134)]);
                        // The displayed address is built from two columns of the same row.
                        string machineIPAddress = AppLib.lib.clsFuncs.GetIPAddressDisplay(dtParent.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1158154)].ToString(), dtParent.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1158176)].ToString());
                        string machineSerialNumber = dtParent.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1158186)].ToString();
                        string machinePortCOMType = dtParent.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1158206)].ToString();
                        string machineCommKey = dtParent.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1158230)].ToString();
                        string machineSecCode = dtParent.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1158254)].ToString();
                        int machineTCPPort = AppLib.lib.clsCommon.ToInt(dtParent.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1158272)].ToString());
                        int machinePortComBaudRate = AppLib.lib.clsCommon.ToInt(dtParent.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1158284)].ToString());
                        int machinePortCOMPortNumberType = AppLib.lib.clsCommon.ToInt(dtParent.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1158304)].ToString());
                        int machinePortCOMTCPPortNumber = AppLib.lib.clsCommon.ToInt(dtParent.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1158342)].ToString());
                        int connectionType = AppLib.lib.clsCommon.ToInt(dtParent.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1158364)].ToString());

                        // Exits with false before any connection or command when the serial number
                        // counts as no device.
                        if (AppLib.lib.clsFuncs.IsNoDeviceSerialNo(machineSerialNumber))
                            return false;

                        // Connection type 0 talks to the device directly from this process; any
                        // other value sends a command through the server instead.
                        if (connectionType == 0)
                        {
                            // The address is resolved through the URL helper before the SDK
                            // receives it.
                            machineIPAddress = AppLib.lib.clsFuncs.GetIPAddressByIPAddressURL(machineIPAddress);

                            sdk = new ZkemSDK(machineNumber, machineSerialNumber, machineIPAddress, machineTCPPort, machinePortCOMType, machinePortCOMPortNumberType,
                                              machinePortCOMTCPPortNumber, machinePortComBaudRate, machineCommKey
                                  );

                            // This second client object is created on every direct call but is
                            // used only by the ClearAttPhoto case, which opens its own connection.
                            var objZkeeper = new CZKEMClass();
                            sdk.Connect();

                            // If the connection fails, control falls through to the final return
                            // false, and finally still disposes the SDK.
                            if (sdk.Connected)
                            {
                                // Stays false for any action that has no case in this switch.
                                bool Received = false;

                                switch (action)
                                {
                                    case DeviceManageOptions.ClearAllData:

                                        Received = sdk.ClearAllDeviceData();

                                        break;

                                    case DeviceManageOptions.ClearAdministrator:

                                        Received = sdk.ClearAllDeviceAdmin();

                                        break;

                                    case DeviceManageOptions.ClearTransactionLog:

                                        Received = sdk.ClearAllTransaction();

                                        break;

                                    case DeviceManageOptions.PowerOff:

                                        Received = sdk.PowerOffDevice();

                                        break;

                                    case DeviceManageOptions.RebootTerminal:

                                        // The reboot call reports no result, so success is assumed
                                        // once it returns without throwing.
                                        sdk.RebootTerminal();

                                        Received = true;

                                        break;

                                    case DeviceManageOptions.SynchronizeDateTime:

                                        Received = sdk.SyncDeviceDatetime();

                                        break;

                                    case DeviceManageOptions.ClearAttPhoto:

                                        // Photo clearing uses CZKEMClass rather than the SDK
                                        // wrapper. The transport is picked by
                                        // machinePortCOMPortNumberType: 0 is network, 1 is serial,
                                        // 4 is USB and 3 is USB through a virtual COM port. Any
                                        // other value leaves devConnected false, so the result is
                                        // false.
                                        bool devConnected = false;

                                        // The comm password is set only when the security code
                                        // converts to a nonzero number, and it must be set before
                                        // any Connect_* call.
                                        if (AppLib.lib.clsCommon.ToInt(machineSecCode) != 0)
                                            objZkeeper.SetCommPassword(AppLib.lib.clsCommon.ToInt(machineSecCode));

                                        if (machinePortCOMPortNumberType == 0)
                                            devConnected = objZkeeper.Connect_Net(machineIPAddress, machineTCPPort);
                                        else if (machinePortCOMPortNumberType == 1)
                                            devConnected = objZkeeper.Connect_Com(AppLib.lib.clsCommon.ToInt(machinePortCOMType), machineNumber, machinePortComBaudRate);
                                        else if (machinePortCOMPortNumberType == 4)
                                            devConnected = objZkeeper.Connect_USB(machineNumber);
                                        else if (machinePortCOMPortNumberType == 3)
                                        {
                                            int USBCommPortNo = 0;
                                            int USBCommPortBaudRate = 0;

                                            // If the USB port lookup fails, no connection is
                                            // attempted and the result stays false.
                                            if (AppLib.lib.clsCommon.GetZkem_USBCommPortInfo(ref USBCommPortBaudRate, ref USBCommPortNo))
                                            {
                                                devConnected = objZkeeper.Connect_Com(USBCommPortNo, machineNumber, USBCommPortBaudRate);

                                            }


                                        }

                                        if (devConnected)
                                        {
                                            // Photos are cleared for this machine number with flag
                                            // 0, and the last argument is the current local time
                                            // formatted with a looked-up format string.
                                            Received = objZkeeper.ClearPhotoByTime(machineNumber, 0, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1158396), System.DateTime.Now.ToString(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1158434)));

                                            // Disconnects only the CZKEMClass connection that was
                                            // opened here; the SDK connection is closed after the
                                            // switch.
                                            objZkeeper.Disconnect();
                                        }


                                        break;
                                }


                                // The SDK connection is closed before returning for every action;
                                // the finally block then disposes the object.
                                sdk.DisconnectDevice();

                                return Received;
                            }
                        }
                        else
                        {
                            // No local connection is made on this path. Each action gets a command
                            // string for the parent item and sends it only when the string is not
                            // empty, so true means the command was handed to the server, not that
                            // the device carried it out.
                            bool Received = false;

                            string CallParam = string.Empty;

                            switch (action)
                            {
                                case DeviceManageOptions.ClearAllData:

                                    CallParam = AppLib.core.Client.Client_ClearAllDeviceData(GetParentItemID());
                                    if (CallParam != "")
                                    {
                                        MainWindow.SendCommandToServer(CallParam);
                                        Received = true;
                                    }

                                    break;

                                case DeviceManageOptions.ClearAdministrator:

                                    CallParam = AppLib.core.Client.Client_ClearAllAdminPrivilege(GetParentItemID());
                                    if (CallParam != "")
                                    {
                                        MainWindow.SendCommandToServer(CallParam);
                                        Received = true;
                                    }

                                    break;

                                case DeviceManageOptions.ClearTransactionLog:

                                    CallParam = AppLib.core.Client.Client_ClearAllTransactionLog(GetParentItemID());
                                    if (CallParam != "")
                                    {
                                        MainWindow.SendCommandToServer(CallParam);
                                        Received = true;
                                    }

                                    break;

                                case DeviceManageOptions.PowerOff:

                                    CallParam = AppLib.core.Client.Client_PowerOffDevice(GetParentItemID());
                                    if (CallParam != "")
                                    {
                                        MainWindow.SendCommandToServer(CallParam);
                                        Received = true;
                                    }

                                    break;

                                case DeviceManageOptions.RebootTerminal:

                                    CallParam = AppLib.core.Client.Client_RebootDevice(GetParentItemID());
                                    if (CallParam != Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1158472))
                                    {
                                        MainWindow.SendCommandToServer(CallParam);
                                        Received = true;
                                    }

                                    break;

                                case DeviceManageOptions.SynchronizeDateTime:

                                    CallParam = AppLib.core.Client.Client_SyncDeviceDatetime(GetParentItemID());
                                    if (CallParam != "")
                                    {
                                        MainWindow.SendCommandToServer(CallParam);
                                        Received = true;
                                    }

                                    break;
                            }


                            // ClearAttPhoto has no case here, so on the server path it always
                            // returns false.
                            return Received;
                        }
                    }
                }

                // Reached when the table has no rows or a direct connection attempt failed.
                return false;
            }
            catch
            {
                // Any exception, whether from the lookup, connecting or the device call, turns
                // into false; the finally block still runs.
                return false;
            }
            finally
            {
                // Only the direct path builds the SDK, so on the server path sdk is still null and
                // nothing is disposed.
                if (sdk != null) { sdk.DisposeObject(); }

                ShowArrowCursor();
            }
        }

        #endregion Terminal Action
    }
}
