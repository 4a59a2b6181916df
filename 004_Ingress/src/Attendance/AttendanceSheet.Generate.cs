/*
 * Handles the Generate button of the attendance sheet. It shows the chosen date range in a title
 * label, then reads two option flags and checks the range length on a background worker. When the
 * worker completes, back on the UI thread, it fills the grid through GetJobCostData with either
 * all job cost rows or a department subset. The progress bar and the grid's data update stay open
 * from before the worker starts until the completion handler closes them. The worker writes only
 * captured locals, which the completion handler reads after the work ends.
 */
using System;
using System.Linq;
using System.Data;
using System.Threading;
using System.Windows;
using AppLib.lib;
using AppLib.Data;
using System.Windows.Controls;
using Microsoft.Win32;
using System.ComponentModel;
using System.Windows.Threading;
using AppLib.IngressLib;

namespace Ingress.Attendance {
    /// <summary>
    /// Interaction logic for AttendanceSheet.xaml
    /// </summary>
    public partial class AttendanceSheet : UserControl {
        private void btnGenerate_Click(object sender, RoutedEventArgs e) {
            // m_isFreezeUI blocks a second run while one is loading. Only the completion handler
            // clears it, so an exception thrown before that point would leave the screen frozen.
            if (m_isFreezeUI == false) {
                // Nothing runs until a date range has been chosen; an empty text leaves the button
                // inert.
                if (tblSelectDate.Text.Trim().Length != 0) {
                    MainWindow.GetPageOfWindow("officeJobCost", "P1", "Label", "tblRightTitle").Content = AppLib.Data.Function.Process_DateTime(m_dTimeStart, string.Empty, false, false) + " - " + AppLib.Data.Function.Process_DateTime(m_dTimeEnd, string.Empty, false, false);
                    m_isFreezeUI = true;
                    // The selected date item must be a ComboBoxEditItem with a Tag, since the cast
                    // and ToString would otherwise throw; an empty Tag skips the range check and
                    // the range caption below.
                    string sDateSelection = ((DevExpress.Xpf.Editors.ComboBoxEditItem)cboDate.SelectedItem).Tag.ToString();

                    // These locals are set on the worker thread and read only in the completion
                    // handler, which runs after DoWork has finished.
                    bool isLimit = false;
                    bool isCheckingTime = false;
                    bool isCheckingDecimal = false;
                    string sLimit = "[Online] set java statement separator=';' and set jdbc outobtain=false;";

                    marqueeProgressBarEdit1.Visibility = Visibility.Visible;
                    gridControl1.BeginDataUpdate();
                    BackgroundWorker bgw = new BackgroundWorker();
                    bgw.WorkerReportsProgress = true;
                    bgw.DoWork += delegate {
                        // The culture is changed on the worker thread only: a yyyy-MM-dd date
                        // format picks en-US, and any other format picks en-GB.
                        if (clsFuncs.sReturnDateFormat() == "yyyy-MM-dd") Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                        else Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
                        isCheckingTime = AppLib.Data.Function.CheckCommandScript("AttendanceSheet.OfficeJobCost.IsCheckingTime", "show_on_right where cate = unid and fkcate = 300018 and code='00'", "2", false);
                        isCheckingDecimal = AppLib.Data.Function.CheckCommandScript("AttendanceSheet.OfficeJobCost.IsCheckingDecimal", "show_on_right where cate = unid and fkcate = 300021 and code='00'", "1", false);

                        if (sDateSelection != "") {
                            // Example: a span of 5001 days sets isLimit, which raises a message
                            // after the grid is filled; exactly 5000 days does not.
                            if ((m_dTimeEnd - m_dTimeStart).Days > 5000) isLimit = true;
                        }
                    };
                    bgw.RunWorkerCompleted += delegate (object bgwSender, RunWorkerCompletedEventArgs args) {
                        // An empty selection Tag clears the caption instead of showing start ~
                        // end.
                        tblSelectDate.Text = sDateSelection != "" ? AppLib.Data.Function.Process_DateTime(m_dTimeStart, "", true, false) + " ~ " + AppLib.Data.Function.Process_DateTime(m_dTimeEnd, "", true, false) : "";

                        // Index 0 passes the whole table; any other day type passes only matching
                        // department rows, and no match empties the grid.
                        if (cboDayType.SelectedIndex != 0) {
                            DataRow[] dr = dtJobCost.Select("fkempdept=" + m_deptID + " and dayt=");
                            if (dr.Length != 0) GetJobCostData(dr.CopyToDataTable(), m_dTimeStart, m_dTimeEnd, isCheckingDecimal, isCheckingTime);
                            else gridControl1.ItemsSource = null;
                        }
                        else GetJobCostData(dtJobCost, m_dTimeStart, m_dTimeEnd, isCheckingDecimal, isCheckingTime);
                        // This pairs with BeginDataUpdate in the click handler, so the grid
                        // refreshes once after its source is set.
                        gridControl1.EndDataUpdate();

                        // The total is recomputed only when the total box is checked, after the
                        // grid has its data.
                        if (chkTotal.IsChecked == true) tblTotal.Text = GetTotalText();

                        marqueeProgressBarEdit1.Visibility = Visibility.Hidden;
                        m_isFreezeUI = false;
                        // The limit message comes last, after the grid, total and progress bar are
                        // already updated.
                        if (isLimit) MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(sLimit), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    };
                    bgw.RunWorkerAsync();
                }
            }
        }
        
    }
}
