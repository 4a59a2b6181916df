using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Controls;
using AppLib.Data.model;
using AppLib.lib;

namespace Ingress.Attendance
{
    /// <summary>
    /// The choices of an attendance export (details or summary) in the export window: its
    /// template, the period (a preset or a range), the users (USCD, EMPID, names, IsSelect), and
    /// the grid that shows the exported rows.
    /// </summary>
    public partial class pnlExportUser : UserControl
    {
        public pnlExportUser(string sTemplateType)
        {
            InitializeComponent();
            DataTable users = clsSQL.ExportAttn_GetUser();
            users.Columns.Add("IsSelect", typeof(bool)).DefaultValue = true;
            foreach (DataRow row in users.Rows) row["IsSelect"] = true;
            gridControl1.ItemsSource = users;

            tblTemplate.Text = clsFuncs.PopulateMultilangual("Template");
            chkDate.Content = clsFuncs.PopulateMultilangual("Date");
            chkDateRange.Content = clsFuncs.PopulateMultilangual("Date Range");
            AppLib.Data.Function.ComboBoxEdit_Selection_Date(new List<SelectionDateClass>(), cboDate);
            datStart.DisplayDate(DateTime.Now);
            datEnd.DisplayDate(DateTime.Now);

            DataTable templates = clsSQL.ExportAttn_GetTemplate(sTemplateType);
            cboTemplate.ItemsSource = templates;
            cboTemplate.ValueMember = "ID";
            cboTemplate.DisplayMember = "Description";
            if (templates.Rows.Count > 0) cboTemplate.SelectedIndex = 0;
        }
    }
}
