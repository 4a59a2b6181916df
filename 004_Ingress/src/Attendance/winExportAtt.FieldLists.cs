/*
 * Loads saved export settings into this window and lets the user build an ordered list of fields
 * to export, moving entries between the available-field list listBoxEdit1 and the grid
 * gridControl3, which shows the table dtFieldsInUse. Settings groups are read by number (1, 5, 10
 * and 12), then an ODBC settings table, and their values fill the path, append, format, device and
 * month-view controls. Every edit to the field list follows the same steps. It changes or replaces
 * dtFieldsInUse and calls SetPrintFlag for each field added or removed. It then rebinds the grid
 * by setting ItemsSource to null and back, and calls AddItemsAuditData to re-read the available
 * fields. The drag handlers move or copy DefaultColumnName items between list boxes, and holding
 * Ctrl selects copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using AppLib.Data.model;
using AppLib.model;
using AppLib;
using DevExpress.Xpf.Grid;
using AppLib.lib;
using DevExpress.Xpf.Core;
using System.Windows.Markup;
using System.Runtime.CompilerServices;
using AppLib.IngressLib;
using DevExpress.Xpf.Core.Native;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winExportAtt.xaml
    /// </summary>
    public partial class winExportAtt : DXWindow, IComponentConnector
    {
        /// <summary>
        /// Reads the settings in a fixed order inside one try block, so an exception at any step is
        /// logged and every later step is skipped. For example, a failure while reading group 5
        /// leaves the grid unbound and leaves txtPath and chkAppend unset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadExportSettings()
        {
            // These defaults stand when group 1 has no rows: no fields, an empty path and append
            // off.
            string fields = string.Empty;
            string path = string.Empty;
            int append = 0;
            try
            {
                DataRow dataRow;
                // Only row 0 of each settings table is read; any further rows are ignored.
                using (DataTable settings = clsSQL.Export_Settings_Get(1))
                {
                    if (settings != null && settings.Rows.Count > 0)
                    {
                        fields = settings.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656192)].ToString();
                        path = settings.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656224)].ToString();
                        // Converted with ToInt; any nonzero value checks chkAppend at the end of
                        // the field loading.
                        append = clsCommon.ToInt(settings.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656240)]);
                    }
                }
                using (DataTable formatSettings = clsSQL.Export_Settings_Get(5))
                {
                    if (formatSettings != null && formatSettings.Rows.Count > 0)
                    {
                        // The stored format text is shown whichever of the three branches below is
                        // taken.
                        txtExportFormat.Text = formatSettings.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656256)].ToString();
                        // This is a three-way choice on the stored value. The first match hides
                        // tblResult and leaves isFormatVerified untouched, while the other two branches
                        // set isFormatVerified explicitly.
                        if (formatSettings.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656288)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656304))
                        {
                            tblResult.Visibility = Visibility.Hidden;
                        }
                        else if (formatSettings.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656310)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656326))
                        {
                            tblResult.Visibility = Visibility.Visible;
                            tblResult.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656332));
                            isFormatVerified = true;
                        }
                        else
                        {
                            tblResult.Visibility = Visibility.Hidden;
                            isFormatVerified = false;
                        }
                    }
                }
                using (DataTable deviceSettings = clsSQL.Export_Settings_Get(10))
                {
                    if (deviceSettings != null && deviceSettings.Rows.Count > 0)
                    {
                        // Passes the stored device value to the combo before the header check
                        // below.
                        cboDeviceID.GetDeviceID(deviceSettings.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656360)].ToString());
                        // When a second column matches a fixed value, the header is checked and
                        // the combo text is overwritten with a localized string.
                        if (deviceSettings.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656392)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656424))
                        {
                            cboDeviceID.SetHeaderChecked(true);
                            cboDeviceID.cbo.Text = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656430));
                        }
                    }
                }
                // An empty field list adds no rows, so the grid keeps whatever dtFieldsInUse already
                // holds.
                if (fields != string.Empty)
                {
                    // The stored list holds comma-separated entries of the form name:size. For
                    // example "A:10,B:5" adds two rows, A with size 10 and B with size 5. An entry
                    // with no ':' throws at parts[1]; the outer catch logs it, and rows already
                    // added stay in the table while the grid is not rebound.
                    string[] fieldEntries = fields.Split(new char[] { ',' });
                    foreach (string fieldEntry in fieldEntries)
                    {
                        string[] parts = fieldEntry.Split(new char[] { ':' });
                        // Entries whose name equals a fixed value are skipped entirely: no print
                        // flag is set and no row is added.
                        if (parts[0] == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656442))
                            continue;

                        SetPrintFlag(parts[0], true);
                        dataRow = dtFieldsInUse.NewRow();
                        // The first column is written as 0 here; only btnRemove_Click and
                        // btnAdd_Click write real sequence numbers.
                        dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656468)] = 0;
                        // The display header and the column name are looked up from the field
                        // name; the raw name itself goes in the fourth column.
                        dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656476)] = AppLib.Data.Function.export_auditdata_GetField(parts[0]);
                        dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656490)] = AppLib.Data.Function.export_auditdata_GetColumnName(parts[0]);
                        dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656514)] = parts[0];
                        dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656536)] = clsCommon.ToInt(parts[1]);
                        dtFieldsInUse.Rows.Add(dataRow);
                    }
                }
                // Clearing ItemsSource first makes the grid re-read the table even when
                // dtFieldsInUse is the same instance it already shows.
                gridControl3.ItemsSource = null;
                gridControl3.ItemsSource = dtFieldsInUse;
                txtPath.Text = path;
                chkAppend.IsChecked = append != 0;
                // Runs after every SetPrintFlag call above, so the available list is read after
                // all loaded fields are flagged.
                AddItemsAuditData();
                if (_collection.Count > 0)
                    listBoxEdit1.SelectedIndex = 0;

                // In group 12, a value of 1 turns on month view and disables the tab control; any
                // other value enables it and clears month view.
                using (DataTable monthSettings = clsSQL.Export_Settings_Get(12))
                {
                    if (monthSettings != null && monthSettings.Rows.Count > 0)
                    {
                        if (clsCommon.ToInt(monthSettings.Rows[0][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656548)].ToString()) == 1)
                        {
                            dXTabControl1.IsTabStop = false;
                            dXTabControl1.IsEnabled = false;
                            chkMonthView.IsChecked = true;
                        }
                        else
                        {
                            dXTabControl1.IsTabStop = true;
                            dXTabControl1.IsEnabled = true;
                            chkMonthView.IsChecked = false;
                        }
                    }
                }
                // Finds the first ODBC row whose column matches a fixed value and stops there,
                // even when that row's path is empty.
                using (DataTable odbcSettings = AppLib.Data.Function.GetAuditData_ODBC())
                {
                    if (odbcSettings != null)
                    {
                        for (int i = 0; i < odbcSettings.Rows.Count; i++)
                        {
                            if (odbcSettings.Rows[i][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656580)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656590))
                            {
                                if (!string.IsNullOrEmpty(odbcSettings.Rows[i][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656606)].ToString()))
                                {
                                    rdbOdbcPath.IsChecked = true;
                                    // A non-empty ODBC path selects the ODBC option and clears
                                    // txtPath, overriding the path loaded from group 1.
                                    txtOdbcPath.Text = string.Format(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656620), odbcSettings.Rows[i][Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656638)]);
                                    txtPath.Text = "";
                                }
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed; controls filled before the failure keep
                // their new values.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656652), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656708), ex.ToString());
            }
        }

        /// <summary>
        /// Clear empties the old collection instance, which listBoxEdit1 is still bound to until
        /// the new one is assigned. _collection must therefore be non-null before the first call.
        /// The display and value members are set again on every call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddItemsAuditData()
        {
            _collection.Clear();
            _collection = AppLib.Data.Function.GetFields_Type1(obj);
            listBoxEdit1.ItemsSource = _collection;
            listBoxEdit1.DisplayMember = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656750);
            listBoxEdit1.ValueMember = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656766);
        }

        /// <summary>
        /// Handles a drop only when the item is absent from the target list or Ctrl is held. On a
        /// move (no Ctrl), the item is removed from the source ListBoxEdit stored in the data
        /// object. The target always gets a new DefaultColumnName with three copied properties,
        /// never the dropped instance. A Ctrl-drop onto a list that already holds the item
        /// therefore adds a duplicate, while a plain drop of a contained item does nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void listBoxEdit_Drop(object sender, DragEventArgs e)
        {
            DefaultColumnName droppedItem = (DefaultColumnName)e.Data.GetData(typeof(DefaultColumnName));
            ObservableCollection<DefaultColumnName> target = (ObservableCollection<DefaultColumnName>)((ListBoxEdit)sender).ItemsSource;
            if (!target.Contains(droppedItem) || IsCopyDrag(e))
            {
                if (!IsCopyDrag(e))
                {
                    ListBoxEdit sourceList = (ListBoxEdit)e.Data.GetData(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656794));
                    ObservableCollection<DefaultColumnName> source = (ObservableCollection<DefaultColumnName>)sourceList.ItemsSource;
                    source.Remove(droppedItem);
                }
                DefaultColumnName newItem = new DefaultColumnName() { Header = droppedItem.Header, ActualHeader = droppedItem.ActualHeader, fieldname = droppedItem.fieldname };
                target.Add(newItem);
            }
        }

        /// <summary>
        /// Sets the cursor effect from two facts: an item already in the target gives None without
        /// Ctrl. An item not in the target gives Move without Ctrl, and Ctrl gives Copy in both
        /// cases. Marking the event handled keeps this effect from being replaced by default
        /// handling.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void listBoxEdit_DragOver(object sender, DragEventArgs e)
        {
            DefaultColumnName draggedItem = (DefaultColumnName)e.Data.GetData(typeof(DefaultColumnName));
            ObservableCollection<DefaultColumnName> target = (ObservableCollection<DefaultColumnName>)((ListBoxEdit)sender).ItemsSource;
            if (target.Contains(draggedItem))
                e.Effects = IsCopyDrag(e) ? DragDropEffects.Copy : DragDropEffects.None;
            else
                e.Effects = IsCopyDrag(e) ? DragDropEffects.Copy : DragDropEffects.Move;
            e.Handled = true;
        }

        /// <summary>
        /// Tests only the Ctrl bit, so Shift or Alt held alongside it do not change the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsCopyDrag(DragEventArgs e)
        {
            return (e.KeyStates & DragDropKeyStates.ControlKey) == DragDropKeyStates.ControlKey;
        }

        /// <summary>
        /// A drag starts only while the left button is down and the press began on a list item, as
        /// recorded by the preview handler. DoDragDrop returns when the drag ends, and the flag is
        /// cleared afterward so further mouse moves need a new press. When nothing is selected, the
        /// flag stays set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void listBoxEdit_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && isMouseDownOnList)
            {
                ListBoxEdit listBox = (ListBoxEdit)sender;
                DefaultColumnName selectedItem = (DefaultColumnName)listBox.SelectedItem;
                if (selectedItem != null)
                {
                    DataObject dataObject = CreateDataObject(selectedItem);
                    dataObject.SetData(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656818), listBox);
                    DragDrop.DoDragDrop(listBox, dataObject, DragDropEffects.Copy | DragDropEffects.Move);
                    isMouseDownOnList = false;
                }
            }
        }

        /// <summary>
        /// Hit-tests the press point and looks for an enclosing list item. Presses on empty space
        /// leave the flag as it was; the flag is never reset to false here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void listBoxEdit_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ListBoxEdit listBox = (ListBoxEdit)sender;
            DependencyObject hit = listBox.InputHitTest(e.GetPosition(listBox)) as DependencyObject;
            FrameworkElement item = LayoutHelper.FindParentObject<ListBoxEditItem>(hit);
            if (item != null)
                isMouseDownOnList = true;
        }

        /// <summary>
        /// The item is stored under its type as the key, which is how the drop and drag-over
        /// handlers read it back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private DataObject CreateDataObject(DefaultColumnName item)
        {
            DataObject dataObject = new DataObject();
            dataObject.SetData(typeof(DefaultColumnName), item);
            return dataObject;
        }

        /// <summary>
        /// Replaces the shown text of one column with the 1-based row handle, so handle 0 displays
        /// "1" whatever value the row stores.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void gridControl3_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656842))
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        /// <summary>
        /// Removes a field on double-click. The mouse row handle is used only to ignore clicks that
        /// are not on a data row (negative handles). The field to remove is taken from the focused
        /// row. Every row whose field matches is dropped, so duplicate entries of that field all
        /// go. Each kept row is copied with its first column reset to 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void gridControl3_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            int rowHandle = gridControl3.View.GetRowHandleByMouseEventArgs(e);
            if (rowHandle < 0)
                return;

            // The replacement table must have the same five columns as dtFieldsInUse, because rows
            // are copied into it by column name.
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656850), typeof(int));
            dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656858), typeof(string));
            dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656872), typeof(string));
            dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656896), typeof(string));
            dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656918), typeof(int));
            try
            {
                // A null cell value throws on ToString; the catch logs it and leaves dtFieldsInUse
                // unchanged.
                string str1 = gridControl3.GetFocusedRowCellValue(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656930)).ToString();
                foreach (DataRow current in dtFieldsInUse.Rows)
                {
                    if (str1 == current[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656952)].ToString())
                    {
                        // Called once for each matching row, so a field listed twice has its flag
                        // cleared twice.
                        SetPrintFlag(str1, false);
                    }
                    else
                    {
                        DataRow dataRow = dataTable.NewRow();
                        dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656974)] = 0;
                        dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656982)] = current[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1656996)];
                        dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657010)] = current[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657034)];
                        dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657058)] = current[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657080)];
                        dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657102)] = current[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657114)];
                        dataTable.Rows.Add(dataRow);
                    }
                }
                // Replaces the table reference rather than deleting rows; any code still holding
                // the old table keeps seeing the removed row.
                dtFieldsInUse = dataTable;
                gridControl3.ItemsSource = null;
                gridControl3.ItemsSource = dtFieldsInUse;
                AddItemsAuditData();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657126), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657218), ex.ToString());
            }
        }

        /// <summary>
        /// Appends the selected available field with its first column set to 0 and its size from
        /// export_auditdata_GetSize. The grid is rebound and the list re-read even when nothing is
        /// selected. Unlike btnAdd_Click, the first list item is not reselected afterward, and
        /// exceptions are swallowed without logging.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void listBoxEdit1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (listBoxEdit1.SelectedItem != null)
                {
                    DefaultColumnName selectedItem = (DefaultColumnName)listBoxEdit1.SelectedItem;
                    DataRow dataRow = dtFieldsInUse.NewRow();
                    dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657284)] = 0;
                    dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657292)] = selectedItem.Header;
                    dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657306)] = selectedItem.ActualHeader;
                    dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657330)] = selectedItem.fieldname;
                    dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657352)] = AppLib.Data.Function.export_auditdata_GetSize(selectedItem.fieldname);
                    dtFieldsInUse.Rows.Add(dataRow);
                    SetPrintFlag(selectedItem.fieldname, true);
                }
                gridControl3.ItemsSource = null;
                gridControl3.ItemsSource = dtFieldsInUse;
                AddItemsAuditData();
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Item_MouseButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Removes the focused field only when the grid has a selection. Kept rows are renumbered
        /// from 1 through num: removing B from A, B, C gives A=1 and C=2. Exceptions are swallowed
        /// without logging, and dtFieldsInUse then stays unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657364), typeof(int));
            dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657372), typeof(string));
            dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657386), typeof(string));
            dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657410), typeof(string));
            dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657432), typeof(int));
            int num = 1;
            try
            {
                if (gridControl3.SelectedItem != null)
                {
                    string str1 = gridControl3.GetFocusedRowCellValue(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657444)).ToString();
                    foreach (DataRow current in dtFieldsInUse.Rows)
                    {
                        if (str1 == current[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657468)].ToString())
                        {
                            // The flag is cleared using the row's own field value, which equals
                            // the focused value compared above.
                            SetPrintFlag(current[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657492)].ToString(), false);
                        }
                        else
                        {
                            DataRow dataRow = dataTable.NewRow();
                            dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657514)] = num;
                            dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657522)] = current[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657536)];
                            dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657550)] = current[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657574)];
                            dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657598)] = current[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657620)];
                            dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657642)] = current[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657654)];
                            dataTable.Rows.Add(dataRow);
                            ++num;
                        }
                    }
                    dtFieldsInUse = dataTable;
                    gridControl3.ItemsSource = null;
                    gridControl3.ItemsSource = dtFieldsInUse;
                    AddItemsAuditData();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds the selected field at the end with a sequence number of the row count plus one;
        /// with 3 rows, the new row gets 4. After rebinding, the first available item is selected
        /// again when the list is not empty. The early return skips only that selection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (listBoxEdit1.SelectedItem != null)
                {
                    DefaultColumnName selectedItem = (DefaultColumnName)listBoxEdit1.SelectedItem;
                    DataRow dataRow = dtFieldsInUse.NewRow();
                    dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657666)] = dtFieldsInUse.Rows.Count + 1;
                    dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657674)] = selectedItem.Header;
                    dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657688)] = selectedItem.ActualHeader;
                    dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657712)] = selectedItem.fieldname;
                    dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657734)] = AppLib.Data.Function.export_auditdata_GetSize(selectedItem.fieldname);
                    dtFieldsInUse.Rows.Add(dataRow);
                    SetPrintFlag(selectedItem.fieldname, true);
                    gridControl3.ItemsSource = null;
                    gridControl3.ItemsSource = dtFieldsInUse;
                    AddItemsAuditData();
                    if (_collection.Count <= 0)
                        return;
                    listBoxEdit1.SelectedIndex = 0;
                }
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnRemoveAll_Click(object sender, RoutedEventArgs e)
        {
            // The empty replacement table has the same five columns, so later additions through
            // NewRow still find every column.
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657746), typeof(int));
            dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657754), typeof(string));
            dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657768), typeof(string));
            dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657792), typeof(string));
            dataTable.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657814), typeof(int));
            try
            {
                // Flags are cleared while the old table is still assigned, before it is swapped
                // for the empty one.
                foreach (DataRow dataRow in dtFieldsInUse.Rows)
                    SetPrintFlag(dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657826)].ToString(), false);

                dtFieldsInUse = dataTable;
                gridControl3.ItemsSource = null;
                gridControl3.ItemsSource = dtFieldsInUse;
                AddItemsAuditData();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657848), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657918), ex.ToString());
            }
        }

        /// <summary>
        /// Appends every currently available field with its first column 0 and its size looked up
        /// by name. The available list is re-read only once, after the loop. An exception partway
        /// through leaves the earlier rows added and flagged, but the grid not rebound.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnAddAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (DefaultColumnName defaultColumnName in _collection)
                {
                    DataRow dataRow = dtFieldsInUse.NewRow();
                    dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657974)] = 0;
                    dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657982)] = defaultColumnName.Header;
                    dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1657996)] = defaultColumnName.ActualHeader;
                    dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1658020)] = defaultColumnName.fieldname;
                    dataRow[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1658042)] = AppLib.Data.Function.export_auditdata_GetSize(defaultColumnName.fieldname);
                    dtFieldsInUse.Rows.Add(dataRow);
                    SetPrintFlag(defaultColumnName.fieldname, true);
                }
                gridControl3.ItemsSource = null;
                gridControl3.ItemsSource = dtFieldsInUse;
                AddItemsAuditData();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1658054), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1658126), ex.ToString());
            }
        }
    }
}
