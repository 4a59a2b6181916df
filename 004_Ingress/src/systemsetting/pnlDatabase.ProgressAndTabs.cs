/*
 * Drives the progress bar and tab switching of the database settings panel. UpdateProgress pushes
 * a value into barProgress through the dispatcher, then flushes pending background work so the bar
 * can repaint during long operations. When the user leaves the first or third tab while
 * SystemSettings is in edit state, the selection handler offers to save through StoreSettingInfo
 * and then reloads the UI.
 */
using AppLib;
using AppLib.core;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using KellermanSoftware.SharpZipWrapper;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlDatabase.xaml
    /// </summary>
    public partial class pnlDatabase : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Its shape matches DependencyObject.SetValue, so barProgress.SetValue can be bound to it.
        /// </summary>
        private delegate void UpdateProgressBarDelegate(DependencyProperty dp, Object value);

        #region Database Information
        /// <summary>
        /// The passed delegate is ignored and replaced. The value is cast to double for
        /// RangeBaseEdit.ValueProperty, so 40 becomes 40.0. Failures go to the error log instead of
        /// being thrown.
        /// </summary>
        private void UpdateProgress(UpdateProgressBarDelegate updatePbDelegate, int value)
        {
            try
            {
                updatePbDelegate = new UpdateProgressBarDelegate(barProgress.SetValue);
                this.Dispatcher.Invoke(updatePbDelegate, System.Windows.Threading.DispatcherPriority.Background, new object[] { RangeBaseEdit.ValueProperty, (double)value });
                DispatcherForceUpdate();
            }
            catch (Exception objError)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "UpdateProgress", "Update ProgressBar", objError.ToString());
            }
        }
        private void DispatcherForceUpdate()
        {
            // A blocking Invoke of an empty action at Background priority returns only after
            // queued higher-priority work, such as rendering, has run.
            Application.Current.Dispatcher.Invoke(
                                                    DispatcherPriority.Background,
                                                    new Action(delegate { }));
        }

        private void tabUC_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Returning here leaves tabSelectedIndex unchanged.
            if (MainWindow.IsServerConfigurationChange())
                return;

            try
            {
                if (tabSelectedIndex == 0 || tabSelectedIndex == 2)
                {
                    if (SystemSettings.IsEditState)
                    {
                        if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Do you want to save?"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            StoreSettingInfo();
                        }
                        // This runs whether or not the user saved, so declined edits are discarded
                        // by the reload.
                        LoadUI();
                    }
                }
            }
            catch { }
            {
                // This is set after the save prompt, so StoreSettingInfo still sees the tab being
                // left.
                tabSelectedIndex = this.tabUC.SelectedIndex;
                Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }
        public void StoreSettingInfo()
        {
            // This relies on tabSelectedIndex still naming the tab being left, not the
            // newly selected one.
            switch (tabSelectedIndex)
            {
                case 0:
                    StoreDBInfo();
                    SetControlEditable(false);
                    break;
                case 2:
                    // An empty execution time only shows a warning and skips
                    // UpdateDatabaseCleaning, but editing is still switched off below.
                    if (txtExecTime.Text == string.Empty) MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Enter Execution Time"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    else UpdateDatabaseCleaning();

                    SetControlEditable2(false);
                    break;
            }
        }
        #endregion /Database Information

        #region Database Management

        #endregion /Database Management

        #region Initializing_DB_CMPACT_REPAIR

        #endregion /Initializing_DB_CMPACT_REPAIR
    }
}
