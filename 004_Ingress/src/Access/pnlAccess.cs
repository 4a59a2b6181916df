/*
 * Shows a summary grid for one access-control view, chosen by the status string passed to
 * ShowPanel: access groups, time sets with holiday time zones, time zones, or verification types.
 * ShowPanel re-localizes the column headers when the language changes, records the view name,
 * builds a fresh DataTable from the SQL helpers, binds it to gridControl1 and sets which columns
 * are visible. It also keeps the detail panels it is given. A later double-click on a row then
 * selects the matching node in the main window's tree and docks that panel, creating one if none
 * was supplied. ShowPanel must run before any double-click, because sView and the panel fields are
 * set only there.
 */
using AppLib;
using AppLib.lib;
using Ingressus;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using Ingress.Access;
using System.Windows.Input;
using System.CodeDom.Compiler;
using AppLib.IngressLib;
using AppLib.Data;

namespace Ingress.Access
{
    public partial class pnlAccess : UserControl
    {
        /// <summary>
        /// Empty until ShowPanel runs. While it is empty, a double-click only clears
        /// MainWindow.intTreeCtrID and then stops.
        /// </summary>
        private string sView = string.Empty;
        /// <summary>
        /// Holds the language code the headers were last set for, so repeat calls in the same
        /// language skip re-localizing them.
        /// </summary>
        private string language = string.Empty;

        /// <summary>
        /// These detail panels are either handed in by ShowPanel or created on the first
        /// double-click that needs them. After that the same instance is reused and re-shown each
        /// time.
        /// </summary>
        private pnlAccessDetail fAccess;
        private pnlTime fTime;
        private pnlTimeZone fTimeZone;
        private Attendance.pnlHolidayList fHoliday;
        private pnlVerify fVerify;
        private pnlTZ fnlTimeZone;

        public pnlAccess()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only the panel arguments that match status are stored; the others are ignored. "Time"
        /// keeps both pTime and pTZ. The grid is rebuilt before the panel is stored. An
        /// unrecognised status leaves the grid as it was, but sView still takes the new value.
        /// </summary>
        public void ShowPanel(string status, pnlAccessDetail pAccess, pnlTime pTime, pnlTimeZone pTZ, Attendance.pnlHolidayList pHol, pnlVerify pVer, pnlTZ pTimeZone)
        {
            if (language != SystemSettings.LanguageCode)
            {
                grcNo.Header = clsFuncs.PopulateMultilangual("&&Row No;");
                grcGroupNo.Header = clsFuncs.PopulateMultilangual("&&Access ID;");
                grcName.Header = clsFuncs.PopulateMultilangual("&&Access Name;");
                grcDesc.Header = clsFuncs.PopulateMultilangual("&&Access Group Description;");
                grcTotalDoor.Header = clsFuncs.PopulateMultilangual("&&No Of Doors;");
                grcTotalUser.Header = clsFuncs.PopulateMultilangual("&&No of Users;");

                // These four headers belong to the door detail columns. GridControlShowColumns
                // never changes their visibility.
                grcDoorName.Header = clsFuncs.PopulateMultilangual("&&Door Name;");
                grcDeviceName.Header = clsFuncs.PopulateMultilangual("&&Device Name;");
                grcLockOpenDuration.Header = clsFuncs.PopulateMultilangual("&&Lock Open Duration;");
                grcDoorSensor.Header = clsFuncs.PopulateMultilangual("&&Door Sensor;");

                language = SystemSettings.LanguageCode;
            }

            // sView holds the view name that TreeView_SelectItem compares with element 3 of each
            // tree item's Tag. The double-click handler uses it to choose what to select.
            sView = status;
            // "HolidayType" fills the grid through TimeZone() and stores pTimeZone. "Holiday"
            // calls a method with an empty body, so the grid keeps its previous contents.
            switch (status)
            {
                case "AccessGroup":
                    AccessGroup();
                    fAccess = pAccess;
                    break;

                case "Time":
                    TimeSet();
                    fTime = pTime;
                    fTimeZone = pTZ;
                    break;

                case "Holiday":
                    Holiday();
                    fHoliday = pHol;
                    break;

                case "Verify":
                    Verification();
                    fVerify = pVer;
                    break;

                case "HolidayType":
                    TimeZone();
                    fnlTimeZone = pTimeZone;
                    break;
            }
        }

        /// <summary>
        /// Builds one grid row per row of the access tree query for the user's role department.
        /// Each row nests its doors as a DataTable in the Door_Detail column.
        /// </summary>
        private void AccessGroup()
        {
            DataTable dt_AccessGroup = new DataTable();
            {
                dt_AccessGroup.Columns.Add("No", typeof(int));
                dt_AccessGroup.Columns.Add("ID", typeof(int));
                dt_AccessGroup.Columns.Add("No_OfDoors", typeof(int));
                dt_AccessGroup.Columns.Add("Name", typeof(string));
                dt_AccessGroup.Columns.Add("Description", typeof(string));
                dt_AccessGroup.Columns.Add("Total_Door", typeof(string));
                dt_AccessGroup.Columns.Add("Total_User", typeof(string));
                dt_AccessGroup.Columns.Add("Status", typeof(string));
                dt_AccessGroup.Columns.Add("Door_Detail", typeof(DataTable));
            }

            try
            {
                // The three source tables are disposed when the using block ends. dt_AccessGroup
                // and the copied door tables outlive them, because CopyToDataTable creates new
                // tables.
                using (DataTable dtAccessGroupDoor = clsSQL.Access_GetAccessGroup_Door())           //All No_Of_Doors
                using (DataTable dtAccessGroupUser = clsSQL.Access_GetAccessGroup_User())           //All No_Of_Users
                using (DataTable dt_TVItemAll = Function.Access_GetTreeView(SystemSettings.UserRoleDepartment))
                {
                    // Department IDs are de-duplicated and joined with commas, so rows with
                    // dept_id 3, 5, 3 give "3,5". If the tree query returns no rows the string is
                    // empty, no rows are added, and an empty table is bound.
                    List<int> lstDeptID = dt_TVItemAll.AsEnumerable().Select(x => x.Field<int>("dept_id")).Distinct().ToList();
                    string sDeptID = string.Join(",", lstDeptID);
                    if (!string.IsNullOrEmpty(sDeptID))
                    {

                        // Returns every door row for these departments, with DoorOpenDuration,
                        // DoorName and DoorSensorTypeName already filled in. The loop below
                        // filters these rows by access ID.
                        using (DataTable dt_AccessGroupDoor = GetDoorName_DeviceName_AccessGroup(sDeptID))
                        {
                            // Row numbers start at 0 here. CustomColumnDisplay_GRD replaces the
                            // shown value with the row handle plus one, so the grid displays 1, 2,
                            // 3 in display order.
                            int iRowNo = 0;
                            foreach (DataRow drTVItem in dt_TVItemAll.Rows)
                            {
                                int iAccessID = clsCommon.ToInt(drTVItem["access_id"]);
                                // Field<int> throws on a DBNull access_id. Any exception in this
                                // method goes to the catch, which logs it and leaves gridControl1
                                // bound to whatever it showed before.
                                var dv_NoOfDoors = from DataRow x in dtAccessGroupDoor.AsEnumerable()
                                                   where x.Field<int>("access_id").Equals(iAccessID)
                                                   select x;

                                var dv_NoOfUsers = from DataRow x in dtAccessGroupUser.AsEnumerable()
                                                   where x.Field<int>("access_id").Equals(iAccessID)
                                                   select x;

                                // Within one full_path, doors are sorted by the length of door_no,
                                // not its value. So "2" comes before "10", while "3" and "4" keep
                                // their source order because the sort is stable.
                                var dv_TVItemDoorDetail = from x in dt_AccessGroupDoor.AsEnumerable()
                                                          where x.Field<int>("access_id").Equals(iAccessID)
                                                          orderby x.Field<string>("full_path"), x.Field<string>("door_no").Length
                                                          select x;

                                // When pt_flag is set, the user count followed by " (" is passed
                                // together with strstr to Function.StringDisplay. Otherwise the
                                // bare count is shown.
                                bool bpt_flag = clsCommon.ToBoolean(drTVItem["pt_flag"]);
                                string strstr = drTVItem["strstr"].ToString().Trim();

                                DataRow _newRow = dt_AccessGroup.NewRow();
                                _newRow["No"] = iRowNo++;
                                _newRow["ID"] = iAccessID;
                                // No_OfDoors comes from the tree row's cnt_door. Total_Door, in
                                // contrast, counts the matching rows of the access-group door
                                // query.
                                _newRow["No_OfDoors"] = clsCommon.ToInt(drTVItem["cnt_door"]);
                                _newRow["Name"] = drTVItem["access_name"];
                                _newRow["Description"] = drTVItem["description"];
                                _newRow["Status"] = "";
                                _newRow["Total_Door"] = dv_NoOfDoors.Count();
                                _newRow["Total_User"] = (bpt_flag == true ? Function.StringDisplay(dv_NoOfUsers.Count().ToString() + " (", strstr) : dv_NoOfUsers.Count().ToString());
                                // CopyToDataTable throws on an empty sequence, so an access group
                                // with no doors gets an empty table instead.
                                _newRow["Door_Detail"] = dv_TVItemDoorDetail.Any() ? dv_TVItemDoorDetail.CopyToDataTable() : new DataTable();
                                dt_AccessGroup.Rows.Add(_newRow);
                            }
                        }
                    }
                }

                gridControl1.ItemsSource = dt_AccessGroup;
                // (true, true) makes all six summary columns visible, including the access ID and
                // the user count.
                GridControlShowColumns(true, true);

            }
            catch (Exception ex)
            {
                // The log entry uses the operation name "ShowPanel", since every grid builder is
                // reached from there.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ShowPanel", clsFuncs.ExceptionProductInfoShow(ex), ex.Message);
            }
        }

        /// <summary>
        /// Time Set
        /// </summary>
        private void TimeSet()
        {
            // Time sets are listed first, followed by holiday time zones, all in one grid. The No
            // column takes row_num from each query, but the displayed number is the grid position
            // plus one.
            DataTable dt_TimeZone = new DataTable();
            {
                dt_TimeZone.Columns.Add("No", typeof(int));
                dt_TimeZone.Columns.Add("Time_ID", typeof(int));
                dt_TimeZone.Columns.Add("Name", typeof(string));
                dt_TimeZone.Columns.Add("Time_Start", typeof(string));
                dt_TimeZone.Columns.Add("Inuse", typeof(string));
                dt_TimeZone.Columns.Add("Time_Zone_Detail", typeof(DataTable));
            }

            try
            {
                using (DataTable dtTimeZone = clsSQL.Access_GetTimeSet())
                {
                    foreach (DataRow drTimeZone in dtTimeZone.Rows)
                    {
                        DataRow _newRow = dt_TimeZone.NewRow();

                        _newRow["No"] = Convert.ToInt32(drTimeZone["row_num"]);
                        _newRow["Time_ID"] = Convert.ToInt32(drTimeZone["time_id"]);
                        _newRow["Name"] = drTimeZone["name"];
                        _newRow["Time_Start"] = drTimeZone["time_str"];
                        _newRow["Inuse"] = "";
                        // Time sets have no nested detail, so each row gets an empty table. This
                        // keeps the Time_Zone_Detail column from being null.
                        _newRow["Time_Zone_Detail"] = new DataTable();
                        dt_TimeZone.Rows.Add(_newRow);
                    }
                }

                using (DataTable dtHolTimeZone = clsSQL.Access_GetHolidayTimeZone())
                {
                    foreach (DataRow drTimeZone in dtHolTimeZone.Rows)
                    {
                        DataRow _newRow = dt_TimeZone.NewRow();

                        _newRow["No"] = Convert.ToInt32(drTimeZone["row_num"]);
                        // Holiday time zone rows take their ID from holtimezone_id but are stored
                        // in the same Time_ID column. A double-click therefore looks up both kinds
                        // under that name.
                        _newRow["Time_ID"] = Convert.ToInt32(drTimeZone["holtimezone_id"]);
                        _newRow["Name"] = drTimeZone["name"];
                        _newRow["Time_Start"] = drTimeZone["time_str"];
                        _newRow["Inuse"] = "";
                        _newRow["Time_Zone_Detail"] = new DataTable();
                        dt_TimeZone.Rows.Add(_newRow);
                    }
                }

                gridControl1.ItemsSource = dt_TimeZone;
                // (false, false) hides the access ID, door count and user count columns, leaving
                // No, Name and Description.
                GridControlShowColumns(false, false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ShowPanel", clsFuncs.ExceptionProductInfoShow(ex), ex.Message);
            }
        }

        /// <summary>
        /// Time Zone
        /// </summary>
        private void TimeZone()
        {
            // Lists time zones without the holiday ones. Each row's TimeZone text depends on
            // whether the row has a name.
            DataTable dt_TimeZone = new DataTable();
            {
                dt_TimeZone.Columns.Add("No", typeof(int));
                dt_TimeZone.Columns.Add("Time_ID", typeof(int));
                dt_TimeZone.Columns.Add("TimeZone", typeof(string));
                dt_TimeZone.Columns.Add("Name", typeof(string));
                dt_TimeZone.Columns.Add("Inuse", typeof(string));
                dt_TimeZone.Columns.Add("Time_Zone_Detail", typeof(DataTable));
            }
            string strTimeZone = string.Empty;

            try
            {
                using (DataTable dthtz = clsSQL.Access_GetTimeZone_WithoutHolidayTZ())
                {
                    foreach (DataRow drTimeZone in dthtz.Rows)
                    {
                        // A row with a non-empty name shows its timezone_type. A row whose name is
                        // empty shows the localized "Normal" instead.
                        strTimeZone = drTimeZone["name"].ToString() != string.Empty ? drTimeZone["timezone_type"].ToString() : clsFuncs.PopulateMultilangual("&&Normal;");
                        DataRow _newRow = dt_TimeZone.NewRow();
                        _newRow["No"] = Convert.ToInt32(drTimeZone["row_num"]);
                        _newRow["Time_ID"] = Convert.ToInt32(drTimeZone["timezone_id"]);
                        _newRow["TimeZone"] = strTimeZone;
                        _newRow["Name"] = drTimeZone["name"];
                        _newRow["Inuse"] = "";
                        _newRow["Time_Zone_Detail"] = new DataTable();
                        dt_TimeZone.Rows.Add(_newRow);
                    }
                }
                gridControl1.ItemsSource = dt_TimeZone;
                GridControlShowColumns(false, false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ShowPanel", clsFuncs.ExceptionProductInfoShow(ex), ex.Message);
            }
        }

        /// <summary>
        /// Holidays
        /// </summary>
        private void Holiday()
        {
        }

        /// <summary>
        /// Verify
        /// </summary>
        private void Verification()
        {
            // Builds one row per verification type. Each row's door count is fetched with its own
            // query.
            DataTable dt_Verify = new DataTable();
            {
                dt_Verify.Columns.Add("No", typeof(int));
                dt_Verify.Columns.Add("Verify_ID", typeof(int));
                dt_Verify.Columns.Add("Name", typeof(string));
                dt_Verify.Columns.Add("Time_Start", typeof(string));
                dt_Verify.Columns.Add("Inuse", typeof(string));
                dt_Verify.Columns.Add("No_OfDoors", typeof(string));
                dt_Verify.Columns.Add("Door_Detail", typeof(DataTable));
            }

            try
            {
                using (DataTable dtVerify = clsSQL.Access_GetVerify())
                {
                    foreach (DataRow drVerify in dtVerify.Rows)
                    {
                        DataRow newRow = dt_Verify.NewRow();

                        newRow["No"] = Convert.ToInt32(drVerify["row_num"]);
                        newRow["Verify_ID"] = Convert.ToInt32(drVerify["verifytype_id"]);
                        newRow["Name"] = drVerify["name"];
                        newRow["Time_Start"] = drVerify["time_str"];
                        newRow["Inuse"] = "";
                        // This runs one extra query per verify type, so n types cost n + 1
                        // database calls.
                        newRow["No_OfDoors"] = clsSQL.Access_GetVerifyType_DoorCount(drVerify["verifytype_id"].ToString()).ToString();
                        newRow["Door_Detail"] = new DataTable();

                        dt_Verify.Rows.Add(newRow);
                    }
                }

                gridControl1.ItemsSource = dt_Verify;
                // (true, false) shows the door count but hides both the access ID and the user
                // count.
                GridControlShowColumns(true, false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ShowPanel", clsFuncs.ExceptionProductInfoShow(ex), ex.Message);
            }
        }

        /// <summary>
        /// All six summary columns are hidden first and then reset. The results are: (true, true)
        /// shows all six; (true, false) shows No, Name, Description and door count; (false, false)
        /// shows only No, Name and Description. The access ID column appears only when both flags
        /// are true.
        /// </summary>
        private void GridControlShowColumns(bool Total, bool isTotalUser)
        {
            grcTotalUser.Visible = false;
            grcTotalDoor.Visible = false;
            grcDesc.Visible = false;
            grcName.Visible = false;
            grcGroupNo.Visible = false;
            grcNo.Visible = false;

            grcNo.Visible = true;
            grcGroupNo.Visible = Total && isTotalUser;
            grcName.Visible = true;
            grcDesc.Visible = true;
            grcTotalDoor.Visible = Total;
            grcTotalUser.Visible = isTotalUser;
        }

        /// <summary>
        /// For each door row of the access-group door query, this collects the matching lock-open
        /// rows from the device query. It writes the lock-open text, display name and sensor text
        /// back into that same row and returns the table. The columns DoorOpenDuration, DoorName
        /// and DoorSensorTypeName must already exist in the door table, because they are only
        /// assigned here, never added.
        /// </summary>
        private DataTable GetDoorName_DeviceName_AccessGroup(string deptID)
        {
            using (DataTable dtTVItemDeviceDoorName = Function.Access_GetDeviceInfo_AccessGroup(deptID))
            using (DataTable dt_AccessGroupDoor = Function.Access_GetDoorInfo_AccessGroup(deptID))
            {
                foreach (DataRow drAccessGroupDoor in dt_AccessGroupDoor.Rows)
                {
                    int iAccessID = clsCommon.ToInt(drAccessGroupDoor["access_id"]);
                    int iDoorID = clsCommon.ToInt(drAccessGroupDoor["door_id"]);
                    string s_TimeZoneName = string.Empty;

                    // Rows are matched on both access_id and door_id, then sorted by lock-open
                    // name and by the length of timezone_id.
                    var dv_LockOpenDuration = from DataRow x in dtTVItemDeviceDoorName.AsEnumerable()
                                              where x.Field<int>("access_id").Equals(iAccessID) && x.Field<int>("door_id").Equals(iDoorID)
                                              orderby x.Field<string>("LockOpenName"), x.Field<string>("timezone_id").Length
                                              select x;

                    int iLock = 0;

                    foreach (DataRow drDoorLockOpenDll in dv_LockOpenDuration)
                    {
                        // Builds one line per lock-open row in the form "timezone_id
                        // LockOpenName". For example, rows ("1", "Day") and ("12", "Day") give "1
                        // Day\r\n12 Day\r\n".
                        s_TimeZoneName = s_TimeZoneName + drDoorLockOpenDll["timezone_id"].ToString() + " " + drDoorLockOpenDll["LockOpenName"].ToString() + "\r\n";

                        // iLock ends as the door_ctr_no of the last row in sort order that has a
                        // positive value, or 0 if none do. It only feeds GetDoorSensorType.
                        if (clsCommon.ToInt(drDoorLockOpenDll["door_ctr_no"]) > 0)
                        {
                            iLock = clsCommon.ToInt(drDoorLockOpenDll["door_ctr_no"]);
                        }
                    }

                    // RemoveLastChar is applied with 2, which drops the final CRLF. A door with no
                    // lock-open rows starts from an empty string here.
                    s_TimeZoneName = clsCommon.RemoveLastChar(s_TimeZoneName, 2);
                    drAccessGroupDoor["DoorOpenDuration"] = s_TimeZoneName;

                    // For a door whose sensor type is "NONE", the door's own name is replaced by
                    // localized text.
                    if (drAccessGroupDoor["door_sensor_type"].ToString() == "NONE")
                    {
                        drAccessGroupDoor["DoorName"] = clsLanguage.AccessDoorSensor_None;
                        drAccessGroupDoor["DoorSensorTypeName"] = clsLanguage.DoorSensor_None;
                    }
                    else
                    {
                        drAccessGroupDoor["DoorName"] = drAccessGroupDoor["door_name"].ToString();
                        drAccessGroupDoor["DoorSensorTypeName"] = GetDoorSensorType(drAccessGroupDoor["door_sensor_type"].ToString(), iLock);
                    }
                }
                return dt_AccessGroupDoor;
            }
        }

        /// <summary>
        /// Door Sensor Type
        /// </summary>
        /// <param name="DoorSensorType"></param>
        /// <param name="iControllerDoorNo"></param>
        /// <returns></returns>
        protected string GetDoorSensorType(string DoorSensorType, int iControllerDoorNo)
        {
            // "NONE", "NO" and "NC" map to localized text, and any other value falls back to
            // DoorSensor_None. Both branches of the iControllerDoorNo test map the same way, so
            // the result depends only on DoorSensorType.
            string sDoorSensorType = clsLanguage.DoorSensor_None;

            if (iControllerDoorNo > 0)
            {
                switch (DoorSensorType)
                {
                    case "NONE":
                        sDoorSensorType = clsLanguage.DoorSensor_None;
                        break;

                    case "NO":
                        sDoorSensorType = clsLanguage.DoorSensor_NormalOpen;
                        break;

                    case "NC":
                        sDoorSensorType = clsLanguage.DoorSensor_NormalClose;
                        break;

                    default:
                        break;
                }
            }
            else
            {
                switch (DoorSensorType)
                {
                    case "NONE":
                        sDoorSensorType = clsLanguage.DoorSensor_None;
                        break;

                    case "NO":
                        sDoorSensorType = clsLanguage.DoorSensor_NormalOpen;
                        break;

                    case "NC":
                        sDoorSensorType = clsLanguage.DoorSensor_NormalClose;
                        break;

                    default:
                        break;
                }
            }

            return sDoorSensorType;
        }

        /// <summary>
        /// Scans only the direct children of pTree. Each child's Tag must be an object[] whose
        /// element 0 is the record ID and element 3 is the view name. The first match becomes the
        /// selected node in MainWindow and is focused and scrolled into view. If nothing matches,
        /// nothing changes. A Tag of any other shape throws, and the exception is logged.
        /// </summary>
        private void TreeView_SelectItem(string sAccessID, TreeViewItem pTree)
        {
            try
            {
                foreach (TreeViewItem item in pTree.Items)
                {
                    if (((object[])item.Tag)[3].ToString().Equals(sView))
                    {
                        if (((object[])item.Tag)[0].ToString().Equals(sAccessID))
                        {
                            MainWindow.intTreeCtrID = item;
                            MainWindow.selectedNodeID = clsCommon.ToInt(sAccessID);
                            item.IsSelected = true;
                            item.Focus();
                            item.BringIntoView();
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "TreeView_SelectItem", clsFuncs.ExceptionProductInfoShow(ex), ex.Message);
            }
        }

        private void CustomColumnDisplay_GRD(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            // Only the displayed text changes; the stored No value stays the same. Row handle 0 is
            // shown as "1".
            if (((DevExpress.Xpf.Grid.ColumnBase)e.Column).FieldName == "No")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        private void gridControl1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // When MainWindow.IsServerConfigurationChange returns true, the double-click is
            // ignored.
            if (MainWindow.IsServerConfigurationChange())
                return;

            DevExpress.Xpf.Grid.GridControl gridControl = sender as DevExpress.Xpf.Grid.GridControl;
            // A negative handle means the click did not land on a data row, so nothing happens.
            int rowHandle = gridControl.View.GetRowHandleByMouseEventArgs(e);
            if (rowHandle < 0)
                return;

            // The wait cursor is reset after the try/catch, so it is restored even when an
            // exception is logged.
            this.Cursor = Cursors.Wait;
            try
            {
                // Cleared first, so that if no tree node matches the ID it stays null.
                MainWindow.intTreeCtrID = null;

                TreeViewItem tv;

                switch (sView)
                {
                    case "AccessGroup":
                        tv = MainWindow.tvMain.Items[0] as TreeViewItem;
                        // The ID is read from the focused row. A null cell value makes ToString
                        // throw, and the catch then logs the exception.
                        TreeView_SelectItem((gridControl1.GetFocusedRowCellValue("ID")).ToString(), tv);
                        break;

                    case "Time":
                        tv = MainWindow.tvMain.Items[1] as TreeViewItem;
                        TreeView_SelectItem((gridControl1.GetFocusedRowCellValue("Time_ID")).ToString(), tv);
                        // Used when ShowPanel was not given a time panel. The panel is re-shown
                        // and placed as the content of the docked function panel.
                        if (fTime == null)
                            fTime = new pnlTime();
                        fTime.ShowPanel();
                        ((DevExpress.Xpf.Docking.ContentItem)MainWindow.doclayFuncPanel).Content = fTime;
                        break;

                    // This branch runs only when ShowPanel was called with status "TimeZone".
                    // sView stores any status, even one that ShowPanel's own switch does not
                    // handle.
                    case "TimeZone":
                        tv = MainWindow.tvMain.Items[1] as TreeViewItem;
                        TreeView_SelectItem((gridControl1.GetFocusedRowCellValue("Time_ID")).ToString(), tv);
                        if (fTimeZone == null)
                            fTimeZone = new pnlTimeZone();
                        fTimeZone.ShowPanel();
                        ((DevExpress.Xpf.Docking.ContentItem)MainWindow.doclayFuncPanel).Content = fTimeZone;
                        break;

                    case "Holiday":
                        tv = MainWindow.tvMain.Items[3] as TreeViewItem;
                        TreeView_SelectItem((gridControl1.GetFocusedRowCellValue("Time_ID")).ToString(), tv);
                        if (fHoliday == null)
                            fHoliday = new Attendance.pnlHolidayList();
                        fHoliday.ShowPanel(false);
                        ((DevExpress.Xpf.Docking.ContentItem)MainWindow.doclayFuncPanel).Content = fHoliday;
                        break;

                    case "Verify":
                        {
                            // With time zones enabled, the Verify node is the fifth top-level tree
                            // item. Otherwise it is the fourth, the same index the Holiday branch
                            // uses.
                            tv = SystemSettings.IsEnableTimezone ? MainWindow.tvMain.Items[4] as TreeViewItem : MainWindow.tvMain.Items[3] as TreeViewItem;
                            TreeView_SelectItem((gridControl1.GetFocusedRowCellValue("Verify_ID")).ToString(), tv);
                            if (fVerify == null)
                                fVerify = new pnlVerify();
                            fVerify.ShowPanel();
                            ((DevExpress.Xpf.Docking.ContentItem)MainWindow.doclayFuncPanel).Content = fVerify;
                        }
                        break;

                    case "HolidayType":
                        tv = MainWindow.tvMain.Items[2] as TreeViewItem;
                        TreeView_SelectItem((gridControl1.GetFocusedRowCellValue("Time_ID")).ToString(), tv);
                        if (fnlTimeZone == null)
                            fnlTimeZone = new pnlTZ();
                        fnlTimeZone.ShowPanel();
                        ((DevExpress.Xpf.Docking.ContentItem)MainWindow.doclayFuncPanel).Content = fnlTimeZone;
                        break;

                    case "":
                        break;

                    // Any other view name searches the first tree node, using the No_OfDoors value
                    // as the ID.
                    default:
                        tv = MainWindow.tvMain.Items[0] as TreeViewItem;
                        TreeView_SelectItem((gridControl1.GetFocusedRowCellValue("No_OfDoors")).ToString(), tv);
                        break;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "gridView1_RowStyle", clsFuncs.ExceptionProductInfoShow(ex), ex.Message);
            }
            this.Cursor = Cursors.Arrow;
        }
    }
}
