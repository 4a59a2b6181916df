/*
 * Shows one employee's rate-per-hour rows in a grid and lets the user filter them by roster
 * patterns linked to job-costing schedules. Every edited row is recorded into a change table that
 * the caller reads back. A caller first constructs the window, choosing editable or not, and then
 * calls LoadUI. LoadUI parses the employee number, localizes the labels, fills the roster combo
 * through a chain of three lookups in LoadRoster, binds the grid, and copies in the caller's
 * change table. Each cell edit replaces that employee's entry for the row's RosterID in dtArg. The
 * close button sets DialogResult to true so the caller can read dtNewRateHour.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Printing;
using DevExpress.Utils;
using DevExpress.Xpf.Grid;
using System.Windows.Threading;
using AppLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Editors;
using DevExpress.XtraEditors.Repository;
using Ingressus;
using AppLib.IngressLib;
using DevExpress.Xpf.Charts;
using System.Text.RegularExpressions;
using System.Linq;

namespace Ingress.Attendance
{
    public partial class winRate : DevExpress.Xpf.Core.DXWindow
    {
        #region Declaration

        /// <summary>
        /// Working change table: holds the rows passed in by the caller plus one row for each
        /// employee and RosterID pair edited here.
        /// </summary>
        DataTable dtArg;
        /// <summary>
        /// Combo items. Entry 0 is always the blank item with value 0, which means no filter.
        /// </summary>
        List<Schedule> scheduleList;
        /// <summary>
        /// Edit permission for the rate column, applied at the end of LoadRoster.
        /// </summary>
        bool bflag = false;
        /// <summary>
        /// Employee number parsed in LoadUI. It is stamped on each change row and used to find the
        /// existing one.
        /// </summary>
        int iEmpID = 0;


        /// <summary>
        /// The getter hands back the working table itself. The setter never keeps the caller's
        /// table: Copy duplicates schema and rows, so edits stay out of the parent's table until it
        /// reads them back. A null value yields an empty four-column table.
        /// </summary>
        public DataTable dtNewRateHour
        {
            get { return dtArg; }
            set
            {
                if (value == null)
                {
                    dtArg = new DataTable();
                    dtArg.Columns.Add("RateID", typeof(int));
                    dtArg.Columns.Add("EmployeeID", typeof(int));
                    // RosterID is kept as text, so matching in tableView1_CellValueChanged
                    // compares strings such as "5".
                    dtArg.Columns.Add("RosterID", typeof(string));
                    dtArg.Columns.Add("RosterPattern", typeof(string));
                }
                else
                {
                    dtArg = value.Copy();
                }
            }
        }
        #endregion Declaration

        /// <summary>
        /// This constructor skips LocalizeResources and leaves bflag false, so the rate column ends
        /// up read-only.
        /// </summary>
        public winRate()
        {
            InitializeComponent();

            bflag = false;
            iEmpID = 0;
        }
        public winRate(bool isEditable)
        {
            InitializeComponent();

            AppLib.Controls.Utilities.LocalizeResources(this);

            bflag = isEditable;
            iEmpID = 0;
        }
        /// <summary>
        /// sWorkCode must be integer text, or Convert.ToInt32 throws before anything is shown. For
        /// example, "0012" gives iEmpID 12 while the header keeps "0012. ". The change table is
        /// assigned last, after the grid is bound.
        /// </summary>
        public void LoadUI(string sWorkCode, string sRemark, DataTable dTable, DataTable dtParentRateHour)
        {
            iEmpID = Convert.ToInt32(sWorkCode);
            grpGrid.Header = sWorkCode + ". " + sRemark;
            PopulateMultilanguage();

            LoadRoster();
            gridControl1.ItemsSource = dTable;

            dtNewRateHour = dtParentRateHour;
        }

        /// <summary>
        /// Job-costing schedules give RosterNo values. Calendars using those values on any day give
        /// RosterIDs. Those IDs select the rosters listed in the combo. An empty result at any
        /// stage leaves only the blank entry.
        /// </summary>
        private void LoadRoster()
        {
            string sRosterName = string.Empty,
                   sRosterIN = string.Empty;
            string sRosterNo = string.Empty,
                   sRosterNoList = string.Empty;
            int iRosterNo = 0;

            try
            {
                scheduleList = new List<Schedule>();
                // Value 0 makes cboRoster_EditValueChanged clear the grid filter.
                scheduleList.Add(new Schedule { sSchedule = "", iSchedule = 0 });

                using (DataTable dtJobCost = clsSQL.Schedule_GetJobCosting())
                {
                    if (dtJobCost != null && dtJobCost.Rows.Count > 0)
                    {
                        for (int iIndex = 0; iIndex < dtJobCost.Rows.Count; iIndex++)
                        {
                            sRosterIN += dtJobCost.Rows[iIndex]["RosterNo"].ToString() + ", ";
                        }
                    }

                    // Strips the trailing ", ", turning "3, 7, " into "3, 7".
                    if (!string.IsNullOrEmpty(sRosterIN)) sRosterIN = sRosterIN.Remove(sRosterIN.Length - 2);
                }

                if (!string.IsNullOrEmpty(sRosterIN))
                {
                    // One clause per calendar day column, Day1 through Day31.
                    for (int i = 1; i <= 31; i++)
                    {
                        // Builds one clause per day column, for example "(Day1 IN ( 3, 7 ) )
                        // OR (Day2 IN ( 3, 7 ) ) OR ...".
                        sRosterNo += "(Day" + i.ToString() + " IN ( " + sRosterIN + " ) ) OR ";
                    }

                    // Drops the final "OR " (3 characters) and wraps the clauses in a single
                    // "AND ( ... )" before the text goes to Roster_Calendar_GetRosterID.
                    sRosterNo = "AND (" + sRosterNo.Remove(sRosterNo.Length - 3) + ")";
                    // Returns the roster IDs whose calendar uses any job-costing schedule on any
                    // day.
                    using (DataTable dtRoster = clsSQL.Roster_Calendar_GetRosterID(sRosterNo))
                    {
                        if (dtRoster != null && dtRoster.Rows.Count > 0)
                        {
                            for (int iIndex = 0; iIndex < dtRoster.Rows.Count; iIndex++)
                            {
                                sRosterNoList += dtRoster.Rows[iIndex]["RosterID"].ToString() + ", ";
                            }
                        }

                        // Same trim as above, giving a comma list for Roster_GetSelected.
                        if (!string.IsNullOrEmpty(sRosterNoList))
                            sRosterNoList = sRosterNoList.Remove(sRosterNoList.Length - 2);
                    }
                }

                if (!string.IsNullOrEmpty(sRosterNoList))
                {
                    using (DataTable dtRoster = clsSQL.Roster_GetSelected(sRosterNoList))
                    {
                        if (dtRoster != null && dtRoster.Rows.Count > 0)
                        {
                            foreach (DataRow dr in dtRoster.Rows)
                            {
                                iRosterNo = clsCommon.ToInt(dr["RosterNo"]);
                                sRosterName = dr["RosterName"].ToString();

                                // Display text joins number and name, for example RosterNo 4 shows
                                // as "4. " followed by its name.
                                scheduleList.Add(new Schedule
                                {
                                    sSchedule = iRosterNo.ToString() + ". " + sRosterName,
                                    iSchedule = iRosterNo
                                });
                            }
                        }
                    }
                }

                cboRoster.ItemsSource = scheduleList;
                cboRoster.DisplayMember = "sSchedule";
                cboRoster.ValueMember = "iSchedule";
                // This line sits inside the try, so an exception in any lookup above skips both
                // the combo binding and this setting.
                grcRateHour.AllowEditing = bflag == true ? DefaultBoolean.True : DefaultBoolean.False;

            }
            catch (Exception ex)
            {
                // The error is logged and swallowed, and the window stays open.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winRate",
                    "LoadRoster", ex.ToString());
            }
        }

        #region Event
        private void PopulateMultilanguage()
        {
            this.Title = clsFuncs.PopulateMultilangual("Rate per Hour");

            tblRoster.Text = clsFuncs.PopulateMultilangual("Group Roster Pattern");

            grcNo.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("No."));
            grcUserID.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("User ID"));
            grcEmployeeID.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("Employee ID"));
            grcName.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("Name"));
            grcGroupRoster.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("Group Roster"));
            grcRateHour.HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateHeaderTemplate(clsFuncs.PopulateMultilangual("Rate / Hour"));

            btnClose.Content = clsFuncs.PopulateMultilangual("Close");

            // Only one of the two ID columns is visible, chosen by the system's user-ID mode.
            if (SystemSettings.SystemUserIDMode == SystemUserIDMode.EmployeeID) grcUserID.Visible = false;
            else grcEmployeeID.Visible = false;
        }

        private void cboRoster_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                int iSchedule = clsCommon.ToInt(cboRoster.EditValue);
                if (iSchedule == 0)
                {
                    // "1 = 1" is always true, so every row shows again.
                    gridControl1.FilterCriteria = CriteriaOperator.Parse("1 = 1");
                }
                else
                {
                    // Keeps only grid rows whose RosterID equals the selected combo value.
                    gridControl1.FilterCriteria = CriteriaOperator.Parse("RosterID = " + iSchedule.ToString());
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winRate",
                    "RosterChange", ex.ToString());
            }
        }

        /// <summary>
        /// Upserts the change entry for the edited row. Any existing entry for this employee and
        /// RosterID is removed, then a fresh row is added. Editing RosterID 5 twice for employee 12
        /// leaves one row (12, "5").
        /// </summary>
        private void tableView1_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // The grid is bound to a DataTable, so each row object is a DataRowView wrapping its
            // DataRow.
            DataRow row = ((DataRowView)((DevExpress.Xpf.Grid.DataControlBase)gridControl1).GetRow(e.RowHandle)).Row;
            var result = from dt in dtArg.AsEnumerable()
                         where dt.Field<int>("EmployeeID").Equals(iEmpID) &&
                               dt.Field<string>("RosterID").Equals(row["RosterID"].ToString())
                         select dt;
            if (result.Any())
            {
                var resultRow = result.First();
                // Only the first match is removed. The upsert here keeps at most one entry per
                // pair.
                dtArg.Rows.Remove(resultRow);
            }

            var newRow = dtArg.NewRow();
            // RateID text is converted by the DataTable into its int column.
            newRow["RateID"] = row["RateID"].ToString();
            newRow["EmployeeID"] = iEmpID;
            newRow["RosterID"] = row["RosterID"].ToString();
            newRow["RosterPattern"] = row["RosterPattern"].ToString();
            dtArg.Rows.Add(newRow);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // True DialogResult tells the ShowDialog caller to read dtNewRateHour.
            this.DialogResult = true;
            this.Close();
        }

        private void gridControl1_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            // One-based numbering: row handle 0 displays "1".
            if (e.Column.FieldName == "colNo")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        private void gridControl1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName == "colUserID" || e.Column.FieldName == "colEmployeeID")
            {
                // Marking the event handled replaces the grid's own sort for these two columns.
                e.Handled = true;
                // IDs are compared as text, so "10" sorts before "9".
                e.Result = String.Compare(e.Value1.ToString(), e.Value2.ToString());
            }
        }

        #endregion Event
    }
}
