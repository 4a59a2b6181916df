/*
 * Lists local users in a DevExpress grid, filters them with a department tree, and marks which
 * users already appear in a user list fetched from a cloud service. Both constructors run the same
 * sequence. They build the schema of the master table `dTable`, set localized labels, and set the
 * two upload checkboxes from stored cloud logins. They then load users into `dTable`, build the
 * tree, and fill the grid with either the selected department or a passed-in selection. `dTable`
 * holds every loaded user, `dGridSourcebk` holds whatever the grid currently shows, and
 * `dGridSource` holds the cloud IDs with their status. Tree clicks, the header check-all and
 * mouse/keyboard handlers rebuild or re-check grid rows, and status messages go to the hosted log
 * control on the UI thread.
 */
using AppLib.Data;
using AppLib.Data.api;
using AppLib.Data.model;
using AppLib.lib;
using Ingressus;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Editors;
using DevGridControl = DevExpress.Xpf.Grid.GridControl;
using DevGridColumn = DevExpress.Xpf.Grid.GridColumn;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for ExportToCloud.xaml
    /// </summary>
    /// 
    public partial class ExportToCloud : UserControl
    {

        /// <summary>
        /// Matches the signature of `ShowCurrentUpdateStatus`, so that method can queue itself on
        /// the dispatcher when it is called from a background thread.
        /// </summary>
        delegate void StatusUpdateHandler(string sTarget, string sMessage, bool isError, StringBuilder stringBuilder);

        /// <summary>
        /// Master list of loaded users. Each constructor replaces it with its own schema; the
        /// initializers refill it, and the tree builder and the department and time filters read
        /// from it.
        /// </summary>
        DataTable dTable = new DataTable();
        /// <summary>
        /// Cloud user list with one row per ID, holding a string `UserId` and an int `Status`. It
        /// is replaced only by the parameterless initializer, and rows are looked up in it by
        /// `FunCardID`.
        /// </summary>
        DataTable dGridSource = new DataTable();
        /// <summary>
        /// The table currently bound to the grid; every place that sets `gridControl1.ItemsSource`
        /// to a table also stores it here. The photo checkbox handler rebuilds the grid from it.
        /// </summary>
        DataTable dGridSourcebk = new DataTable();
        /// <summary>
        /// Log control shown inside `windowsFormsHost2`; `ShowCurrentUpdateStatus` writes every
        /// message line to it.
        /// </summary>
        Log log = new Log("AddNewEmp");
        /// <summary>
        /// Name of the key held down while the grid has focus, or empty after key-up; the
        /// mouse-down handler uses it to decide how clicks change the checkboxes.
        /// </summary>
        private string _strbtnPress = String.Empty;
        /// <summary>
        /// Options for the time filter combo, loaded once by `GetUserRecent`.
        /// </summary>
        private List<UserRecentAdded_Model> arrUserRecentList = new List<UserRecentAdded_Model>();
        /// <summary>
        /// Set to the tree item whose checkbox was last clicked.
        /// </summary>
        private TreeViewItem _oldSelected = new TreeViewItem();

        /// <summary>
        /// Collects the lines of messages reported with `isError` set; `TA_Login` passes it when a
        /// login fails.
        /// </summary>
        StringBuilder sbExportSoftLog = new StringBuilder();
        #region **** Initialize TA OU Tree View  ****
        /// <summary>
        /// Builds the full view for the department selected in the main window.
        /// `SetCloudAccountCheckBoxProperty` must run before any row is created, because
        /// `PopulateFieldValidation` reads the two upload checkboxes when it scores each row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExportToCloud()
        {
            // Must run first: every later step touches controls declared in the XAML.
            InitializeComponent();

            // The schema has no `GroupID` column, unlike the other constructor; the row copies in
            // `Select_Child_Node` and `SelectDepartmentWithoutAccess` address columns by name, so
            // their order does not matter.
            dTable = new DataTable();
            dTable.Columns.Add("CheckboxColumn", typeof(bool));
            dTable.Columns.Add("DepartmentID", typeof(int));
            dTable.Columns.Add("DepartmentName", typeof(string));
            dTable.Columns.Add("FunCardID", typeof(string));
            dTable.Columns.Add("Title", typeof(string));
            dTable.Columns.Add("Name", typeof(string));
            dTable.Columns.Add("GenderId", typeof(string));
            dTable.Columns.Add("Email", typeof(string));
            dTable.Columns.Add("MobileNo", typeof(string));
            dTable.Columns.Add("MobileNo2", typeof(string));
            dTable.Columns.Add("ExpiryDate", typeof(DateTime));
            dTable.Columns.Add("LastUpdate", typeof(DateTime));
            dTable.Columns.Add("isValid", typeof(int));
            dTable.Columns.Add("userIsValid", typeof(int));
            dTable.Columns.Add("fCardStatus", typeof(int));
            // Expression column: it is computed from `userIsValid<>1`, so it reads as 1 for rows
            // whose `userIsValid` is anything other than 1. `SelectAll(false)` leaves those rows
            // checked.
            dTable.Columns.Add("TA_User_Status", typeof(int), "userIsValid<>1");
            dTable.Columns.Add("TA_User_Status_ToolTips", typeof(string));
            dTable.Columns.Add("CheckState", typeof(int));

            GetUINameByLanguage();
            // Fills the time combo and sets its value to 0, the "all time" option of
            // `cboTimeOption_EditValueChanged`.
            GetUserRecent();

            windowsFormsHost2.Child = log;

            SetCloudAccountCheckBoxProperty();

            // Fills `dTable` so the tree builder receives user rows. `IntializeTA_OU1` then clears
            // and reloads it with cloud status. Because that method is `async void`, the
            // constructor returns before the cloud list arrives, and the grid is bound only after
            // the await completes.
            GetCloud_GetUser_New();
            GenerateTreeView();

            IntializeTA_OU1();

        }

        /// <summary>
        /// Builds the view for a given set of users: only rows whose `FunCardID` appears in
        /// `dTableParameter` are shown. The time filter is hidden because the grid holds a fixed
        /// selection rather than the whole `dTable`.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExportToCloud(DataTable dTableParameter)
        {
            InitializeComponent();

            dTable = new DataTable();
            dTable.Columns.Add("CheckboxColumn", typeof(bool));
            dTable.Columns.Add("FunCardID", typeof(string));
            dTable.Columns.Add("DepartmentID", typeof(int));
            dTable.Columns.Add("DepartmentName", typeof(string));
            dTable.Columns.Add("Title", typeof(string));
            dTable.Columns.Add("Name", typeof(string));
            dTable.Columns.Add("GenderId", typeof(string));
            dTable.Columns.Add("Email", typeof(string));
            dTable.Columns.Add("MobileNo", typeof(string));
            dTable.Columns.Add("MobileNo2", typeof(string));
            dTable.Columns.Add("GroupID", typeof(string));
            dTable.Columns.Add("ExpiryDate", typeof(DateTime));
            dTable.Columns.Add("LastUpdate", typeof(DateTime));
            dTable.Columns.Add("isValid", typeof(int));
            dTable.Columns.Add("userIsValid", typeof(int));
            dTable.Columns.Add("fCardStatus", typeof(int));
            dTable.Columns.Add("TA_User_Status", typeof(int), "userIsValid<>1");
            dTable.Columns.Add("TA_User_Status_ToolTips", typeof(string));
            dTable.Columns.Add("CheckState", typeof(int));

            GetUINameByLanguage();
            GetUserRecent();

            // Setting the height to 0 and collapsing the control both remove the time combo and
            // its caption from the layout.
            cboTimeOption.Height = 0;
            tblUserRecent.Height = 0;
            cboTimeOption.Visibility = Visibility.Collapsed;
            tblUserRecent.Visibility = Visibility.Collapsed;
            SetCloudAccountCheckBoxProperty();
            windowsFormsHost2.Child = log;
            GetCloud_GetUser_New();
            GenerateTreeView();
            // The synchronous overload is used here; it reads `dGridSource` but does not fetch the
            // cloud list itself.
            IntializeTA_OU1(dTableParameter);
        }

        #endregion

        #region *** Method Declaration  ***
        /// <summary>
        /// To Handle User Interface Multilangual 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetUINameByLanguage()
        {

            // Every caption comes from the localization lookup `PopulateMultilangual` by key; the
            // keys are passed exactly as written.
            tblUserRecent.Text = clsFuncs.PopulateMultilangual("TS_AddUsersFingerPrintDevice_ATTENDTIME");
            grpLog.Header = clsFuncs.PopulateMultilangual("TS_AddUsersFingerPrintDevice_GROUP|Activities");

            grcNo.Header = clsFuncs.PopulateMultilangual("[SHORTNAME]No.");
            grcUserID.Header = clsFuncs.PopulateMultilangual("[ACCESS_CONTROL_SHORT]User ID|Short");
            grcName.Header = clsFuncs.PopulateMultilangual("[DEPT_USER_NAME]Name");
            grcDepartment.Header = clsFuncs.PopulateMultilangual("TS_AttendanceProccess_L2289");
            grcEmail.Header = clsFuncs.PopulateMultilangual("TS_AddUsersFingerPrintDevice_Email");
            grcMobile.Header = clsFuncs.PopulateMultilangual("TS_ImportDataStuff_Mobile1");
            grcMobile2.Header = clsFuncs.PopulateMultilangual("TS_ImportDataStuff_Mobile2");
            grcGender.Header = clsFuncs.PopulateMultilangual("TS_ImportDataStuff_Gender");
            grcExpiryDate.Header = clsFuncs.PopulateMultilangual("TS_LEAVE_ATTACHMENT_ExpiryDate");
            grcLastUpdate.Header = clsFuncs.PopulateMultilangual("LastUpdate");

            groupBox2.Header = clsFuncs.PopulateMultilangual("TS_EmployeeRegistration_GROUP|Department");
            tbluploadTA.Text = "     " + clsFuncs.PopulateMultilangual("Upload To Cloud Attendance");
            tbluploadVMS.Text = "     " + clsFuncs.PopulateMultilangual("Upload To Cloud Access Control");

            tblSearch.Text = clsFuncs.PopulateMultilangual("TS_AddUsersFingerPrintDevice_GROUP|Search");


        }

        /// <summary>
        /// Reloads `dTable` from the local user source and fetches the cloud user list once before
        /// the loop, so each row's cloud match is a lookup in memory. It then binds either all rows
        /// or one department's rows. As `async void`, it cannot be awaited; anything thrown after
        /// the await is still caught and logged by its own `catch`.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void IntializeTA_OU1()
        {
            try
            {
                // Clears first so the rows already added by `GetCloud_GetUser_New` are not
                // duplicated by this reload.
                dTable.Rows.Clear();
                bool isVMS;
                // The fourth element of the selected node's `Tag` array chooses the filter branch
                // below; only the exact string "Y" counts as true.
                isVMS = (MainWindow.selectedNode.Tag as object[])[3].ToString() == "Y" ? true : false;

                using (DataTable userdt = AppLib.Data.Function.GetIngressUser_Cloud())
                {
                    if (userdt != null && userdt.Rows.Count > 0)
                    {
                        // Fetched only when at least one local user exists, so an empty user
                        // source makes no network call.
                        dGridSource = await GetCloudUserList();

                        foreach (DataRow dr in userdt.Rows)
                        {
                            var datarow = dTable.NewRow();
                            datarow["DepartmentID"] = dr["DepartmentId"];
                            datarow["DepartmentName"] = dr["DepartmentName"];
                            datarow["FunCardID"] = dr["FunCardID"];
                            datarow["Title"] = dr["Title"];
                            // With `IsLastNameFirst` true, the name is `FirstName` then
                            // `LastName`, otherwise the reverse. `TrimEnd` drops the trailing
                            // space when the second part is empty; for example, "Ann" + " " + ""
                            // gives "Ann".
                            datarow["Name"] = AppLib.IngressLib.SystemSettings.IsLastNameFirst ? (dr["FirstName"].ToString() + " " + dr["LastName"].ToString()).TrimEnd(' ') : (dr["LastName"].ToString() + " " + dr["FirstName"].ToString()).TrimEnd(' ');
                            // Only a `Gender` of "1" gets the male label; any other value, empty
                            // included, gets the female label.
                            datarow["GenderId"] = dr["Gender"].ToString() == "1" ? clsFuncs.PopulateMultilangual("TS_Male") : clsFuncs.PopulateMultilangual("TS_Female");
                            datarow["Email"] = dr["Email"];
                            // `MobileNo` carries a status label rather than a phone number. It
                            // starts empty and is set below only for an active cloud match. The
                            // phone number goes to `MobileNo2`, and `JoinDate` fills `ExpiryDate`.
                            datarow["MobileNo"] = "";
                            datarow["MobileNo2"] = dr["TelephoneNo"];
                            datarow["ExpiryDate"] = dr["JoinDate"];
                            datarow["LastUpdate"] = dr["LastUpdate"];
                            datarow["isValid"] = clsCommon.ToInt(dr["isValid"]);
                            datarow["userIsValid"] = clsCommon.ToInt(dr["userIsValid"]);
                            // Runs after the fields it checks (department name, user ID, name,
                            // gender, email) are filled, and stores the returned 0 or 1 in the
                            // tooltip column.
                            datarow["TA_User_Status_ToolTips"] = PopulateFieldValidation(datarow);

                            // CheckState 1 only means the FunCardID, the user ID sent to the
                            // cloud, was found in dGridSource. fCardStatus and the MobileNo label
                            // additionally require that match's Status to be 1 (active).
                            DataRow[] foundRow = dGridSource.Select("UserId='" + dr["FunCardID"].ToString() + "'");
                            if (foundRow.Length > 0)
                            {
                                // A `Status` of 1 gives true; a match with `Status` 0, meaning a
                                // deleted user, gives false.
                                datarow["fCardStatus"] = (foundRow[0]["Status"].ToString() == "1") ? true : false;
                                datarow["MobileNo"] = (foundRow[0]["Status"].ToString() == "1") ? clsFuncs.PopulateMultilangual("TS_AddUsersFingerPrintDevice_ATTENDTIME") : "";
                                datarow["CheckState"] = 1; //isValid
                            }
                            else
                            {
                                datarow["fCardStatus"] = false;
                                datarow["MobileNo"] = "";
                                datarow["CheckState"] = 0;
                            }

                            dTable.Rows.Add(datarow);
                        }
                    }
                }
                // Department ID 0 shows every loaded user; any other ID shows only that
                // department.
                var currentDepartmentId = clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString());
                if (currentDepartmentId == 0)
                {
                    // Binding a copy detaches the grid from `dTable`, so later edits or clears of
                    // either do not reach the other.
                    using (var dTable_Copy = dTable.Copy())
                    {
                        gridControl1.ItemsSource = dGridSourcebk = dTable_Copy;
                        // A full reload starts with no rows checked, so the header check-all is
                        // drawn unchecked.
                        SetViewHeaderChecked(false);
                    }
                }
                else
                {
                    // Need show all user including sub dep if its TA
                    if (!isVMS)
                    {
                        // Both branches filter on the single department ID from the node tag, so
                        // `IN (x)` and `= x` match the same rows. If no row matches,
                        // `CopyToDataTable` throws, the `catch` logs it, and the grid keeps its
                        // previous source.
                        DataRow[] foundRows = dTable.Select("DepartmentID IN (" + clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()).ToString() + ")");
                        gridControl1.ItemsSource = dGridSourcebk = foundRows.CopyToDataTable();
                    }
                    else
                    {
                        DataRow[] foundRows = dTable.Select("DepartmentID = " + clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString()).ToString());
                        gridControl1.ItemsSource = dGridSourcebk = foundRows.CopyToDataTable();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; the grid keeps whatever it showed before.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "IntializeTA_OU1 ~ UploadUsersToCloud.cs", "IntializeTA_OU", ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the grid for a given selection without touching `dTable`. It sends the
        /// `FunCardID` values of `userSelectList` to `User_GetTransferList_Info_New`, builds each
        /// returned row as the other initializer does, and looks up cloud status in `dGridSource`
        /// as it stands. The photo checkbox handler calls it with the current grid table so every
        /// tooltip score is recomputed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void IntializeTA_OU1(DataTable userSelectList)
        {
            string sSelectedEmp = string.Empty;
            DataTable dtSelectList = new DataTable();
            try
            {
                // Same columns as the parameterless schema minus the `TA_User_Status` expression
                // column.
                dtSelectList.Columns.Add("CheckboxColumn", typeof(bool));
                dtSelectList.Columns.Add("DepartmentID", typeof(int));
                dtSelectList.Columns.Add("DepartmentName", typeof(string));
                dtSelectList.Columns.Add("FunCardID", typeof(string));
                dtSelectList.Columns.Add("Title", typeof(string));
                dtSelectList.Columns.Add("Name", typeof(string));
                dtSelectList.Columns.Add("GenderId", typeof(string));
                dtSelectList.Columns.Add("Email", typeof(string));
                dtSelectList.Columns.Add("MobileNo", typeof(string));
                dtSelectList.Columns.Add("MobileNo2", typeof(string));
                dtSelectList.Columns.Add("ExpiryDate", typeof(DateTime));
                dtSelectList.Columns.Add("LastUpdate", typeof(DateTime));
                dtSelectList.Columns.Add("isValid", typeof(int));
                dtSelectList.Columns.Add("userIsValid", typeof(int));
                dtSelectList.Columns.Add("fCardStatus", typeof(int));
                dtSelectList.Columns.Add("TA_User_Status_ToolTips", typeof(string));
                dtSelectList.Columns.Add("CheckState", typeof(int));

                // For rows with IDs A1 and B2, this gives " 'A1',  'B2'"; an empty table gives an
                // empty string.
                sSelectedEmp = GetCheckBoxData(userSelectList);
                DataRow datarow;
                using (DataTable dtTransferList = AppLib.Data.Function.User_GetTransferList_Info_New(sSelectedEmp))
                {
                    if (dtTransferList.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtTransferList.Rows)
                        {
                            datarow = dtSelectList.NewRow();
                            datarow["DepartmentID"] = dr["DepartmentId"];
                            datarow["DepartmentName"] = dr["DepartmentName"];
                            datarow["FunCardID"] = dr["FunCardID"];
                            datarow["Title"] = dr["Title"];
                            datarow["Name"] = AppLib.IngressLib.SystemSettings.IsLastNameFirst ? (dr["FirstName"].ToString() + " " + dr["LastName"].ToString()).TrimEnd(' ') : (dr["LastName"].ToString() + " " + dr["FirstName"].ToString()).TrimEnd(' ');
                            datarow["GenderId"] = dr["Gender"].ToString() == "1" ? clsFuncs.PopulateMultilangual("TS_Male") : clsFuncs.PopulateMultilangual("TS_Female");
                            datarow["Email"] = dr["Email"];
                            datarow["MobileNo"] = "";
                            datarow["MobileNo2"] = dr["TelephoneNo"];
                            datarow["ExpiryDate"] = dr["JoinDate"];
                            datarow["LastUpdate"] = dr["LastUpdate"];
                            datarow["isValid"] = clsCommon.ToInt(dr["isValid"]);
                            datarow["userIsValid"] = clsCommon.ToInt(dr["userIsValid"]);
                            datarow["TA_User_Status_ToolTips"] = PopulateFieldValidation(datarow);

                            DataRow[] foundRow = dGridSource.Select("UserId='" + dr["FunCardID"].ToString() + "'");
                            if (foundRow.Length > 0)
                            {
                                datarow["fCardStatus"] = (foundRow[0]["Status"].ToString() == "1") ? true : false;
                                datarow["MobileNo"] = (foundRow[0]["Status"].ToString() == "1") ? clsFuncs.PopulateMultilangual("TS_AddUsersFingerPrintDevice_ATTENDTIME") : "";
                                datarow["CheckState"] = 1; //isValid
                            }
                            else
                            {
                                datarow["fCardStatus"] = false;
                                datarow["MobileNo"] = "";
                                datarow["CheckState"] = 0;
                            }

                            dtSelectList.Rows.Add(datarow);
                        }
                    }
                }

                // `CheckboxColumn` is never filled here, so every row of the rebuilt grid starts
                // without a check, and the header is reset to match.
                gridControl1.ItemsSource = dGridSourcebk = dtSelectList;
                SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "IntializeTA_OU1 ~ UploadUsersToCloud.cs", "IntializeTA_OU", ex.ToString());
            }
        }

        /// <summary>
        /// Walks the tree depth-first and gives every descendant of the item the
        /// `DepartmentMainTreeViewItemStyle` style for its own children. A missing resource makes
        /// `FindResource` throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TreeViewSetStyle(TreeViewItem treeViewItem)
        {
            foreach (TreeViewItem each in treeViewItem.Items)
            {
                each.ItemContainerStyle = this.FindResource("DepartmentMainTreeViewItemStyle") as Style;
                TreeViewSetStyle(each);
            }
        }

        /// <summary>
        /// First fill of `dTable` from the local user source, with `CheckboxColumn` set to false
        /// and no cloud status. It runs before `GenerateTreeView` so the tree builder receives user
        /// rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetCloud_GetUser_New()
        {
            int intcurrentDepartmentId = 0;

            try
            {
                DataRow nRow2;
                using (DataTable dtIngressUser = AppLib.Data.Function.GetIngressUser_Cloud())
                {
                    if (dtIngressUser != null && dtIngressUser.Rows.Count > 0)
                    {
                        foreach (DataRow dr2 in dtIngressUser.Rows)
                        {
                            nRow2 = dTable.NewRow();
                            nRow2["CheckboxColumn"] = false;
                            nRow2["DepartmentID"] = dr2["DepartmentId"];
                            nRow2["DepartmentName"] = dr2["DepartmentName"];
                            nRow2["FunCardID"] = dr2["FunCardID"];
                            nRow2["Title"] = dr2["Title"];
                            nRow2["Name"] = AppLib.IngressLib.SystemSettings.IsLastNameFirst ? (dr2["FirstName"].ToString() + " " + dr2["LastName"].ToString()).TrimEnd(' ') : (dr2["LastName"].ToString() + " " + dr2["FirstName"].ToString()).TrimEnd(' ');
                            nRow2["GenderId"] = dr2["Gender"].ToString() == "1" ? clsFuncs.PopulateMultilangual("TS_Male") : clsFuncs.PopulateMultilangual("TS_Female");
                            nRow2["Email"] = dr2["Email"];
                            nRow2["MobileNo"] = "";
                            nRow2["MobileNo2"] = dr2["TelephoneNo"];
                            nRow2["ExpiryDate"] = dr2["JoinDate"];
                            nRow2["LastUpdate"] = dr2["LastUpdate"];
                            nRow2["isValid"] = clsCommon.ToInt(dr2["isValid"]);
                            nRow2["userIsValid"] = clsCommon.ToInt(dr2["userIsValid"]);
                            nRow2["TA_User_Status_ToolTips"] = PopulateFieldValidation(nRow2);
                            dTable.Rows.Add(nRow2);

                        }
                    }
                }

                // Throws if no node is selected in the main window or its `Tag` is not an array;
                // the `catch` logs it after the rows are already added.
                intcurrentDepartmentId = clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString());
                if (intcurrentDepartmentId == 0)
                {
                    SetViewHeaderChecked(false);
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "GetCloud_GetUser_New ~ UploadUsersToCloud.cs", "GetCloud_GetUser_New", ex.ToString());
            }
        }

        /// <summary>
        /// Builds the department tree from the department table and `dTable`. It styles the company
        /// root and all its descendants, then opens the tree at the department selected in the main
        /// window.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GenerateTreeView()
        {
            try
            {

                using (DataTable dtDepartment = clsSQL.Department_Get())
                {
                    Ingress.Helpers.UiBuilder.PopulateDepartmentTree(DepartmentTreeView, dtDepartment, dTable);
                    DepartmentTreeView.ItemContainerStyle = this.FindResource("DepartmentTreeViewItemStyle") as Style;

                    // The first top-level item is treated as the company level; an empty tree
                    // makes the following calls fail and the error is logged.
                    TreeViewItem child = DepartmentTreeView.Items[0] as TreeViewItem; // Get Company Level

                    child.ItemContainerStyle = this.FindResource("DepartmentMainTreeViewItemStyle") as Style;
                    TreeViewSetStyle(child);

                    // Open First Layer Company
                    if (((object[])MainWindow.selectedNode.Tag)[0].ToString() == "-1")
                    {
                        TreeViewHelpers.ControlInvoker.ExpandItem(child);
                        TreeViewHelpers.ControlInvoker.SetItemChecked(child, true);
                    }
                    else
                    {
                        TreeViewHelpers.ControlInvoker.ExpandToDepartment(AppLib.lib.clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0]), DepartmentTreeView); // Open Current Department
                        if (TreeViewHelpers.ControlInvoker.HasExpandedChild(child))
                        {
                            TreeViewHelpers.ControlInvoker.ExpandItem(child);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ExportToCloud.xaml.cs", "TreeView", ex.ToString());
            }
        }

        /// <summary>
        /// Set Checkbox for user selection
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetCloudAccountCheckBoxProperty()
        {
            try
            {

                // `Rows[0]` is read without a count check; an empty result throws, the `catch`
                // logs it, and both checkboxes keep their XAML state.
                using (var dtLogin = AppLib.Data.Function.GetWebsterInfo_login(WelbeRixCloudSolutions.VisitorManagement))
                using (var dtLoginBasic = AppLib.Data.Function.GetWebsterInfo_login(WelbeRixCloudSolutions.AttendanceBasic))
                {
                    // `&&` binds tighter than `||`, so this reads A || (B && C). For example, an
                    // empty visitor login with a complete attendance login still enters the block.
                    if (dtLogin.Rows[0][0].ToString() != string.Empty || dtLoginBasic.Rows[0][0].ToString() != string.Empty && dtLoginBasic.Rows[0][1].ToString() != string.Empty)
                    {
                        if (dtLoginBasic.Rows[0][0].ToString() != string.Empty && dtLoginBasic.Rows[0][1].ToString() != string.Empty)
                        {
                            chkUploadTA.IsChecked = true;
                            chkUploadTA.IsEnabled = true;
                        }
                        else
                        {
                            chkUploadTA.IsChecked = false;
                            chkUploadTA.IsEnabled = false;
                        }

                        if (dtLogin.Rows[0][0].ToString() != string.Empty)
                        {
                            chkUploadVMS.IsChecked = true;
                            chkUploadVMS.IsEnabled = true;
                        }
                        else
                        {
                            chkUploadVMS.IsChecked = false;
                            chkUploadVMS.IsEnabled = false;
                        }
                    }
                    else
                    {
                        chkUploadVMS.IsChecked = false;
                        chkUploadVMS.IsEnabled = false;
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "UploadUsersToCloud.xaml.cs", "SetCloudAccountCheckBoxProperty", ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the grid after a tree checkbox click, in three steps. It first copies the
        /// grid's currently checked rows into `dt` and collects their quoted `FunCardID` values. It
        /// then appends rows from `dTable` chosen by the tree state, sorted by `FunCardID`. Finally
        /// it binds `dt` and recomputes the header check-all.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Select_Child_Node(TreeViewItem treeviewitem)
        {
            string sDepartmentID = string.Empty;
            string sDepartmentID_NoAccess = string.Empty;
            // Same columns as `dTable`, expression column included, with no rows.
            DataTable dt = dTable.Clone();

            try
            {
                // Adds the checked grid rows to `dt` with `CheckboxColumn` true, so existing
                // checks survive the rebuild. It returns their IDs as a string such as " 'A1',
                // 'B2', ".
                SelectDepartmentWithoutAccess(dt, ref sDepartmentID_NoAccess);
                var treeViewItemRoot = DepartmentTreeView.Items[0] as TreeViewItem;
                CheckBox parentItemCheckBox = TreeViewHelpers.ControlInvoker.GetItemCheckBox(treeViewItemRoot);

                // Clicking the root: rows are appended only while the root checkbox reads
                // unchecked; otherwise `dt` keeps just the carried-over checked rows.
                if (treeViewItemRoot == treeviewitem)
                {
                    if (parentItemCheckBox.IsChecked == false)
                    {
                        // Drops the trailing ", " left by the append loop, so " 'A1',  'B2', "
                        // becomes " 'A1',  'B2'".
                        sDepartmentID_NoAccess = sDepartmentID_NoAccess != string.Empty ? sDepartmentID_NoAccess.Remove(sDepartmentID_NoAccess.Length - 2, 2) : string.Empty;
                        if (sDepartmentID_NoAccess != string.Empty)
                        {
                            // With collected IDs, rows are taken from `dTable` through a
                            // `DepartmentID NOT IN` filter built from that list. Without them, the
                            // `else` branch copies every row of `dTable`.
                            DataRow[] foundRow = dTable.Select("DepartmentID NOT IN (" + sDepartmentID_NoAccess + ")", "FunCardID ASC");
                            foreach (DataRow dr in foundRow)
                            {
                                DataRow nRow = dt.NewRow();
                                nRow["DepartmentID"] = dr["DepartmentID"].ToString();
                                nRow["DepartmentName"] = dr["DepartmentName"].ToString();
                                nRow["FunCardID"] = dr["FunCardID"].ToString();
                                nRow["Title"] = dr["Title"].ToString();
                                nRow["Name"] = dr["Name"];
                                nRow["GenderId"] = dr["GenderId"].ToString();
                                nRow["Email"] = dr["Email"].ToString();
                                nRow["MobileNo"] = dr["MobileNo"].ToString();
                                nRow["MobileNo2"] = dr["MobileNo2"].ToString();
                                nRow["ExpiryDate"] = dr["ExpiryDate"].ToString();
                                nRow["LastUpdate"] = dr["LastUpdate"].ToString();
                                nRow["isValid"] = AppLib.lib.clsCommon.ToInt(dr["isValid"]);
                                // Recomputed from the upload checkboxes as they are now, so
                                // changing a checkbox shows up after the next rebuild.
                                nRow["TA_User_Status_ToolTips"] = PopulateFieldValidation(nRow);
                                nRow["userIsValid"] = dr["userIsValid"].ToString();
                                nRow["fCardStatus"] = dr["fCardStatus"].ToString();
                                nRow["CheckState"] = AppLib.lib.clsCommon.ToInt(dr["CheckState"].ToString());
                                dt.Rows.Add(nRow);
                            }
                        }
                        else
                        {
                            foreach (DataRow dr in dTable.Rows)
                            {
                                DataRow nRow = dt.NewRow();
                                nRow["DepartmentID"] = dr["DepartmentID"].ToString();
                                nRow["DepartmentName"] = dr["DepartmentName"].ToString();
                                nRow["FunCardID"] = dr["FunCardID"].ToString();
                                nRow["Title"] = dr["Title"].ToString();
                                nRow["Name"] = dr["Name"];
                                nRow["GenderId"] = dr["GenderId"].ToString();
                                nRow["Email"] = dr["Email"].ToString();
                                nRow["MobileNo"] = dr["MobileNo"].ToString();
                                nRow["MobileNo2"] = dr["MobileNo2"].ToString();
                                nRow["ExpiryDate"] = dr["ExpiryDate"].ToString();
                                nRow["LastUpdate"] = dr["LastUpdate"].ToString();
                                nRow["isValid"] = AppLib.lib.clsCommon.ToInt(dr["isValid"]);
                                nRow["TA_User_Status_ToolTips"] = PopulateFieldValidation(nRow);
                                nRow["userIsValid"] = dr["userIsValid"].ToString();
                                nRow["fCardStatus"] = dr["fCardStatus"].ToString();
                                nRow["CheckState"] = AppLib.lib.clsCommon.ToInt(dr["CheckState"].ToString());
                                dt.Rows.Add(nRow);
                            }
                        }
                    }

                }
                else
                {
                    string strDep = string.Empty;
                    string strDepNotACT = string.Empty;

                    // Visits every child of the root, but not the root itself, and gathers
                    // department IDs such as "3, 7, ", which are trimmed below to "3, 7".
                    foreach (TreeViewItem item in treeViewItemRoot.Items)
                    {
                        sDepartmentID += Func_GetSelectDepartment(item, treeviewitem);
                    }

                    sDepartmentID = sDepartmentID != string.Empty ? sDepartmentID.Remove(sDepartmentID.Length - 2, 2) : sDepartmentID;
                    sDepartmentID_NoAccess = sDepartmentID_NoAccess != string.Empty ? sDepartmentID_NoAccess.Remove(sDepartmentID_NoAccess.Length - 2, 2) : string.Empty;

                    strDep = sDepartmentID != string.Empty ? "DepartmentID IN (" + sDepartmentID + ")" : strDep;
                    // When grid rows were checked, their ID list is added as a second
                    // `DepartmentID IN` condition joined with "and".
                    strDepNotACT = sDepartmentID_NoAccess != string.Empty ? " and DepartmentID IN (" + sDepartmentID_NoAccess + ")" : strDepNotACT;

                    // If no department qualified, nothing is appended and the grid shows only the
                    // carried-over rows.
                    if (strDep != string.Empty)
                    {
                        DataRow[] foundRow = dTable.Select(strDep + strDepNotACT, "FunCardID ASC");
                        foreach (DataRow dr in foundRow)
                        {
                            DataRow nRow = dt.NewRow();
                            nRow["DepartmentID"] = dr["DepartmentID"];
                            nRow["DepartmentName"] = dr["DepartmentName"];
                            nRow["FunCardID"] = dr["FunCardID"];
                            nRow["Title"] = dr["Title"].ToString();
                            nRow["Name"] = dr["Name"];
                            nRow["GenderId"] = dr["GenderId"].ToString();
                            nRow["Email"] = dr["Email"].ToString();
                            nRow["MobileNo"] = dr["MobileNo"].ToString();
                            nRow["MobileNo2"] = dr["MobileNo2"].ToString();
                            nRow["ExpiryDate"] = dr["ExpiryDate"].ToString();
                            nRow["LastUpdate"] = dr["LastUpdate"].ToString();
                            nRow["isValid"] = AppLib.lib.clsCommon.ToInt(dr["isValid"]);
                            nRow["TA_User_Status_ToolTips"] = PopulateFieldValidation(nRow);
                            nRow["userIsValid"] = dr["userIsValid"].ToString();
                            nRow["fCardStatus"] = dr["fCardStatus"].ToString();
                            nRow["CheckState"] = AppLib.lib.clsCommon.ToInt(dr["CheckState"].ToString());
                            dt.Rows.Add(nRow);

                        }
                    }

                }

                // Binding `dt` also replaces `dGridSourcebk`, so the photo checkbox handler and
                // later filters work from this result.
                gridControl1.ItemsSource = dGridSourcebk = dt;
                SetViewFlag();

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ExportToCloud.xaml.cs", "Select_Child_Node", ex.ToString());
            }
        }

        /// <summary>
        /// Returns "id, " for each qualifying item, in pre-order from `eachTreeItem` down. The
        /// clicked item qualifies when its checkbox reads unchecked; every other item qualifies
        /// when its checkbox reads checked. The first element of each item's `Tag` array is the ID.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string Func_GetSelectDepartment(TreeViewItem eachTreeItem, TreeViewItem selectedItem)
        {
            string sDepartment = string.Empty;

            CheckBox chk = TreeViewHelpers.ControlInvoker.GetItemCheckBox(eachTreeItem);
            if (eachTreeItem == (selectedItem))
            {
                if (chk.IsChecked == false)
                {
                    sDepartment = sDepartment + ((object[])eachTreeItem.Tag)[0].ToString() + ", ";
                }
            }
            else
            {
                if (chk.IsChecked == true)
                {
                    sDepartment = sDepartment + ((object[])eachTreeItem.Tag)[0].ToString() + ", ";

                }
            }

            foreach (TreeViewItem item in eachTreeItem.Items)
            {
                sDepartment += Func_GetSelectDepartment(item, selectedItem);
            }

            return sDepartment;
        }

        /// <summary>
        /// Scans the visible grid rows, skipping group rows. For each row whose checkbox is set, it
        /// adds a copy to `dt` and appends " 'FunCardID', " to `sDepartmentID`. A row whose
        /// checkbox cell is empty or null makes the conversion throw; the empty `catch` then ends
        /// the scan, keeping what was collected so far.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectDepartmentWithoutAccess(DataTable dt, ref string sDepartmentID)
        {
            try
            {
                int i;
                for (i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        bool cbSelect = Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "CheckboxColumn").ToString());
                        if (cbSelect == true)
                        {
                            DataRow nRow = dt.NewRow();
                            nRow["DepartmentID"] = gridControl1.GetCellValue(rowHandle, "DepartmentID").ToString();
                            nRow["DepartmentName"] = gridControl1.GetCellValue(rowHandle, "DepartmentName").ToString();
                            nRow["FunCardID"] = gridControl1.GetCellValue(rowHandle, "FunCardID").ToString();
                            nRow["CheckboxColumn"] = true;
                            nRow["Name"] = gridControl1.GetCellValue(rowHandle, "Name").ToString();
                            nRow["GenderId"] = gridControl1.GetCellValue(rowHandle, "GenderId").ToString();
                            nRow["Email"] = gridControl1.GetCellValue(rowHandle, "Email").ToString();
                            nRow["MobileNo"] = gridControl1.GetCellValue(rowHandle, "MobileNo").ToString();
                            nRow["MobileNo2"] = gridControl1.GetCellValue(rowHandle, "MobileNo2").ToString();
                            nRow["ExpiryDate"] = gridControl1.GetCellValue(rowHandle, "ExpiryDate").ToString();
                            nRow["LastUpdate"] = gridControl1.GetCellValue(rowHandle, "LastUpdate").ToString();
                            nRow["isValid"] = AppLib.lib.clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "isValid"));
                            nRow["TA_User_Status_ToolTips"] = PopulateFieldValidation(nRow);
                            nRow["userIsValid"] = gridControl1.GetCellValue(rowHandle, "userIsValid").ToString();
                            nRow["fCardStatus"] = gridControl1.GetCellValue(rowHandle, "fCardStatus").ToString();
                            nRow["CheckState"] = AppLib.lib.clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "CheckState").ToString());
                            dt.Rows.Add(nRow);
                            sDepartmentID = sDepartmentID + " '" + gridControl1.GetCellValue(rowHandle, "FunCardID").ToString() + "', ";
                        }

                    }
                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// Builds a comma-separated, single-quoted list of the `FunCardId` values of every row,
        /// with the final ", " removed. For example, IDs A1 and B2 give " 'A1',  'B2'", and an
        /// empty table gives an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetCheckBoxData(DataTable selectDt)
        {
            string sList = string.Empty;
            foreach (DataRow row in selectDt.Rows)
            {
                sList = sList + " '" + row["FunCardId"]?.ToString() + "', ";
            }
            sList = !string.IsNullOrEmpty(sList) ? sList.Remove(sList.Length - 2, 2) : sList;
            return sList;
        }

        /// <summary>
        /// Sets `CheckboxColumn` to `action` on every visible data row. When clearing, rows whose
        /// `TA_User_Status` is 1 are skipped and keep their check. `BeginDataUpdate` batches the
        /// changes into one refresh, and `finally` makes sure `EndDataUpdate` runs even after an
        /// error.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectAll(Boolean action)
        {
            gridControl1.BeginDataUpdate();
            try
            {
                int i;
                for (i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        if (!action && AppLib.lib.clsCommon.ToInt(gridControl1.GetCellValue(rowHandle, "TA_User_Status")) == 1)
                        {
                            continue;
                        }
                        else
                        {
                            gridControl1.SetCellValue(rowHandle, "CheckboxColumn", action);
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "SelectAll (ExportToCloud.xaml.cs)", "SelectAll", ex.ToString());
            }
            finally
            {
                gridControl1.EndDataUpdate();
            }

        }

        /// <summary>
        /// Counts the checked visible data rows, writing true back and committing the edit for each
        /// one. The header check-all is drawn checked only when that count equals `VisibleRowCount`
        /// and is not zero. For example, 5 of 5 rows checked draws it checked; 4 of 5, or an empty
        /// grid, draws it unchecked.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetViewFlag()
        {
            try
            {
                int iRecord = 0;
                int i;
                for (i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        bool cbSelect = clsCommon.ToBoolean(gridControl1.GetCellValue(rowHandle, "CheckboxColumn"));
                        if (cbSelect == true)
                        {
                            iRecord++;
                            gridControl1.SetCellValue(rowHandle, "CheckboxColumn", true);
                            gridControl1.View.CommitEditing();
                        }
                    }

                }
                if (iRecord == gridControl1.VisibleRowCount && iRecord != 0)
                    SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "SetViewFlag (ExportToCloud.xaml.cs)", "SetViewFlag", ex.ToString());
            }

        }

        /// <summary>
        /// Change the header point
        /// </summary>
        /// <param name="status"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                // A new template is built on every call, so the header state changes only through
                // this method.
                gridControl1.Columns[0].HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateCheckAllHeaderTemplate(status, new MouseButtonEventHandler(AllVoucher_CheckedAll_Click));
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "SetViewHeaderChecked (Program.cs)", "SetViewHeaderChecked", ex.ToString());
            }
        }

        /// <summary>
        /// The header box's state is read before the click changes it. A checked box clears the row
        /// checks (leaving rows with `TA_User_Status` 1 checked) and unselects every row; an
        /// unchecked box checks and selects every row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AllVoucher_CheckedAll_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var ceCheckAll = sender as DevExpress.Xpf.Editors.CheckEdit;
                if (ceCheckAll.IsChecked == true)
                {
                    SelectAll(false);
                    gridControl1.UnselectAll();
                }
                else
                {
                    SelectAll(true);
                    gridControl1.SelectAll();
                }
                // Commits pending cell edits so the new check values reach the bound table.
                gridControl1.View.CommitEditing();
                gridControl1.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "AllVoucher_CheckedAll_Click (AttAdmin.xaml.cs)", "AllVoucher_CheckedAll_Click", ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Writes one status line to the log and, when `isError` is set, also to `stringBuilder`. A
        /// call from another thread is queued on the UI dispatcher and returns at once. A call on
        /// the UI thread writes immediately and then lets the UI repaint before returning. If both
        /// `sTarget` and `sMessage` are empty, nothing is written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowCurrentUpdateStatus(string sTarget, string sMessage, bool isError, StringBuilder stringBuilder)
        {
            if (String.IsNullOrEmpty(sTarget) && String.IsNullOrEmpty(sMessage)) return;

            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new StatusUpdateHandler(ShowCurrentUpdateStatus), sTarget, sMessage, isError, stringBuilder);

            }
            else
            {
                try
                {
                    // The target "Process" is written on its own without a timestamp. An empty
                    // target gives "time : message"; any other target gives "time : target.
                    // message".
                    if (sTarget == "Process")
                        log.WriteMessage(sTarget);
                    else
                    {
                        if (String.IsNullOrEmpty(sTarget))
                            log.WriteMessage(clsFuncs.Process_Time(System.DateTime.Now) + " : " + sMessage);
                        else
                            log.WriteMessage(clsFuncs.Process_Time(System.DateTime.Now) + " : " + sTarget + ". " + sMessage);
                    }

                    if (isError)
                        stringBuilder.AppendLine(clsFuncs.Process_Time(System.DateTime.Now) + " : " + sTarget + ". " + sMessage);

                    // Pushes a nested message loop that ends when a `Background` priority callback
                    // runs. Work of higher priority, such as rendering, runs first, so the new log
                    // line appears even while the caller keeps the UI thread busy.
                    var frame = new DispatcherFrame();
                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate (object arg)
                    {
                        DispatcherFrame f = arg as DispatcherFrame;
                        f.Continue = false;
                    }), frame);
                    Dispatcher.PushFrame(frame);
                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "UploadUsersToCloud.xaml.cs", "ShowCurrentUpdateStatus", ex.ToString());
                }

            }
        }

        /// <summary>
        /// Checks that the row holds the data required by the selected cloud services (0 = complete, 1 = missing data)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int PopulateFieldValidation(DataRow dataRow)
        {
            int iStatus = 0;

            if (chkUploadTA.IsChecked == true && chkUploadVMS.IsChecked == true)
            {
                if (!string.IsNullOrEmpty(dataRow["DepartmentName"].ToString()) && !string.IsNullOrEmpty(dataRow["FunCardID"].ToString()) && !string.IsNullOrEmpty(dataRow["Name"].ToString())
                    && !string.IsNullOrEmpty(dataRow["GenderId"].ToString()) && !string.IsNullOrEmpty(dataRow["Email"].ToString()))
                    iStatus = 0;
                else
                    iStatus = 1;
            }
            else
            {
                if (chkUploadTA.IsChecked == true)
                {
                    if (!string.IsNullOrEmpty(dataRow["DepartmentName"].ToString()) && !string.IsNullOrEmpty(dataRow["FunCardID"].ToString()) && !string.IsNullOrEmpty(dataRow["Name"].ToString()))
                        iStatus = 0;
                    else
                        iStatus = 1;
                }

                if (chkUploadVMS.IsChecked == true)
                {
                    if (!string.IsNullOrEmpty(dataRow["DepartmentName"].ToString()) && !string.IsNullOrEmpty(dataRow["FunCardID"].ToString()) && !string.IsNullOrEmpty(dataRow["Name"].ToString())
                        && !string.IsNullOrEmpty(dataRow["GenderId"].ToString()) && !string.IsNullOrEmpty(dataRow["Email"].ToString()))
                        iStatus = 0;
                    else
                        iStatus = 1;
                }
            }

            return iStatus;
        }

        /// <summary>
        /// Logs in to the cloud service with the stored AttendanceBasic user name, password and
        /// company ID; the company ID may be empty. It returns false when no row is stored, either
        /// credential is blank, the login is refused (a message is also written to the log and
        /// `sbExportSoftLog`), or any exception occurs (which is logged).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected async Task<bool> TA_Login()
        {
            try
            {
                using (var dTableRetrieveCloud = AppLib.Data.Function.GetWebsterInfo_login(WelbeRixCloudSolutions.AttendanceBasic))
                {
                    if (dTableRetrieveCloud.Rows.Count > 0)
                    {
                        string strUserName = dTableRetrieveCloud.Rows[0][clsCloudSystems.sUserName].ToString();
                        string strPassword = dTableRetrieveCloud.Rows[0][clsCloudSystems.sPassword].ToString();
                        string strCompanyId = dTableRetrieveCloud.Rows[0][clsCloudSystems.sCompanyID].ToString();

                        if (!(String.IsNullOrEmpty(strUserName) || String.IsNullOrEmpty(strPassword)))
                        {
                            if (!await AppLib.Data.api.WelbeRixApi.LoginAsync(strUserName, strPassword, strCompanyId))
                            {
                                ShowCurrentUpdateStatus("User / Password Error", clsFuncs.PopulateMultilangual("TS_AddUsersFingerPrintDevice_CLOUDCREDENTIAL_WRONG|Account name or password not correct."), true, sbExportSoftLog);
                                return false;
                            }
                            return true;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.SoftwareName, "UploadUsersToCloud.xaml.cs", "TA_Login", ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// Logs in, then fetches the cloud user lists. Each active ID becomes a row with `Status` 1
        /// and each deleted ID a row with `Status` 0, active rows first. An ID present in both
        /// lists gets two rows, and the `foundRow[0]` lookups then see the active one. It returns
        /// null when the login fails or the service returns no result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task<DataTable> GetCloudUserList()
        {
            DataTable dtUserList = new DataTable();
            dtUserList.Columns.Add("UserId", typeof(string));
            dtUserList.Columns.Add("Status", typeof(int));

            if (await TA_Login() == true)
            {
                WelbeRix_Result umodel = await WelbeRixApi.GetUsersList();
                if (umodel != null)
                {
                    if (umodel.result.ActiveUsers.Count > 0)
                        for (int a = 0; a < umodel.result.ActiveUsers.Count; a++)
                        {
                            DataRow activeUser = dtUserList.NewRow();
                            activeUser["UserId"] = umodel.result.ActiveUsers[a];
                            activeUser["Status"] = 1; //Active; 0 = Deleted
                            dtUserList.Rows.Add(activeUser);
                        }

                    if (umodel.result.DeletedUsers.Count > 0)
                        for (int b = 0; b < umodel.result.DeletedUsers.Count; b++)
                        {
                            DataRow deletedUser = dtUserList.NewRow();
                            deletedUser["UserId"] = umodel.result.DeletedUsers[b];
                            deletedUser["Status"] = 0; //Active; 0 = Deleted
                            dtUserList.Rows.Add(deletedUser);
                        }

                    return dtUserList;
                }

                return null;

            }
            return null;
        }

        /// <summary>
        /// Binds the time options to the combo by their `Time` and `Value` members and selects
        /// value 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetUserRecent()
        {
            arrUserRecentList = AppLib.Data.Function.List_GetUserRecentTimeOption();
            cboTimeOption.ItemsSource = arrUserRecentList;
            cboTimeOption.DisplayMember = "Time";
            cboTimeOption.ValueMember = "Value";
            cboTimeOption.EditValue = 0;

        }

        #region ********* Filter Area *********

        /// <summary>
        /// Fills the `Indicator` column with row numbers: data row handles start at 0, so the first
        /// row shows 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void view_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "Indicator")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }
        /// <summary>
        /// Orders the `No` column by string length first and then by text, so "9" sorts before
        /// "10". Plain string order would put "10" first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void view_CustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName == "No")
            {
                e.Handled = true;
                string s1 = ((object)e.Value1).ToString();
                string s2 = ((object)e.Value2).ToString();
                if (s1.Length > s2.Length) e.Result = 1;
                else if (s1.Length == s2.Length) e.Result = Comparer.Default.Compare((object)s1, (object)s2);
                else e.Result = -1;

            }
        }
        /// <summary>
        /// Runs after a mouse press on the grid. While Down or PageDown is held, it flips the
        /// focused row's check. While Up or PageUp is held, it clears every check and then checks
        /// the selected rows. In every case it then recomputes the header, and `finally` ends the
        /// batch update and commits the edit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void gridControl1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                gridControl1.BeginDataUpdate();
                if (_strbtnPress != "")
                {
                    int currentRow = gridControl1.View.FocusedRowHandle;
                    int iIndicator = 0;
                    // `ToBoolean` turns an empty cell into a plain bool before it is flipped.
                    bool value = AppLib.lib.clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue("CheckboxColumn"));
                    if ((_strbtnPress == "Down") || (_strbtnPress == "PageDown"))

                    {
                        gridControl1.SetFocusedRowCellValue("CheckboxColumn", !value);
                    }
                    else if ((_strbtnPress == "Up") || (_strbtnPress == "PageUp"))
                    {
                        for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                        {
                            int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                            if (!gridControl1.IsGroupRowHandle(rowHandle))
                            {
                                gridControl1.SetCellValue(rowHandle, "CheckboxColumn", false);
                            }
                        }

                        if (gridControl1.SelectedItems.Count > 0)
                        {
                            // Selected items are row views of the bound table, so writing through
                            // them changes the grid source directly.
                            foreach (DataRowView drv in gridControl1.SelectedItems)
                            {
                                drv["CheckboxColumn"] = true;
                                iIndicator++;
                            }
                        }


                    }

                }

                SetViewFlag();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "gridControl1_MouseDown (UploadUsersToCloud.xaml.cs)", "gridControl1_MouseDown", ex.ToString());

            }
            finally
            {
                gridControl1.EndDataUpdate();
                gridControl1.View.CommitEditing();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void gridControl1_KeyDown(object sender, KeyEventArgs e)
        {
            // The stored value is the enum name of the key, compared as text by the mouse handler.
            _strbtnPress = e.Key.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void gridControl1_KeyUp(object sender, KeyEventArgs e)
        {
            // Cleared on release, so the key modes apply only while the key is held.
            _strbtnPress = "";
        }

        /// <summary>
        /// Recomputes the header state from the actual row checks.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AllVoucher_CheckedAll_Click(object sender, RoutedEventArgs e)
        {
            SetViewFlag();
        }

        /// <summary>
        /// Filters the grid by `LastUpdate` against a cutoff chosen in the combo. Option 0 binds
        /// `dTable` itself with no copy. Options 1 to 7 set the cutoff to 30 minutes, 60 minutes,
        /// 3, 6 or 12 hours, 1 day or 7 days before now. Any other value keeps the initial
        /// `DateTime.UtcNow` as the cutoff. For example, option 3 at 14:00 keeps rows with
        /// `LastUpdate &gt;= 11:00:00.000`.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void cboTimeOption_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            string strDate = string.Empty;
            DateTime dateTime = DateTime.UtcNow;
            var dtTimeNow = DateTime.Now;
            var dtTimeBefore = DateTime.Now;
            bool bIsAllTime = false;
            try
            {
                switch (clsCommon.ToInt(cboTimeOption.EditValue))
                {
                    case 0:
                        bIsAllTime = true;
                        break;
                    case 1:
                        dateTime = DateTime.Now.AddMinutes(-30);
                        break;
                    case 2:
                        dateTime = DateTime.Now.AddMinutes(-60);
                        break;
                    case 3:
                        dateTime = DateTime.Now.AddHours(-3);
                        break;
                    case 4:
                        dateTime = DateTime.Now.AddHours(-6);
                        break;
                    case 5:
                        dateTime = DateTime.Now.AddHours(-12);
                        break;
                    case 6:
                        dateTime = DateTime.Now.AddDays(-1);
                        break;
                    case 7:
                        dateTime = DateTime.Now.AddDays(-7);
                        break;
                }

                if (bIsAllTime)
                {
                    gridControl1.ItemsSource = dGridSourcebk = dTable;
                }
                else
                {
                    // The cutoff is written into the filter text as yyyy-MM-dd HH:mm:ss.fff and
                    // compared with the `DateTime` column.
                    DataRow[] foundRows = dTable.Select("(LastUpdate >= '" + dateTime.ToString("yyyy-MM-dd HH:mm:ss.fff") + "')");
                    if (foundRows.Length > 0)
                    {
                        // A matching set is bound as a new table, and `dGridSourcebk` follows it.
                        // With no match, the grid is unbound but `dGridSourcebk` keeps its
                        // previous table.
                        gridControl1.ItemsSource = dGridSourcebk = foundRows.CopyToDataTable();
                    }
                    else
                        gridControl1.ItemsSource = null;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "cboTimeOption_EditValueChanged ~ UploadUsersToCloud.cs", "cboTimeOption_EditValueChanged", ex.ToString());

            }
        }

        /// <summary>
        /// Handles a press on a tree checkbox before the checkbox itself reacts. It reaches the
        /// item through the checkbox's parent panel and selects it. It sets the item to the
        /// opposite of the checkbox's current value, updates the parent's check state, and then
        /// rebuilds the grid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DepartmentTreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is System.Windows.Controls.CheckBox)
                {
                    CheckBox chkBox = e.Source as System.Windows.Controls.CheckBox;
                    StackPanel stkPanel = chkBox.Parent as StackPanel;
                    // Assumes the checkbox sits directly in a `StackPanel` whose parent is the
                    // tree item; any other layout gives null, and the error is logged.
                    TreeViewItem tvItem = stkPanel.Parent as TreeViewItem;
                    tvItem.IsSelected = true;

                    if (chkBox.IsChecked == true)
                    #region ***** Disable Check *****
                    {
                        TreeViewHelpers.ControlInvoker.SetItemChecked(tvItem, false);
                        TreeViewHelpers.ControlInvoker.RefreshParentCheckState(tvItem);
                    }
                    #endregion
                    else
                    #region ***** Enable Check *****
                    {
                        TreeViewHelpers.ControlInvoker.SetItemChecked(tvItem, true);
                        TreeViewHelpers.ControlInvoker.RefreshParentCheckState(tvItem);
                    }
                    #endregion
                    _oldSelected = tvItem;
                    Select_Child_Node(tvItem);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "DepartmentTreeView_PreviewMouseLeftButtonDown ~ UploadUsersToCloud.cs", "DepartmentTreeView_PreviewMouseLeftButtonDown", ex.ToString());
            }
        }

        /// <summary>
        /// Makes a right-click select the tree item under the pointer, whether the click lands on
        /// its checkbox, its image or the item itself. The click does not change any check or the
        /// grid. Errors are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DepartmentTreeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is System.Windows.Controls.CheckBox)
                {
                    CheckBox chkBox = e.Source as System.Windows.Controls.CheckBox;
                    StackPanel stkPanel = chkBox.Parent as StackPanel;
                    TreeViewItem tvItem = stkPanel.Parent as TreeViewItem;
                    tvItem.IsSelected = true;
                }
                else if (e.Source is System.Windows.Controls.TreeViewItem)
                {
                    TreeViewItem tvItem = e.Source as TreeViewItem;
                    tvItem.IsSelected = true;

                }
                else if (e.Source is System.Windows.Controls.Image)
                {
                    var tvImage = e.Source as System.Windows.Controls.Image;
                    var tvItemHeader = tvImage.Parent as StackPanel;
                    var tvItem = tvItemHeader.Parent as TreeViewItem;
                    tvItem.IsSelected = true;
                }
            }
            catch
            {


            }
        }

        /// <summary>
        /// Rebuilds the current grid rows so each tooltip score is recomputed with the new checkbox
        /// state; row checks start over empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void chkUploadPhoto_Click(object sender, RoutedEventArgs e)
        {
            IntializeTA_OU1(dGridSourcebk);

        }


        /// <summary>
        /// Filters the department tree by the search text on every keystroke; errors are ignored
        /// and the tree stays as it was.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                TreeViewHelpers.ControlInvoker.SearchTreeView(DepartmentTreeView, this.txtSearch.Text);
            }
            catch
            {

            }
        }

        #endregion
    }
}
