/*
 * Wraps a combo box whose drop-down holds a DevExpress grid of check-box rows, so the user can
 * pick several items and see the choice as text. A loader method fills a DataTable, renames its
 * first columns to Column1 and Column2, adds a Boolean check column, and binds it to the grid.
 * Each loader also records the row count and the label to show when every row is checked. Row
 * clicks, the header check box and key-plus-click gestures flip the flags and keep the header in
 * step through SetHeaderChecked, which swaps in a new header template each time. When the
 * drop-down closes, the checked rows are read back into ListSelected and the combo text; a full
 * selection shows the default label and leaves ListSelected empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using System.Windows;

namespace Ingress.Resources
{
    public partial class MultiSelectComboBoxControl : UserControl
    {
        #region Local Variable

        /// <summary>
        /// Row count of the table last bound by a loader. A close or click that finds this many
        /// checked rows treats it as everything selected and empties ListSelected. With an empty
        /// table it is 0, so zero checked rows also counts as all.
        /// </summary>
        private int FROM_SEA_Count = 0;
        /// <summary>
        /// controlKey holds the name of the key currently down on the grid (Key.ToString(), for
        /// example "Space"); KeyDown sets it and KeyUp empties it. sDesignationListOut keeps the
        /// last non-empty comma-joined text built at drop-down close, so an empty result can be
        /// restored from it.
        /// </summary>
        private string controlKey = string.Empty, sDesignationListOut = string.Empty;
        /// <summary>
        /// Copy of the last non-empty ListSelected from a drop-down close. A later close that finds
        /// nothing checked restores ListSelected from it or uses it for the display text.
        /// </summary>
        private List<string> lsDesignation = new List<string>();
        /// <summary>
        /// sDefaultText is the label shown when all rows are checked; every loader and SetValue set
        /// it. sDisplayMember switches how the close handler formats text, with "ListSelected"
        /// routing through the report display-format functions.
        /// </summary>
        string sDefaultText = string.Empty, sDisplayMember = string.Empty;
        /// <summary>
        /// Device table kept by the GetDevice and GetDeviceIngressus loaders so it outlives the
        /// call; its check column is Column3.
        /// </summary>
        DataTable dtDevice = null;
        /// <summary>
        /// Device table from GetDeviceID. Here Column3 holds a third source column, and the check
        /// flags live in the added Column4.
        /// </summary>
        DataTable dtDeviceIDSN = null;

        #endregion

        #region Method

        public MultiSelectComboBoxControl()
        {
            // Builds cbo, dg and column1 to column3 from the markup. Every loader, handler and
            // property touches them, so none may run before this.
            InitializeComponent();
        }

        /// <summary>
        /// Delete Textbox Key
        /// On ComboboxEdit
        /// </summary>
        public void PART_EditableTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Key Delete if Popup is open
            Popup popup = this.cbo_PopUp;
            // Both parts are looked up in the combo's applied template on each access, so the
            // template must be applied before this handler runs.
            TextBox txt = this.cbo_EditableTextBox;
            // Clearing only while the popup is open keeps typed text out of the box during
            // selection; cbo_DropDownClosed sets the text after closing.
            if (popup.IsOpen)
                txt.Text = "";
        }

        /// <summary>
        /// Check Tick For Row
        /// </summary>
        public void chkItem_Click(object sender, RoutedEventArgs e)
        {
            // Reads the focused row, which is the row whose check box was clicked. Column3 holds
            // its check flag and is converted through clsCommon.ToBoolean.
            string sColumn1 = (dg.GetFocusedRowCellValue("Column1")).ToString();
            bool isChecked = AppLib.lib.clsCommon.ToBoolean(dg.GetFocusedRowCellValue("Column3"));
            // Updates the header check box: a checked row re-evaluates all rows, and an unchecked
            // one unticks the header at once.
            ProcessItem(isChecked, sColumn1);
            // Commits the cell editor's value so the DataTable holds this click before the Select
            // below runs.
            dg.View.CommitEditing();
            // Workcode -- Start
            if (sDisplayMember == "Workcode")
            {
                DataTable dt = dg.ItemsSource as DataTable;
                // Column3 is Boolean, so the filter string 'True' is converted and matches checked
                // rows only.
                DataRow[] arrDR = dt.Select("Column3='True'");
                int i = 0;
                ListSelected.Clear();
                foreach (DataRow dr in arrDR)
                {
                    // i counts checked rows; dr[0] is the first column, renamed Column1 by the
                    // loader.
                    i++;
                    ListSelected.Add(dr[0].ToString());
                }
                cbo.Text = null;
                // Example with 6 rows: 6 checked clears ListSelected, so all means no filter. 0
                // checked restores the copy saved at the last close. Any other count keeps the
                // checked Column1 values.
                if (FROM_SEA_Count == i)
                    ListSelected.Clear();
                else if (i == 0)
                    ListSelected = lsDesignation.ToList();
            }
            // Work Code -- End
        }

        /// <summary>
        /// Allow Click To Check All In Header Column
        /// </summary>
        public void chkSelectAll_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Preview mouse-down runs before the header check box toggles, so IsChecked still
            // holds the old state and its negation is the state to apply. IsChecked must not be
            // null, because .Value is read.
            CheckEdit chkHeader = sender as CheckEdit;
            SetControlCheckStatus(dg.ItemsSource as DataTable, !chkHeader.IsChecked.Value);
        }

        /// <summary>
        /// After Close Popup Show on Textbox
        /// </summary>
        public void cbo_DropDownClosed(object sender, EventArgs e)
        {
            // The handler rebuilds ListSelected from the checked rows, sets the combo text and
            // tooltip, and saves the result. If the text ends up empty, it falls back to the saved
            // selection or checks every row.
            int count = 0;
            StringBuilder sb = new StringBuilder();
            // The grid must be bound to a DataTable with Column1, Column2 and a Boolean Column3. A
            // fresh ListSelected replaces the old list instance.
            DataTable dt = dg.ItemsSource as DataTable;
            ListSelected = new List<string>();
            DataRow[] dr = dt.Select("Column3='True'");
            foreach (DataRow drCurrent in dr)
            {
                // sb collects display keys from Column1, each followed by a comma, while
                // ListSelected collects Column2 values. Example: rows "2" and "3" checked give sb
                // "2,3," and count 2.
                sb.Append(drCurrent["Column1"].ToString() + ",");
                count += 1;
                ListSelected.Add(drCurrent["Column2"].ToString()); // Get Value
            }
            // The text is blanked first so the branches below decide it, and the empty-text
            // fallback further down can detect a result that produced no text.
            cbo.Text = null;
            // Everything checked: show the default text and clear ListSelected. sb is replaced
            // with the default text so that label is saved below as the all-selected marker.
            if (FROM_SEA_Count == count)
            {
                cbo.Text = sDefaultText;
                cbo.ToolTip = null;
                ListSelected.Clear();
                sb.Clear();
                sb.Append(sDefaultText);
            }
            else
            {
                // Drops the trailing comma, so "2,3," becomes "2,3". With count 0, sb is empty and
                // stays empty.
                if (sb.Length > 0 && count != 0)
                    sb.Remove(sb.Length - 1, 1);

                // Designation mode formats ListSelected through the report display functions for
                // text and tooltip; other modes show the comma-joined Column1 keys.
                if (sDisplayMember == "ListSelected")
                {
                    cbo.Text = AppLib.Data.Function.Report_tbDisplayFormat_Text(ListSelected);
                    cbo.ToolTip = AppLib.Data.Function.Report_tbDisplayFormat_List(ListSelected);
                }
                else
                {
                    cbo.Text = sb.ToString();
                    cbo.ToolTip = null;
                }
            }
            // For Save
            if (sb.ToString() != "")
                sDesignationListOut = sb.ToString();
            // For Save
            if (ListSelected.Count != 0)
                lsDesignation = ListSelected.ToList();

            // If Cleared From IsEdited then set Default but not show in Design
            if (cbo.Text == "")
            {
                // sDesignationListOut and lsDesignation were only overwritten above when
                // non-empty. Here they still hold the last real selection, or the default text
                // when that selection was all rows.
                if (sDesignationListOut != "")
                {
                    // A saved all-selected marker means the last real choice was everything, so
                    // every row is rechecked and the header is ticked.
                    if (sDesignationListOut == sDefaultText)
                    {
                        cbo.Text = sDefaultText;
                        cbo.ToolTip = null;
                        foreach (DataRow drCurrent in dt.Rows)
                            drCurrent["Column3"] = true;
                        SetHeaderChecked(true);
                    }
                    else
                    {
                        // Otherwise the previous display is restored: from the saved list copy in
                        // designation mode, or from the saved key string.
                        if (sDisplayMember == "ListSelected")
                        {
                            if (lsDesignation.Count == 0)
                            {
                                cbo.Text = sDefaultText;
                                cbo.ToolTip = null;
                            }
                            else
                            {
                                cbo.Text = AppLib.Data.Function.Report_tbDisplayFormat_Text(lsDesignation);
                                cbo.ToolTip = AppLib.Data.Function.Report_tbDisplayFormat_List(lsDesignation);
                            }
                        }
                        else
                        {
                            cbo.Text = sDesignationListOut;
                            cbo.ToolTip = null;
                        }
                        // Check
                        string[] sArr = sDesignationListOut.Split(',');
                        // Rechecks every row whose Column1 equals one of the saved keys; example:
                        // saved "2,3" rechecks rows "2" and "3". Rows not in the list keep their
                        // current flag.
                        foreach (DataRow dr1 in dt.Rows)
                        {
                            foreach (var value in sArr)
                            {
                                if (dr1["Column1"].ToString() == value)
                                {
                                    dr1["Column3"] = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Nothing checked and nothing saved: this counts as all selected, so every row
                    // is checked and the default text is shown.
                    if (count == 0)
                    {
                        cbo.Text = sDefaultText;
                        foreach (DataRow drCurrent in dt.Rows)
                            drCurrent["Column3"] = true;
                        SetHeaderChecked(true);
                    }
                }
            }
        }

        /// <summary>
        /// Remember Pressed Key
        /// </summary>
        public void dg_KeyDown(object sender, KeyEventArgs e)
        {
            // Stores the key name so dg_MouseDown can tell a key-plus-click gesture from a plain
            // click.
            controlKey = e.Key.ToString();
        }

        /// <summary>
        /// Clearing on release means a click with no key held leaves the rows alone in
        /// dg_MouseDown.
        /// </summary>
        public void dg_KeyUp(object sender, KeyEventArgs e)
        {
            controlKey = string.Empty;
        }

        /// <summary>
        /// Allow Multiple Row To Check
        /// </summary>
        public void dg_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Runs only while a key is held; a plain click changes nothing. Any exception is
                // ignored by the empty catch below, and the grid is left as it stands.
                if (controlKey != string.Empty)
                {
                    // BeginDataUpdate and EndDataUpdate batch the cell changes so the grid
                    // refreshes once.
                    dg.BeginDataUpdate();
                    int intRow = dg.View.FocusedRowHandle;
                    int intRowCount = 0;
                    bool isChecked = AppLib.lib.clsCommon.ToBoolean(dg.GetFocusedRowCellValue("Column3"));
                    // Space or Return toggles only the focused row's flag.
                    if (controlKey == "Space" || controlKey == "Return")
                    {
                        dg.SetFocusedRowCellValue("Column3", !isChecked); // Toggle If SpaceBar or Return Key
                    }
                    else if (controlKey == "A" || controlKey == "NumPad0")
                    {
                        // A or NumPad0 first unchecks every visible data row, skipping group rows,
                        // then checks the grid's selected rows. The check marks then match the
                        // selection; example: 10 rows with 3 selected leave 3 checked.
                        for (int i = 0; i < dg.VisibleRowCount; i++)
                        {
                            int rowHandle = dg.GetRowHandleByVisibleIndex(i);
                            if (!dg.IsGroupRowHandle(rowHandle))
                                dg.SetCellValue(rowHandle, "Column3", false);
                        }
                        foreach (DataRowView row in dg.SelectedItems)
                        {
                            row["Column3"] = true;
                            intRowCount = intRowCount + 1;
                        }
                    }
                    dg.EndDataUpdate();
                    dg.View.CommitEditing();
                    dg.Focus();
                    // The header ends up ticked only if every row is now checked.
                    ChangeGridHeaderState();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Change the Header of Grid - Manual
        /// </summary>
        public void SetHeaderChecked(bool status)
        {
            // Get Header And Replace
            dg.Columns[0].HeaderTemplate = Ingress.Defines.CreateCheckEditTemplate(status, chkSelectAll_PreviewMouseLeftButtonDown);
        }

        /// <summary>
        /// Change the Check according to param status
        /// </summary>
        public void SetControlCheckStatus(DataTable dt, bool status)
        {
            try
            {
                // Sets every row's Column3 to status, then rebinds and refreshes the grid so the
                // check boxes redraw, and commits any open edit. The header template is not
                // touched here.
                if (status)
                {
                    foreach (DataRow dr in dt.Rows)
                        dr["Column3"] = true;
                }
                else
                {
                    foreach (DataRow dr in dt.Rows)
                        dr["Column3"] = false;
                }
                dg.ItemsSource = dt;
                dg.RefreshData();
                dg.View.CommitEditing();
                dg.Focus();
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box rather than rethrown.
                MainWindow.ShowMessageBox(ex.ToString(), MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Check If Satified then Check Header If Unsatified UnCheck Header
        /// </summary>
        public void ProcessItem(bool isChecked, string sColumn1)
        {
            // A checked row may complete the set, so all rows are counted. An unchecked row means
            // not all are checked, so the header is unticked without counting.
            if (isChecked && sColumn1 != null)
            {
                ChangeGridHeaderState();
            }
            else
            {
                // Change the Header when diff - Manual
                SetHeaderChecked(false);
            }
        }

        /// <summary>
        /// Change GridHeader State
        /// </summary>
        public void ChangeGridHeaderState()
        {
            // Exceptions are ignored, including the one from Select when the grid is not bound to
            // a DataTable and dt is null.
            try
            {
                DataTable dt = dg.ItemsSource as DataTable;
                // Example: 6 rows with 6 checked tick the header, and 5 checked untick it. An
                // empty table unticks it because of the Rows.Count check.
                DataRow[] arrDR = dt.Select("Column3='True'");
                SetHeaderChecked((arrDR.Length == dt.Rows.Count) && dt.Rows.Count != 0); // Change header according to Checked Row Count
                dg.View.CommitEditing();
                dg.Focus();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Verification Type
        /// </summary>
        public void GetCheckType()
        {
            try
            {
                // This is the all-selected label for this list. The combo first shows the
                // VerifyType caption, until the first close replaces it.
                sDefaultText = AppLib.lib.clsFuncs.PopulateMultilangual("Primary(1)");

                // Set Normal Width
                this.cbo.Width = 150;
                this.cbo.MinWidth = 150;

                // A fixed list of six codes in Column1 with translated names in Column2, all
                // starting checked, so FROM_SEA_Count becomes 6.
                DataTable dt = new DataTable();
                dt.Columns.Add("Column1", typeof(string));
                dt.Columns.Add("Column2", typeof(string));
                dt.Columns.Add("Column3", typeof(bool));

                dt.Rows.Add("2", AppLib.lib.clsFuncs.PopulateMultilangual("Checking"), true);
                dt.Rows.Add("3", AppLib.lib.clsFuncs.PopulateMultilangual("CheckOut"), true);
                dt.Rows.Add("4", AppLib.lib.clsFuncs.PopulateMultilangual("OverTimeIn"), true);
                dt.Rows.Add("5", AppLib.lib.clsFuncs.PopulateMultilangual("OverTimeOut"), true);
                dt.Rows.Add("100", AppLib.lib.clsFuncs.PopulateMultilangual("Card"), true);
                dt.Rows.Add("101", AppLib.lib.clsFuncs.PopulateMultilangual("Fingerprint"), true);

                // To Compare Row Count Later To Check For Select All
                FROM_SEA_Count = dt.Rows.Count;

                // column1 and column2 are bound to the table's column names, and captions go on
                // grid columns 1 and 2.
                this.column1.FieldName = "Column1";
                this.column2.FieldName = "Column2";
                this.dg.Columns[1].Header = AppLib.lib.clsFuncs.PopulateMultilangual("Code");
                this.dg.Columns[2].Header = AppLib.lib.clsFuncs.PopulateMultilangual("VerifyType");

                // The grid is bound only after the table is complete, so it reads all rows and
                // flags at once.
                this.dg.ItemsSource = dt;
                this.dg.RefreshData();

                cbo.Text = AppLib.lib.clsFuncs.PopulateMultilangual("VerifyType");
            }
            catch
            {

            }
        }

        /// <summary>
        /// Verification Type
        /// </summary>
        public void GetVerifyType()
        {
            try
            {
                // Same setup as GetCheckType but with 23 codes, "1" to "23", whose names join
                // translated parts with slashes; FROM_SEA_Count becomes 23.
                sDefaultText = AppLib.lib.clsFuncs.PopulateMultilangual("AllType");

                // Set Normal Width
                this.cbo.Width = 150;
                this.cbo.MinWidth = 150;

                DataTable dt = new DataTable();
                dt.Columns.Add("Column1", typeof(string));
                dt.Columns.Add("Column2", typeof(string));
                dt.Columns.Add("Column3", typeof(bool));

                dt.Rows.Add("1", AppLib.lib.clsFuncs.PopulateMultilangual("Fix") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Check_In") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Check_Out"), true);
                dt.Rows.Add("2", AppLib.lib.clsFuncs.PopulateMultilangual("System"), true);
                dt.Rows.Add("3", AppLib.lib.clsFuncs.PopulateMultilangual("Checking"), true);
                dt.Rows.Add("4", AppLib.lib.clsFuncs.PopulateMultilangual("CheckOut"), true);
                dt.Rows.Add("5", AppLib.lib.clsFuncs.PopulateMultilangual("Card"), true);

                dt.Rows.Add("6", AppLib.lib.clsFuncs.PopulateMultilangual("Fix") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("OT_start"), true);
                dt.Rows.Add("7", AppLib.lib.clsFuncs.PopulateMultilangual("Fix") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("OT_end"), true);
                dt.Rows.Add("8", AppLib.lib.clsFuncs.PopulateMultilangual("Card") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Check_In"), true);
                dt.Rows.Add("9", AppLib.lib.clsFuncs.PopulateMultilangual("Card") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Check_Out"), true);
                dt.Rows.Add("10", AppLib.lib.clsFuncs.PopulateMultilangual("Fingerprint") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Check_In"), true);
                dt.Rows.Add("11", AppLib.lib.clsFuncs.PopulateMultilangual("Fingerprint") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Check_Out"), true);
                dt.Rows.Add("12", AppLib.lib.clsFuncs.PopulateMultilangual("Card") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Fingerprint"), true);

                dt.Rows.Add("13", AppLib.lib.clsFuncs.PopulateMultilangual("Fix") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Card") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Fingerprint"), true);
                dt.Rows.Add("14", AppLib.lib.clsFuncs.PopulateMultilangual("Card") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Checkin_Shift1") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Checkout_Shift1"), true);
                dt.Rows.Add("15", AppLib.lib.clsFuncs.PopulateMultilangual("Fingerprint") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Checkin_Shift1") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Checkout_Shift1"), true);

                dt.Rows.Add("16", AppLib.lib.clsFuncs.PopulateMultilangual("Fingerprint"), true);

                dt.Rows.Add("17", AppLib.lib.clsFuncs.PopulateMultilangual("Card") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Checkin_Shift2"), true);
                dt.Rows.Add("18", AppLib.lib.clsFuncs.PopulateMultilangual("Card") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Checkout_Shift2"), true);
                dt.Rows.Add("19", AppLib.lib.clsFuncs.PopulateMultilangual("Fingerprint") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Checkin_Shift2"), true);

                dt.Rows.Add("20", AppLib.lib.clsFuncs.PopulateMultilangual("Card") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Checkin_Shift3") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Checkout_Shift3"), true);
                dt.Rows.Add("21", AppLib.lib.clsFuncs.PopulateMultilangual("Fingerprint") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Checkin_Shift3") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Checkout_Shift3"), true);

                dt.Rows.Add("22", AppLib.lib.clsFuncs.PopulateMultilangual("Fingerprint") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Checkout_Shift2"), true);

                dt.Rows.Add("23", AppLib.lib.clsFuncs.PopulateMultilangual("Fix") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Checkin_Shift2") + "/" + AppLib.lib.clsFuncs.PopulateMultilangual("Checkout_Shift2"), true);

                // To Compare Row Count Later To Check For Select All
                FROM_SEA_Count = dt.Rows.Count;

                this.column1.FieldName = "Column1";
                this.column2.FieldName = "Column2";

                this.dg.Columns[1].Header = AppLib.lib.clsFuncs.PopulateMultilangual("Code");
                this.dg.Columns[2].Header = AppLib.lib.clsFuncs.PopulateMultilangual("VerifyType");

                this.dg.ItemsSource = dt;
                this.dg.RefreshData();

                cbo.Text = AppLib.lib.clsFuncs.PopulateMultilangual("VerifyType");
            }
            catch
            {

            }
        }

        /// <summary>
        /// Work Code Type
        /// </summary>
        public void GetWorkcode()
        {
            try
            {
                sDefaultText = AppLib.lib.clsFuncs.PopulateMultilangual("AllCode");

                // Set Normal Width
                this.cbo.Width = 150;
                this.cbo.MinWidth = 150;

                DataTable dt = new DataTable();
                dt = AppLib.Data.Function.Workcode();

                // Work codes come from the data layer. The added Boolean Column3 defaults to true,
                // which gives every loaded row a checked flag, so the list starts all selected.
                DataColumn dc = new DataColumn("Column3"); // Add Surplus Column - 1
                dc.DataType = typeof(bool);
                dc.DefaultValue = true;
                dt.Columns.Add(dc);

                // Renaming the first two source columns lets the grid bindings and the handlers'
                // Column1 and Column2 lookups work whatever the source names were. The source must
                // have at least two columns.
                dt.Columns[0].ColumnName = "Column1";
                dt.Columns[1].ColumnName = "Column2";

                // To Compare Row Count Later To Check For Select All
                FROM_SEA_Count = dt.Rows.Count;

                this.column1.FieldName = "Column1";
                this.column2.FieldName = "Column2";

                this.dg.Columns[1].Header = AppLib.lib.clsFuncs.PopulateMultilangual("Code");
                this.dg.Columns[2].Header = AppLib.lib.clsFuncs.PopulateMultilangual("Workcode");

                this.dg.ItemsSource = dt;
                this.dg.RefreshData();

                cbo.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Workcode");
            }
            catch
            {

            }
        }

        /// <summary>
        /// Designation Type
        /// </summary>
        public void GetDesignation(string sDesignationList)
        {
            try
            {
                // Resets the selection list so a selection from an earlier load does not carry
                // over.
                ListSelected = new List<string>();

                sDefaultText = AppLib.lib.clsFuncs.PopulateMultilangual("AllDesignation");
                cbo.Text = AppLib.lib.clsFuncs.PopulateMultilangual("AllDesignation");
                cbo.ToolTip = null;

                // Define Min Width
                cbo.MinWidth = 150;
                cbo.HorizontalAlignment = HorizontalAlignment.Stretch;
                // Designation mode: the close handler formats text and tooltip from ListSelected.
                sDisplayMember = "ListSelected";
                using (DataTable dt = AppLib.Data.Function.GetDesignation())
                {
                    // To Compare Row Count Later To Check For Select All
                    FROM_SEA_Count = dt.Rows.Count;

                    DataColumn dc = new DataColumn("Column3"); // Add Surplus Column - 1
                    dc.DataType = typeof(bool);
                    // Default false, so rows start unchecked and only the rules below check them.
                    dc.DefaultValue = false;
                    dt.Columns.Add(dc);

                    dt.Columns[0].ColumnName = "Column1";
                    this.column1.FieldName = "Column1";
                    this.column1.Header = AppLib.lib.clsFuncs.PopulateMultilangual("Designation");
                    this.column1.Width = 200;
                    this.column2.Visible = false;

                    // Blank input means everything: all rows are checked and the header ticked,
                    // the default text stays in the combo, and ListSelected stays empty.
                    if (string.IsNullOrWhiteSpace(sDesignationList))
                    {
                        SetHeaderChecked(true);
                        foreach (DataRow dr in dt.Rows)
                            dr["Column3"] = true;
                    }
                    else
                    {
                        SetHeaderChecked(false);
                        string[] arrSDesignationList = sDesignationList.Split(',');
                        foreach (var designation in arrSDesignationList)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                // Each list entry is compared, ignoring case, with the row's
                                // first-column value wrapped as quote, value, quote, close
                                // parenthesis, semicolon. Example: row "Manager" matches the entry
                                // "'Manager');" but not "Manager". The first matching row is
                                // checked and added, then the inner loop stops.
                                string rowText = "'" + dr[0].ToString() + "');";
                                if (rowText.Equals(designation, StringComparison.OrdinalIgnoreCase))
                                {
                                    dr["Column3"] = true;
                                    ListSelected.Add(dr[0].ToString());
                                    break;
                                }
                            }
                        }
                        // Text and tooltip come from the matched names only; unmatched entries add
                        // nothing.
                        cbo.Text = AppLib.Data.Function.Report_tbDisplayFormat_Text(ListSelected);
                        cbo.ToolTip = AppLib.Data.Function.Report_tbDisplayFormat_List(ListSelected);
                    }
                    this.dg.ItemsSource = dt;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Device Type
        /// </summary>
        public void GetDeviceID(string sDeviceSelected)
        {
            try
            {
                // A fresh ListSelected, filled below with Column1 of the matched devices.
                ListSelected = new List<string>();

                sDefaultText = AppLib.lib.clsFuncs.PopulateMultilangual("AllDevice");

                // Set Normal Width
                this.cbo.Width = 150;
                this.cbo.MinWidth = 150;

                dtDeviceIDSN = new DataTable();
                dtDeviceIDSN = AppLib.Data.Function.DeviceID();

                // Column4 is the check flag here because the source supplies three columns,
                // renamed Column1 to Column3 below. Its default of true starts every row checked.
                DataColumn dc = new DataColumn("Column4"); // Add Surplus Column - 1
                dc.DataType = typeof(bool);
                dc.DefaultValue = true;
                dtDeviceIDSN.Columns.Add(dc);

                dtDeviceIDSN.Columns[0].ColumnName = "Column1";
                dtDeviceIDSN.Columns[1].ColumnName = "Column2";
                dtDeviceIDSN.Columns[2].ColumnName = "Column3";

                // To Compare Row Count Later To Check For Select All
                FROM_SEA_Count = dtDeviceIDSN.Rows.Count;

                this.column1.FieldName = "Column1";
                this.column2.FieldName = "Column2";
                // column3 is bound to the flag column Column4 and hidden.
                this.column3.FieldName = "Column4";

                this.column1.Width = 200;
                this.column2.Width = 100;

                this.column3.Visible = false;

                // Any value other than "All" is read as a comma list of device serials. Every flag
                // is cleared, then only rows matched by the filter are checked. The argument must
                // not be null, since Trim is called on it.
                if (sDeviceSelected != "All")
                {
                    foreach (DataRow drSelect in dtDeviceIDSN.Rows)
                    {
                        drSelect[3] = false;
                    }

                    string sDeviceIDFil = "InSNList in (" ;
                    string[] sDeviceIDArr = sDeviceSelected.Trim().Split(',');
                    foreach (var deviceID in sDeviceIDArr)
                    {
                        // Each serial is trimmed and its single quotes doubled to fit the
                        // DataTable expression syntax.
                        sDeviceIDFil = sDeviceIDFil + "'" + deviceID.Trim().Replace("'", "''") + "',";
                    }

                    // Remove Last Comma
                    sDeviceIDFil = AppLib.lib.clsCommon.RemoveLastChar(sDeviceIDFil, 1);

                    sDeviceIDFil += ")";

                    // Filters on a column named InSNList, which the loaded table must contain.
                    // Example: "A1, B2" gives "InSNList in ('A1','B2')".
                    DataRow[] drSelector = dtDeviceIDSN.Select("" + sDeviceIDFil);

                    StringBuilder sb = new StringBuilder();

                    // Matched rows are checked, and their Column1 values are added to ListSelected
                    // and joined with commas for the combo text.
                    foreach (DataRow dr in drSelector)
                    {
                        dr[3] = true;
                        ListSelected.Add(dr[0].ToString());
                        sb.Append(dr[0]).Append(",");
                    }

                    string sDisplayDevice = sb.ToString();

                    sDisplayDevice = AppLib.lib.clsCommon.RemoveLastChar(sDisplayDevice, 1);

                    cbo.Text = sDisplayDevice;
                }


                this.dg.Columns[1].Header = AppLib.lib.clsFuncs.PopulateMultilangual("DeviceName");
                this.dg.Columns[2].Header = AppLib.lib.clsFuncs.PopulateMultilangual("DeviceSN"); ;

                this.dg.ItemsSource = dtDeviceIDSN;
                this.dg.RefreshData();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Door Excluding IngressusMatch
        /// </summary>
        public void GetDevice(string sDeviceIn, int iDefaultText = 1)
        {
            try
            {

                // iDefaultText picks the all-selected label: 1, the default, gives AllDoor, while
                // 0 and any other value give AllDevice.
                switch (iDefaultText)
                {
                    case 0:
                        sDefaultText = AppLib.lib.clsFuncs.PopulateMultilangual("AllDevice");
                        break;
                    case 1:
                        sDefaultText = AppLib.lib.clsFuncs.PopulateMultilangual("AllDoor");
                        break;
                    default:
                        sDefaultText = AppLib.lib.clsFuncs.PopulateMultilangual("AllDevice");
                        break;
                }

                // Set Normal Width
                this.cbo.Width = 90;
                this.cbo.MinWidth = 90;

                dtDevice = new DataTable();
                // The device list comes from the data layer; the added Column3 defaults to true,
                // so all rows start checked.
                dtDevice = AppLib.Data.Function.Device();

                DataColumn dc = new DataColumn("Column3"); // Add Surplus Column - 1
                dc.DataType = typeof(bool);
                dc.DefaultValue = true;
                dtDevice.Columns.Add(dc);

                dtDevice.Columns[0].ColumnName = "Column1";
                dtDevice.Columns[1].ColumnName = "Column2";

                // To Compare Row Count Later To Check For Select All
                FROM_SEA_Count = dtDevice.Rows.Count;

                this.column1.FieldName = "Column1";
                this.column2.FieldName = "Column2";

                this.column1.Width = 200;
                this.column2.Visible = false;

                // Same filtering as GetDeviceID but on a column named InIDList, with the combo
                // text built from the matched rows' Column1. ListSelected is not filled here.
                if (sDeviceIn != "All")
                {
                    foreach (DataRow drSelect in dtDevice.Rows)
                    {
                        drSelect["Column3"] = false;
                    }

                    string sDeviceFil = "InIDList in (";
                    string[] sDeviceArr = sDeviceIn.Trim().Split(',');
                    foreach (var device in sDeviceArr)
                    {
                        // Example: " 7,8 " is trimmed and split into 7 and 8, giving "InIDList in
                        // ('7','8')" once the last comma is removed and the parenthesis closed.
                        sDeviceFil = sDeviceFil + "'" + device.Trim().Replace("'", "''") + "',";
                    }

                    // Remove Last Comma
                    sDeviceFil = AppLib.lib.clsCommon.RemoveLastChar(sDeviceFil, 1);

                    sDeviceFil += ")";

                    DataRow[] drSelector = dtDevice.Select("" + sDeviceFil);

                    StringBuilder sb = new StringBuilder();

                    foreach (DataRow dr in drSelector)
                    {
                        dr["Column3"] = true;
                        sb.Append(dr["Column1"]).Append(",");
                    }

                    string sDisplayDevice = sb.ToString();

                    sDisplayDevice = AppLib.lib.clsCommon.RemoveLastChar(sDisplayDevice, 1);

                    cbo.Text = sDisplayDevice;
                }

                this.dg.Columns[1].Header = AppLib.lib.clsFuncs.PopulateMultilangual("Device");

                this.dg.ItemsSource = dtDevice;
                this.dg.RefreshData();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Door Excluding IngressusMatch - For QueueList
        /// </summary>
        public void GetDevice(string sSelectedDevice, string sDeviceIn)
        {
            try
            {
                // Queue-list variant: the label here is AllDoor, and the device table is loaded
                // for sSelectedDevice. The remaining steps match the other GetDevice overload.
                sDefaultText = AppLib.lib.clsFuncs.PopulateMultilangual("AllDoor");

                // Set Normal Width
                this.cbo.Width = 90;
                this.cbo.MinWidth = 90;

                dtDevice = new DataTable();
                dtDevice = AppLib.Data.Function.Device(sSelectedDevice);

                DataColumn dc = new DataColumn("Column3"); // Add Surplus Column - 1
                dc.DataType = typeof(bool);
                dc.DefaultValue = true;
                dtDevice.Columns.Add(dc);

                dtDevice.Columns[0].ColumnName = "Column1";
                dtDevice.Columns[1].ColumnName = "Column2";

                // To Compare Row Count Later To Check For Select All
                FROM_SEA_Count = dtDevice.Rows.Count;

                this.column1.FieldName = "Column1";
                this.column2.FieldName = "Column2";

                this.column1.Width = 200;
                this.column2.Visible = false;

                if (sDeviceIn != "All")
                {
                    foreach (DataRow drSelect in dtDevice.Rows)
                    {
                        drSelect["Column3"] = false;
                    }

                    string sDeviceFil = "InIDList in (";
                    string[] sDeviceArr = sDeviceIn.Trim().Split(',');
                    foreach (var device in sDeviceArr)
                    {
                        sDeviceFil = sDeviceFil + "'" + device.Trim().Replace("'", "''") + "',";
                    }

                    // Remove Last Comma
                    sDeviceFil = AppLib.lib.clsCommon.RemoveLastChar(sDeviceFil, 1);

                    sDeviceFil += ")";

                    DataRow[] drSelector = dtDevice.Select("" + sDeviceFil);

                    StringBuilder sb = new StringBuilder();

                    foreach (DataRow dr in drSelector)
                    {
                        dr["Column3"] = true;
                        sb.Append(dr["Column1"]).Append(",");
                    }

                    string sDisplayDevice = sb.ToString();

                    sDisplayDevice = AppLib.lib.clsCommon.RemoveLastChar(sDisplayDevice, 1);

                    cbo.Text = sDisplayDevice;
                }

                this.dg.Columns[1].Header = AppLib.lib.clsFuncs.PopulateMultilangual("DoorName");

                this.dg.ItemsSource = dtDevice;
                this.dg.RefreshData();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Door Excluding IngressusMatch For Ingressus Only - Dont Combine both
        /// </summary>
        public void GetDeviceIngressus(string sDeviceIn, int iDefaultText = 1)
        {
            try
            {

                // Same label choice as GetDevice, except that 1 gives AllGate.
                switch (iDefaultText)
                {
                    case 0:
                        sDefaultText = AppLib.lib.clsFuncs.PopulateMultilangual("AllDevice");
                        break;
                    case 1:
                        sDefaultText = AppLib.lib.clsFuncs.PopulateMultilangual("AllGate");
                        break;
                    default:
                        sDefaultText = AppLib.lib.clsFuncs.PopulateMultilangual("AllDevice");
                        break;
                }

                // Set Normal Width
                this.cbo.Width = 90;
                this.cbo.MinWidth = 90;

                dtDevice = new DataTable();
                // The table comes from GetDeviceIngressusAll; the column renaming, filtering and
                // binding that follow mirror GetDevice.
                dtDevice = AppLib.Data.Function.GetDeviceIngressusAll();

                DataColumn dc = new DataColumn("Column3"); // Add Surplus Column - 1
                dc.DataType = typeof(bool);
                dc.DefaultValue = true;
                dtDevice.Columns.Add(dc);

                dtDevice.Columns[0].ColumnName = "Column1";
                dtDevice.Columns[1].ColumnName = "Column2";

                // To Compare Row Count Later To Check For Select All
                FROM_SEA_Count = dtDevice.Rows.Count;

                this.column1.FieldName = "Column1";
                this.column2.FieldName = "Column2";

                this.column1.Width = 200;
                this.column2.Visible = false;

                if (sDeviceIn != "All")
                {
                    foreach (DataRow drSelect in dtDevice.Rows)
                    {
                        drSelect["Column3"] = false;
                    }

                    string sDeviceFil = "InIDList in (";
                    string[] sDeviceArr = sDeviceIn.Trim().Split(',');
                    foreach (var device in sDeviceArr)
                    {
                        sDeviceFil = sDeviceFil + "'" + device.Trim().Replace("'", "''") + "',";
                    }

                    // Remove Last Comma
                    sDeviceFil = AppLib.lib.clsCommon.RemoveLastChar(sDeviceFil, 1);

                    sDeviceFil += ")";

                    DataRow[] drSelector = dtDevice.Select("" + sDeviceFil);

                    StringBuilder sb = new StringBuilder();

                    foreach (DataRow dr in drSelector)
                    {
                        dr["Column3"] = true;
                        sb.Append(dr["Column1"]).Append(",");
                    }

                    string sDisplayDevice = sb.ToString();

                    sDisplayDevice = AppLib.lib.clsCommon.RemoveLastChar(sDisplayDevice, 1);

                    cbo.Text = sDisplayDevice;
                }

                this.dg.Columns[1].Header = AppLib.lib.clsFuncs.PopulateMultilangual("Device");

                this.dg.ItemsSource = dtDevice;
                this.dg.RefreshData();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Check Door According to sList
        /// </summary>
        public void SetValue(string sDeviceSNList, string sDefaultText)
        {
            try
            {
                string sValue = string.Empty, sDeviceSN = string.Empty;
                bool isSelected = false;
                List<string> lsDeviceName = new List<string>();

                // The parameter hides the field, so this. is needed to set the all-selected label.
                this.sDefaultText = sDefaultText;

                // Walks visible rows by handle and skips group rows, so rows hidden by a filter or
                // a collapsed group are left as they are.
                for (int i = 0; i < this.dg.VisibleRowCount; i++)
                {
                    int rowHandle = this.dg.GetRowHandleByVisibleIndex(i);
                    if (dg.IsGroupRowHandle(rowHandle)) { continue; }

                    // A blank list checks every row. With no names collected, the method ends in
                    // the all-selected branch below.
                    if (string.IsNullOrWhiteSpace(sDeviceSNList))
                    {
                        dg.SetCellValue(rowHandle, "Column3", true);
                        continue;
                    }

                    // The row's Column3 text is taken as its serial and compared with the list
                    // after quotes are stripped. Example: "'S1','S2'" becomes S1 and S2, so only
                    // rows whose value is exactly S1 or S2 match.
                    sDeviceSN = (this.dg.GetCellValue(rowHandle, "Column3") ?? string.Empty).ToString();

                    isSelected = sDeviceSNList.Replace("'", "").Split(',').Contains(sDeviceSN) == true;

                    // The match result is written back into the same Column3 field that was just
                    // read.
                    this.dg.SetCellValue(rowHandle, "Column3", isSelected);

                    if (isSelected)
                    {
                        // The display name is Column1, with the serial as the fallback when it is
                        // blank.
                        sValue = (this.dg.GetCellValue(rowHandle, "Column1") ?? string.Empty).ToString();
                        if (string.IsNullOrWhiteSpace(sValue))
                            lsDeviceName.Add(sDeviceSN);
                        else
                            lsDeviceName.Add(sValue);
                    }
                }

                // Any match unticks the header and shows the names comma-joined. No match,
                // including a non-blank list that matched nothing, ticks the header and shows the
                // default text.
                if (lsDeviceName.Any())
                {
                    SetHeaderChecked(false);
                    cbo.Text = string.Join(",", lsDeviceName);
                }
                else
                {
                    SetHeaderChecked(true);
                    cbo.Text = this.sDefaultText;
                }
            }
            catch
            {

            }
        }
        #endregion

        #region Properties

        public Popup cbo_PopUp
        {
            get
            {
                // FindName returns the named part of the combo's applied template; the as cast
                // gives null when that part is missing or is not a Popup.
                return this.cbo.Template.FindName("PART_Popup", this.cbo) as Popup;
            }
        }

        public TextBox cbo_EditableTextBox
        {
            get
            {
                // Same lookup as cbo_PopUp for the editable text box part, giving null when it is
                // absent or is not a TextBox.
                return this.cbo.Template.FindName("PART_EditableTextBox", this.cbo) as TextBox;
            }
        }

        /// <summary>
        /// Get Value from this control
        /// </summary>
        public string ReturnValue
        {
            // Returns the shown text, so when all rows are checked it is the default label rather
            // than a list.
            get { return cbo.Text; }
        }

        /// <summary>
        /// Get Designation Only
        /// List<string>
        /// </summary>
        public List<string> ListSelected { get; set; }

        /// <summary>
        /// Get Designation Only
        /// string
        /// </summary>
        public string ReturnSelectedString
        {
            get
            {
                // ListSelected must be assigned, since string.Join throws on a null list. Example:
                // A and B give "(A,B)". An empty list gives an empty string with no parentheses,
                // which is also the result after an all-selected close.
                string Value = string.Join(",", ListSelected);
                if (string.IsNullOrWhiteSpace(Value))
                    return Value;
                else
                    return "(" + Value + ")";
            }
        }
        #endregion
    }
}
