/*
 * A confirmation dialog that runs in one of three modes, chosen by the control-name string passed
 * to the constructor. "Delete" and "DeleteToProcessNext" show a random five-digit number that the
 * user must type back. "HealthCheck" instead takes a registration key and tries to activate with
 * it. In "DeleteToProcessNext" mode the dialog does the delete itself: it gathers the selected
 * department's descendant IDs recursively from one department table, removes them, removes the
 * users in them, and shows progress. CloseFlag is shared between the delete path and
 * Window_Closing so that the window cannot close while that work runs.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using AppLib;
using AppLib.IngressLib;
using System.ComponentModel;
using AppLib.lib;
using DevExpress.Xpf.Editors;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for wInteractionBox.xaml
    /// </summary>
    public partial class wInteractionBox : DXWindow
    {
        private string messegeText = string.Empty;
        /// <summary>
        /// Holds the mode string. The constructor and btnOK_Click compare it against the literals
        /// "Delete", "DeleteToProcessNext" and "HealthCheck"; any other value makes OK do nothing.
        /// </summary>
        private string controlName = string.Empty;
        /// <summary>
        /// The number the user must retype in the delete modes; it stays 0 in the other modes.
        /// </summary>
        private int randomNumber = 0;
        /// <summary>
        /// While true, Window_Closing cancels every close attempt, including one made by the
        /// title-bar button.
        /// </summary>
        private bool CloseFlag = false;

        public wInteractionBox(string msg, string sControl, string title)
        {
            try
            {
                // Any exception in setup is swallowed, so the dialog is still built even if a step
                // fails partway.
                InitializeComponent();
                PopulatedMultilangual();
                CheckKeyStoreChannelBox.CheckKeyStoreChannelSubClass(this);

                messegeText = msg;
                controlName = sControl;
                this.Title = title;

                if (controlName == "Delete" || controlName == "DeleteToProcessNext")
                {
                    Random rnd = new Random();
                    // Random.Next excludes its upper bound, so the value is 10000 to 99999 and
                    // always has five digits. This matches MaxLength 5; for example, 48213 is
                    // shown after the message and two spaces.
                    randomNumber = rnd.Next(10000, 100000);
                    txtDescription.Text = msg + "  " + randomNumber.ToString();
                    txtCaptcha.MaxLength = 5;
                }
                else if (controlName == "HealthCheck")
                {
                    txtDescription.Text = msg;
                    // For any mode other than these three, the description is left unset and
                    // MaxLength keeps its default.
                    txtCaptcha.MaxLength = 8;
                }

                txtCaptcha.Focus();
                // Makes Enter trigger btnOK_Click straight from the captcha box.
                btnOK.IsDefault = true;
            }
            catch { }
        }

        protected void PopulatedMultilangual()
        {
            this.btnOK.Content = clsLanguage.Label_OK;
            this.btnCancel.Content = clsLanguage.Label_Cancel;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (controlName == "Delete" || controlName == "DeleteToProcessNext")
            {
                // This is an exact string comparison with no trimming, so a leading or trailing
                // space makes the entry count as wrong.
                if (txtCaptcha.Text.Equals(randomNumber.ToString()))
                {
                    if (controlName == "DeleteToProcessNext")
                    {
                        // Set before the delete starts, so the window cannot be closed partway
                        // through. It is cleared again once the delete returns, so after a failed
                        // delete the window can still be cancelled.
                        CloseFlag = true;
                        DeleteNodeByTreeViewItem(MainWindow.selectedNode);
                        CloseFlag = false;
                    }
                    else
                    {
                        // In plain "Delete" mode the dialog only confirms; the caller reads
                        // DialogResult true and does the work itself.
                        this.DialogResult = true;
                        this.Close();
                    }
                }
                else
                {
                    MainWindow.ShowMessageBox((FrameworkElement)Window.GetWindow(this), clsFuncs.PopulateMultilangual("The captcha text is incorrect. Please enter the right captcha!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Adorner);
                    txtCaptcha.Focus();
                }
            }
            else if (controlName == "HealthCheck")
            {
                try
                {
                    // An empty or whitespace-only key returns here, before the window is disabled,
                    // so nothing needs to be restored.
                    if (txtCaptcha.Text.Trim() == string.Empty)
                    {
                        MainWindow.ShowMessageBox((FrameworkElement)Window.GetWindow(this), clsFuncs.PopulateMultilangual("Please enter Registration key!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Adorner);
                        return;
                    }

                    EnableWindow(false);
                    this.Cursor = Cursors.Wait;

                    // The hardware ID and the trimmed key go to ActivateHealthCheck, which reports
                    // failure through errCode, passed by reference. That code is then turned into
                    // the message shown in the failure branch.
                    string hardwareID = clsFuncs.HealthCheck_GetHardwareID();
                    int errCode = 0;
                    if (clsFuncs.ActivateHealthCheck(hardwareID, txtCaptcha.Text.Trim(), ref errCode))
                    {
                        this.Cursor = Cursors.Arrow;
                        MainWindow.ShowMessageBox((FrameworkElement)Window.GetWindow(this), clsFuncs.PopulateMultilangual("System activated successfully please restart the software to take effect!"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Adorner);
                        this.DialogResult = true;
                        this.Close();
                    }
                    else
                    {
                        this.Cursor = Cursors.Arrow;
                        MainWindow.ShowMessageBox((FrameworkElement)Window.GetWindow(this), clsFuncs.GetSoftwareActivationErrorCodeMsg(errCode), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Adorner);
                    }
                }
                catch { }

                // These lines run after success, after failure, and after a swallowed exception
                // alike, so the cursor and the controls are always restored before returning.
                this.Cursor = Cursors.Arrow;
                EnableWindow(true);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// The node's Tag is an object array. Element 0 is used as the department key, both for the
        /// child lookup and in the removal list, and element 1 is used as the display name in the
        /// log.
        /// </summary>
        private void DeleteNodeByTreeViewItem(TreeViewItem tvItem)
        {
            string deleteIds = string.Empty;
            string operationText = string.Empty;
            try
            {
                using (DataTable dt = clsSQL.Department_Get())
                {
                    // Direct children are found by filtering the one table fetched above with a
                    // DataTable.Select expression. Each deeper level reuses that same table, so
                    // the database is not queried again.
                    DataRow[] foundRows = dt.Select("DepartmentParent=" + ((object[])tvItem.Tag)[0].ToString());
                    foreach (DataRow dr in foundRows)
                    {
                        operationText = dr["Department"].ToString() + " (" + dr["DepartmentID"].ToString() + ")";
                        // Role links and log entries for descendants are written while the IDs are
                        // being collected, before Department_Remove runs.
                        clsFuncs.Remove_UserRoles_Department(dr["DepartmentID"].ToString());
                        clsFuncs.WriteClientUserLog("Department", operationText, "Delete", clsLanguage.Label_Sub_DepartmentRemoved, dr["Department"].ToString(), "");
                        deleteIds += RecursiveDeleteNodesByDepartmentParent(Convert.ToInt32(dr["DepartmentIID"]), dt);
                    }
                }

                // The recursion returns each ID followed by a comma, and the root ID is appended
                // last with no comma. For example, a root 5 with child 7, which itself has child
                // 9, gives "7," + "9," then "5", or "7,9,5".
                deleteIds += ((object[])tvItem.Tag)[0].ToString();
                // The root's role links, its log entry, the user removal and the tree update all
                // happen only if Department_Remove reports success.
                if (clsSQL.Department_Remove(deleteIds))
                {
                    operationText = ((object[])tvItem.Tag)[0].ToString() + " (" + ((object[])tvItem.Tag)[1].ToString() + ")";
                    clsFuncs.Remove_UserRoles_Department(((object[])tvItem.Tag)[0].ToString());
                    clsFuncs.WriteClientUserLog("Department", operationText, "Delete", clsLanguage.Label_DepartmentRemoved, ((object[])tvItem.Tag)[1].ToString(), "");

                    // On success this call closes the dialog, so the tree item below is removed
                    // after Close has been requested.
                    DeleteUserInSingleDepartment(deleteIds);

                    TreeViewItem tvItemParent = tvItem.Parent as TreeViewItem;

                    tvItemParent.Items.Remove(tvItem);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, MainWindow.TREE_TITLE, "DeleteNode", ex.ToString());
            }
        }

        /// <summary>
        /// Removes every user belonging to the comma-separated department IDs, updating barProgress
        /// one user at a time. When it finishes it clears CloseFlag and closes the dialog with
        /// DialogResult true. On an exception it logs the error and the window stays open.
        /// </summary>
        private void DeleteUserInSingleDepartment(string detpIds)
        {
            int nProgressValue = 0;
            UpdateProgress updProgress = null;
            try
            {
                SetProgressValue(updProgress, 0);
                barProgress.Visibility = Visibility.Visible;
                // Hides the input and locks both buttons while the work runs; the lines after the
                // catch restore them on either path.
                btnOK.IsEnabled = btnCancel.IsEnabled = false;
                txtCaptcha.Visibility = Visibility.Hidden;

                // A ConcurrentConnectSDK value of 0 or 1 selects one-by-one removal on the UI
                // thread, with progress pumped after each user.
                if (SystemSettings.ConcurrentConnectSDK <= 1)
                {
                    // Serial Management
                    using (DataTable dtUser = clsSQL.User_GetUser_TreeViewItem(detpIds))
                    {
                        barProgress.Maximum = dtUser.Rows.Count;
                        foreach (DataRow dRow in dtUser.Rows)
                        {
                            clsFuncs.RemoveSingleUserAllInfo(dRow["UserIID"].ToString(), dRow["UserID"].ToString());
                            
                            nProgressValue += 1;
                            SetProgressValue(updProgress, nProgressValue);
                        }
                    }
                }
                else
                {
                    // Concurrent Management
                    using (var concurrencySemaphore = new SemaphoreSlim(SystemSettings.ConcurrentConnectSDK))
                    {
                        List<Task> lstTask = new List<Task>();
                        using (DataTable dtUser = clsSQL.User_GetUser_TreeViewItem(detpIds))
                        {
                            foreach (DataRow dRow in dtUser.Rows)
                            {
                                barProgress.Maximum = dtUser.Rows.Count;

                                // With SQLite, rows are removed serially even in the concurrent
                                // branch. In that case no tasks are queued and the wait loop below
                                // exits on its first pass.
                                if (SystemSettings.Database == DatabaseType.SQLite)
                                {
                                    clsFuncs.RemoveSingleUserAllInfo(dRow["UserIID"].ToString(), dRow["UserID"].ToString());

                                    nProgressValue += 1;
                                    SetProgressValue(updProgress, nProgressValue);
                                }
                                else
                                {
                                    var task = Task.Factory.StartNew(() =>
                                    {
                                        // Tasks can start at once, but the semaphore lets at most
                                        // ConcurrentConnectSDK removals run at the same time. The
                                        // finally block releases the slot even if a removal
                                        // throws.
                                        concurrencySemaphore.Wait();

                                        try
                                        {
                                            clsFuncs.RemoveSingleUserAllInfo(dRow["UserIID"].ToString(), dRow["UserID"].ToString());
                                        }
                                        finally
                                        {
                                            concurrencySemaphore.Release();
                                        }
                                    });

                                    lstTask.Add(task);
                                }
                            }
                        }

                        // Each pass counts and removes at most one finished task, then sleeps one
                        // second. With N tasks the loop therefore takes at least N passes, and the
                        // progress bar advances by at most one per pass.
                        while (true)
                        {
                            foreach (Task t in lstTask)
                            {
                                if (t.IsCompleted)
                                {
                                    nProgressValue += 1;
                                    SetProgressValue(updProgress, nProgressValue);
                                    lstTask.Remove(t);
                                    // Breaking right after Remove keeps the foreach from moving on
                                    // over the list it just changed.
                                    break;
                                }
                            }

                            if (lstTask.Count == 0)
                                break;

                            Thread.Sleep(1000);
                        }
                    }
                }

                // Clearing the flag before Close is required; otherwise Window_Closing would
                // cancel this close.
                CloseFlag = false;
                this.DialogResult = true;
                this.Close();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, MainWindow.TREE_TITLE, "DeleteUserInSingleDepartment", ex.ToString());
            }
            // These lines run after both success and failure, so after a logged error the user can
            // retry or cancel.
            txtCaptcha.Visibility = Visibility.Visible;
            barProgress.Visibility = Visibility.Hidden;
            btnOK.IsEnabled = btnCancel.IsEnabled = true;
        }

        /// <summary>
        /// Returns this department's ID followed by a comma, then the IDs of all its descendants,
        /// depth first. If any step throws, the error is logged and an empty string is returned, so
        /// that branch's IDs are left out of the removal list.
        /// </summary>
        private string RecursiveDeleteNodesByDepartmentParent(int DepartmentParent, DataTable dtDepartment)
        {
            string deleteIds = string.Empty;
            string operationText = string.Empty;
            try
            {
                DataRow[] foundRows = dtDepartment.Select("DepartmentParent=" + DepartmentParent.ToString());
                deleteIds += DepartmentParent.ToString() + ",";
                foreach (DataRow dr in foundRows)
                {
                    operationText = dr["Department"].ToString() + " (" + dr["DepartmentID"].ToString() + ")";
                    clsFuncs.Remove_UserRoles_Department(dr["DepartmentID"].ToString());
                    clsFuncs.WriteClientUserLog("Department", operationText, "Delete", clsLanguage.Label_Sub_DepartmentRemoved, dr["Department"].ToString(), "");

                    deleteIds += RecursiveDeleteNodesByDepartmentParent(Convert.ToInt32(dr["DepartmentIID"]), dtDepartment);
                }

                return deleteIds;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, MainWindow.TREE_TITLE, "RecursiveDeleteNodesByDepartmentParent", ex.ToString());
                return string.Empty;
            }
        }

        /// <summary>
        /// Has the same shape as DependencyObject.SetValue, so barProgress.SetValue can be wrapped
        /// and passed to Dispatcher.Invoke.
        /// </summary>
        private delegate void UpdateProgress(DependencyProperty dp, object value);

        private void SetProgressValue(UpdateProgress updProgress, int newValue)
        {
            try
            {
                // The parameter passed in is replaced here, so callers may pass null.
                updProgress = new UpdateProgress(barProgress.SetValue);
                // The value is boxed as a double because the editor's Value property takes a
                // double; passing an int would fail at runtime.
                base.Dispatcher.Invoke(updProgress, DispatcherPriority.Background, new object[] { RangeBaseEdit.ValueProperty, (double)newValue });

                OperateEvents();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, MainWindow.TREE_TITLE, "SetProgressValue", ex.ToString());
            }
        }

        private void OperateEvents()
        {
            // Runs a nested message loop that ends once the Background-priority callback below
            // runs. Work already queued at higher priority, such as layout and rendering, is
            // processed first. This lets the bar repaint even though the caller keeps the UI
            // thread busy.
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new SendOrPostCallback(delegate (object arg)
                {
                    DispatcherFrame f = arg as DispatcherFrame;
                    f.Continue = false;
                }), frame);
            Dispatcher.PushFrame(frame);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if (CloseFlag)
                {
                    e.Cancel = true;
                    // Also disables the DevExpress title-bar close button so that it looks
                    // unavailable during the delete.
                    Button btn = (Button)LayoutHelper.FindElementByName(this, DXWindow.ButtonParts.PART_CloseButton.ToString());
                    btn.IsEnabled = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// Toggles the key box and both buttons together; the HealthCheck path disables them during
        /// activation and turns them back on afterward.
        /// </summary>
        protected void EnableWindow(bool enable)
        {
            txtCaptcha.IsEnabled = enable;
            btnOK.IsEnabled = enable;
            btnCancel.IsEnabled = enable;
        }
    }
}
