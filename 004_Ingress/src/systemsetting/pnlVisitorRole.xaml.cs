/*
 * Loads one of two lookup lists (records with an ID, a name and a description) into a DevExpress
 * grid and lets the user add, edit and delete entries before applying them to the database. The
 * sStatus value given to the constructor picks the list: "V" routes every load, create, update and
 * remove through the Visitor_Role_* calls, and any other value through the Visitor_Vehicle_*
 * calls. Grid edits touch only the in-memory DataTable, whose "Delete" column doubles as the row
 * checkbox. Apply runs RemoveFromDB, then SaveToDB, then ShowPanel, which reloads from the
 * database and retakes the snapshot SaveToDB compares against. Edit mode is kept in
 * bEditButtonClick and mirrored to SystemSettings.IsEditState.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace Ingress.systemsetting
{
	/// <summary>
	/// Interaction logic for pnlVisitorRole.xaml
	/// </summary>
	public partial class pnlVisitorRole : UserControl
	{		
		/// <summary>
		/// True while the panel is in edit mode. Grid clicks, double-clicks, checkbox clicks and
		/// btnUpdate_Click do nothing until it is set, and every toggle also writes the new value
		/// to AppLib.IngressLib.SystemSettings.IsEditState.
		/// </summary>
		bool bEditButtonClick = false;
		/// <summary>
		/// Chooses the row UpdateItemtoGrid writes to. A double-click sets it true so the focused
		/// row is edited; btnUpdate_Click sets it false so the first checked row is edited.
		/// </summary>
		bool bFlagAll = false;

        string sStatus = string.Empty;
        string sTranlogSource = string.Empty;
        /// <summary>
        /// Language used for the current captions. ShowPanel only reruns PopulateMultilingual when
        /// the system language code differs from this value.
        /// </summary>
        string sCurrentLanguageCode = string.Empty;
        /// <summary>
        /// Name of the key last pressed in the grid (for example "LeftCtrl"), or empty once it is
        /// released. gridControl1_MouseDown reads it to choose between toggle and range marking.
        /// </summary>
        string sKeyDown = string.Empty;

        /// <summary>
        /// The table the grid is bound to. ShowPanel, AddItemtoGrid and DeleteItemfromGrid each set
        /// it, and all build the same five columns: No, ID, Name, Desc and Delete.
        /// </summary>
        public System.Data.DataTable dTable;
        /// <summary>
        /// Copy of the table as loaded by ShowPanel. SaveToDB looks rows up here by ID to find
        /// which names and descriptions changed.
        /// </summary>
        public System.Data.DataTable dTableOriginal; 
        /// <summary>
        /// IDs of the rows removed from the grid since edit mode was last toggled. It is recreated
        /// in btnEdit_Click, filled by DeleteItemfromGrid and read by RemoveFromDB.
        /// </summary>
        public System.Data.DataTable dTableRemove;
        /// <summary>
        /// The add/edit dialog that is currently open. btnOK_Click and the Add and Update grid
        /// methods read its txtName and txtDesc boxes.
        /// </summary>
        winVisitorRole winVR;

        /// <summary>
        /// Its signature matches DependencyObject.SetValue, so SaveToDB can pass
        /// barProgress.SetValue through Dispatcher.Invoke.
        /// </summary>
        private delegate void SetProgressBarValue(DependencyProperty dp, object value);

        /// <summary>
        /// The status is stored before ShowPanel runs because the load, the captions and every
        /// database call branch on it.
        /// </summary>
        public pnlVisitorRole(string sStatus)
        {
            InitializeComponent();
            this.sStatus = sStatus;            
            ShowPanel();
        }

		/// <summary>
		/// Sets the grid column headers, the description label and the six button captions to their
		/// translations, which PopulateMultilangual looks up by their English text.
		/// </summary>
		public void PopulateMultilingual()
		{
			grcNo.Header			= AppLib.lib.clsFuncs.PopulateMultilangual("No");
			grcName.Header			= AppLib.lib.clsFuncs.PopulateMultilangual("Name");
			grcDesc.Header			= AppLib.lib.clsFuncs.PopulateMultilangual("Description");

			// The label shows the visitor-role caption only for status "V"; any other status shows
			// the vehicle caption.
			if(this.sStatus == "V")
				tblVisitorDescription.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Visitor Role Description");
			else
				tblVisitorDescription.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Vehicle Description");

			btnEdit.Content			= AppLib.lib.clsFuncs.PopulateMultilangual("Edit");
			btnCancel.Content		= AppLib.lib.clsFuncs.PopulateMultilangual("Cancel");
			btnApply.Content		= AppLib.lib.clsFuncs.PopulateMultilangual("Apply");

			btnAdd.Content			= AppLib.lib.clsFuncs.PopulateMultilangual("Add");
			btnUpdate.Content		= AppLib.lib.clsFuncs.PopulateMultilangual("Update");
			btnDelete.Content		= AppLib.lib.clsFuncs.PopulateMultilangual("Delete");
		}

        /// <summary>
        /// Rebuilds the grid from the database and resets the header checkbox. Any edits still held
        /// in the grid are discarded, which is why Cancel and Apply both end by calling this.
        /// </summary>
        public void ShowPanel()
        {
            DataRow r;

            // The same five-column schema is built again in AddItemtoGrid and DeleteItemfromGrid.
            // Rows are read back from the grid by these column names, so all three copies must
            // stay in step.
            dTable = new DataTable();
            dTable.Columns.Add("No", typeof(System.Int32));
            dTable.Columns.Add("ID", typeof(System.Int32));
            dTable.Columns.Add("Name", typeof(string));
            dTable.Columns.Add("Desc", typeof(string));
            dTable.Columns.Add("Delete", typeof(bool));

            try
            {
                if (sCurrentLanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
                {
                    PopulateMultilingual();
                    sCurrentLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
                }

				// Whether the user may enter edit mode depends only on the
				// SystemSettings.VisitorRole privilege, and this is re-evaluated on every reload.
				btnEdit.IsEnabled = AppLib.IngressLib.UserPrivilege.SystemSettings.VisitorRole;

                scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                                
                // Both branches fill the table the same way and differ only in which query
                // supplies the rows.
                if (this.sStatus == "V")
                {
                    using (DataTable dTable1 = AppLib.lib.clsSQL.Visitor_Role_Get())
                    {
                        foreach (DataRow dr in dTable1.Rows)
                        {
                            r = dTable.NewRow();

                            // No is a 1-based running count taken before the row is added. With
                            // three source rows the values are 1, 2 and 3, and every Delete
                            // checkbox starts cleared.
                            r["No"] = dTable.Rows.Count + 1;
                            r["ID"] = Convert.ToInt32(dr["ID"]);
                            r["Name"] = dr["Name"].ToString();
                            r["Desc"] = dr["Desc"].ToString();
                            r["Delete"] = false;

                            dTable.Rows.Add(r);
                        }                        
                    }                     
                }
                else
                {
                    using (DataTable dTable2 = AppLib.lib.clsSQL.Visitor_Vehicle_Get())
                    {
                        foreach (DataRow dr in dTable2.Rows)
                        {
                            r = dTable.NewRow();

                            r["No"] = dTable.Rows.Count + 1;
                            r["ID"] = Convert.ToInt32(dr["ID"]);
                            r["Name"] = dr["Name"].ToString();
                            r["Desc"] = dr["Desc"].ToString();
                            r["Delete"] = false;

                            dTable.Rows.Add(r);
                        }  
                    } 
                }

                // The snapshot is taken after the rows are filled so that it matches what the
                // database returned. SaveToDB treats it as the "before" state.
                dTableOriginal = dTable.Copy();

                // The rebind is wrapped in Begin/EndDataUpdate so the grid redraws once. Clearing
                // the selection first means no highlight is carried over from the table being
                // replaced.
                gridControl1.BeginDataUpdate();
                gridControl1.UnselectAll();
                gridControl1.ItemsSource = dTable;                
                gridControl1.EndDataUpdate();
                gridControl1.View.CommitEditing();

                // No row is checked after a load, so the header checkbox is drawn cleared.
                SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so the panel stays up and shows whatever
                // the grid was last bound to.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ShowPanel", "", ex.ToString());
            }
        }


        /// <summary>
        /// Switches between view and edit mode, showing the matching buttons and flipping both edit
        /// flags. It behaves exactly like the Edit and Cancel buttons' toggle.
        /// </summary>
        public void EnabledController()
        {
            if (bEditButtonClick)
            {
                EnabledController(false);
                bEditButtonClick = false;
                AppLib.IngressLib.SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                bEditButtonClick = true;
                AppLib.IngressLib.SystemSettings.IsEditState = true;
            }                
        }

		/// <summary>
		/// true shows the checkbox column Select1 and the Add, Update and Delete buttons, and swaps
		/// Edit for Apply and Cancel. false hides and disables all of these and shows only Edit.
		/// </summary>
		protected void EnabledController(bool isEnabled)
		{
			if(isEnabled)
			{
				grcNo.Visible = !isEnabled;
				grcName.Visible= !isEnabled;
				grcDesc.Visible = !isEnabled;
				Select1.Visible = isEnabled;

				grcDesc.Visible = isEnabled;
				grcName.Visible = isEnabled;
				grcNo.Visible = isEnabled;

				btnAdd.Visibility = Visibility.Visible;
				btnUpdate.Visibility = Visibility.Visible;
				btnDelete.Visibility = Visibility.Visible;

				// Only Add is enabled on entering edit mode. Update and Delete stay as they are
				// until EnabledCheckBox counts the checked rows.
				btnAdd.IsEnabled = true;

				btnEdit.Visibility = Visibility.Hidden;
				btnApply.Visibility = Visibility.Visible;
				btnCancel.Visibility = Visibility.Visible;
			}
			else
			{
				Select1.Visible = isEnabled;

				btnAdd.Visibility = Visibility.Hidden;
				btnUpdate.Visibility = Visibility.Hidden;
				btnDelete.Visibility = Visibility.Hidden;

				// Update and Delete are disabled as well as hidden, so they stay inert even if
				// something makes them visible again.
				btnAdd.IsEnabled = false;
				btnUpdate.IsEnabled = false;
				btnDelete.IsEnabled = false;

				btnEdit.Visibility = Visibility.Visible;
				btnApply.Visibility = Visibility.Hidden;
				btnCancel.Visibility = Visibility.Hidden;
			}
		}

        /// <summary>
        /// Counts the visible data rows whose Delete checkbox is set and enables the row buttons
        /// from that count. Update needs exactly one checked row because it edits a single record;
        /// Delete accepts any number.
        /// </summary>
        void EnabledCheckBox()
        {
            int iCountCheck = 0;            

            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
            {
                int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                // Group rows have no Delete cell, so only data rows are counted.
                if (!gridControl1.IsGroupRowHandle(rowHandle))
                {
                    bool b = Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "Delete"));
                    if (b) iCountCheck++;
                }
            }

			// For example, with two rows checked Update is disabled and Delete is enabled; with
			// none checked both are disabled.
			btnUpdate.IsEnabled = (iCountCheck == 1);
			btnDelete.IsEnabled = (iCountCheck > 0);
        }

        /// <summary>
        /// Sets the Delete checkbox of every visible data row to status inside one data update,
        /// then recomputes the Update and Delete buttons.
        /// </summary>
        void SelectDeselectRows(bool status)
        {
            gridControl1.BeginDataUpdate();
            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        gridControl1.SetCellValue(rowHandle, "Delete", status);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "SelectDeselectRows", "", ex.ToString());
            }
            finally
            {
                // Ending the update in finally stops a failed SetCellValue from leaving the grid
                // locked, and the buttons are refreshed whether or not an error occurred.
                gridControl1.EndDataUpdate();
                EnabledCheckBox();                
            }            
        }

        /// <summary>
        /// Runs after a checkbox or mouse change. It commits each checked row through SetCellValue
        /// and CommitEditing, then redraws the header checkbox so it reads checked only when every
        /// row is checked.
        /// </summary>
        protected void SetViewFlag()
        {
            int iCountCheck = 0;

            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        bool b = AppLib.lib.clsCommon.ToBoolean(gridControl1.GetCellValue(rowHandle, "Delete"));
                        if (b)
                        {
                            iCountCheck++;
                            gridControl1.SetCellValue(rowHandle, "Flag", true);                            
                            gridControl1.View.CommitEditing();
                        }
                    }
                }

                // The checked count is compared with all visible rows. With 3 rows and 3 checked
                // the header is checked; with 3 rows and 2 checked, or with an empty grid (0 == 0
                // but excluded), it is cleared.
                if (iCountCheck == gridControl1.VisibleRowCount && iCountCheck != 0)
                    SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "SetViewFlag", "", ex.ToString());
            }
        }

        /// <summary>
        /// Updates the header by replacing the first column's header template with a new CheckEdit
        /// in the requested state. The rows themselves are not changed.
        /// </summary>
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                gridControl1.Columns[0].HeaderTemplate = CreateColumn(status, Chkedit_MouseLeftButtonUp);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "SetViewHeaderChecked", "", ex.ToString());
            }
        }

        /// <summary>
        /// Handler for the header checkbox. If it currently reads checked, all rows are cleared and
        /// the grid selection is removed; otherwise every row is checked and selected. Focus then
        /// returns to the grid.
        /// </summary>
        void Chkedit_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CheckEdit chkFlag = (sender as CheckEdit);

                if (chkFlag.IsChecked == true)
                {
                    SelectDeselectRows(false);
                    gridControl1.UnselectAll();                    
                }
                else
                {
                    SelectDeselectRows(true);
                    gridControl1.SelectAll();                    
                }

                gridControl1.View.CommitEditing();
                gridControl1.Focus();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Chkedit_MouseLeftButtonUp", "", ex.ToString());
            }
        }

        /// <summary>
        /// Runs a nested dispatcher loop that ends once a Background-priority callback clears the
        /// frame's Continue flag. Work queued at higher priority, such as layout and rendering, is
        /// processed first, so the progress bar can repaint while SaveToDB's synchronous loop keeps
        /// the UI thread busy.
        /// </summary>
        void RefreshProgressBar()
        {
            System.Windows.Threading.DispatcherFrame frame = new System.Windows.Threading.DispatcherFrame();
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                new System.Threading.SendOrPostCallback(delegate(object arg)
                {
                    System.Windows.Threading.DispatcherFrame f = arg as System.Windows.Threading.DispatcherFrame; f.Continue = false;
                }), frame);
            System.Windows.Threading.Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Adds the dialog's trimmed name and description as a new unsaved row at the end of the
        /// grid. ID 0 marks the row so that SaveToDB creates it in the database rather than
        /// updating it.
        /// </summary>
        void AddItemtoGrid()
        {
            try
            {
                // A non-empty grid keeps its bound table, so the existing rows and their
                // checkboxes stay. An empty grid gets a fresh table with the standard columns.
                if (gridControl1.VisibleRowCount > 0)
                {
                    dTable = gridControl1.ItemsSource as DataTable;
                }
                else
                {
                    dTable = new DataTable();
                    dTable.Columns.Add("No", typeof(System.Int32));
                    dTable.Columns.Add("ID", typeof(System.Int32));
                    dTable.Columns.Add("Name", typeof(string));
                    dTable.Columns.Add("Desc", typeof(string));
                    dTable.Columns.Add("Delete", typeof(bool));
                }

                DataRow r;

                r = dTable.NewRow();
                // The count is taken before the add. With 4 existing rows the new row is numbered
                // 5, and the string is stored into the Int32 column by DataRow conversion.
                r["No"] = (dTable.Rows.Count + 1).ToString();
                r["ID"] = 0;
                r["Name"] = winVR.txtName.Text.Trim();
                r["Desc"] = winVR.txtDesc.Text.Trim();
                r["Delete"] = false;
                dTable.Rows.Add(r);

                // The visible count is read before the rebind below. When the grid was empty,
                // focus and selection are cleared; otherwise the first row is focused and selected
                // and the header checkbox is reset.
                if (gridControl1.VisibleRowCount == 0)
                {
                    gridControl1.UnselectAll();
                    gridControl1.View.FocusedRowHandle = -1;
                }
                else
                {
                    gridControl1.View.FocusedRowHandle = 0;
                    gridControl1.SelectItem(0);
                    SetViewHeaderChecked(false);
                }

                // Rebinding and RefreshData make the grid show the added row. Nothing is written
                // to the database until Apply.
                gridControl1.BeginDataUpdate();
                gridControl1.ItemsSource = dTable;
                gridControl1.RefreshData();
                gridControl1.EndDataUpdate();                
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "AddItemtoGrid", "", ex.ToString());
            }
        }

        /// <summary>
        /// Writes the dialog's trimmed name and description into one grid row. The row is the
        /// focused one after a double-click (bFlagAll true) or the first checked row after the
        /// Update button.
        /// </summary>
        void UpdateItemtoGrid()
        {
            int rowHandle = 0;

            try
            {
                if(bFlagAll)
                    rowHandle = gridControl1.GetDataRowHandleByGroupRowHandle(this.tableView1.FocusedRowHandle);
                else
                {
                    // The loop breaks on the first data row whose Delete box is set, and rowHandle
                    // keeps that row's handle. btnUpdate_Click is only enabled with exactly one
                    // row checked.
                    for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                    {
                        rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                        if (!gridControl1.IsGroupRowHandle(rowHandle))
                        {
                            bool b = Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "Delete"));
                            if (b)
                            {
                                break;
                            }
                        }
                    }
                }

                
                // Only Name and Desc change in the grid. The ID is kept, so SaveToDB later
                // compares this row with dTableOriginal by ID.
                gridControl1.BeginDataUpdate();                
                gridControl1.SetCellValue(rowHandle, "Name", winVR.txtName.Text.Trim());
                gridControl1.SetCellValue(rowHandle, "Desc", winVR.txtDesc.Text.Trim());
                gridControl1.EndDataUpdate();
                gridControl1.View.CommitEditing();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "UpdateItemtoGrid", "", ex.ToString());
            }
        }

        /// <summary>
        /// Splits the visible rows by their Delete checkbox. Unchecked rows are copied into a new
        /// table and renumbered from 1; checked rows only add their ID to dTableRemove, which must
        /// have been created by btnEdit_Click first.
        /// </summary>
        void DeleteItemfromGrid()
        {
            try
            {   
                dTable = new DataTable();
				dTable.Columns.Add("No", typeof(System.Int32));
				dTable.Columns.Add("ID", typeof(System.Int32));
				dTable.Columns.Add("Name", typeof(string));
				dTable.Columns.Add("Desc", typeof(string));
                dTable.Columns.Add("Delete", typeof(bool));

                DataRow r;

                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        bool b = Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "Delete"));                        
                        
                        if (!b)
                        {
                            r = dTable.NewRow();
                            // Numbering restarts in the new table. For example, deleting the
                            // second of rows 1, 2 and 3 leaves rows numbered 1 and 2.
                            r["No"] = (dTable.Rows.Count + 1).ToString();
                            // Values are read back as display text, so ID goes through
                            // Convert.ToInt32 of the shown string.
                            r["ID"] = Convert.ToInt32(gridControl1.GetCellDisplayText(rowHandle, "ID"));
                            r["Name"] = gridControl1.GetCellDisplayText(rowHandle, "Name").ToString();
                            r["Desc"] = gridControl1.GetCellDisplayText(rowHandle, "Desc").ToString();
                            r["Delete"] = false;
                            dTable.Rows.Add(r);
                        }
                        else
                        {
                            r = dTableRemove.NewRow();
                            r["ID"] = Convert.ToInt32(gridControl1.GetCellDisplayText(rowHandle, "ID"));
                            dTableRemove.Rows.Add(r);                            
                        }
                    }                    
                }

                // When every row was removed, the header checkbox is cleared, since an empty grid
                // has nothing left to be checked.
                if (dTable.Rows.Count == 0)
                {
                    SetViewHeaderChecked(false);
                }

                // The grid is bound to the filtered table, so deleted rows vanish at once but stay
                // in the database until Apply runs RemoveFromDB.
                gridControl1.BeginDataUpdate();                
                gridControl1.ItemsSource = dTable;
                gridControl1.UnselectAll();                                
                gridControl1.EndDataUpdate();
                gridControl1.View.CommitEditing();
                EnabledCheckBox();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "DeleteItemfromGrid", "", ex.ToString());
            }
        }

        /// <summary>
        /// Deletes from the database each ID queued in dTableRemove. Each record's description is
        /// read before it is removed so that the system log can keep the old value; only successful
        /// removals are logged.
        /// </summary>
        public void RemoveFromDB()
        {
            string sTranlogSourceOldVal = string.Empty; 
            
            try
            {
                foreach (DataRow dr in dTableRemove.Rows)
                {
                    if (this.sStatus == "V")
                    {
                        // The lookup must run before the remove call, because afterwards the
                        // record's description can no longer be read.
                        sTranlogSourceOldVal = AppLib.lib.clsSQL.Visitor_Role_GetSingleRecord(dr["ID"].ToString(), "Desc");

                        if (AppLib.lib.clsSQL.Visitor_Role_Remove((string)dr["ID"].ToString()))
                        {
                            // The log source has the form "ID [description]", for example "12
                            // [Contractor]".
                            sTranlogSource = dr["ID"]?.ToString() + " [" + sTranlogSourceOldVal + "]";

                            AppLib.lib.clsFuncs.WriteClientSystemLog("SysSetting/Deletion", sTranlogSource , "", "", "Visitor Role", "Desc", sTranlogSourceOldVal, "");
                        }
                    }
                    else
                    {
						sTranlogSourceOldVal = AppLib.lib.clsSQL.Visitor_Vehicle_GetSingleRecord(dr["ID"].ToString(), "Desc");
                    
                        if (AppLib.lib.clsSQL.Visitor_Vehicle_Remove((string)dr["ID"].ToString()))
                        {
							sTranlogSource = dr["ID"]?.ToString() + " [" + sTranlogSourceOldVal + "]";

							AppLib.lib.clsFuncs.WriteClientSystemLog("SysSetting/Deletion", sTranlogSource, "", "", "Vehicle", "Desc", sTranlogSourceOldVal, "");
						}                        
                    }
                }                
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "RemoveFromDB", "", ex.ToString());
            }
        }

        /// <summary>
        /// Writes every visible grid row to the database, advancing the progress bar per row. Rows
        /// with ID 0 are created. Other rows are compared with dTableOriginal, and Name and Desc
        /// are each updated and logged only when they differ. It ends by toggling edit mode, which
        /// leaves edit mode when Apply was pressed in it.
        /// </summary>
        public void SaveToDB()
        {
            int iID = 0;
            int iIndex = 0;
            string sName = string.Empty;
            string sDesc = string.Empty;

            string sOriName = string.Empty;
            string sOriDesc = string.Empty;

            try
            {     
                barProgress.Visibility = Visibility.Visible;

                Ingress.systemsetting.pnlVisitorRole.SetProgressBarValue SetProgressBarValueDelegate = null;

                // One progress step per visible row, so the bar's maximum is the row count.
                barProgress.Maximum = gridControl1.VisibleRowCount;

                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    SetProgressBarValueDelegate = new Ingress.systemsetting.pnlVisitorRole.SetProgressBarValue(barProgress.SetValue);
                    // The bar is set to the number of rows already processed before the row is
                    // handled. With 4 rows it shows 0, 1, 2 and 3 during the loop, after which it
                    // is hidden.
                    this.Dispatcher.Invoke(SetProgressBarValueDelegate, System.Windows.Threading.DispatcherPriority.Background, new object[] { ProgressBarEdit.ValueProperty, Convert.ToDouble(iIndex) });
                    RefreshProgressBar();

                    iIndex++;
                    
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        // Values come from the grid's display text, so they match what the user
                        // sees, including edits made through the dialog.
                        iID = Convert.ToInt32(gridControl1.GetCellDisplayText(rowHandle, "ID"));
                        sName = gridControl1.GetCellDisplayText(rowHandle, "Name").ToString();
                        sDesc = gridControl1.GetCellDisplayText(rowHandle, "Desc").ToString();

                        // An ID of 0 means the row was added with AddItemtoGrid since the last
                        // load. The create call returns the new record's ID, and a result of 0
                        // means nothing is logged.
                        if (iID == 0)
                        {                            
                            long lvcid = (this.sStatus == "V") ? AppLib.lib.clsSQL.Visitor_Role_Create(sName, sDesc) : AppLib.lib.clsSQL.Visitor_Vehicle_Create(sName, sDesc);
                            if (lvcid != 0)
                            {
                                sTranlogSource = lvcid.ToString() + " [" + sName + "]";

                                if (this.sStatus == "V")
                                    AppLib.lib.clsFuncs.WriteClientSystemLog("SysSetting/Addition", sTranlogSource, "", "", "Visitor Role", "", "", sName);
                                else
                                    AppLib.lib.clsFuncs.WriteClientSystemLog("SysSetting/Addition", sTranlogSource, "", "", "Vehicle", "", "", sName);
                            }
                        }
                        else
                        {                                                        
                            // Finds the loaded version of this record. If no match is found, the
                            // original name and description count as empty, so any non-empty value
                            // is treated as changed.
                            DataRow[] dr = dTableOriginal.Select("ID = " + iID.ToString() + "");

                            sOriName = (dr.Length > 0) ? dr[0]["Name"].ToString() : string.Empty;
                            sTranlogSource = iID.ToString() + " [" + sName + "]";

                            // Name and Desc are compared and saved independently. For example,
                            // loaded "Guest"/"Day visit" and grid "Guest"/"Overnight" gives one
                            // Desc update logged with old "Day visit" and new "Overnight", and no
                            // Name update.
                            if (sOriName != sName)
                            {
                                if (this.sStatus == "V")
                                {
                                    if(AppLib.lib.clsSQL.Visitor_Role_UpdateSingleRecord(iID.ToString(), "Name", sName))                                        							
                                        AppLib.lib.clsFuncs.WriteClientSystemLog("SysSetting/Modification", sTranlogSource, "", "", "Visitor Role", "Name", sOriName, sName);
                                }
                                else
                                {
                                    if (AppLib.lib.clsSQL.Visitor_Vehicle_UpdateSingleRecord(iID.ToString(), "Name", sName))                                        
                                        AppLib.lib.clsFuncs.WriteClientSystemLog("SysSetting/Modification", sTranlogSource, "", "", "Vehicle", "Name", sOriName, sName);
                                }
                            }

                            sOriDesc = (dr.Length > 0) ? dr[0]["Desc"].ToString() : string.Empty;

                            if (sOriDesc != sDesc)
                            {
                                if (this.sStatus == "V")
                                {
                                    if (AppLib.lib.clsSQL.Visitor_Role_UpdateSingleRecord(iID.ToString(), "Desc", sDesc))                                        
                                        AppLib.lib.clsFuncs.WriteClientSystemLog("SysSetting/Modification", sTranlogSource, "", "", "Visitor Role", "Desc", sOriDesc, sDesc);
                                }
                                else
                                {
                                    if (AppLib.lib.clsSQL.Visitor_Vehicle_UpdateSingleRecord(iID.ToString(), "Desc", sDesc))                                        
                                        AppLib.lib.clsFuncs.WriteClientSystemLog("SysSetting/Modification", sTranlogSource, "", "", "Vehicle", "Desc", sOriDesc, sDesc);
                                }
                            }                            
                        }
                    }
                }

                barProgress.Visibility = Visibility.Hidden;
                
                // Same toggle as the Edit button. Apply is only visible in edit mode, so in
                // practice this returns the panel to view mode.
                if(bEditButtonClick)
                {
                    EnabledController(false);
                    bEditButtonClick = false;
                    AppLib.IngressLib.SystemSettings.IsEditState = false;
                }
                else
                {
                    EnabledController(true);
                    bEditButtonClick = true;
                    AppLib.IngressLib.SystemSettings.IsEditState = true;
                }                
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "SaveToDB", "", ex.ToString());
            }                    
        }

        #region Event Controller

        /// <summary>
        /// The No column displays the row handle plus one rather than the stored value. With a
        /// single flat, ungrouped sort, the numbers then run from 1 in the order shown.
        /// </summary>
        private void gridControl1_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            if (((ColumnBase)e.Column).FieldName == "No")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        /// <summary>
        /// Handles Ctrl- and Shift-clicks in edit mode. Ctrl flips the Delete box of the focused
        /// row; Shift clears every box and then checks the rows in the grid's current selection.
        /// With no key held only the header and buttons are refreshed.
        /// </summary>
        private void gridControl1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!bEditButtonClick)
                return;

            try
            {
                // sKeyDown holds any key name, and keys other than Ctrl or Shift fall through the
                // switch without changing any rows.
                if (sKeyDown != "")
                {
                    gridControl1.BeginDataUpdate();

                    int   rowHandle  = gridControl1.View.FocusedRowHandle;
                    int iCountSelect = 0;                   
                    bool isSelected  = AppLib.lib.clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue("Delete"));

                    switch(sKeyDown)
                    {
                        case "LeftCtrl":
                        case "RightCtrl":
                            gridControl1.SetFocusedRowCellValue ("Delete", !isSelected);                            
                            break;

                        case "LeftShift":
                        case "RightShift":
                            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                            {
                                int index = gridControl1.GetRowHandleByVisibleIndex(i);
                                if (!gridControl1.IsGroupRowHandle(index))
                                {
                                    gridControl1.SetCellValue(index, "Delete", false);
                                }
                            }

                            // SelectedItems holds the DataRowView objects of the bound table, so
                            // setting row["Delete"] writes straight to the data.
                            foreach (DataRowView row in gridControl1.SelectedItems)
                            {
                                row["Delete"] = true;
                                iCountSelect++;
                            }                            
                            
                            break;
                    }

                    gridControl1.EndDataUpdate();                    
                }
                               
                SetViewFlag();
                EnabledCheckBox(); 
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "gridControl1_MouseDown", "", ex.ToString());
            }
            finally
            {
                // The same condition as the opening branch decides whether a data update was
                // started, so the update is ended and edits committed here even when an exception
                // was logged.
                if (bEditButtonClick && sKeyDown != "")
                {
                    gridControl1.EndDataUpdate();
                    gridControl1.View.CommitEditing();
                }
            }
        }

        /// <summary>
        /// Stores the key's name for gridControl1_MouseDown. A held modifier repeats this event,
        /// and the stored value stays the same.
        /// </summary>
        private void gridControl1_KeyDown(object sender, KeyEventArgs e)
        {                   
            sKeyDown = e.Key.ToString();
        }

        /// <summary>
        /// Any key release clears the stored key, so a click after releasing Ctrl or Shift acts as
        /// a plain click.
        /// </summary>
        private void gridControl1_KeyUp(object sender, KeyEventArgs e)
        {            
            sKeyDown = "";
        }

        /// <summary>
        /// Opens the edit dialog for the double-clicked row, but only in edit mode and only over a
        /// data row.
        /// </summary>
        private void gridControl1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
			if (MainWindow.IsServerConfigurationChange())
				return;

			// A negative handle means the click was not on a data row (for example on a header or
			// on empty space), so nothing opens.
			int rowHandle = gridControl1.View.GetRowHandleByMouseEventArgs(e);
            if (rowHandle < 0 || !bEditButtonClick)
                return;

            string sID   = string.Empty;
            string sName = string.Empty;            

            try
            {                
                // Tells UpdateItemtoGrid to write to the focused row, which the double-click has
                // just set, rather than searching for a checked row.
                bFlagAll = true;

                sID   = gridControl1.GetCellValue(rowHandle, "ID").ToString();
                sName = gridControl1.GetCellValue(rowHandle, "Name").ToString();                

                winVR = new winVisitorRole(sID, sName, this.sStatus, "Edit Item");
                // Removing the handler before adding it means btnOK_Click is attached only once to
                // this dialog's OK button.
                winVR.btnOK.Click -= new RoutedEventHandler(btnOK_Click);
                winVR.btnOK.Click += new RoutedEventHandler(btnOK_Click);
                winVR.ShowDialog();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "gridControl1_MouseDoubleClick", "", ex.ToString());
            }            
        }

        /// <summary>
        /// A row checkbox click in edit mode recomputes the header checkbox and the Update and
        /// Delete buttons from the new checked state.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (bEditButtonClick)
            {
                SetViewFlag();
                EnabledCheckBox();
            }            
        }       

        /// <summary>
        /// Opens the dialog in add mode with empty fields. Its OK button calls btnOK_Click, which
        /// appends the row through AddItemtoGrid.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
			if (MainWindow.IsServerConfigurationChange())
				return;

			try
            {                
                winVR = new winVisitorRole("", "", this.sStatus, "Add Item");
                winVR.btnOK.Click += new RoutedEventHandler(btnOK_Click);
            
                winVR.ShowDialog();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "btnAdd_Click", "", ex.ToString());
            }            
        }

        /// <summary>
        /// Shared OK handler for the add and edit dialogs. A blank or whitespace-only name is
        /// rejected with a message and the dialog stays open; otherwise the grid is updated and the
        /// dialog closes.
        /// </summary>
        void btnOK_Click(object sender, RoutedEventArgs e)
        {
			if (MainWindow.IsServerConfigurationChange())
				return;

			try
            {
                if (winVR.txtName.Text.Trim() == "")
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Please enter a name".ToString()), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // Branches on the same two strings the callers pass to the winVisitorRole
                // constructor. Any other value only closes the dialog.
                switch (winVR.sStatus)
                {
                    case "Add Item":
                        AddItemtoGrid();
                        break;

                    case "Edit Item":
                        UpdateItemtoGrid();
                        break;
                }
                
                winVR.Close();    
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "btnOK_Click", "", ex.ToString());
            }
        }

        /// <summary>
        /// Opens the edit dialog for the single checked row, which EnabledCheckBox guarantees when
        /// this button is enabled.
        /// </summary>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
			if (MainWindow.IsServerConfigurationChange())
				return;

			if (!bEditButtonClick)
                return;

            int rowHandle = 0;
            string sID = string.Empty;
            string sName = string.Empty;
            
            try
            {
                // The loop stops at the first data row whose Delete box is checked, and that row's
                // ID and name prefill the dialog.
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle) && Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "Delete")))
                        break;
                }
                // False makes UpdateItemtoGrid find the row again by its checkbox instead of using
                // the focused row.
                bFlagAll = false;

                sID = gridControl1.GetCellValue(rowHandle, "ID").ToString();
                sName = gridControl1.GetCellValue(rowHandle, "Name").ToString();                

                winVR = new winVisitorRole(sID, sName, this.sStatus, "Edit Item");
                winVR.btnOK.Click -= new RoutedEventHandler(btnOK_Click);
                winVR.btnOK.Click += new RoutedEventHandler(btnOK_Click);
                winVR.ShowDialog();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "btnUpdate_Click", "", ex.ToString());
            }
        }

        /// <summary>
        /// Removes the checked rows from the grid only; the database is changed when Apply calls
        /// RemoveFromDB.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
			if (MainWindow.IsServerConfigurationChange())
				return;

            try
            {
                DeleteItemfromGrid();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "btnDelete_Click", "", ex.ToString());
            }
        }

        /// <summary>
        /// Each press resets the pending-deletion list and then toggles between view and edit mode.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
			// A new table both creates the list that DeleteItemfromGrid needs and drops any IDs
			// queued but not applied.
			dTableRemove = new DataTable();
            dTableRemove.Columns.Add("ID", typeof(System.Int32));

            if (bEditButtonClick)
            {
                EnabledController(false);
                bEditButtonClick = false;
                AppLib.IngressLib.SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                bEditButtonClick = true;
                AppLib.IngressLib.SystemSettings.IsEditState = true;
            }           
        }

        /// <summary>
        /// Leaves edit mode and reloads from the database, discarding grid edits. The mode toggle
        /// runs before the configuration check, so the buttons switch back even when the reload is
        /// skipped.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (bEditButtonClick)
            {
                EnabledController(false);
                bEditButtonClick = false;
                AppLib.IngressLib.SystemSettings.IsEditState = false;
            }
            else
            {
                EnabledController(true);
                bEditButtonClick = true;
                AppLib.IngressLib.SystemSettings.IsEditState = true;
            }

			if (MainWindow.IsServerConfigurationChange())
				return;

			// The reload also clears all checkboxes and retakes the dTableOriginal snapshot.
			ShowPanel();
        }

        /// <summary>
        /// Applies the pending changes in a fixed order: queued deletions first, then creates and
        /// updates for the rows still in the grid, then a reload so that the grid and
        /// dTableOriginal reflect the stored data. A wait cursor is shown throughout.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
			if (MainWindow.IsServerConfigurationChange())
				return;

			this.Cursor = Cursors.Wait;

            try
            {
                // The three methods log their own errors and do not rethrow, so a failure in one
                // still lets the next run.
                RemoveFromDB();
                SaveToDB();
                ShowPanel();         
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "btnApply_Click", "", ex.ToString());
            }

            // The arrow cursor is restored after the try/catch, so it comes back even after a
            // logged error.
            this.Cursor = Cursors.Arrow;
        }

        #endregion

        /// <summary>
        /// Builds a header DataTemplate containing one CheckEdit whose checked state is fixed at
        /// status and whose MouseLeftButtonUp calls eventHandler. A new template is made for every
        /// state change because the template is not bound to the row data.
        /// </summary>
        private DataTemplate CreateColumn(bool status, MouseButtonEventHandler eventHandler)
        {
            var headerCheckBox = new FrameworkElementFactory(typeof(CheckEdit));
            headerCheckBox.SetValue(CheckEdit.IsCheckedProperty, status);
            headerCheckBox.AddHandler(UIElement.MouseLeftButtonUpEvent, eventHandler);
            return new DataTemplate { VisualTree = headerCheckBox };
        }
    }
}
