/*
 * Shows one of three attendance lists (pay classes, schedules or rosters) in a DevExpress grid and
 * lets a double-click on a row jump to the matching node in the main window's tree. ShowPanel
 * takes a status string, keeps it in strStatus, and runs the matching loader; each loader reshapes
 * a database result into a DataTable with fixed columns and binds it to gridControl1.
 * SetColumnVisibility then shows only the columns that list fills. The double-click handler reads
 * strStatus again to pick the tree branch, so ShowPanel must have run before a double-click can
 * select anything.
 */
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;
using DevExpress.Xpf.Grid;
using System;
using System.Data;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ingress.Attendance
{
    public partial class pnlAttendance : System.Windows.Controls.UserControl
    {
        #region Declaration
        /// <summary>
        /// Status key from the last ShowPanel call; it selects both the loader and the tree branch
        /// used on double-click.
        /// </summary>
        private string strStatus;
        /// <summary>
        /// Language code the column headers were last translated for; an empty value forces a
        /// refresh on the first ShowPanel call unless the setting itself is empty.
        /// </summary>
        private string strLanguageCode;
        private pnlRoster objRoster;
        private pnlSchedule objSchedule;
        private pnlScheduleDaily objScheduleDaily;
        private pnlScheduleFlexi objScheduleFlexi;
        private pnlPayClass objPayClass;
        private pnlRosterShift objRosterShift;
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public pnlAttendance()
        {
            // Both strings start empty rather than null, so the comparisons in ShowPanel and
            // SelectTreeViewItem never run against null.
            strStatus = string.Empty;
            strLanguageCode = string.Empty;
            InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetLanguageHeaders()
        {
            // Only the headers shared by all three lists are set here; the list-specific headers
            // are set inside each ShowPanel case and loader.
            grcNo.Header = clsFuncs.PopulateMultilangual("uT`` ");
            grcName.Header = clsFuncs.PopulateMultilangual("``q   ");
            grcDesc.Header = clsFuncs.PopulateMultilangual("``Pr`` `` ");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowPanel(string status, pnlSchedule pSchedule,
            pnlRoster pRoster, pnlScheduleDaily pScheduleDaily,
            pnlScheduleFlexi pScheduleFlexi, pnlRosterShift pRosterShift,
            pnlPayClass pPayClass)
        {
            // Headers are retranslated only when the system language has changed since the
            // previous call, which avoids repeating the lookups every time the panel is shown.
            if (strLanguageCode != SystemSettings.LanguageCode)
            {
                SetLanguageHeaders();
                strLanguageCode = SystemSettings.LanguageCode;
            }
            // Stored before loading so a later double-click knows which list is showing.
            strStatus = status;
            objSchedule = pSchedule;
            objRoster = pRoster;
            objScheduleDaily = pScheduleDaily;
            objScheduleFlexi = pScheduleFlexi;
            objPayClass = pPayClass;
            objRosterShift = pRosterShift;

            // An unrecognised status loads nothing, so the grid keeps its previous rows, headers
            // and column visibility.
            switch (status)
            {
                case "ATTENDANCEPAYCLASS":
                    LoadPayClass();
                    grcID.Header = clsFuncs.PopulateMultilangual("uT``  ");
                    // Pay class: show No, ID, Name and Description only.
                    SetColumnVisibility(false, true);
                    break;

                case "ATTENDANCESCHEDULE":
                    LoadSchedule();
                    grcID.Header = clsFuncs.PopulateMultilangual("uT``  ");
                    grcRemark_1.Header = clsFuncs.PopulateMultilangual("``Description");
                    // Schedule in simple mode: show No, ID, Name, the work schedule column and
                    // Description, and hide the remark and overtime columns.
                    SetColumnVisibility(true, false);
                    break;

                case "ATTENDANCEROSTER":
                    LoadRoster();
                    grcID.Header = clsFuncs.PopulateMultilangual("uT``  ");
                    // This header is built from two translated parts joined by a space.
                    grcRemark_1.Header = clsFuncs.PopulateMultilangual("``False	Slip ")
                        + " " + clsFuncs.PopulateMultilangual("Lŭ ``");
                    grcRemark_2.Header = clsFuncs.PopulateMultilangual("Description");
                    grcRemark_3.Header = clsFuncs.PopulateMultilangual("Roster %");
                    grcOvertimeOnlyAfter.Header = clsFuncs.PopulateMultilangual("low Roster EndTime if Ottime Start Valid");
                    grcDiffOTOnlyAfter.Header = clsFuncs.PopulateMultilangual("Diff_OT if  OT similar or over 30 min then 30 min");
                    // Roster in full mode: every column is visible, including the three remark
                    // columns and both overtime columns.
                    SetColumnVisibility(false, false);
                    break;

                default:
                    break;
            }

            //Search in grid
            String s_Columns;
            // A comma-separated list of field names the grid's search box looks in.
            s_Columns = "No,WorkingSchedule,PayClass";
            this.gridControl1.View.SearchColumns = s_Columns;
            // Clears any search text left from an earlier list so the new rows are not filtered.
            gridControl1.View.SearchString = null;

        }

        #region ============ Private Helper Methods ==========

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadPayClass()
        {
            // A fresh table is built on every load, so rows from a previous list never mix in; the
            // column names must match the grid columns' field names.
            DataTable objDataTable = new DataTable();
            objDataTable.Columns.Add("No", typeof(int));                //0
            objDataTable.Columns.Add("ID", typeof(int));                //1
            objDataTable.Columns.Add("Name", typeof(string));           //2
            objDataTable.Columns.Add("Description", typeof(string));    //3

            try
            {
                // The source table is disposed when the block ends; its rows have already been
                // copied into objDataTable by then.
                using (DataTable objPayClassDataTable = clsSQL.PayClass_Get())
                {
                    // A null or empty result skips the copy, and the grid is bound to an empty
                    // table.
                    if (objPayClassDataTable != null && objPayClassDataTable.Rows.Count > 0)
                    {
                        foreach (DataRow objDrRow in objPayClassDataTable.Rows)
                        {
                            DataRow newDr = objDataTable.NewRow();
                            // Serial is stored in No, but the grid displays the row position
                            // instead (see gridControl1_CustomColumnDisplayText).
                            newDr["No"] = clsCommon.ToInt(objDrRow["Serial"]);
                            newDr["ID"] = clsCommon.ToInt(objDrRow["PayClassID"]);
                            newDr["Name"] = objDrRow["Name"];
                            newDr["Description"] = objDrRow["Description"];
                            objDataTable.Rows.Add(newDr);
                        }
                    }
                }

                // Binding happens outside the if, so an empty result still replaces the old rows;
                // if an exception occurs first, this is skipped and the grid keeps its previous
                // source.
                gridControl1.ItemsSource = objDataTable;
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so the panel stays open with whatever the grid
                // showed before.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadSchedule()
        {
            // Same layout as the pay class table, plus Remark1 and two work schedule columns
            // holding the raw IsFlexible number and its text form.
            DataTable objDataTable = new DataTable();
            objDataTable.Columns.Add("No", typeof(int));            //0
            objDataTable.Columns.Add("ID", typeof(int));            //1
            objDataTable.Columns.Add("Name", typeof(string));       //2
            objDataTable.Columns.Add("Description", typeof(string));//3
            objDataTable.Columns.Add("Remark1", typeof(string));    //4
            objDataTable.Columns.Add("WorkSchedule", typeof(int));  //5
            objDataTable.Columns.Add("WorkSche", typeof(string));   //6

            try
            {
                // This header is set on each load because LoadRoster gives the same column a
                // different header.
                grcWorkSche.Header = clsFuncs.PopulateMultilangual("ѵʻ ");
                using (DataTable objDataTableSchedule = clsSQL.Schedule_Get())
                {
                    if (objDataTableSchedule != null && objDataTableSchedule.Rows.Count > 0)
                    {
                        foreach (DataRow objDrRow in objDataTableSchedule.Rows)
                        {
                            DataRow newDr = objDataTable.NewRow();
                            newDr["No"] = clsCommon.ToInt(objDrRow["Serial"]);
                            newDr["ID"] = clsCommon.ToInt(objDrRow["WorkScheduleID"]);
                            newDr["Name"] = objDrRow["Name"];
                            newDr["Description"] = objDrRow["Description"];
                            newDr["Remark1"] = objDrRow["Remark1"];
                            // WorkSchedule keeps the number and WorkSche keeps the text that
                            // clsFuncs.ReturnStringWorkSchedule produces from that same number.
                            newDr["WorkSchedule"] = clsCommon.ToInt(objDrRow["IsFlexible"]);
                            newDr["WorkSche"] = clsFuncs.ReturnStringWorkSchedule(clsCommon.ToInt(objDrRow["IsFlexible"]));
                            objDataTable.Rows.Add(newDr);
                        }
                    }
                }

                // As in LoadPayClass, a failure before this line leaves the previous rows bound.
                gridControl1.ItemsSource = objDataTable;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadRoster()
        {
            // Declared outside the row loop, so it keeps the value set for an earlier row whenever
            // the current row's UserID is "0" or its ByGroup is not 1 to 4.
            string strUserName = string.Empty;
            DataTable objDataTable = new DataTable();
            objDataTable.Columns.Add("No", typeof(int));                    //0
            objDataTable.Columns.Add("ID", typeof(int));                    //1
            objDataTable.Columns.Add("Name", typeof(string));               //2
            objDataTable.Columns.Add("Description", typeof(string));        //3
            // Slip holds the roster type as a number, and Remark1 holds its text form.
            objDataTable.Columns.Add("Slip", typeof(int));                  //4
            objDataTable.Columns.Add("Remark1", typeof(string));            //5
            objDataTable.Columns.Add("RosterOrderMethod", typeof(int));     //6
            objDataTable.Columns.Add("Remark3", typeof(string));            //7
            objDataTable.Columns.Add("RosterPercentage", typeof(int));      //8
            objDataTable.Columns.Add("OvertimeOnlyAfterEndTime", typeof(string));   //9
            objDataTable.Columns.Add("DifferenceOTOnlyAfterEndTime", typeof(string));   //10

            try
            {
                // Reuses the work schedule column as a count column for rosters.
                grcWorkSche.Header = clsFuncs.PopulateMultilangual("Roster Count ");
                // Both tables come from the database up front: the user list is searched once per
                // roster row, and the roster list is limited to the current user role's
                // department.
                using (DataTable odtUserList = clsSQL.User_GetUserInfo())
                using (DataTable odtDataTableRoster = clsSQL.Roster_Get(SystemSettings.UserRoleDepartment))
                {
                    if (odtDataTableRoster != null && odtDataTableRoster.Rows.Count > 0)
                    {
                        foreach (DataRow objDrRow in odtDataTableRoster.Rows)
                        {
                            DataRow newDr = objDataTable.NewRow();
                            newDr["No"] = clsCommon.ToInt(objDrRow["Serial"]);
                            newDr["ID"] = clsCommon.ToInt(objDrRow["RosterID"]);
                            newDr["Name"] = objDrRow["Name"];
                            newDr["Description"] = objDrRow["Description"];
                            newDr["Slip"] = clsCommon.ToInt(objDrRow["Slip"]);
                            newDr["Remark1"] = clsFuncs.ReturnStringRosterType(clsCommon.ToInt(objDrRow["Slip"]));
                            // A RosterOrderMethod of 0 is stored as DBNull, so the cell shows
                            // blank instead of 0.
                            newDr["RosterOrderMethod"] = clsCommon.ToInt(objDrRow["RosterOrderMethod"]) == 0 ? DBNull.Value : (object)clsCommon.ToInt(objDrRow["RosterOrderMethod"]);
                            // Remark3 receives the raw RosterPercentage value, while the
                            // RosterPercentage column below receives a count.
                            newDr["Remark3"] = objDrRow["RosterPercentage"];

                            // Counts the users whose DepartmentID equals this row's UserID; for
                            // example, three matching users give 3 in RosterPercentage.
                            var result = odtUserList.Select("DepartmentID = " + objDrRow["UserID"].ToString());
                            newDr["RosterPercentage"] = result.Length;

                            // The ByGroup code 1 to 4 picks the translated suffix that is appended
                            // to the overtime values below.
                            if (objDrRow["UserID"].ToString() != "0")
                            {
                                if (objDrRow["ByGroup"].ToString() == "1")
                                {
                                    strUserName = clsFuncs.PopulateMultilangual("ʻ");
                                }
                                else if (objDrRow["ByGroup"].ToString() == "2")
                                {
                                    strUserName = clsFuncs.PopulateMultilangual("  Լ ");
                                }
                                else if (objDrRow["ByGroup"].ToString() == "3")
                                {
                                    strUserName = clsFuncs.PopulateMultilangual("u ");
                                }
                                else if (objDrRow["ByGroup"].ToString() == "4")
                                {
                                    strUserName = clsFuncs.PopulateMultilangual("q H");
                                }
                            }

                            // Empty when the roster type text is "Fixed section" or UserID is "0";
                            // otherwise the OvertimeOnlyAfter value, a space and strUserName.
                            newDr["OvertimeOnlyAfterEndTime"] = clsFuncs.ReturnStringRosterType(
                                clsCommon.ToInt(objDrRow["Slip"])) == "Fixed section"
                                ? ""
                                : (objDrRow["UserID"].ToString() == "0"
                                    ? ""
                                    : objDrRow["OvertimeOnlyAfter"]?.ToString()
                                    + " " + strUserName);
                            // Same rule as the column above, applied to DiffOTOnlyAfter.
                            newDr["DifferenceOTOnlyAfterEndTime"] = clsFuncs.ReturnStringRosterType(
                                clsCommon.ToInt(objDrRow["Slip"])) == "Fixed section"
                                ? ""
                                : (objDrRow["UserID"].ToString() == "0"
                                    ? ""
                                    : objDrRow["DiffOTOnlyAfter"]?.ToString()
                                    + " " + strUserName);

                            objDataTable.Rows.Add(newDr);
                        }
                    }
                }

                gridControl1.ItemsSource = objDataTable;

                // Runs after binding so the alignment is applied to the grid columns that are in
                // place for the roster view.
                foreach (GridColumn objCol in gridControl1.Columns)
                {
                    // Text columns are left-aligned; every other column keeps its editor's default
                    // alignment.
                    if (objCol.FieldName == "Description" || objCol.FieldName == "Remark1" || objCol.FieldName == "Remark2")
                        objCol.ActualEditSettings.HorizontalContentAlignment = DevExpress.Xpf.Editors.Settings.EditSettingsHorizontalAlignment.Left;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Searches only the direct children of the given branch and does not descend further.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectTreeViewItem(string strID, System.Windows.Controls.TreeViewItem treeviewitem)
        {
            try
            {
                foreach (System.Windows.Controls.TreeViewItem item1 in treeviewitem.Items)
                {
                    // Each node's Tag is an object array: index 3 must equal the current status
                    // and index 0 the row ID; a Tag that is not an object array throws and is
                    // caught below.
                    if (((object[])item1.Tag)[3].ToString().Equals(strStatus))
                    {
                        if (((object[])item1.Tag)[0].ToString().Equals(strID))
                        {
                            // Records the selection in MainWindow's static fields before
                            // selecting, focusing and scrolling to the node in the tree.
                            MainWindow.selectedNode = item1;
                            MainWindow.selectedNodeID = clsCommon.ToInt(strID);
                            item1.IsSelected = true;
                            item1.Focus();
                            item1.BringIntoView();
                            // Stops at the first match; if none matches, MainWindow.selectedNode
                            // stays null as the double-click handler left it.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.ToString());
            }
        }

        /// <summary>
        /// bIsPayClass wins over bSimple: with it true, only No, ID, Name and Description are
        /// shown, whatever bSimple is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetColumnVisibility(bool bSimple, bool bIsPayClass)
        {
            //Hide columns
            grcOvertimeOnlyAfter.Visible = false;
            // Every column is hidden first so that no column left visible by an earlier list
            // carries over.
            grcDiffOTOnlyAfter.Visible = false;
            grcRemark_3.Visible = false;
            grcRemark_2.Visible = false;
            grcRemark_1.Visible = false;
            grcDesc.Visible = false;
            grcWorkSche.Visible = false;
            grcName.Visible = false;
            grcID.Visible = false;
            grcNo.Visible = false;

            // The No column is shown for every list.
            grcNo.Visible = true;

            if (!bIsPayClass)
            {
                //Display Columns
                grcID.Visible = true;
                grcName.Visible = true;
                grcWorkSche.Visible = true;
                grcDesc.Visible = true;
                // These five columns follow bSimple: the schedule call passes true and hides them,
                // and the roster call passes false and shows them.
                grcRemark_1.Visible = !bSimple;
                grcRemark_2.Visible = !bSimple;
                grcRemark_3.Visible = !bSimple;
                grcOvertimeOnlyAfter.Visible = !bSimple;
                grcDiffOTOnlyAfter.Visible = !bSimple;
            }
            else
            {
                //Display Columns
                grcID.Visible = true;
                // The pay class view shows neither the work schedule column nor any remark column.
                grcName.Visible = true;
                grcDesc.Visible = true;
            }
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void gridControl1_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            // Shows the row's position rather than the stored Serial: row handle 0 displays as
            // "1", row handle 4 as "5".
            if (e.Column.FieldName == "No")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void gridControl1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Does nothing while MainWindow reports a server configuration change.
            if (MainWindow.IsServerConfigurationChange())
                return;

            // A negative handle means the click did not land on a data row, so nothing is
            // selected.
            int rowHandle = gridControl1.View.GetRowHandleByMouseEventArgs(e);
            if (rowHandle < 0) return;
            // The wait cursor is restored after the try/catch, so it is reset even when an error
            // is logged.
            this.Cursor = System.Windows.Input.Cursors.Wait;

            System.Windows.Controls.TreeViewItem treeviewitem;
            int intID = 0;
            try
            {
                // Cleared first so that a failed lookup leaves no stale node selected.
                MainWindow.selectedNode = null;
                switch (strStatus)
                {

                    case "ATTENDANCEPAYCLASS":
                        // The pay class nodes sit in the second top-level tree item.
                        treeviewitem = (System.Windows.Controls.TreeViewItem)MainWindow._treeViewObj.Items[1];
                        // The ID is read from the focused row, not from rowHandle, and passed to
                        // the search as text.
                        SelectTreeViewItem(gridControl1.GetFocusedRowCellValue("ID").ToString(), treeviewitem);
                        break;

                    case "ATTENDANCESCHEDULE":
                        intID = System.Convert.ToInt32(gridControl1.GetFocusedRowCellValue("ID"));
                        // When pay classes are shown in the tree, the schedule branch moves down
                        // two places: index 3 instead of 1.
                        if (SystemSettings.ShowPayClass == "1")
                            treeviewitem = (System.Windows.Controls.TreeViewItem)MainWindow._treeViewObj.Items[3];
                        else
                            treeviewitem = (System.Windows.Controls.TreeViewItem)MainWindow._treeViewObj.Items[1];
                        SelectTreeViewItem(gridControl1.GetFocusedRowCellValue("ID").ToString(), treeviewitem);
                        break;
                    case "ATTENDANCEROSTER":
                        intID = System.Convert.ToInt32(gridControl1.GetFocusedRowCellValue("ID"));
                        // Same shift for rosters: index 4 with pay classes shown, index 2 without.
                        if (SystemSettings.ShowPayClass == "1")
                            treeviewitem = (System.Windows.Controls.TreeViewItem)MainWindow._treeViewObj.Items[4];
                        else
                            treeviewitem = (System.Windows.Controls.TreeViewItem)MainWindow._treeViewObj.Items[2];
                        SelectTreeViewItem(gridControl1.GetFocusedRowCellValue("ID").ToString(), treeviewitem);
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors such as a tree with fewer top-level items than the index used are logged
                // rather than shown.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.ToString());
            }
            // Reached after both success and a caught error, so the cursor always returns to the
            // arrow.
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }
    }
}
