/*
 * Runs the import of the records held in _read on a BackgroundWorker and then finishes the job in
 * the completion handler. The worker loads one user table, passes each record with it and
 * isReplace to Upawlb1Ilj, and pushes the running iCount into barProgress through the Dispatcher.
 * The completion handler hides the bar and may store call-panel user details. It then offers to
 * purge the rows in dtExisting, shows any department or designation warning built from RLKo6fjgEO
 * and usyoJ9fnCI, and either reports the counts and closes the window or steps intStep back.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using AppLib.model;
using DevExpress.XtraEditors;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using TextBox = System.Windows.Controls.TextBox;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.Data;
using Ingressus;
using Ingress.Properties;
using Cursors = System.Windows.Input.Cursors;

namespace Ingress.User
{
    public partial class winAddRead : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Its signature matches DependencyObject.SetValue(DependencyProperty, object), so
        /// barProgress.SetValue can be bound to it and passed to Dispatcher.Invoke.
        /// </summary>
        private delegate void UpdateProgressBarDelegate(System.Windows.DependencyProperty dp, Object value);
        private void Import_Success()
        {          
      
            var worker = new BackgroundWorker();
            // ReportProgress throws InvalidOperationException unless this is set first.
            worker.WorkerReportsProgress = true;
            // DoWork runs off the UI thread, so the progress bar is updated only through this
            // delegate marshalled with Dispatcher.Invoke.
            UpdateProgressBarDelegate updatePbDelegate = barProgress.SetValue;
            // It is captured by both handlers and reassigned on each pass of the loop, so the
            // completion handler sees the value returned for the final record. It stays false when
            // _read is empty.
            bool isResult = false;
            worker.DoWork += delegate (object s, DoWorkEventArgs args)
            {
                // The user table is fetched once and shared by every record. The using block
                // disposes it after the loop.
                using (DataTable dtUser = AppLib.Data.Function.User_GetUser_light())
                {
                    foreach (ReadUser userString in _read)
                    {
                        // The value reported and shown is iCount before the increment. iCount is
                        // not reset here, so the count carries on from whatever value the field
                        // already holds.
                        worker.ReportProgress(iCount);
                        // Invoke blocks the worker until the UI thread has set the value. The
                        // count is boxed as a double, not an int, before it is passed as the
                        // property value.
                        Dispatcher.Invoke(updatePbDelegate, System.Windows.Threading.DispatcherPriority.Background, new object[] { DevExpress.Xpf.Editors.RangeBaseEdit.ValueProperty, (double)(iCount) });
                        isResult = Upawlb1Ilj(userString, dtUser, isReplace);
                        iCount++;
                    }
                }
            };

            // This handler is raised through the synchronization context captured by
            // RunWorkerAsync, so when the import starts from the window it touches the controls
            // directly.
            worker.RunWorkerCompleted += delegate (object s, RunWorkerCompletedEventArgs args)
            {
         
                barProgress.Visibility = Visibility.Collapsed;
                if (SystemSettings.ModuleName == "EZ1211110DI000")
                {
                    UserManagement objUserManagement = new UserManagement();
                    objUserManagement.StoreUserDetailsCallPanel(MainWindow._elementCallPanel, MainWindow.wBffA7wfJxC91tKENh);                  
                }
                // The purge prompt appears only when the dtExisting table has rows. Declining the
                // prompt or cancelling the purge window deletes nothing.
                if (dtExisting.Rows.Count > 0)
                {
                    wMessageBox msg1 = new wMessageBox(clsFuncs.PopulateMultilangual("$AddSuspend"), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.None);
                    msg1.ShowDialog();
                    if (msg1.Result == MessageBoxResult.Yes)
                    {
                        WinMultiplePurge objWin = new WinMultiplePurge(dtExisting);
                        bool? bResult = objWin.ShowDialog();
                        if (bResult == true)
                        {
                            lSelectedUserTreeView = objWin.lSelectedTreeView;
                            foreach (string Value in lSelectedUserTreeView)
                            {                      
                                // Audit data is deleted once for each value the purge window
                                // returns in lSelectedTreeView.
                                cls_dbms.DeleteUserAuditData(Value);
                            }
                        }
                    }

                }
                if (hasImportWarning == true)
                {
                    string _strMessage = string.Empty, _strDepartment = string.Empty, _strDesignation = string.Empty;
                    // Entries are separated by ';' and empty entries are skipped. For example,
                    // "Sales;HR;" gives "\r\n-Sales\r\n\r\n-HR\r\n".
                    string[] department = RLKo6fjgEO.Split(';');
                    foreach (string _department in department)
                    {
                        if (string.IsNullOrEmpty(_department))
                        {
                            _strDepartment.TrimEnd(',');
                            continue;
                        }
                        _strDepartment += "\r\n-" + _department + "\r\n";
                    }
                    string[] designationss = usyoJ9fnCI.Split(';');
                    foreach (string _department in designationss)
                    {
                        if (string.IsNullOrEmpty(_department))
                        {
                            _strDesignation.TrimEnd(',');
                            continue;
                        }
                        _strDesignation += "\r\n-" + _department + "\r\n";
                    }
                    // When both lists have entries, one combined message is built. Otherwise at
                    // most one of the two branches below can assign, because this else is reached
                    // only when at least one of the lists is empty.
                    if (!string.IsNullOrEmpty(_strDepartment) && !string.IsNullOrEmpty(_strDesignation))
                        _strMessage = clsFuncs.PopulateMultilangual("$Warrning_UserImport_Designation") + "\r\n\t\r\n" + clsFuncs.PopulateMultilangual("$Department") + " : " + _strDepartment.TrimEnd(',') + "\r\n" + clsFuncs.PopulateMultilangual("$Designation") + " : " + _strDesignation.TrimEnd(',');
                    else
                    {
                        if (!string.IsNullOrEmpty(_strDepartment))
                            _strMessage = clsFuncs.PopulateMultilangual("ExportWarningInDepartmentMessage") + "\r\n\t\r\n" + clsFuncs.PopulateMultilangual("$Department") + " : " + _strDepartment.TrimEnd(',');
                        if (!string.IsNullOrEmpty(_strDesignation))
                            _strMessage = clsFuncs.PopulateMultilangual("ExportWarningInDesignationMessage") + "\r\n\t\r\n" + clsFuncs.PopulateMultilangual("$Designation") + " : " + _strDesignation.TrimEnd(',');
                    }
                    // This can be reached with an empty _strMessage when hasImportWarning is true but
                    // both lists contain only separators.
                    MainWindow.ShowMessageBox(_strMessage, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                
                if (isResult)
                {
                    // Each text's "#0$" placeholder is filled in turn: the first with the number
                    // of records read and the second with iSuccessCount.
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("$Imported_Succesfully").Replace("#0$", _read.Count.ToString()) + " " + clsFuncs.PopulateMultilangual("$Imported_Sucesfully_Success_Message").Replace("#0$", iSuccessCount.ToString())
                         , SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    this.Close();
                }
                else
                {
                    // When the result is not successful, the window stays open. intStep is
                    // decremented, and wBwLajAqtX(true) is called before the message is shown.
                    wBwLajAqtX(true);
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("$Import"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    intStep = intStep - 1;

                }
                      
            };
            // The method returns as soon as the worker starts. The import and all of the dialogs
            // above happen later, when the worker runs and completes.
            worker.RunWorkerAsync();
         
        }
    }
}
