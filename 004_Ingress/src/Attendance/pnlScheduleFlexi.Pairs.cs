/*
 * Switches the grid and break boxes between three pairing modes when cboPairs changes, and toggles
 * the panel's edit lock. The handler does nothing unless isEditState is true and neither chkFILO
 * nor chkWorkCode is checked. The first case value saves each data row's break and resume display
 * text into the savedBreakTimes and savedResumeTimes fields, clears two cells, and locks the break
 * and resume columns. The other two values write those saved lists back into their own columns and
 * reopen editing. EnabledController flips isEditState, which is the flag that gates the handler.
 */
using EX;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;
using AppLib.IngressLib;
using DevExpress.Xpf.Grid;
using System.Data.SqlClient;
using System.Web.Script.Serialization;
using DevExpress.Xpf.Editors;
using System.Runtime.CompilerServices;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlScheduleFlexi.xaml
    /// </summary>
    public partial class pnlScheduleFlexi : UserControl
    {
        /// <summary>
        /// Errors from any branch, including a null EditValue reaching ToString, end in the catch
        /// below and are logged rather than thrown.
        /// </summary>
        private void cboPairs_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Nothing here runs while the screen is locked; EnabledController sets isEditState to
            // true only when editing is unlocked.
            if (!isEditState)
                return;
            try
            {
                // With FILO or work code checked, changing the pairs selection alters nothing
                // here, so the grid and the saved lists stay as they are.
                if(chkFILO.IsChecked == true || chkWorkCode.IsChecked == true)
                    return;
                switch (cboPairs.EditValue.ToString())
                {
                    // New lists replace whatever was saved earlier, and each row's break and
                    // resume text is read before any cell is cleared, so a later selection of the
                    // other two values can put it back.
                    case EX.EX.UEYc7DblsU:
                        savedBreakTimes = new List<string>();
                        savedResumeTimes = new List<string>();
                        // BeginDataUpdate holds back grid refreshes while many cells change, and
                        // EndDataUpdate after the loop redraws the grid once.
                        gridControl1.BeginDataUpdate();
                        for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                        {
                            int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                            // Group rows carry no cell values, so only data rows are read, and the
                            // lists end up with one entry per visible data row, in visible order.
                            if (!gridControl1.IsGroupRowHandle(rowHandle))
                            {
                                savedBreakTimes.Add(gridControl1.GetCellDisplayText(rowHandle, EX.EX.PGAcvVmAJR).ToString());
                                savedResumeTimes.Add(gridControl1.GetCellDisplayText(rowHandle, EX.EX.ZBOcaSCaEH).ToString());
                                gridControl1.SetCellValue(rowHandle, EX.EX.Aw1cnTQ5FF, "");
                                gridControl1.SetCellValue(rowHandle, EX.EX.L4Rclepskk, "");
                            }
                        }
                        gridControl1.EndDataUpdate();
                        // In this mode the break and resume columns are read-only, and neither
                        // flexi break box can be reached by mouse or Tab.
                        grcIn.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        grcBreak.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                        grcResume.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
                        grcOut.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        grcOT.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        grcDone.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        txtFlexiBreak.IsTabStop = txtFlexiBreak.IsHitTestVisible = false;
                        txtFlexiOTBreak.IsTabStop = txtFlexiOTBreak.IsHitTestVisible = false;
                        break;
                    case EX.EX.IABcIGgN92:
                        // Values are restored only when something was saved. Otherwise the grid
                        // keeps its current values and only the editing rights change.
                        if (savedBreakTimes.Count > 0 || savedResumeTimes.Count > 0)
                        {
                            gridControl1.BeginDataUpdate();
                            // savedIdx advances separately from i because group rows are skipped.
                            // For example, with visible rows group, data, data, the data rows at i
                            // = 1 and 2 get entries 0 and 1. This relies on the visible data rows
                            // being the same rows, in the same order, as when the lists were
                            // filled.
                            int savedIdx = 0;
                            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                            {
                                int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                                if (!gridControl1.IsGroupRowHandle(rowHandle))
                                {
                                    gridControl1.SetCellValue(rowHandle, EX.EX.ANicgUnEEs, savedBreakTimes[savedIdx]);
                                    gridControl1.SetCellValue(rowHandle, EX.EX.mb1cfA7JIP, savedResumeTimes[savedIdx]);
                                    savedIdx++;
                                }
                            }
                            gridControl1.EndDataUpdate();
                        }
                        grcIn.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        grcBreak.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        grcResume.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        grcOut.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        grcOT.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        grcDone.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        // The flexi break box opens here, while the OT flexi break box stays
                        // closed.
                        txtFlexiBreak.IsTabStop = txtFlexiBreak.IsHitTestVisible = true;
                        txtFlexiOTBreak.IsTabStop = txtFlexiOTBreak.IsHitTestVisible = false;
                        break;
                    case EX.EX.iQScclB0uq:
                        // The same restore as the case above, writing to this case's own two
                        // columns.
                        if (savedBreakTimes.Count > 0 || savedResumeTimes.Count > 0)
                        {
                            gridControl1.BeginDataUpdate();
                            int savedIdx = 0;
                            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                            {
                                int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                                if (!gridControl1.IsGroupRowHandle(rowHandle))
                                {
                                    gridControl1.SetCellValue(rowHandle, EX.EX.DYCcNUrJHl, savedBreakTimes[savedIdx]);
                                    gridControl1.SetCellValue(rowHandle, EX.EX.Gc1co9Du4F, savedResumeTimes[savedIdx]);
                                    savedIdx++;
                                }
                            }
                            gridControl1.EndDataUpdate();

                        }
                        grcIn.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        grcBreak.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        grcResume.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        grcOut.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        grcOT.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        grcDone.AllowEditing = DevExpress.Utils.DefaultBoolean.True;
                        txtFlexiBreak.IsTabStop = txtFlexiBreak.IsHitTestVisible = true;
                        // Unlike the previous case, this value also opens the OT flexi break box.
                        txtFlexiOTBreak.IsTabStop = txtFlexiOTBreak.IsHitTestVisible = true;
                        break;
                }
            }
            catch(Exception ex)
            {
                // The log entry carries the module name, two fixed keys and the full exception
                // text. Cells already changed before the failure are left as they are.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, EX.EX.MgKcP5YMSH, EX.EX.DrWcjhtNMZ, ex.ToString());
            }

        }

        #region Lock Screen
        /// <summary>
        /// Each call inverts isEditState, so two calls return the panel to its starting state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EnabledController()
        {
            if (isEditState)
            {
                // The layout is set before the flag changes, and SystemSettings.IsEditState
                // mirrors the local flag so code outside this panel sees the same state.
                SetEditLayout(false);
                isEditState = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                SetEditLayout(true);
                isEditState = true;
                SystemSettings.IsEditState = true;
            }
        }
        #endregion
    }
}
