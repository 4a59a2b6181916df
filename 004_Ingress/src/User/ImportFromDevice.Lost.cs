using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using AppLib.Data.api;
using AppLib.lib;
using DevExpress.Xpf.Core.Native;

namespace Ingress.User
{
    /// <summary>
    /// Communication modes of a terminal (its CommunicationMode) that the user import treats
    /// apart: a terminal read from its backup over the network is read even when it reports no
    /// connection; terminals behind the terminal agent or a multi-school server are read there.
    /// </summary>
    public enum eProtocolType
    {
        IP_BACKUP = 5,
        TERMINAL_AGENT = 6,
        MULTI_SCHOOL = 7
    }

    /// <summary>Members that ImportFromDevice's pieces call and that none of them holds.</summary>
    public partial class ImportFromDevice
    {
        /// <summary>The ZK terminals that the download reads hand their users to this window's importers.</summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            ZK.Importer = this;
        }

        /// <summary>Reads the cards (with the users' details), fingerprints and faces of a terminal's users into the program.</summary>
        internal void ImportFromTerminal(zkemkeeper.CZKEMClass axCZKEM, AppLib.model.DeviceInfo device, DataTable users, bool isFinger, bool isFace, bool isCard)
        {
            if (isCard) ImportUserInfor(axCZKEM, users, device.MachineNo);
            if (isFinger)
            {
                axCZKEM.ReadAllTemplate(device.MachineNo);
                ImportUserTempBySDK(axCZKEM, users, device.MachineNo);
            }
            if (isFace) ImportUserTempFaceBySDK(device, axCZKEM, users);
        }

        /// <summary>Enables or disables the Import button of the window that hosts the panel, if any.</summary>
        private void SetImportLinkEnabled(bool isEnabled)
        {
            ProgressViewWindow host = LayoutHelper.FindParentObject<ProgressViewWindow>(this);
            if (host != null) host.btnImport.IsEnabled = isEnabled;
        }

        /// <summary>The import stays unavailable until users are ticked again after a load.</summary>
        private void EnableImportLink(bool isEnabled)
        {
            SetImportLinkEnabled(isEnabled);
        }

        /// <summary>Shows the users read from a terminal in the grid, for that terminal.</summary>
        private void LoadGridView(DataTable table, int deviceID)
        {
            gridControl1.Tag = deviceID;
            gridControl1.ItemsSource = table;
            SetViewHeaderChecked(false);
        }

        /// <summary>The replace options (issue date, group, department) are open only while Replace is ticked.</summary>
        private void SetOptionsState(bool isReplace)
        {
            chkReplaceIssue.IsEnabled = isReplace;
            chkReplaceGroup.IsEnabled = isReplace;
            chkReplaceDept.IsEnabled = isReplace;
        }

        /// <summary>The columns of the import grid's table; "User_ID" shows "User ID", "IdEmployee" (0: not stored yet) shows "Exists".</summary>
        private static void AddImportColumns(DataTable dt)
        {
            if (dt.Columns.Contains("User ID")) return;
            dt.Columns.Add("Select", typeof(bool));
            dt.Columns.Add("No", typeof(int));
            dt.Columns.Add("User ID", typeof(string));
            dt.Columns.Add("Username", typeof(string));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("LastName", typeof(string));
            dt.Columns.Add("Exists", typeof(int));
            dt.Columns.Add("User_ID", typeof(string), "[User ID]");
            dt.Columns.Add("IdEmployee", typeof(int), "Exists");
        }

        /// <summary>Fills the table with the persons that the ADMS server holds.</summary>
        private async Task LoaddtAWDMS(string sDeviceID, DataTable dt)
        {
            AddImportColumns(dt);
            List<AdmsPerson> persons = await ADMSapi.GetAllPerson();
            if (persons == null)
            {
                ShowCurrentUpdateStatus(string.Empty, clsFuncs.PopulateMultilangual("Unable to connect to AWDMS"), true);
                return;
            }
            int no = 1;
            foreach (AdmsPerson person in persons)
                dt.Rows.Add(false, no++, person.pin, person.name, person.FirstName ?? person.name, person.lastName, 0);
            isDeviceRead = true;
        }

        /// <summary>Fills the table with the users read from the terminal.</summary>
        private Task LoaddtNotAWDMS(string sDeviceID, DataTable dt)
        {
            AddImportColumns(dt);
            bool isUserIDMoreThan5digits = false;
            foreach (DeviceUser user in LoadAXDeviceUsers(sDeviceID, ref isUserIDMoreThan5digits))
                dt.Rows.Add(false, user.No, user.UserID, user.Username, user.Name, user.LastName, 0);
            isDeviceRead = dt.Rows.Count > 0;
            return Task.CompletedTask;
        }

        /// <summary>The ticked users of the import grid (the ADMS server's persons) as the ADMS import reads them (id, Name).</summary>
        private DataTable GetDeviceUsers()
        {
            DataTable users = new DataTable();
            users.Columns.Add("id", typeof(string));
            users.Columns.Add("Name", typeof(string));
            if (gridControl1.ItemsSource is DataTable grid && grid.Columns.Contains("User ID"))
                foreach (DataRow row in grid.Rows)
                    if (clsCommon.ToBoolean(row["Select"]))
                        users.Rows.Add(row["User ID"].ToString(), row["Name"].ToString());
            return users;
        }

        /// <summary>The users of the list that no stored user has, as the purge window lists them.</summary>
        private DataTable GetUnregisteredUsers(DataTable users)
        {
            DataTable result = new DataTable();
            result.Columns.Add("Select", typeof(bool));
            result.Columns.Add("No", typeof(int));
            result.Columns.Add("UserID", typeof(string));
            result.Columns.Add("Username", typeof(string));
            result.Columns.Add("Name", typeof(string));
            result.Columns.Add("LastName", typeof(string));
            int no = 1;
            foreach (DataRow row in users.Rows)
            {
                string id = row["id"].ToString();
                if (id != string.Empty && !clsSQL.User_CheckUserExisted(id))
                    result.Rows.Add(false, no++, id, row["Name"].ToString(), row["Name"].ToString(), string.Empty);
            }
            return result;
        }

        /// <summary>Writes the audit entry of a user added from a terminal.</summary>
        private void WriteUserInsertLog(string userId, string userName, string status)
        {
            clsFuncs.WriteClientUserLog(status, userId, userName, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>Adds the persons of the table (id, Name) that are not stored yet as users.</summary>
        private void ImportUserList(DataTable users)
        {
            foreach (DataRow row in users.Rows)
            {
                string id = row["id"].ToString().TrimStart('0');
                if (id == string.Empty || clsSQL.User_CheckUserExisted(id)) continue;
                ImportUserRecord(id, row["Name"].ToString(), string.Empty, 0, true, datIssueDate.DateTime, true);
            }
        }
    }
}
