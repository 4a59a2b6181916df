/*
 * Handles the events of a window for changing many users at once. A department tree with check
 * boxes and a users grid with an IsChecked column decide which users are picked, and
 * "cboChange..." check boxes switch on the editor for each field to be changed. Several fields
 * carry state between handlers. pressedKey is written by the key handlers and read on a grid
 * click. gUsergroupID is written when the department drop-down closes and read when the department
 * dialog opens. bBatchUpdateUserCompleted is turned into MainWindow.bBatchUpdateUserCancel when
 * the window closes.
 */
using System;
using System.Collections;
using System.Data;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.lib;
using AppLib.IngressLib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Ingress.Resources;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winMultipleChange.xaml
    /// </summary>
    public partial class winMultipleChange : DXWindow
    {
        /// <summary>
        /// Sets the cancel flag before closing; winMultipleChange_Closed sets the flag again from
        /// bBatchUpdateUserCompleted when the window closes.
        /// </summary>
        private void winMultipleChange_None_Click(object sender, RoutedEventArgs e)
        {
            // The Closed handler runs after Close and writes this flag again, so the value that
            // sticks comes from bBatchUpdateUserCompleted.
            MainWindow.bBatchUpdateUserCancel = true;
            this.Close();
        }

        #region Get User's data
        /// <summary>
        /// Reacts to a mouse press on a tree node's check box, which is found as a child of a
        /// StackPanel that is itself a child of a TreeViewItem. It selects that node. It passes the
        /// opposite of the box's current IsChecked to SetChildrenChecked and then calls
        /// UpdateParentChecked. Finally it refreshes the selected panel for that node.
        /// </summary>
        private void TreeViewItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Presses that do not land on a CheckBox are ignored here; TreeViewItem_Click
                // still selects the node for them.
                if (e.Source is CheckBox)
                {
                    CheckBox item = e.Source as CheckBox;
                    StackPanel sp = item.Parent as StackPanel;
                    TreeViewItem tvItem = sp.Parent as TreeViewItem;

                    tvItem.IsSelected = true;

                    // IsChecked is a nullable bool, so only true takes this branch; both false and
                    // null send true to the children.
                    if (item.IsChecked == true)
                    {
                        Ingress.Modules.TreeViewHelper.SetChildrenChecked(tvItem, false);
                        Ingress.Modules.TreeViewHelper.UpdateParentChecked(tvItem);
                    }
                    else
                    {
                        Ingress.Modules.TreeViewHelper.SetChildrenChecked(tvItem, true);
                        Ingress.Modules.TreeViewHelper.UpdateParentChecked(tvItem);
                    }
                    SelectedPanel_Refresh(tvItem);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and the window stays open.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Selects the TreeViewItem under a click on the check box, the item itself or its image.
        /// The check box and image are reached through their StackPanel parent, whose parent is the
        /// item.
        /// </summary>
        private void TreeViewItem_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is CheckBox)
                {
                    CheckBox checkbox = e.Source as CheckBox;
                    StackPanel SP = checkbox.Parent as StackPanel;
                    TreeViewItem tvItems = SP.Parent as TreeViewItem;
                    tvItems.IsSelected = true;
                }
                else if (e.Source is TreeViewItem)
                {
                    TreeViewItem tvItem = e.Source as TreeViewItem;
                    tvItem.IsSelected = true;
                }
                else if (e.Source is System.Windows.Controls.Image)
                {
                    System.Windows.Controls.Image img = e.Source as System.Windows.Controls.Image;
                    StackPanel SP = img.Parent as StackPanel;
                    TreeViewItem tvItems = SP.Parent as TreeViewItem;
                    tvItems.IsSelected = true;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Fills the "gRowIndex" column with a 1-based row number taken from the row handle, so
        /// handle 0 shows "1" and handle 4 shows "5". Other columns keep their default text.
        /// </summary>
        private void gridControl1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "gRowIndex")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        /// <summary>
        /// Sorts the "colDeptNoChild" column by text length first and then by Comparer.Default. For
        /// example, "9" and "10" have lengths 1 and 2, so "9" sorts first. For "12" and "10", the
        /// lengths match and the string comparison puts "10" first.
        /// </summary>
        private void gridControl1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column.FieldName == "colDeptNoChild") // exact field name that needs custom sort method
            {
                e.Handled = true; // suppress default sort logic
                string val1 = e.Value1.ToString();
                string val2 = e.Value2.ToString();
                if (val1.Length > val2.Length)
                    e.Result = 1;
                else if (val1.Length == val2.Length)
                    e.Result = Comparer.Default.Compare(val1, val2);
                else
                    e.Result = -1;
            }
        }

        /// <summary>
        /// Changes the grid's IsChecked marks on a click, based on the key name held in pressedKey.
        /// When no key is held, the marks stay as they are, but SetViewFlag still runs.
        /// </summary>
        private void btnSelection_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // pressedKey holds the name of the key held down at click time, set on KeyDown and
                // cleared on KeyUp, so a plain click with no key held changes no check marks.
                if (pressedKey != "")
                {
                    // BeginDataUpdate and EndDataUpdate wrap the edits so that the grid refreshes
                    // once after all cell changes, not once per row.
                    gridControl1.BeginDataUpdate();
                    int SelectedIndex = gridControl1.View.FocusedRowHandle;

                    int countCheck = 0;
                    bool checkIsChecked = clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue("IsChecked"));

                    // "Add" and "Space" flip only the focused row. For example, a focused row with
                    // IsChecked false becomes true.
                    if (pressedKey == "Add" || pressedKey == "Space")
                    {
                        gridControl1.SetFocusedRowCellValue("IsChecked", !checkIsChecked);
                    }
                    else if (pressedKey == "Control" || pressedKey == "Shift")
                    {
                        // Clears IsChecked on each visible non-group row first, so that after the
                        // loop below exactly the selected rows are checked. Group rows are skipped
                        // because they have no data cell to set.
                        for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                        {
                            int rowhandle = gridControl1.GetRowHandleByVisibleIndex(i);
                            if (!gridControl1.IsGroupRowHandle(rowhandle))
                            {
                                gridControl1.SetCellValue(rowhandle, "IsChecked", false);
                            }
                        }

                        // Each selected item is cast to DataRowView and written directly, so the
                        // grid must be bound to DataRowView rows.
                        foreach (DataRowView selectedRow in gridControl1.SelectedItems)
                        {
                            selectedRow["IsChecked"] = true;
                            countCheck += 1;
                        }
                    }
                    gridControl1.EndDataUpdate();
                }
                SetViewFlag();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Releasing any key clears pressedKey, even while another key is still held down.
        /// </summary>
        private void winMultipleChange_KeyUp(object sender, KeyEventArgs e)
        {
            pressedKey = "";
        }

        /// <summary>
        /// Holds the key name as Key.ToString() gives it. If several keys are pressed, the last
        /// KeyDown wins.
        /// </summary>
        private void winMultipleChange_KeyDown(object sender, KeyEventArgs e)
        {
            pressedKey = e.Key.ToString();
        }

        #endregion

        /// <summary>
        /// Checking a radio button only triggers SetViewFlag.
        /// </summary>
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            SetViewFlag();
        }

        /// <summary>
        /// Enables the editor or editors that belong to the "cboChange..." check box that raised
        /// the event, chosen by its Name. A name not listed falls to default and changes nothing.
        /// cboEnabled_Unchecked disables the same controls, so the two switches must list the same
        /// cases to stay in step.
        /// </summary>
        private void cboEnabled_Checked(object sender, RoutedEventArgs e)
        {
            CheckEdit ce = sender as CheckEdit;

            switch (((System.Windows.FrameworkElement)ce).Name.ToString())
            {
                // The department change enables three controls together: the text box, the dialog
                // button and the drop-down.
                case "cboChangeDepartment":
                    {
                        this.txtDepartment.IsEnabled = true;
                        this.btnDepartment.IsEnabled = true;
                        this.cboDeptNoChild.IsEnabled = true;
                        break;
                    }
                case "cboChangeIssuedDate":
                    {
                        this.datIssueDate.IsEnabled = true;
                        break;
                    }
                case "cboChangeExpiryDate":
                    {
                        datExpiryDate.IsEnabled = true;
                        break;
                    }
                case "cboChangeDevicePrivilege":
                    {
                        this.rdbTrue.IsEnabled = true;
                        this.rdbFalse.IsEnabled = true;
                        break;
                    }
                case "cboChangeTimezone":
                    {
                        this.cboAccessGroup.IsEnabled = true;
                        break;
                    }
                case "cboChangeGroup":
                    {
                        this.cboGroupRoster.IsEnabled = true;
                        break;
                    }
                case "cboChangeDesignation":
                    {
                        this.cboDesignation.IsEnabled = true;
                        // Designation, nationality, field of study and race also call
                        // BindNullValueButton on their combo box here. The same call happens again
                        // when the box is unchecked.
                        this.BindNullValueButton(cboDesignation);
                        break;
                    }
                case "cboChangePrivilege":
                    {
                        this.cboPrivilege.IsEnabled = true;
                        break;
                    }
                case "cboChangeGender":
                    {
                        this.cboGender.IsEnabled = true;
                        break;
                    }
                case "cboChangePayClass":
                    {
                        this.cboPayClass.IsEnabled = true;
                        break;
                    }
                case "cboChangePayValue":
                    {
                        this.txtPayRate.IsEnabled = true;
                        break;
                    }
                case "cboChangePayType":
                    {
                        this.cboPayType.IsEnabled = true;
                        break;
                    }
                case "cboChangeVerifyType":
                    {
                        this.cboVerifyType.IsEnabled = true;
                        break;
                    }
                case "cboChangePhotoPath":
                    {
                        this.btnPhoto.IsEnabled = true;
                        break;
                    }
                case "cboChangeNationality":
                    {
                        this.cboNationality.IsEnabled = true;
                        this.BindNullValueButton(cboNationality);
                        break;
                    }
                case "cboChangeMaritalStatus":
                    {
                        this.cboMaritalStatus.IsEnabled = true;
                        break;
                    }
                case "cboChangeEducation":
                    {
                        this.cboEducation.IsEnabled = true;
                        break;
                    }
                case "cboChangeFieldofStudy":
                    {
                        this.cboFieldofStudy.IsEnabled = true;
                        this.BindNullValueButton(cboFieldofStudy);
                        break;
                    }
                case "cboChangeReligion":
                    {
                        this.cboReligion.IsEnabled = true;
                        break;
                    }
                case "cboChangeRace":
                    {
                        this.cboRace.IsEnabled = true;
                        this.BindNullValueButton(cboRace);
                        break;
                    }
                default:
                    break;
            }
        }
        /// <summary>
        /// Mirrors cboEnabled_Checked case by case and sets IsEnabled to false for the same
        /// controls.
        /// </summary>
        private void cboEnabled_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckEdit ce = sender as CheckEdit;

            switch (((System.Windows.FrameworkElement)ce).Name.ToString())
            {
                case "cboChangeDepartment":
                    {
                        this.txtDepartment.IsEnabled = false;
                        this.btnDepartment.IsEnabled = false;
                        this.cboDeptNoChild.IsEnabled = false;
                        break;
                    }
                case "cboChangeIssuedDate":
                    {
                        this.datIssueDate.IsEnabled = false;
                        break;
                    }
                case "cboChangeExpiryDate":
                    {
                        datExpiryDate.IsEnabled = false;
                        break;
                    }
                case "cboChangeDevicePrivilege":
                    {
                        this.rdbTrue.IsEnabled = false;
                        this.rdbFalse.IsEnabled = false;
                        break;
                    }
                case "cboChangeTimezone":
                    {
                        this.cboAccessGroup.IsEnabled = false;
                        break;
                    }
                case "cboChangeGroup":
                    {
                        this.cboGroupRoster.IsEnabled = false;
                        break;
                    }
                case "cboChangeDesignation":
                    {
                        this.cboDesignation.IsEnabled = false;
                        // BindNullValueButton runs on disable as well as enable for these four
                        // combo boxes.
                        this.BindNullValueButton(cboDesignation);
                        break;
                    }
                case "cboChangePrivilege":
                    {
                        this.cboPrivilege.IsEnabled = false;
                        break;
                    }
                case "cboChangeGender":
                    {
                        this.cboGender.IsEnabled = false;
                        break;
                    }
                case "cboChangePayClass":
                    {
                        this.cboPayClass.IsEnabled = false;
                        break;
                    }
                case "cboChangePayValue":
                    {
                        this.txtPayRate.IsEnabled = false;
                        break;
                    }
                case "cboChangePayType":
                    {
                        this.cboPayType.IsEnabled = false;
                        break;
                    }
                case "cboChangeVerifyType":
                    {
                        this.cboVerifyType.IsEnabled = false;
                        break;
                    }
                case "cboChangePhotoPath":
                    {
                        this.btnPhoto.IsEnabled = false;
                        break;
                    }
                case "cboChangeNationality":
                    {
                        this.cboNationality.IsEnabled = false;
                        this.BindNullValueButton(cboNationality);
                        break;
                    }
                case "cboChangeMaritalStatus":
                    {
                        this.cboMaritalStatus.IsEnabled = false;
                        break;
                    }
                case "cboChangeEducation":
                    {
                        this.cboEducation.IsEnabled = false;
                        break;
                    }
                case "cboChangeFieldofStudy":
                    {
                        this.cboFieldofStudy.IsEnabled = false;
                        this.BindNullValueButton(cboFieldofStudy);
                        break;
                    }
                case "cboChangeReligion":
                    {
                        this.cboReligion.IsEnabled = false;
                        break;
                    }
                case "cboChangeRace":
                    {
                        this.cboRace.IsEnabled = false;
                        this.BindNullValueButton(cboRace);
                        break;
                    }
                default:
                    break;
            }
        }

        #region Handler's Code

        /// <summary>
        /// Opens the department tree dialog bound to txtDepartment. It stops at once when
        /// MainWindow.IsServerConfigurationChange returns true.
        /// </summary>
        private void btn_SelectDepartment_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange()) return;
            string depname = "";

            try
            {
                // When UserRoleDepartment is "0", the starting department name is the first
                // element of the object array stored in MainWindow.selectedNode.Tag. Otherwise it
                // is the first department from the user's roles.
                if (SystemSettings.UserRoleDepartment == "0")
                {
                    Object[] selectedNodeTag = (MainWindow.selectedNode.Tag as Object[]);
                    depname = selectedNodeTag[0].ToString();
                }
                else
                {
                    depname = clsFuncs.Get_UserRoles_FirstDepartment();
                }

                UserTreeView winUser = new UserTreeView();
                // gUsergroupID is the value most recently set by cboDeptNoChild_Closed, or its
                // starting value if the drop-down has not closed yet.
                winUser.GetTreeView(Properties.Resources.STR_5, this.txtDepartment, gUsergroupID.ToString(), depname, Properties.Resources.STR_6);
                // ShowDialog blocks this handler until the dialog closes.
                winUser.ShowDialog();

            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.ToString());
            }
        }

        /// <summary>
        /// bBatchUpdateUserCompleted decides the result handed back to MainWindow; closing by any route while it
        /// is false reports a cancel.
        /// </summary>
        private void winMultipleChange_Closed(object sender, EventArgs e)
        {
            // bBatchUpdateUserCompleted false, whether from the none button, the title bar or any
            // other path, leaves MainWindow seeing a cancel.
            if (bBatchUpdateUserCompleted)
            {
                MainWindow.bBatchUpdateUserCancel = false;
            }
            else
            {
                MainWindow.bBatchUpdateUserCancel = true;
            }
        }

        /// <summary>
        /// When Q3WeLsqY9P is false, copies the chosen drop-down entry into the department text box
        /// and into gUsergroupID. The box gets the entry's display text, and gUsergroupID gets
        /// EditValue converted through clsCommon.ToInt. When Q3WeLsqY9P is true, closing the
        /// drop-down changes neither.
        /// </summary>
        private void cboDeptNoChild_Closed(object sender, RoutedEventArgs e)
        {
            if (!Q3WeLsqY9P)
            {
                txtDepartment.Text = cboDeptNoChild.GetDisplayValue(cboDeptNoChild.SelectedIndex).ToString();
                gUsergroupID = clsCommon.ToInt(cboDeptNoChild.EditValue);
            }
        }

        /// <summary>
        /// Lets the user pick a folder and writes its path, read from FileName, into txtPhotoPath.
        /// If the dialog returns false, the text box is left unchanged.
        /// </summary>
        private void btnPhoto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FolderSelectDialog fld = new FolderSelectDialog();
                // IntPtr.Zero is passed as the owner handle, so the dialog is not tied to this
                // window's handle.
                if (fld.ShowDialog(IntPtr.Zero))
                {
                    txtPhotoPath.Text = fld.FileName;
                }
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, errors here are shown to the user in a message box
                // instead of being written to the error log.
                MainWindow.ShowMessageBox(ex.Message, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Filters DepartmentTreeView by the current text of txtSearch on each text change. The
        /// text is read from txtSearch, not from the sender.
        /// </summary>
        private void txtFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Any error during the search is swallowed, so the tree keeps its previous state.
                TreeViewHelpers.ControlInvoker.SearchTreeView(DepartmentTreeView, txtSearch.Text);
            }
            catch
            {

            }
        }

        #endregion
    }
}
