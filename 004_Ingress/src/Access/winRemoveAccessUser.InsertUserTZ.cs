/*
 * Removes user access assignments for the chosen doors. It checks the selection on the UI thread,
 * then runs the delete on a BackgroundWorker. Selection strings and option flags are stored in
 * form fields before the worker starts, so the completion handler sees the same values. When the
 * worker finishes, the handler reloads the access profile view and may remove timezones through
 * the cloud API or a local cleanup query. It then restores the form and reports success or the
 * failure count.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using AppLib.lib;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using AppLib.IngressLib;
using DevExpress.Xpf.Editors;
using AppLib.Data;

namespace Ingress.Access
{
    /// <summary>
    /// Interaction logic for winRemoveAccessUser.xaml
    /// </summary>
    public partial class winRemoveAccessUser
    {
        /// <summary>
        /// Must run on the UI thread, because it reads checkbox state and changes form controls
        /// before it hands the work to the worker.
        /// </summary>
        public void InsertUserTZIntoTerminal()
        {
            // These are form fields shared with the completion handler. Resetting them on each run
            // keeps a previous run's failures or selections out of this run's delete call and
            // final message.
            iPercentCount = 1;
            iFailed = 0;
            sDoorList = string.Empty;
            sDeviceList = string.Empty;
            sUserList = string.Empty;
            sUserListSelected = string.Empty;
            // The flags are read by position. Index 0 is upload-new and index 1 is
            // do-not-upload-others. Index 2 is true only when the cloud username, password and
            // domain URL are all non-empty. The completion handler reads indices 0 and 2, so the
            // order must stay fixed.
            _BoolList = new List<bool>();
            _BoolList.Add(chkUploadNew.IsChecked == true);
            _BoolList.Add(chkDoNotUploadOthers.IsChecked == true);
            _BoolList.Add(MainWindow.gAdmsUsername != string.Empty && MainWindow.gAdmsPassword != string.Empty && MainWindow.gAdmsDomainUrl != string.Empty);


            try
            {
                sDoorList = GetAllSelectedAccessLevelList();
                if (sDoorList == string.Empty)
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please select a Door"), SystemSettings.SoftwareName,
                        MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // With upload-new checked, no user is required and sUserListSelected stays empty,
                // so the worker's delete gets an empty user list.
                if (chkUploadNew.IsChecked == false)
                {
                    sUserListSelected = GetSelectedUsersAccessIds();
                    if (sUserListSelected == string.Empty)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please select a user"), SystemSettings.SoftwareName,
                            MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                }

                // The progress bar restarts at 0 and the form is disabled while the worker is
                // busy, which blocks a second overlapping run. The completion handler reverses
                // both.
                updatePbDelegate = null;
                UpdateProgressBar(updatePbDelegate, 0);
                barProgressDevice.Visibility = Visibility.Visible;
                SetFormControlStatus(false);

                _task = new List<Task>();
                using (BackgroundWorker oBackgroundWorker = new BackgroundWorker())
                {
                    // This runs off the UI thread. An exception thrown here never reaches the
                    // outer catch; it arrives as args.Error in the completion handler instead.
                    oBackgroundWorker.DoWork += new DoWorkEventHandler(delegate(object o, DoWorkEventArgs args)
                    {
                        if (!string.IsNullOrEmpty(sDoorList))
                        {
                            var rowsaffected = AccessProfileLibrary.DeleteAccessProfile(sDoorList, sUserListSelected);
                        }
                    });
                    AttachRemoveUserWork(oBackgroundWorker);
                    oBackgroundWorker.RunWorkerCompleted +=
                        new RunWorkerCompletedEventHandler(delegate(object o, RunWorkerCompletedEventArgs args)
                        {
                            // A worker error adds one to iFailed and is logged. The handler does
                            // not return, so the view is still reloaded and the form is still
                            // re-enabled.
                            if (args.Error != null)
                            {
                                iFailed++;
                                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Remove Timezone from Device",
                                    "Error", args.Error.ToString());
                            }

                            // The view is reloaded whether or not an error occurred, so the grid
                            // shows whatever rows the delete actually removed.
                            loadMetadata.loadAccessUserLevel(MainWindow.ViewAccessProfileView, userLevels,
                                groups,
                                "ViewAccessProfile",
                                sortValue: MainWindow.SortValueAccessProfileView);

                            // With the upload-new box checked and the profile delete completed
                            // without error, the cloud server is asked to delete
                            // the timezones only when username, password and domain URL are all
                            // set. Otherwise local Ing_AccessProfile rows whose SerialIndex no
                            // longer appears in Ing_UserTimezone are removed instead.
                            if (_BoolList[0] == true && args.Error == null)
                            {
                                if (_BoolList[2] == true)
                                {
                                    clsApi.DeleteUserTimezone(MainWindow.gAdmsDomainUrl, MainWindow.gAdmsUsername,
                                        MainWindow.gAdmsPassword, sDoorList, sUserListSelected);
                                }
                                else
                                {
                                    var dt = new DataTable();
                                    var sql =
                                        @"delete from Ing_AccessProfile 
                                                            where SerialIndex not in (select distinct [index] from Ing_UserTimezone)";
                                    var cb = new ClassBase();
                                    cb.DBExecuteNonQuery(ref sql);
                                }
                            }


                            // Waits through PauseHere, passing the shared cancellation token,
                            // before the bar is set to 100 and hidden.
                            winRemoveAccessUser.PauseHere(2, gCancellationTokenSource);

                            UpdateProgressBar(updatePbDelegate, 100);

                            barProgressDevice.Visibility = Visibility.Hidden;
                            SetFormControlStatus(true);


                            var msg = string.Empty;
                            // Example: a single worker error leaves iFailed at 1. The user then
                            // sees the completed-with-error text followed by " (1)".
                            if (iFailed == 0)
                            {
                                msg = AppLib.lib.clsFuncs.PopulateMultilangual(
                                    lang.msg_UploadMessageSyncSuccessful);
                            }
                            else
                            {
                                msg = AppLib.lib.clsFuncs.PopulateMultilangual(
                                    lang.msg_UploadMessageSyncCompleteWithError) + " (" +
                                      iFailed.ToString() + ")";
                            }

                            MainWindow.ShowMessageBox(msg, SystemSettings.SoftwareName, MessageBoxButton.OK,
                                MessageBoxImage.Asterisk);
                        });
                    oBackgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception x)
            {
                // This only catches failures in the synchronous setup above. Errors inside the
                // worker are reported through args.Error instead.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Remove Timezone from Device",
                    "Error", x.ToString());
            }
        }
    }
}
