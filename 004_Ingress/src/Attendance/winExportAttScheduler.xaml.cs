/*
 * Edits two export settings: a CSV column layout on the first tab and a CSV format string on the
 * second, with only one tab shown depending on the template type passed in. LoadSettings reads
 * settings records 1 and 5 through clsSQL and fills _dtColumn from "fieldname:size" pairs. It also
 * marks each in-use field on the shared fields flag object through checkvalues, and fieldvariable
 * then rebuilds the left list from those flags. The first-tab handlers change _dtColumn and flags
 * together, then rebind the grid and call fieldvariable. On close, the tab still selected decides
 * what is written back: the column list to record 1, or the format string and a validation code to
 * record 5.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using AppLib.IngressLib;
using AppLib.Data.model;
using AppLib.model;
using AppLib.Data;
using AppLib.lib;
using DevExpress.Xpf.Editors;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winExportAttScheduler.xaml
    /// </summary>
    public partial class winExportAttScheduler : DXWindow
    {
        /// <summary>
        /// Items shown in listBoxEdit1; fieldvariable replaces this instance on each refresh, so
        /// hold no long-lived reference to it.
        /// </summary>
        public ObservableCollection<DefaultColumnName> _collection = new ObservableCollection<DefaultColumnName>();
        public ObservableCollection<DefaultColumnName> _collectionSelected = new ObservableCollection<DefaultColumnName>();

        /// <summary>
        /// Selected columns in grid order, with columns no, field, columnname, fieldname and size.
        /// Removal handlers swap in a new table instead of deleting rows, so always read the
        /// current field.
        /// </summary>
        DataTable _dtColumn = new DataTable();

        /// <summary>
        /// Set to true only by a stored validation result of "0" or by a successful Verify, and set
        /// to false by a failed Verify or any other stored value than "1".
        /// </summary>
        bool IsExportoutputfield = false;

        /// <summary>
        /// Flags for which audit fields are in use, kept in step with _dtColumn by checkvalues and
        /// read by Function.GetFields_Type1 in fieldvariable.
        /// </summary>
        ObjExportAuditData_Type1 fields = new ObjExportAuditData_Type1();

        /// <summary>
        /// to call window out side
        /// </summary>
        /// <param name="sTemplateType">Multi OR Seperate</param>
        public winExportAttScheduler(string sTemplateType)
        {
            // DataContext points at the main window object, so bindings in the XAML resolve
            // against it rather than this window.
            InitializeComponent();
            this.DataContext = MainWindow.objMainWindow;

            // Hooked before ShowPanel so the settings are saved whenever the window closes,
            // including through BtnClose_Click.
            this.Closed += new EventHandler(Window_Closed);
            ShowPanel(sTemplateType);

        }

        private void WindowTitle()
        {
            // Texts are passed through PopulateMultilangual for translation; the "XML Tab" label
            // below is the one text left untranslated.
            Title = clsFuncs.PopulateMultilangual("Export Scheduler");

            dXTabItem1.Header = clsFuncs.PopulateMultilangual("Export Info") + " (" + "CSV" + ")"; ;
            dXTabItem2.Header = clsFuncs.PopulateMultilangual("Export Format") + " (" + "CSV" + ")";

            tblTitle.Text = clsFuncs.PopulateMultilangual("Export Scheduler");
            tblInstruction.Text = clsFuncs.PopulateMultilangual("En/Dis-able apply to cofigure the desired audit data");
            tblTerminalID.Text = clsFuncs.PopulateMultilangual("Terminal ID.");
            tblEmployeeID.Text = clsFuncs.PopulateMultilangual("Employee ID.");
            tblEmployeeName.Text = clsFuncs.PopulateMultilangual("Employee Name");
            tblFullName.Text = clsFuncs.PopulateMultilangual("Full Name");
            tblTerminalDesc.Text = clsFuncs.PopulateMultilangual("Terminal Name");
            tblDay.Text = clsFuncs.PopulateMultilangual("Day");
            tblMonth.Text = clsFuncs.PopulateMultilangual("Month");
            tblYear.Text = clsFuncs.PopulateMultilangual("Year");
            tblTriggerEvent.Text = clsFuncs.PopulateMultilangual("Terminal Event");
            tblHour.Text = clsFuncs.PopulateMultilangual("Hour");
            tblMinute.Text = clsFuncs.PopulateMultilangual("Minute");
            tblSecond.Text = clsFuncs.PopulateMultilangual("Second");
            tblEvent.Text = clsFuncs.PopulateMultilangual("Event");
            tblInOut.Text = clsFuncs.PopulateMultilangual("Event Direction");
            tblTab.Text = "XML Tab";

            tblExportFormat.Text = clsFuncs.PopulateMultilangual("Export Format") + " (CSV)";
            btnVerify.Content = clsFuncs.PopulateMultilangual("Verify");
            tblStatus.Text = clsFuncs.PopulateMultilangual("Status") + " :";

            // Runs after LoadSettings, so the tblResult text set there is not touched here.
            groupBox1.Header = "(A)  " + clsFuncs.PopulateMultilangual("Configure Audit Data (CSV)") + "    -    " + clsFuncs.PopulateMultilangual("Select Table Field");
            groupBox2.Header = "(B)  " + clsFuncs.PopulateMultilangual("Configure Audit Data (CSV)") + "    -    " + clsFuncs.PopulateMultilangual("Sequence In-Use");

            grcNo3.Header = clsFuncs.PopulateMultilangual("No");
            grcField.Header = clsFuncs.PopulateMultilangual("Field");
            grcSize.Header = clsFuncs.PopulateMultilangual("Size");

            btnCancel.Content = clsFuncs.PopulateMultilangual("CANCEL");
        }

        /// <summary>
        /// Load and arrange components in window
        /// </summary>
        public void ShowPanel(string sTemplateType)
        {            
            // The schema is rebuilt before LoadSettings adds rows; the removal handlers create
            // tables with this same five-column layout, and the two must stay alike.
            _dtColumn.Columns.Clear();
            _dtColumn.Columns.Add("no", typeof(int));
            _dtColumn.Columns.Add("field", typeof(string));
            _dtColumn.Columns.Add("columnname", typeof(string));
            _dtColumn.Columns.Add("fieldname", typeof(string));
            _dtColumn.Columns.Add("size", typeof(int));


            // Only the exact value "MultiCSV" shows the column-layout tab; any other value,
            // including null, shows the format-string tab. The selected index chosen here later
            // decides which record Window_Closed saves.
            if (sTemplateType == "MultiCSV")
            {                
                dXTabItem1.Visibility = Visibility.Visible;
                dXTabItem2.Visibility = Visibility.Collapsed;
                dXTabControl1.SelectedIndex = 0;
            }
            else
            {
                dXTabItem1.Visibility = Visibility.Collapsed;
                dXTabItem2.Visibility = Visibility.Visible;
                dXTabControl1.SelectedIndex = 1;
            }

            LoadSettings();
            WindowTitle();
        }
        
        private void fieldvariable()
        {
            // The old collection is cleared before it is replaced, so the list box empties even if
            // the new collection never gets assigned.
            _collection.Clear();
            // Built from the current fields flags, so every caller must update the flags through
            // checkvalues first.
            _collection = Function.GetFields_Type1(fields);
            listBoxEdit1.ItemsSource = _collection;
            listBoxEdit1.DisplayMember = "ActualHeader";
            listBoxEdit1.ValueMember = "fieldname";
        }
        
        private void LoadSettings()
        {
            string csvconfiguration = string.Empty;
            string templatetypeconfiguration = string.Empty;
            // Record 1 supplies the column layout and record 5 the format string; a null or empty
            // result leaves the defaults in place.
            int seconddayshow = 0;
                        
            DataRow r1;

            string[] columnval;

            
            try
            {
                //==========Get configurations from db================

                using (DataTable dtgetexportsettingsname = clsSQL.Export_Settings_Get(1))
                {
                    if (dtgetexportsettingsname != null && dtgetexportsettingsname.Rows.Count > 0)
                    {
                        csvconfiguration = dtgetexportsettingsname.Rows[0]["csv_configuration"].ToString();                                                                                                               
                        templatetypeconfiguration = dtgetexportsettingsname.Rows[0]["templatetype"].ToString();
                        seconddayshow = clsCommon.ToInt(dtgetexportsettingsname.Rows[0]["secondday"]);
                    }
                }

                //===============CSV==========================
                using (DataTable dtgetexportsettingsname = clsSQL.Export_Settings_Get(5))
                {
                    if (dtgetexportsettingsname != null && dtgetexportsettingsname.Rows.Count > 0)
                    {
                        // The result visibility is set after the text, so it takes precedence over
                        // the hide done by txtExportFormat_EditValueChanged if that handler fires
                        // on this assignment.
                        txtExportFormat.Text = dtgetexportsettingsname.Rows[0]["csv_formatstring"].ToString();

                        // Stored codes match Window_Closed: "0" means verified valid and is shown
                        // as "Valid"; "1" (verified invalid) and "2" (not verified) are both
                        // loaded hidden. Only "0" and the final else branch change
                        // IsExportoutputfield.
                        if (dtgetexportsettingsname.Rows[0]["csv_validation_result"].ToString() == "1")
                            tblResult.Visibility = Visibility.Hidden;
                        else
                        {
                            if (dtgetexportsettingsname.Rows[0]["csv_validation_result"].ToString() == "0")
                            {
                                tblResult.Visibility = Visibility.Visible;
                                tblResult.Text = clsFuncs.PopulateMultilangual("Valid");
                                IsExportoutputfield = true;
                            }
                            else
                            {
                                tblResult.Visibility = Visibility.Hidden;
                                IsExportoutputfield = false;
                            }
                        }
                    }
                }                

                if (csvconfiguration != string.Empty)
                {
                    // Parses "fieldname:size" pairs, e.g. "day:2,month:2,hour:2" gives three rows
                    // with sizes 2. An entry without a colon throws on columnval[1]; the catch
                    // then logs it and stops, so the grid is left unbound and the list is not
                    // built.
                    string[] columnselect = csvconfiguration.Split(new char[] { ',' });
                    foreach (string t in columnselect)
                    {                       
                        columnval = t.Split(new char[] { ':' });
                        // "eventdirection" entries are neither flagged nor added as rows, so the
                        // next save drops them from the configuration.
                        if (columnval[0] == "eventdirection")
                        {
                            continue; 
                        }

                        checkvalues(columnval[0], true);

                        r1 = _dtColumn.NewRow();

                        // The stored number is not shown; gridControl3_CustomColumnDisplayText
                        // shows the row position instead.
                        r1["no"] = 0;
                        r1["field"] = Function.export_auditdata_GetField(columnval[0]);
                        r1["columnname"] = Function.export_auditdata_GetColumnName(columnval[0]);
                        r1["fieldname"] = columnval[0];
                        r1["size"] = clsCommon.ToInt(columnval[1]);

                        _dtColumn.Rows.Add(r1);

                    }
                }

                // Setting null first forces the grid to rebind to the table.
                gridControl3.ItemsSource = null;
                gridControl3.ItemsSource = _dtColumn;
                
                fieldvariable();


            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Save Scheduler Settings to file", "winExportAttScheduler.SaveAttSchedulerSettingsToFile()", ex.ToString());
            }
        }

        private void checkvalues(string fieldname, bool b)
        {
            // Maps each stored field name to one flag on fields, e.g. "hour" to isSixth and "ampm"
            // to isEighth. Names not listed here, such as "eventdirection", change nothing.
            switch (fieldname)
            {
                case "day":
                    fields.isFirst = b;
                    break;

                case "month":
                    fields.isSecond = b;
                    break;

                case "year":
                    fields.isThird = b;
                    break;

                case "terminalevent":
                    fields.isFourth = b;
                    break;

                case "inout":
                    fields.isFifth = b;
                    break;

                case "hour":
                    fields.isSixth = b;
                    break;

                case "minute":
                    fields.isSeventh = b;
                    break;

                case "event":
                    fields.isNinth = b;
                    break;

                case "ampm":
                    fields.isEighth = b;
                    break;

                case "id":
                    fields.isTenth = b;
                    break;

                case "tformat":
                    fields.isEleventh = b;
                    break;
            }
        }

        /// <summary>
        /// split string into pieces
        /// </summary>
        /// <param name="a">input string</param>
        /// <returns>result list</returns>
        private List<string> Split1(string a)
        {
            // Splits the text into runs of the same character, case-sensitive. For example,
            // "DD/MM/YYYY" gives "DD", "/", "MM", "/", "YYYY", and "D" alone gives "D". Empty
            // input gives an empty list.
            List<string> splitchar = new List<String>();
            string value = string.Empty;
            string tempchar = string.Empty;

            for (int i = 0; i < a.Length; i++)
            {
                string b = a[i].ToString();

                if (i != 0)
                    tempchar = Convert.ToString(a[i - 1]);

                if (i == 0)
                    value = b.ToString();
                else
                {
                    // A character equal to the one before it extends the current run; any change
                    // closes the run and starts a new one.
                    if (b == tempchar)
                        value = value + b;
                    else
                    {
                        splitchar.Add(value);
                        value = b.ToString();
                    }
                }

                if (value.Length > 0)
                {
                    // The last run is never closed by a change of character, so it is added when
                    // the loop reaches the final index.
                    if (i == a.Length - 1)
                        splitchar.Add(value);
                }
            }

            return splitchar;
        }

        /// <summary>
        /// To verify export format is valid or not
        /// </summary>
        /// <param name="err">error message</param>
        /// <returns>true/false</returns>
        public bool VerifyExportFormat(ref string err)
        {
            bool isvalid = false;
            // The format is checked run by run from Split1. D, M, h, m and s runs must be exactly
            // 2 long and a Y run 2 or 4 long; any other character, letter or separator, is
            // accepted as is.
            string expformat = txtExportFormat.Text.Trim();
            List<string> lsvalue = new List<string>();
            List<string> errmsg = new List<string>();

            int lengthstring = expformat.Length;

            // Blank input returns false and leaves err untouched; btnVerify_Click rejects blank
            // input before calling.
            if (expformat.Trim() != "")
            {
                lsvalue = Split1(expformat);

                if (lsvalue.Count > 0)
                {
                    for (int i = 0; i < lsvalue.Count; i++)
                    {
                        int length = lsvalue[i].Length;
                        var chartosearch = lsvalue[i][0];

                        switch (chartosearch)
                        {
                            case 'T':
                                break;
                            case 'U':
                                break;
                            case 'N':
                                break;
                            case 'F':
                                break;
                            case 'D':
                                // A repeated token counts as one run, so "DDD" fails here, and
                                // "DDMMDD" passes because each D run is 2 long.
                                if (length != 2)
                                {
                                    isvalid = false;
                                    errmsg.Add("DD");
                                }
                                break;
                            case 'M':
                                if (length != 2)
                                {
                                    isvalid = false;
                                    errmsg.Add("MM");
                                }
                                break;
                            case 'Y':
                                if (length != 2 && length != 4)
                                {
                                    isvalid = false;
                                    errmsg.Add("YY[YY]");
                                }
                                break;
                            case 'h':
                                if (length != 2)
                                {
                                    isvalid = false;
                                    errmsg.Add("hh");
                                }
                                break;
                            case 'm':
                                if (length != 2)
                                {
                                    isvalid = false;
                                    errmsg.Add("mm");
                                }
                                break;
                            case 's':
                                if (length != 2)
                                {
                                    isvalid = false;
                                    errmsg.Add("ss");
                                }
                                break;
                            case 'A':
                                break;
                            case 'X':
                                break;
                            case 'C':
                                break;
                        }

                    }
                }


                // Error tokens are appended to err in order and joined by " , "; e.g. "DMMYYY"
                // yields "DD , YY[YY]". err is appended to and never cleared, so callers pass an
                // empty string.
                if (errmsg.Count == 0)
                    isvalid = true;
                else
                {
                    for (int i = 0; i < errmsg.Count; i++)
                    {
                        err = err + errmsg[i];
                        if (i != errmsg.Count - 1)
                            err = err + " , ";
                    }

                    isvalid = false;
                }
            }


            return isvalid;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // When MainWindow reports a server configuration change, nothing is saved at all.
            if (MainWindow.IsServerConfigurationChange()) return;

            string configuration = string.Empty;
            string resulttf = string.Empty;

            List<string> keys = new List<string>();
            List<string> values = new List<string>();
            List<string> keysex = new List<string>();
            List<string> valuesex = new List<string>();

            try
            {
                //==========Update configurations into db================

                //Generate and update CSV configurations  
                if (dXTabControl1.SelectedIndex == 0)
                {
                    foreach (DataRow dr in _dtColumn.Rows)
                    {
                        // Builds "fieldname:size," for each row in grid order, e.g. day/2 and
                        // month/2 give "day:2,month:2," before the trailing comma is cut.
                        configuration = configuration + dr["fieldname"]?.ToString() + ":" + dr["size"]?.ToString() + ",";
                        
                    }

                    // An empty table stores an empty configuration, which LoadSettings then reads
                    // as no columns.
                    if (!string.IsNullOrEmpty(configuration))
                        configuration = configuration.Remove(configuration.Length - 1);

                    keys.Add("csv_configuration");
                    values.Add(configuration);
                }
                else
                {
                    keysex.Add("csv_formatstring");
                    valuesex.Add(txtExportFormat.Text.Trim());

                    keysex.Add("csv_validation_result");
                    // Stores "0" for a visible "Valid" result, "1" for any other visible result
                    // and "2" when hidden, i.e. not verified since the last edit. LoadSettings
                    // reads these same codes back.
                    if (tblResult.Visibility == Visibility.Visible)
                    {
                        if (tblResult.Text == clsFuncs.PopulateMultilangual("Valid"))
                            resulttf = "0";
                        else
                            resulttf = "1";                                                
                    }
                    else
                        resulttf = "2";
                    
                    valuesex.Add(resulttf);
                    
                    clsSQL.Export_Settings_UpdateMultiRecord(5, keysex, valuesex);
                }

               
                // Record 1 is updated on both paths; on the second tab the key and value lists
                // passed here are empty.
                clsSQL.Export_Settings_UpdateMultiRecord(1, keys, values);

                
            }
            catch(Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winExportAttScheduler.close", "winExportAttScheduler.Window_Closed()", ex.ToString());
            }


        }


        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #region ##### Tab - 1 #####

        private void listBoxEdit1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {


                // A row is added for each double-click, even for a field already in the grid. The
                // grid rebinds even when nothing is selected, and any exception is dropped without
                // logging.
                if (listBoxEdit1.SelectedItem != null)
                {

                    DefaultColumnName col = (DefaultColumnName)listBoxEdit1.SelectedItem;
                    DataRow r1;

                    r1 = _dtColumn.NewRow();
                    r1["no"] = 0;
                    r1["field"] = col.Header;
                    r1["columnname"] = col.ActualHeader;
                    r1["fieldname"] = col.fieldname;
                    // The size is a default looked up per field, not a value entered by the user.
                    r1["size"] = Function.export_auditdata_GetSize(col.fieldname);
                    _dtColumn.Rows.Add(r1);

                    checkvalues(col.fieldname, true);

                }

                gridControl3.ItemsSource = null;
                gridControl3.ItemsSource = _dtColumn;
                fieldvariable();

            }
            catch
            {
                return;
            }
        }


        private void gridControl3_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Clicks outside a data row, such as on the header or empty space, give a negative
            // handle and are ignored.
            int rowhandle = gridControl3.View.GetRowHandleByMouseEventArgs(e);

            if (rowhandle < 0) return;

            DataTable dt = new DataTable();
            dt.Columns.Add("no", typeof(int));
            dt.Columns.Add("field", typeof(string));
            dt.Columns.Add("columnname", typeof(string));
            dt.Columns.Add("fieldname", typeof(string));
            dt.Columns.Add("size", typeof(int));


            try
            {
                DataRow r1;
                // The field to remove is read from the focused row; every row with that fieldname
                // is dropped and its flag cleared, while the others are copied in order into a new
                // table.
                string fieldname = ((gridControl3.GetFocusedRowCellValue("fieldname"))).ToString();

                foreach (DataRow dr in _dtColumn.Rows)
                {
                    if (fieldname == dr["fieldname"].ToString())
                    {
                        checkvalues(fieldname, false);
                    }
                    else
                    {
                        r1 = dt.NewRow();
                        r1["no"] = 0;
                        r1["field"] = dr["field"];
                        r1["columnname"] = dr["columnname"];
                        r1["fieldname"] = dr["fieldname"];
                        r1["size"] = dr["size"];
                        dt.Rows.Add(r1);
                    }                    
                }

                // The grid now holds the new table, and the old one is left behind.
                _dtColumn = dt;

                gridControl3.ItemsSource = null;
                gridControl3.ItemsSource = _dtColumn;
                fieldvariable();

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Double Clicked Event In Grid", $"winExportAttScheduler.gridControl3_MouseDoubleClick():\r\n", ex.ToString());
            }
        }

        private void gridControl3_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Numbers are shown from the row position, e.g. handle 0 shows "1", so the stored "no"
            // values never reach the screen.
            if (e.Column.FieldName == "no")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        private void btnLeft_Click(object sender, RoutedEventArgs e)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("no", typeof(int));
            dt.Columns.Add("field", typeof(string));
            dt.Columns.Add("columnname", typeof(string));
            dt.Columns.Add("fieldname", typeof(string));
            dt.Columns.Add("size", typeof(int));

            DataRow r1;

            // Kept rows are renumbered 1, 2, 3 as they are copied; the displayed number still
            // comes from the row position.
            int i = 1;
            try
            {
                // Does nothing without a grid selection, and exceptions are dropped silently, as
                // in the other list handlers.
                if (gridControl3.SelectedItem != null)
                {
                    string fieldname = ((gridControl3.GetFocusedRowCellValue("fieldname"))).ToString();

                    foreach (DataRow dr in _dtColumn.Rows)
                    {
                        if (fieldname == dr["fieldname"].ToString())
                        {
                            checkvalues(dr["fieldname"].ToString(), false);
                        }
                        else
                        {
                            r1 = dt.NewRow();
                            r1["no"] = i;
                            r1["field"] = dr["field"];
                            r1["columnname"] = dr["columnname"];
                            r1["fieldname"] = dr["fieldname"];
                            r1["size"] = dr["size"];
                            dt.Rows.Add(r1);
                            i++;
                        }
                    }

                    _dtColumn = dt;

                    gridControl3.ItemsSource = null;
                    gridControl3.ItemsSource = _dtColumn;
                    fieldvariable();
                }


            }
            catch
            {
                return;
            }
        }

        private void btnRight_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (listBoxEdit1.SelectedItem != null)
                {

                    DefaultColumnName col = (DefaultColumnName)listBoxEdit1.SelectedItem;
                    DataRow r1;

                    r1 = _dtColumn.NewRow();
                    // Stores the new row count, e.g. 3 for a table holding 2 rows, whereas the
                    // double-click path stores 0; either way the display renumbers.
                    r1["no"] = _dtColumn.Rows.Count + 1;
                    r1["field"] = col.Header;
                    r1["columnname"] = col.ActualHeader;
                    r1["fieldname"] = col.fieldname;
                    r1["size"] = Function.export_auditdata_GetSize(col.fieldname);
                    _dtColumn.Rows.Add(r1);

                    checkvalues(col.fieldname, true);

                    gridControl3.ItemsSource = null;
                    gridControl3.ItemsSource = _dtColumn;
                    fieldvariable();

                }
            }
            catch
            {
                return;
            }
        }

        private void btnLeftArrow_Click(object sender, RoutedEventArgs e)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("no", typeof(int));
            dt.Columns.Add("field", typeof(string));
            dt.Columns.Add("columnname", typeof(string));
            dt.Columns.Add("fieldname", typeof(string));
            dt.Columns.Add("size", typeof(int));
            try
            {
                // Clears the flag of each selected field, then replaces the table with an empty
                // one of the same schema, so the left list shows every field again.
                foreach (DataRow dr in _dtColumn.Rows)
                {   
                    checkvalues(dr["fieldname"].ToString(), false);
                }

                _dtColumn = dt;

                gridControl3.ItemsSource = null;
                gridControl3.ItemsSource = _dtColumn;

                fieldvariable();

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winExportAttScheduler.btnLeftArrow_Click", "winExportAttScheduler.btnLeftArrow_Click():", ex.ToString());
            }

        }

        private void btnRightArrow_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Adds one row for each item currently in the left list. fieldvariable replaces
                // _collection only after the loop, so the loop is not affected.
                foreach (DefaultColumnName col in _collection)
                {
                    DataRow r1;

                    r1 = _dtColumn.NewRow();
                    r1["no"] = 0;
                    r1["field"] = col.Header;
                    r1["columnname"] = col.ActualHeader;
                    r1["fieldname"] = col.fieldname;
                    r1["size"] = Function.export_auditdata_GetSize(col.fieldname);
                    _dtColumn.Rows.Add(r1);

                    checkvalues(col.fieldname, true);

                }

                gridControl3.ItemsSource = null;
                gridControl3.ItemsSource = _dtColumn;
                fieldvariable();

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winExportAttScheduler.btnRightArrow_Click", "winExportAttScheduler.btnRightArrow_Click():", ex.ToString());
            }

        }

        private void btnUpArrow_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                // The focused handle is used directly as the index into _dtColumn, so this relies
                // on the grid showing rows in table order.
                int nRow = gridControl3.View.FocusedRowHandle;

                if (nRow - 1 < 0)
                    return;

                DataRow rowToInsert = _dtColumn.Rows[nRow];
                // The values are copied into a new row because a removed DataRow is detached and
                // cannot be inserted again. Moving focus along keeps the same field selected for
                // the next click.
                DataRow copiedRow = _dtColumn.NewRow();
                copiedRow.ItemArray = rowToInsert.ItemArray;

                _dtColumn.Rows.Remove(rowToInsert);
                _dtColumn.Rows.InsertAt(copiedRow, nRow - 1);

                gridControl3.View.FocusedRowHandle = nRow - 1;


            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winExportAttScheduler.btnUpArrow_Click", "winExportAttScheduler.btnUpArrow_Click():", ex.ToString());
            }
        }

        private void btnDownArrow_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                int nRow = gridControl3.View.FocusedRowHandle;

                // Returns at the last row; e.g. with 3 rows and focus on index 2, 3 > 2 ends the
                // move.
                if (nRow + 1 > _dtColumn.Rows.Count - 1)
                    return;

                DataRow rowToInsert = _dtColumn.Rows[nRow];
                DataRow copiedRow = _dtColumn.NewRow();
                copiedRow.ItemArray = rowToInsert.ItemArray;

                _dtColumn.Rows.Remove(rowToInsert);
                _dtColumn.Rows.InsertAt(copiedRow, nRow + 1);

                gridControl3.View.FocusedRowHandle = nRow + 1;


            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "winExportAttScheduler.rowDownGrid_Click", "winExportAttScheduler.rowDownGrid_Click()", ex.ToString());
            }
        }


        #endregion

        #region ##### Tab - 2 #####

        private void txtExportFormat_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Any edit hides the verify result, so closing without verifying again saves code "2".
            tblResult.Visibility = Visibility.Hidden;
        }

        private void btnVerify_Click(object sender, RoutedEventArgs e)
        {
            if (txtExportFormat.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please Enter Format"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            string resultMessage = string.Empty;
            bool verifyresult = false;
            try
            {
                // A failed check reads e.g. "Invalid ( :DD , MM". The result is shown even if
                // verification throws, with whatever text it held before.
                verifyresult = VerifyExportFormat(ref resultMessage);
                if (verifyresult)
                    tblResult.Text = clsFuncs.PopulateMultilangual("Valid");
                else
                    tblResult.Text = clsFuncs.PopulateMultilangual("Invalid") + " ( :" + resultMessage;

                IsExportoutputfield = verifyresult;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Format Verify", "winExportAttScheduler.btnVerify_Click():\r\n", ex.ToString());
            }

            tblResult.Visibility = Visibility.Visible;


        }

        #endregion
    }
}
