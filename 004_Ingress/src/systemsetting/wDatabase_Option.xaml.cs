/*
 * A dialog for choosing which rule tables and event tables go into backup. The constructor sets
 * localized captions, then starts a background worker that loads both table lists and the saved
 * selection. When the worker finishes, GenerateTreeView builds a checkbox tree with one root per
 * group. Checkbox clicks spread to children and parents, and the search box filters the tree. OK
 * gathers the checked names into one delimited string, clears the stored backup tables and
 * recreates them unless every table is checked. The three DataTables are filled by the worker and
 * then read by tree building and by the OK handler.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using TreeViewHelpers;

namespace Ingress.systemsetting
{
    public partial class wDatabase_Option
    {
        /// <summary>
        /// Rule tables read from their "description" column; row order sets the order of the
        /// children and their ids.
        /// </summary>
        private DataTable _dtTableList = new DataTable();
        private DataTable _dtAutomaticBackupTables = new DataTable();
        /// <summary>
        /// Saved backup selection, matched by name against its "tablename" column.
        /// </summary>
        private DataTable _dtSelectedTableList = new DataTable();
        /// <summary>
        /// Check state for the rule root and its children; GenerateTreeView sets both flags from
        /// the same test.
        /// </summary>
        private bool _isCheckedDgRule = false;
        private bool _isCheckedDgTable = false;

        public wDatabase_Option()
        {
            InitializeComponent();
            ControlInvoker.SetDictionary(this);

            DataContext = MainWindow.objMainWindow;

            SetControlsValue();

            // RunWorkerAsync returns at once, so the window appears before the tree exists; the
            // completed handler fills it later.
            using (BackgroundWorker bgProcess = new BackgroundWorker())
            {
                bgProcess.DoWork += bgProcess_DoWork;
                bgProcess.RunWorkerCompleted += bgProcess_RunWorkerCompleted;
                bgProcess.RunWorkerAsync();
            }
        }

        public void GenerateTreeView()
        {
            // An empty saved list means nothing was stored, and every root and every child start
            // checked. This pairs with the OK handler, which stores no list when every table is
            // checked.
            _isCheckedDgRule = _dtSelectedTableList.Rows.Count == 0;
            _isCheckedDgTable = _dtSelectedTableList.Rows.Count == 0;

            // Only the first word of the software name labels the rule root, so "A B" gives "A".
            string[] _softwareName = SystemSettings.SoftwareName.Split(' ');
            // Clearing first stops a rebuild from adding a second set of roots.
            TableTreeView.Items.Clear();

            TreeViewItem _tiStore = ControlInvoker.AddCheckboxToTreeView(_softwareName[0], "db", true, _isCheckedDgRule);
            // Tag layout is id, label, null, node kind, group (0 for rule, 1 for event); the OK
            // handler reads index 1 as the table name.
            _tiStore.Tag = new object[] { 0, _softwareName[0], null, "tvStore", 0 };
            TableTreeView.ItemContainerStyle = FindResource("StoreContainerStyle") as Style;
            TableTreeView.Items.Add(_tiStore);
            ControlInvoker.CheckSelectedItemChildrens(_tiStore, _dtTableList.Rows.Count, "checkall");
            for (int i = 0; i < _dtTableList.Rows.Count; i++)
            {
                // "(1 = 1)" is always true; the row counts as saved only when its description
                // exactly matches a tablename.
                DataRow[] drSelectedRows = _dtSelectedTableList.Select("(1 = 1) AND (tablename = '" + _dtTableList.Rows[i]["description"].ToString() + "')");
                // A child is checked when nothing was saved or when its own name is in the saved
                // list.
                TreeViewItem _tiStoreChild = ControlInvoker.AddCheckboxToTreeView(_dtTableList.Rows[i]["description"].ToString(), "table", true, _isCheckedDgRule || drSelectedRows.Length != 0);
                // Child ids are 1-based strings, so the first table gets "1" while the root keeps
                // 0.
                _tiStoreChild.Tag = new object[] { (i + 1).ToString(), _dtTableList.Rows[i]["description"], null, "tvDetail", 0 };
                _tiStore.ItemContainerStyle = FindResource("StoreContainerStyle") as Style;
                _tiStore.Items.Add(_tiStoreChild);
                _tiStoreChild.IsExpanded = true;
            }
            _tiStore.IsExpanded = true;

            // The event root is added only when event tables exist, which is why the OK handler
            // tests for a second root.
            if (_dtAutomaticBackupTables.Rows.Count > 0)
            {
                TreeViewItem _tiDevice = ControlInvoker.AddCheckboxToTreeView(ResourcesString.EventOption, "eventdb", true, _isCheckedDgTable);
                _tiDevice.Tag = new object[] { 0, ResourcesString.EventOption, null, "tvStore", 1 };
                TableTreeView.ItemContainerStyle = FindResource("StoreContainerStyle") as Style;
                TableTreeView.Items.Add(_tiDevice);
                ControlInvoker.CheckSelectedItemChildrens(_tiDevice, _dtAutomaticBackupTables.Rows.Count, "checkall");

                for (int i = 0; i < _dtAutomaticBackupTables.Rows.Count; i++)
                {
                    DataRow[] drSelectedRows = _dtSelectedTableList.Select("(1 = 1) AND (tablename = '" + _dtAutomaticBackupTables.Rows[i]["description"].ToString() + "')");
                    TreeViewItem _tiDeviceChild = ControlInvoker.AddCheckboxToTreeView(_dtAutomaticBackupTables.Rows[i]["description"].ToString(), "eventtable", true, _isCheckedDgTable || drSelectedRows.Length != 0);
                    _tiDeviceChild.Tag = new object[] { (i + 1).ToString(), _dtAutomaticBackupTables.Rows[i]["description"], null, "tvDetail", 1 };
                    _tiDevice.ItemContainerStyle = FindResource("StoreContainerStyle") as Style;
                    _tiDevice.Items.Add(_tiDeviceChild);
                    _tiDeviceChild.IsExpanded = true;
                }
                _tiDevice.IsExpanded = true;
            }
        }

        private void SetControlsValue()
        {
            // Every caption goes through PopulateMultilangual so it follows the current language.
            Title = clsFuncs.PopulateMultilangual("Backup data");
            tblSearch.Text = clsFuncs.PopulateMultilangual("Search :");
            btnOk.Content = clsFuncs.PopulateMultilangual("OK");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
        }

        private void cmdOK_Click(object sender, RoutedEventArgs e)
        {
            // When this check returns true, the handler quits before reading the tree, and the
            // window stays open with nothing saved.
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            string _delimitedTbl = string.Empty;
            int _countRule = 0;
            int _countEvent = 0;

            try
            {
                // The stored list is cleared once the selection is valid. When every table in both
                // groups is checked, nothing is re-created, and the next load reads the empty list as "all".

                TreeViewItem _tiParent = TableTreeView.Items[0] as TreeViewItem;

                // Items[0] is the rule root, because GenerateTreeView always adds it first.
                foreach (TreeViewItem childItem in _tiParent.Items)
                {
                    CheckBox checkBox = ControlInvoker.GetCheckBoxFromTreeView(childItem);

                    if (checkBox.IsChecked == true)
                    {
                        // For SQL Server, checked tables A and B give "[A], [B], "; otherwise the
                        // escaped names give "A$0#B$0#". The trailing separator is kept in both
                        // formats.
                        _delimitedTbl = _delimitedTbl + (SystemSettings.Database == DatabaseType.MSSQLServer ? "[" + ((object[])childItem.Tag)[1].ToString() + "], " : clsCommon.AddSlashToSpecialChar(((object[])childItem.Tag)[1].ToString()) + "$0#");
                        _countRule = _countRule + 1;
                    }
                }

                if (TableTreeView.Items.Count > 1)
                {

                    TreeViewItem _tiParentEvent = TableTreeView.Items[1] as TreeViewItem;

                    foreach (TreeViewItem childItem in _tiParentEvent.Items)
                    {
                        CheckBox checkBox = ControlInvoker.GetCheckBoxFromTreeView(childItem);

                        if (checkBox.IsChecked == true)
                        {
                            _delimitedTbl = _delimitedTbl + (SystemSettings.Database == DatabaseType.MSSQLServer ? "[" + ((object[])childItem.Tag)[1].ToString() + "], " : clsCommon.AddSlashToSpecialChar(((object[])childItem.Tag)[1].ToString()) + "$0#");

                            _countEvent = _countEvent + 1;
                        }
                    }
                }

                // With 5 rule and 3 event tables where all 5 and all 3 are checked, the else
                // branch runs and only deletes. With no event root, both event counts stay 0 and
                // still match.
                if (_dtTableList.Rows.Count != _countRule || _dtAutomaticBackupTables.Rows.Count != _countEvent)
                {
                    // If nothing is checked, a message is shown and the handler returns before
                    // anything is deleted.
                    if (string.IsNullOrEmpty(_delimitedTbl))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please select atleast one table"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }

                    // Deletion comes before creation, so the new set replaces the old set instead
                    // of adding to it.
                    AppLib.Data.Function.DeleteBackupTables();
                    AppLib.Data.Function.CreateBackupTables(_delimitedTbl);
                }
                else
                {
                    AppLib.Data.Function.DeleteBackupTables();
                }

                // The window closes only after the database calls succeed; on an exception the
                // error is logged and the dialog stays open.
                Close();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Save root information", "Writing Error log", ex.ToString());
            }
        }

        private void cmdClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// This preview event fires before the checkbox toggles, so IsChecked still holds the old
        /// state. True means the box is being unchecked, and its children are set to false.
        /// </summary>
        private void TableTreeView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox chkBox = e.Source as CheckBox;
                    StackPanel stkPanel = chkBox.Parent as StackPanel;
                    TreeViewItem _tiItem = stkPanel.Parent as TreeViewItem;

                    // Selecting the item lets the helper calls act on the node the user clicked.
                    _tiItem.IsSelected = true;

                    if (chkBox.IsChecked == true)
                    {
                        ControlInvoker.CheckSelectedItemChildrens(_tiItem, false);
                        // After the children are updated, CheckAllParent brings the parent node's
                        // state into line with them.
                        ControlInvoker.CheckAllParent(_tiItem);
                    }
                    else
                    {
                        ControlInvoker.CheckSelectedItemChildrens(_tiItem, true);
                        ControlInvoker.CheckAllParent(_tiItem);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "TreeView_PreviewMouseLeftButtonDown event", "Writing Error log", ex.ToString());
            }
        }

        /// <summary>
        /// A right click selects the node whether it lands on the checkbox, the item itself or its
        /// image; any error is ignored.
        /// </summary>
        private void TableTreeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox chkBox = e.Source as CheckBox;
                    StackPanel stkPanel = chkBox.Parent as StackPanel;
                    TreeViewItem _tiItem = stkPanel.Parent as TreeViewItem;

                    _tiItem.IsSelected = true;
                }
                else if (e.Source is TreeViewItem)
                {
                    TreeViewItem _tiItem = e.Source as TreeViewItem;

                    _tiItem.IsSelected = true;
                }
                else if (e.Source is Image)
                {
                    Image img = e.Source as Image;
                    StackPanel stkPanel = img.Parent as StackPanel;
                    TreeViewItem _tiItem = stkPanel.Parent as TreeViewItem;

                    _tiItem.IsSelected = true;
                }
            }
            catch
            {
            }
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The filter runs again on every change to the text, and errors are ignored.
                ControlInvoker.TreeViewSearch(TableTreeView, txtSearch.Text);
            }
            catch
            {
            }
        }

        #region Background Worker
        private void bgProcess_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs off the UI thread and only assigns the fields; the tree is built later in
            // the completed handler.
            _dtTableList = AppLib.Data.Function.GetAllTablesInDatabase(DbTable.Rule);
            _dtAutomaticBackupTables = AppLib.Data.Function.GetAllTablesInDatabase(DbTable.Event);
            _dtSelectedTableList = AppLib.Data.Function.GetSelectedBackupTables();
        }

        private void bgProcess_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If loading fails, the error is logged and no tree is built, so the dialog shows no
            // tables.
            if (e.Error != null)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Load backup tables", "Writing Error log", e.Error.ToString());
                return;
            }

            GenerateTreeView();
        }
        #endregion
    }
}
