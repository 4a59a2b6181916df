/*
 * A dialog that lets the user pick which of seven tardiness categories a report covers, then runs
 * the tardiness query and shows the result in a report panel. The constructor receives the
 * report's date range, the user list, the previous selection as a comma-separated string of seven
 * 0/1 flags, and the grouping and clock options. The seven boxes are set from that string. A
 * Select All box is kept in step with them through a shared guard flag. On OK the boxes are
 * encoded back into the same flag string with GetTardiness.
 */
using AppLib;
using AppLib.Data;
using AppLib.Data.reports;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Input;

namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for winReport_TardinessReport.xaml
    /// </summary>
    public partial class winReport_TardinessReport : DXWindow
    {
        private string AcceptUserList = string.Empty;
        /// <summary>
        /// Previous selection of seven comma-separated flags, in the order Absent, Early Out,
        /// Extended Break, Late In, Missed Punch, On Leave, Overtime.
        /// </summary>
        private string AcceptTardiness = string.Empty;
        private int SelectedOriClockType = 0;
        /// <summary>
        /// Set while one handler changes boxes, so the paired handlers skip their own cascading
        /// updates.
        /// </summary>
        private bool _isUpdatingChecks = false;
        private bool _isGroupBy = false;
        /// <summary>
        /// The seven category boxes, used by Check_Checked to test whether every one is ticked.
        /// </summary>
        private List<CheckEdit> _tardinessChecks = new List<CheckEdit>();
        private Report _report = new Report();
        private pnlReport _pnl;

        public winReport_TardinessReport(Report obj, string sUserList, string sTardiness, bool isGroupBy, int iOriClockType, pnlReport pnl)
        {
            InitializeComponent();
            this.LocalizationFramework();
            _report = obj;
            AcceptUserList = sUserList;
            AcceptTardiness = sTardiness;
            _isGroupBy = isGroupBy;
            SelectedOriClockType = iOriClockType;
            _pnl = pnl;
            LocalizationForm();

            // Select All is ticked before the saved flags are applied, so the saved string still
            // decides the final state of the seven boxes.
            chkSelectAll.IsChecked = true;
            LoadTardinessCheckbox();
        }

        protected void LoadTardinessCheckbox()
        {
            // The string needs at least seven entries, or the indexing below throws; for example
            // "1,0,1,1,0,0,1" ticks Absent, Extended Break, Late In and Overtime.
            string[] arrTardiness = AcceptTardiness.Split(',');

            chkAbsent.IsChecked = clsCommon.ToBoolean(arrTardiness[0]);
            chkEarlyOut.IsChecked = clsCommon.ToBoolean(arrTardiness[1]);
            chkExtendedBreak.IsChecked = clsCommon.ToBoolean(arrTardiness[2]);
            chkLateIn.IsChecked = clsCommon.ToBoolean(arrTardiness[3]);
            chkMissPunch.IsChecked = clsCommon.ToBoolean(arrTardiness[4]);
            chkOnLeave.IsChecked = clsCommon.ToBoolean(arrTardiness[5]);
            chkOvertime.IsChecked = clsCommon.ToBoolean(arrTardiness[6]);

            _tardinessChecks.Clear();
            _tardinessChecks.Add(chkAbsent);
            _tardinessChecks.Add(chkEarlyOut);
            _tardinessChecks.Add(chkExtendedBreak);
            _tardinessChecks.Add(chkLateIn);
            _tardinessChecks.Add(chkMissPunch);
            _tardinessChecks.Add(chkOnLeave);
            _tardinessChecks.Add(chkOvertime);
        }

        private void LocalizationForm()
        {
            Title = clsFuncs.PopulateMultilangual("Tardiness Options");
            chkAbsent.Content = clsFuncs.PopulateMultilangual("Absent");
            chkEarlyOut.Content = clsFuncs.PopulateMultilangual("Early Out");
            chkExtendedBreak.Content = clsFuncs.PopulateMultilangual("Extended Break");
            chkLateIn.Content = clsFuncs.PopulateMultilangual("Late In");
            chkMissPunch.Content = clsFuncs.PopulateMultilangual("Missed Punch");
            chkOnLeave.Content = clsFuncs.PopulateMultilangual("On Leave");
            chkOvertime.Content = clsFuncs.PopulateMultilangual("Overtime");
            chkSelectAll.Content = clsFuncs.PopulateMultilangual("Select All");
            btnOK.Content = clsFuncs.PopulateMultilangual("OK");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            List<bool> ListReport = new List<bool>();

            Cursor = Cursors.Wait;

            try
            {
                // The flag string from GetTardiness goes to the query together with the date
                // range, users, grouping, clock type, department role and language.
                DataSet dt = Function.Report_GetTardiness(clsCommon.ToDate(_report.dStartDate), clsCommon.ToDate(_report.dEndDate),
                    AcceptUserList, GetTardiness(), _isGroupBy, SelectedOriClockType, SystemSettings.UserRoleDepartment,
                    SystemSettings.LanguageCode, true);

                // An empty result only shows a notice; the report is still built and shown with no
                // rows.
                if (dt.Tables[0].Rows.Count == 0)
                {
                    MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }

                rTardinessReport xRep = new rTardinessReport(_report, GetTardiness());
                xRep.DataSource = dt;
                // Binds the report to the result table with this name inside the returned DataSet.
                xRep.DataMember = "TAttendanceData";
                _pnl.LoadUI(xRep, "");
                xRep.CreateDocument(true);

                // Marks the dialog as accepted for the ShowDialog caller before the window closes.
                DialogResult = true;
                Close();
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(ex.Message, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            Cursor = Cursors.Arrow;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void chkSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // With the guard set, Check_Checked does not rescan the list for each of the seven
                // boxes ticked below.
                _isUpdatingChecks = true;

                chkAbsent.IsChecked = true;
                chkEarlyOut.IsChecked = true;
                chkExtendedBreak.IsChecked = true;
                chkLateIn.IsChecked = true;
                chkMissPunch.IsChecked = true;
                chkOnLeave.IsChecked = true;
                chkOvertime.IsChecked = true;

                _isUpdatingChecks = false;
            }
            catch { }
        }

        private void chkSelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            // Skipped when Check_Unchecked removes the Select All tick, so unticking one category
            // does not clear all the others.
            if (_isUpdatingChecks) return;
            try
            {
                chkAbsent.IsChecked = false;
                chkEarlyOut.IsChecked = false;
                chkExtendedBreak.IsChecked = false;
                chkLateIn.IsChecked = false;
                chkMissPunch.IsChecked = false;
                chkOnLeave.IsChecked = false;
                chkOvertime.IsChecked = false;
            }
            catch { }
        }

        private void Check_Checked(object sender, RoutedEventArgs e)
        {
            if (_isUpdatingChecks) return;

            // Starts true and turns false on any box that is not ticked; an empty list therefore
            // counts as all ticked.
            bool allChecked = true;
            foreach (CheckEdit chk in _tardinessChecks)
            {
                if (chk.IsChecked == false)
                {
                    allChecked = false;
                }
            }

            if (allChecked)
            {
                // Ticking the last category also ticks Select All; its handler then sets boxes
                // that are already ticked.
                chkSelectAll.IsChecked = true;
            }
        }

        private void Check_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The guard stops chkSelectAll_Unchecked from clearing every box, so only the
                // Select All tick is removed.
                _isUpdatingChecks = true;
                chkSelectAll.IsChecked = false;
                _isUpdatingChecks = false;
            }
            catch { }
        }

        protected int GetCheckBoxValue(CheckEdit chk)
        {
            // IsChecked may be null for an indeterminate box, and that case maps to 0 like
            // unchecked.
            if (chk.IsChecked == true) return 1; else return 0;
        }

        public string GetTardiness()
        {
            // The flag order must match the indices read in LoadTardinessCheckbox; for example,
            // all boxes but Overtime ticked gives "1,1,1,1,1,1,0".
            return GetCheckBoxValue(chkAbsent).ToString() + "," +
                    GetCheckBoxValue(chkEarlyOut).ToString() + "," +
                    GetCheckBoxValue(chkExtendedBreak).ToString() + "," +
                    GetCheckBoxValue(chkLateIn).ToString() + "," +
                    GetCheckBoxValue(chkMissPunch).ToString() + "," +
                    GetCheckBoxValue(chkOnLeave).ToString() + "," +
                    GetCheckBoxValue(chkOvertime).ToString();
        }
    }
}
