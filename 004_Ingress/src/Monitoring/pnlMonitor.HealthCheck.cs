/*
 * Keeps the health-check grid in step with a shared table of health events and with the user's
 * filters. A timer tick fetches new events past the last seen id, keeps those the user may view,
 * and hands them to a pool-thread insert that then reloads the grid. The reload copies
 * dtHealthMonitor under Lock_HealthMonitor and applies two filter strings: sHealthCheckFilter,
 * built from the Exception, Mask, Normal and All checkboxes, and sHealthDoorFilter, built from the
 * door text. Both strings must be rebuilt before LoadGridHealthMonitor is called, because it only
 * reads the stored fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using AppLib.IngressLib;
using AppLib.model;
using AppLib.lib;
using System.Timers;
using Ingress.Classes;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Printing;
using System.Drawing;
using System.Text.RegularExpressions;

namespace Ingress.Monitoring
{
    public partial class pnlMonitor : UserControl
    {
        // Load Tabel
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LoadGridHealthMonitor()
        {
            // When called from a pool thread, such as after the real-time insert, the reload is
            // posted to the UI thread and this call returns at once, so the grid updates later
            // rather than before the caller goes on.
            if (Dispatcher.CheckAccess() == false)
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(LoadGridHealthMonitor));
                return;
            }

            try
            {
                if (grdHealthMonitor == null) return;

                // The filter fields are read once into locals, so all four branches below test the
                // same pair of values.
                string searchHealthCheckMonitorFilter = sHealthCheckFilter;
                string searchHealthCheckGridFilter = sHealthDoorFilter;
                DataTable dt = null;
                DataTable result = null;
                lock (Lock_HealthMonitor)
                {
                    // The grid is bound to a copy taken under the lock, so later inserts into the
                    // shared table cannot change the rows the grid is showing.
                    dt = dtHealthMonitor.Copy();
                }
                // Only an empty string counts as no filter. GetMonitorHealthCheckFilter returns a
                // single space when All is ticked, so in that case the code goes to a filtered
                // branch and the space is passed to Select.
                if (searchHealthCheckMonitorFilter == "" && searchHealthCheckGridFilter == "")
                {
                    result = dt;
                    // Setting the source to null first makes the grid rebind even when the same
                    // table is assigned again.
                    grdHealthMonitor.ItemsSource = null;
                    grdHealthMonitor.ItemsSource = dt.DefaultView;
                }
                else if (searchHealthCheckMonitorFilter != "" && searchHealthCheckGridFilter == "")
                {
                    DataRow[] foundRows2 = dt.Select(searchHealthCheckMonitorFilter);
                    if (foundRows2.Length != 0)
                    {
                        result = foundRows2.CopyToDataTable();
                        grdHealthMonitor.ItemsSource = result.DefaultView;
                    }
                    else
                    {
                        grdHealthMonitor.ItemsSource = null;
                    }
                }
                else if (searchHealthCheckMonitorFilter == "" && searchHealthCheckGridFilter != "")
                {
                    DataRow[] foundRows2 = dt.Select(searchHealthCheckGridFilter);
                    if (foundRows2.Length != 0)
                    {
                        result = foundRows2.CopyToDataTable();
                        grdHealthMonitor.ItemsSource = result.DefaultView;
                    }
                    else
                    {
                        grdHealthMonitor.ItemsSource = null;
                    }
                }
                else if (searchHealthCheckMonitorFilter != "" && searchHealthCheckGridFilter != "")
                {
                    // With both filters set, the health filter is applied first and the door
                    // filter is then applied to those rows. A row must pass both, the same as
                    // joining the two expressions with AND.
                    DataRow[] foundRows2 = dt.Select(searchHealthCheckMonitorFilter);
                    if (foundRows2.Length != 0)
                    {
                        using (DataTable tempTable = foundRows2.CopyToDataTable())
                        {
                            DataRow[] foundRows3 = tempTable.Select(searchHealthCheckGridFilter);
                            if (foundRows3.Length != 0)
                            {
                                result = foundRows3.CopyToDataTable();
                                grdHealthMonitor.ItemsSource = result.DefaultView;
                            }
                            else
                            {
                                grdHealthMonitor.ItemsSource = null;
                            }
                        }
                    }
                    else
                    {
                        grdHealthMonitor.ItemsSource = null;
                    }
                }

                // result stays null when no rows match, so the photo column is hidden whenever the
                // grid is emptied.
                bool isSensorValueConsist = false; // to hide
                if (result != null)
                {
                    // For example, if three rows match and only one of them has a sensor value,
                    // that one row is enough to show grcHealthPhoto.
                    DataRow[] rows = result.Select("sensor IS NOT NULL");
                    if (rows.Length != 0)
                        isSensorValueConsist = true;
                }

                grcHealthPhoto.Visible = isSensorValueConsist;
            }
            catch (System.InvalidOperationException ioe)
            {
                clsFuncs.WriteErrorLog("pnlMonitor", "GetLogs", "InvalidOperationException", ioe.Message);
            }
            catch (System.Exception ex)
            {
                // A bad filter expression makes DataTable.Select throw. The exception is caught
                // and logged here, and the grid keeps whatever source it had before.
                clsFuncs.WriteErrorLog("pnlMonitor", "GetLogs", "Exception", ex.Message);
            }

        }

        // validate filter Health Check
        private void HealthMonitor_RemoveFilter(object sender, RoutedEventArgs e)
        {
            try
            {
                lock (Lock_HealthMonitor)
                {
                    // This empties the shared table itself, not just a view of it, so the rows are
                    // gone until new events are inserted.
                    dtHealthMonitor.Rows.Clear();
                }
                grdHealthMonitor.ItemsSource = null;
            }
            catch { }
        }
        private void HealthMonitor_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // bHealthAllChecked is true while All is in force. Ticking a specific box turns All off
                // and lets the user pick it again.
                if (bHealthAllChecked)
                {
                    chkHealthAll.IsChecked = false;
                    chkHealthAll.IsEnabled = true;
                }

                // Unticking the last specific box switches All back on and disables it. This keeps
                // at least one choice in force.
                if (chkHealthException.IsChecked == false &&
                    chkHealthMask.IsChecked == false &&
                    chkHealthNormal.IsChecked == false)
                {
                    chkHealthAll.IsChecked = true;
                    chkHealthAll.IsEnabled = false;
                }
                // The filter is rebuilt from the boxes' current states before the reload, because
                // LoadGridHealthMonitor only reads the stored string.
                this.sHealthCheckFilter = GetMonitorHealthCheckFilter();
                LoadGridHealthMonitor();
            }
            catch { }
        }
        private void HealthMonitor_AllChecked(object sender, RoutedEventArgs e)
        {
            // Ticking All clears the three specific boxes and disables All, so the user can leave
            // All only by ticking a specific box in HealthMonitor_Checked.
            if (chkHealthAll.IsChecked == true)
            {
                chkHealthException.IsChecked = false;
                chkHealthMask.IsChecked = false;
                chkHealthNormal.IsChecked = false;

                chkHealthAll.IsEnabled = false;
                bHealthAllChecked = true;
                this.sHealthCheckFilter = GetMonitorHealthCheckFilter();
                LoadGridHealthMonitor();
            }
            else
            {
                // On untick, the specific boxes are re-enabled and the flag is cleared, but the
                // filter string and the grid are left as they are.
                if (!chkHealthException.IsEnabled)
                {
                    chkHealthException.IsEnabled = true;
                }
                if (!chkHealthMask.IsEnabled)
                {
                    chkHealthMask.IsEnabled = true;
                }
                if (!chkHealthNormal.IsEnabled)
                {
                    chkHealthNormal.IsEnabled = true;
                }
                chkHealthAll.IsEnabled = true;
                bHealthAllChecked = false;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetMonitorHealthCheckFilter()
        {
            try
            {
                // Exception and Normal split rows at the same threshold: a sensor value above it
                // is an exception, and a value at or below it is normal. A row with no sensor
                // value matches neither.
                string strException = "sensor > " + SystemSettings.TemperatureThreshold.ToString();
                string strNormal = "sensor <= " + SystemSettings.TemperatureThreshold.ToString();
                string strMask = " verification = " + (int)VerificationMode.Mask + "";
                string searchFilter = " ";

                if (chkHealthAll.IsChecked == true)
                {
                    searchFilter = " ";
                }
                else
                {
                    if (chkHealthException.IsChecked == true)
                        searchFilter = searchFilter + strException + " OR ";
                    if (chkHealthMask.IsChecked == true)
                        searchFilter = searchFilter + strMask + " OR ";
                    if (chkHealthNormal.IsChecked == true)
                        searchFilter = searchFilter + strNormal + " OR ";

                    // As an example, with a threshold of 37.5 and Exception and Mask ticked, the
                    // text is " sensor > 37.5 OR  verification = M OR ", where M is the Mask
                    // value. Dropping the leading space and the trailing " OR " gives "sensor >
                    // 37.5 OR  verification = M".
                    if (!(chkHealthException.IsChecked == false &&
                        chkHealthMask.IsChecked == false &&
                        chkHealthNormal.IsChecked == false))
                    {
                        searchFilter = searchFilter.Remove(0, 1);
                        searchFilter = searchFilter.Remove(searchFilter.Length - 4, 4);
                    }
                    else
                    {
                        // With no box ticked and All off, the filter "userid > 0" is used, so only
                        // rows with a positive user id are shown.
                        searchFilter = "userid > 0";
                    }
                }
                return searchFilter;
            }
            catch
            {
                // A null filter is not equal to "", so LoadGridHealthMonitor passes it on to
                // Select.
                return null;
            }
        }

        // Front Entry for search value door
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string GetDoorNo()
        {
            try
            {
                // bAllHealthDoor is set from the door dialog's AllSelected result.
                if (bAllHealthDoor || string.IsNullOrWhiteSpace(txtHealthDoor.Text))
                {
                    return string.Empty;
                }

                string doorno = string.Empty;

                string doorId = " OR id = ";

                // Builds an OR chain over the chosen ids. For "1, 2, 3", the items are "1", " 2"
                // and " 3". Every item is trimmed of surrounding spaces. This gives
                // " OR id = 1 OR id = 2 OR id = 3", and
                // removing the leading " OR" leaves " id = 1 OR id = 2 OR id = 3".
                string[] doorIds = System.Text.RegularExpressions.Regex.Split(txtHealthDoor.Text.Trim(), ",");

                string strIds = string.Empty;
                int isInitial = 0;
                foreach (string item in doorIds)
                {
                    if (isInitial > 0)
                        strIds = item.Trim();
                    else
                        strIds = item.Trim();

                    doorno = doorno + doorId + "" + strIds + "";
                    isInitial++;
                }
                //remove first OR
                doorno = doorno.Remove(0, 3);

                return doorno;
            }
            catch
            {
                return null;
            }
        }

        // Door filter for HealthMonitor
        private void txtHealthDoor_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // The door filter is rebuilt from the current text on every edit, and the grid is
            // reloaded with it straight away.
            this.sHealthDoorFilter = GetDoorNo();
            LoadGridHealthMonitor();
        }
        private void btnSelectDoor_Click(object sender, RoutedEventArgs e)
        {
            // The dialog starts from the current door table, text and all-doors flag. If it is
            // cancelled, all three stay as they were.
            Ingress.reports.popup.wDoor window = new Ingress.reports.popup.wDoor(dtHealthDoor, txtHealthDoor.Text, bAllHealthDoor, true, 0);
            if (window.ShowDialog() == true)
            {
                dtHealthDoor = window.DoorInfo;
                bAllHealthDoor = window.AllSelected;
                txtHealthDoor.Text = window.DoorName;
            }
        }
        // Loading Health Check
        void _HealthCheck_MonitorTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {

                // The busy flag skips a tick while the previous fetch and insert hand-off are
                // still running, so two fetches do not overlap.
                if (!bHealthCheckBusy)
                {
                    // Fetching happens only while monitoring is on and real-time events are not
                    // disabled. Otherwise the tick does nothing and lMaxHealthLogID stays where it
                    // is.
                    if (SystemSettings.IsMonitoring && !SystemSettings.DisableRealTimeEvents)
                    {
                        bHealthCheckBusy = true;
                        // lMaxHealthLogID is passed by ref, so the value the call leaves in it carries
                        // over to the next tick.
                        List<AppLib.model.EventLog> result = clsFuncs.GetListHealthEventLog(ref lMaxHealthLogID);
                        if (result.Count > 0)
                        {
                            ProcessingHealthMonitorReturnEvent(result);
                        }
                        bHealthCheckBusy = false;
                    }
                }
            }
            catch
            {
                // Any failure during a tick clears the busy flag, so the next tick can try again.
                // The events from the failed tick are not retried here.
                bHealthCheckBusy = false;
            }
        }
        protected void ProcessingHealthMonitorReturnEvent(List<AppLib.model.EventLog> listLog)
        {
            // A null list is ignored. A list where every entry is filtered out still goes on, as
            // an empty list, to the refresh.
            if (listLog == null) return;

            try
            {
                List<AppLib.model.EventLog> listLogsHealthCheck = new List<AppLib.model.EventLog>();
                foreach (AppLib.model.EventLog log in listLog)
                {
                    // Each event is kept only if its user id passes the view check. Events that
                    // fail it never reach the shared table.
                    if (clsFuncs.IsTranctionValidToView(log.userid)) //for security
                        listLogsHealthCheck.Add(log);
                }
                RealTimeRefreshHealthCheckGridView(listLogsHealthCheck);
            }
            catch (Exception exp)
            {
                clsFuncs.WriteErrorLog("pnlMonitor", "ProcessingMonitorReturnEvent", "Exception", exp.Message);
            }
        }
        protected void RealTimeRefreshHealthCheckGridView(List<AppLib.model.EventLog> list)
        {
            // The rows are inserted on a pool thread (HealthRowsClosure.InsertHealthRows), which then reloads the
            // grid; LoadGridHealthMonitor re-posts itself to the UI thread.
            Task.Factory.StartNew(() =>
            {
                new HealthRowsClosure { owner = this, list = list }.InsertHealthRows();
            });
        }
        // Conver Byte in Image
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GridAdvance_GetFilterColumnListSourceFieldValues(object sender, GridColumnDataEventArgs e)
        {
            // This handler only acts for the column with this field name. For that column, the
            // stored base64 text is turned into an image so the grid's filter list can show
            // pictures instead of raw strings.
            if (e.Column.FieldName == "LOGPHOTOA15877BF4D4DAG5D02EG485BGA79E1B0F78")
            {
                string value = e.GetListSourceFieldValue("LOGPHOTOA15877BF4D4DAG5D02EG485BGA79E1B0F78") as string;
                // An empty or missing value gives a null entry instead of a failed decode.
                if (!String.IsNullOrEmpty(value))
                    e.Value = TreeViewHelpers.ControlInvoker.ImageFromBase64(value);
                else
                    e.Value = null;
            }
        }
    }
}
