/*
 * Runs a dialog for choosing zone types from a grid with a checkbox column, starting from a
 * caller-supplied selection or from an "all selected" flag. The constructor loads the table, adds
 * a boolean check column, and ticks rows that match the incoming selection. Row clicks, the header
 * checkbox, and key-plus-click combinations all update both the row flags in the table and a
 * working ID-to-name dictionary, and the two must be kept in step. Searching swaps the grid onto a
 * filtered view of the same table, so checks made there write back to it. After OK, callers read
 * DictionaryZone and AllSelected.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using System.Windows.Input;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Core;

namespace Ingress.reports.popup
{
    [SuppressMessage("ReSharper", "RedundantCast")]
    public partial class wZoneZoneType
    {
        /// <summary>
        /// Every zone type, plus the added RowHeaderDisplay column that holds each row's check
        /// state; the grid and the filtered views all bind to these rows.
        /// </summary>
        DataTable dtAll = new DataTable();
        /// <summary>
        /// Selection passed in by the caller; it is only read, being copied into dicTempZone when
        /// the dialog loads.
        /// </summary>
        Dictionary<string, string> dicFinalZone = new Dictionary<string, string>();
        /// <summary>
        /// Working selection (ID to name) that every check action edits; DictionaryZone returns
        /// this same instance.
        /// </summary>
        Dictionary<string, string> dicTempZone = new Dictionary<string, string>();
        private bool isAllSelect = false;
        private bool isMustSelectOne = false;
        /// <summary>
        /// Total row count taken at load; btnOK_Click compares the selection size against it to
        /// decide AllSelected.
        /// </summary>
        private int _rowCount = 0;
        /// <summary>
        /// Name of the key currently held down in the grid or search box, or empty;
        /// grdLeaveType_MouseDown acts only while this is set.
        /// </summary>
        private string pressedKey = string.Empty;

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        public wZoneZoneType(Dictionary<string, string> list, bool selected, bool MustSelectOne)
        {
            try
            {
                InitializeComponent();
                // The flags and the incoming list must be stored before LoadDefault, because
                // AutoCheckSelectedLeaveType reads them.
                isMustSelectOne = MustSelectOne;
                isAllSelect = selected;
                dicFinalZone = list;
                LoadDefault();
                PopulatedMultilangual();
                Common.ControlUnloadedHandler(this);
            }
            catch { }
        }

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        protected void PopulatedMultilangual()
        {
            try
            {
                groupBox1.Header = clsFuncs.PopulateMultilangual("Zone Type");
                btnOK.Content = clsLanguage.Label_OK;
                btnCancel.Content = clsLanguage.Label_Cancel;
                Title = clsFuncs.PopulateMultilangual("Select Zone Type");
                lblSearch.Text = clsLanguage.Label_Name;
                btnSearch.Content = clsFuncs.PopulateMultilangual("Search");
                
                ((GridColumn)grdZone.Columns[1]).Header = clsLanguage.Label_Name;
            }
            catch { }
        }

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        protected void LoadDefault()
        {
            try
            {
                dtAll = clsFuncs.GetAllZoneType_Multilangual();

                // The check column is added before anything reads or writes RowHeaderDisplay; the
                // default of false starts every row unchecked.
                DataColumn column = new DataColumn("RowHeaderDisplay");
                column.DataType = typeof(bool);
                column.DefaultValue = false;
                dtAll.Columns.Add(column);

                _rowCount = dtAll.Rows.Count;
                clsFuncs.PopulateMultilangual_DataTable(dtAll, "Name");

                // Runs before the grid is bound, so rows are already ticked when they first
                // appear.
                AutoCheckSelectedLeaveType();                

                grdZone.ItemsSource = dtAll;
                grdZone.RefreshData();
            }
            catch { }
        }

        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        protected void AutoCheckSelectedLeaveType()
        {
            try
            {
                //check all
                if (isAllSelect)
                {
                    // Selects every row and rebuilds dicTempZone from the whole table, so the
                    // incoming list is not used in this case.
                    SetControlCheckStatus(true);
                    SetHeaderChecked(true);
                    return;
                }

                //check selected zone types
                foreach (KeyValuePair<string, string> pair in dicFinalZone)
                {                    
                    // dicTempZone starts empty and the source is itself a dictionary, so Add meets
                    // no duplicate keys here.
                    dicTempZone.Add(pair.Key, pair.Value);

                    foreach (DataRow dr in dtAll.Rows)
                    {
                        // Rows are matched on the ID text; an ID with no matching row still goes
                        // into dicTempZone but ticks nothing.
                        if (dr["ID"].ToString() == pair.Key)
                        {
                            dr["RowHeaderDisplay"] = true;
                            break;
                        }                        
                    }
                }
                
                SetHeaderChecked(false);
            }
            catch { }
        }

        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        protected void SetControlCheckStatus(bool status)
        {
            try
            {
                Cursor = Cursors.Wait;

                // With no search text the dictionary is cleared and rebuilt in one pass; with
                // search text, entries are added or removed one by one.
                if (txtSearch.Text.Trim() == string.Empty)  //check search is empty
                {
                    dicTempZone.Clear();
                    if (status)
                    {
                        foreach (DataRow row in dtAll.Rows)
                        {
                            row["RowHeaderDisplay"] = true;
                            ListAddItem(row["ID"].ToString(), row["Name"].ToString());
                        }
                    }
                    else
                    {
                        foreach (DataRow row in dtAll.Rows)
                        {
                            row["RowHeaderDisplay"] = false;
                        }
                    }
                }
                else
                {
                    if (status)
                    {
                        foreach (DataRow row in dtAll.Rows)
                        {
                            row["RowHeaderDisplay"] = true;
                            ListAddItem(row["ID"].ToString(), row["Name"].ToString());
                        }
                    }
                    else
                    {
                        foreach (DataRow row in dtAll.Rows)
                        {
                            row["RowHeaderDisplay"] = false;
                            ListRemoveItem(row["ID"].ToString());
                        }
                    }
                }
                
                // Rebinds the grid to the full table, so any filtered view shown before is
                // replaced.
                grdZone.ItemsSource = dtAll;
                grdZone.RefreshData();
                grdZone.View.CommitEditing();
                grdZone.Focus();
            }
            catch { }

            // Placed after the catch so the wait cursor is reset even when an exception is
            // swallowed.
            Cursor = Cursors.Arrow;
        }

        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private void chkSelect_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var chkAll = sender as CheckEdit;
            // A preview handler runs before the checkbox toggles, so IsChecked still holds the old
            // state and its negation is the requested one.
            SetControlCheckStatus(!(bool)chkAll.IsChecked);
        }

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        protected void SetHeaderChecked(bool status)
        {
            ((GridColumn)grdZone.Columns[0]).HeaderTemplate = WindowHelper.CheckBoxHeader(status, chkSelect_PreviewMouseLeftButtonDown);
        }

        [SuppressMessage("ReSharper", "RedundantAssignment")]
        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Leaves the dialog open when a selection is required and nothing is chosen.
                if (isMustSelectOne && dicTempZone.Count == 0)
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Please select one item!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window); return;
                }

                // For example, with 5 zone types in the table and all 5 picked, AllSelected
                // becomes true; with 4 picked it is false.
                isAllSelect = (_rowCount == dicTempZone.Count);
                DialogResult = true;
            }
            catch
            {
                DialogResult = false;
            }
        }

        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        [SuppressMessage("ReSharper", "RedundantAssignment")]
        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        private void chkSelectItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Values come from the focused row, so this assumes the clicked checkbox's row is
                // the focused one.
                string strID = grdZone.GetFocusedRowCellValue("ID") as string;
                string strName = grdZone.GetFocusedRowCellValue("Name") as string;
                var isChecked = clsCommon.ToBoolean(grdZone.GetFocusedRowCellValue("RowHeaderDisplay"));
                ItemSelected(isChecked, strID, strName);
                grdZone.View.CommitEditing();
            }
            catch { }
        }

        private void ItemSelected(Boolean isChecked, string strID, string strName)
        {
            // A checked row with an ID is added and the header is rechecked; any other case
            // removes the ID and clears the header.
            if (isChecked && strID != null)
            {
                ListAddItem(strID, strName);
                ChangeHeaderState();
            }
            else
            {
                dicTempZone.Remove(strID);
                SetHeaderChecked(false);
            }
        }

        [SuppressMessage("ReSharper", "RedundantAssignment")]
        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        protected void ListAddItem(string id, string name)
        {
            try
            {
                bool found = false;
                // Linear scan for an existing key; a duplicate ID leaves the existing entry and
                // its name unchanged.
                foreach (KeyValuePair<string, string> pair in dicTempZone)
                {
                    if (pair.Key.Equals(id))
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    dicTempZone.Add(id, name);
                }
            }
            catch { }
        }

        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        protected void ListRemoveItem(string str)
        {
            try
            {
                dicTempZone.Remove(str);
            }
            catch { }
        }

        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            SearchDevice();
            grdZone.Focus();
        }

        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        private void txtSearch_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            SearchDevice();
        }

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        [SuppressMessage("ReSharper", "RedundantAssignment")]
        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        protected void SearchDevice()
        {
            try
            {
                Cursor = Cursors.Wait;

                //set data view
                DataView dv = new DataView(dtAll);
                // Single quotes are doubled so the typed text cannot end the filter's string
                // literal; the match is a substring match on Name.
                dv.RowFilter = "Name LIKE '%" + txtSearch.Text.Trim().Replace("'", "''") + "%'";

                using (DataTable dt = dv.ToTable())
                {
                    // Setting the source to null before assigning the view forces the grid to
                    // rebind.
                    grdZone.ItemsSource = null;
                    grdZone.ItemsSource = dv;
                    grdZone.RefreshData();
                    grdZone.View.CommitEditing();
                    // The header is checked only when every visible row is checked and at least
                    // one row is visible; for example, 3 of 3 gives checked, 2 of 3 or 0 of 0
                    // gives unchecked.
                    SetHeaderChecked(dt.Select("RowHeaderDisplay=True").Length == dv.Count && dv.Count != 0);
                }
            }
            catch { }

            Cursor = Cursors.Arrow;
        }

        private void grdLeaveType_KeyDown(object sender, KeyEventArgs e)
        {
            // The key's name is kept until key-up, so a mouse click made while the key is held can
            // act on it.
            pressedKey = e.Key.ToString();
        }

        private void grdLeaveType_KeyUp(object sender, KeyEventArgs e)
        {
            pressedKey = string.Empty;
        }

        [SuppressMessage("ReSharper", "RedundantAssignment")]
        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        private void grdLeaveType_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (pressedKey != string.Empty)     //check if user pressed keyboard
                {
                    // Batches the row changes below so the grid refreshes once; EndDataUpdate runs
                    // in finally even if a change throws.
                    grdZone.BeginDataUpdate();
                    try
                    {
                    int focused = grdZone.View.FocusedRowHandle;
                    int count = 0;
                    var oldIsCheck = clsCommon.ToBoolean(grdZone.GetFocusedRowCellValue("RowHeaderDisplay"));

                    // Enter or Space toggles the focused row's flag and adds or removes its ID to
                    // match.
                    if (pressedKey == "Enter" || pressedKey == "Space")  //Enter/Space
                    {
                        grdZone.SetFocusedRowCellValue("RowHeaderDisplay", !oldIsCheck);

                        if (!oldIsCheck)
                            ListAddItem(((grdZone.GetFocusedRowCellValue("ID"))).ToString(), ((grdZone.GetFocusedRowCellValue("Name"))).ToString());
                        else
                            ListRemoveItem(((grdZone.GetFocusedRowCellValue("ID"))).ToString());
                    }
                    else if (pressedKey == "Delete" || pressedKey == "Subtract")   //Clear
                    {
                        // Delete or Subtract first unchecks every visible data row, skipping group
                        // rows, and then checks only the highlighted rows, so afterwards exactly
                        // the highlighted rows among those visible are selected.
                        for (int i = 0; i < grdZone.VisibleRowCount; i++)
                        {
                            int j = grdZone.GetRowHandleByVisibleIndex(i);

                            if (!grdZone.IsGroupRowHandle(j))
                            {
                                grdZone.SetCellValue(j, "RowHeaderDisplay", false);
                                ListRemoveItem(((grdZone.GetCellValue(j, "ID"))).ToString());
                            }
                        }

                        //update value for all highlighted records
                        foreach (DataRowView rs in grdZone.SelectedItems)
                        {
                            rs["RowHeaderDisplay"] = true;
                            ListAddItem(rs["ID"].ToString(), rs["Name"].ToString());
                            count += 1;
                        }
                    }

                    }
                    finally
                    {
                        grdZone.EndDataUpdate();
                    }
                    grdZone.View.CommitEditing();
                    grdZone.Focus();

                    ChangeHeaderState();
                }
            }
            catch { }
        }

        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        protected void ChangeHeaderState()
        {
            try
            {
                // The header is checked only when every row in the full table is checked, not just
                // the filtered ones; for example, 4 of 4 gives checked and 3 of 4 gives unchecked.
                DataRow[] result = dtAll.Select("RowHeaderDisplay=True");

                //check state of header
                SetHeaderChecked(result.Length == dtAll.Rows.Count);

                grdZone.View.CommitEditing();
                grdZone.Focus();
            }
            catch { }
        }

        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // The search box shares pressedKey with the grid, so holding a key here also arms the
            // grid's mouse-down handling until key-up.
            pressedKey = e.Key.ToString();
        }

        private void txtSearch_KeyUp(object sender, KeyEventArgs e)
        {
            pressedKey = string.Empty;
        }

        public Dictionary<string, string> DictionaryZone
        {
            // Returns the working dictionary itself, not a copy, as it stands when read, whichever
            // button closed the dialog.
            get { return dicTempZone; }
        }

        public bool AllSelected
        {
            // Holds the constructor's value until OK is clicked, when it is recomputed from the
            // selection count.
            get { return isAllSelect; }
        }
    }
}
