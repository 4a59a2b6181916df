/*
 * Shows a dialog with the work, overtime and differential overtime wage figures for one day. The
 * constructor stores the day type, shows the given date in both date pickers, translates the
 * captions and fills the three text boxes from the passed strings. ResetWages later replaces those
 * boxes with the shared defaults that MainWindow holds for the stored day type, and Cancel closes
 * the window.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Core;
using System.Collections.Generic;
using AppLib.lib;
using TreeViewHelpers;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winWages.xaml
    /// </summary>
    public partial class winWages : DXWindow
    {
        public string lstrDayType;

        public winWages(string sWork, string sOT, string sDiffOT, string sDayType, DateTime dTime)
        {
            lstrDayType = "";
            InitializeComponent();
            ControlInvoker.Apply(this);
            // Bindings in this window resolve against the single shared MainWindow instance.
            this.DataContext = MainWindow.objMainWindow;

            // Kept for ResetWages, which compares it exactly, with matching case, against four
            // day-type names.
            lstrDayType = sDayType;
            // Both pickers start on the same date passed in by the caller.
            datStart.DisplayDate(dTime);
            datEnd.DisplayDate(dTime);
            LoadDefaultValues(sWork, sOT, sDiffOT, sDayType);
        }

        private void LoadDefaultValues(string a, string b, string c, string d)
        {
            CheckMultilangual();

            // The four strings are converted together. The boxes are filled only when exactly
            // three values come back; otherwise they keep their existing text.
            List<string> values = wages.ConvertStringToIntegerValues(a, b, c, d);
            if (values.Count == 3)
            {
                txtWork.Text = values[0];
                txtOT.Text = values[1];
                txtDiffOT.Text = values[2];
            }
        }

        private void CheckMultilangual()
        {
            this.Title = clsFuncs.PopulateMultilangual("ATT_WAGES");
            grpWages.Header = clsFuncs.PopulateMultilangual("ATT_WAGE_DEF");
            tblWorkHour.Text = clsFuncs.PopulateMultilangual("PROP_WORK_HOUR");
            tblOTHour.Text = clsFuncs.PopulateMultilangual("PROP_OT_HOUR");
            tblDiffOTHour.Text = clsFuncs.PopulateMultilangual("PROP_DIFFOT_HOUR");
            tblDate.Text = clsFuncs.PopulateMultilangual("PROP_DATE");
            btnOK.Content = clsFuncs.PopulateMultilangual("ACT_APPROVE");
            btnCancel.Content = clsFuncs.PopulateMultilangual("ACT_CLOSE");
        }

        private void ResetWages(object sender, RoutedEventArgs e)
        {
            // Any day type not listed, including an empty one, falls to default and leaves all
            // three boxes unchanged.
            switch(lstrDayType)
            {
                case "Work Day":
                    txtWork.Text = MainWindow.gWorkday_Wages_WorkHour.ToString();
                    txtOT.Text = MainWindow.gWorkday_Wages_OTHour.ToString();
                    txtDiffOT.Text = MainWindow.gWorkday_Wages_DiffOTHour.ToString();
                    break;
                case "Rest Day":
                    txtWork.Text = MainWindow.gRestday_Wages_WorkHour.ToString();
                    txtOT.Text = MainWindow.gRestday_Wages_OTHour.ToString();
                    txtDiffOT.Text = MainWindow.gRestday_Wages_DiffOTHour.ToString();
                    break;
                case "Official Offday":
                    txtWork.Text = MainWindow.gOffday_Wages_WorkHour.ToString();
                    txtOT.Text = MainWindow.gOffday_Wages_OTHour.ToString();
                    txtDiffOT.Text = MainWindow.gOffday_Wages_DiffOTHour.ToString();
                    break;
                case "Holiday":
                    txtWork.Text = MainWindow.gHoliday_Wages_WorkHour.ToString();
                    txtOT.Text = MainWindow.gHoliday_Wages_OTHour.ToString();
                    txtDiffOT.Text = MainWindow.gHoliday_Wages_DiffOTHour.ToString();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Closes without writing the text box values anywhere.
        /// </summary>
        private void Cancel(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
