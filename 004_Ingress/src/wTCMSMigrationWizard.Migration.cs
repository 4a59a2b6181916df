/*
 * Migrates data from a set of DBF tables and an optional audit database into the application,
 * running on the UI thread and driving one progress bar. MigrateTCMSv2 reads the source tables
 * over a single OleDb connection. It creates departments first, then personnel linked to them,
 * then removes departments left empty. After that it imports settings, schedules, rosters, leave
 * types, holidays, remarks, devices and audit data. Progress helpers pump the dispatcher so the
 * window repaints between steps. Department helpers return existing or new IDs that later steps
 * use.
 */
#pragma warning disable 1591

namespace Ingress
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using System.Data;
    using System.Collections.Generic;
    using DevExpress.Xpf.Printing;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Editors;
    using System.Data.OleDb;
    using System.IO;
    using AppLib.lib;
    using AppLib.core;
    using AppLib;
    using System.Windows.Threading;
  
    /// <summary>
    /// Interaction logic for wTCMSMigrationWizard.xaml
    /// </summary>
    public partial class wTCMSMigrationWizard : DXWindow
    {

        #region Main Migrate Functions
        //Migrate Version 2
        protected void MigrateTCMSv2()
        {
            // Holds the audit flag across the device step, so raw attendance processing runs only
            // after audit data has been handled.
            bool blnSection2Department = false;
            bool blnHasAudit = false;
            List<string> listExistedDepartment = new List<string>();

            try
            {
                // Cleared before every run.
                WxxcZ1qRWG = string.Empty;
                this.Cursor = Cursors.Wait;
                this.prgMigrate.Visibility = Visibility.Visible;
                this.prgMigrate.Minimum = 0;
                // The scale runs to 1350, the value set once everything succeeds. Each step below
                // claims a slice of this range.
                this.prgMigrate.Maximum = 1350;
                this.prgMigrate.DisplayFormatString = "D3";
                UpdateProgress(0);
                this.Cursor = Cursors.Wait;
                // The radio choice is read once, and the same value picks the department table,
                // user creation mode and cleanup order.
                blnSection2Department = rbSection2Department.IsChecked.Value;

                // This one connection serves every DBF read and is also passed to the audit step.
                using (OleDbConnection conn = GetOLEDBConnection())
                {
                    using (DataTable dtDepartmentLevel2 = ReadDBFFile("DEPT.DBF", conn))
                    {
                        prgMigrate.Value = 10;
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));

                        using (DataTable dtDepartmentLevel3 = ReadDBFFile("SECTION.DBF", conn))
                        {
                            prgMigrate.Value = 20;
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));

                            using (DataTable dtUsers = ReadDBFFile("STAFF.DBF", conn))
                            {
                                prgMigrate.Value = 30;
                                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));

                                using (DataTable dtAccessGroup = ReadDBFFile("DOOR.DBF", conn))
                                {
                                    prgMigrate.Value = 40;
                                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));

                                    // These extra columns hold the mapping from old codes to new
                                    // department IDs, filled in by InsertDepartment and read when
                                    // users are created.
                                    dtDepartmentLevel2.Columns.Add(new DataColumn("DEPTNEW"));
                                    dtDepartmentLevel2.Columns.Add(new DataColumn("SECTNEW"));
                                    dtDepartmentLevel3.Columns.Add(new DataColumn("DEPT"));
                                    dtDepartmentLevel3.Columns.Add(new DataColumn("DEPTNEW"));

                                    //Step1 : Create Department. If Keep Only 2 Level Department, reset department name
                                    if (blnSection2Department)
                                    {
                                        // With sections folded into departments, only DEPT rows
                                        // become departments. Otherwise SECTION rows do. The
                                        // returned list holds IDs that existed before the run,
                                        // which protects them from cleanup.
                                        listExistedDepartment = InsertDepartment(dtDepartmentLevel2, "NAME");
                                    }
                                    else
                                    {
                                        listExistedDepartment = InsertDepartment(dtDepartmentLevel3, "NAME");
                                    }

                                    //Step 2 : Create Personnel
                                    prgMigrate.Value = 50;
                                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));

                                    // Users share the 150 units between 50 and 200. For example, 3
                                    // selected users advance the bar 50 units each.
                                    double dblStep = (150d / GetSelectedUserCount());

                                    foreach (DataRow dr in dtUsers.Rows)
                                    {
                                        if (IsUserSelected(dr["GUID"].ToString().Trim()))
                                        {
                                            // The department tables, already carrying DEPTNEW IDs,
                                            // are passed so the user can be placed in its mapped
                                            // department.
                                            CreateNewUser(dr, dtAccessGroup, dtDepartmentLevel2, dtDepartmentLevel3, blnSection2Department, chkReplaceUser.IsChecked.Value);
                                            prgMigrate.Value = prgMigrate.Value + dblStep;
                                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
                                        }
                                    }
                                }
                            }

                            //Step3 : Clean empty Department. Exclude root Parent node
                            if (blnSection2Department)
                            {
                                // Cleanup runs only after all users are created, because a
                                // department counts as used once a Personnel row refers to it. The
                                // two tables are cleared in opposite order depending on the
                                // department mode.
                                ClearEmptyDepartment(listExistedDepartment, dtDepartmentLevel3, "DEPTNEW");
                                ClearEmptyDepartment(listExistedDepartment, dtDepartmentLevel2, "DEPTNEW");
                            }
                            else
                            {
                                ClearEmptyDepartment(listExistedDepartment, dtDepartmentLevel2, "DEPTNEW");
                                ClearEmptyDepartment(listExistedDepartment, dtDepartmentLevel3, "DEPTNEW");
                            }
                        }
                    }
                    //Step 3 : Update User Interface Setting
                    UpdateProgress(200);
                    // SYSTEM.DBF fills the 200–400 slice.
                    using (DataTable dtInterfaceSetting = ReadDBFFile("SYSTEM.DBF", conn))
                    {
                        UpdateSystemSetting(dtInterfaceSetting);
                    }
                    UpdateProgress(400);
                    using (DataTable dtSchedule = ReadDBFFile("SSCHEDH.DBF", conn))
                    {
                        UpdateProgress(415);
                        // Building a distinct view on SNO yields one row per schedule code, though
                        // SSCHEDH holds many rows per schedule. Each code is created once from all
                        // its rows.
                        using (DataTable dtScheduleCode = new DataView(dtSchedule).ToTable(true, new string[] { "SNO" }))
                        {
                            // Schedules share 85 units from 415 to 500. For example, 5 codes
                            // advance 17 each.
                            double dblStep = (85d / dtScheduleCode.Rows.Count);
                            foreach (DataRow dr in dtScheduleCode.Rows)
                            {
                                // Column 0 is SNO, the only column in the distinct table.
                                CreateNewSchedule(dr[0].ToString(), dtSchedule, chkReplaceSche.IsChecked.Value);
                                prgMigrate.Value = prgMigrate.Value + dblStep;
                                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
                            }
                        }
                    }
                    UpdateProgress(500);
                    using (DataTable dtRosterCode = ReadDBFFile("SGROUP.DBF", conn))
                    {
                        UpdateProgress(510);
                        using (DataTable dtRosterShift = ReadDBFFile("SGROSTER.DBF", conn))
                        {
                            UpdateProgress(530);
                            // Roster groups share 120 units from 530 to 650. Each SGROUP row is
                            // created with its shifts looked up in SGROSTER.
                            double dblStep = (120d / dtRosterCode.Rows.Count);
                            foreach (DataRow dr in dtRosterCode.Rows)
                            {
                                CreateNewRoster(dr, dtRosterShift, chkReplaceSche.IsChecked.Value);
                                prgMigrate.Value = prgMigrate.Value + dblStep;
                                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
                            }
                        }
                    }
                    UpdateProgress(650);
                    using (DataTable dtLeaveType = ReadDBFFile("LEAVECOD.DBF", conn))
                    {
                        // The leave, holiday and remark steps are skipped when their table has no
                        // rows. Their progress slice still jumps ahead.
                        if (dtLeaveType.Rows.Count > 0)
                        {
                            ProcessLeaveType(dtLeaveType);
                        }
                    }

                    UpdateProgress(750);
                    using (DataTable dtHoliday = ReadDBFFile("HOLIDAY.DBF", conn))
                    {
                        if (dtHoliday.Rows.Count > 0)
                        {
                            ProcessHoliday(dtHoliday);
                        }
                    }

                    UpdateProgress(850);
                    using (DataTable dtDailyRemark = ReadDBFFile("REM.DBF", conn))
                    {
                        if (dtDailyRemark.Rows.Count > 0)
                        {
                            // The remark master table is read only when there are remarks to map.
                            using (DataTable dtDailyRemarkMaster = ReadDBFFile("REMN.DBF", conn))
                            {
                                ProcessRemark(dtDailyRemark, dtDailyRemarkMaster);
                            }
                        }
                    }
                    UpdateProgress(950);

                    using (DataTable dtDevices = ReadDBFFile("MACHINES.DBF", conn))
                    {
                        ProcessDevice(dtDevices);
                        UpdateProgress(1100);
                        // The file name is appended directly to sSourceFolder, so that path must
                        // already end with a separator.
                        if (File.Exists(sSourceFolder + "AuditData.mdb"))
                        {
                            // Receives the shared connection and the device table so audit records
                            // can be tied to migrated devices.
                            ProcessAuditData(conn, dtDevices, ref blnHasAudit);
                            blnHasAudit = true;
                        }
                    }

                    UpdateProgress(1200);
                    // Raw attendance fills the last slice, 1200 to 1350.
                    if (blnHasAudit)
                    {
                        ProcessRawDataAttendance();
                    }


                }
                // The success flag is set only when every step above finished without an
                // exception.
                bMigrationSucceeded = true;
                UpdateProgress(1350);
                this.txtLastStatus.Text = clsFuncs.PopulateMultilangual("4.4.錯誤報告");
            }
            catch (Exception ex)
            {
                // On failure the exception message is shown. The success flag keeps its value and
                // the bar stays where it stopped.
                this.txtLastStatus.Text = ex.Message;
            }
            // Both outcomes end on the third tab with the normal cursor restored.
            tabControl1.SelectedIndex = 2;
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Deletes migrated departments that no personnel use and that did not exist before
        /// migration. It reads each row's department ID from colName and its parent from PARENTID,
        /// so the table must have both columns. An error stops the remaining rows and is only
        /// logged.
        /// </summary>
        private void ClearEmptyDepartment(List<string> listExistedDeptID, DataTable dt, string colName)
        {
            string sql = string.Empty;
            string strDeptID = string.Empty;
            string strDeptNewName = string.Empty;
            string strParentDeptID = string.Empty;

            try
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    //Exclude Root Parent Dept
                    strParentDeptID = (dt.Rows[i]["PARENTID"] ?? string.Empty).ToString().Trim();
                    // Rows whose parent is the default department name are skipped. This keeps
                    // departments created directly under the main node.
                    if (strParentDeptID == wTCMSSetting.DefaultDepartmentName)
                        continue;

                    strDeptID = (dt.Rows[i][colName] ?? string.Empty).ToString().Trim();
                    strDeptNewName = (dt.Rows[i][colName] ?? string.Empty).ToString().Trim();

                    if (string.IsNullOrWhiteSpace(strDeptID))
                        continue;

                    // Single quotes are doubled so the ID fits inside the quoted SQL literal. TOP
                    // 1 is enough because only existence matters.
                    sql = "SELECT TOP 1 " + DatabaseManagement.SQL_ReservedWord("Personnel ID") + " FROM Personnel WHERE [Department ID]='" + strDeptID.Replace("'", "''") + "'";
                    bool blnDeptUsed = clsCommon.SQLCheckRowExistCommand(sql);
                    bool blnDeptExist = listExistedDeptID.Contains(strDeptID);
                    // A department is kept if any person belongs to it or it was found by
                    // InsertDepartment before the run.
                    if (blnDeptUsed || blnDeptExist)
                        continue;

                    sql = "DELETE FROM   " + DatabaseManagement.SQL_ReservedWord("Department") + "  WHERE [Department ID]='" + strDeptID.Replace("'", "''") + "'";
                    clsCommon.SQLUpdateCommand(sql);
                }
            }
            catch(Exception ex)
            {
                // Any exception is written to the error log and not rethrown, so migration
                // continues with the next step.
                clsFuncs.WriteErrorLog("ClearEmptyDepartment", GetType().Name, "Main Process", ex.Message);
            }
        }

        /// <summary>
        /// Deletes old rows from two tables in the audit database. Each command opens and closes
        /// the connection itself, so the caller must pass it closed.
        /// </summary>
        protected void RemoveAuditDataRecords(OleDbConnection conn)
        {
            DateTime dtTmp;
            try
            {
                using (OleDbCommand cmd = new OleDbCommand("DELETE FROM   mdnotify  WHERE dnname<@dnname", conn))
                {
                    OleDbParameter pDate = cmd.Parameters.Add("@dnname", OleDbType.Date);
                    dtTmp = DateTime.Now;
                    // The cutoff is two days before 1 January of two years ago. For example,
                    // running in year Y deletes notify rows dated before 30 December of year Y−3.
                    dtTmp = new DateTime(dtTmp.Year - 2, 1, 1);
                    pDate.Value = dtTmp.AddDays(-2);
                    conn.Open();
                    cmd.ExecuteNonQuery();
                    conn.Close();
                }

                using (OleDbCommand cmd1 = new OleDbCommand("DELETE FROM   Log_Transaction   WHERE Action_Date<#1900-01-01#", conn))
                {
                    conn.Open();
                    cmd1.ExecuteNonQuery();
                    conn.Close();
                }
            }
            catch (OleDbException)
            {
                if (conn.State == ConnectionState.Open) conn.Close();
                using (OleDbCommand cmd = new OleDbCommand("DELETE * FROM   mdnotify  WHERE dnname<@dnname", conn))
                {
                    cmd.Parameters.Add(new OleDbParameter("@dnname", OleDbType.Date));
                    OleDbParameter pDate = cmd.Parameters["@dnname"];
                    dtTmp = DateTime.Now;
                    dtTmp = new DateTime(dtTmp.Year - 2, 1, 1);
                    pDate.Value = dtTmp.AddDays(-2);
                    conn.Open();
                    cmd.ExecuteNonQuery();
                    conn.Close();
                }

                using (OleDbCommand cmd1 = new OleDbCommand("DELETE * FROM   Log_Transaction   WHERE Action_Date<#1900-01-01#", conn))
                {
                    conn.Open();
                    cmd1.ExecuteNonQuery();
                    conn.Close();
                }
            }
            catch
            {

            }
            finally
            {
                if (conn.State == ConnectionState.Open) conn.Close();
            }
        }

        /// <summary>
        /// Recursively deletes the extraction folder if present. Any IO or access error is ignored.
        /// </summary>
        private void RemoveBackupFolder()
        {
            try
            {
                if (Directory.Exists(sExtractFolder))
                    Directory.Delete(sExtractFolder, true);
            }
            catch
            {
            }
        }

        #endregion

        #region Progress step update

        /// <summary>
        /// Sets the bar to an absolute value, unlike ContinueStepProgress, which adds to the
        /// current value.
        /// </summary>
        private void UpdateProgress(double dValue)
        {
            prgMigrate.Value = dValue;
            DoEvents();
        }

        private void ContinueStepProgress(double dValue)
        {
            prgMigrate.Value = prgMigrate.Value + dValue;
            DoEvents();
        }

        /// <summary>
        /// Invoking an empty delegate at Background priority waits until higher-priority dispatcher
        /// work, such as rendering and input, has run. This lets the bar repaint while the
        /// migration holds the UI thread.
        /// </summary>
        private void DoEvents()
        {
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { }));
        }
        #endregion

        #region Department Handling
        /// <summary>
        /// Maps each row's department name to an ID under the main node and writes it into the
        /// row's DEPTNEW column, which must already exist. A name that is found is reused and its
        /// ID is added to the returned list. A name that is not found is created under the default
        /// department, and its new ID is not listed, which leaves it eligible for cleanup. A zero
        /// insert result is stored as "0".
        /// </summary>
        protected List<string> InsertDepartment(DataTable dtDepartment, string colName)
        {
            string strDeptName = string.Empty;
            string newDeptID = string.Empty;
            List<string> existedDeptID = new List<string>();
            foreach (DataRow dr in dtDepartment.Rows)
            {
                strDeptName = dr[colName].ToString().Trim();

                //Single Main Parent node, for Deleting Unused Department, exclude Main parent node of each Department
                newDeptID = clsFuncs.GetDepartmentIDUnderMainNodeByName(strDeptName);

                //If not exits Create & Keep DeptID
                if (string.IsNullOrWhiteSpace(newDeptID))
                {
                    //Single Main Parent node, for Deleting Unused Department, exclude Main parent node of each Department
                    long lngDeptID = clsFuncs.InsertDepartment(strDeptName, wTCMSSetting.DefaultDepartmentName, 0, strDeptName);
                    if (lngDeptID != 0) { }
                    newDeptID = lngDeptID.ToString();
                }
                else
                {
                    existedDeptID.Add(newDeptID);
                }

                dr.BeginEdit();
                dr["DEPTNEW"] = newDeptID.ToString();
                dr.EndEdit();
            }
            return existedDeptID;
        }

        /// <summary>
        /// Finds a department by name under the given parent, or creates it with a path built as
        /// parent name, backslash, name. For example, "Sales" under "HQ" gets the path "HQ\Sales".
        /// Returns the found or new ID as a string.
        /// </summary>
        protected string InsertDepartment_Single(string name, string parentID, string parentName)
        {
            string strExistDeptID = clsFuncs.GetDepartmentIDByNameAndParentID(name, parentID);
            if (strExistDeptID == "")
            {
                long lngDeptID = clsFuncs.InsertDepartment(name, parentID, 1, parentName + "\\" + name);
                if (lngDeptID != 0) { };
                strExistDeptID = lngDeptID.ToString();
            }
            return strExistDeptID;
        }
        #endregion
    }
}
