/*
 * Event handlers for a user import screen that reads from a drive or folder. Choosing a drive or
 * typing or browsing a path rebuilds the folder tree, and changing the process type updates the
 * path field. Selecting a tree node either clears the grid, loads a placeholder file, or loads
 * data through LoadUSBData. Selection handlers keep the chosen node in selectedTreeItem.
 * Department handlers write the chosen number both to departmentNo and to the first Tag slot of
 * MainWindow.selectedNode. ReadFromGridControl runs ImportUser while the controls are disabled and
 * then reports the counts it leaves behind.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib;
using AppLib.Data;
using AppLib.lib;
using DevExpress.Xpf.Grid;
using Ingress.Resources;
using AppLib.IngressLib;
using MessageBox = System.Windows.MessageBox;
using Newtonsoft.Json.Linq;

namespace Ingress.User
{
    public partial class ReadFromUSB
    {
        #region UI Controls

        /// <summary>
        /// Rebuilds the tree through LoadUSBTree. Unlike most handlers here it runs even before
        /// _IsRenderComplete is set, and a failure is only written to the error log.
        /// </summary>
        private void Refresh(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadUSBTree();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName,
                    Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(386960), Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387010),
                    ex.ToString());
            }
        }

        private void USBTreeView_ItemSelected(object a, RoutedEventArgs b)
        {
            // Every handler returns early until _IsRenderComplete is set, so events raised while the
            // screen is still being filled do nothing.
            if (!_IsRenderComplete) return;

            // The wait cursor is reset after the try/catch. Because the catch only logs, the
            // cursor goes back to an arrow even when loading throws.
            this.Cursor = Cursors.Wait;

            try
            {
                // OriginalSource is the element that raised the event; anything other than a
                // TreeViewItem gives null, and then nothing is loaded.
                selectedTreeItem = b.OriginalSource as TreeViewItem;
                if (selectedTreeItem != null)
                {
                    // The group box header chooses between two sets of type codes. For data nodes
                    // the branches differ in the flag passed to LoadUSBData: true under the first
                    // header text, false otherwise.
                    if (groupBox1.Header.ToString() == AppLib.lib.clsFuncs.PopulateMultilangual(Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387060)))
                    {
                        // Each tree node must carry an object array in Tag whose first element
                        // holds its type code; a node with any other Tag throws here and is logged
                        // below.
                        string itemType = ((object[])selectedTreeItem.Tag)[0].ToString();
                        if (itemType == Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387082))
                            gridControl1.ItemsSource = null;
                        else if (itemType == Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387088))
                            LoadDummyFile();
                        else if (itemType == Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387094))
                            LoadUSBData(true);
                    }
                    else
                    {
                        string itemType = ((object[])selectedTreeItem.Tag)[0].ToString();
                        if (itemType == Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387100))
                            gridControl1.ItemsSource = null;
                        else if (itemType == Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387106))
                            LoadDummyFile();
                        else if (itemType == Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387112))
                            LoadUSBData(false);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName,
                    Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387118), "",
                    ex.ToString());
            }

            this.Cursor = Cursors.Arrow;

        }

        private void cboDriveName_EditValueChanged(object a, RoutedEventArgs b)
        {
            if (!_IsRenderComplete) return;
            try
            {
                // A cleared drive selection is ignored, so the tree is rebuilt only for an actual
                // drive. This handler passes 0 to LoadTreeViewFolde, while the path editor passes
                // 1.
                if (cboDriveName.EditValue == null) return;
                LoadTreeViewFolde(0);
            }
            catch
            {
                //ignored
            }
        }

        private void cboProcessType_OnEditValueChanged(object a, RoutedEventArgs b)
        {
            if (!_IsRenderComplete) return;
            try
            {
                // Passes 0 here and 1 from lvTypeIn_Loaded, so the same controller runs on a
                // process type change and when the list loads. Any exception is discarded.
                txtUSBPath_Controller(0);
            }
            catch
            {
                //ignored
            }
        }

        private void lvTypeIn_Loaded(object a, RoutedEventArgs b)
        {
            if (!_IsRenderComplete) return;
            try
            {
                txtUSBPath_Controller(1);
            }
            catch
            {
                //ignored
            }
        }

        private void btnChoose_Click(object a, RoutedEventArgs b)
        {
            try
            {
                FolderSelectDialog folderSelectDialog = new FolderSelectDialog();

                // IntPtr.Zero gives the dialog no owner window. The path is copied only when the
                // dialog is confirmed and the chosen name is not blank; otherwise the text box
                // keeps its old value.
                if (folderSelectDialog.ShowDialog(IntPtr.Zero))
                {
                    if (!string.IsNullOrWhiteSpace(folderSelectDialog.FileName))
                    {
                        txtUSBPath.Text = folderSelectDialog.FileName;
                    }
                }
            }
            catch
            {
                //ignored
            }
        }

        private void txtUSBPath_EditValueChanged(object a, DevExpress.Xpf.Editors.EditValueChangedEventArgs b)
        {
            if (!_IsRenderComplete) return;
            try
            {
                // Empty or whitespace-only paths are skipped, so clearing the box keeps the
                // current tree instead of loading from an empty path.
                if (txtUSBPath.Text.Trim() == string.Empty)
                {
                    return;
                }

                LoadTreeViewFolde(1);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName,
                    Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387190), Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387292),
                    ex.ToString());
            }
        }

        private void txtDepartment_DoubleClick(object a, RoutedEventArgs b)
        {
            // Opens nothing when the server configuration check returns true or the screen is
            // still rendering.
            if (MainWindow.IsServerConfigurationChange()) return;
            if (!_IsRenderComplete) return;
            string department = string.Empty;
            try
            {
                // The department to preselect comes from the first Tag slot of the node selected
                // in the main window. For one specific code, that code is kept only when the
                // user's role department matches another code; otherwise the user's first role
                // department is used.
                if (((object[])MainWindow.selectedNode.Tag)[0].ToString() == Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387342))
                    department = SystemSettings.UserRoleDepartment == Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387348) ? ((object[])MainWindow.selectedNode.Tag)[0].ToString() : AppLib.lib.clsFuncs.Get_UserRoles_FirstDepartment();
                else department = ((object[])MainWindow.selectedNode.Tag)[0].ToString();

                UserTreeView userTreeView = new UserTreeView();
                userTreeView.GetTreeView(Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387354), txtDepartment, Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387370),
                    department, string.Empty);
                userTreeView.ShowDialog();

                // departmentNo is read from the main window node after the dialog closes, so it
                // reflects whatever that Tag slot holds at that point, converted through
                // clsCommon.ToInt.
                departmentNo = AppLib.lib.clsCommon.ToInt(((object[])MainWindow.selectedNode.Tag)[0].ToString());
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName,
                    Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387376), Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387446),
                    ex.ToString());
            }
        }

        private void cboDeptNoChild_ValueChanged(object a, RoutedEventArgs b)
        {
            if (!_IsRenderComplete) return;
            // The displayed name, the main window node's Tag and departmentNo are all set from the
            // same combo value, which keeps the three in step.
            txtDepartment.Text = cboDeptNoChild.GetDisplayValue(cboDeptNoChild.SelectedIndex).ToString();
            ((object[])MainWindow.selectedNode.Tag)[0] = AppLib.lib.clsCommon.ToInt(cboDeptNoChild.EditValue);
            departmentNo = AppLib.lib.clsCommon.ToInt(cboDeptNoChild.EditValue);
        }

        #endregion

        #region Functions and Procedures

        /// <summary>
        /// Reacts to changes in SelectedItem rather than to the clicked element, and only loads
        /// data. The clear and placeholder-file cases handled by USBTreeView_ItemSelected are not
        /// repeated here.
        /// </summary>
        private void tvDriver_SelectedValueChanged(object a, RoutedEventArgs b)
        {
            if (!_IsRenderComplete) return;

            try
            {
                selectedTreeItem = USBTreeView.SelectedItem as TreeViewItem;

                if (selectedTreeItem != null)
                {
                    if (groupBox1.Header.ToString() == AppLib.lib.clsFuncs.PopulateMultilangual(Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387522)))
                    {
                        string itemType = ((object[])selectedTreeItem.Tag)[0].ToString();
                        if (itemType == Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387556))
                            LoadUSBData(true);
                    }
                    else
                    {
                        string itemType = ((object[])selectedTreeItem.Tag)[0].ToString();
                        if (itemType == Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387574))
                            LoadUSBData(false);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName,
                    Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387580), Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387682),
                    ex.ToString());
            }
        }

        public bool ReadFromGridControl()
        {
            // Both counters are reset before the save so the summary shows only this run;
            // ImportUser is expected to fill them, e.g. 12 inserted and 3 failed give two
            // messages joined into one.
            addedCount = 0;
            updatedCount = 0;

            bool isSuccess = false;

            string attendanceInserted = string.Empty;
            string attendanceFailed = string.Empty;

            try
            {
                this.Cursor = Cursors.Wait;

                // Controls are disabled while ImportUser runs and re-enabled after the try/catch,
                // so they come back even when the import throws.
                EnabledController(false);

                isSuccess = ImportUser();

                // Each count fills its message by replacing a placeholder in a translated
                // template. A zero count leaves that part empty, so with 0 and 0 a successful
                // import shows a box with empty text.
                if (addedCount > 0)
                    attendanceInserted =
                        AppLib.lib.clsFuncs.PopulateMultilangual(Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387730))
                        .Replace(Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387764),
                            addedCount.ToString());

                if (updatedCount > 0)
                    attendanceFailed =
                        AppLib.lib.clsFuncs.PopulateMultilangual(Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387772))
                        .Replace(Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387810),
                            updatedCount.ToString());

                // The summary is shown only when ImportUser returns true. On false or an exception
                // the caller just gets false back, with any exception written to the error log.
                if (isSuccess)
                    MainWindow.ShowMessageBox(
                        attendanceInserted + attendanceFailed,
                        SystemSettings.SoftwareName,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName,
                    Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387818), Words.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(387888),
                    ex.ToString());
            }

            EnabledController(true);
            this.Cursor = Cursors.Arrow;

            return isSuccess;
        }
        #endregion
    }
}
