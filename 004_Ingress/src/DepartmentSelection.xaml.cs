/*
 * Provides a department filter control. A button opens a department picker dialog, and the chosen
 * departments are kept as a private DataTable copy plus an all-departments flag. The text box
 * shows a translated summary with a tooltip list. init resets the control, GetDept reads the
 * selection as a comma-separated string, and DisplayDepartment redraws the text box from the
 * stored state. Failing methods log the exception and carry on instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for DepartmentSelection.xaml
    /// </summary>
    public partial class DepartmentSelection
    {
        /// <summary>
        /// Language the group box header was last translated into; init compares it with the
        /// current setting so the header is retranslated only after a language change.
        /// </summary>
        private string _LanguageCode = string.Empty;
        private DataTable _dtDept = new DataTable();
        /// <summary>
        /// The setter never stores the caller's table: null becomes a fresh empty table with
        /// DEPT_NAME and DEPT_CODE columns, and anything else is replaced by a DataTable.Copy, so
        /// later edits to the caller's table do not reach this control.
        /// </summary>
        public DataTable dtDept
        {
            get { return _dtDept; }
            set
            {
                if (value == null)
                {
                    DataTable dtTmp = new DataTable();
                    dtTmp.Columns.Clear();
                    dtTmp.Columns.Add("DEPT_NAME");
                    dtTmp.Columns.Add("DEPT_CODE");
                    _dtDept = dtTmp;
                }
                else
                {
                    _dtDept = value.Copy();
                }
            }
        }

        /// <summary>
        /// When true the selection means every department, and GetDept and DisplayDepartment ignore
        /// dtDept's rows.
        /// </summary>
        public bool bAllDept { get; set; }

        public DepartmentSelection()
        {
            try
            {
                InitializeComponent();

                PopulateMultilingual();

                _LanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;

                bAllDept = true;
                _dtDept.Columns.Clear();

                // Assigning null through the property swaps in the empty two-column table, so the
                // column clear above only affects the table being discarded.
                dtDept = null;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "DEPARTMENT SELECTION", "METHOD: CLASS_CONTRUCTOR", ex.ToString());
            }
        }
        protected void PopulateMultilingual()
        {
            gbDept.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Department");
        }

        private void btnDept_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string sDepartment = string.Empty;
                string sDepartmentDisplay = string.Empty;
                string sDepartmentToolTip = string.Empty;
                List<string> lList = new List<string>();

                // The dialog receives the current table, the trimmed box text and the all flag;
                // state changes only when ShowDialog returns true, so cancelling keeps the
                // previous selection.
                Ingress.reports.popup.wDepartment w = new Ingress.reports.popup.wDepartment(dtDept, txtDept.Text.Trim(), bAllDept, true);
                if (w.ShowDialog() == true)
                {
                    bAllDept = w.AllSelected;
                    dtDept = w.DeptInfo;

                    sDepartment = w.DeptName;
                    if (bAllDept == true)
                    {
                        sDepartmentDisplay = sDepartment;
                        sDepartmentToolTip = null;
                    }
                    else
                    {
                        // A specific choice arrives as comma-separated names, e.g. "Sales,Finance"
                        // becomes two entries that are formatted into the short display text and
                        // the tooltip list.
                        lList = sDepartment.Split(',').ToList();
                        if (lList.Count > 0)
                        {
                            sDepartmentDisplay = AppLib.Data.Function.Report_tbDisplayFormat_Text(lList);
                            sDepartmentToolTip = AppLib.Data.Function.Report_tbDisplayFormat_List(lList);
                        }
                        else
                        {
                            // Fallback with no names: revert to the all state, emptying the stored
                            // rows while keeping the columns, and show the translated "All".
                            bAllDept = true;
                            if (dtDept != null)
                            {
                                dtDept.Clear();
                            }
                            sDepartmentDisplay = AppLib.lib.clsFuncs.PopulateMultilangual("All");
                            sDepartmentToolTip = null;
                        }
                    }

                    DisplayText(sDepartmentDisplay);
                    DisplayToolTip(sDepartmentToolTip);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "DEPARTMENT SELECTION", "METHOD: BUTTON DEPARTMENT CLICK", ex.ToString());
            }
        }
        public void init()
        {
            try
            {
                if (_LanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
                {
                    PopulateMultilingual();
                    _LanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
                }

                // Leaves the same state as the constructor, and also writes the translated "All"
                // text and clears the tooltip, which the constructor does not.
                bAllDept = true;
                _dtDept.Columns.Clear();

                dtDept = null;
                txtDept.Text = AppLib.lib.clsFuncs.PopulateMultilangual("All");
                txtDept.ToolTip = null;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "DEPARTMENT SELECTION", "METHOD: DEPARTMENT SELECTION - INIT", ex.ToString());
            }
        }
        public string GetDept()
        {
            try
            {
                // An empty string stands for all departments; an exception below also returns an
                // empty string, so callers cannot tell the two apart.
                if (bAllDept == true) return "";

                string sDept = string.Empty;
                // Takes the first column of each row, not a named column: rows X and Y give "X,Y,"
                // and removing the last character yields "X,Y".
                foreach (System.Data.DataRow r in dtDept.Rows)
                {
                    sDept = sDept + r[0].ToString() + ",";
                }
                return AppLib.lib.clsCommon.RemoveLastChar(sDept, 1);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "DEPARTMENT SELECTION", "METHOD: DEPARTMENT SELECTION - GET DEPT", ex.ToString());
                return "";
            }
        }
        public void DisplayDepartment()
        {
            try
            {
                if (bAllDept == true)
                {
                    DisplayText(AppLib.lib.clsFuncs.PopulateMultilangual("All"));
                    DisplayToolTip(null);
                }
                else
                {
                    String sDept = string.Empty;
                    String sDeptToolTip = string.Empty;
                    List<string> lList = new List<string>();

                    // Unlike GetDept, this reads DEPT_NAME by name, so the stored table must have
                    // that column holding strings or Field<string> throws and the error is only
                    // logged.
                    lList = dtDept.AsEnumerable().Select(r => r.Field<string>("DEPT_NAME")).ToList();
                    sDept = AppLib.Data.Function.Report_tbDisplayFormat_Text(lList);
                    sDeptToolTip = AppLib.Data.Function.Report_tbDisplayFormat_List(lList);

                    DisplayText(sDept);
                    DisplayToolTip(sDeptToolTip);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "DEPARTMENT SELECTION", "METHOD: DEPARTMENT SELECTION - DISPLAY DEPARTMENT", ex.ToString());
            }
        }
        public void DisplayText(string sText)
        {
            txtDept.Text = sText;
        }
        public void DisplayToolTip(string sTooltip)
        {
            txtDept.ToolTip = sTooltip;
        }
    }
}
