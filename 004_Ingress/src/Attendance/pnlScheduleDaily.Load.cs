/*
 * Fills the daily schedule panel when it opens. ShowPanel or ShowPanelByDoubleClick resets the
 * controls, sets the status and the shared iScheduleID field, and then calls genCode1. genCode1
 * reads the schedule's header row and its weekday time rows. The header fills the ID, name,
 * description and work-type boxes and keeps the loaded values, while the time rows, with '.'
 * separators turned into ':' on MDB databases, are bound to two grids. Only the tree-node path
 * also loads the six device selectors, and errors in the entry points and grid binding are logged,
 * not thrown.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.Data;
using AppLib.model;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlScheduleDaily.xaml
    /// </summary>
    public partial class pnlScheduleDaily : UserControl
    {
        #region Methods 

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadDefaultControl(DevExpress.Xpf.Editors.ComboBoxEdit cb)
        {
            // Each item in the list must expose dfName and dfValue properties: the combo box shows
            // dfName and uses dfValue as the selected value.
            cb.ItemsSource = defaultControlList;
            cb.DisplayMember = "dfName";
            cb.ValueMember = "dfValue";
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Loadcbo_LeaveType(DevExpress.Xpf.Editors.ComboBoxEdit cb)
        {
            // Uses the same binding pattern as LoadDefaultControl, but over the leave type list.
            cb.ItemsSource = leaveTypeList;
            cb.DisplayMember = "dfName";
            cb.ValueMember = "dfValue";
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LoadMultiSelectComboBox(string sScheID)
        {
            // Reads the iScheduleID field, not sScheID, so callers must set that field before
            // calling this method.
            DataTable dt = Function.ExportScheduleSetting_Device_Get(iScheduleID.ToString());
            // Each loop below keeps only the value from the last row. With no rows the string
            // stays empty, which is not "null", so the selector gets an empty string and is not
            // put in the check-all state.
            string strDeviceIn = string.Empty;

            foreach (DataRow dr in dt.Rows)
            {
                strDeviceIn = dr["DeviceIn"].ToString();
            }

            // A stored literal text of "null" means no device list was saved. In that case the
            // selector is still loaded, and then its header is checked and its caption is set to a
            // localized check-all label. The same pattern repeats for break, resume, out, OT and
            // done, each with its own label key.
            if (strDeviceIn != "null")
            {
                cboDeviceIn.GetDevice(strDeviceIn, 1);
            }
            else
            {
                cboDeviceIn.GetDevice(strDeviceIn, 1);
                cboDeviceIn.SetHeaderChecked(true);
                cboDeviceIn.cbo.Text = clsFuncs.PopulateMultilangual("Check_All_Button");
            }

            string strDeviceBreak = string.Empty;

            foreach (DataRow dr in dt.Rows)
            {
                strDeviceBreak = dr["DeviceBreak"].ToString();
            }

            if (strDeviceBreak != "null")
            {
                cboDeviceBreak.GetDevice(strDeviceBreak, 1);
            }
            else
            {
                cboDeviceBreak.GetDevice(strDeviceBreak, 1);
                cboDeviceBreak.SetHeaderChecked(true);
                cboDeviceBreak.cbo.Text = clsFuncs.PopulateMultilangual("Check_All_Button2");
            }

            string strDeviceResume = string.Empty;

            foreach (DataRow dr in dt.Rows)
            {
                strDeviceResume = dr["DeviceResume"].ToString();
            }

            if (strDeviceResume != "null")
            {
                cboDeviceResume.GetDevice(strDeviceResume, 1);
            }
            else
            {
                cboDeviceResume.GetDevice(strDeviceResume, 1);
                cboDeviceResume.SetHeaderChecked(true);
                cboDeviceResume.cbo.Text = clsFuncs.PopulateMultilangual("Check_All_Button3");
            }

            string strDeviceOut = string.Empty;

            foreach (DataRow dr in dt.Rows)
            {
                strDeviceOut = dr["DeviceOut"].ToString();
            }

            if (strDeviceOut != "null")
            {
                cboDeviceOut.GetDevice(strDeviceOut, 1);
            }
            else
            {
                cboDeviceOut.GetDevice(strDeviceOut, 1);
                cboDeviceOut.SetHeaderChecked(true);
                cboDeviceOut.cbo.Text = clsFuncs.PopulateMultilangual("Check_All_Button4");
            }

            string strDeviceOT = string.Empty;

            foreach (DataRow dr in dt.Rows)
            {
                strDeviceOT = dr["DeviceOT"].ToString();
            }

            if (strDeviceOT != "null")
            {
                cboDeviceOT.GetDevice(strDeviceOT, 1);
            }
            else
            {
                cboDeviceOT.GetDevice(strDeviceOT, 1);
                cboDeviceOT.SetHeaderChecked(true);
                cboDeviceOT.cbo.Text = clsFuncs.PopulateMultilangual("Check_All_Button5");
            }

            string strDeviceDone = string.Empty;

            foreach (DataRow dr in dt.Rows)
            {
                strDeviceDone = dr["DeviceDone"].ToString();
            }

            if (strDeviceDone != "null")
            {
                cboDeviceDone.GetDevice(strDeviceDone, 1);
            }
            else
            {
                cboDeviceDone.GetDevice(strDeviceDone, 1);
                cboDeviceDone.SetHeaderChecked(true);
                cboDeviceDone.cbo.Text = clsFuncs.PopulateMultilangual("Check_All_Button6");
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShowPanel()
        {
            try
            {
                // LoadDefault runs first so that earlier values are reset before the status and ID
                // are set.
                LoadDefault();
                status = "Save";
                // The selected tree node's Tag holds an object array whose first item is the
                // schedule ID. If the Tag is missing or is not an array, the cast throws and the
                // catch below logs the error.
                iScheduleID = Convert.ToInt32(((object[])MainWindow.selectedNode.Tag)[0]);
                // iScheduleID must be assigned before this call, because the method reads the
                // field and not its argument.
                LoadMultiSelectComboBox(iScheduleID.ToString());
                genCode1();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlScheduleDaily > ShowPanel", "pnlScheduleDaily.cs", ex.ToString());
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShowPanelByDoubleClick(int id)
        {
            try
            {
                LoadDefault();
                status = "Edit";
                iScheduleID = id;
                // Unlike ShowPanel, this path does not reload the device selectors.
                genCode1();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlScheduleDaily > ShowPanelByDoubleClick", "pnlScheduleDaily.cs", ex.ToString());
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void genCode1()
        {
            string query = string.Empty;

            using (DataTable dt = clsSQL.Sche_Get(iScheduleID.ToString()))
            {
                // If no row matches, the text boxes and the _old fields keep their previous
                // values, and the audit caption uses the old name.
                if (dt.Rows.Count > SystemSettings.ZERO)
                {
                    // Each chained assignment puts the loaded value in both the text box and its
                    // _old field.
                    sID_old = txtScheduleID.Text = iScheduleID.ToString();
                    sName_old = txtName.Text = dt.Rows[0]["Sname"].ToString();
                    sDesc_old = txtDesc.Text = dt.Rows[0]["SDesc"].ToString();
                    txtWork.Text = clsFuncs.ReturnStringWorkSchedule(clsCommon.ToInt(dt.Rows[0]["work_type1"]));
                }
            }

            // The time-format setting selects the query fragment used to format the weekday times.
            query = clsFuncs.Schedule_GetQueryTimeFormat(SystemSettings.TimeFormat);

            using (DataTable dt = clsSQL.Schedule_GetScheduleWeekday_Daily(iScheduleID.ToString(), query))
            {
                // On the Professional edition with MDB, only cells whose text contains '.' are
                // rewritten; for example "08.30" becomes "08:30". Other cells keep their original
                // value and type.
                if (AppLib.IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Professional
                    && SystemSettings.Database == DatabaseType.MDB)
                {
                    for (int i = SystemSettings.ZERO; i < dt.Rows.Count; i++)
                    {
                        for (int j = SystemSettings.ZERO; j < dt.Columns.Count; j++)
                        {
                            dt.Rows[i][j] = dt.Rows[i][j].ToString().Contains('.') ? dt.Rows[i][j].ToString().Replace('.', ':') : dt.Rows[i][j];
                        }
                    }
                }

                // Both grids receive the same table object, after LoadGridData has run its own MDB
                // pass on it.
                LoadGridData(dt);
                LoadGridData2(dt);
                SetControlData();
            }

            // For example, ID 12 named Morning gives "12 : Morning : ".
            sAuditCaption = iScheduleID.ToString() + " : " + sName_old + " : ";
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadGridData(DataTable dt)
        {
            try
            {
                // On any MDB database, every cell is rewritten as its text with '.' replaced by
                // ':', so non-text values become strings. Cells already converted in genCode1 stay
                // the same.
                if (SystemSettings.Database == DatabaseType.MDB)
                {
                    for (int i = SystemSettings.ZERO; i < dt.Rows.Count; i++)
                    {
                        for (int j = SystemSettings.ZERO; j < dt.Columns.Count; j++)
                        {
                            dt.Rows[i][j] = dt.Rows[i][j].ToString().Replace('.', ':');
                        }
                    }
                }

                gridControl1.ItemsSource = dt;
            }
            catch (System.Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlScheduleDaily > LoadGridData()", "pnlScheduleDaily.cs", ex.ToString());
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadGridData2(DataTable dt)
        {
            try
            {
                // The table is bound as it is; any MDB conversion was already applied to this same
                // table by LoadGridData.
                gridControl2.ItemsSource = dt;
            }
            catch (System.Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlScheduleDaily > LoadGridData2()", "pnlScheduleDaily.cs", ex.ToString());
            }
        }  
   
        #endregion Methods
    }
}
