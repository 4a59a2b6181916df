/*
 * Turns the ticked grid rows into ReadUser objects, finds which are already stored, and adds or
 * updates each one. GetReadUserList first creates any department named in the grid that the stored
 * departments lack. It then maps each ticked row's chosen fields into objUser and objUserInfo
 * through Verify helpers and lookup tables, using fixed defaults for unmapped fields. When some
 * rows were not turned into users, departments it created are passed to RemoveDepartment_Batch if
 * the collected department IDs give no match for them. GenerateResultTable queries the stored
 * users among the list's IDs into a table that PopulateUser searches by user ID, employee ID and
 * email before inserting, or updating when isUpdate is set. Errors are logged and give back the
 * users gathered so far, null, or false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using AppLib;
using AppLib.model;
using AppLib.lib;
using AppLib.Data;
using AppLib.IngressLib;

namespace Ingress.User
{
    public partial class winAddRead : DXWindow
    {
        List<ReadUser> GetReadUserList()
        {
            // _DeptList keeps the IDs of departments created in this call. tbTemp has one column
            // and gets each user's User_Group, so the cleanup at the end can look the IDs up.
            List<ReadUser> _User = new List<ReadUser>();
            List<int> _DeptList = new List<int>();
            int TotalRecCount = 0;
            DataTable tbTemp = new DataTable();
            tbTemp.Columns.Add(MultiLanguage.ConvertText(427276));
            
            try
            {
                // If ItemsSource is not a DataTable, _dt is null and reading Rows throws; the
                // catch logs it and an empty list is returned.
                using (DataTable _dt = (populateUserGrid.gridControl1.ItemsSource as DataTable))
                {
                    // Counts every grid row, ticked or not, so the cleanup below runs whenever any
                    // row is unticked.
                    TotalRecCount = _dt.Rows.Count;
                    if (uStag.isDepartment.isSelected == true)
                    {
                        // ToTable(true, ...) gives the distinct values of one column, so each
                        // department name is checked and created at most once.
                        DataTable _distinctTable = _dt.DefaultView.ToTable(true, new string[] { MultiLanguage.ConvertText(427284) });
                        using (DataTable Department = clsSQL.Department_Get())
                        {
                            foreach (DataRow _Row in _distinctTable.Rows)
                            {
                                // Blank department cells are skipped and create nothing.
                                if (_Row[MultiLanguage.ConvertText(427296)].ToString() != "")
                                {
                                    // The name, after the Replace with two MultiLanguage texts, is
                                    // embedded in the Select filter. No match means a new
                                    // department is created through VerifyDeptList, and its ID is
                                    // kept.
                                    DataRow[] result = Department.Select(MultiLanguage.ConvertText(427308) + _Row[MultiLanguage.ConvertText(427330)].ToString().Replace(MultiLanguage.ConvertText(427342), MultiLanguage.ConvertText(427348)) + MultiLanguage.ConvertText(427356));
                                    if (result.Length == 0)
                                    {
                                        _DeptList.Add(VerifyDeptList(_Row));
                                    }
                                }
                            }
                        }
                    }

                    // Departments are fetched again after any were created, so getDeptId can
                    // resolve the new names. Roster, pay class, verify-type and access-group
                    // tables are fetched once and passed to the Verify helpers for every row.
                    using (DataTable Department = clsSQL.Department_Get())
                    using (DataTable RosterList = clsSQL.Roster_All_Get())
                    using (DataTable PayClassList = clsSQL.PayClass_Get())
                    using (DataTable UserVerifyType_Get = AppLib.Data.Function.UserVerifyType_Get())
                    using (DataTable AccessGroup_Get = clsSQL.Access_GetTreeView(SystemSettings.UserRoleDepartment))
                    {
                        foreach (DataRow _Row in (populateUserGrid.gridControl1.ItemsSource as DataTable).Rows)
                        {
                            // The tick cell is parsed from its text. An empty cell makes
                            // Convert.ToBoolean throw, and the catch then returns only the users
                            // collected before that row.
                            bool _isSelected = Convert.ToBoolean(_Row[MultiLanguage.ConvertText(427362)].ToString());

                            if (_isSelected == false)
                                continue;

                            ReadUser usr = new ReadUser();
                            // UserID and Username are set on both objects; PopulateUser compares
                            // against objUserInfo.UserID.
                            usr.objUserInfo.UserID = usr.objUser.UserID = _Row[MultiLanguage.ConvertText(427376)].ToString();
                            usr.objUserInfo.Username = usr.objUser.Username = _Row[MultiLanguage.ConvertText(427392)].ToString();
                            usr.objUser.FirstName = uStag.isName.isSelected ? _Row[MultiLanguage.ConvertText(427412)].ToString() : string.Empty;
                            usr.objUser.LastName = uStag.isLastName.isSelected ? _Row[MultiLanguage.ConvertText(427424)].ToString() : string.Empty;
                            usr.objUser.IC = uStag.isID.isSelected ? _Row[MultiLanguage.ConvertText(427444)].ToString() : string.Empty;
                            usr.objUser.Address = uStag.isAddress.isSelected ? _Row[MultiLanguage.ConvertText(427452)].ToString() : string.Empty;
                            usr.objUser.Phone = uStag.isPhone.isSelected ? _Row[MultiLanguage.ConvertText(427470)].ToString() : string.Empty;
                            usr.objUser.Email = uStag.isEmail.isSelected ? _Row[MultiLanguage.ConvertText(427484)].ToString() : string.Empty;
                            usr.objUser.Designation = uStag.isDesignation.isSelected ? _Row[MultiLanguage.ConvertText(427498)].ToString() : string.Empty;
                            // Unmapped text fields become empty strings and unmapped numeric ones
                            // 0. Gender, pay type, marital status, religion and privilege go
                            // through their Verify helpers.
                            usr.objUser.Gender = uStag.isGender.isSelected ? VerifyGender(_Row[MultiLanguage.ConvertText(427524)].ToString()) : string.Empty;
                            // DOB is kept as text in a MultiLanguage format; a mapped but blank
                            // cell also gives an empty string.
                            usr.objUser.DOB = uStag.isDOB.isSelected ? _Row[MultiLanguage.ConvertText(427540)].ToString() != string.Empty ? ToDateOnly(_Row[MultiLanguage.ConvertText(427550)].ToString()).ToString(MultiLanguage.ConvertText(427560)) : string.Empty : string.Empty;
                            // Issue, expiry and suspended dates fall back to a fixed value whether
                            // the column is unmapped or the cell is blank. For issue date that
                            // value is the current time, and for the other two a constant date in
                            // the code.
                            usr.objUser.IssueDate = uStag.isIssueDate.isSelected ? _Row[MultiLanguage.ConvertText(427584)].ToString() != string.Empty ? ToDateOnly(_Row[MultiLanguage.ConvertText(427606)].ToString()) : DateTime.Now : DateTime.Now;
                            usr.objUser.ExpiryDate = uStag.isExpiryDate.isSelected ? _Row[MultiLanguage.ConvertText(427628)].ToString() != string.Empty ? ToDateOnly(_Row[MultiLanguage.ConvertText(427652)].ToString()) : new DateTime(2029, 12, 31) : new DateTime(2029, 12, 31);
                            usr.objUser.SuspendedDate = uStag.isSuspended.isSelected ? _Row[MultiLanguage.ConvertText(427676)].ToString() != string.Empty ? ToDateOnly(_Row[MultiLanguage.ConvertText(427698)].ToString()) : new DateTime(1970,01,01) : new DateTime(1970, 01, 01);
                            usr.objUser.PayType = uStag.isPayType.isSelected ? VerifyUserPayType(_Row[MultiLanguage.ConvertText(427720)].ToString()) : 0;
                            // The pay rate text is converted by clsCommon.ToDecimal.
                            usr.objUser.PayRate = uStag.isPayRate.isSelected ? clsCommon.ToDecimal(_Row[MultiLanguage.ConvertText(427738)].ToString()) : 0;
                            usr.objUser.Remark = uStag.isRemark.isSelected ? _Row[MultiLanguage.ConvertText(427756)].ToString() : string.Empty;
                            // The department name is resolved against the refetched table; 0 when
                            // the department is unmapped.
                            usr.objUser.User_Group = uStag.isDepartment.isSelected ? getDeptId(_Row[MultiLanguage.ConvertText(427772)].ToString(), Department) : 0;
                            DataRow newRow = tbTemp.NewRow();
                            // Every user's department ID is recorded, including 0, for the cleanup
                            // check below.
                            newRow[MultiLanguage.ConvertText(427784)] = usr.objUser.User_Group;
                            tbTemp.Rows.Add(newRow);
                            usr.objUser.Nationality = uStag.isNationality.isSelected ? _Row[MultiLanguage.ConvertText(427792)].ToString() : string.Empty;
                            usr.objUser.MaritalStatus = uStag.isMaritalStatus.isSelected ? VerifyMaritalStatus(_Row[MultiLanguage.ConvertText(427818)].ToString()) : 0;
                            usr.objUser.Religion = uStag.isReligion.isSelected ? VerifyReligion(_Row[MultiLanguage.ConvertText(427848)].ToString()) : 0;
                            usr.objUser.Race = uStag.isRace.isSelected ? _Row[MultiLanguage.ConvertText(427868)].ToString() : string.Empty;
                            usr.objUser.EmergencyName = uStag.isEmergencyName.isSelected ? _Row[MultiLanguage.ConvertText(427880)].ToString() : string.Empty;
                            usr.objUser.EmergencyContact = uStag.isEmergencyContact.isSelected ? _Row[MultiLanguage.ConvertText(427910)].ToString() : string.Empty;
                            usr.objUser.EmergencyRelation = uStag.isEmergencyRelation.isSelected ? _Row[MultiLanguage.ConvertText(427946)].ToString() : string.Empty;
                            usr.objUserInfo.EmployeeID = uStag.isEmployeeID.isSelected ? _Row[MultiLanguage.ConvertText(427984)].ToString() : string.Empty;
                            usr.objUserInfo.Password = uStag.isPassword.isSelected ? _Row[MultiLanguage.ConvertText(428008)].ToString() : string.Empty;
                            usr.objUserInfo.Privilege = uStag.isPrivilege.isSelected ? VerifyPrivilege(_Row[MultiLanguage.ConvertText(428028)].ToString()) : 0;
                            // Enabled defaults to true and GroupRoster to 1 when unmapped, while
                            // AccessGroup, PayClass and UserVerifyType default to 0.
                            usr.objUserInfo.Enabled = uStag.isEnabled.isSelected ? VerifyEnabled(_Row[MultiLanguage.ConvertText(428050)].ToString()) : true;
                            usr.objUserInfo.CardNumber = uStag.isCardNo.isSelected ? _Row[MultiLanguage.ConvertText(428068)].ToString() : string.Empty;
                            // Access groups are resolved against the tree for
                            // SystemSettings.UserRoleDepartment.
                            usr.objUserInfo.AccessGroup = uStag.isAccessLevel.isSelected ? VerifyAccessGroup(_Row[MultiLanguage.ConvertText(428084)].ToString(), AccessGroup_Get) : 0;
                            usr.objUserInfo.GroupRoster = uStag.isGroupRoster.isSelected ? VerifyRoster(_Row[MultiLanguage.ConvertText(428104)].ToString(), RosterList) : 1;
                            usr.objUserInfo.PayClass = uStag.isPayClass.isSelected ? VerifyPayClass(_Row[MultiLanguage.ConvertText(428126)].ToString(), PayClassList) : 0;
                            usr.objUserInfo.UserVerifyType = uStag.isUserVerifyType.isSelected ? VerifyUserVerifyType(_Row[MultiLanguage.ConvertText(428146)].ToString(), UserVerifyType_Get) : 0;
                            _User.Add(usr);
                        }        
                    }                   
                    // Cleanup runs only when the number of grid rows differs from the number of
                    // users built, for example when some rows were unticked.
                    if (TotalRecCount != _User.Count)
                    {
                        string DeptInput = string.Empty;
                        for (int i = 0; i < _DeptList.Count; i++)
                        {
                            // Each created department ID that gives no tbTemp match is appended
                            // with a separator text.
                            DataRow[] result = tbTemp.Select(MultiLanguage.ConvertText(428178) + _DeptList[i].ToString() + MultiLanguage.ConvertText(428194));
                            if (result.Length == 0)
                            {
                                DeptInput += _DeptList[i].ToString() + MultiLanguage.ConvertText(428200);
                            }
                        }

                        if (DeptInput.Length > 0)
                        {
                            // The last two characters are dropped before the list goes to
                            // RemoveDepartment_Batch.
                            DeptInput = DeptInput.Remove(DeptInput.Length - 2, 2);
                            AppLib.Data.Function.RemoveDepartment_Batch(DeptInput);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one during department creation, is logged. The method
                // still returns whatever users were added before it.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, MultiLanguage.ConvertText(428208), MultiLanguage.ConvertText(428276), ex.ToString());
            }
            return _User;
        }

        DataTable GenerateResultTable(List<ReadUser> _User)
        {
            // Six columns named by MultiLanguage texts: a bool, an int, then four strings.
            DataTable ResultTable = new DataTable();
            ResultTable.Columns.Add(MultiLanguage.ConvertText(428348), typeof(bool));
            ResultTable.Columns.Add(MultiLanguage.ConvertText(428362), typeof(int));
            ResultTable.Columns.Add(MultiLanguage.ConvertText(428370), typeof(string));
            ResultTable.Columns.Add(MultiLanguage.ConvertText(428386), typeof(string));
            ResultTable.Columns.Add(MultiLanguage.ConvertText(428398), typeof(string));
            ResultTable.Columns.Add(MultiLanguage.ConvertText(428418), typeof(string));

            DataRow newRow;
            string UsernameArr = string.Empty;
            string sqlStatement = string.Empty;
            int counter = 1;
            try
            {
                if (_User.Count > 0)
                {
                    UsernameArr = MultiLanguage.ConvertText(428438);
                    foreach (ReadUser usr in _User)
                    {
                        // Each user ID has its single quotes doubled before it is embedded, so
                        // O'Neil becomes O''Neil inside the quoted list. A null ID becomes an
                        // empty string.
                        UsernameArr += MultiLanguage.ConvertText(428472) + (usr.objUser.UserID ?? string.Empty).Replace("'", "''") + MultiLanguage.ConvertText(428478);
                    }
                    // The last character is dropped before the closing text is appended.
                    UsernameArr = UsernameArr.Remove(UsernameArr.Length - 1, 1);
                    UsernameArr += MultiLanguage.ConvertText(428486);
                }
                // With an empty user list, nothing sits between the two statement texts.
                sqlStatement = MultiLanguage.ConvertText(428492) + UsernameArr + MultiLanguage.ConvertText(428628);

                // One query covers all read users, and each is then matched in memory.
                using (DataTable tbResult = clsCommon.SQLDataTable(sqlStatement))
                {
                    foreach (ReadUser usr in _User)
                    {
                        DataRow[] result = tbResult.Select(MultiLanguage.ConvertText(428634) + (usr.objUser.UserID ?? string.Empty).Replace("'", "''") + MultiLanguage.ConvertText(428658));
                        // Only users found by the query get a row, so the table lists stored
                        // users, with the tick column set to false.
                        if (result.Length != 0)
                        {
                            newRow = ResultTable.NewRow();
                            newRow[MultiLanguage.ConvertText(428664)] = false;
                            newRow[MultiLanguage.ConvertText(428678)] = counter;
                            newRow[MultiLanguage.ConvertText(428686)] = usr.objUser.UserID;
                            newRow[MultiLanguage.ConvertText(428702)] = usr.objUser.Username;
                            newRow[MultiLanguage.ConvertText(428722)] = uStag.isName.isSelected ? usr.objUser.FirstName : string.Empty;
                            newRow[MultiLanguage.ConvertText(428734)] = uStag.isLastName.isSelected ? usr.objUser.LastName : string.Empty;
                            ResultTable.Rows.Add(newRow);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, MultiLanguage.ConvertText(428754), MultiLanguage.ConvertText(428836), ex.ToString());
                // Callers get null, not an empty table, when the query or matching fails.
                return null;
            }
            return ResultTable;
        }

        bool PopulateUser(ReadUser _User, DataTable Result_Table,bool isUpdate)
        {
            bool result = true;
            string _Msg = string.Empty;
            try
            {
                // A matching row means the user is stored already. Rows added by earlier calls
                // count too, so a user ID read twice is inserted once and then treated as
                // existing.
                DataRow[] row = Result_Table.Select(MultiLanguage.ConvertText(428908) + (_User.objUser.UserID ?? string.Empty).Replace("'", "''") + MultiLanguage.ConvertText(428932));

                // Only when employee-ID checking is on and the ID is not blank. If the ID belongs
                // to another user's row, the employee ID is dropped, _isReturn is set and the user
                // ID is appended to _isSameEmpId. The user itself is still saved.
                if(SystemSettings.IsEmpIdChecking && _User.objUserInfo.EmployeeID != string.Empty)
                {
                    DataRow[] row_A = Result_Table.Select(MultiLanguage.ConvertText(428938) + _User.objUserInfo.EmployeeID + MultiLanguage.ConvertText(428970));
                    if (row_A.Length != 0)
                    {
                        if (row_A[0][MultiLanguage.ConvertText(428976)].ToString() != _User.objUserInfo.UserID)
                        {
                            _User.objUserInfo.EmployeeID = "";
                            _isReturn = true;
                            _isSameEmpId = _isSameEmpId + _User.objUserInfo.UserID + MultiLanguage.ConvertText(428992);
                        }
                    }
                }

                // An email already held by another user is cleared the same way and noted in
                // _isSameEmail; the user is still saved.
                if (!string.IsNullOrEmpty(_User.objUser.Email))
                {
                    DataRow[] row_A = Result_Table.Select(MultiLanguage.ConvertText(428998) + _User.objUser.Email + MultiLanguage.ConvertText(429020));
                    if (row_A.Length != 0)
                    {
                        if (row_A[0][MultiLanguage.ConvertText(429026)].ToString() != _User.objUserInfo.UserID)
                        {
                            _User.objUser.Email = "";
                            _isReturn = true;
                            _isSameEmail = _isSameEmail + _User.objUserInfo.UserID + MultiLanguage.ConvertText(429042);
                        }
                    }
                }
                // No row leads to an insert, a row with isUpdate leads to an update, and a row
                // without isUpdate changes nothing while result stays true.
                if (row.Length == 0)
                {
                    result = User_Insert(_User);
                    if (result)
                    {
                        _totalInsert++;
                        if (uStag.isCardNo.isSelected && _User.objUserInfo.CardNumber != string.Empty)
                        {
                            // The card is written only when no other user holds it, so a taken
                            // card leaves the new user without one.
                            if (clsSQL.User_CheckCardNoExisted(_User.objUser.UserID, _User.objUserInfo.CardNumber, ref _Msg) == false)
                            {
                                if (clsSQL.User_UpdateCardNo(_User.objUser.UserID, _User.objUserInfo.CardNumber))
                                {
                                    clsFuncs.InsertCardClientLog(_User.objUser.UserID, _User.objUser.Username, _User.objUserInfo.CardNumber, string.Empty);
                                }
                            }
                        }

                        // The access group is created only when mapped and nonzero.
                        if (uStag.isAccessLevel.isSelected && _User.objUserInfo.AccessGroup != 0)
                        {
                            string _GroupName =  clsSQL.Access_AccessGroup_GetSingleRecord(_User.objUserInfo.AccessGroup.ToString(), MultiLanguage.ConvertText(429048));
                            clsSQL.Access_CreateAccessGroup_User(_User.objUserInfo.AccessGroup.ToString(), _GroupName, _User.objUser.UserID);
                        }

                        clsFuncs.InsertUserClientLog(_User.objUser.UserID, _User.objUser.Username, MultiLanguage.ConvertText(429070));                      
                        // The inserted user is added to the table so that a later call with the
                        // same user ID takes the update branch.
                        DataRow newRow = Result_Table.NewRow();
                        newRow[MultiLanguage.ConvertText(429080)] = _User.objUser.UserID;
                        newRow[MultiLanguage.ConvertText(429096)] = _User.objUser.Username;
                        Result_Table.Rows.Add(newRow);
                    }
                }
                else if (isUpdate == true)
                {
                    // Positions must match UserColumns' Item1 values, with position 0 always true.
                    // Pay rate, pay type, card and access group are marked only when the
                    // UserPrivilege flag allows them; otherwise User_Update skips them.
                    List<bool> _isUpdatedListing = new List<bool>();
                    _isUpdatedListing.Add(true);
                    _isUpdatedListing.Add(uStag.isName.isSelected);
                    _isUpdatedListing.Add(uStag.isLastName.isSelected);
                    _isUpdatedListing.Add(uStag.isID.isSelected);
                    _isUpdatedListing.Add(uStag.isAddress.isSelected);
                    _isUpdatedListing.Add(uStag.isPhone.isSelected);
                    _isUpdatedListing.Add(uStag.isEmail.isSelected);
                    _isUpdatedListing.Add(uStag.isDepartment.isSelected);
                    _isUpdatedListing.Add(uStag.isDesignation.isSelected);
                    _isUpdatedListing.Add(uStag.isGender.isSelected);
                    _isUpdatedListing.Add(uStag.isDOB.isSelected);
                    _isUpdatedListing.Add(uStag.isIssueDate.isSelected);
                    _isUpdatedListing.Add(uStag.isExpiryDate.isSelected);
                    _isUpdatedListing.Add(uStag.isRemark.isSelected);
                    _isUpdatedListing.Add(UserPrivilege.User.PayRateAndType ? uStag.isPayRate.isSelected : false);
                    _isUpdatedListing.Add(UserPrivilege.User.PayRateAndType ? uStag.isPayType.isSelected : false);
                    _isUpdatedListing.Add(uStag.isEmployeeID.isSelected);
                    _isUpdatedListing.Add(uStag.isPassword.isSelected);
                    _isUpdatedListing.Add(uStag.isPrivilege.isSelected);
                    _isUpdatedListing.Add(UserPrivilege.User.EditCard ? uStag.isCardNo.isSelected : false);
                    _isUpdatedListing.Add(UserPrivilege.User.EditAccessGroup ? uStag.isAccessLevel.isSelected : false);
                    _isUpdatedListing.Add(uStag.isGroupRoster.isSelected);
                    _isUpdatedListing.Add(uStag.isPayClass.isSelected);
                    _isUpdatedListing.Add(uStag.isSuspended.isSelected);
                    _isUpdatedListing.Add(uStag.isEnabled.isSelected);
                    _isUpdatedListing.Add(uStag.isUserVerifyType.isSelected);
                    _isUpdatedListing.Add(uStag.isNationality.isSelected);
                    _isUpdatedListing.Add(uStag.isMaritalStatus.isSelected);
                    _isUpdatedListing.Add(uStag.isReligion.isSelected);
                    _isUpdatedListing.Add(uStag.isRace.isSelected);
                    _isUpdatedListing.Add(uStag.isEmergencyName.isSelected);
                    _isUpdatedListing.Add(uStag.isEmergencyContact.isSelected);
                    _isUpdatedListing.Add(uStag.isEmergencyRelation.isSelected);


                    result = User_Update(_User, _isUpdatedListing);
                    if (result)
                    {
                        _totalUpdate++;
                        if (uStag.isCardNo.isSelected && _User.objUserInfo.CardNumber != string.Empty)
                        {
                            if (clsSQL.User_CheckCardNoExisted(_User.objUser.UserID, _User.objUserInfo.CardNumber, ref _Msg) == false)
                            {
                                // The card is rewritten and logged only when it differs from the
                                // matched row's stored value.
                                if(row[0][MultiLanguage.ConvertText(429116)].ToString() != _User.objUserInfo.CardNumber)
                                {
                                    if (clsSQL.User_UpdateCardNo(_User.objUser.UserID, _User.objUserInfo.CardNumber))
                                    {                                      
                                        clsFuncs.InsertCardClientLog(_User.objUser.UserID, _User.objUser.Username, _User.objUserInfo.CardNumber, string.Empty);
                                    }
                                }
	                        }
                        }

                        if (uStag.isAccessLevel.isSelected)
                        {
                            // When the access group's text equals the MultiLanguage text, the
                            // group is only removed. Otherwise the old group is removed and the
                            // new one set with its looked-up name. This depends on isAccessLevel
                            // alone, not on the EditAccessGroup privilege.
                            if (_User.objUserInfo.AccessGroup.ToString() == MultiLanguage.ConvertText(429140))
                                clsSQL.User_RemoveAccessGroup(_User.objUser.UserID);
                            else
                            {
                                string _GroupName = clsSQL.Access_AccessGroup_GetSingleRecord(_User.objUserInfo.AccessGroup.ToString(), MultiLanguage.ConvertText(429146));
                                clsSQL.User_RemoveAccessGroup(_User.objUser.UserID);
                                clsSQL.User_UpdateAccessGroup(_User.objUser.UserID, _User.objUserInfo.AccessGroup.ToString(), _GroupName);
                            }
                        }

                        clsFuncs.InsertUserClientLog(_User.objUser.UserID, _User.objUser.Username, MultiLanguage.ConvertText(429168));          
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and returns false, even if the insert or update and its
                // counter increment had already happened.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName,
                    MultiLanguage.ConvertText(429188), MultiLanguage.ConvertText(429244), ex.ToString());
                return false;
            }
            return result;
        }
    }
}
