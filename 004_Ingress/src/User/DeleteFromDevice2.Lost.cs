using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using AppLib.Data.api;
using AppLib.lib;
using AppLib.model;

namespace Ingress.User
{
    /// <summary>Members that DeleteFromDevice2's pieces call and that none of them holds.</summary>
    public partial class DeleteFromDevice2
    {
        /// <summary>Selects every row of the user grid.</summary>
        private void SelectAll()
        {
            gridControl1.SelectAll();
        }

        /// <summary>Shows the grid's rows again after its source was replaced.</summary>
        private void RefreshUserGrid()
        {
            gridControl1.RefreshData();
        }

        /// <summary>Empties the table of the ADMS server's users (IS_CHECK, NO, HIDDEN_ID, HIDDEN_ID_ADMS, ACCLEVEL_IDS, HIDDEN_DEV_STATUS, NAME, COL4).</summary>
        private void InitUserDelTable()
        {
            dtUserDel = new DataTable();
            dtUserDel.Columns.Add("IS_CHECK", typeof(bool));
            dtUserDel.Columns.Add("NO", typeof(int));
            dtUserDel.Columns.Add("HIDDEN_ID", typeof(string));
            dtUserDel.Columns.Add("HIDDEN_ID_ADMS", typeof(string));
            dtUserDel.Columns.Add("ACCLEVEL_IDS", typeof(string));
            dtUserDel.Columns.Add("HIDDEN_DEV_STATUS", typeof(int));
            dtUserDel.Columns.Add("NAME", typeof(string));
            dtUserDel.Columns.Add("COL4", typeof(string));
        }

        /// <summary>The device user IDs (EnrollNumber) of the rows to delete.</summary>
        private static List<string> UserPins(DataTable dtUserRemove)
        {
            return dtUserRemove.Rows.Cast<DataRow>().Select(r => r["EnrollNumber"].ToString()).Where(p => p != string.Empty).ToList();
        }

        /// <summary>
        /// Runs one delete on each terminal: connects, applies the step to every user, refreshes the
        /// terminal and disconnects; a terminal that can't be reached is logged. With isADMS the step
        /// runs on the ADMS server too. True when every terminal was reached.
        /// </summary>
        private bool DeleteOnTerminals(DataTable dtUserRemove, List<DeviceInfo> _device, bool isADMS, string sStep,
            Func<zkemkeeper.CZKEMClass, int, string, bool> deviceStep, Func<string, Task<bool>> admsStep)
        {
            bool isAllReached = true;
            List<string> pins = UserPins(dtUserRemove);
            foreach (DeviceInfo objDevice in _device)
            {
                if (objDevice.DeviceID == 0) continue;
                zkemkeeper.CZKEMClass axCZKEM1 = new zkemkeeper.CZKEMClass();
                if (!clsFuncs.ConnectDevice(axCZKEM1, objDevice))
                {
                    isAllReached = false;
                    ShowCurrentUpdateStatus(objDevice.DeviceName, clsFuncs.PopulateMultilangual("Unable to connect to device"), true, sb);
                    continue;
                }
                int iMachineNo = objDevice.MachineNo == 0 ? 1 : objDevice.MachineNo;
                axCZKEM1.EnableDevice(iMachineNo, false);
                int iDone = 0;
                foreach (string pin in pins)
                {
                    if (deviceStep(axCZKEM1, iMachineNo, pin)) iDone++;
                    else ShowCurrentUpdateStatus(objDevice.DeviceName, sStep + " " + pin + ": " + clsFuncs.PopulateMultilangual("failed"), true, sb);
                }
                axCZKEM1.RefreshData(iMachineNo);
                axCZKEM1.EnableDevice(iMachineNo, true);
                axCZKEM1.Disconnect();
                ShowCurrentUpdateStatus(objDevice.DeviceName, sStep + ": " + iDone + "/" + pins.Count, false, sb);
            }
            if (isADMS)
            {
                int iDone = 0;
                foreach (string pin in pins)
                    if (admsStep(pin).GetAwaiter().GetResult()) iDone++;
                ShowCurrentUpdateStatus(strAdmsStatusTag, sStep + ": " + iDone + "/" + pins.Count, iDone < pins.Count, sb);
            }
            return isAllReached;
        }

        /// <summary>Deletes the users (with all their data) from the terminals, and from the ADMS server with isADMS.</summary>
        private bool DeleteUser(DataTable dtUserRemove, List<DeviceInfo> _device, bool isADMS)
        {
            return DeleteOnTerminals(dtUserRemove, _device, isADMS, clsFuncs.PopulateMultilangual("Delete user"),
                (zk, machineNo, pin) => zk.SSR_DeleteEnrollData(machineNo, pin, 12),
                pin => ADMSapi.DeletePerson(pin));
        }

        /// <summary>Deletes the users' fingerprint templates from the terminals (and the ADMS server).</summary>
        private bool DeleteFingerprint(DataTable dtUserRemove, List<DeviceInfo> _device, bool isADMS)
        {
            return DeleteOnTerminals(dtUserRemove, _device, isADMS, clsFuncs.PopulateMultilangual("Delete fingerprint"),
                (zk, machineNo, pin) => zk.SSR_DeleteEnrollData(machineNo, pin, 11),
                async pin =>
                {
                    AdmsPerson person = await ADMSapi.GetPerson(pin);
                    return person != null && await ADMSapi.DeletePersonBioTemplate(person.id, pin);
                });
        }

        /// <summary>Deletes the users' face templates from the terminals (and their photos on the ADMS server).</summary>
        private bool DeleteFace(DataTable dtUserRemove, List<DeviceInfo> _device, bool isADMS)
        {
            return DeleteOnTerminals(dtUserRemove, _device, isADMS, clsFuncs.PopulateMultilangual("Delete face"),
                (zk, machineNo, pin) => zk.DelUserFace(machineNo, pin, 50),
                pin => ADMSapi.DeletePersonCropFacePhoto(pin));
        }

        /// <summary>Clears the users' card numbers on the terminals (and on the ADMS server).</summary>
        private bool DeleteCard(DataTable dtUserRemove, List<DeviceInfo> _device, bool isADMS)
        {
            return DeleteOnTerminals(dtUserRemove, _device, isADMS, clsFuncs.PopulateMultilangual("Delete card"),
                (zk, machineNo, pin) =>
                {
                    if (!zk.SSR_GetUserInfo(machineNo, pin, out string name, out string password, out int privilege, out bool enabled)) return false;
                    zk.SetStrCardNumber(string.Empty);
                    return zk.SSR_SetUserInfo(machineNo, pin, name, password, privilege, enabled);
                },
                async pin =>
                {
                    AdmsPerson person = await ADMSapi.GetPerson(pin);
                    if (person == null) return false;
                    person.cardNo = string.Empty;
                    return !string.IsNullOrEmpty(await ADMSapi.AddPerson(person));
                });
        }

        /// <summary>Removes the users' access levels on the ADMS server.</summary>
        private async Task ADMS_UpdateAccessInfo(List<DeviceInfo> _device, DataTable dtUserRemove)
        {
            foreach (string pin in UserPins(dtUserRemove))
            {
                AdmsPerson person = await ADMSapi.GetPerson(pin);
                if (person != null && !string.IsNullOrEmpty(person.accLevelIds))
                    await ADMSapi.DeletePersonAccLevel(person.id, person.accLevelIds);
            }
        }

        /// <summary>Asks the server to remove the users' door authorizations from each access controller.</summary>
        private void DeleteUserAccessControl(List<DeviceInfo> _device, DataTable dtUserRemove)
        {
            string pins = string.Join(";", UserPins(dtUserRemove));
            if (pins == string.Empty) return;
            foreach (DeviceInfo objDevice in _device)
                MainWindow.SendCommandToServer(AppLib.core.Client.Client_DelUserAuthorize(objDevice.DeviceID, pins));
        }

        /// <summary>Asks the server to remove the users' records from the access controller.</summary>
        private Task DeleteAccessControlData(DeviceInfo objDevice, DataTable dtUserRemove)
        {
            string pins = string.Join(";", UserPins(dtUserRemove));
            return Task.Run(() =>
            {
                if (pins != string.Empty)
                    MainWindow.SendCommandToServer(AppLib.core.Client.Client_DelUserInfo(objDevice.DeviceID, pins));
            });
        }
    }
}
