/*
 * Provides a report filter box for picking schedules, storing either an all-schedules flag or a
 * private table of chosen schedules with string columns road_group_layer_code and name. Clicking
 * the button opens a wAttendance dialog seeded with the current table, box text and flag. If the
 * dialog is accepted, the control keeps the dialog's flag and a copy of its table, then renders
 * the chosen names into the box text and tooltip. GetAllSchedule turns the selection into a
 * comma-joined code string, which is empty when all schedules are selected. init resets the box
 * and DisplaySchedule redraws it from the stored state. The constructor, the click handler, init,
 * GetAllSchedule and DisplaySchedule log exceptions to the module error log rather than
 * rethrowing.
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
    /// Interaction logic for ScheduleSelection.xaml
    /// </summary>
    public partial class ScheduleSelection : UserControl
    {
        /* Variable: Language */
        string strLanguageCode = "";

        /* Variable: DataTable for Schedule */
        private DataTable _dtSchedule = new DataTable();

        /* Variable: To identify whether all Schedule is selected or not */
        public bool bAllSche { get; set; }

        /// <summary>
        /// Function: Class Constructor
        /// </summary>
        public ScheduleSelection()
        {
            try
            {
                InitializeComponent();
                PopulateMultilingual();
                strLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;

                // The control starts with no filter, so GetAllSchedule returns an empty string
                // until a partial selection is accepted.
                bAllSche = true;

                _dtSchedule.Columns.Clear();
                // The null assignment goes through the property, which installs a new table with
                // string columns road_group_layer_code and name.
                dtSchedule = null;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ScheduleSelection.ScheduleSelection", "Load user control", ex.ToString());
            }
        }

        #region MultiLingual
        /// <summary>
        /// Function: Replace the default text with the text from multilingual sql table
        /// </summary>
        protected void PopulateMultilingual()
        {
            gbSchedule.Header = AppLib.lib.clsFuncs.PopulateMultilangual("SCHEDULE");
        }
        #endregion
        #region Events
        /// <summary>
        /// Event: When Button Schedule Clicking event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSchedule_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string strName = string.Empty;
                string strStoreText = string.Empty;
                string strStoreListText = string.Empty;
                List<string> lstResult = new List<string>();

                // The dialog gets the current table, the trimmed box text, the all-schedules flag,
                // true and the literal "Schedule"; state changes only if ShowDialog returns true.
                wAttendance w = new wAttendance(dtSchedule, txtSchedule.Text.Trim(), bAllSche, true, "Schedule");

                if (w.ShowDialog() == true)
                {
                    bAllSche = w.AllSelected;
                    // The setter keeps a copy of the returned table, or a new empty table if the
                    // dialog returns null, so the control does not share the dialog's table.
                    dtSchedule = w.ScheInfo;

                    strName = w.ScheduleName;

                    if (bAllSche)
                    {
                        // With all schedules chosen, the dialog's name text goes into the box
                        // unchanged and the tooltip is cleared.
                        strStoreText = strName;
                        strStoreListText = null;
                    }
                    else
                    {
                        // Names come back comma-separated; for example "A1,B2" becomes the list
                        // A1, B2, which the formatters render as box text and a tooltip.
                        lstResult = strName.Split(',').ToList();
                        if (lstResult.Count > 0)
                        {
                            strStoreText = AppLib.Data.Function.Report_tbDisplayFormat_Text(lstResult);
                            strStoreListText = AppLib.Data.Function.Report_tbDisplayFormat_List(lstResult);
                        }
                        else
                        {
                            //No Schedule Selected then set back bAllSche = true
                            bAllSche = true;

                            if(dtSchedule != null)
                            {
                                dtSchedule.Clear();
                            }
                            strStoreText = AppLib.lib.clsFuncs.PopulateMultilangual("ALL_SCHEDULE");
                            strStoreListText = null;
                        }
                    }

                    DisplayText(strStoreText);
                    DisplayToolTip(strStoreListText);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ScheduleSelection.btnSchedule_Click", "Click the Time Range Button", ex.ToString());
            }
        }
        #endregion

        #region Class Public Functions
        /* Class Function: To reset and initialize the value */
        public void init()
        {
            try
            {
                // The header is refreshed only after a language change, and the new code is stored
                // so the next init can skip the reload.
                if (strLanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
                {
                    PopulateMultilingual();
                    strLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
                }

                // Restores the no-filter state, matching the fresh table and the all-schedule text
                // set below.
                bAllSche = true;

                _dtSchedule.Columns.Clear();
                dtSchedule = null;

                txtSchedule.Text = AppLib.lib.clsFuncs.PopulateMultilangual("ALL_SCHEDULE");
                txtSchedule.ToolTip = null;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ScheduleSelection.init()", "Initialize the Parameters", ex.ToString());
            }
        }
        /* Class Function: To Get the SQL Table ID */
        public string GetAllSchedule()
        {
            try
            {
                // Both this no-filter case and the catch block return an empty string.
                if (bAllSche)
                {
                    return "";
                }

                string strResult = string.Empty;

                foreach (DataRow dr in dtSchedule.Rows)
                {
                    // Each code is followed by a comma, so rows X and Y give "X,Y,", which is
                    // passed to RemoveLastChar with a count of 1; a DBNull cell contributes an
                    // empty entry.
                    strResult += dr[("road_group_layer_code")].ToString() + ",";
                }

                return AppLib.lib.clsCommon.RemoveLastChar(strResult, 1);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ScheduleSelection.GetAllSchedule()", "Convert dataTable to string", ex.ToString());

                return "";
            }
        }
        /* Class Function: To display all/selected schedule */
        public void DisplaySchedule()
        {
            try
            {
                // Rebuilds the display from the stored flag and table without opening the dialog.
                if (bAllSche)
                {
                    DisplayText(AppLib.lib.clsFuncs.PopulateMultilangual("ALL_SCHEDULE"));
                    DisplayToolTip(null);
                }
                else
                {
                    string strText = string.Empty;
                    string strToolTip = string.Empty;
                    // The list comes from the "name" column via Field<string>, which gives null
                    // for DBNull; a missing column throws, and the catch logs it.
                    List<string> lstStrings = new List<string>();

                    //Assemble the result into a list
                    lstStrings = (from r in dtSchedule.AsEnumerable()
                                  select r.Field<string>("name")).ToList();

                    strText = AppLib.Data.Function.Report_tbDisplayFormat_Text(lstStrings);
                    strToolTip = AppLib.Data.Function.Report_tbDisplayFormat_List(lstStrings);

                    DisplayText(strText);
                    DisplayToolTip(strToolTip);
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ScheduleSelection.DisplaySchedule()", "Display the Schedule", ex.ToString());
            }
        }
        /* Class Function: To display the display text  */
        public void DisplayText(string sText)
        {
            txtSchedule.Text = sText;
        }
        /* Class Function: To display the temp value when user hover mouse  */
        public void DisplayToolTip(string sTooltip)
        {
            // Passing null removes the tooltip, as the no-filter paths do.
            txtSchedule.ToolTip = sTooltip;
        }
        /* Class Function: To set the DataTable */
        public DataTable dtSchedule
        {
            get { return _dtSchedule; }
            set
            {
                // Null produces a new table with string columns road_group_layer_code and name,
                // the columns GetAllSchedule and DisplaySchedule read.
                if (value == null)
                {

                    DataTable dt = new DataTable();
                    dt.Columns.Clear();
                    dt.Columns.Add("road_group_layer_code", typeof(string));
                    dt.Columns.Add("name", typeof(string));
                    _dtSchedule = dt;
                }
                else
                {
                    // DataTable.Copy clones both schema and rows, so later edits by the caller
                    // leave the stored selection unchanged.
                    _dtSchedule = value.Copy();
                }
            }
        }
        #endregion
    }
}
