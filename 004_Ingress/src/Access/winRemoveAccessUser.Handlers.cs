/*
 * Removes access for the users listed in this window from the doors chosen in DoorTreeView, and
 * handles the window's user grid. AccessRemoveAccessUser builds the door list, checks that there
 * is a selection and a user list, and takes a snapshot of the option checkboxes. It then starts a
 * BackgroundWorker whose completion handler signs in to the ADMS API and calls
 * RemoveAuthorizeAccess. Both paths end with a message that gives the failure count. The grid
 * handlers share sKeyPressed between the key events and the mouse event, and lock the grid while
 * chkUploadNew is ticked.
 */
namespace Ingress.Access
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Grid;
    using Ingress;
    using System.Threading.Tasks;
    using AppLib;
    using System.ComponentModel;
    using System.CodeDom.Compiler;
    using System.Windows.Markup;
    using DevExpress.Xpf.Editors;

    /// <summary>
    /// Interaction logic for winRemoveAccessUser.xaml
    /// </summary>
    public partial class winRemoveAccessUser : DXWindow
    {
        /// <summary>
        /// Remove Access User
        /// </summary>
        private void AccessRemoveAccessUser()
        {
            List<Task> _task = new List<Task>();
            try
            {
                // The progress bar and status text are set before validation starts. Each early
                // return below shows a message and leaves without starting the worker.
                barProgressDevice.Visibility = Visibility.Visible;
                this.ShowCurrentUpdateStatus(ResourcesString._3322, "", false);

                string sDoorList = "";
                string sDeviceList = "";
                string sUserListSelected = "";
                string sUserList = "";

                // There are two guards against having no doors: an empty tree, and a tree whose
                // items add nothing to sDoorList through SetDevice.
                if (DoorTreeView.Items.Count == 0)
                {
                    MainWindow.ShowMessageBox(ResourcesString._3261, AppLib.IngressLib.SystemSettings.SoftwareName);
                    return;
                }

                for (int n = 0; n < DoorTreeView.Items.Count; n++)
                {
                    TreeViewItem item = (TreeViewItem)DoorTreeView.Items[n];
                    // SetDevice receives sDoorList by ref and appends to it for each top-level
                    // item in the tree.
                    SetDevice(item, ref sDoorList);
                }

                if (sDoorList.Length == 0)
                {
                    MainWindow.ShowMessageBox(ResourcesString._3261, AppLib.IngressLib.SystemSettings.SoftwareName);
                    return;
                }

                // Drops the last character of the built list. The length check above ensures at
                // least one character exists.
                sDoorList = sDoorList.Substring(0, sDoorList.Length - 1);

                // The result of GetSelectedUser only gates the action. GetListOfUser supplies the
                // users that are removed and counted.
                sUserListSelected = GetSelectedUser();
                if (sUserListSelected.Length == 0)
                {
                    MainWindow.ShowMessageBox(ResourcesString._3269, AppLib.IngressLib.SystemSettings.SoftwareName);
                    return;
                }

                sUserList = GetListOfUser();
                if (sUserList.Length == 0)
                {
                    MainWindow.ShowMessageBox(ResourcesString._3270, AppLib.IngressLib.SystemSettings.SoftwareName);
                    return;
                }

                sDeviceList = sDoorList;

                BackgroundWorker worker = new BackgroundWorker();

                // The checkbox states and the ADMS flag are read on the UI thread before the
                // worker starts, and are used by position: index 0 is chkUploadNew, index 1 is
                // chkDoNotUploadOthers and index 2 is isADMS.
                List<bool> _BoolList = new List<bool>();
                _BoolList.Add(chkUploadNew.IsChecked.Value);
                _BoolList.Add(chkDoNotUploadOthers.IsChecked.Value);
                _BoolList.Add(this.isADMS);

                // The completion handler captures iFailed, and its final value is the count
                // reported in the summary message.
                int iFailed = 0;
                int iPercentCount = 0;

                // No DoWork handler is attached, so RunWorkerAsync only raises RunWorkerCompleted.
                // Started from the WPF dispatcher, the handler runs back on the UI thread, so it
                // can update the progress bar and controls directly.
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                    async delegate (object s, RunWorkerCompletedEventArgs args)
                    {
                        try
                        {
                        // Removal happens only in ADMS mode. Otherwise every listed user counts as
                        // failed, and the failure summary is shown.
                        if (_BoolList[2])
                        {
                            bool retLogin = await AppLib.Data.api.ADMSapi.LoginAsync(MainWindow.gAdmsUsername, MainWindow.gAdmsPassword, MainWindow.gAdmsDomainUrl);
                            // Removal runs only after a successful server sign-in; if sign-in
                            // fails, nothing is removed and every user counts as failed, so the
                            // summary below shows the failure message.
                            if (retLogin)
                            {
                                using (DataTable dtTimeSet = AppLib.lib.clsSQL.Access_GetTimeSet())
                                {
                                    int iFailedLatest = iFailed;
                                    // RemoveAuthorizeAccess receives the time-set table, the door
                                    // and user lists, and the two checkbox flags. It returns a
                                    // failure count, which is added to the value iFailed held
                                    // before the call.
                                    var retRemove = await RemoveAuthorizeAccess(dtTimeSet, sDoorList, sUserList, _BoolList[0], _BoolList[1]);
                                    iFailed = iFailedLatest + retRemove;
                                }
                            }
                            else
                            {
                                ShowCurrentUpdateStatus("", AppLib.lib.clsFuncs.PopulateMultilangual(ResourcesString._3323), true);
                                // The failure count is the number of comma-separated entries. For
                                // example, a list of three users gives iFailed = 3.
                                iFailed = sUserList.Split(',').Length;
                            }
                        }
                        else iFailed = sUserList.Split(',').Length;

                        ShowCurrentUpdateStatus(ResourcesString._3324, "", false);

                        barProgressDevice.Visibility = Visibility.Hidden;

                        SetFormControlStatus(true);

                        string sMsg = string.Empty;
                        // The second line has its "%d" placeholder replaced by the count. For
                        // example, when iFailed is 2, "%d" becomes "2".
                        if (iFailed > 0) sMsg = AppLib.lib.clsFuncs.PopulateMultilangual(ResourcesString._3330) + Environment.NewLine + AppLib.lib.clsFuncs.PopulateMultilangual(ResourcesString._3331).Replace("%d", iFailed.ToString());
                        else sMsg = AppLib.lib.clsFuncs.PopulateMultilangual(ResourcesString._3344);

                        MainWindow.ShowMessageBox(sMsg, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        catch (Exception ex)
                        {
                            // Exceptions raised inside the completion handler never reach the
                            // outer catch, so this block logs them, hides the bar and turns the
                            // form controls back on itself.
                            AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "AccessRemoveAccessUser", ex.Message, ex.ToString());
                            ShowCurrentUpdateStatus("", ResourcesString._3267 + ex.Message, true);
                            barProgressDevice.Visibility = Visibility.Hidden;
                            SetFormControlStatus(true);
                        }
                    });

                worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // Covers only the setup steps that run before the worker starts.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "AccessRemoveAccessUser", ex.Message, ex.ToString());
                ShowCurrentUpdateStatus("", ResourcesString._3267 + ex.Message, true);
                SetFormControlStatus(true);
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The OK action goes on only when MainWindow.IsServerConfigurationChange returns
            // false.
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                InsertUserTZIntoTerminal();
            }
            catch
            {
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #region "Grid"

        #region "Grid Action"
        /// <summary>
        /// Mouse press key on grid
        /// </summary>
        /// <param name="sender">Sender Content</param>
        /// <param name="e">Event Argument</param>
        private void gridControl1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // sKeyPressed, kept up to date by the KeyDown and KeyUp handlers, tells
                // GridHelper.MouseDown which key is held during the click. SetViewFlag runs after
                // every click and after every status-check change.
                GridHelper.MouseDown(gridControl1, this.sKeyPressed);
                SetViewFlag();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "MouseDown", "grid Control: MouseDown", ex.ToString());
            }
        }

        private void gridControl1_KeyUp(object sender, KeyEventArgs e)
        {
            // Releasing any key clears the stored key, so a later click is treated as having no
            // key held.
            this.sKeyPressed = "";
        }

        private void gridControl1_KeyDown(object sender, KeyEventArgs e)
        {
            // Stores the name of the key most recently pressed, for example "LeftCtrl", until a
            // key is released.
            this.sKeyPressed = e.Key.ToString();
        }

        private void ChkStatusChecked(object sender, RoutedEventArgs e)
        {
            SetViewFlag();
        }
        #endregion

        #region "Grid default checked all and uncheck all"
        /// <summary>
        /// Ticking chkUploadNew clears every row's selItem flag and the header check, then locks the
        /// grid so the user cannot pick rows by hand. Unticking it only unlocks the grid; the
        /// earlier selection is not restored.
        /// </summary>
        private void chkUploadNew_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                using (DataTable dtUsers = gridControl1.ItemsSource as DataTable)
                {
                    for (int i = 0; i < dtUsers.Rows.Count; i++)
                    {
                        dtUsers.Rows[i]["selItem"] = false;
                    }
                }
                SetViewHeaderChecked(false);
                gridControl1.IsEnabled = false;
            }
            catch
            { }
        }

        private void chkUploadNew_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                gridControl1.IsEnabled = true;
            }
            catch
            { }
        }
        #endregion

        private void grcNo_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Row numbers are derived from the row handle, not from stored data. For example, the
            // row with handle 0 shows "1".
            if (e.Column.FieldName == "No") e.DisplayText = (e.RowHandle + 1).ToString();
        }

        private void grid_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Only the Devicetype column uses natural ordering through
            // GridHelper.CompareNaturally. Every other column keeps the grid's default sort,
            // because e.Handled stays false for them.
            if (e.Column.FieldName == "Devicetype")
            {
                e.Handled = true;
                e.Result = GridHelper.CompareNaturally(e.Value1.ToString(), e.Value2.ToString());
            }
        }
        #endregion
    }
}
