using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Controls;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;

namespace Elranor.Attendance
{
    /// <summary>
    /// One payroll export's choices in the payroll export window: its template (of the panel's
    /// kind), the period (a preset or a range, or year and payroll month) and the users, whose
    /// table (USCD, EMPID, names, IsSelect) the window's panels share.
    /// </summary>
    public partial class pnlExportPayrollUser : UserControl
    {
        private readonly string templateType;
        private int templateCount;

        /// <summary>Every user that can be exported (the table the panels share).</summary>
        public DataTable DataTableGlobalUser { get; private set; }

        public pnlExportPayrollUser(string sTemplateType, ref DataTable globalUserTable)
        {
            InitializeComponent();
            templateType = sTemplateType;
            if (globalUserTable == null)
            {
                globalUserTable = clsSQL.ExportAttn_GetUser();
                globalUserTable.Columns.Add("IsSelect", typeof(bool)).DefaultValue = true;
                foreach (DataRow row in globalUserTable.Rows) row["IsSelect"] = true;
            }
            DataTableGlobalUser = globalUserTable;
            gridControl1.ItemsSource = globalUserTable.Copy();

            tblTemplate.Text = clsFuncs.PopulateMultilangual("Template");
            chkDate.Content = clsFuncs.PopulateMultilangual("Date");
            chkDateRange.Content = clsFuncs.PopulateMultilangual("Date Range");
            tblYear.Text = clsFuncs.PopulateMultilangual("Year / Month");
            AppLib.Data.Function.ComboBoxEdit_Selection_Date(new List<SelectionDateClass>(), cboDate);
            txtYear.Text = DateTime.Now.Year.ToString();
            txtPayrollMonth.Text = DateTime.Now.Month.ToString();
            datStart.DisplayDate(DateTime.Now);
            datEnd.DisplayDate(DateTime.Now);
            ReloadComboBox(sTemplateType);
        }

        /// <summary>True when templates of the panel's kind were added or removed since they were loaded.</summary>
        public bool HasChanges
        {
            get
            {
                using (DataTable dt = clsSQL.ExportAttn_GetTemplate(templateType))
                    return dt.Rows.Count != templateCount;
            }
        }

        /// <summary>The country's abbreviation (its first three letters, capitals), which names the export's file layout.</summary>
        public string GetCountryAbbrev
        {
            get
            {
                string country = SystemSettings.CountryName ?? string.Empty;
                return country.Length > 3 ? country.Substring(0, 3).ToUpper() : country.ToUpper();
            }
        }

        /// <summary>Loads the templates of a kind into the template box (ID, Description).</summary>
        public void ReloadComboBox(string sTemplateType)
        {
            DataTable dt = clsSQL.ExportAttn_GetTemplate(sTemplateType);
            templateCount = dt.Rows.Count;
            cboTemplate.ItemsSource = dt;
            cboTemplate.ValueMember = "ID";
            cboTemplate.DisplayMember = "Description";
            if (dt.Rows.Count > 0) cboTemplate.SelectedIndex = 0;
        }
    }
}
