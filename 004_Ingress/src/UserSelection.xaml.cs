/*
 * Holds a participant selection as a DataTable plus an all-participants flag, and shows it in a
 * text box with a tooltip. The btnList_Click handler opens the wUser dialog with the current
 * table, flag and limit setting, then stores what the dialog returns and refreshes the text. The
 * init method resets the selection before the control is reused, GetUser turns the selection into
 * a comma-separated list of quoted Badge_ID values, and DisplayUser redraws the text from the
 * stored table. Each public path logs exceptions through clsFuncs.WriteErrorLog instead of
 * rethrowing them.
 */
using AppLib.Data;
using AppLib.lib;
using AppLib.IngressLib;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Ingress.reports.popup;
using System.Collections.Generic;

namespace Ingress
{
    public partial class UserSelection : UserControl
    {
        /// <summary>
        /// Last language code the labels were translated for, so init re-translates only after the
        /// code changes.
        /// </summary>
        private string sOldLanguage = string.Empty;
        /// <summary>
        /// Backing table for dtUser; it is replaced rather than edited whenever dtUser is assigned.
        /// </summary>
        private DataTable tblUser = new DataTable();
        /// <summary>
        /// Set by init and handed to the wUser dialog on each open.
        /// </summary>
        private bool bLimit=false;
        private bool bIsAll = false;

        public UserSelection()
        {
            try
            {
                InitializeComponent();

                PopulateMultilingual();

                sOldLanguage = SystemSettings.LanguageCode;
                // Starts in the all-participants state, in which GetUser returns an empty string.
                bAllUser = true;

                tblUser.Columns.Clear();
                // Assigning null goes through the dtUser setter, which swaps in an empty table
                // with the Badge_ID, Badge_No and Combine columns.
                dtUser = null;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(
                    SystemSettings.ModuleName,
                    clsCommon.GetCurrentRuntime("{CLS}.{METHOD}"),
                    "221101@0945",
                    ex.ToString()
                );
            }
        }

        protected void PopulateMultilingual()
        {
            gbUser.Header = clsFuncs.PopulateMultilangual("Participants");
        }

        private void btnList_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var sValue = string.Empty;
                var sFullName = string.Empty;
                var sToolTip = string.Empty;
                var lstData = new List<string>();

                // The dialog receives the stored table itself, since the dtUser getter returns the
                // field without copying, along with the trimmed text box content.
                var wWindow = new wUser(dtUser, txtUser.Text.Trim(), bAllUser, ischeckall:true, isOperation: true,bLimit:bLimit);
                if (wWindow.ShowDialog() == true)
                {
                    bAllUser = wWindow.AllSelected;
                    // This goes through the setter, so the stored table is a Copy of the dialog's
                    // table, or an empty three-column table if the dialog returns null.
                    dtUser = wWindow.UserInfo;

                    if (bAllUser)
                    {
                        // In the all state the box shows this prompt, while init shows "No items
                        // selected." and DisplayUser shows "All Participants".
                        sFullName = clsFuncs.PopulateMultilangual("Select Option to load Participants");
                        sToolTip = null;
                    }
                    else
                    {
                        lstData = wWindow.FullName;
                        // With an empty list, sFullName and sToolTip stay empty, so the text box
                        // is cleared.
                        if (lstData.Count > 0)
                        {
                            sFullName = Function.Report_tbDisplayFormat_Text(lstData);
                            sToolTip = Function.Report_tbDisplayFormat_List(lstData);
                        }
                    }
                    DisplayText(sFullName);
                    DisplayToolTip(sToolTip);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(
                    SystemSettings.ModuleName,
                    clsCommon.GetCurrentRuntime("{CLS}.{METHOD}"),
                    "221101@0952",
                    ex.ToString()
                );
            }
        }

        public void init(bool HasLimit = false)
        {
            try
            {
                if (sOldLanguage != SystemSettings.LanguageCode)
                {
                    PopulateMultilingual();
                    sOldLanguage = SystemSettings.LanguageCode;
                }

                // Same reset as the constructor: all participants selected and an empty
                // three-column table.
                bAllUser = true;
                tblUser.Columns.Clear();
                dtUser = null;

                bLimit = HasLimit;

                txtUser.Text = clsFuncs.PopulateMultilangual("No items selected.");
                txtUser.ToolTip = null;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(
                    SystemSettings.ModuleName,
                    clsCommon.GetCurrentRuntime("{CLS}.{METHOD}"),
                    "221101@0959",
                    ex.ToString()
                );
            }
        }

        public string GetUser()
        {
            try
            {
                // The empty string is also what the catch block returns.
                if (bAllUser) return "";

                String sUsers = string.Empty;
                foreach (DataRow row in dtUser.Rows)
                {
                    // Each row adds its quoted Badge_ID and a comma, and RemoveLastChar then drops
                    // the final comma. For two rows with IDs 7 and 9, the result is quoted 7, a
                    // comma, then quoted 9.
                    sUsers += clsCommon.AddQuote(row["Badge_ID"].ToString()) + "," ;
                }

                return clsCommon.RemoveLastChar(sUsers,1);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(
                    SystemSettings.ModuleName,
                    clsCommon.GetCurrentRuntime("{CLS}.{METHOD}"),
                    "221101@1007",
                    ex.ToString()
                );
                return "";
            }
        }

        public void DisplayUser()
        {
            try
            {
                if (bAllUser)
                {
                    DisplayText(clsFuncs.PopulateMultilangual("All Participants"));
                    DisplayToolTip(null);
                }
                else
                {
                    var sFullName = string.Empty;
                    var sToolTip = string.Empty;
                    var lstData = new List<string>();

                    // Field<string> yields null for a DBNull Combine value, and that null is
                    // passed on to the formatters.
                    lstData = dtUser.AsEnumerable().Select(r => r.Field<string>("Combine")).ToList();
                    sFullName = Function.Report_tbDisplayFormat_Text(lstData);
                    sToolTip = Function.Report_tbDisplayFormat_List(lstData);

                    DisplayText(sFullName);
                    DisplayToolTip(sToolTip);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(
                    SystemSettings.ModuleName,
                    clsCommon.GetCurrentRuntime("{CLS}.{METHOD}"),
                    "221101@1014",
                    ex.ToString()
                );
            }
        }

        public void DisplayText(String sText)
        {
            txtUser.Text = sText;
        }

        public void DisplayToolTip(String sTooltip)
        {
            txtUser.ToolTip = sTooltip;
        }

        public DataTable dtUser
        {
            get { return tblUser; }
            set {
                // A null value becomes a table with the columns GetUser and DisplayUser read. Any
                // other value is stored through DataTable.Copy, so later edits to the caller's
                // table do not reach this control.
                if (value == null)
                {
                    var tblEmpty = new DataTable();
                    tblEmpty.Columns.Clear();

                    tblEmpty.Columns.Add("Badge_ID");
                    tblEmpty.Columns.Add("Badge_No");
                    tblEmpty.Columns.Add("Combine");

                    tblUser = tblEmpty;
                }
                else tblUser = value.Copy(); }
        }

        /// <summary>
        /// True means no individual participants are chosen. GetUser and DisplayUser then ignore
        /// the table.
        /// </summary>
        public bool bAllUser
        {
            get { return bIsAll; }
            set { bIsAll = value; }
        }
    }
}
