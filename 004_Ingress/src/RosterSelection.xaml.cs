/*
 * Provides a report filter box for picking duty rosters, storing either an all-rosters flag or a
 * private table of chosen rosters with string columns layer_code and name. The button opens a
 * wAttendance dialog seeded with the current table, box text and flag. If the dialog is accepted,
 * the control keeps the dialog's flag and a copy of its table, then shows the chosen names as box
 * text and tooltip. GetRosterID turns the selection into a comma-joined code string, which is
 * empty when all rosters are selected. init resets the box from the stored state, and
 * DisplayRoster redraws it. The constructor, the click handler, init, GetRosterID and
 * DisplayRoster catch exceptions and write them to the module error log instead of rethrowing.
 */
using Ingress.reports.popup;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for RosterSelection.xaml
    /// </summary>
    public partial class RosterSelection : UserControl
    {
        /* Variable: Language */
        string strLanguageCode = "";

        /* Variable: DataTable for Roster information  */
        private DataTable _dtGroupDutyRoster = new DataTable();

        /* Variable: To identify whether all roster is selected or not */
        public bool bAllRoster { get; set; }

        /// <summary>
        /// Function: Class Constructor
        /// </summary>
        public RosterSelection()
        {
            try
            {
                InitializeComponent();
                PopulateMultilingual();
                strLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;

                // Starts in the all-rosters state, so GetRosterID returns an empty string until
                // the dialog records a partial selection.
                bAllRoster = true;

                _dtGroupDutyRoster.Columns.Clear();
                // Assigning null through the property installs a new empty table with string
                // columns layer_code and name, which GetRosterID and DisplayRoster later read by
                // name.
                dtGroupDutyRoster = null;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "RosterSelection.RosterSelection", "Load user control", ex.ToString());
            }
        }
        #region MultiLingual
        /// <summary>
        /// Function: Replace the default text with the text from multilingual sql table
        /// </summary>
        protected void PopulateMultilingual()
        {
            gbGroupDutyRoster.Header = AppLib.lib.clsFuncs.PopulateMultilangual("ROSTER_SELECTION");
        }
        #endregion
        #region Events
        /// <summary>
        /// Event: When Button Roster Clicking event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnGroupDutyRoster_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string strName = string.Empty;
                string strStoreText = string.Empty;
                string strStoreListText = string.Empty;
                List<string> lstResult = new List<string>();

                // The dialog receives the current table, the trimmed box text, the all-rosters
                // flag, true and the literal "Roster"; nothing below changes unless ShowDialog
                // returns true.
                wAttendance w = new wAttendance(dtGroupDutyRoster, txtGroupDutyRoster.Text.Trim(), bAllRoster, true, "Roster");

                if (w.ShowDialog() == true)
                {
                    bAllRoster = w.AllSelected;
                    // The property setter stores a copy of the dialog's table, or a fresh empty
                    // table if the dialog gives null, so later changes to the dialog's table do
                    // not reach this control.
                    dtGroupDutyRoster = w.ScheInfo;

                    strName = w.ScheduleName;

                    if (bAllRoster)
                    {
                        // For all rosters, the dialog's name text is shown as it is and the
                        // tooltip is cleared.
                        strStoreText = strName;
                        strStoreListText = null;
                    }
                    else
                    {
                        // The dialog reports names as one comma-separated string; for example
                        // "Day,Night" becomes the list Day, Night, which the two formatters turn
                        // into box text and a tooltip.
                        lstResult = strName.Split(',').ToList();
                        if (lstResult.Count > 0)
                        {
                            strStoreText = AppLib.Data.Function.Report_tbDisplayFormat_Text(lstResult);
                            strStoreListText = AppLib.Data.Function.Report_tbDisplayFormat_List(lstResult);
                        }
                        else
                        {
                            //No Roster Selected then set back bAllRoster = true
                            bAllRoster = true;

                            if (dtGroupDutyRoster != null)
                            {
                                dtGroupDutyRoster.Clear();
                            }
                            strStoreText = AppLib.lib.clsFuncs.PopulateMultilangual("ALL_ROSTER");
                            strStoreListText = null;
                        }
                    }

                    DisplayText(strStoreText);
                    DisplayToolTip(strStoreListText);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "RosterSelection.btnGroupDutyRoster_Click", "Click the Time Range Button", ex.ToString());
            }
        }
        #endregion
        #region Class Public Functions
        /* Class Function: To reset and initialize the value */
        public void init()
        {
            try
            {
                // Reloads the header only when the language setting has changed since the last
                // load, then records the new code.
                if (strLanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
                {
                    PopulateMultilingual();
                    strLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
                }

                // Resets to the all-rosters state, matching the fresh table and the localized
                // all-roster text set below.
                bAllRoster = true;

                _dtGroupDutyRoster.Columns.Clear();
                dtGroupDutyRoster = null;

                txtGroupDutyRoster.Text = AppLib.lib.clsFuncs.PopulateMultilangual("ALL_ROSTER");
                txtGroupDutyRoster.ToolTip = null;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "RosterSelection.init", "Config the Parameters", ex.ToString());
            }
        }
        /* Class Function: To Get the SQL Table ID */
        public string GetRosterID()
        {
            try
            {
                // An empty string is returned both here, for all rosters, and from the catch block
                // when building the list fails.
                if (bAllRoster)
                {
                    return "";
                }

                string strResult = string.Empty;

                foreach (DataRow dr in dtGroupDutyRoster.Rows)
                {
                    // Appends each code with a comma, so rows A and B give "A,B,", which is then
                    // handed to RemoveLastChar with a count of 1; a DBNull cell adds an empty
                    // entry because its ToString is empty.
                    strResult += dr[("layer_code")].ToString() + ",";
                }

                return AppLib.lib.clsCommon.RemoveLastChar(strResult, 1);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "RosterSelection.GetSchedule", "Convert datatable to string", ex.ToString());

                return "";
            }
        }
        /* Class Function: To display all/selected roster */
        public void DisplayRoster()
        {
            try
            {
                // Redraws the box from the stored flag and table alone, without opening the
                // dialog.
                if (bAllRoster)
                {
                    DisplayText(AppLib.lib.clsFuncs.PopulateMultilangual("ALL_ROSTER"));
                    DisplayToolTip(null);
                }
                else
                {
                    string strText = string.Empty;
                    string strToolTip = string.Empty;
                    // The list is filled from the "name" column through Field<string>, which
                    // yields null for DBNull cells; a table without that column throws, and the
                    // catch logs it.
                    List<string> lstStrings = new List<string>();

                    //Assemble the result into a list
                    lstStrings = (from r in dtGroupDutyRoster.AsEnumerable()
                                  select r.Field<string>("name")).ToList();

                    strText = AppLib.Data.Function.Report_tbDisplayFormat_Text(lstStrings);
                    strToolTip = AppLib.Data.Function.Report_tbDisplayFormat_List(lstStrings);

                    DisplayText(strText);
                    DisplayToolTip(strToolTip);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "RosterSelection.DisplayRoster", "Display the Schedule", ex.ToString());
            }
        }
        /* Class Function: To display the display text  */
        public void DisplayText(string sText)
        {
            txtGroupDutyRoster.Text = sText;
        }
        /* Class Function: To display the temp value when user hover mouse  */
        public void DisplayToolTip(string sTooltip)
        {
            // Null removes the tooltip; the click handler and DisplayRoster pass null in the
            // all-rosters case.
            txtGroupDutyRoster.ToolTip = sTooltip;
        }
        /* Class Function: To set the DataTable */
        public DataTable dtGroupDutyRoster
        {
            get { return _dtGroupDutyRoster; }
            set
            {
                // Null yields a new table with string columns layer_code and name, the schema that
                // GetRosterID and DisplayRoster expect.
                if (value == null)
                {

                    DataTable dt = new DataTable();
                    dt.Columns.Clear();
                    dt.Columns.Add("layer_code", typeof(string));
                    dt.Columns.Add("name", typeof(string));
                    _dtGroupDutyRoster = dt;
                }
                else
                {
                    // DataTable.Copy duplicates both schema and rows, so the control owns its
                    // table, and later edits by the caller do not affect it.
                    _dtGroupDutyRoster = value.Copy();
                }
            }
        }
        #endregion
    }
}
