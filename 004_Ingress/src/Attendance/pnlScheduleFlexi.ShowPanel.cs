using System;
using System.Data;
using AppLib.IngressLib;
using AppLib.lib;

namespace Ingress.Attendance
{
    public partial class pnlScheduleFlexi
    {
        // The schedule shown (ID is read by LoadPayClassSettings, iScheduleID by ApplyChanged),
        // its log name, the values ApplyChanged compares against, and the first-load flag.
        private int ID;
        private int iScheduleID;
        private string sAuditCaption = "";
        private string sID_old = "";
        private string sName_old = "";
        private string sDesc_old = "";
        private string sPayClass_old = "";
        private bool IsLoading;

        // AttendanceManagement opens the panel from the schedule tree after setting MainWindow.selectedNodeID to the
        // chosen node's id. Fills the schedule's fields, keeps the old values that ApplyChanged
        // compares against, binds the weekday rows to the grid, as the other schedule panels do, and
        // fills the settings boxes from the stored settings (its pay class, "None" for none as Apply saves it).
        public void ShowPanel()
        {
            try
            {
                IsLoading = true;
                ID = iScheduleID = MainWindow.selectedNodeID;
                sAuditCaption = clsFuncs.PopulateMultilangual("Schedule") + " (ID: " + iScheduleID;
                using (DataTable dt = clsSQL.Sche_Get(iScheduleID.ToString()))
                {
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        sID_old = txtScheduleID.Text = iScheduleID.ToString();
                        sName_old = txtName.Text = dt.Rows[0]["Description"].ToString();
                        sPayClass_old = dt.Rows[0]["PayClass"].ToString();
                        sDesc_old = txtDesc.Text = dt.Rows[0]["Long_Description"].ToString();
                    }
                }
                gridControl1.ItemsSource = clsSQL.Schedule_GetScheduleWeekday(iScheduleID.ToString(), clsFuncs.Schedule_GetQueryTimeFormat(SystemSettings.TimeFormat));
                cboPayClass.EditValue = sPayClass_old == string.Empty ? "None" : sPayClass_old;
                LoadPayClassSettings(cboPayClass.SelectedIndex);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlScheduleFlexi > ShowPanel", "pnlScheduleFlexi.cs", ex.ToString());
            }
        }
    }
}
