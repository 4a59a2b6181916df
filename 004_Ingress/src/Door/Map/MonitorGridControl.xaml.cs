/*
 * Shows live access-control events in a grid, with the newest event first. Event producers on any
 * thread insert rows into the master table dtLog under syncObject. DisplayLog then moves to the UI
 * thread, trims old rows and replays the last filter passed to GridFilter. The grid is only ever
 * bound to copies or filtered subsets of dtLog, so new rows appear only when one of these
 * refreshes runs. Double-clicking a row opens a camera playback window for that door at the event
 * time. The converter at the end colours each row's background by its InOut value.
 */
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Grid;
using Ingress.Monitoring;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;

namespace Ingress.Door.Map
{
    /// <summary>
    /// Interaction logic for MonitorGridControl.xaml
    /// </summary>
    public partial class MonitorGridControl : UserControl
    {
        /// <summary>The camera playback windows opened from the grid.</summary>
        private readonly List<wCamera_Playback> OpenCameraPlayBackWindows = new List<wCamera_Playback>();
        /// <summary>
        /// Guards dtLog, which event threads write to while the UI thread copies and filters it.
        /// </summary>
        private readonly object syncObject;
        /// <summary>
        /// Master log, with row 0 the newest. Its column names are the field names used elsewhere:
        /// "Time" and "ID" by the double-click handler, "CCTV" by CctvCellTemplateSelector, and
        /// "EventType" and "ID" by the filter expressions.
        /// </summary>
        private DataTable dtLog;
        /// <summary>
        /// The table most recently bound to the grid by GridFilter.
        /// </summary>
        private DataTable dtLogTemp;
        /// <summary>
        /// bCheckedA, sCheckedFilterA and sGetSelectedDoorA hold the last filter, which DisplayLog
        /// replays after every new event.
        /// </summary>
        private bool bCheckedA;
        private string sCheckedFilterA;
        private string sGetSelectedDoorA;
        public MonitorGridControl()
        {
            InitializeComponent();
            syncObject = new object();

            dtLog = new DataTable();
            dtLogTemp = new DataTable();

            // "Time" holds display text, while "RawDateTime" keeps the source value so
            // RefreshGridDateTimeFormat can re-render Time in another format.
            dtLog.Columns.Add("Time", typeof(string));
            dtLog.Columns.Add("ID", typeof(string));
            dtLog.Columns.Add("Name", typeof(string));
            dtLog.Columns.Add("InOut", typeof(string));
            dtLog.Columns.Add("Event", typeof(string));
            dtLog.Columns.Add("UserID", typeof(string));
            dtLog.Columns.Add("User", typeof(string));
            dtLog.Columns.Add("CardNo", typeof(string));
            dtLog.Columns.Add("DoorID", typeof(string));
            dtLog.Columns.Add("RawDateTime", typeof(string));
            dtLog.Columns.Add("CCTV", typeof(string));
            dtLog.Columns.Add("EventType", typeof(string));
            dtLog.Columns.Add("CAMID", typeof(string));

            // With these defaults, the first replay turns the event filter into "EventType='-1'".
            // The door filter "" is not "ID='-1'", so the door-filter branch runs
            // dtLog.Select(""), which returns every row.
            bCheckedA = true;
            sCheckedFilterA = "";
            sGetSelectedDoorA = "";
        }

        public void ProcessIncomingNewEvent(EventLog log)
        {
            try
            {
                lock (syncObject)
                {
                    // The new row goes in at index 0, so the newest event stays on top. Its cells
                    // are filled from log by clsFuncs.GetMonitoringDataRow.
                    dtLog.Rows.InsertAt(clsFuncs.GetMonitoringDataRow(dtLog.NewRow(), log), 0);
                }

                // DisplayLog is called outside the lock because it may only queue itself onto the
                // UI thread.
                DisplayLog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("MonitorGridControl", "ProcessIncomingNewEvent", "", ex.Message);
            }
        }

        public void ProcessIncomingNewEvent(List<EventLog> listLog)
        {
            try
            {
                // An empty batch returns without refreshing the grid.
                if (listLog.Count <= 0) return;

                lock (syncObject)
                {
                    // Each row goes in at index 0, so the batch ends up reversed: input A, B, C
                    // gives rows C, B, A on top.
                    foreach (var log in listLog)
                    {
                        dtLog.Rows.InsertAt(clsFuncs.GetMonitoringDataRow(dtLog.NewRow(), log), 0);
                    }
                }

                DisplayLog();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("MonitorGridControl", "ProcessIncomingNewEvent List", "", ex.Message);
            }
        }

        /// <summary>
        /// These delegates let DisplayLog and GridFilter queue themselves through
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void DisplayLogHandler();
        private delegate void GridFilterHandler(bool bAllChecked, string sCheckedFilter, string sGetSelectedDoor);

        protected void DisplayLog()
        {
            // Off the UI thread, the call is queued asynchronously and returns at once, so callers
            // never wait for the grid to redraw.
            if (!Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new DisplayLogHandler(DisplayLog));
            }
            else
            {
                try
                {
                    // Trimming comes before filtering so that the rebuilt grid reflects the
                    // trimmed table.
                    CheckNeedDeleteRow();
                    GridFilter(bCheckedA, sCheckedFilterA, sGetSelectedDoorA);
                }
                catch { }
            }
        }

        protected void CheckNeedDeleteRow()
        {
            try
            {
                // Rows are removed only once the count exceeds TotalRowDeleteCount. Then
                // RowDeleteCount rows are removed from the end, which holds the oldest rows.
                // Example: 1001 rows with RowDeleteCount 100 removes indices 1000 down to 901 and
                // leaves 901 rows. If RowDeleteCount is larger than the row count, RemoveAt throws
                // and the catch leaves dtLog as it was.
                if (dtLog.Rows.Count > SystemSettings.TotalRowDeleteCount)
                {
                    lock (syncObject)
                    {
                        using (DataTable tblLogTemp = dtLog.Copy())
                        {
                            int countrow = tblLogTemp.Rows.Count;
                            for (int iDeleteCount = 1; iDeleteCount <= SystemSettings.RowDeleteCount; iDeleteCount++)
                            {
                                tblLogTemp.Rows.RemoveAt(countrow - iDeleteCount);
                                tblLogTemp.AcceptChanges();
                            }

                            dtLog.BeginLoadData();
                            // The trimmed copy replaces the dtLog reference rather than dtLog
                            // being edited in place.
                            dtLog = tblLogTemp;
                            dtLog.EndLoadData();
                            dtLog.AcceptChanges();
                        }
                    }
                }
            }
            catch { }
        }

        private void grdMonitor_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // While IsServerConfigurationChange returns true, a double-click does nothing.
            if (MainWindow.IsServerConfigurationChange())
            { }
            else
            {
                try
                {
                    if (!UserPrivilege.Monitoring.PlaybackCCTV) return;

                    int rowHandle = grdMonitor.View.GetRowHandleByMouseEventArgs(e as MouseEventArgs);
                    // Clicks that hit no data row are ignored: int.MinValue means no row was hit,
                    // and group rows carry no single event.
                    if (rowHandle == int.MinValue) return;
                    if (grdMonitor.IsGroupRowHandle(rowHandle)) return;
                    
                    // The displayed Time text is the playback start. ID selects the door whose
                    // first camera is looked up, and if no camera is found nothing opens.
                    var evntTime = grdMonitor.GetCellValue(rowHandle, "Time").ToString();
                    var deviceId = grdMonitor.GetCellValue(rowHandle, "ID").ToString();
                    Camera obj = null;
                    if (clsFuncs.GetDoorFirstCameraInfo(deviceId, ref obj))
                    {
                        // The window is created later on the application dispatcher, after this
                        // handler has returned.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => NewCameraWinThread(evntTime, obj)));
                    }
                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog("MonitorGridControl", "grdMonitor_MouseDoubleClick", "", ex.Message);
                }
            }
        }

        /// <summary>
        /// Opens the camera playback window at the event time.
        /// </summary>
        protected void NewCameraWinThread(string eventTime, Camera obj)
        {
            try
            {
                wCamera_Playback NewCameraPlayBackWin = new wCamera_Playback(eventTime, obj);
                // OpenCameraPlayBackWindows keeps a reference to each window after it is shown.
                OpenCameraPlayBackWindows.Add(NewCameraPlayBackWin);
                NewCameraPlayBackWin.Show();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("MonitorGridControl", "NewCameraWinThread", "", ex.Message);
            }
        }
                
        /// <summary>
        /// Rewrites every row's Time from RawDateTime using the current
        /// SystemSettings.DateTimeFormat. It then binds the grid to an unfiltered copy, so any
        /// filter is not shown again until the next DisplayLog or GridFilter call.
        /// </summary>
        public void RefreshGridDateTimeFormat()
        {
            try
            {
                foreach (DataRow row in dtLog.Rows)
                {
                    row["Time"] = clsCommon.ToDateTimeFormatByCalendarType(row["RawDateTime"].ToString(), SystemSettings.DateTimeFormat);
                }

                lock (syncObject)
                {
                    using (DataTable dt = dtLog.Copy())
                    {
                        grdMonitor.ItemsSource = dt.DefaultView;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Filters are DataTable.Select expressions. The sentinels "EventType='-1'" and "ID='-1'"
        /// mean no filter on that field. The four branches cover no filter, event only, event and
        /// then door, and door only. Any branch whose result is empty sets ItemsSource to null,
        /// which empties the grid.
        /// </summary>
        public void GridFilter(bool bAllChecked, string sCheckedFilter, string sGetSelectedDoor)
        {
            if (!Dispatcher.CheckAccess())
            {
                // A call from another thread is re-queued on the UI thread with the same three
                // arguments.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new GridFilterHandler(GridFilter), bAllChecked, sCheckedFilter, sGetSelectedDoor);
            }

            else
            {
                try
                {
                    // These arguments are stored before filtering so that later events replay the
                    // same filter.
                    bCheckedA = bAllChecked;
                    sCheckedFilterA = sCheckedFilter;
                    sGetSelectedDoorA = sGetSelectedDoor;

                    DataTable dt;
                    lock (syncObject) { dt = dtLog.Copy(); }
                    if (dt != null || dt.Rows.Count > 0)
                    {
                        #region No filter

                        if (bAllChecked)
                        {
                            // When every event type is checked, the event filter becomes the
                            // sentinel. For example, bAllChecked true with door "ID='3'" runs the
                            // door-only branch.
                            sCheckedFilter = "EventType='-1'";
                        }
                        if (sCheckedFilter == "EventType='-1'" && sGetSelectedDoor == "ID='-1'")
                        {
                            try
                            {
                                lock (syncObject)
                                {
                                    using (DataTable dt2 = dtLog.Copy())
                                    {
                                        grdMonitor.ItemsSource = null;
                                        grdMonitor.ItemsSource = dt2.DefaultView;
                                        // dtLogTemp now refers to the full copy that is on screen.
                                        dtLogTemp = dt2;
                                    }
                                }
                            }
                            catch (InvalidOperationException ex)
                            {
                                clsFuncs.WriteErrorLog("MonitorGridControl", "GridFilter", "", ex.Message);
                            }
                            catch (Exception ex)
                            {
                                clsFuncs.WriteErrorLog("MonitorGridControl", "GridFilter", "", ex.Message);
                            }
                        }

                        #endregion

                        #region Event filter

                        else if (sCheckedFilter != "EventType='-1'" && sGetSelectedDoor == "ID='-1'")
                        {
                            try
                            {
                                DataRow[] results;
                                // A malformed filter expression throws here, and the catch clears
                                // the grid.
                                lock (syncObject) { results = dtLog.Select(sCheckedFilter); }
                                if (results.Length != 0)
                                {
                                    dtLogTemp = results.CopyToDataTable();
                                    grdMonitor.ItemsSource = dtLogTemp.DefaultView;
                                }
                                else
                                {
                                    grdMonitor.ItemsSource = null;
                                }
                            }
                            catch
                            {
                                grdMonitor.ItemsSource = null;
                            }
                        }

                        #endregion

                        #region Event and door filter

                        else if (sCheckedFilter != "EventType='-1'" && sGetSelectedDoor != "ID='-1'")
                        {
                            // This branch has no try of its own, so its exceptions reach the outer
                            // catch, which also clears the grid.
                            DataRow[] resultsFilterEvent;
                            lock (syncObject) { resultsFilterEvent = dtLog.Select(sCheckedFilter); }
                            if (resultsFilterEvent.Length != 0)
                            {
                                using (DataTable dtFilterEvent = resultsFilterEvent.CopyToDataTable())
                                {
                                    // The door expression runs on the event-filtered subset, so
                                    // only rows that match both filters remain.
                                    var resultsFilterDevice = dtFilterEvent.Select(sGetSelectedDoor);
                                    if (resultsFilterDevice.Length != 0)
                                    {
                                        dtLogTemp = resultsFilterDevice.CopyToDataTable();
                                        grdMonitor.ItemsSource = dtLogTemp.DefaultView;
                                    }
                                    else
                                    {
                                        grdMonitor.ItemsSource = null;
                                    }
                                }
                            }
                            else
                            {
                                grdMonitor.ItemsSource = null;
                            }
                        }

                        #endregion

                        #region Door filter

                        else if (sCheckedFilter == "EventType='-1'" && sGetSelectedDoor != "ID='-1'")
                        {
                            try
                            {
                                DataRow[] resultsFilterEventTemp;
                                // The door expression alone selects from the master log.
                                lock (syncObject) { resultsFilterEventTemp = dtLog.Select(sGetSelectedDoor); }
                                if (resultsFilterEventTemp.Length != 0)
                                {
                                    dtLogTemp = resultsFilterEventTemp.CopyToDataTable();
                                    grdMonitor.ItemsSource = dtLogTemp.DefaultView;
                                }
                                else
                                {
                                    grdMonitor.ItemsSource = null;
                                }
                            }
                            catch
                            {
                                grdMonitor.ItemsSource = null;
                            }
                        }

                        #endregion
                    }
                }
                catch
                {
                    grdMonitor.ItemsSource = null;
                }
            }
        }

        /// <summary>
        /// Empties the master log and binds the grid to an empty copy. The stored filter is kept,
        /// so it is reapplied when the next event arrives.
        /// </summary>
        public void ClearLog()
        {
            try
            {
                lock (syncObject)
                {
                    dtLog.Rows.Clear();
                    grdMonitor.ItemsSource = dtLog.Copy().DefaultView;
                }
            }
            catch
            {
    
            }
        }
    }



    /// <summary>
    /// Converts the InOut value of a grid row into its background brush.
    /// </summary>
    public class ChangeGridBackgroundColor : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Looks up the row's InOut string in MainWindow.BackgroundColor. A null or empty value, or
        /// any exception from the lookup, returns null, which leaves the default background.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (string.IsNullOrEmpty(value as string))
                    return null;
                return MainWindow.BackgroundColor[value as string];
            }
            catch { }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The binding is one-way, so converting a brush back to a value is not supported.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returning this instance lets XAML use the converter inline as a markup extension,
        /// without declaring it as a resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
