/*
 * Lets users view custom field definitions in a grid, and edit them in a staged way that reaches
 * the database only when Apply is pressed. LoadUI fills the grid from the stored definitions, and
 * Edit switches into edit mode. Add, Update and Remove then change only the grid's DataTable, with
 * Add and Update taking their values through a wCustomFields_Add dialog and Remove queueing the
 * IDs of deleted rows in dTableRemove. Apply hands the grid table to ApplyChanged on a background
 * worker, which inserts rows whose ID is 0, updates changed columns of the other rows, deletes the
 * queued IDs and writes audit entries, after which the panel leaves edit mode and reloads. The
 * "Select" check column, the select-all header check and the Update/Remove button states are kept
 * in step by SetViewFlag, SetViewHeaderChecked and CheckEnableControl.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlCustomFieldsManagement.xaml
    /// </summary>
    public partial class pnlCustomFieldsManagement : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Language code the captions were last built for, so SetMultiLangual runs only when
        /// SystemSettings.LanguageCode has changed since the previous LoadUI.
        /// </summary>
        private string currentLang = string.Empty;

        /// <summary>
        /// True while the panel is in edit mode; every toggle also copies it to
        /// SystemSettings.IsEditState, and mouse, double-click and check handlers do nothing while
        /// it is false.
        /// </summary>
        private bool isEditState = false;
        /// <summary>
        /// Chooses which row Update writes to: true after a double-click, meaning the focused row,
        /// and false after the Update button, meaning the first checked row.
        /// </summary>
        private bool isEditTable = false;
        private object expandedKey;
        /// <summary>
        /// Name of the key currently held in the grid, set on PreviewKeyDown and cleared to "" on
        /// PreviewKeyUp; the mouse-down handler reads it to decide how to change the Select checks.
        /// </summary>
        private string keyDown = "";
        private bool isLoaded = false;

        // IDs of the fields to remove from the database
        private DataTable dTableRemove = new DataTable();
        /// <summary>
        /// Scratch row used by Remove when it appends an ID to dTableRemove.
        /// </summary>
        private DataRow dRowGrid;
        /// <summary>
        /// Dialog opened by the Add button, the Update button or a double-click; Add and Update
        /// read its text boxes and type combo, then close it after a successful change.
        /// </summary>
        private wCustomFields_Add wCustomFields_Add;

        public pnlCustomFieldsManagement()
        {
            // Builds the XAML controls; no data is loaded until LoadUI is called.
            this.InitializeComponent();
        }

        public void LoadUI()
        {
            // Errors are written to the error log instead of being thrown, so a failed load leaves
            // the panel showing whatever it had before.
            try
            {
                if (currentLang != SystemSettings.LanguageCode)
                {
                    this.SetMultiLangual();
                    this.currentLang = SystemSettings.LanguageCode;
                }

                // A fresh, empty removal queue is created on every load, so any deletions staged
                // before a Cancel or after an Apply are dropped here.
                this.dTableRemove = new DataTable();
                this.dTableRemove.Columns.Add("ID", typeof(Int32));
                // The grid is rebuilt from the stored definitions, which throws away any Add,
                // Update or Remove changes not yet applied.
                this.GetFieldCustomizationGrid();

                // Only users with the field-customize privilege can enter edit mode.
                this.btnEdit.IsEnabled = UserPrivilege.SystemSettings.FieldCustomize;
            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog(clsFuncs.ModuleName(), "LoadUI", "General Error", Ex.ToString());
            }
        }

        private void SetMultiLangual()
        {
            // Each header, text block and button caption is looked up by its multilingual key for
            // the current language.
            this.grcNo.Header = clsFuncs.PopulateMultilangual("233");
            this.grcItemName.Header = clsFuncs.PopulateMultilangual("234");
            this.grcItemData.Header = clsFuncs.PopulateMultilangual("235");
            this.grcItemTypeDesc.Header = clsFuncs.PopulateMultilangual("236");
            this.tblFieldCustomizationDescription.Text = clsFuncs.PopulateMultilangual("237");
            this.btnAdd.Content = clsFuncs.PopulateMultilangual("225");
            this.btnUpdate.Content = clsFuncs.PopulateMultilangual("226");
            this.btnRemove.Content = clsFuncs.PopulateMultilangual("227");
            this.btnEdit.Content = clsFuncs.PopulateMultilangual("219");
            this.btnApply.Content = clsFuncs.PopulateMultilangual("220");
            this.btnCancel.Content = clsFuncs.PopulateMultilangual("221");
        }

        private void GetFieldCustomizationGrid()
        {
            // This column layout is repeated in Add and Remove, and ApplyChanged and the grid
            // bindings read these column names, so a change here has to be made in all of them.
            DataTable dTable = new DataTable();
            dTable.Columns.Add("No", typeof(Int32));
            dTable.Columns.Add("Select", typeof(bool));
            dTable.Columns.Add("ID", typeof(Int32));
            dTable.Columns.Add("ItemName", typeof(string));
            dTable.Columns.Add("ItemData", typeof(string));
            dTable.Columns.Add("ItemTypeDesc", typeof(string));
            dTable.Columns.Add("ItemType", typeof(int));
            DataRow dRow;

            // "No" is a 1-based display position, separate from the database "ID"; for three
            // stored rows it becomes 1, 2 and 3.
            int number = 1;
            string tempitemData = string.Empty;

            try
            {
                using (DataTable dTableFieldCustomization = clsFuncs.GetAllFieldCustomization())
                {
                    if (dTableFieldCustomization.Rows.Count > 0)
                    {
                        foreach (DataRow drow in dTableFieldCustomization.Rows)
                        {
                            dRow = dTable.NewRow();
                            dRow["No"] = number;
                            // Every row starts unchecked, so Update and Remove stay disabled until
                            // the user checks rows.
                            dRow["Select"] = false;
                            dRow["ID"] = Convert.ToInt32(drow["ID"]);
                            dRow["ItemName"] = drow["ItemName"].ToString();
                            dRow["ItemData"] = drow["ItemData"].ToString();
                            // The readable type description is kept next to the numeric ItemType;
                            // the number is what gets saved and the description is what the grid
                            // shows.
                            dRow["ItemTypeDesc"] = clsFuncs.ItemType_ConvertString(Convert.ToInt32(drow["ItemType"]));
                            dRow["ItemType"] = Convert.ToInt32(drow["ItemType"]);
                            dTable.Rows.Add(dRow);
                            number++;
                        }
                    }
                }

                // Assigning the new table replaces the grid's data source entirely rather than
                // merging into it.
                gridControl1.ItemsSource = dTable;

                // For SelectAll Check
                this.SetViewHeaderChecked(false);
            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog(clsFuncs.ModuleName(), "GetFieldCustomization", "General Error", Ex.ToString());
            }
        }

        /// <summary>
        /// Switches between view and edit mode; it does the same toggle as TransButton_Click, but
        /// without the server-configuration check.
        /// </summary>
        public void EnabledController()
        {
            if (this.isEditState == true)
            {
                this.SetGridVisibility(false);

                this.isEditState = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                this.SetGridVisibility(true);

                this.isEditState = true;
                SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// Passing true sets up edit mode: the grid takes mouse input, the Select column appears,
        /// and Add, Update, Remove, Apply and Cancel replace Edit; passing false reverses all of
        /// this.
        /// </summary>
        private void SetGridVisibility(bool flag)
        {
            // In view mode the grid ignores hit testing, so clicks cannot change the checks or
            // focus.
            gridControl1.IsHitTestVisible = flag;

            if (flag)
            {
                // The data columns are hidden and then shown again after the Select column, so in
                // edit mode all of them end up visible.
                this.grcNo.Visible = !flag;
                this.grcItemName.Visible = !flag;
                this.grcItemTypeDesc.Visible = !flag;
                this.grcItemData.Visible = !flag;
                this.Select1.Visible = flag;
                this.grcItemData.Visible = flag;
                this.grcItemTypeDesc.Visible = flag;
                this.grcItemName.Visible = flag;
                this.grcNo.Visible = flag;

                this.btnAdd.Visibility = Visibility.Visible;
                this.btnUpdate.Visibility = Visibility.Visible;
                this.btnRemove.Visibility = Visibility.Visible;
                this.btnEdit.Visibility = Visibility.Hidden;
                this.btnApply.Visibility = Visibility.Visible;
                this.btnCancel.Visibility = Visibility.Visible;
            }
            else
            {
                this.Select1.Visible = flag;

                this.btnAdd.Visibility = Visibility.Hidden;
                this.btnUpdate.Visibility = Visibility.Hidden;
                this.btnRemove.Visibility = Visibility.Hidden;
                this.btnEdit.Visibility = Visibility.Visible;
                this.btnApply.Visibility = Visibility.Hidden;
                this.btnCancel.Visibility = Visibility.Hidden;
            }

            // controll update, remove buttons
            CheckEnableControl();
        }

        /// <summary>
        /// Used around Apply to lock the grid and the Apply/Cancel buttons while the background
        /// save runs, and to unlock them when it finishes.
        /// </summary>
        private void SetButtonEnable(bool flag)
        {
            gridControl1.IsHitTestVisible = flag;

            this.btnApply.IsEnabled = flag;
            this.btnCancel.IsEnabled = flag;
        }

        /// <summary>
        /// Counts the checked data rows, skipping group rows. Update needs exactly one checked row
        /// and Remove needs at least one: with 1 checked both are enabled, with 2 only Remove is
        /// enabled, and with 0 neither is.
        /// </summary>
        private void CheckEnableControl()
        {
            int count = 0;
            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
            {
                int rowhandle = gridControl1.GetRowHandleByVisibleIndex(i);
                if (!gridControl1.IsGroupRowHandle(rowhandle))
                {
                    bool IsSelect = Convert.ToBoolean(gridControl1.GetCellValue(rowhandle, "Select"));
                    if (IsSelect)
                    {
                        count++;
                    }
                }
            }

            if (count == 1)
            {
                this.btnUpdate.IsEnabled = true;
            }
            else
            {
                this.btnUpdate.IsEnabled = false;
            }

            if (count > 0)
            {
                this.btnRemove.IsEnabled = true;
            }
            else
            {
                this.btnRemove.IsEnabled = false;
            }
        }

        /// <summary>
        /// Called from the Add dialog's save button. It rebuilds the grid rows into a new table,
        /// rejects an empty name, missing type, duplicate name or full list, and otherwise appends
        /// the new row and closes the dialog.
        /// </summary>
        private void Add()
        {
            gridControl1.BeginDataUpdate();

            DataTable dTable = new DataTable();
            dTable.Columns.Add("No", typeof(Int32));
            dTable.Columns.Add("Select", typeof(bool));
            dTable.Columns.Add("ID", typeof(Int32));
            dTable.Columns.Add("ItemName", typeof(string));
            dTable.Columns.Add("ItemData", typeof(string));
            dTable.Columns.Add("ItemTypeDesc", typeof(string));
            dTable.Columns.Add("ItemType", typeof(int));

            DataRow dRow;
            int rowID = 0;

            // A blank name or no type selected shows a message and leaves the dialog open for
            // correction.
            if (this.wCustomFields_Add.txtItemName.Text.Trim() == "" || this.wCustomFields_Add.cboItemType.EditValue == null)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("232"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // ItemType 1 mean textEdit 
            if (clsCommon.ToInt(this.wCustomFields_Add.cboItemType.EditValue.ToString()) == 1)
            {
                // The item data is required only for that item type; other types may have empty
                // data.
                if (string.IsNullOrEmpty(this.wCustomFields_Add.txtItemData.Text.Trim()))
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("239"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
            }

            // get exist item
            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
            {
                int rowhandle = gridControl1.GetRowHandleByVisibleIndex(i);
                if (!gridControl1.IsGroupRowHandle(rowhandle))
                {
                    dRow = dTable.NewRow();
                    dRow["ID"] = Convert.ToInt32(gridControl1.GetCellDisplayText(rowhandle, "ID"));
                    dRow["Select"] = Convert.ToBoolean(gridControl1.GetCellValue(rowhandle, "Select"));
                    dRow["No"] = Convert.ToInt32(gridControl1.GetCellDisplayText(rowhandle, "No"));
                    dRow["ItemName"] = gridControl1.GetCellDisplayText(rowhandle, "ItemName").ToString();
                    dRow["ItemData"] = gridControl1.GetCellDisplayText(rowhandle, "ItemData").ToString();
                    dRow["ItemTypeDesc"] = gridControl1.GetCellDisplayText(rowhandle, "ItemTypeDesc").ToString();
                    dRow["ItemType"] = Convert.ToInt32(gridControl1.GetCellDisplayText(rowhandle, "ItemType"));
                    dTable.Rows.Add(dRow);

                    // After the loop, rowID holds the "No" of the last visible data row; if the
                    // grid is empty it stays 0.
                    rowID = Convert.ToInt32(gridControl1.GetCellDisplayText(rowhandle, "No"));
                }
            }

            // find same item name
            string sCriteria = "ItemName = '" + clsCommon.EscapeLikeValue(this.wCustomFields_Add.txtItemName.Text.Trim()) + "'";

            // A new DataTable compares strings case-insensitively by default, so names that differ
            // only in letter case are counted as the same.
            DataRow[] foundItem = dTable.Select(sCriteria);

            // A duplicate name shows a message and the dialog stays open.
            if (foundItem.Length != 0)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SystemSettings.LanguageCode, "709"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else if(dTable.Rows.Count > 9)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SystemSettings.LanguageCode, "710"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                // now add dRow & insert to grid
            
                dRow = dTable.NewRow();
                // Example: with rows numbered 1, 2 and 3, rowID is 3 and the new row gets No 4.
                dRow["No"] = rowID + 1;
                dRow["Select"] = false;
                // ID 0 marks a row that is not yet in the database; ApplyChanged inserts such rows
                // instead of updating them.
                dRow["ID"] = 0;
                dRow["ItemName"] = this.wCustomFields_Add.txtItemName.Text.Trim();
                dRow["ItemData"] = this.wCustomFields_Add.txtItemData.Text.Trim();
                dRow["ItemTypeDesc"] = clsFuncs.ItemType_ConvertString(Convert.ToInt32(this.wCustomFields_Add.cboItemType.EditValue));
                dRow["ItemType"] = Convert.ToInt32(this.wCustomFields_Add.cboItemType.EditValue);
                dTable.Rows.Add(dRow);

                // The source is cleared before the new table is set, so the grid rebinds to it
                // instead of treating the assignment as unchanged.
                gridControl1.ItemsSource = null;
                gridControl1.ItemsSource = dTable;
            
                gridControl1.RefreshData();
                gridControl1.EndDataUpdate();

                this.wCustomFields_Add.Close();
            }
        }

        /// <summary>
        /// Called from the edit dialog's save button. It validates the dialog, writes the values
        /// into the chosen grid row and closes the dialog; unlike Add, it checks neither for
        /// duplicate names nor for the row count.
        /// </summary>
        private void Update()
        {
            // validate
            if (this.wCustomFields_Add.txtItemName.Text.Trim() == "" || this.wCustomFields_Add.cboItemType.EditValue == null)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SystemSettings.LanguageCode, "232"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // ItemType 1 mean textEdit 
            if (clsCommon.ToInt(this.wCustomFields_Add.cboItemType.EditValue.ToString()) == 1)
            {
                if (string.IsNullOrEmpty(this.wCustomFields_Add.txtItemData.Text.Trim()))
                {
                    // Same rule as in Add: for that item type the data must not be blank.
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SystemSettings.LanguageCode, "792"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
            }

            // Name and data are taken from the dialog untrimmed here, while Add trims them.
            string tempItemName = this.wCustomFields_Add.txtItemName.Text;
            string tempItemData = this.wCustomFields_Add.txtItemData.Text;
            int tempItemType = Convert.ToInt32(this.wCustomFields_Add.cboItemType.EditValue);
            int rowhandle = 0;

            if (this.isEditTable)
            { // click items from grid
                // After a double-click the focused row is the one to update.
                rowhandle = gridControl1.GetDataRowHandleByGroupRowHandle(tableView1.FocusedRowHandle);
            }
            else
            {
                // From the Update button, the first checked data row is used; that button is
                // enabled only when exactly one row is checked.
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    rowhandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowhandle))
                    {
                        bool IsSelect = Convert.ToBoolean(gridControl1.GetCellValue(rowhandle, "Select"));
                        if (IsSelect)
                        {
                            break;
                        }
                    }
                }
            }

            gridControl1.BeginDataUpdate();
            gridControl1.SetCellValue(rowhandle, "ItemName", tempItemName);
            gridControl1.SetCellValue(rowhandle, "ItemData", tempItemData);
            gridControl1.SetCellValue(rowhandle, "ItemType", tempItemType);
            // The description is derived again from the new type so the two columns stay in step.
            gridControl1.SetCellValue(rowhandle, "ItemTypeDesc", clsFuncs.ItemType_ConvertString(tempItemType));

            // The grid is rebound to the same table, so the edited values show at once.
            DataTable dTable = gridControl1.ItemsSource as DataTable;
            gridControl1.ItemsSource = null;
            gridControl1.ItemsSource = dTable;
            gridControl1.EndDataUpdate();

            this.wCustomFields_Add.Close();
        }

        /// <summary>
        /// Called from the Remove button. It rebuilds the grid with only the unchecked rows,
        /// renumbered from 1, and queues the ID of each checked row in dTableRemove; nothing is
        /// deleted from the database until Apply.
        /// </summary>
        private void Remove()
        {
            // rebuild the grid table without the selected rows
            DataTable dTable = new DataTable();
            dTable.Columns.Add("No", typeof(Int32));
            dTable.Columns.Add("Select", typeof(bool));
            dTable.Columns.Add("ID", typeof(Int32));
            dTable.Columns.Add("ItemName", typeof(string));
            dTable.Columns.Add("ItemData", typeof(string));
            dTable.Columns.Add("ItemTypeDesc", typeof(string));
            dTable.Columns.Add("ItemType", typeof(int));

            DataRow dRow;
            int number = 1;

            for (int i = 0; i < gridControl1.VisibleRowCount; i++)
            {
                int rowhandle = gridControl1.GetRowHandleByVisibleIndex(i);
                if (!gridControl1.IsGroupRowHandle(rowhandle))
                {

                    bool Select = Convert.ToBoolean(gridControl1.GetCellValue(rowhandle, "Select"));

                    // Example: for rows 1 to 4 with row 2 checked, rows 1, 3 and 4 are kept as 1,
                    // 2 and 3, and row 2's ID is queued.
                    if (!Select)
                    {
                        dRow = dTable.NewRow();
                        dRow["No"] = number;
                        dRow["Select"] = Convert.ToBoolean(gridControl1.GetCellValue(rowhandle, "Select"));
                        dRow["ID"] = Convert.ToInt32(gridControl1.GetCellDisplayText(rowhandle, "ID"));
                        dRow["ItemName"] = gridControl1.GetCellDisplayText(rowhandle, "ItemName").ToString();
                        dRow["ItemData"] = gridControl1.GetCellDisplayText(rowhandle, "ItemData").ToString();
                        dRow["ItemTypeDesc"] = gridControl1.GetCellDisplayText(rowhandle, "ItemTypeDesc").ToString();
                        dRow["ItemType"] = Convert.ToInt32(gridControl1.GetCellDisplayText(rowhandle, "ItemType"));
                        dTable.Rows.Add(dRow);
                        number++;
                    }
                    else
                    {
                        //save for remove db
                        dRowGrid = dTableRemove.NewRow();
                        dRowGrid["ID"] = Convert.ToInt32(gridControl1.GetCellDisplayText(rowhandle, "ID"));
                        dTableRemove.Rows.Add(dRowGrid);
                    }
                }
            }

            // When every row has been removed, the header check is cleared so it does not stay
            // checked over an empty grid.
            if (dTable.Rows.Count == 0)
            {
                this.SetViewHeaderChecked(false);
            }

            gridControl1.BeginDataUpdate();
            gridControl1.ItemsSource = dTable;
            gridControl1.EndDataUpdate();

            // All remaining rows are unchecked, so this normally disables both Update and Remove.
            CheckEnableControl();
        }

        /// <summary>
        /// Runs on the Apply background worker. It goes through every grid row: a row with ID 0 is
        /// inserted, and any other row is compared column by column with its stored copy, with only
        /// the differing columns written back. Afterwards each queued ID is deleted. Each
        /// successful insert or update is recorded in the audit trail.
        /// </summary>
        public void ApplyChanged(DataTable dTable)
        {
            string tempPassword = string.Empty;

            for (int i = 0; i < dTable.Rows.Count; i++)
            {
                int ID = clsCommon.ToInt(dTable.Rows[i]["ID"]);
                string tempItemName = dTable.Rows[i]["ItemName"].ToString();
                string tempItemData = dTable.Rows[i]["ItemData"].ToString();
                int tempItemType = clsCommon.ToInt(dTable.Rows[i]["ItemType"]);

                // For Insert New
                if (ID == 0)
                {
                    // A return value of 0 is taken as a failed insert, so no audit entry or
                    // user-table change follows for that row.
                    long lngTab2ID = clsFuncs.InsertFieldCustomization(tempItemName, tempItemData, tempItemType);
                    if (lngTab2ID != 0)
                    {
                        clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.CustomFieldsManagement.ToString(), clsFuncs.PopulateMultilangual("751"), string.Empty, string.Empty, clsFuncs.PopulateMultilangual("793"), lngTab2ID.ToString(), tempItemName, clsFuncs.PopulateMultilangual("794"), string.Empty, tempItemName, clsFuncs.PopulateMultilangual("795"));
                        // The new definition's ID and type are passed on so the user table can be
                        // changed to match the new field.
                        clsFuncs.InsertFieldCustomizationAlterUserTable(lngTab2ID.ToString(), tempItemType);
                    }
                }
                else
                {
                    // Existing rows are read back by ID so that only the columns that actually
                    // changed are updated and audited.
                    using (DataTable dTable2 = clsFuncs.GetFieldCustomizationByID(ID.ToString()))
                    {
                        foreach (DataRow dRow in dTable2.Rows)
                        {
                            string dt_tempItemName = dRow["ItemName"].ToString();
                            string dt_tempItemData = dRow["ItemData"].ToString();
                            string dt_tempItemType = dRow["ItemType"].ToString();

                            // Each column is compared and updated on its own, so one audit entry
                            // is written per changed column, holding the old and new values.
                            if (tempItemName != dt_tempItemName)
                            {
                                if (clsFuncs.UpdateFieldCustomization(ID.ToString(), "ItemName", tempItemName))
                                {
                                    // The audit entry records the current system user and the
                                    // second element of the Tag of MainWindow's selected node.
                                    clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.CustomFieldsManagement.ToString(), clsFuncs.PopulateMultilangual("816"), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), clsFuncs.PopulateMultilangual("852"), ID.ToString(), tempItemName, clsFuncs.PopulateMultilangual("854"), dt_tempItemName, tempItemName, clsFuncs.PopulateMultilangual("855"));
                                }
                            }

                            if (tempItemData != dt_tempItemData)
                            {
                                if (clsFuncs.UpdateFieldCustomization(ID.ToString(), "ItemData", tempItemData))
                                {
                                    clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.CustomFieldsManagement.ToString(), clsFuncs.PopulateMultilangual("816"), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), clsFuncs.PopulateMultilangual("857"), ID.ToString(), tempItemName, clsFuncs.PopulateMultilangual("858"), dt_tempItemData, tempItemData, clsFuncs.PopulateMultilangual("859"));
                                }
                            }

                            // ItemType is compared as text, because the stored value is read back
                            // as a string.
                            if (tempItemType.ToString() != dt_tempItemType)
                            {
                                if (clsFuncs.UpdateFieldCustomization(ID.ToString(), "ItemType", tempItemType.ToString()))
                                {
                                    // The old and new types are logged by their readable
                                    // descriptions rather than their numbers.
                                    clsFuncs.WriteAuditTrail_WithChild(clsConst.ClientLog_TableName.CustomFieldsManagement.ToString(), clsFuncs.PopulateMultilangual("816"), AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), clsFuncs.PopulateMultilangual("861"), ID.ToString(), tempItemName, clsFuncs.PopulateMultilangual("862"), clsFuncs.ItemType_ConvertString(clsCommon.ToInt(dt_tempItemType)), clsFuncs.ItemType_ConvertString(tempItemType), clsFuncs.PopulateMultilangual("863"));
                                }
                            }
                        }
                    }
                }
            }

            // For Remove
            foreach (DataRow dt in dTableRemove.Rows)
            {
                clsFuncs.RemoveFieldCustomization(dt["ID"].ToString());
            }
        }

        /// <summary>
        /// Set regular check from two sides. (Grid's items & SelectAll check button)
        /// </summary>
        protected void SetViewFlag()
        {
            try
            {
                int count = 0;
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowhandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowhandle))
                    {
                        bool isChecked = clsCommon.ToBoolean(gridControl1.GetCellValue(rowhandle, "Select"));
                        if (isChecked == true)
                        {
                            count++;
                            gridControl1.SetCellValue(rowhandle, this.Select1.FieldName, true);
                            gridControl1.View.CommitEditing();
                        }
                    }
                }

                // VisibleRowCount also counts group rows, while the count only covers checked data
                // rows.
                if (count == gridControl1.VisibleRowCount && count != 0)
                {
                    this.SetViewHeaderChecked(true);
                }
                else
                {
                    this.SetViewHeaderChecked(false);
                }

            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SetViewFlag", "SetViewFlag", Ex.ToString());
            }
        }

        /// <summary>
        /// template the <see cref="CheckEdit"/> to SelectAll Check
        /// </summary>
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                // Setup CheckEdit Header ControlTemplate to Select..
                gridControl1.Columns[0].HeaderTemplate = TreeViewHelpers.ControlInvoker.CreateCheckHeaderTemplate(status, new MouseButtonEventHandler(HeaderButtonClick1));
            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SetViewHeaderChecked", "SetViewHeaderChecked", Ex.ToString());
            }
        }

        /// <summary>
        /// Event and Check SelectAll Header Button
        /// </summary>
        private void HeaderButtonClick1(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CheckEdit check = sender as CheckEdit;

                if (check.IsChecked == true)
                {
                    this.UnselectAll(false);
                    gridControl1.UnselectAll();
                }
                else
                {
                    this.UnselectAll(true);
                    gridControl1.SelectAll();
                }

                // The pending cell edit is committed and focus goes back to the grid so keyboard
                // handling keeps working after the header click.
                gridControl1.View.CommitEditing();
                gridControl1.Focus();
            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "HeaderButtonClick", "HeaderButtonClick", Ex.ToString());
            }
        }

        /// <summary>
        /// set all checked<br/> <paramref name="type"/>: <b>false</b> = unselect all or reverse 
        /// </summary>
        private void UnselectAll(bool type)
        {
            gridControl1.BeginDataUpdate();

            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowhandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowhandle))
                    {
                        gridControl1.SetCellValue(rowhandle, "Select", type);
                    }
                }
            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "UnselectAll", "UnselectAll", Ex.ToString());
            }
            finally
            {
                gridControl1.EndDataUpdate();
                this.CheckEnableControl();
            }
        }

        private void grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            keyDown = e.Key.ToString();
        }

        private void grid_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            keyDown = "";
        }

        /// <summary>
        /// In edit mode, a mouse press while a key is held changes the checks. Space or Enter
        /// toggles the focused row's check, while Up or Down clears every check and then checks
        /// exactly the rows the grid has selected. In every case the header check and the buttons
        /// are then brought in line with the rows.
        /// </summary>
        private void grid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.isEditState == false)
            {
                return;
            }

            try
            {
                gridControl1.BeginDataUpdate();
                // With no key held, the checks are not changed here; only the header and the
                // buttons are re-synced.
                if (keyDown != "")
                {
                    int RowIndex = gridControl1.View.FocusedRowHandle;
                    int iMark = 0;
                    bool blnMark = clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue("Select"));

                    if (keyDown == "Space" || keyDown == "Enter")
                    {
                        gridControl1.SetFocusedRowCellValue("Select", (object)(!blnMark));
                    }
                    else if (keyDown == "Up" || keyDown == "Down")
                    {
                        for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                        {
                            int rowhandle = gridControl1.GetRowHandleByVisibleIndex(i);
                            if (!gridControl1.IsGroupRowHandle(rowhandle))
                            {
                                gridControl1.SetCellValue(rowhandle, "Select", false);
                            }
                        }

                        // The grid's selected items are DataRowView objects from the bound
                        // DataTable, so writing to the row changes the table directly.
                        foreach (DataRowView row in gridControl1.SelectedItems)
                        {
                            row["Select"] = true;
                            iMark++;
                        }
                    }
                }

                this.SetViewFlag();
                this.CheckEnableControl();
            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "grid_PreviewMouseLeftButtonDown", "grid_PreviewMouseLeftButtonDown", Ex.ToString());
            }
            finally
            {
                // The update batch is closed and the edit committed even when an exception was
                // logged.
                gridControl1.EndDataUpdate();
                gridControl1.View.CommitEditing();
            }
        }

        /// <summary>
        /// Opens the edit dialog for the double-clicked row, but only in edit mode and only when
        /// the click landed on a data row.
        /// </summary>
        private void grid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            DataViewBase view = gridControl1.View as DataViewBase;
            int rowhandle = view.GetRowHandleByMouseEventArgs(e);
            // A negative handle means the click did not hit a data row, for example a header or
            // empty space.
            if (rowhandle < 0)
            {
                return;
            }

            if (this.isEditState == false)
            {
                return;
            }

            try
            {
                // Marks that Update should write to the focused row instead of searching for a
                // checked one.
                this.isEditTable = true;

                int tempID = clsCommon.ToInt(gridControl1.GetFocusedRowCellValue("ID"));
                string tempItemName = gridControl1.GetFocusedRowCellValue("ItemName").ToString();
                string tempItemData = gridControl1.GetFocusedRowCellValue("ItemData").ToString();
                int tempItemType = Convert.ToInt32(gridControl1.GetFocusedRowCellValue("ItemType").ToString());

                this.wCustomFields_Add = new wCustomFields_Add();
                this.wCustomFields_Add.LoadUI("EDIT", tempID, tempItemName, tempItemData, tempItemType);
                // Each double-click creates a new dialog, so the handler is attached to that
                // dialog's save button only.
                this.wCustomFields_Add.btnSave2.Click += new RoutedEventHandler(UpdateClick);
                this.wCustomFields_Add.ShowDialog();

            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog(clsFuncs.ModuleName(), "GridControl_MouseDoubleClick", "General Error", Ex.ToString());
            }
        }

        /// <summary>
        /// Edit button: switches between view and edit mode unless MainWindow reports a
        /// server-configuration change.
        /// </summary>
        private void TransButton_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            if (this.isEditState == true)
            {
                this.SetGridVisibility(false);

                this.isEditState = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                this.SetGridVisibility(true);

                this.isEditState = true;
                SystemSettings.IsEditState = true;
            }
        }

        /// <summary>
        /// Cancel leaves edit mode and then reloads from the database, which throws away any staged
        /// rows and the removal queue; if a server-configuration change is reported, the mode still
        /// switches but no reload happens.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (this.isEditState == true)
            {
                this.SetGridVisibility(false);

                this.isEditState = false;
                SystemSettings.IsEditState = false;
            }
            else
            {
                this.SetGridVisibility(true);

                this.isEditState = true;
                SystemSettings.IsEditState = true;
            }

            if (MainWindow.IsServerConfigurationChange())
                return;

            this.LoadUI();
        }

        /// <summary>
        /// Apply: the grid table is captured on the UI thread and saved by ApplyChanged on a
        /// BackgroundWorker, while SetButtonEnable keeps the user from editing during the save.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                DataTable dTableGrid = gridControl1.ItemsSource as DataTable;

                SetButtonEnable(false);

                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += (s, args) =>
                    {
                        this.ApplyChanged(dTableGrid);
                    };
                    // When started from the UI thread, the completion handler runs back on the UI
                    // thread, so it can re-enable controls, leave edit mode and reload the grid
                    // with the newly assigned IDs.
                    worker.RunWorkerCompleted += delegate
                    {
                        SetButtonEnable(true);

                        if (this.isEditState == true)
                        {
                            this.SetGridVisibility(false);

                            this.isEditState = false;
                            SystemSettings.IsEditState = false;
                        }
                        else
                        {
                            this.SetGridVisibility(true);

                            this.isEditState = true;
                            SystemSettings.IsEditState = true;
                        }

                        this.LoadUI();
                    };
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog(clsFuncs.ModuleName(), "btnApply_Click", "General Error", Ex.ToString());
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                this.wCustomFields_Add = new wCustomFields_Add();
                // The dialog opens in "ADD" mode with ID 0, empty name and data, and type -1.
                this.wCustomFields_Add.LoadUI("ADD", 0, "", "", -1);

                // The handler is removed before it is added, so a save click never runs Add twice
                // on this dialog.
                this.wCustomFields_Add.btnSave2.Click -= new RoutedEventHandler(NewTag);
                this.wCustomFields_Add.btnSave2.Click += new RoutedEventHandler(NewTag);
                this.wCustomFields_Add.ShowDialog();

            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog(clsFuncs.ModuleName(), "btnAdd_Click", "General Error", Ex.ToString());
            }
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                int rowhandle = HelperClass.GetCurrentRowHandle(gridControl1);
                // Tells Update to look for the checked row instead of the focused one.
                this.isEditTable = false;

                int tempID = clsCommon.ToInt(gridControl1.GetCellValue(rowhandle, "ID"));
                string tempItemName = gridControl1.GetCellValue(rowhandle, "ItemName").ToString();
                string tempItemData = gridControl1.GetCellValue(rowhandle, "ItemData").ToString();
                // The row's current values fill the dialog, and the ID is passed along unchanged.
                int tempItemType = Convert.ToInt32(gridControl1.GetCellValue(rowhandle, "ItemType"));

                this.wCustomFields_Add = new wCustomFields_Add();
                this.wCustomFields_Add.LoadUI("EDIT", tempID, tempItemName, tempItemData, tempItemType);
                this.wCustomFields_Add.btnSave2.Click -= new RoutedEventHandler(UpdateClick);
                this.wCustomFields_Add.btnSave2.Click += new RoutedEventHandler(UpdateClick);
                this.wCustomFields_Add.ShowDialog();

            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog(clsFuncs.ModuleName(), "btnUpdate_Click", "General Error", Ex.ToString());
            }
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                // Remove only changes the grid and the removal queue; the database is not touched
                // until Apply.
                this.Remove();
            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog(clsFuncs.ModuleName(), "btnRemove_Click", "General Error", Ex.ToString());
            }
        }

        /// <summary>
        /// Handler for the Add dialog's save button; exceptions from Add are logged, and the dialog
        /// stays open if Add did not reach its Close call.
        /// </summary>
        private void NewTag(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Add();
            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog(clsFuncs.ModuleName(), "NewTag", "General Error", Ex.ToString());
            }
        }

        /// <summary>
        /// Handler for the edit dialog's save button; exceptions from Update are logged instead of
        /// being thrown.
        /// </summary>
        private void UpdateClick(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Update();
            }
            catch (Exception Ex)
            {
                clsFuncs.WriteErrorLog(clsFuncs.ModuleName(), "UpdateClick", "General Error", Ex.ToString());
            }
        }

        /// <summary>
        /// Check-column click handler: in edit mode it re-syncs the header check and the
        /// Update/Remove buttons with the row checks; in view mode it does nothing.
        /// </summary>
        private void Check_All(object sender, RoutedEventArgs e)
        {
            if (this.isEditState == true)
            {
                this.SetViewFlag();
                this.CheckEnableControl();
            }
        }
    }
}
