/*
 * A window that shows a device tree beside a grid of users, each user row carrying a check box in
 * its Transfer column. The constructor fills all labels first, then the tree, then the grid, and
 * finally places a Log control in windowsFormsHost2. The grid is bound to dTable, and
 * GetUserRemove reads the checked rows back through the grid view into a table of No and UserID
 * values. SetLock switches the input panels on or off and updates the progress bar.
 */
using System;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using AppLib;
using AppLib.Data;
using AppLib.Data.api;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Grid;
using IngressLib = AppLib.IngressLib;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for DeleteFromDevice.xaml
    /// </summary>
    public partial class DeleteFromDevice : DevExpress.Xpf.Core.DXWindow
    {
        #region Public Variables
        /// <summary>
        /// Backs gridControl1; PopulateGridView rebuilds it, and its Transfer column holds the
        /// check state that GetUserRemove reads.
        /// </summary>
        public DataTable dTable;
        public DataTable dtTemplate; 
        /// <summary>
        /// Created in the constructor and shown as the child of windowsFormsHost2.
        /// </summary>
        Log lWin;
        #endregion
        #region PrivateVariables
        private StringBuilder sb;
        private string message;
        private bool active;
        private string m_selectedNode;
        private int iPercentCount;
        #endregion

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DeleteFromDevice()
        {
            // Fields are set before InitializeComponent, and the Populate calls come after it
            // because they use the named controls it creates.
            lWin = new Log("31757");
            sb = new StringBuilder();
            message = string.Empty;
            active = false;
            m_selectedNode = string.Empty;
            iPercentCount = 0;
            InitializeComponent();
            Ingress.Helpers.AppHelper.InitializeWindow(this);
            PopulateMultilingual();
            PopulateTreeView();
            PopulateGridView();
            windowsFormsHost2.Child = lWin;
        }

        #region Private Method
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void PopulateMultilingual()
        {
            // Every caption comes from clsFuncs.PopulateMultilangual; the fingerprint and access
            // group captions also depend on SystemSettings.SoftwareType.
            this.Title = clsFuncs.PopulateMultilangual(31637);
            grpLog.Header = clsFuncs.PopulateMultilangual(8933);

            chkSelectData.Content = clsFuncs.PopulateMultilangual(8978);
            // Under eWin this is one text; otherwise two texts are joined with " / ".
            tblFingerprint.Text = IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.eWin ? clsFuncs.PopulateMultilangual(9056) : clsFuncs.PopulateMultilangual(9004) + " / " + clsFuncs.PopulateMultilangual(9051);
            tblFaceID.Text = clsFuncs.PopulateMultilangual(9082);
            tblCardID.Text = clsFuncs.PopulateMultilangual(9094);
            tblAccessGroup.Text = IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.eWin ? clsFuncs.PopulateMultilangual(9154) : clsFuncs.PopulateMultilangual(9112);
            tblUserInfo.Text = clsFuncs.PopulateMultilangual(9170);

            grcNo.Header = clsFuncs.PopulateMultilangual(8994);
            grcUserID.Header = clsFuncs.PopulateMultilangual(9002);
            grcName.Header = clsFuncs.PopulateMultilangual(9022);
            grcLastName.Header = clsFuncs.PopulateMultilangual(9044);
            grcDepartment.Header = clsFuncs.PopulateMultilangual(9064);

            chkDelete.Content = clsFuncs.PopulateMultilangual(710);

            btnErrorLog.Content = clsFuncs.PopulateMultilangual(9362);
            btnDelete.Content = clsFuncs.PopulateMultilangual(9384);
            btnCancel.Content = clsFuncs.PopulateMultilangual(9402);

            tblSearch.Text = clsFuncs.PopulateMultilangual(9416);
            // The chained assignment gives IsEnabled and IsTabStop the same privilege flag:
            // UploadUser under eWin, TransferAccessGroup otherwise.
            chkAccessGroup.IsEnabled = chkAccessGroup.IsTabStop = (IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.eWin) ? IngressLib.UserPrivilege.User.UploadUser : IngressLib.UserPrivilege.AccessLevel.TransferAccessGroup;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void PopulateTreeView()
        {
            try
            {
                // Clearing first stops a repeated call from leaving old nodes beside the rebuilt
                // ones. Any exception is only logged, so the window still opens with an empty or
                // partial tree.
                DeviceTreeView.Items.Clear();

                GenerateTreeView(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, System.Reflection.MethodBase.GetCurrentMethod().Name, "Access a module that has read permission, throwing an exception: ", ex.ToString());
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void GenerateTreeView(bool isExpanded)
        {
            TreeViewHelpers.ControlInvoker.BuildDeviceTree(DeviceTreeView);

            // This style applies to the tree's top-level items, and the second style applies to
            // the children of the first item.
            DeviceTreeView.ItemContainerStyle = FindResource("TreeViewItemStyle") as Style;

            // This assumes BuildDeviceTree added at least one item and that the first one is a
            // TreeViewItem; otherwise the exception goes to the catch in PopulateTreeView.
            TreeViewItem tParentNode = DeviceTreeView.Items[0] as TreeViewItem;
            tParentNode.ItemContainerStyle = FindResource("TreeViewItemStyle2") as Style;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void PopulateGridView()
        {
            bool _multilanguage = false;
            int _languageID = 0;

            // The schema is built outside the try, so dTable exists even when loading fails,
            // though the grid is then left unbound.
            dTable = new DataTable();
            dTable.Columns.Add("Transfer", typeof(bool));
            dTable.Columns.Add("No", typeof(int));
            dTable.Columns.Add("UserID", typeof(string));
            dTable.Columns.Add("Name", typeof(string));
            dTable.Columns.Add("LastName", typeof(string));
            dTable.Columns.Add("Department", typeof(string));
            dTable.Columns.Add("Username", typeof(string));

            try
            {
                // Tag is cast to object[]: element 3 equal to "1" turns multilanguage on, and
                // element 0 is parsed as the language ID. A failed cast or a short array lands in
                // the catch.
                _multilanguage = ((object[])MainWindow.Instance.Tag)[3].ToString() == "1" ? true : false;

                _languageID = clsCommon.ToInt(((object[])MainWindow.Instance.Tag)[0].ToString());

                // Values are copied into dTable, so disposing _dt at the end of the using block
                // does not affect the grid. A null or empty result still binds an empty grid.
                using (DataTable _dt = clsSQL.User_GetTransferList(_languageID, _multilanguage))
                {

                    if (_dt != null && _dt.Rows.Count > 0)
                    {
                        foreach (DataRow _dr in _dt.Rows)
                        {
                            DataRow d = dTable.NewRow();
                            // Every row starts unchecked.
                            d["Transfer"] = false;
                            d["No"] = _dr["No"];
                            d["UserID"] = _dr["UserID"];
                            d["Name"] = _dr["Name"];
                            d["LastName"] = _dr["LastName"];
                            d["Department"] = _dr["Department"];
                            d["Username"] = _dr["Username"];
                            dTable.Rows.Add(d);
                        }
                    }
                }
                gridControl1.ItemsSource = dTable;
                // Passed false to match the all-false Transfer values.
                SetViewHeaderChecked(false);

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, System.Reflection.MethodBase.GetCurrentMethod().Name, "Access a module that has read permission, throwing an exception: ", ex.ToString());
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetLock(bool bLock)
        {
            // Unlocking (false) hides btnErrorLog, but locking again does not restore it; the
            // progress bar is refreshed in both cases.
            if (!bLock) btnErrorLog.Visibility = Visibility.Hidden;
            GridLHS.IsEnabled = bLock;
            GridBottom.IsEnabled = bLock;
            gridControl1.IsEnabled = bLock;
            chkDelete.IsEnabled = bLock;

            PopulateProgressBar();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private DataTable GetUserRemove()
        {
            // No is stored as string here, not int, because it is taken from the grid's display
            // text.
            DataTable dTableRM = new DataTable();
            dTableRM.Columns.Add("No", typeof(string));
            dTableRM.Columns.Add("UserID", typeof(string));

            try
            {
                DataRow rNew;

                // Only rows visible in the view are walked, so a checked row that is filtered out
                // is not returned.
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int ci = gridControl1.GetRowHandleByVisibleIndex(i);

                    // Group header rows have no cell values, so they are passed over before
                    // reading "Transfer".
                    if (!gridControl1.IsGroupRowHandle(ci))
                    {
                        bool _isChecked = Convert.ToBoolean(gridControl1.GetCellValue(ci, "Transfer"));

                        // For example, three visible rows checked true, false, true give a table
                        // of two rows.
                        if (_isChecked)
                        {
                            rNew = dTableRM.NewRow();
                            rNew["No"] = gridControl1.GetCellDisplayText(ci, "No").ToString();
                            rNew["UserID"] = gridControl1.GetCellDisplayText(ci, "UserID").ToString();
                            dTableRM.Rows.Add(rNew);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, System.Reflection.MethodBase.GetCurrentMethod().Name, "Access a module that has read permission, throwing an exception: ", ex.ToString());
                // On failure the caller gets null, while nothing checked gives an empty table, so
                // callers must test for both.
                return null;
            }

            return dTableRM;

        }
        #endregion
    }
}
