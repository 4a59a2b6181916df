/*
 * Shows export-attendance templates in a DevExpress grid inside a WPF user control owned by a
 * winTemplate window. The owner calls ShowPanel with a mode string. GetData turns that mode into a
 * filter field and value, reads rows from one of two data sources, copies them into a new
 * DataTable and binds it to the grid. Double-clicking a row sends that row's ID, plus a panel kind
 * chosen from the same mode, back to the owning window. The mode field is the only state the
 * loading and double-click paths share, so ShowPanel has to run before a double-click can be
 * routed.
 */
using System;
using System.Data;
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.lib;
using AppLib.Data;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlTemplateList.xaml
    /// </summary>
    public partial class pnlTemplateList : UserControl
    {
        /// <summary>
        /// Set only by ShowPanel, and empty until then. It must match the case labels exactly,
        /// including the "TEMLATE" spelling. A string that matches no label loads the same rows as
        /// "TEMPLATE LIST", and a double-click then reaches only the default branch.
        /// </summary>
        private string mode;


        /// <summary>
        /// The owning window, which receives the detail-panel calls made on double-click.
        /// </summary>
        private winTemplate mainwin;
        public pnlTemplateList(winTemplate win)
        {
            InitializeComponent();
            this.mode = string.Empty;
            this.mainwin = win;
        }

        //Populate all language
        private void PopulateLanguage()
        {
            // The No header text comes from the LangOrder resource, while the other headers use
            // the same resources that name the DataTable columns.
            grcNo.Header = clsFuncs.PopulateMultilangual(Properties.Resources.LangOrder);
            grcID.Header = clsFuncs.PopulateMultilangual(Ingress.Attendance.Properties.Resources.LangID);
            grcName.Header = clsFuncs.PopulateMultilangual(Ingress.Attendance.Properties.Resources.LangTemplateName);
            grcLastUpdate.Header = clsFuncs.PopulateMultilangual(Ingress.Attendance.Properties.Resources.LangLastUpdate);

        }

        /// <summary>
        /// Headers are set first, then the mode is stored, and only then is the data loaded,
        /// because GetData reads the mode. Calling this again with another status reloads the grid.
        /// </summary>
        public void ShowPanel(string status)
        {
            PopulateLanguage();
            this.mode = status;
            GetData();
        }

        //mode == "TEMPLATE LIST" GET ALL TEMPLATE LIST
        //mode == "NON ASSIGN TEMLATE LIST" GET ALL TEMPLATE FOR STORE TO NOT ASSIGN TEMPLATE YET
        private void GetData()
        {

            // Both stay empty for "TEMPLATE LIST" and for any mode that has no case below.
            string FieldId = string.Empty;
            string Value = string.Empty;

            // The grid finds its data through these column names. The double-click handler reads
            // the field "ID" and the display-text handler checks "No", so the resource strings
            // have to match the grid columns' field names.
            DataTable dt = new DataTable();
            dt.Columns.Add(Ingress.Attendance.Properties.Resources.LangNo, typeof(int));
            dt.Columns.Add(Ingress.Attendance.Properties.Resources.LangID, typeof(int));
            dt.Columns.Add(Ingress.Attendance.Properties.Resources.LangTemplateName, typeof(string));
            dt.Columns.Add(Ingress.Attendance.Properties.Resources.LangLastUpdate, typeof(string));
            try
            {
                DataRow r;

                // The assign and attendance variants of each level map to the same flag field.
                // They only lead to different places when a row is double-clicked.
                switch (this.mode)
                {
                    case "TEMPLATE LIST":
                        FieldId = "";
                        Value = "";
                        break;

                    case "NON ASSIGN TEMLATE LIST":
                        FieldId = "is_show_only";
                        Value = "Y";
                        break;

                    case "DEPARTMENT ASSIGN TEMLATE LIST":
                        FieldId = "is_show_department";
                        Value = "Y";
                        break;

                    case "EMPLOYEE ASSIGN TEMLATE LIST":
                        FieldId = "is_show_employee";
                        Value = "Y";
                        break;

                    case "BRANCH ASSIGN TEMLATE LIST":
                        FieldId = "is_show_branch";
                        Value = "Y";
                        break;

                    case "REGION ASSIGN TEMLATE LIST":
                        FieldId = "is_show_region";
                        Value = "Y";
                        break;

                    case "EMPLOYEE ATTENDANCE TEMLATE LIST":
                        FieldId = "is_show_employee";
                        Value = "Y";
                        break;

                    case "BRANCH ATTENDANCE TEMLATE LIST":
                        FieldId = "is_show_branch";
                        Value = "Y";
                        break;

                    case "REGION ATTENDANCE TEMLATE LIST":
                        FieldId = "is_show_region";
                        Value = "Y";
                        break;

                    case "DEPARTMENT ATTENDANCE TEMLATE LIST":
                        FieldId = "is_show_department";
                        Value = "Y";
                        break;
                }

                // Only the employee flag takes this source, whose rows carry template_id,
                // template_name and a type column. Every other mode reads export_attendance_id and
                // export_attendance_name through clsSQL instead.
                if (FieldId == "is_show_employee" && Value == "Y")
                {
                    // The source table is disposed once its rows have been copied into dt.
                    using (DataTable tb = Function.ExportAttn_GetTemplate_Million(FieldId, Value))
                    {
                        if (tb != null && tb.Rows.Count > 0)
                        {
                            foreach (DataRow dr in tb.Rows)
                            {
                                r = dt.NewRow();
                                // Convert.ToInt32 throws on a DBNull value. That exception skips
                                // the binding below, and the grid keeps showing whatever it was
                                // bound to before.
                                r[Ingress.Attendance.Properties.Resources.LangNo] = Convert.ToInt32(dr["RowOrder"]);
                                r[Ingress.Attendance.Properties.Resources.LangID] = Convert.ToInt32(dr["template_id"]);
                                r[Ingress.Attendance.Properties.Resources.LangTemplateName] = dr["template_name"];
                                // The last-update cell is one formatted string built from the
                                // parsed timestamp and the user name.
                                r[Ingress.Attendance.Properties.Resources.LangLastUpdate] = AppLib.lib.clsFuncs.Process_DateTime(AppLib.lib.clsCommon.ToDateTime(dr["last_update_datetime"].ToString()), dr["last_update_user"].ToString(), true, true);

                                // Employee-mode rows are kept only when the row type matches the
                                // deployment: type "P" only under CountryName "ZALRENO", type "A"
                                // only under "MILLION". Any other type or country drops the row,
                                // so the No column can have gaps.
                                if (dr["type"].ToString() == "P" && AppLib.IngressLib.SystemSettings.CountryName == "ZALRENO")
                                    dt.Rows.Add(r);
                                else if (dr["type"].ToString() == "A" && AppLib.IngressLib.SystemSettings.CountryName == "MILLION")
                                    dt.Rows.Add(r);
                            }
                        }
                    }
                }
                else
                {
                    using (DataTable tb = clsSQL.ExportAttn_GetTemplate_Check(FieldId, Value))
                    {
                        if (tb != null && tb.Rows.Count > 0)
                        {
                            foreach (DataRow dr in tb.Rows)
                            {
                                r = dt.NewRow();
                                r[Ingress.Attendance.Properties.Resources.LangNo] = Convert.ToInt32(dr["RowOrder"]);
                                r[Ingress.Attendance.Properties.Resources.LangID] = Convert.ToInt32(dr["export_attendance_id"]);
                                r[Ingress.Attendance.Properties.Resources.LangTemplateName] = dr["export_attendance_name"];
                                r[Ingress.Attendance.Properties.Resources.LangLastUpdate] = AppLib.lib.clsFuncs.Process_DateTime(AppLib.lib.clsCommon.ToDateTime(dr["last_update_datetime"].ToString()), dr["last_update_user"].ToString(), true, true);

                                // Every row from this source is kept, with no type or country
                                // check.
                                dt.Rows.Add(r);
                            }
                        }
                    }
                }

                // The table is bound only after every row has been built. An empty or null result
                // still binds an empty table, which clears any rows shown before.
                gridControl1.ItemsSource = dt;
            }
            catch (Exception ex)
            {
                // Errors are only logged, and the user sees no message.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Export Attendance ", "pnlTemplateList.GetData", ex.ToString());
            }
        }

        private void gridControl1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {

            // Only the display text changes. The number shown is the row's position plus one, so
            // the first row shows "1", whatever RowOrder held.
            if (e.Column.FieldName == "No") e.DisplayText = (e.RowHandle + 1).ToString();
        }


        private void gridControl1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // While the server configuration is changing, double-clicks are ignored.
            if (MainWindow.IsServerConfigurationChange()) return;

            // A negative handle means no data row is under the pointer, for example on a header or
            // empty space, and the click is ignored.
            int rh = this.gridControl1.View.GetRowHandleByMouseEventArgs(e);
            if (rh < 0)
                return;

            // The wait cursor is put back to the arrow after the try/catch, so the cursor is
            // restored even when an exception is logged.
            this.Cursor = Cursors.Wait;
            try
            {
                // The shared static selection on winTemplate is cleared before any detail panel
                // opens.
                winTemplate.mySelectedItem = null;

                // The ID is read from the focused row, not from the rh handle found above.
                switch (this.mode)
                {
                    case "TEMPLATE LIST":
                    case "NON ASSIGN TEMLATE LIST":
                        // The full list and the non-assign list open the same "template" detail
                        // kind.
                        mainwin.CallTemplateDetailPanel(clsCommon.ToInt(gridControl1.GetFocusedRowCellValue("ID")), "template");
                        break;
                    case "DEPARTMENT ASSIGN TEMLATE LIST":
                        mainwin.CallTemplateDetailPanel(clsCommon.ToInt(gridControl1.GetFocusedRowCellValue("ID")), "department");
                        break;

                    case "BRANCH ASSIGN TEMLATE LIST":
                        mainwin.CallTemplateDetailPanel(clsCommon.ToInt(gridControl1.GetFocusedRowCellValue("ID")), "branch");
                        break;

                    case "EMPLOYEE ASSIGN TEMLATE LIST":
                        mainwin.CallTemplateDetailPanel(clsCommon.ToInt(gridControl1.GetFocusedRowCellValue("ID")), "employee");
                        break;

                    case "REGION ASSIGN TEMLATE LIST":
                        mainwin.CallTemplateDetailPanel(clsCommon.ToInt(gridControl1.GetFocusedRowCellValue("ID")), "region");
                        break;

                    case "EMPLOYEE ATTENDANCE TEMLATE LIST":
                        mainwin.CallTemplateDetailPanel(clsCommon.ToInt(gridControl1.GetFocusedRowCellValue("ID")), "attendance_employee");
                        break;

                    case "BRANCH ATTENDANCE TEMLATE LIST":
                        mainwin.CallTemplateDetailPanel(clsCommon.ToInt(gridControl1.GetFocusedRowCellValue("ID")), "attendance_branch");
                        break;

                    case "REGION ATTENDANCE TEMLATE LIST":
                        // The region attendance mode passes "attendance_comodity" as its detail
                        // kind.
                        mainwin.CallTemplateDetailPanel(clsCommon.ToInt(gridControl1.GetFocusedRowCellValue("ID")), "attendance_comodity");
                        break;

                    case "DEPARTMENT ATTENDANCE TEMLATE LIST":
                        mainwin.CallTemplateDetailPanel(clsCommon.ToInt(gridControl1.GetFocusedRowCellValue("ID")), "attendance_department");
                        break;
                    default:
                        break;
                }
                // This runs for every mode, including the default branch, and passes the raw mode
                // string along with the same focused-row ID.
                mainwin.StoreAttendanceDetailsCallPanel(clsCommon.ToInt(gridControl1.GetFocusedRowCellValue("ID")), this.mode);
            }
            catch (Exception ex)
            {
                // The log names pnlStoreAttendanceList, not this control.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Export Attendance: ", "pnlStoreAttendanceList-MouseDoubleClick", ex.ToString());
            }
            this.Cursor = Cursors.Arrow;
        }
    }
}
