/*
 * Reads user accounts from an Active Directory path, lets the operator map directory attributes to
 * user fields through combo boxes, and imports the rows ticked in a DevExpress grid as new or
 * updated users. Browsing checks the path with a search, then enables and fills the mapping combos
 * from the stored attribute list. Populate runs a user search and fills the grid. Ticks live in a
 * "Select" cell, and SetViewFlag copies them into a "C_DATA" cell, which is the one the import
 * reads. ReadAD then builds a table of the ticked rows, passes each one to AddNewUser, creates
 * missing departments, and advances the progress bar given to the first constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using AppLib.lib;
using AppLib.IngressLib;
using AppLib.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using TreeViewHelpers;

namespace Ingress.User
{
    public partial class ReadFromAD : UserControl
    {
        /// <summary>
        /// Shared items source for all seven mapping combos. PopulateComboBox replaces it, and its
        /// first entry is blank so that a field can be left unmapped.
        /// </summary>
        private List<ADColumn> lstAD = new List<ADColumn>();
        /// <summary>
        /// Has the same shape as DependencyObject.SetValue, so ReadAD can hand the progress bar's
        /// SetValue to Dispatcher.Invoke.
        /// </summary>
        private delegate void ProgressValueSetter(DependencyProperty dp, Object value);
        /// <summary>
        /// Name of the key held down in the grid. KeyDown sets it and KeyUp clears it to "", and
        /// gridControl1_MouseDown chooses its branch from it.
        /// </summary>
        private String pressedKey = String.Empty;
  
        /// <summary>
        /// Reset at the start of each ReadAD. AddNewUser adds one to the first after each
        /// successful insert and to the second after each successful update.
        /// </summary>
        private int intUserInserted = 0;
        private int intUserUpdated = 0;
        private ProgressBarEdit barProgress;
        public string sUserID = string.Empty;
        public string sUsername = string.Empty;
        public string sFirstName = string.Empty;
        public string sLastName = string.Empty;
        public string sDepartment = string.Empty;
        public string sEmployeeID = string.Empty;

        /// <summary>
        /// Directory attribute names, fetched once when the control is built. GetMappingUserInfo
        /// makes one column per name, so any value chosen in a mapping combo must be one of these
        /// names, or the row lookup in PopulateDataGrid fails.
        /// </summary>
        private string[] userProperties = clsSQL.User_GetActiveDirectoryProperties(1);
        /// <summary>
        /// Result of CheckUserExistPreviously for the rows being imported. Any rows in it make
        /// ReadAD offer to purge audit records after the import.
        /// </summary>
        private DataTable dtExist;

        /// <summary>
        /// Ids picked in the purge dialog at the end of ReadAD. Audit data is deleted for each of
        /// them.
        /// </summary>
        public List<string> lSelectedUserTreeView = new List<string>();

        /// <summary>
        /// Use this constructor when ReadAD will be called, because ReadAD shows, sizes and
        /// advances barProgress.
        /// </summary>
        public ReadFromAD(ProgressBarEdit progressBarUser)
        {
            InitializeComponent();
            this.PopulateMultilingual();
            this.barProgress = progressBarUser;
        }

        /// <summary>
        /// Leaves barProgress unassigned. ReadAD uses barProgress, so it relies on the other
        /// constructor.
        /// </summary>
        public ReadFromAD()
        {
            InitializeComponent();
            this.PopulateMultilingual();
        }

        /// <summary>
        /// Sets every caption and grid column header through the translation lookup. It also loads
        /// the duty group combo, whose value AddNewUser later passes to the insert and update
        /// calls.
        /// </summary>
        public void PopulateMultilingual()
        {
            tblSelect.Text = clsFuncs.PopulateMultilangual("Select active directory client") + ":";
            btnBrowse.Content = clsFuncs.PopulateMultilangual("Browse");
            grp.Header = clsFuncs.PopulateMultilangual("AD Properties Map User (Required)");
            tblUserID.Text = clsFuncs.PopulateMultilangual("UserID") ;
            tblUsername.Text = clsFuncs.PopulateMultilangual("Username");
            tblName.Text = clsFuncs.PopulateMultilangual("Name");
            tblLName.Text = clsFuncs.PopulateMultilangual("LastName");
            tblCard.Text = clsFuncs.PopulateMultilangual("Card");
            tblDepartment.Text = clsFuncs.PopulateMultilangual("Department");
            tblEmployee.Text = clsFuncs.PopulateMultilangual("Employee ID");
            tblIssueDate.Text = clsFuncs.PopulateMultilangual("Issue Date");
            tblReplaceIssue.Text = clsFuncs.PopulateMultilangual("Replace Issue Date for the Updated Employee");

            tblGroup.Text = clsFuncs.PopulateMultilangual("Duty Group");
            tblReplaceGroup.Text = clsFuncs.PopulateMultilangual("Replace Duty Group for the Updated Employee");

            btnPopulate.Content = clsFuncs.PopulateMultilangual("Populate");
            tblStatus.Text = clsFuncs.PopulateMultilangual("Status") + " ";
            chkReplace.Content = clsFuncs.PopulateMultilangual("Replace Field for the Updated Employee");

            grcNo.Header = clsFuncs.PopulateMultilangual("No");
            grcUserID.Header = clsFuncs.PopulateMultilangual("UserID");
            grcUsername.Header = clsFuncs.PopulateMultilangual("Username");
            grcName.Header = clsFuncs.PopulateMultilangual("Name");
            grcLastName.Header = clsFuncs.PopulateMultilangual("Last Name");
            grcCardNum.Header = clsFuncs.PopulateMultilangual("Card");
            grcDepartment.Header = clsFuncs.PopulateMultilangual("Department");
            grcEmployeeID.Header = clsFuncs.PopulateMultilangual("Employee ID");

            // Roster entries are shown by hName and return hID as EditValue. Selecting index 0
            // means a group is chosen even if the operator never touches the combo.
            cboDutyGroup.ItemsSource = clsFuncs.List_GetAllRoster();
            cboDutyGroup.DisplayMember = "hName";
            cboDutyGroup.ValueMember = "hID";

            cboDutyGroup.SelectedIndex = 0;

            datIssueDate.IgnoreBlank = true;

        }

        /// <summary>
        /// Rebuilds the mapping list from the attribute table: DisplayName is what the operator
        /// sees, and Value is the column key used against the search results.
        /// </summary>
        public void PopulateComboBox()
        {
            lstAD = new List<ADColumn>();
            // Choosing this blank entry leaves the combo's text empty. PopulateDataGrid,
            // GetDataGridSelectedUser and AddNewUser all read empty text as "field not mapped".
            lstAD.Add(new ADColumn() { DisplayContent="" });

            using (DataTable dtUsersProperties = clsSQL.User_GetActiveDirectoryProperties())
            {
                foreach (DataRow dr in dtUsersProperties.Rows)
                {
                    lstAD.Add(new ADColumn() { DisplayContent = dr["DisplayName"].ToString(), ValueContent = dr["Value"].ToString() });
                }
            }
            
            
            // All seven combos are bound to the same list instance, so they always offer the same
            // choices.
            cboCardID.ItemsSource = lstAD;
            cboName.ItemsSource = lstAD;
            cboUsername.ItemsSource = lstAD;
            cboDepartment.ItemsSource = lstAD;
            cboUserID.ItemsSource = lstAD;
            cboEmployeeID.ItemsSource = lstAD;
            cboLName.ItemsSource = lstAD;

            // A combo's EditValue is therefore the attribute name, and PopulateDataGrid uses it as
            // a column name in the search-result table.
            cboUserID.DisplayMember = cboDepartment.DisplayMember = cboUsername.DisplayMember = cboName.DisplayMember = cboCardID.DisplayMember = cboEmployeeID.DisplayMember = cboLName.DisplayMember = "DisplayContent";
            cboUserID.ValueMember = cboDepartment.ValueMember = cboUsername.ValueMember = cboName.ValueMember = cboCardID.ValueMember = cboEmployeeID.ValueMember = cboLName.ValueMember = "ValueContent";
          
        }

        /// <summary>
        /// Turns the top and bottom panels on or off together, so a host can lock the whole form.
        /// </summary>
        public void EnabledController(Boolean isEnabled)
        {
            GridTop.IsEnabled = isEnabled;
            GridBottom.IsEnabled = isEnabled;
        }

        /// <summary>
        /// No user name or password is set, so with Secure authentication the bind uses the current
        /// process's Windows credentials. Callers dispose the entry.
        /// </summary>
        private static DirectoryEntry GetDirectoryEntry(string filePath)
        {
            DirectoryEntry directoryEntry = new DirectoryEntry();

            directoryEntry.Path = filePath;
            directoryEntry.AuthenticationType = AuthenticationTypes.Secure;

            return directoryEntry;
        }
     
        /// <summary>
        /// Runs only for a non-blank path. It enables the mapping controls, then clears and reloads
        /// them so that choices made for an earlier path do not carry over.
        /// </summary>
        private void InitiateController()
        {
            if (txtFileName.Text.Trim() != "")
            {
                cboCardID.IsEnabled = true;
                cboName.IsEnabled = true;
                cboLName.IsEnabled = true;
                cboUsername.IsEnabled = true;
                // The department mapping can only be set by an ADMIN role. For other roles it
                // stays empty, so ReadAD takes the department from the tree selection instead.
                cboDepartment.IsEnabled = (SystemSettings.UserRoleDepartment == "ADMIN") ? true : false;
                cboUserID.IsEnabled = true;
                cboEmployeeID.IsEnabled = true;
                datIssueDate.IsEnabled = true;
                cboDutyGroup.IsEnabled = true;
                
                ClearComboBox();
                PopulateComboBox();
             }
        }

        /// <summary>
        /// Empties the mapping text, resets duty group and issue date, and gives the grid a blank
        /// table, so rows from an earlier search disappear.
        /// </summary>
        private void ClearComboBox()
        {
            cboCardID.Text = string.Empty;
            cboDepartment.Text = string.Empty;
            cboEmployeeID.Text = string.Empty;
            cboLName.Text = string.Empty;
            cboName.Text = string.Empty;
            cboUserID.Text = string.Empty;
            cboUsername.Text = string.Empty;

            cboDutyGroup.SelectedIndex = 0;

            datIssueDate.DisplayDate(DateTime.Now);
            gridControl1.ItemsSource = new DataTable();
        }

        /// <summary>
        /// Copies each data row's Select value into its C_DATA cell. GetDataGridSelectedUser reads
        /// only C_DATA, so without this pass a tick would not be imported. It also counts ticked
        /// rows to decide the header checkbox state.
        /// </summary>
        protected void SetViewFlag()
        {
            int count = 0;
            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    // Visible indexes are turned into row handles, and group rows are skipped
                    // because they hold no user data.
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);

                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        Boolean isSelected = clsCommon.ToBoolean(gridControl1.GetCellValue(rowHandle, "Select"));
                        if (isSelected)
                        {
                            count = count + 1;
                            gridControl1.SetCellValue(rowHandle, "C_DATA", true);
                            // Each change is committed straight away so the grid view shows the
                            // new flag.
                            gridControl1.View.CommitEditing();
                        }
                        else
                        {
                            gridControl1.SetCellValue(rowHandle, "C_DATA", false);
                            gridControl1.View.CommitEditing();
                        }
                    }
                }

                // The header is ticked only when every visible row is ticked. For example, 5 of 5
                // gives ticked, 4 of 5 gives unticked, and an empty grid (0 of 0) also gives
                // unticked.
                if (count == gridControl1.VisibleRowCount && count > 0)
                    this.SetViewHeaderChecked(true);
                else
                    this.SetViewHeaderChecked(false);


            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.User", "SetViewFlag", ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the first column's header as a checkbox in the given state, and wires its
        /// mouse-down to ViewManager_MouseDown so a header click can tick or untick all rows.
        /// </summary>
        protected void SetViewHeaderChecked(Boolean status)
        {

            try
            {
                this.gridControl1.Columns[0].HeaderTemplate = ControlInvoker.SetHeaderCheck(status,this.ViewManager_MouseDown);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.User", "SetViewHeaderChecked", ex.ToString());
            }


        }
        /// <summary>
        /// Runs on mouse-down, so IsChecked is the state before the click. A ticked header clears
        /// C_DATA on all rows and unselects the grid; an unticked one sets C_DATA and selects every
        /// row. The Select cells are not changed here.
        /// </summary>
        private void ViewManager_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                
                CheckEdit chkEdit = sender as CheckEdit;

                if (chkEdit.IsChecked == true)
                {
                    SetingsFlag(false);
                    gridControl1.UnselectAll();
                }
                else
                {
                    SetingsFlag(true);
                    gridControl1.SelectAll();
                }

              
                gridControl1.View.CommitEditing();
                gridControl1.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.User", "ViewManager_MouseDown", ex.ToString());
            }
        }


      
        /// <summary>
        /// Writes one flag into C_DATA on every data row inside a single data-update batch. The
        /// finally block always ends the batch, so the grid is not left in update mode if a write
        /// throws.
        /// </summary>
        private void SetingsFlag(bool flag)
        {
            gridControl1.BeginDataUpdate();
            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);

                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        gridControl1.SetCellValue(rowHandle, "C_DATA", flag);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.User", "SetingsFlag", ex.ToString());
            }
            finally
            {
                gridControl1.EndDataUpdate();
            }
        }
        

        /// <summary>
        /// Builds the display table from the search results. Each grid column is filled from the
        /// attribute named by its mapping combo, and unmapped optional fields are filled with empty
        /// strings. Every row starts unticked. When UserIDFormat is not 1, only rows whose raw user
        /// id is all digits are kept. Any exception is swallowed, and the grid keeps what it showed
        /// before.
        /// </summary>
        private void PopulateDataGrid()
        {

            DataTable results = new DataTable();
            results.Columns.Add("No", typeof(int));
            results.Columns.Add("Select", typeof(bool));
            results.Columns.Add("UserID", typeof(string));
            results.Columns.Add("Username", typeof(string));
            results.Columns.Add("Name", typeof(string));
            results.Columns.Add("LastName", typeof(string));
            results.Columns.Add("CardNum", typeof(string));
            results.Columns.Add("Department", typeof(string));
            results.Columns.Add("EmployeeID", typeof(string));

            int rowNo = 1;
            Boolean hasInvalidUserID = false;

            try
            {
                using (DataTable dtADUserProp = GetMappingUserInfo())
                {
                    // User id and user name are always mapped, because btnPopulate_Click and
                    // ReadAD check them first. Their EditValue is read without the empty-text
                    // guard used for the other fields.
                    string keyUserID   = cboUserID.EditValue.ToString();
                    string keyUsername = cboUsername.EditValue.ToString();

                    // Empty display text means the blank entry was chosen, so the key is "" and
                    // the column is filled with empty strings below.
                    string keyName      = (cboName.DisplayText != string.Empty)          ? cboName.EditValue.ToString()         : "" ;
                    string keyLName     = (cboLName.DisplayText != string.Empty)         ? cboLName.EditValue.ToString()        : "" ;
                    string keyCard      = (cboCardID.DisplayText != string.Empty)        ? cboCardID.EditValue.ToString()       : "" ;
                    string keyDept      = (cboDepartment.DisplayText != string.Empty)    ? cboDepartment.EditValue.ToString()   : "" ;
                    string keyEmpID     = (cboEmployeeID.DisplayText != string.Empty)    ? cboEmployeeID.EditValue.ToString()   : "" ; 

                    foreach (DataRow dr in dtADUserProp.Rows)
                    {
                        DataRow drGrid = results.NewRow();

                        drGrid["No"] = rowNo;
                        drGrid["Select"] = false;
                        // A missing attribute arrives as DBNull and becomes an empty string.
                        // Present values go through the project's auto-correction for ids and user
                        // names.
                        drGrid["UserID"] = (dr[keyUserID] != DBNull.Value) ? clsFuncs.UserID_AutoCorrection(dr[keyUserID].ToString()) : string.Empty;
                        drGrid["Username"] = (dr[keyUsername] != DBNull.Value) ? clsFuncs.Username_AutoCorrection(dr[keyUsername].ToString()) : string.Empty;
                        // Mapped optional attributes are copied as they are, so a user without
                        // that attribute gets DBNull in the cell.
                        drGrid["Name"] = (keyName != "") ? dr[keyName] : string.Empty;
                        drGrid["LastName"] = (keyLName != "") ? dr[keyLName] : string.Empty;
                        drGrid["CardNum"] = (keyCard != "") ? dr[keyCard] : string.Empty;
                        drGrid["Department"] = (keyDept != "") ? dr[keyDept] : string.Empty;
                        drGrid["EmployeeID"] = (keyEmpID != "") ? dr[keyEmpID] : string.Empty;

                        // Format 1 accepts any user id. Any other format keeps only rows whose raw
                        // directory value passes String_IsDigitsOnly, and the rest set
                        // hasInvalidUserID so one message appears after the loop.
                        if (SystemSettings.UserIDFormat == 1)
                        {
                            results.Rows.Add(drGrid);
                        }
                        else
                        {
                            if (clsCommon.String_IsDigitsOnly(dr[keyUserID].ToString()))
                            {
                                results.Rows.Add(drGrid);
                            }
                            else
                            {
                                hasInvalidUserID = true;
                            }
                        }

                        // rowNo also counts dropped rows, so stored No values can skip numbers.
                        // For example, 3 results with the second dropped store 1 and 3, but the
                        // display handler shows row positions instead.
                        rowNo++;
                    }

                    gridControl1.BeginDataUpdate();
                    gridControl1.ItemsSource = results;
                    gridControl1.EndDataUpdate();

                    gridControl1.View.CommitEditing();
                    gridControl1.Focus();

                    // All new rows start unticked, so the header is reset to match.
                    SetViewHeaderChecked(false);
                    if (hasInvalidUserID)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please select only UserID with number format."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    
                }
            }
            catch
            {
            }
        }

      
        /// <summary>
        /// Makes one string column per entry in userProperties and adds one row per search result.
        /// Only attributes in that list are copied, and only the first value of each. Attributes a
        /// user lacks stay DBNull. If the search throws, the table built so far is returned, which
        /// may be empty.
        /// </summary>
        private DataTable GetMappingUserInfo()
        {
            DataTable results = new DataTable();

            try
            {
                foreach (string sColumn in userProperties)
                {
                    results.Columns.Add(sColumn, typeof(string));
                }

                using (DirectoryEntry entry = GetDirectoryEntry(txtFileName.Text))
                using (DirectorySearcher mySearcher = new DirectorySearcher(entry))
                {
                    // In Active Directory, computer objects also carry the user object class, so
                    // this filter can return them too.
                    mySearcher.Filter = ("(objectClass=user)");
                    // Setting a page size makes the searcher use paged results, so more entries
                    // than the server's single-query limit are returned, fetched 1000 at a time.
                    mySearcher.PageSize = 1000;

                    using (SearchResultCollection searchResults = mySearcher.FindAll())
                    {
                        foreach (SearchResult sr in searchResults)
                        {
                            DataRow drDest = results.NewRow();

                            foreach (string sColumn in userProperties)
                            {
                                if (sr.Properties.Contains(sColumn))
                                {
                                    // Multi-valued attributes contribute only their first value.
                                    drDest[sColumn] = sr.Properties[sColumn][0];
                                }
                            }

                            results.Rows.Add(drDest);
                        }
                    }
                }
            }
            catch
            {

            }

            return results;
        }

        /// <summary>
        /// Imports the ticked grid rows. It returns the result of the last row that reached
        /// AddNewUser; rows skipped before that point leave the result unchanged, and it is false
        /// when no row got that far. Rows written before an exception stay written, because nothing
        /// here rolls them back.
        /// </summary>
        public Boolean ReadAD()
        {
            if (cboUserID.Text.Trim() == "" || cboUsername.Text.Trim() == "")
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please input the UserID & UserName for User Mapping."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            intUserInserted = 0;
            intUserUpdated = 0;
            Boolean res = false;

            string KeepUserInfo = string.Empty;
            string KeepEmployeeInfo = string.Empty;
            string CardNo = string.Empty;
            int i = 1;

            try
            {
                ProgressValueSetter updatePbDelegate = null;

                using (DataTable dtUserDataGridSelected = GetDataGridSelectedUser())
                {
                    if (dtUserDataGridSelected.Rows.Count == 0)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please select at least 1 user to be updated."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return false;
                    }

                    // Checked against a copy of the selected rows, before any writes, so the purge
                    // prompt at the end covers users who existed before this import.
                    dtExist = cls_dbms.CheckUserExistPreviously(dtUserDataGridSelected.Copy());
                    
                    barProgress.Visibility = Visibility.Visible;
                    // The maximum is the number of selected rows, and each row sets the value to
                    // its 1-based position.
                    barProgress.Maximum = dtUserDataGridSelected.Rows.Count;

                    foreach (DataRow dr in dtUserDataGridSelected.Rows)
                    {
                        DateTime IssueDate = datIssueDate.DateTime;
                        updatePbDelegate = new ProgressValueSetter(barProgress.SetValue);
                        // Invoking at Background priority on the UI dispatcher lets pending render
                        // work run first, so the bar repaints while this loop holds the UI thread.
                        this.Dispatcher.Invoke(DispatcherPriority.Background, updatePbDelegate,
                            ProgressBarEdit.ValueProperty, (Double)i);

                        KeepUserInfo = (cboName.Text.Trim() != "") ? "1" : string.Empty;
                        KeepUserInfo += (cboLName.Text.Trim() != "") ? "1" : string.Empty;

                        if (chkReplaceIssue.IsChecked == true)
                            KeepUserInfo += (datIssueDate.DisplayDateTime.Trim() != "") ? "1" + IssueDate.ToString("yyyy-MM-dd") + "0" : string.Empty;
                        KeepEmployeeInfo = (cboEmployeeID.Text.Trim() != "") ? "1" : KeepEmployeeInfo;

                        // Leading zeros are stripped, so "000123" becomes "123". With the card
                        // field mapped, a card value that is empty or all zeros leaves CardNo empty,
                        // and that row creates or updates no user. The face count call below still
                        // runs for every row, including skipped ones.
                        CardNo = dr.Table.Columns.Contains("CardNo") ? dr["CardNo"].ToString().TrimStart(new Char[] { '0' }) : string.Empty;

                        // A row is imported when the card field is not mapped, or when its card
                        // value is non-empty after stripping leading zeros.
                        if (CardNo != string.Empty || !dr.Table.Columns.Contains("CardNo"))
                        {
                            string userName = dr["Username"].ToString();

                            // User names are cut to their first 26 characters. For example, a
                            // 30-character name keeps characters 1 to 26, while the non-empty
                            // check below still tests the full value.
                            if(userName.Length > 26 )
                            {
                                userName = userName.Substring(0, 26);
                            }

                            if (dr["Username"].ToString() != "" && dr["UserID"].ToString() != "")
                            {
                                // With a department mapped and present, an existing department is
                                // looked up by name and a missing one is created. A department id
                                // of 0 from either path means the row is not imported.
                                if (cboDepartment.Text.Trim() != "" && dr["Dept"].ToString() != "")
                                {
                                    if (!clsSQL.Department_CheckDepartmentExisted(dr["Dept"].ToString()))
                                    {
                                        int deptID = InsertDepartment(dr);

                                        if (deptID != 0)
                                        {
                                            res = AddNewUser(userName, dr["UserID"].ToString(), deptID, IssueDate, dr, KeepUserInfo, KeepEmployeeInfo);
                                        }
                                    }
                                    else
                                    {
                                        int deptID = clsSQL.Department_GetDeptID(dr["Dept"].ToString());

                                        if (deptID != 0)
                                        {
                                            res = AddNewUser(userName, dr["UserID"].ToString(), deptID, IssueDate, dr, KeepUserInfo, KeepEmployeeInfo);

                                        }
                                    }
                                }
                                else
                                {
                                    // Without a department value, Manager_x86 takes the id from
                                    // the first element of the selected tree node's tag. When that
                                    // id is "0", ADMIN gets 0 and other roles get their first role
                                    // department. Other modules pass 0.
                                    int iDept = 0;
                                    if (SystemSettings.ModuleName == "Manager_x86")
                                    {
                                        if (((object[])MainWindow.selectedNode.Tag)[0].ToString() == "0")
                                            iDept = (SystemSettings.UserRoleDepartment == "ADMIN") ? clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0]) : clsCommon.ToInt(clsFuncs.Get_UserRoles_FirstDepartment());
                                        else
                                            iDept = clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0]);
                                    }

                                    res = AddNewUser(userName, dr["UserID"].ToString(), iDept, IssueDate, dr, KeepUserInfo, KeepEmployeeInfo);

                                }
                            }
                        }

                        //Update Face Recognition User Count
                        clsFuncs.CountFPFaceUser(CardNo);

                        i++;
                    }
                }

                barProgress.Visibility = Visibility.Hidden;

                
                // Only the Launcher module runs this UserManagement call after the import.
                if (SystemSettings.ModuleName == "Launcher")
                {
                    UserManagement um = new UserManagement();
                    um.StoreUserDetailsCallPanel("CHECK", "1");
                }

                // Offers to purge audit data for users found in dtExist. Deletion runs only if the
                // operator answers Yes and the purge dialog returns true, and it covers only the
                // ids picked in that dialog.
                if (dtExist.Rows.Count > 0)
                {
                    wMessageBox result = new wMessageBox(clsFuncs.PopulateMultilangual("There is User Audit record existed for this user. Do you purge it as well?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.None);
                    result.ShowDialog();

                    if (result.Result == MessageBoxResult.Yes)
                    {
                        WinMultiplePurge winUpdate = new WinMultiplePurge(dtExist);

                        if (winUpdate.ShowDialog() == true)
                        {

                            lSelectedUserTreeView = winUpdate.lSelectedTreeView;

                            foreach (string sUserID in lSelectedUserTreeView)
                            {
                                cls_dbms.DeleteUserAuditData(sUserID);
                            }
                        }
                    }
                }

                return res;
            }
            catch(Exception ex)
            {
                // Logs the exception, hides the progress bar and returns false.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.User", "ReadAD", ex.ToString());
                barProgress.Visibility = Visibility.Hidden;
                return false;
            }
        }

        /// <summary>
        /// Builds the import table from rows whose C_DATA cell is true. UserID and Username are
        /// always present. The other columns are added only when their mapping combo has text, and
        /// the five boolean flags record which columns were added. ReadAD uses the presence of
        /// CardNo and Dept to tell whether cards and departments were mapped.
        /// </summary>
        private DataTable GetDataGridSelectedUser()
        {
            Boolean isPhotoEmpty = false;
            Boolean isAvatarEmpty = false;
            Boolean isVideoEmpty = false;
            Boolean isAutoMonitorEmpty = false;
            Boolean isAutoMonitorSizeEmpty = false;

            DataTable dt = new DataTable();
            dt.Columns.Add("UserID");
            dt.Columns.Add("Username");

            try
            {
                if (cboName.Text != string.Empty)
                {
                    dt.Columns.Add("Name");
                    isPhotoEmpty = true;
                }
                if (cboLName.Text != string.Empty)
                {
                    dt.Columns.Add("LastName");
                    isAvatarEmpty = true;
                }
                if (cboCardID.Text != string.Empty)
                {
                    // The grid column CardNum is stored as CardNo, and Department is stored as
                    // Dept below. Those are the names ReadAD and AddNewUser read.
                    dt.Columns.Add("CardNo");
                    isVideoEmpty = true;
                }
                if (cboDepartment.Text != string.Empty)
                {
                    dt.Columns.Add("Dept");
                    isAutoMonitorEmpty = true;
                }
                if (cboEmployeeID.Text != string.Empty)
                {
                    dt.Columns.Add("EmployeeID");
                    isAutoMonitorSizeEmpty = true;
                }

                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);

                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        bool checker = Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "C_DATA"));

                        if (checker == true)
                        {
                            DataRow dr = dt.NewRow();

                            // Values come from the cells' display text, so what the grid shows is
                            // what gets imported.
                            dr["UserID"] = gridControl1.GetCellDisplayText(rowHandle, "UserID").ToString();
                            dr["Username"] = gridControl1.GetCellDisplayText(rowHandle, "Username").ToString();

                            if (isPhotoEmpty) dr["Name"] = gridControl1.GetCellDisplayText(rowHandle, "Name").ToString();
                            if (isAvatarEmpty) dr["LastName"] = gridControl1.GetCellDisplayText(rowHandle, "LastName").ToString();
                            if (isVideoEmpty) dr["CardNo"] = gridControl1.GetCellDisplayText(rowHandle, "CardNum").ToString();
                            if (isAutoMonitorEmpty) dr["Dept"] = gridControl1.GetCellDisplayText(rowHandle, "Department").ToString();
                            if (isAutoMonitorSizeEmpty) dr["EmployeeID"] = gridControl1.GetCellDisplayText(rowHandle, "EmployeeID").ToString();



                            dt.Rows.Add(dr);
                        }
                    }

                }
            }
            catch
            {

            }
            return dt;
        }

        /// <summary>
        /// The cardID parameter receives the row's user id from ReadAD and is used as the user key
        /// after stripping leading zeros, so "007" becomes "7". A new key is inserted and then
        /// filled with the mapped fields, and a card is set if mapped. An existing key is updated
        /// only when chkReplace is unticked. Any exception returns false.
        /// </summary>
        private Boolean AddNewUser(string userName, string cardID, int deptID, DateTime datIssue, DataRow drADUser, string keepInfo, string keepEmployeeInfo)
        {
            Boolean status = true;

            Boolean chkName = false;
            Boolean chkLName = false;
            Boolean chkIssue = false;
            Boolean chkEmployeeID = false;
            Boolean chkGroup = false;
            Boolean chkDept = false;

            String name = string.Empty;
            String lname = string.Empty;
            String employeeID = string.Empty;

            String para2 = string.Empty;

            try
            {
                cardID = cardID.TrimStart(new Char[] { '0' });

                
                chkName = cboName.Text.Trim() != "";
                chkLName = cboLName.Text.Trim() != "";
                chkDept = cboDepartment.Text.Trim() != "";

                // IsChecked == false is true only for an unticked box, so a null three-state value
                // also skips updates to existing users.
                bool chkT = chkReplace.IsChecked == false;

                // The issue date and duty group are written only when their replace boxes are
                // ticked and the control has text. For an existing user, department is written
                // only when a department is mapped.
                if (chkReplaceIssue.IsChecked == true)
                    chkIssue = datIssueDate.DisplayDateTime.Trim() != "";
                chkEmployeeID = cboEmployeeID.Text.Trim() != "";
                if (chkReplaceGroup.IsChecked == true)
                    chkGroup = cboDutyGroup.Text.Trim() != "";
                if (!clsSQL.User_CheckUserExisted(cardID))
                {
                    // A failed insert returns false and skips the field update, card and log
                    // steps.
                    status = clsSQL.User_InsertUserInfo(cardID, userName, string.Empty, 0, true, deptID.ToString(), cboDutyGroup.EditValue.ToString());

                    if (status)
                    {
                        intUserInserted += 1;

                        name = (cboName.Text != string.Empty) ? drADUser["Name"].ToString() : string.Empty;
                        lname = (cboLName.Text != string.Empty) ? drADUser["LastName"].ToString() : string.Empty;
                        employeeID = (cboEmployeeID.Text != string.Empty) ? drADUser["EmployeeID"].ToString() : string.Empty;
                        

                        // For a new user, group and department were already set by the insert, so
                        // their replace flags are passed as false.
                        if (clsSQL.User_UpdateUserRead(cardID, chkName, chkLName, chkIssue,chkEmployeeID, false, false,userName, name, lname, employeeID, datIssue.ToString("yyyy-MM-dd"), "", ""))
                        {
                            if (cboCardID.Text != "")
                            {

                                // The raw card value, with its leading zeros, is written only if
                                // this check returns false. If it returns true, the card is left
                                // as it is while the user is still counted and logged.
                                if (!clsSQL.User_CheckCardNoExisted(cardID, drADUser["CardNo"].ToString(), ref para2))
                                {

                                    if (clsSQL.User_UpdateCardNo(cardID, drADUser["CardNo"].ToString()))
                                    {
                                        clsFuncs.InsertCardClientLog(cardID, userName, drADUser["CardNo"].ToString(), string.Empty);

                                    }

                                }
                            }

                            clsFuncs.InsertUserClientLog(cardID, userName, "Read from AD");

                        }
                    }

                }
                else
                {
                    if (chkT)
                    {
                        // Without a department mapping, the stored department is read back and
                        // passed in, so the update does not move the user.
                        if (cboDepartment.Text == "")
                        {
                            deptID = clsCommon.ToInt(clsSQL.User_GetSingleRecord(cardID, "Department"));
                        }

                        name = (cboName.Text != string.Empty) ? drADUser["Name"].ToString() : string.Empty;
                        lname = (cboLName.Text != string.Empty) ? drADUser["LastName"].ToString() : string.Empty;
                        employeeID = (cboEmployeeID.Text != string.Empty) ? drADUser["EmployeeID"].ToString() : string.Empty;


                        status = clsSQL.User_UpdateUserRead(cardID, chkName, chkLName, chkIssue, chkEmployeeID, chkGroup, chkDept, userName, name, lname, employeeID, datIssue.ToString("yyyy-MM-dd"), cboDutyGroup.EditValue.ToString(), deptID.ToString());

                        if (status)
                        {
                            intUserUpdated += 1;
                            clsFuncs.InsertUserClientLog(cardID, userName, "Update from AD");


                            if (cboCardID.Text != "")
                            {

                                if (!clsSQL.User_CheckCardNoExisted(cardID, drADUser["CardNo"].ToString(), ref para2))
                                {

                                    if (clsSQL.User_UpdateCardNo(cardID, drADUser["CardNo"].ToString()))
                                    {
                                        clsFuncs.InsertCardClientLog(cardID, userName, drADUser["CardNo"].ToString(), string.Empty);

                                    }

                                }
                            }
                        }


                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.User", "AddNewUser", ex.ToString());
                return false;
            }



            return status;
        }

        /// <summary>
        /// Creates the department named in the row and returns its new id, or 0 when creation fails
        /// or throws. In Manager_x86, a selected tree node with a non-"0" id becomes the parent,
        /// and the full name is built as the node's name, then "-&gt;", then the department.
        /// Otherwise the department is created at top level with parent "0".
        /// </summary>
        private int InsertDepartment(DataRow drADUser)
        {
            int deptID = 0;
            try
            {
                if (SystemSettings.ModuleName == "Manager_x86")
                { 
                     if (((object[])MainWindow.selectedNode.Tag)[0].ToString() != "0")
                     {
                        deptID = clsSQL.Department_Create(drADUser["Dept"].ToString(), ((object[])MainWindow.selectedNode.Tag)[0].ToString().Trim(), ControlInvoker.Get_DeptName(MainWindow.UserTreeView) + "->" + drADUser["Dept"]?.ToString());
                     }
                     else
                     {
                        deptID = clsSQL.Department_Create(drADUser["Dept"].ToString(), 0.ToString(), drADUser["Dept"].ToString());
                     }
                }
                else
                {
                    deptID = clsSQL.Department_Create(drADUser["Dept"].ToString(), 0.ToString(), drADUser["Dept"].ToString());
                }


                // Only a non-zero id is logged, with the row's user name recorded as the actor.
                if (deptID != 0)
                {
                    string sUsername = drADUser["Username"].ToString();

                    string logDesc = deptID.ToString() + " Department name: " + drADUser["Dept"].ToString() + " has been created";

                    clsFuncs.WriteClientUserLog("Department", logDesc, "", "LOG NAME: GRDEPT", "", sUsername);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.User","", ex.ToString());
            }
            return deptID;
        }
        
        /// <summary>
        /// Tests the path by running a search with the searcher's default filter, which matches any
        /// object. Only a non-empty result shows success and enables mapping. Zero results leave
        /// the "Connecting" text, and an exception shows the failure text. The cursor is restored
        /// in every case.
        /// </summary>
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            if(txtFileName.Text == "")
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Active Directory Path is required."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            try
            {
                this.Cursor = Cursors.Wait;

               
                tblStatus.Visibility = tblStatusDesc.Visibility = System.Windows.Visibility.Visible;
                tblStatusDesc.Text = clsFuncs.PopulateMultilangual("Connecting, please wait...");
                
                using (DirectoryEntry entry = GetDirectoryEntry(txtFileName.Text))
                using (DirectorySearcher mySearcher = new DirectorySearcher(entry))
                {
                    SearchResultCollection results = mySearcher.FindAll();
                    
                    if(results.Count > 0)
                    {
                        tblStatusDesc.Text = clsFuncs.PopulateMultilangual("Success connected...");
                        InitiateController();
                    }
                   
                }
            }
            catch
            {
                tblStatusDesc.Text = clsFuncs.PopulateMultilangual("Fail connected...");
            }
            
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Checks the user id mapping and the user name mapping separately, each with its own
        /// message, before filling the grid.
        /// </summary>
        private void btnPopulate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (cboUserID.Text.Trim() == "")
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please input the UserID for User Mapping."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                if (cboUsername.Text.Trim() == "")
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please input the UserName for User Mapping."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                PopulateDataGrid();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.User", "btnPopulate_Click", ex.ToString());
            }
        }

        
        /// <summary>
        /// Opens the winSample dialog modally, and any exception from it is ignored.
        /// </summary>
        private void SaveReferenceData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                winSample w = new winSample();
                w.ShowDialog();
            }
            catch
            {

            }
        }

        #region Pervasive Function


        /// <summary>
        /// Updates Select from the key held during the click, then always calls SetViewFlag so
        /// C_DATA follows. A "MOUSE_LEFT" or "MOUSE_RIGHT" value flips the focused row. A "SHIFT"
        /// or "CONTROL" value first clears every row and then ticks the grid's selected rows. Any
        /// other value only resyncs. The finally block ends the data update started at the top and
        /// commits edits.
        /// </summary>
        private void gridControl1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                gridControl1.BeginDataUpdate();
                if (pressedKey != "")
                {

                    int iRowHandle = gridControl1.View.FocusedRowHandle;
                    int icounter = 0;

                    Boolean isChecked = clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue("Select"));
                    if (pressedKey == "MOUSE_LEFT" || pressedKey == "MOUSE_RIGHT")
                    {
                        gridControl1.SetFocusedRowCellValue("Select", !isChecked);
                    }
                    else if (pressedKey == "SHIFT" || pressedKey == "CONTROL")
                    {
                        for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                        {
                            int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);

                            if (!gridControl1.IsGroupRowHandle(rowHandle))
                            {
                                gridControl1.SetCellValue(rowHandle, "Select", false);
                            }
                        }

                        foreach (System.Data.DataRowView dr in gridControl1.SelectedItems)
                        {
                            dr["Select"] = true;
                            icounter++;
                        }

                    }
                }
                SetViewFlag();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Ingress.User", "gridControl1_MouseDown", ex.ToString());
            }
            finally
            {
                this.gridControl1.EndDataUpdate();
                gridControl1.View.CommitEditing();
            }
        }

        private void gridControl1_KeyUp(object sender, KeyEventArgs e)
        {
            // Clearing on release makes the next plain click skip the key-based branches.
            pressedKey = "";
        }

        private void gridControl1_KeyDown(object sender, KeyEventArgs e)
        {
            // Stores the WPF Key enum name of the pressed key.
            pressedKey = e.Key.ToString();
        }

        /// <summary>
        /// Shows RowHandle + 1 instead of the stored No, so row handle 0 shows "1", and gaps left
        /// by dropped rows are not visible.
        /// </summary>
        private void gridControl1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {

            if (e.Column.FieldName == "No")
                e.DisplayText = (e.RowHandle + 1).ToString();

        }

        /// <summary>
        /// Sorts CardNum first by length and then by string comparison for equal lengths, so
        /// all-digit values sort as numbers. For example, "99" comes before "100" because it is
        /// shorter, and "123" before "124" by text. Other columns keep the default sort because
        /// Handled stays false.
        /// </summary>
        private void gridControl1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName == "CardNum")
            {
                e.Handled = true;
                string s1 = e.Value1.ToString();
                string s2 = e.Value2.ToString();

                if (s1.Length > s2.Length)
                    e.Result = 1;
                else
                {
                    if (s1.Length == s2.Length)
                        e.Result = Comparer.Default.Compare(s1, s2);
                    else
                        e.Result = -1;
                }
            }
        }

        /// <summary>
        /// Resyncs C_DATA and the header state whenever the header checkbox raises Checked.
        /// </summary>
        private void Header_Checked(object sender, RoutedEventArgs e)
        {
      
             SetViewFlag();
        }

        #endregion   
    }
}
