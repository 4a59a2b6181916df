/*
 * Shows a dialog where the user ticks leave types in a grid. The ticked ones are returned as an
 * ID-to-name dictionary in ListLeaveType, and AllSelected tells whether every row was ticked. The
 * constructor builds a master table of all leave types with a leading placeholder row, adds a
 * Boolean Selected column, and ticks the rows the caller preselected. The dictionary
 * _listLeaveType holds the real selection. Row ticks, the header checkbox, held-key clicks and the
 * name search all keep it current. Each search shows a filtered copy of the master table whose
 * ticks are re-derived from that dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.IngressLib;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Core;
using AppLib.lib;
using System.Data;

namespace Ingress.reports.popup
{
    /// <summary>
    /// Interaction logic for wOnLeaveLeaveType.xaml
    /// </summary>
    public partial class wOnLeaveLeaveType : DXWindow
    {
        /// <summary>
        /// Current selection as ID to Name; the grid's Selected flags are redrawn from this after
        /// every search.
        /// </summary>
        Dictionary<string, string> _listLeaveType = new Dictionary<string, string>();
        /// <summary>
        /// Preselection passed in by the caller; read once when the grid is first filled.
        /// </summary>
        Dictionary<string, string> list = new Dictionary<string, string>();
        /// <summary>
        /// Master table of every row; searches always filter this, never the currently shown copy.
        /// </summary>
        DataTable dt = new DataTable();
        private string orgid = string.Empty;
        /// <summary>
        /// On entry, means "preselect everything"; after OK, it holds whether every row is chosen.
        /// </summary>
        private bool selected = false;
        private bool MustSelectOne = false;
        /// <summary>
        /// Row count of the master table, including the placeholder row, used by OK to compute
        /// AllSelected.
        /// </summary>
        private int total = 0;
        /// <summary>
        /// Name of the key currently held down, or empty; mouse clicks on the grid act only while
        /// it is set.
        /// </summary>
        string key = string.Empty;

        public Dictionary<string, string> ListLeaveType
        {
            get { return _listLeaveType; }
        }

        public bool AllSelected
        {
            get { return selected; }
        }

        public wOnLeaveLeaveType(Dictionary<string, string> list, bool selected, bool MustSelectOne)
        {
            try
            {
                InitializeComponent();
                // These fields must be set before LoadDefault, because AutoCheckSelectedLeaveType
                // reads selected and list.
                this.MustSelectOne = MustSelectOne;
                this.selected = selected;
                this.list = list;
                LoadDefault();
                PopulatedMultilangual();
                orgid = string.Empty;
                // Reset so AllSelected stays false unless OK recomputes it.
                this.selected = false;

                WindowHelper.ApplyFocusEffectToAllControl(this);
            }
            catch { }
        }

        protected void PopulatedMultilangual()
        {
            try
            {
                groupBox1.Header = clsFuncs.PopulateMultilangual(1035376);
                btnOK.Content = clsLanguage.Label_OK;
                btnCancel.Content = clsLanguage.Label_Cancel;
                Title = clsFuncs.PopulateMultilangual(1035400);
                lblSearch.Content = clsLanguage.Label_Name;
                btnSearch.Content = clsFuncs.PopulateMultilangual(1035434);
                // Columns are addressed by index, so the grid must keep Name at index 2 and
                // Description at 3; index 0 is the checkbox column.
                grdLeave.Columns[2].Header = clsLanguage.Label_Name;
                grdLeave.Columns[3].Header = clsLanguage.Label_Description;
            }
            catch { }
        }

        protected void LoadDefault()
        {
            dt.Columns.Add("ID");
            dt.Columns.Add("Name");
            dt.Columns.Add("Description");
            try
            {
                // A placeholder row with the ContentAbsent ID goes first, so it can be ticked like
                // any leave type and is counted in total.
                DataRow data = dt.NewRow();
                data["ID"] = SystemSettings.ContentAbsent;
                data["Name"] = "";
                data["Description"] = 0;
                dt.Rows.Add(data);

                using (DataTable newdt = clsFuncs.GetAllLeaveType())
                {
                    foreach (DataRow dr in newdt.Rows)
                    {
                        // ImportRow copies values by matching column names, so the source needs
                        // ID, Name and Description columns to fill these.
                        dt.ImportRow(dr);
                    }
                }
                // Selected is added after the import, so every row, including the placeholder,
                // starts unticked through the default value.
                DataColumn dcol = new DataColumn("Selected");
                dcol.DataType = System.Type.GetType("System.Boolean");
                dcol.DefaultValue = false;
                dt.Columns.Add(dcol);
                total = dt.Rows.Count;
                grdLeave.ItemsSource = dt;
                AutoCheckSelectedLeaveType();
                grdLeave.RefreshData();
            }
            catch { }
        }

        protected void AutoCheckSelectedLeaveType()
        {
            try
            {
                if (selected)
                {
                    // Selecting everything clears _listLeaveType and re-adds every row, because
                    // the search box is empty at this point.
                    SetControlCheckStatus(true);
                    SetHeaderChecked(true);
                }
                else
                {
                    foreach (var item in list)
                    {
                        // Each caller entry is copied even when no grid row has that ID, so
                        // unknown IDs stay in the result.
                        _listLeaveType.Add(item.Key, item.Value);
                        foreach (DataRow dr in dt.Rows)
                        {
                            if (dr["ID"].ToString() == item.Key)
                            {
                                dr["Selected"] = true;
                                break;
                            }
                        }
                    }
                    SetHeaderChecked(false);
                }
            }
            catch { }
        }

        /// <summary>
        /// Applies the header checkbox to the rows now shown. With no search text, the selection is
        /// rebuilt from scratch. With a search, only the shown rows are added or removed, so ticks
        /// on rows hidden by the filter are kept. Example: with "Sick" ticked and the filter
        /// showing only "Annual", unticking all leaves "Sick" in the selection.
        /// </summary>
        protected void SetControlCheckStatus(bool status)
        {
            try
            {
                Cursor = Cursors.Wait;
                // This may be the filtered copy made by SearchDevice rather than the master table.
                DataTable dtTemp = grdLeave.ItemsSource as DataTable;
                if (txtSearch.Text.Trim() == string.Empty)
                {
                    _listLeaveType.Clear();
                    if (status)
                    {
                        foreach (DataRow dr in dtTemp.Rows)
                        {
                            dr["Selected"] = true;
                            ListAddItem(dr["ID"].ToString(), dr["Name"].ToString());
                        }
                    }
                    else
                    {
                        foreach (DataRow dr in dtTemp.Rows)
                        {
                            dr["Selected"] = false;
                        }
                    }
                }
                else
                {
                    if (status)
                    {
                        foreach (DataRow dr in dtTemp.Rows)
                        {
                            dr["Selected"] = true;
                            ListAddItem(dr["ID"].ToString(), dr["Name"].ToString());
                        }
                    }
                    else
                    {
                        foreach (DataRow dr in dtTemp.Rows)
                        {
                            dr["Selected"] = false;
                            ListRemoveItem(dr["ID"].ToString());
                        }

                    }
                }
                grdLeave.ItemsSource = dtTemp;
                grdLeave.RefreshData();
                grdLeave.View.CommitEditing();
                grdLeave.Focus();
            }
            catch { }
            // Runs after the catch, so the cursor is restored even when an exception is swallowed.
            Cursor = Cursors.Arrow;
        }

        void CheckBox_Click(object sender, MouseButtonEventArgs e)
        {
            CheckEdit ckb = sender as CheckEdit;
            // Applies the opposite of the header checkbox's current state to all shown rows.
            SetControlCheckStatus(!ckb.IsChecked.Value);
        }

        protected void SetHeaderChecked(bool status)
        {
            // The header checkbox is replaced with a new template rather than toggled, and each
            // new one is wired to CheckBox_Click.
            grdLeave.Columns[0].HeaderTemplate = WindowHelper.CheckBoxHeader(status, CheckBox_Click);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Keeps the dialog open after showing the message when at least one choice is
                // required.
                if (MustSelectOne && _listLeaveType.Count == 0)
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual(1035840), SystemSettings.SoftwareName);
                    return;
                }
                // Example: five leave types plus the placeholder give total 6, so AllSelected is
                // true only when all six are chosen.
                selected = (total == _listLeaveType.Count);
                DialogResult = true;
            }
            catch { DialogResult = false; }

        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void chkSelect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string key = grdLeave.GetFocusedRowCellDisplayText("ID");
                var Name = grdLeave.GetFocusedRowCellValue("Name") as string;
                // The Selected value read here is the row's new state after the click, so true
                // means the row was just ticked.
                if (clsCommon.ToBoolean(grdLeave.GetFocusedRowCellValue("Selected")) == true && key != null)
                {
                    ListAddItem(key, Name);
                    ChangeHeaderState();
                }
                else
                {
                    _listLeaveType.Remove(key);
                    // Unticking any row means not everything is ticked, so the header is cleared
                    // without a recount.
                    SetHeaderChecked(false);
                }
                grdLeave.View.CommitEditing();
            }
            catch { }
        }

        protected void ListAddItem(string id, string name)
        {
            try
            {
                bool flag = false;
                // Scanning first means an ID already present is skipped instead of making
                // Dictionary.Add throw.
                foreach (var item in _listLeaveType)
                {
                    if (item.Key == id)
                    {
                        flag = true;
                        break;
                    }
                }

                if (!flag)
                {
                    _listLeaveType.Add(id, name);
                }
            }
            catch { }
        }

        protected void ListRemoveItem(string str)
        {
            try
            {
                // Dictionary.Remove returns false for an ID that is absent and does not throw.
                _listLeaveType.Remove(str);
            }
            catch { }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            SearchDevice();
            grdLeave.Focus();
        }

        private void txtSearch_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            SearchDevice();
        }

        protected void SearchDevice()
        {
            try
            {
                Cursor = Cursors.Wait;
                // The filter runs on the master table, so each search starts from every row, not
                // from the previous result.
                DataView dv = new DataView(dt);
                dv.RowFilter = "Name LIKE '%" + EscapeFilterValue(txtSearch.Text.Trim()) + "%'";
                DataTable dtTemp = dv.ToTable();
                // ToTable copies the master's Selected flags, which can be stale after edits on
                // earlier copies, so they are reset from _listLeaveType.
                CheckSelectedItem(dtTemp);
                // Clearing first makes the grid rebind to the new copy.
                grdLeave.ItemsSource = null;
                grdLeave.ItemsSource = dtTemp;
                grdLeave.RefreshData();
                grdLeave.View.CommitEditing();
                DataRow[] drs = dtTemp.Select("Selected = true");
                // The header is ticked only if every shown row is ticked and at least one row is
                // shown, so an empty result leaves it unticked.
                SetHeaderChecked(drs.Length == dtTemp.Rows.Count && dtTemp.Rows.Count != 0);
            }
            catch { }
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Makes user text match literally inside the RowFilter string literal. LIKE wildcards and
        /// brackets are wrapped in brackets, and single quotes are doubled. Example: "50%" becomes
        /// "50[%]" and "O'Neil" becomes "O''Neil".
        /// </summary>
        protected string EscapeFilterValue(string value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in value ?? string.Empty)
            {
                if (c == '*' || c == '%' || c == '[' || c == ']')
                    sb.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    sb.Append("''");
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The parameter hides the master-table field, so only the given copy is changed. Every
        /// flag is cleared first, so rows dropped from the selection show unticked.
        /// </summary>
        protected void CheckSelectedItem(DataTable dt)
        {
            try
            {
                foreach (DataRow dr in dt.Rows)
                    dr["Selected"] = false;
                foreach (var item in _listLeaveType)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr["ID"].ToString() == item.Key)
                        {
                            dr["Selected"] = true;
                            break;
                        }
                    }
                }
            }
            catch { }
        }

        private void grdLeave_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            key = e.Key.ToString();
        }

        private void grdLeave_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            key = string.Empty;
        }

        /// <summary>
        /// A click on the grid acts as a shortcut only while a key is held, using the name recorded
        /// by the key handlers.
        /// </summary>
        private void grdLeave_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (key != string.Empty)
                {
                    // Grid updates are suspended for the batch; the finally block makes sure they
                    // resume even if a step throws.
                    grdLeave.BeginDataUpdate();
                    try
                    {
                    int handle = grdLeave.View.FocusedRowHandle;
                    int TotalUpdate = 0;
                    bool status = clsCommon.ToBoolean(grdLeave.GetFocusedRowCellValue("Selected"));
                    string ID = grdLeave.GetFocusedRowCellValue("ID").ToString();
                    string Name = grdLeave.GetFocusedRowCellValue("Name").ToString();
                    if (key == "Space" || key == "Enter")
                    {
                        // Space or Enter toggles the focused row and keeps _listLeaveType in step
                        // with the row's new state.
                        grdLeave.SetFocusedRowCellValue("Selected", !status);
                        if (!status)
                            ListAddItem(ID, Name);
                        else
                            ListRemoveItem(ID);
                    }
                    else if (key == "A" || key == "S")
                    {
                        // A or S replaces the shown ticks with the grid's selected rows. Every
                        // visible data row, skipping group rows, is unticked and removed, then
                        // each selected row is ticked and added.
                        for (int rowHandle = 0; rowHandle < grdLeave.VisibleRowCount; rowHandle++)
                        {
                            int dataSourceRowIndex = grdLeave.GetRowHandleByVisibleIndex(rowHandle);
                            if (!grdLeave.IsGroupRowHandle(dataSourceRowIndex))
                            {
                                grdLeave.SetCellValue(dataSourceRowIndex, "Selected", false);
                                ListRemoveItem(Convert.ToString(grdLeave.GetCellValue(dataSourceRowIndex, "ID")));
                            }
                        }

                        foreach (DataRowView row in grdLeave.SelectedItems)
                        {
                            row["Selected"] = true;
                            ListAddItem(row["ID"].ToString(), row["Name"].ToString());

                            TotalUpdate++;
                        }
                    }
                    }
                    finally
                    {
                        grdLeave.EndDataUpdate();
                    }
                    grdLeave.View.CommitEditing();
                    grdLeave.Focus();
                    ChangeHeaderState();
                }
            }
            catch { }
        }

        protected void ChangeHeaderState()
        {
            try
            {
                // Compares ticked rows with all rows in the shown table. With zero rows, 0 equals
                // 0 and the header shows ticked, unlike SearchDevice.
                DataTable dtTemp = grdLeave.ItemsSource as DataTable;
                DataRow[] drs = dtTemp.Select("Selected = true");
                SetHeaderChecked(drs.Length == dtTemp.Rows.Count);
                grdLeave.View.CommitEditing();
                grdLeave.Focus();
            }
            catch
            { }
        }

        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Also recorded at window level, so a key held while focus is outside the grid still
            // counts for grid clicks.
            key = e.Key.ToString();
        }

        private void Window_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            key = string.Empty;
        }
    }
}
