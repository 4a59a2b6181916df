/*
 * Shows a dialog for picking event types from two tables, Ingressus and StandAlone, and returns
 * the picks as two EventID-to-name dictionaries plus two all-events flags. The constructor takes
 * the caller's current picks and loads the tables, only the StandAlone one when the software type
 * is TATSendiri. It adds Select and Status columns, ticks the preselected rows, and then marks
 * rows Valid or Invalid by comparing their Priority with the dialog's priority. The list_
 * dictionaries are the lasting record of the picks: grid clicks, keys and the header checkbox
 * update them, and SearchDevice rebuilds the ticks from them whenever the shown table changes.
 * btnOK_Click checks the picks and sets the all-events flags before closing with DialogResult
 * true.
 */
using AppLib.lib;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ingress.reports.popup
{
    /// <summary>
    /// Interaction logic for wEventType.xaml
    /// </summary>
    public partial class wEventType
    {
        /// <summary>
        /// Picks made in this dialog, keyed by EventID with the event name as value. ListIngressus
        /// and ListStandAlone hand these back, and GetCurrentList returns the one for the table the
        /// radio buttons select.
        /// </summary>
        Dictionary<string, string> list_Ingressus = new Dictionary<string, string>();
        Dictionary<string, string> list_StandAlone = new Dictionary<string, string>();
        /// <summary>
        /// The caller's preselected events, read once by AutoCheckSelectedEvent to seed the list_
        /// dictionaries and the ticks.
        /// </summary>
        Dictionary<string, string> dictStand;
        Dictionary<string, string> dictIngressus;
        /// <summary>
        /// Full event tables for each type; each gets a bool Select column and a string Status
        /// column added on load.
        /// </summary>
        DataTable dtIngres1 = new DataTable();
        DataTable dtStand1 = new DataTable();
        /// <summary>
        /// Row counts taken at load; btnOK_Click compares them with the list sizes to decide the
        /// all-events flags. ingressusTotalRow stays 0 in the TATSendiri path.
        /// </summary>
        int ingressusTotalRow = 0;
        int standTotalRow = 0;

        /// <summary>
        /// Values written to the Status column by DisableGridCheckbox and tested by
        /// IsValidEvent(string).
        /// </summary>
        private const string STRNotPermitted = "Invalid"; // event not permitted for this page
        private const string STRPermitted = "Valid"; // event permitted for this page

        /// <summary>
        /// key holds the name of the key last pressed on the grid or a column and is emptied on key
        /// up; grdEvent_MouseDown treats a nonempty key as keyboard selection.
        /// </summary>
        string msgError = string.Empty, key = string.Empty;
        /// <summary>
        /// When true, every row is selectable and DisableGridCheckbox leaves Status at its empty
        /// default; btnOK_Click then demands at least one pick.
        /// </summary>
        bool mustSelectOne = false;
        bool allEvent_Stand = false;
        bool allEvent_Ingressus = false;
        /// <summary>
        /// The priority the dialog was opened for. Rows whose Priority text equals its ToString()
        /// stay selectable, and rows with any other nonempty Priority are blocked.
        /// </summary>
        int prioritySelectedEvent = 0;
        public wEventType(
            Dictionary<string, string> ingressus,
            Dictionary<string, string> stand,
            bool allIngress,
            bool allStand,
            bool MustSelectOne,
            int priority)
        {
            // Any exception during setup is swallowed, so the window still opens with whatever was
            // loaded up to that point.
            try
            {
                InitializeComponent();
                dictIngressus = ingressus;
                dictStand = stand;
                mustSelectOne = MustSelectOne;
                allEvent_Stand = allStand;
                allEvent_Ingressus = allIngress;
                prioritySelectedEvent = priority;

                // In TATSendiri mode only StandAlone events are shown. The search area is
                // collapsed to zero height and the StandAlone radio button is forced on before
                // loading, so later calls that test rbIngressus act on dtStand1.
                if (AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.TATSendiri)
                {
                    // hide area criteria pencarian
                    grdSearchOption.Height = new GridLength(0, GridUnitType.Pixel);
                    // select stand, tutup grid ingressus
                    rbIngressus.IsChecked = false;
                    rbStand.IsChecked = true;
                    // populated all events stand
                    LoadDefault_TCMSv3();
                }
                else
                {
                    LoadDefault();
                }
                // PopulatedMultilangual runs after UpdateElementLanguage, so its captions are the
                // ones that remain on the controls it sets.
                UiHelper.UpdateElementLanguage(this);
                PopulatedMultilangual();
            }
            catch { }

        }
        protected void PopulatedMultilangual()
        {
            // Captions are looked up by numeric text codes. Column 0 is not given a caption here
            // because SetHeaderChecked replaces its whole header template.
            groupBox1.Header = clsFuncs.PopulateMultilangual("030503");// "Selected Event";
            btnOK.Content = clsLanguage.Label_OK;
            btnCancel.Content = clsLanguage.Label_Cancel;
            Title = clsFuncs.PopulateMultilangual("000055");// "Event";
            grdEvent.Columns[1].Header = "030415"; // "Event ID";
            grdEvent.Columns[2].Header = clsLanguage.Label_Name;
            lblSearch.Content = clsFuncs.PopulateMultilangual("030506"); // "Search for";
            rbIngressus.Content = clsFuncs.PopulateMultilangual("030504"); // "Ingressus Event";
            rbStand.Content = clsFuncs.PopulateMultilangual("030448"); // StandAlone Event;
            // msgError is shown by btnOK_Click when mustSelectOne is set and nothing is picked.
            msgError = clsFuncs.PopulateMultilangual("030507");// "Please select Event";
        }
        protected void LoadDefault()
        {
            try
            {
                dtStand1 = AppLib.lib.clsFuncs.GetAllEventTypeStandAlone_Multilangual();
                dtIngres1 = AppLib.lib.clsFuncs.GetAllEventTypeIngressus_Multilangual();

                AppLib.lib.clsFuncs.PopulateMultilangual_DataTable(dtStand1, "000055");
                AppLib.lib.clsFuncs.PopulateMultilangual_DataTable(dtIngres1, "000055");

                // Select defaults to false and Status to an empty string for every row. Both
                // columns must exist before AutoCheckSelectedEvent and DisableGridCheckbox write
                // to them.
                DataColumn col1 = new DataColumn("Select");
                col1.DataType = typeof(bool);
                col1.DefaultValue = false;
                dtIngres1.Columns.Add(col1);

                DataColumn col2 = new DataColumn("Status");
                col2.DataType = typeof(string);
                col2.DefaultValue = "";
                dtIngres1.Columns.Add(col2);

                DataColumn col3 = new DataColumn("Select");
                col3.DataType = typeof(bool);
                col3.DefaultValue = false;
                dtStand1.Columns.Add(col3);

                DataColumn col4 = new DataColumn("Status");
                col4.DataType = typeof(string);
                col4.DefaultValue = "";
                dtStand1.Columns.Add(col4);

                // Order matters here. Ticks from the caller's picks are set first, and then
                // DisableGridCheckbox clears the tick on rows with another priority, so a
                // preselected but blocked row ends up unticked in the table.
                AutoCheckSelectedEvent();

                //set disable checkbox not permitted
                DisableGridCheckbox(dtIngres1);
                DisableGridCheckbox(dtStand1);
                // Row counts are taken once, after loading and before any search, and stay fixed
                // for the dialog's life.
                standTotalRow = dtStand1.Rows.Count;
                ingressusTotalRow = dtIngres1.Rows.Count;
                // The StandAlone table itself, not a copy, is bound first; SearchDevice later
                // binds copies instead.
                grdEvent.ItemsSource = dtStand1;
                grdEvent.RefreshData();
            }
            catch { }
        }
        protected void LoadDefault_TCMSv3()
        {
            try
            {
                // Follows the same steps as LoadDefault for the StandAlone table only. dtIngres1
                // stays an empty table with no columns, and ingressusTotalRow stays 0.
                dtStand1 = AppLib.lib.clsFuncs.GetAllEventTypeStandAlone_Multilangual();

                AppLib.lib.clsFuncs.PopulateMultilangual_DataTable(dtStand1, "000055");

                DataColumn col1 = new DataColumn("Select");
                col1.DataType = typeof(bool);
                col1.DefaultValue = false;
                dtStand1.Columns.Add(col1);

                DataColumn col2 = new DataColumn("Status");
                col2.DataType = typeof(string);
                col2.DefaultValue = "";
                dtStand1.Columns.Add(col2);

                AutoCheckSelectedEvent();

                //set disable checkbox not permitted
                DisableGridCheckbox(dtStand1);
                standTotalRow = dtStand1.Rows.Count;
                grdEvent.ItemsSource = dtStand1;
                grdEvent.RefreshData();
            }
            catch { }
        }
        protected void DisableGridCheckbox(DataTable dt)
        {
            // When mustSelectOne is true the loop is skipped, so Status stays empty and no tick is
            // cleared.
            if (!mustSelectOne)
            {
                for (int i = 0; i <= dt.Rows.Count - 1; i++)
                {
                    // A DBNull Priority also gives an empty string from ToString(), so such rows
                    // count as system events and are marked Valid.
                    if (dt.Rows[i]["Priority"].ToString() == string.Empty)    // event sistem
                    {
                        dt.Rows[i]["Status"] = STRPermitted;
                    }
                    else
                    {
                        // An event already holding the priority this dialog was opened for stays
                        // selectable; its Select value is left untouched. For example, with
                        // priority 2 a row whose Priority is "2" becomes Valid.
                        if (dt.Rows[i]["Priority"].ToString() == prioritySelectedEvent.ToString())
                        {
                            dt.Rows[i]["Status"] = STRPermitted;
                        }
                        else
                        {
                            // An event with another priority is blocked, and its tick is cleared
                            // in the table.
                            dt.Rows[i]["Status"] = STRNotPermitted;
                            dt.Rows[i]["Select"] = false;
                        }
                    }
                }
            }
        }
        protected void AutoCheckSelectedEvent()
        {
            try
            {
                // Seeds the lists from the caller's dictionaries and ticks rows by matching
                // EventID text. An ID that matches no row is still added to the list, but no row
                // is ticked for it.
                if (AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.TATSendiri)
                {
                    if (allEvent_Stand)
                    {
                        // SetControlCheckStatus acts on the table chosen by the radio buttons,
                        // which here is StandAlone because the constructor checked rbStand. It
                        // ticks only the rows that IsValidEvent accepts.
                        SetControlCheckStatus(true);
                        SetHeaderChecked(true);
                    }
                    else
                    {
                        // If dictStand is null, the foreach throws and the catch ends the method,
                        // leaving the lists empty.
                        foreach (KeyValuePair<string, string> pair in dictStand)
                        {
                            list_StandAlone.Add(pair.Key, pair.Value);
                            foreach (DataRow row in dtStand1.Rows)
                            {
                                if (row["EventID"].ToString() == pair.Key)
                                {
                                    row["Select"] = true;
                                    break;
                                }
                            }
                            // The header state is recomputed after each pair, so the final call
                            // decides it; with 10 rows and 10 matching preselected IDs it ends
                            // checked.
                            SetHeaderChecked(list_StandAlone.Count == dtStand1.Rows.Count);
                        }
                    }
                }
                else
                {
                    if (allEvent_Stand)
                    {
                        // Here SetControlCheckStatus targets whichever table the radio buttons
                        // select at this point.
                        SetControlCheckStatus(true);
                        SetHeaderChecked(true);
                    }
                    else
                    {
                        foreach (KeyValuePair<string, string> pair in dictStand)
                        {
                            list_StandAlone.Add(pair.Key, pair.Value);
                            foreach (DataRow row in dtStand1.Rows)
                            {
                                if (row["EventID"].ToString() == pair.Key)
                                {
                                    row["Select"] = true;
                                    break;
                                }
                            }
                        }
                        // The header is checked only when the number of preselected IDs equals the
                        // table's row count, for example 8 IDs against 8 rows.
                        SetHeaderChecked(list_StandAlone.Count == dtStand1.Rows.Count);
                    }

                    if (allEvent_Ingressus)
                    {
                        // Every row is ticked and added without a validity check.
                        // DisableGridCheckbox, called afterwards, clears the tick on rows with
                        // another priority, while their entries stay in list_Ingressus.
                        foreach (DataRow row in dtIngres1.Rows)
                        {
                            row["Select"] = true;
                            ListAddItem(row["EventID"].ToString(), row["Name"].ToString(), list_Ingressus);
                        }
                    }
                    else
                    {
                        // auto cek event dikonfigurasi
                        foreach (KeyValuePair<string, string> pair in dictIngressus)
                        {
                            // Dictionary.Add throws on a repeated key. list_Ingressus starts empty
                            // and this method runs once per dialog, so keys taken from
                            // dictIngressus cannot repeat.
                            list_Ingressus.Add(pair.Key, pair.Value);
                            foreach (DataRow row in dtIngres1.Rows)
                            {
                                if (row["EventID"].ToString() == pair.Key)
                                {
                                    row["Select"] = true;
                                    break;
                                }
                            }
                        }
                    }
                }

            }
            catch { }
        }
        protected void SetControlCheckStatus(bool status)
        {
            try
            {
                // The cursor is reset after the try block, so it returns to the arrow even when
                // the work throws.
                Cursor = System.Windows.Input.Cursors.Wait;
                if (rbIngressus.IsChecked == true)
                {
                    SetControlCheckStatus_Type(status, dtIngres1, list_Ingressus);
                }
                else
                {
                    SetControlCheckStatus_Type(status, dtStand1, list_StandAlone);
                }
            }
            catch { }
            Cursor = System.Windows.Input.Cursors.Arrow;
        }
        protected void SetControlCheckStatus_Type(bool status, DataTable dt, Dictionary<string, string> item)
        {
            // The list is rebuilt from scratch. Checking adds every row IsValidEvent accepts, and
            // that call also unticks the rejected rows; unchecking clears all ticks and leaves the
            // list empty.
            item.Clear();
            if (status)//jika dicek
            {
                foreach (DataRow r in dt.Rows)
                {
                    if (IsValidEvent(r))
                    {
                        r["Select"] = true;
                        ListAddItem(r["EventID"].ToString(), r["Name"].ToString(), item);
                    }
                }
            }
            else
            {
                foreach (DataRow r in dt.Rows)
                {
                    r["Select"] = false;
                }
            }
            //set datasource
            grdEvent.ItemsSource = dt;
            // Binds dt itself to the grid, replacing any copy that SearchDevice had bound.
            grdEvent.RefreshData();
            grdEvent.View.CommitEditing();
            grdEvent.Focus();
        }
        protected void ListAddItem(string eventID, string name, Dictionary<string, string> item)
        {
            try
            {
                // add becomes true when the ID is already a key. In that case the existing entry
                // keeps its first name and nothing is added, so repeated ticks never throw.
                bool add = false;
                foreach (KeyValuePair<string, string> pair in item)
                {
                    if (eventID == pair.Key)
                    {
                        add = true;
                        break;
                    }
                }
                if (!add)
                {
                    item.Add(eventID, name);
                }
            }
            catch { }
        }
        protected void ListRemoveItem(string eventID, Dictionary<string, string> item)
        {
            try
            {
                // Removing an absent ID does nothing; a null ID throws, and the catch swallows it.
                item.Remove(eventID);
            }
            catch { }
        }
        private void chkSelect_Click(object a, System.Windows.Input.MouseButtonEventArgs b)
        {
            // SetHeaderChecked wires this handler into the header checkbox. It applies the
            // opposite of the header's current IsChecked to every row of the current table.
            DevExpress.Xpf.Editors.CheckEdit chked = a as DevExpress.Xpf.Editors.CheckEdit;
            SetControlCheckStatus(!chked.IsChecked.Value);
        }
        protected void SetHeaderChecked(bool status)
        {
            // Builds a new header template for column 0 on every call, passing status and the
            // header click handler.
            grdEvent.Columns[0].HeaderTemplate = WindowHelper.CheckBoxHeader(status, new MouseButtonEventHandler(chkSelect_Click));
        }
        private void rbStand_Click(object a, RoutedEventArgs b)
        {
            // Switching the radio button reruns SearchDevice, which binds the newly selected table
            // with its ticks restored from its list.
            SearchDevice();
            grdEvent.Focus();
        }
        private void rbIngressus_Click(object a, RoutedEventArgs b)
        {
            SearchDevice();
            grdEvent.Focus();
        }
        private void btnOK_Click(object a, RoutedEventArgs b)
        {

            try
            {
                // Picks are counted from the lists, not from the grid ticks.
                if (mustSelectOne == true && list_Ingressus.Count == 0 && list_StandAlone.Count == 0)
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), msgError, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Window);
                    return;
                }
                else
                {
                    // Both flags are set together, and only when each list size equals its table's
                    // row count. In TATSendiri mode both Ingressus values are 0, so 12 picks out
                    // of 12 StandAlone rows sets both flags true, and 11 of 12 sets both false.
                    if (ingressusTotalRow == list_Ingressus.Count && standTotalRow == list_StandAlone.Count)
                    {
                        allEvent_Ingressus = true;
                        allEvent_Stand = true;
                    }
                    else
                    {
                        allEvent_Ingressus = false;
                        allEvent_Stand = false;
                    }
                    DialogResult = true;
                }
            }
            catch
            {
                // Any exception closes the dialog as cancelled.
                DialogResult = false;
            }
        }
        private void btnCancel_Click(object a, RoutedEventArgs b)
        {
            DialogResult = false;
        }
        private void grdEvent_SelectionChanged(object a, System.Windows.Controls.SelectionChangedEventArgs b)
        {

        }
        private void btnSearch_Click(object a, RoutedEventArgs b)
        {
            SearchDevice();
            grdEvent.Focus();
        }
        private void search_EditValueChanged(object a, DevExpress.Xpf.Editors.EditValueChangedEventArgs b)
        {
            // Every edit of the search box reruns SearchDevice.
            SearchDevice();
        }
        protected void SearchDevice()
        {
            try
            {
                // Ticks in the source table are rebuilt from the list before Status is recomputed,
                // so a listed row with another priority ends up unticked.
                Cursor = System.Windows.Input.Cursors.Wait;
                if (rbIngressus.IsChecked == true)
                {
                    CheckSelectedItem(dtIngres1, list_Ingressus);
                    DisableGridCheckbox(dtIngres1);
                    // The view has no filter or sort, so ToTable returns a full copy. The grid
                    // then edits that copy, and the list carries the ticks back to the source
                    // table on the next call.
                    DataView dView = new DataView(dtIngres1);

                    using (DataTable dtResult = dView.ToTable())
                    {
                        grdEvent.ItemsSource = null;
                        grdEvent.ItemsSource = dtResult;
                        grdEvent.RefreshData();
                        grdEvent.View.CommitEditing();
                        // The header is checked only when every shown row is ticked and there is
                        // at least one row: 5 ticked of 5 gives checked, and 0 rows gives
                        // unchecked.
                        SetHeaderChecked(dtResult.Select("[Select] = True").Length == dView.Count && dView.Count != 0);
                    }
                }
                else
                {
                    CheckSelectedItem(dtStand1, list_StandAlone);
                    DisableGridCheckbox(dtStand1);
                    DataView dView = new DataView(dtStand1);
                    using (DataTable dtResult = dView.ToTable())
                    {
                        grdEvent.ItemsSource = null;
                        grdEvent.ItemsSource = dtResult;
                        grdEvent.RefreshData();
                        grdEvent.View.CommitEditing();
                        SetHeaderChecked(dtResult.Select("[Select] = True").Length == dView.Count && dView.Count != 0);
                    }
                }
            }
            catch { }
            Cursor = System.Windows.Input.Cursors.Arrow;
        }
        /// <summary>
        /// Clears every tick, then sets ticks for listed events only.
        /// </summary>
        protected void CheckSelectedItem(DataTable dt, Dictionary<string, string> list)
        {
            try
            {
                foreach (DataRow row in dt.Rows)
                    row["Select"] = false;
                // The inner loop stops at the first matching EventID, so if the table holds
                // duplicate IDs, only the first of them is ticked.
                foreach (KeyValuePair<string, string> pair in list)
                {

                    foreach (DataRow row in dt.Rows)
                    {
                        if (row["EventID"].ToString() == pair.Key)
                        {
                            row["Select"] = true;
                            break;
                        }
                    }
                }
            }
            catch { }
        }
        private void chkSelect_Click(object a, RoutedEventArgs b)
        {
            try
            {
                // The tick read from the focused row decides whether that row is added to or
                // removed from the current list.
                string EventID = grdEvent.GetFocusedRowCellValue("EventID") as string;
                string Name = grdEvent.GetFocusedRowCellValue("Name") as string;
                bool Selected = AppLib.lib.clsCommon.ToBoolean(grdEvent.GetFocusedRowCellValue("Select"));

                AddRemoveToDictionary(Selected, EventID, Name);
                grdEvent.View.CommitEditing();
            }
            catch { }
        }
        private void AddRemoveToDictionary(bool Selected, string EventID, string Name)
        {
            // A tick adds the row and recomputes the header from the source table. An untick
            // removes the row and unchecks the header, since at least one row is now unticked.
            if (Selected && EventID != null)
            {
                ListAddItem(EventID, Name, GetCurrentList());
                if (rbIngressus.IsChecked == true) ChangeHeaderState(dtIngres1); else ChangeHeaderState(dtStand1);
            }
            else
            {
                GetCurrentList().Remove(EventID);
                SetHeaderChecked(false);
            }
        }
        private void grdEvent_KeyDown(object a, KeyEventArgs b)
        {
            // Key names are stored as Key.ToString(), such as Space, Enter, Up or Down, and
            // grdEvent_MouseDown tests for those strings.
            key = b.Key.ToString();
        }
        private void grdEvent_KeyUp(object a, KeyEventArgs b)
        {
            key = string.Empty;
        }
        private void grdEvent_MouseDown(object a, System.Windows.Input.MouseButtonEventArgs b)
        {
            try
            {
                // A nonempty key means a key is held while the mouse goes down, so the click is
                // handled as keyboard selection; otherwise only a click in the tick box area
                // toggles the row.
                if (key != string.Empty)
                {
                    // BeginDataUpdate holds grid updates until EndDataUpdate, and the finally
                    // block makes sure EndDataUpdate runs even when reading a cell throws.
                    grdEvent.BeginDataUpdate();
                    try
                    {
                    Dictionary<string, string> currentList = GetCurrentList();
                    int select = 0;
                    bool Selected = AppLib.lib.clsCommon.ToBoolean(grdEvent.GetFocusedRowCellValue("Select"));
                    string EventID = grdEvent.GetFocusedRowCellValue("EventID").ToString();
                    string Name = grdEvent.GetFocusedRowCellValue("Name").ToString();

                    // Space or Enter toggles the focused row only if its Status is accepted, and
                    // updates the list to match.
                    if (key == "Space" || key == "Enter")
                    {
                        if (IsValidEvent(grdEvent.GetFocusedRowCellValue("Status").ToString()))
                        {

                            grdEvent.SetFocusedRowCellValue("Select", !Selected);
                            if (!Selected) ListAddItem(EventID, Name, currentList); else ListRemoveItem(EventID, currentList);
                        }

                    }
                    else if (key == "Down" || key == "Up")
                    {
                        // Up or Down makes the ticks follow the grid's row selection. Every
                        // visible non-group row is unticked, then each selected row with an
                        // accepted Status is ticked and added to the list.
                        for (int i = 0; i < grdEvent.VisibleRowCount; i++)
                        {
                            int visibleRowHandle = this.grdEvent.GetRowHandleByVisibleIndex(i);
                            if (!this.grdEvent.IsGroupRowHandle(visibleRowHandle))
                            {
                                grdEvent.SetCellValue(visibleRowHandle, "Select", false);
                                ListRemoveItem(EventID, currentList);
                            }
                        }
                        foreach (System.Data.DataRowView drv in grdEvent.SelectedItems)
                        {
                            if (IsValidEvent(drv["Status"].ToString()))
                            {
                                drv["Select"] = true;
                                ListAddItem(drv["EventID"].ToString(), drv["Name"].ToString(), currentList);
                            }
                            select++;
                        }
                    }
                    }
                    finally
                    {
                        grdEvent.EndDataUpdate();
                    }
                    grdEvent.View.CommitEditing();
                    grdEvent.Focus();
                    // The header is recomputed from the source table that belongs to the current
                    // radio button.
                    if (rbIngressus.IsChecked == true) ChangeHeaderState(dtIngres1); else ChangeHeaderState(dtStand1);
                }
                else
                {
                    // X is measured from the grid's left edge, and only 30 to 40 pixels inclusive
                    // counts as a hit on the tick box. A click at X 35 toggles the focused row,
                    // and one at X 50 does nothing here.
                    var xPos = b.GetPosition(grdEvent).X;
                    if (xPos >= 30 && xPos <= 40)
                    {
                        if (IsValidEvent(grdEvent.GetFocusedRowCellValue("Status").ToString()))
                        {
                            Dictionary<string, string> currentList = GetCurrentList();
                            grdEvent.BeginDataUpdate();
                            try
                            {
                            bool Selected = AppLib.lib.clsCommon.ToBoolean(grdEvent.GetFocusedRowCellValue("Select"));
                            string EventID = grdEvent.GetFocusedRowCellValue("EventID").ToString();
                            string Name = grdEvent.GetFocusedRowCellValue("Name").ToString();
                            grdEvent.SetFocusedRowCellValue("Select", !Selected);
                            if (!Selected) ListAddItem(EventID, Name, currentList); else ListRemoveItem(EventID, currentList);
                            }
                            finally
                            {
                                grdEvent.EndDataUpdate();
                            }
                            grdEvent.View.CommitEditing();
                            grdEvent.Focus();
                            if (rbIngressus.IsChecked == true) ChangeHeaderState(dtIngres1); else ChangeHeaderState(dtStand1);
                        }
                    }
                }
            }
            catch { }
        }
        protected void ChangeHeaderState(DataTable dt)
        {
            try
            {
                // An empty table gives 0 == 0, so the header ends checked.
                DataRow[] result = dt.Select("[Select] = True");
                SetHeaderChecked(result.Length == dt.Rows.Count);
                grdEvent.View.CommitEditing();
                grdEvent.Focus();
            }
            catch { }
        }
        private void col_KeyDown(object a, KeyEventArgs b)
        {
            // Column editors record keys the same way as the grid key handlers.
            key = b.Key.ToString();
        }
        private void col_KeyUp(object a, KeyEventArgs b)
        {
            key = string.Empty;
        }
        /// <summary>
        /// When mustSelectOne is false only rows with an empty Priority or this dialog's priority
        /// are valid, and a rejected row has its Select cleared as a side effect; any exception
        /// counts as not valid.
        /// </summary>
        protected bool IsValidEvent(DataRow dr)
        {
            try
            {
                // Tests Priority directly rather than Status. It therefore works before
                // DisableGridCheckbox has filled Status, as when SetControlCheckStatus_Type runs
                // during load.
                if (!mustSelectOne)
                {
                    //jika tidak harus di centang, maka event yang bisa di pilih adalah event yang priority nya kosong atau priority ini
                    if (dr["Priority"].ToString() == string.Empty || dr["Priority"].ToString() == prioritySelectedEvent.ToString())
                    {
                        return true;
                    }
                    else
                    {
                        dr["Select"] = false;
                        return false;
                    }
                }
                else
                {
                    return true;
                }

            }
            catch
            {
                return false;
            }
        }
        protected bool IsValidEvent(string eventStatus)
        {
            try
            {
                // With mustSelectOne set, Status is never filled, so every row is accepted.
                // Otherwise only the exact text Valid passes, and an empty or Invalid Status
                // fails.
                if (!mustSelectOne)
                {
                    if (eventStatus == STRPermitted)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        protected Dictionary<string, string> GetCurrentList()
        {
            // A null IsChecked counts as unchecked, so the StandAlone list is returned.
            if (rbIngressus.IsChecked == true)
                return list_Ingressus;
            else
                return list_StandAlone;
        }
        /// <summary>
        /// Returns the dialog's own dictionary instance, which the caller reads after the dialog
        /// closes.
        /// </summary>
        public Dictionary<string, string> ListIngressus
        {
            get
            {
                return list_Ingressus;
            }
        }
        public Dictionary<string, string> ListStandAlone
        {
            get
            {
                return list_StandAlone;
            }
        }
        /// <summary>
        /// btnOK_Click sets this flag; on cancel the flags keep the values passed to the
        /// constructor.
        /// </summary>
        public bool AllEvent_Ingressus
        {
            get
            {
                return allEvent_Ingressus;
            }
        }
        public bool AllEvent_Stand
        {
            get
            {
                return allEvent_Stand;
            }
        }

        private void grdEvent_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {

        }
    }
}
