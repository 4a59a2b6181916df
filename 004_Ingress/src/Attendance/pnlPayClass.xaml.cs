/*
 * Manages which users belong to a pay class shown in gridControl2 and writes membership changes to
 * their user records. The constructor builds two tables: one that tracks users removed from the
 * grid, and one used as the starting member list. Adding users opens a modal winPayClassUser
 * dialog with the grid, its source table and the removed IDs. Afterwards,
 * updateUserInPayClassViaGrid drops from the removed table any user who is back in the grid.
 * updateUserPayClass then compares grid members with starting members, writes to users who
 * changed, logs each successful write and reports progress.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

using AppLib.lib;
using Ingress.Classes;

using System.Windows.Threading;
using AppLib.model;
using AppLib;
using AppLib.IngressLib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlPayClass.xaml
    /// </summary>

    public partial class pnlPayClass
    {

        List<DefaultColumnName> lstCol;
        /// <summary>
        /// dtOriginalUserInPayClass is the baseline the grid is compared to when saving;
        /// dtDeleteUserInPayClass collects users taken out of the grid, keyed by user ID.
        /// </summary>
        DataTable dtOriginalUserInPayClass; DataTable dtDeleteUserInPayClass;
        /// <summary>
        /// Value written into each newly added user's record, and logged as the old value for
        /// removed users; the constructor sets it to 0.
        /// </summary>
        int iMode;
        public string sID_old, sName_old, sDesc_old;

        bool bIsColumnChange;
        bool bchange;
        string sOldTextBoxValue;
        string sNewTextBoxValue;
        string sIDOld = String.Empty;
        string sNameOld = String.Empty;

        /// <summary>
        /// Both table schemas are fixed here before any handler runs, and both tables start with no
        /// rows.
        /// </summary>
        public pnlPayClass()
        {
            InitializeComponent();

            iMode = 0;

            sID_old = string.Empty;
            sName_old = string.Empty;
            sDesc_old = string.Empty;
            bIsColumnChange = false;
            bchange = false;
            sNewTextBoxValue = string.Empty;
            sOldTextBoxValue = string.Empty;

            // Only the user ID column of this table is read by the code here; the group name
            // column is carried alongside it.
            dtDeleteUserInPayClass = new DataTable();
            dtDeleteUserInPayClass.Columns.Add(CommonConstant.sUserID, typeof(string));
            dtDeleteUserInPayClass.Columns.Add(CommonConstant.sUserGroupName, typeof(string));

            dtOriginalUserInPayClass = new DataTable();
            dtOriginalUserInPayClass.Columns.Add(CommonConstant.sFlag, typeof(int));
            dtOriginalUserInPayClass.Columns.Add(CommonConstant.sSelectColumnFieldName, typeof(bool));
            dtOriginalUserInPayClass.Columns.Add(CommonConstant.sPayClassID, typeof(string));
            dtOriginalUserInPayClass.Columns.Add(CommonConstant.sTitle, typeof(string));
            dtOriginalUserInPayClass.Columns.Add(CommonConstant.sDescription, typeof(string));
            dtOriginalUserInPayClass.Columns.Add(CommonConstant.sInOut, typeof(string));
            dtOriginalUserInPayClass.Columns.Add(CommonConstant.sLastOut, typeof(string));
            dtOriginalUserInPayClass.Columns.Add(CommonConstant.sDoublePunch, typeof(string));
            dtOriginalUserInPayClass.Columns.Add(CommonConstant.sMaxWorkHour, typeof(int));
            dtOriginalUserInPayClass.Columns.Add(CommonConstant.sSeparationHour, typeof(int));
            dtOriginalUserInPayClass.Columns.Add(CommonConstant.sRoundWork, typeof(int));
            // Passing an expression makes these two columns computed and read-only, so every row
            // reads 0 for overtime and short rounding whatever value is supplied.
            dtOriginalUserInPayClass.Columns.Add(CommonConstant.sRoundOvertime, typeof(int), "0");
            dtOriginalUserInPayClass.Columns.Add(CommonConstant.sRoundShort, typeof(int), "0");
            
        }

        private void btnAdd1_Click(object sender, RoutedEventArgs e)
        {
            // The whole add step is skipped while MainWindow reports a server configuration
            // change.
            if (!MainWindow.IsServerConfigurationChange())
            {
                try
                {
                    DataTable dtSource = gridControl2.ItemsSource as DataTable;
                    // IDs already marked as removed are handed to the dialog together with the
                    // grid and its table.
                    List<string> foo = dtDeleteUserInPayClass.AsEnumerable().Select(r => r.Field<string>(CommonConstant.sUserID)).ToList();
                    winPayClassUser winPayClass = new winPayClassUser();
                    winPayClass.ShowPanel(gridControl2, dtSource, foo);
                    
                    winPayClass.ShowDialog();
                    // ShowDialog blocks until the dialog closes, so the reconciliation sees the
                    // grid as the dialog left it.
                    updateUserInPayClassViaGrid();
                }

                catch (Exception d)
                {
                    // Failures are logged and not rethrown, so the panel stays usable.
                    clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1214978), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1215034), d.Message);
                }
            }
        }
        private void updateUserInPayClassViaGrid()
        {
            if (dtDeleteUserInPayClass.Rows.Count > 0)
            {
                // Matches are gathered first and removed after the loop, because removing rows
                // from a DataRowCollection while iterating it throws. Example: the removed table
                // holds A and B and the grid now holds A, so only B remains.
                List<DataRow> dr = new List<DataRow>();
                foreach (DataRow row in dtDeleteUserInPayClass.Rows)
                {
                    // Matches grid rows by user ID; on a match the row of dtDeleteUserInPayClass
                    // itself is queued for removal.
                    var question =
                    from j in ((DataTable)gridControl2.ItemsSource).AsEnumerable()
                    where j.Field<string>(CommonConstant.sUserID) == row.Field<string>(CommonConstant.sUserID)
                    select j;

                    if (question.Any())
                        dr.Add(row);
                }

                foreach (DataRow row in dr)
                {
                    dtDeleteUserInPayClass.Rows.Remove(row);
                }
            }
        }

        private void updateUserPayClass(DoThreadDelegate1 mode)
        {
            string sUserID = string.Empty;
            string sDeletedUserID = string.Empty;
            string sLogDesc = string.Empty;
            string sOldValue = string.Empty;
            string sNewValue = string.Empty;

            try
            {
                // Both ID lists are sorted so the comparison ignores row order; SequenceEqual
                // still counts duplicates, so the lists differ if an ID appears twice in only one
                // of them.
                List<string> ListGridUserID = (gridControl2.ItemsSource as DataTable).AsEnumerable()
                    .Select(r => r.Field<string>(CommonConstant.sUserID))
                    .OrderBy(s => s)
                    .ToList();
                List<string> ListOriginalUserID = dtOriginalUserInPayClass.AsEnumerable()
                    .Select(r => r.Field<string>(CommonConstant.sUserID))
                    .OrderBy(s => s)
                    .ToList();

                if (ListOriginalUserID.SequenceEqual(ListGridUserID))
                    return;

                // Walks the rows of the data table rather than visible rows, so group rows are
                // never met and rows hidden by a grid filter are still visited.
                foreach (DataRow gridRow in (gridControl2.ItemsSource as DataTable).Rows)
                {
                    sUserID = gridRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1214586)].ToString();
                    // Users already in the baseline are skipped, so only users new to the grid are
                    // written.
                    if (ListOriginalUserID.Contains(sUserID))
                        continue;

                    // A failed update returns false and is neither logged nor retried; the loop
                    // moves on to the next row.
                    if (clsSQL.UserInfo_UpdateSingleRecord(sUserID, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1214602), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1214628), iMode.ToString(), DbType.String))
                    {
                        sLogDesc = sUserID + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1214646) + sUserID + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1214658);
                        // The old value is read from the grid's row before the new value is set, so
                        // the log records what the grid held for that user.
                        sOldValue = gridRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1214664)].ToString();
                        sNewValue = iMode.ToString();
                        clsFuncs.WriteClientUserLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1214688), sLogDesc, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1214706), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1214730), sOldValue, sNewValue);
                    }
                }

                foreach (DataRow row in dtDeleteUserInPayClass.Rows)
                {
                    sDeletedUserID = row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1214750)].ToString();

                    bool bInOriginal = dtOriginalUserInPayClass.AsEnumerable()
                        .Where(r => r.Field<string>(CommonConstant.sUserID) == sDeletedUserID)
                        .Any();
                    // Removed users absent from the baseline are skipped, so only starting members
                    // receive this write.
                    if (!bInOriginal)
                        continue;

                    if (clsSQL.UserInfo_UpdateSingleRecord(sDeletedUserID, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1214766), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1214792), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1214810), DbType.String))
                    {
                        sLogDesc = sDeletedUserID + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1214816) + sDeletedUserID + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1214828);
                        // For a removed user the roles swap: iMode is recorded as the old value
                        // and the written value as the new one.
                        sOldValue = iMode.ToString();
                        sNewValue = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1214834);
                        clsFuncs.WriteClientUserLog(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1214840), sLogDesc, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1214858), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1214882), sOldValue, sNewValue);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception ends both loops at once, leaving later users unwritten; the message
                // is logged with an empty second field.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1214902), "", ex.Message);
            }

            // This call sits after the try block, so progress step 5 is reported both when the
            // loops finish and when an exception was logged.
            UpdateProgress(mode, 5);
        }
    }
}
