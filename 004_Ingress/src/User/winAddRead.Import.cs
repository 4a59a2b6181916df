/*
 * Reads a text or Excel file into a grid of rows the user can tick, using the columns picked on
 * the mapping step, and supplies the pieces the import run uses for each user. Those pieces look
 * up stored users as conflict rows, check, add or replace a user, save its card and access group,
 * and show the final report. PopulateGrid must run first: it replaces uStag, whose isSelected
 * flags decide the grid's field columns, the flags UpdatedFields returns, and whether cards and
 * access groups are saved. UserColumns ties each users-table column to a place in the chosen-field
 * list, so User_Update writes only chosen fields while User_Insert writes them all. GetExisting
 * also gives dtError and dtSucc their columns, which GenerateReport reads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Editors;

namespace Ingress.User
{
    public partial class winAddRead
    {
        // The import's steps whose code is lost: the grid step reads the file into the grid, the
        // run checks each user against the stored ones and adds or replaces it, then reports.

        /// <summary>The fields in the order saveIdentity adds their columns.</summary>
        private HeaderSelection[] ImportFields()
        {
            // PopulateGrid writes the i-th selected field of this array into grid column 4 + i.
            // The order must therefore match the columns saveIdentity adds after the four fixed
            // ones; reordering either side puts values under the wrong headers.
            return new[] { uStag.isName, uStag.isLastName, uStag.isEmployeeID, uStag.isID, uStag.isGender, uStag.isDOB, uStag.isEmail, uStag.isDepartment,
                uStag.isPhone, uStag.isAddress, uStag.isDesignation, uStag.isPrivilege, uStag.isPassword, uStag.isCardNo, uStag.isIssueDate, uStag.isExpiryDate,
                uStag.isSuspended, uStag.isEnabled, uStag.isAccessLevel, uStag.isGroupRoster, uStag.isPayType, uStag.isPayRate, uStag.isPayClass, uStag.isRemark,
                uStag.isUserVerifyType, uStag.isNationality, uStag.isMaritalStatus, uStag.isReligion, uStag.isRace, uStag.isEmergencyName, uStag.isEmergencyContact,
                uStag.isEmergencyRelation };
        }

        /// <summary>
        /// The field's header is the combo's trimmed text, and a blank combo leaves the field
        /// unselected. For example, "  Email " gives Header "Email" and selects the field, while "
        /// " gives an empty Header and does not select it.
        /// </summary>
        private static void MapField(HeaderSelection field, ComboBoxEdit box)
        {
            field.Header = box.Text.Trim();
            field.isSelected = field.Header != string.Empty;
        }

        /// <summary>Reads the chosen file and fills the grid with one selected row per user, with the mapped fields.</summary>
        private void PopulateGrid()
        {
            // A fresh UserImportList each time, so no selection from an earlier mapping carries
            // over. ImportFields, UpdatedFields and ImportData all read this instance afterwards.
            uStag = new UserImportList();
            ReadFromFile2 r = mainPageRead;
            MapField(uStag.isName, r.cboName); MapField(uStag.isLastName, r.cboLName); MapField(uStag.isEmployeeID, r.cboEmployeeID);
            MapField(uStag.isID, r.cboID); MapField(uStag.isGender, r.cboGender); MapField(uStag.isDOB, r.cboDOB); MapField(uStag.isEmail, r.cboEmail);
            MapField(uStag.isDepartment, r.cboDepartment); MapField(uStag.isPhone, r.cboPhone); MapField(uStag.isAddress, r.cboAddress);
            MapField(uStag.isDesignation, r.cboDesignation); MapField(uStag.isPrivilege, r.cboPrivilege); MapField(uStag.isPassword, r.cboPassword);
            MapField(uStag.isCardNo, r.cboCardNo); MapField(uStag.isIssueDate, r.cboIssueDate); MapField(uStag.isExpiryDate, r.cboExpiryDate);
            MapField(uStag.isSuspended, r.cboSuspendedDate); MapField(uStag.isEnabled, r.cboEnabled); MapField(uStag.isAccessLevel, r.cboAccessLevel);
            MapField(uStag.isGroupRoster, r.cboGroupRoster); MapField(uStag.isPayType, r.cboPayType); MapField(uStag.isPayRate, r.cboPayRate);
            MapField(uStag.isPayClass, r.cboPayClass); MapField(uStag.isRemark, r.cboRemark); MapField(uStag.isUserVerifyType, r.cboUserVerifyType);
            MapField(uStag.isNationality, r.cboNationality); MapField(uStag.isMaritalStatus, r.cboMaritalStatus); MapField(uStag.isReligion, r.cboReligion);
            MapField(uStag.isRace, r.cboRace); MapField(uStag.isEmergencyName, r.cboEmergencyName); MapField(uStag.isEmergencyContact, r.cboEmergencyContact);
            MapField(uStag.isEmergencyRelation, r.cboEmergencyRelation);

            // The four fixed columns come first, so the field columns saveIdentity adds start at
            // index 4, where the row loop below writes them.
            DataTable grid = new DataTable();
            grid.Columns.Add("Select", typeof(bool));
            grid.Columns.Add("grcNo", typeof(int));
            grid.Columns.Add("grcUserID", typeof(string));
            grid.Columns.Add("grcUsername", typeof(string));
            saveIdentity(grid, uStag);

            string sFile = r.txtFileName.Text.Trim();
            DataTable file;
            // The extension is lowered, so ".XLSX" also opens as Excel. ".txt" uses the
            // three-argument OpenFileText, and any other extension uses the one-argument overload.
            switch (System.IO.Path.GetExtension(sFile).ToLowerInvariant())
            {
                case ".txt":
                    bool isComplete = true;
                    file = OpenFileText(sFile, 2, ref isComplete);
                    break;
                case ".xls":
                case ".xlsx":
                    file = OpenFileExcel(sFile);
                    break;
                default:
                    file = OpenFileText(sFile);
                    break;
            }

            // Only mapped fields, kept in ImportFields order, so index i lines up with grid column
            // 4 + i.
            HeaderSelection[] selected = ImportFields().Where(f => f.isSelected).ToArray();
            string sUserID = r.cboUserID.Text.Trim(), sUsername = r.cboUsername.Text.Trim();
            int iNo = 1;
            foreach (DataRow row in file.Rows)
            {
                // A row is kept only when the mapped user-ID column exists in the file and its
                // value is not blank. If that column is absent, every row is skipped and the grid
                // stays empty.
                if (!file.Columns.Contains(sUserID) || row[sUserID].ToString().Trim() == string.Empty)
                    continue;
                DataRow newRow = grid.NewRow();
                newRow["Select"] = true;
                // grcNo counts kept rows only. If the file's second row has a blank user ID, its
                // first and third rows are numbered 1 and 2.
                newRow["grcNo"] = iNo++;
                newRow["grcUserID"] = row[sUserID].ToString().Trim();
                newRow["grcUsername"] = file.Columns.Contains(sUsername) ? row[sUsername].ToString().Trim() : string.Empty;
                for (int i = 0; i < selected.Length; i++)
                    newRow[4 + i] = file.Columns.Contains(selected[i].Header) ? row[selected[i].Header].ToString().Trim() : string.Empty;
                grid.Rows.Add(newRow);
            }
            populateUserGrid.gridControl1.ItemsSource = grid;
            // Every row starts ticked, matching the true written to "Select".
            populateUserGrid.SetViewHeaderChecked(true);
        }

        /// <summary>A department named in the file that does not exist yet: added at the top level; its new ID.</summary>
        private int VerifyDeptList(DataRow row)
        {
            // GetReadUserList passes a row of its one-column distinct-department table, so row[0]
            // is the department name.
            return clsSQL.Department_Create(row[0].ToString().Trim(), "0", string.Empty);
        }

        /// <summary>
        /// The stored users that the read ones name, laid out as the run's conflict rows: UserID at 0,
        /// name at 9, the reason at 10 and the file's line at 15. Also readies the run's result tables.
        /// </summary>
        private DataTable GetExisting(List<ReadUser> read)
        {
            // Columns are added only when the tables have none, so repeated calls reuse the same
            // tables; their rows are not cleared here.
            if (dtError.Columns.Count == 0)
                foreach (string c in new[] { "UserID", "Status", "Reason", "Line", "Name" }) dtError.Columns.Add(c);
            if (dtSucc.Columns.Count == 0)
                foreach (string c in new[] { "UserID", "Status", "Line", "Name" }) dtSucc.Columns.Add(c);

            DataTable existing = new DataTable();
            foreach (string c in new[] { "UserID", "FirstName", "LastName", "EmployeeID", "CardNo", "Email", "Phone", "IC", "DepartmentID", "Name", "Reason",
                "Privilege", "Enabled", "Password", "DutyGroup", "Line" })
                existing.Columns.Add(c);
            foreach (ReadUser u in read)
            {
                // One query per read user. Users with no stored row are skipped, so the result
                // holds only users that would be replaced, and a user ID read twice gives two
                // rows.
                using (DataTable stored = clsSQL.User_Get(u.objUser.UserID))
                {
                    if (stored == null || stored.Rows.Count == 0)
                        continue;
                    DataRow s = stored.Rows[0], e = existing.NewRow();
                    foreach (DataColumn c in existing.Columns)
                        if (stored.Columns.Contains(c.ColumnName)) e[c.ColumnName] = s[c.ColumnName].ToString();
                    existing.Rows.Add(e);
                }
            }
            return existing;
        }

        /// <summary>Shows how many users were added or replaced and why the others were not.</summary>
        private void GenerateReport()
        {
            // The first text gets the total of added and failed users, the second the added count.
            // With intSuccess 8 and intError 2, "#0$" becomes 10 in the first and 8 in the second.
            string sMessage = clsFuncs.PopulateMultilangual("$Imported_Succesfully").Replace("#0$", (intSuccess + intError).ToString()) + " " +
                clsFuncs.PopulateMultilangual("$Imported_Sucesfully_Success_Message").Replace("#0$", intSuccess.ToString());
            foreach (DataRow row in dtError.Rows)
                sMessage += "\r\n" + row[0] + " (" + row[3] + "): " + row[2];
            MainWindow.ShowMessageBox(sMessage, SystemSettings.SoftwareName, MessageBoxButton.OK, intError == 0 ? MessageBoxImage.Information : MessageBoxImage.Warning);
        }

        /// <summary>
        /// The users table's columns of a read user (and its pay class and verify type, which AppLib keeps with its details), each with the place of its field in the
        /// replace's list of chosen fields (PopulateUser's order).
        /// </summary>
        private static List<Tuple<int, string, object>> UserColumns(ReadUser u)
        {
            // Item1 is the position in UpdatedFields and PopulateUser's list, where position 0 is
            // always true, so Name is always written. Positions 10, 12, 19 and 20 have no column
            // here, so their flags write nothing through this list; cards and access groups are
            // saved separately. A PayClass of 0 becomes an empty string, and Enabled becomes 1 or
            // 0.
            ReadUserRecord r = u.objUser;
            ReadUserAccess a = u.objUserInfo;
            return new List<Tuple<int, string, object>>
            {
                Tuple.Create(0, "Name", (object)r.Username), Tuple.Create(1, "FirstName", (object)r.FirstName), Tuple.Create(2, "LastName", (object)r.LastName),
                Tuple.Create(3, "IC", (object)r.IC), Tuple.Create(4, "Address", (object)r.Address), Tuple.Create(5, "Phone", (object)r.Phone),
                Tuple.Create(6, "Email", (object)r.Email), Tuple.Create(7, "DepartmentID", (object)r.User_Group), Tuple.Create(8, "Designation", (object)r.Designation),
                Tuple.Create(9, "Gender", (object)r.Gender), Tuple.Create(11, "IssueDate", (object)r.IssueDate), Tuple.Create(13, "Remark", (object)r.Remark),
                Tuple.Create(14, "PayRate", (object)r.PayRate.ToString()), Tuple.Create(15, "PayType", (object)r.PayType.ToString()),
                Tuple.Create(16, "EmployeeID", (object)a.EmployeeID), Tuple.Create(17, "Password", (object)a.Password), Tuple.Create(18, "Privilege", (object)a.Privilege),
                Tuple.Create(21, "DutyGroup", (object)a.GroupRoster.ToString()), Tuple.Create(22, "PayClassID", (object)(a.PayClass == 0 ? string.Empty : a.PayClass.ToString())), Tuple.Create(23, "SuspendedDate", (object)r.SuspendedDate),
                Tuple.Create(24, "Enabled", (object)(a.Enabled ? 1 : 0)), Tuple.Create(25, "VerifyType", (object)a.UserVerifyType.ToString()), Tuple.Create(26, "Nationality", (object)r.Nationality),
                Tuple.Create(27, "MaritalStatus", (object)r.MaritalStatus), Tuple.Create(28, "Religion", (object)r.Religion), Tuple.Create(29, "Race", (object)r.Race),
                Tuple.Create(30, "EmergencyName", (object)r.EmergencyName), Tuple.Create(31, "EmergencyContact", (object)r.EmergencyContact),
                Tuple.Create(32, "EmergencyRelation", (object)r.EmergencyRelation)
            };
        }

        /// <summary>Adds a read user (its card and access group are set by the caller).</summary>
        private static bool User_Insert(ReadUser user)
        {
            // Every column is written whatever was mapped. Unmapped fields carry GetReadUserList's
            // defaults, such as GroupRoster 1 and PayClass 0, which UserColumns turns into an
            // empty string.
            Dictionary<string, object> columns = new Dictionary<string, object> { { "UserID", user.objUser.UserID } };
            foreach (Tuple<int, string, object> c in UserColumns(user))
                columns[c.Item2] = c.Item3;
            return clsSQL.User_Insert(columns);
        }

        /// <summary>Sets the fields of a stored user that the list marks as chosen.</summary>
        private bool User_Update(ReadUser user, List<bool> isUpdated)
        {
            Dictionary<string, object> columns = new Dictionary<string, object>();
            foreach (Tuple<int, string, object> c in UserColumns(user))
                if (c.Item1 < isUpdated.Count && isUpdated[c.Item1])
                    columns[c.Item2] = c.Item3;
            // The row is found by UserID, which is not itself among the written columns.
            return clsSQL.User_Update(user.objUser.UserID, columns);
        }

        /// <summary>The fields chosen on the mapping step, in PopulateUser's order.</summary>
        private List<bool> UpdatedFields()
        {
            // Unlike the list PopulateUser builds, this one does not consult UserPrivilege for pay
            // rate, pay type, card or access group.
            return new List<bool> { true, uStag.isName.isSelected, uStag.isLastName.isSelected, uStag.isID.isSelected, uStag.isAddress.isSelected,
                uStag.isPhone.isSelected, uStag.isEmail.isSelected, uStag.isDepartment.isSelected, uStag.isDesignation.isSelected, uStag.isGender.isSelected,
                uStag.isDOB.isSelected, uStag.isIssueDate.isSelected, uStag.isExpiryDate.isSelected, uStag.isRemark.isSelected, uStag.isPayRate.isSelected,
                uStag.isPayType.isSelected, uStag.isEmployeeID.isSelected, uStag.isPassword.isSelected, uStag.isPrivilege.isSelected, uStag.isCardNo.isSelected,
                uStag.isAccessLevel.isSelected, uStag.isGroupRoster.isSelected, uStag.isPayClass.isSelected, uStag.isSuspended.isSelected,
                uStag.isEnabled.isSelected, uStag.isUserVerifyType.isSelected, uStag.isNationality.isSelected, uStag.isMaritalStatus.isSelected,
                uStag.isReligion.isSelected, uStag.isRace.isSelected, uStag.isEmergencyName.isSelected, uStag.isEmergencyContact.isSelected,
                uStag.isEmergencyRelation.isSelected };
        }

        /// <summary>
        /// Each access builds a new ImportData that holds only the owner window, so DB and DBVal
        /// instances are interchangeable.
        /// </summary>
        private ImportData DB => new ImportData(this);
        private ImportData DBVal => DB;

        /// <summary>The run's checks and saves of one read user (DBVal, DB).</summary>
        private class ImportData
        {
            private readonly winAddRead owner;

            public ImportData(winAddRead owner)
            {
                this.owner = owner;
            }

            /// <summary>True when the user is stored already; conflicts holds its stored row with the reason.</summary>
            public bool ValidateDuplicateRecord(DataTable existing, ReadUser user, out DataTable conflicts)
            {
                // Clone copies the schema without rows. Every stored row with the same UserID
                // becomes a conflict carrying the reason and the read user's LineCount.
                conflicts = existing.Clone();
                foreach (DataRow row in existing.Rows)
                {
                    if (row["UserID"].ToString() != user.objUser.UserID)
                        continue;
                    DataRow c = conflicts.NewRow();
                    c.ItemArray = row.ItemArray;
                    c["Reason"] = "User ID is duplicate";
                    c["Line"] = user.LineCount;
                    conflicts.Rows.Add(c);
                }
                return conflicts.Rows.Count > 0;
            }

            /// <summary>True when the user cannot be saved (no user ID or name, or its card is another user's); strAction says why.</summary>
            public bool ValidateDuplicateRecord(ReadUser user, out string strAction)
            {
                string sCardOwner = string.Empty;
                strAction = string.Empty;
                // Checks run in order and the first failure wins. A user with an empty ID reports
                // only that, even if its card is also taken. The card check runs only when a card
                // column was mapped, and it fills sCardOwner with the card's current owner.
                if (string.IsNullOrWhiteSpace(user.objUser.UserID))
                    strAction = clsFuncs.PopulateMultilangual("User ID is empty");
                else if (string.IsNullOrWhiteSpace(user.objUser.Username))
                    strAction = clsFuncs.PopulateMultilangual("Username is empty");
                else if (owner.uStag.isCardNo.isSelected && clsSQL.User_CheckCardNoExisted(user.objUser.UserID, user.objUserInfo.CardNumber, ref sCardOwner))
                    strAction = clsFuncs.PopulateMultilangual("Card number already exist") + " (" + sCardOwner + ")";
                return strAction != string.Empty;
            }

            /// <summary>Adds the user: 2 when added, 1 when it failed.</summary>
            public int Insert(ReadUser user, out string strAction)
            {
                // The card and access group are saved only after the insert succeeds. On failure
                // the result is 1 with a multilingual message.
                bool ok = User_Insert(user);
                if (ok)
                    SaveCardAndAccessGroup(user, false);
                strAction = ok ? string.Empty : clsFuncs.PopulateMultilangual("IN0849", 1);
                return ok ? 2 : 1;
            }

            /// <summary>Replaces the user's chosen fields: 2 when replaced, 1 when it failed.</summary>
            public int Update(ReadUser user, out string strAction)
            {
                // The chosen fields are read from owner.uStag at the moment of the call.
                bool ok = owner.User_Update(user, owner.UpdatedFields());
                if (ok)
                    SaveCardAndAccessGroup(user, true);
                strAction = ok ? string.Empty : clsFuncs.PopulateMultilangual("IN0850", 1);
                return ok ? 2 : 1;
            }

            /// <summary>The chosen card and access group of a saved user, and its log entries, as PopulateUser stores them.</summary>
            private void SaveCardAndAccessGroup(ReadUser user, bool isUpdate)
            {
                string sUserID = user.objUser.UserID;
                // The card is written only when mapped and not blank, and it is logged only when
                // the write succeeds. This method does not check who holds the card;
                // ValidateDuplicateRecord(user, out) does.
                if (owner.uStag.isCardNo.isSelected && user.objUserInfo.CardNumber != string.Empty && clsSQL.User_UpdateCardNo(sUserID, user.objUserInfo.CardNumber))
                    clsFuncs.InsertCardClientLog(sUserID, user.objUser.Username, user.objUserInfo.CardNumber, string.Empty);
                if (owner.uStag.isAccessLevel.isSelected)
                {
                    string sGroupID = user.objUserInfo.AccessGroup.ToString();
                    // On update the user's current group is removed first, so an AccessGroup of 0
                    // leaves it with none. On insert a group is created only when AccessGroup is
                    // nonzero.
                    if (isUpdate)
                        clsSQL.User_RemoveAccessGroup(sUserID);
                    if (user.objUserInfo.AccessGroup != 0)
                    {
                        string sGroupName = clsSQL.Access_AccessGroup_GetSingleRecord(sGroupID, MultiLanguage.ConvertText(429048));
                        if (isUpdate)
                            clsSQL.User_UpdateAccessGroup(sUserID, sGroupID, sGroupName);
                        else
                            clsSQL.Access_CreateAccessGroup_User(sGroupID, sGroupName, sUserID);
                    }
                }
                // A log entry is written on every call; its text differs between replace and add.
                clsFuncs.InsertUserClientLog(sUserID, user.objUser.Username, isUpdate ? MultiLanguage.ConvertText(429168) : MultiLanguage.ConvertText(429070));
            }
        }
    }
}
