/*
 * Holds a WPF picker that filters by either users or departments, keeping one DataTable per mode
 * and a flag saying whether everything is selected. The button handler copies the current mode's
 * table into the wUserDept dialog and, on OK, stores the returned table, mode and selected-all
 * flag, then refreshes the text box and tooltip. GetUser and GetDept turn the stored rows into
 * quoted, comma-separated ID lists, or return an empty string when all are selected. init resets
 * the control to its starting state, and DisplayUser redraws the text from the stored tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using Ingress.reports.popup;
 
namespace Ingress
{
    /// <summary>
    /// Interaction logic for UserDeptSelection.xaml
    /// </summary>
    public partial class UserDeptSelection : UserControl
    {
        /// <summary>
        /// Language the header text was last loaded in; init compares it with the current setting
        /// to decide whether to reload labels.
        /// </summary>
        private string sLanguageCode;
        /// <summary>
        /// Selected users, always replaced through DataTableUser so it keeps the user_id,
        /// user_full_name and card_no schema.
        /// </summary>
        private DataTable dtUser = new DataTable();
        private DataTable dtDept = new DataTable();

        /// <summary>
        /// True means no filter: GetUser and GetDept return an empty string and the box shows the
        /// localized "all" text.
        /// </summary>
        public bool AllSelected { get; set; }
        /// <summary>
        /// True means the selection is of users, false means departments.
        /// </summary>
        public bool UserSelection { get; set; }

        public UserDeptSelection()
        {
            sLanguageCode = string.Empty;
            try
            {
                InitializeComponent();
                PopulateMultilingual();
                sLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;

                UserSelection = false;
                AllSelected = true;

                // Clearing the columns and then assigning null makes each setter swap in a fresh
                // empty table with the expected columns.
                dtUser.Columns.Clear();
                DataTableUser = null;
                dtDept.Columns.Clear();
                DataTableDept = null;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, leaving the control partly set up rather
                // than failing the host window.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Desktop.user_control.workerSelection.UserDeptSelection", "public UserDeptSelection()", ex.ToString());
            }
        }

        protected void PopulateMultilingual()
        {
            this.gbUser.Header = AppLib.lib.clsFuncs.PopulateMultilangual("w_attendance_report_id_18");
        }

        //UserDept popup
        private void btnUser_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string sResult = string.Empty;
                string sDisplayText = string.Empty;
                string sToolTip = string.Empty;
                List<string> Tags = new List<string>(); 
                
                DataTable dt = new DataTable();
                if (!UserSelection)
                {
                    // The dialog gets a copy, so the stored table changes only when the dialog is
                    // confirmed.
                    dt = dtDept.Copy();
                    // A table with no columns is rebuilt through the setter so the dialog always
                    // receives the named columns.
                    if (!(dt.Columns.Count > 0))
                    {
                        DataTableDept = null;
                        dt = dtDept.Copy();
                    }

                }
                else
                {
                    dt = dtUser.Copy();
                    if (!(dt.Columns.Count > 0))
                    { 
                        DataTableUser = null;
                        dt = dtUser.Copy();
                    }
                }

                // An empty selection is treated as "all" before the dialog opens.
                if(!(dt.Rows.Count > 0))
                    AllSelected = true;

                wUserDept wUsrdept = new wUserDept(dt, txtUser.Text, UserSelection, AllSelected, true, false); 
                // Cancelling leaves the mode, flag, tables and text unchanged.
                if (wUsrdept.ShowDialog() == true)
                {
                    UserSelection = wUsrdept.UserSelection;
                    AllSelected = wUsrdept.IsSelected;
                    
                    if (!UserSelection)
                    {
                        // The setter stores a copy of the dialog's table, not the dialog's own
                        // instance.
                        DataTableDept = wUsrdept.DeptInfo;
                        dt = wUsrdept.DeptInfo;
                        sResult = wUsrdept.DeptName;
                    }
                    else
                    {
                        DataTableUser = wUsrdept.UserInfo;
                        dt = wUsrdept.UserInfo;
                        sResult = wUsrdept.FullName;
                    }                     

                    // With everything selected, the dialog's name string is shown as it is and the
                    // tooltip is cleared.
                    if (AllSelected)
                    {
                        sDisplayText = sResult;
                        sToolTip = null;
                    }
                    else
                    { 
                        // The dialog's comma-joined names are split for the formatters; for
                        // example "Ann,Bob" gives ["Ann", "Bob"].
                        Tags = sResult.Split(new char[] { ',' }).ToList();
                        if (Tags.Count > 0)
                        {
                            sDisplayText = AppLib.Data.Function.Report_tbDisplayFormat_Text(Tags);
                            sToolTip = AppLib.Data.Function.Report_tbDisplayFormat_List(Tags);
                        }
                        else
                        {
                            // Falls back to the "all" state and shows the localized "all" text.
                            AllSelected = true;
                            if (dt != null)
                                dt.Clear();
                            sDisplayText = AppLib.lib.clsFuncs.PopulateMultilangual("msg_all");
                            sToolTip = null;
                        }
                    }
                    
                    DisplayText(sDisplayText);
                    DisplayToolTip(sToolTip);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Desktop.user_control.workerSelection.UserDeptSelection", "private void btnUser_Click(object sender, RoutedEventArgs e)", ex.ToString());
            }
        }

        /// <summary>
        /// Returns the control to department mode with everything selected and empty tables,
        /// refreshing the header only if the language setting has changed since it was last loaded.
        /// </summary>
        public void init()
        {
            try
            {
                if (sLanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
                {
                    PopulateMultilingual();
                    sLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
                }
                
                UserSelection = false;
                AllSelected = true;

                dtUser.Columns.Clear();
                DataTableUser = null;
                dtDept.Columns.Clear();
                DataTableDept = null;

                txtUser.Text = AppLib.lib.clsFuncs.PopulateMultilangual("msg_all");
                txtUser.ToolTip = null;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Desktop.user_control.workerSelection.SearchUser", "public void init()", ex.ToString());
            }
        }

        /// <summary>
        /// Builds a list of quoted user IDs for the caller to use, or an empty string when all are
        /// selected or the table is empty.
        /// </summary>
        public string GetUser()
        {
            try
            {
                if (AllSelected) return "";

                string sResult = string.Empty;
                // Reads the user table whatever UserSelection is, so in department mode it
                // reflects whatever user rows are stored.
                foreach (DataRow drow in this.DataTableUser.Rows)
                {
                    // Single quotes are doubled; rows "A1" and "O'B" give ", 'A1', 'O''B'" before
                    // the leading separator is removed.
                    sResult += ", '" + drow["user_id"].ToString().Replace("'", "''") + "'";
                }
                // Drops the leading ", " from the first item; with no rows the result is an empty
                // string.
                return (sResult.Length > 2 ? sResult.Substring(2) : string.Empty);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Desktop.user_control.user_dpt_function.userDptSelection", "public string GetUser()", ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Same as GetUser but reads dept_id from the department table.
        /// </summary>
        public string GetDept()
        {
            try
            {
                if (AllSelected) return "";

                string sResult = string.Empty;
                foreach (DataRow drow in this.DataTableDept.Rows)
                {
                    sResult += ", '" + drow["dept_id"].ToString().Replace("'", "''") + "'";
                }
                return (sResult.Length > 2 ? sResult.Substring(2) : string.Empty);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Desktop.user_control.user_dpt_function.userDptSelection", "public string GetDept()", ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Redraws the text box and tooltip from the stored table of the current mode, for example
        /// after a caller assigns DataTableUser or DataTableDept directly.
        /// </summary>
        public void DisplayUser()
        {
            try
            {
                if (AllSelected)
                {
                    DisplayText(AppLib.lib.clsFuncs.PopulateMultilangual("msg_all"));
                    DisplayToolTip(null);
                }
                else
                { 
                    string sDisplayText = string.Empty;
                    string sToolTip = string.Empty;
                    List<string> Tags = new List<string>();
                    if (!UserSelection)
                    {
                        // Field<string> reads dept_name as a string, so that column must hold
                        // strings or be null.
                        Tags =  (from r in DataTableDept.AsEnumerable() select r.Field<string>("dept_name")).ToList();                        
                    }
                    else
                    {
                        Tags = (from r in DataTableUser.AsEnumerable() select r.Field<string>("user_full_name")).ToList();                        
                    }

                    sDisplayText = AppLib.Data.Function.Report_tbDisplayFormat_Text(Tags);
                    sToolTip = AppLib.Data.Function.Report_tbDisplayFormat_List(Tags);

                    DisplayText(sDisplayText);
                    DisplayToolTip(sToolTip);                
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Desktop.user_control.workerSelection.UserDeptSelection", "public void DisplayUser()", ex.ToString());
            }
        }

        public void DisplayText(string sText)
        {
            txtUser.Text = sText;
        }

        public void DisplayToolTip(string sTooltip)
        {
            // An empty or null tooltip is passed through and clears it; otherwise a localized
            // label, " : " and a line break go before the list, and both branches of the inner
            // choice use the same label key.
            string sToolTip = (!String.IsNullOrEmpty(sTooltip)) ? ((!this.UserSelection) ? AppLib.lib.clsFuncs.PopulateMultilangual("attdSearchUser_names") + " : " + Environment.NewLine + sTooltip : AppLib.lib.clsFuncs.PopulateMultilangual("attdSearchUser_names") + " : " + Environment.NewLine + sTooltip) : sTooltip;
            txtUser.ToolTip = sToolTip;
        }

        /// <summary>
        /// The getter returns the stored table itself, while the setter always stores a copy or a
        /// new empty table.
        /// </summary>
        public DataTable DataTableUser
        {
            get { return dtUser; }
            set
            {
                // A null value becomes an empty table with the three user columns that GetUser and
                // DisplayUser read.
                if (value == null)
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Clear();
                    dt.Columns.Add("user_id");
                    dt.Columns.Add("user_full_name");
                    dt.Columns.Add("card_no");
                    dtUser = dt;
                }
                else dtUser = value.Copy();
            }
        }

        /// <summary>
        /// Department counterpart of DataTableUser, with columns dept_id and dept_name.
        /// </summary>
        public DataTable DataTableDept
        {
            get { return dtDept; }
            set
            {
                if (value == null)
                {
                    DataTable dt = new DataTable();
                    dt.Columns.Clear();
                    dt.Columns.Add("dept_id");
                    dt.Columns.Add("dept_name");
                    dtDept = dt;
                }
                else dtDept = value.Copy();
            }
        }
    }
}
