using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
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

        /// <summary>
        /// Runs one kind of delete (DeleteOnDevice) on each terminal, and on the ADMS server
        /// (SyncRemoveUserInfoToDevice) with isADMS; true when none failed.
        /// </summary>
        private bool DeleteOnDevices(DataTable dtUserRemove, List<DeviceInfo> _device, bool isADMS, bool isUserInfo, bool isFingerprint, bool isFace, bool isCard, bool isAccess)
        {
            int iFailed = 0;
            foreach (DeviceInfo objDevice in _device)
                DeleteOnDevice(objDevice, dtUserRemove, isUserInfo, isFingerprint, isFace, isCard, isAccess, ref iFailed);
            bool isAdmsDone = !isADMS || SyncRemoveUserInfoToDevice(dtUserRemove, isUserInfo, isFingerprint, isFace, isCard, isAccess).GetAwaiter().GetResult();
            return iFailed == 0 && isAdmsDone;
        }

        private bool DeleteUser(DataTable dtUserRemove, List<DeviceInfo> _device, bool isADMS)
        {
            return DeleteOnDevices(dtUserRemove, _device, isADMS, true, false, false, false, false);
        }

        private bool DeleteFingerprint(DataTable dtUserRemove, List<DeviceInfo> _device, bool isADMS)
        {
            return DeleteOnDevices(dtUserRemove, _device, isADMS, false, true, false, false, false);
        }

        private bool DeleteFace(DataTable dtUserRemove, List<DeviceInfo> _device, bool isADMS)
        {
            return DeleteOnDevices(dtUserRemove, _device, isADMS, false, false, true, false, false);
        }

        private bool DeleteCard(DataTable dtUserRemove, List<DeviceInfo> _device, bool isADMS)
        {
            return DeleteOnDevices(dtUserRemove, _device, isADMS, false, false, false, true, false);
        }

        /// <summary>Removes the users' access on the ADMS server.</summary>
        private Task ADMS_UpdateAccessInfo(List<DeviceInfo> _device, DataTable dtUserRemove)
        {
            return SyncRemoveUserInfoToDevice(dtUserRemove, false, false, false, false, true);
        }

        /// <summary>Removes the users' door authorizations from each access controller.</summary>
        private void DeleteUserAccessControl(List<DeviceInfo> _device, DataTable dtUserRemove)
        {
            DeleteOnDevices(dtUserRemove, _device, false, false, false, false, false, true);
        }

        /// <summary>Removes the users' access data from the access controller.</summary>
        private Task DeleteAccessControlData(DeviceInfo objDevice, DataTable dtUserRemove)
        {
            return DeleteOnDevice(objDevice, dtUserRemove, false, false, false, false, true);
        }
    }
}
