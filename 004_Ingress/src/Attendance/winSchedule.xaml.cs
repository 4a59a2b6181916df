/*
 * Lists schedules with a check state for one grid cell identified by a row and a column. The
 * constructor builds the list from clsSQL.Sche_Get through PopulateListBox, sets the captions,
 * then heads the group box with the row's month and part of the column caption. With status
 * "Fixed" every schedule is listed; otherwise only those with status "0" are. The entry whose ID
 * matches the id passed in starts checked. RadioButton_Checked clears that initial check, and the
 * check states live in _scheCollection.
 */
using AppLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Input;

using IngressLib = AppLib.IngressLib;
namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winSchedule.xaml
    /// </summary>
    public partial class winSchedule : DXWindow
    {
        /// <summary>
        /// Items bound to the list box; each entry's bIsChecked holds its check state.
        /// </summary>
        public List<AppLib.model.Schedule> _scheCollection = null;
        /// <summary>
        /// The schedule ID passed in when the window opened.
        /// </summary>
        private int iTempID = 0;

        public winSchedule(int id, int iRow, GridColumn col, string sStatus)
        {
            InitializeComponent();
            ApplicationThemeHelper.SetApplicationThemeName(this);
            iTempID = id;
            PopulateListBox(id, sStatus);
            initPopulateMultiLang();

            // iRow is zero-based, so row 0 becomes month 1.
            int iMonthInt = iRow + 1;

            // The caption is split on '_' and its second part is used, so a caption "D_15" gives
            // "15". A caption without '_' falls back to the field name.
            string[] words = col.HeaderCaption.ToString().Split('_');

            if (words.Length == 1)
                words = col.FieldName.ToString().Split('_');

            // Runs after initPopulateMultiLang, so it replaces the DB39 header set there.
            groupBox1.Header = clsFuncs.ReturnStringMonth(iMonthInt) + "  (" + words[1];
        }

        private void initPopulateMultiLang()
        {
            this.Title = clsFuncs.PopulateMultilangual("DB38");
            groupBox1.Header = clsFuncs.PopulateMultilangual("DB39");
            btnOK.Content = clsFuncs.PopulateMultilangual("AP53");
            btnCancel.Content = clsFuncs.PopulateMultilangual("AP54");
        }

        protected void PopulateListBox(int iID, string sStatus)
        {
            try
            {
                _scheCollection = new System.Collections.Generic.List<Schedule>();

                using (DataTable dt = clsSQL.Sche_Get())
                {
                    if (dt != null && dt.Rows.Count > 0)
                        foreach (DataRow row in dt.Rows)
                        {
                            // Status 3 rows are left out when ShowPayClass is "0", the same filter
                            // the schedule tree uses.
                            if (AppLib.IngressLib.SystemSettings.ShowPayClass == "0" && AppLib.lib.clsCommon.ToInt(row["Status"]) == 3)
                                continue;

                            // With "Fixed" status, all remaining schedules are offered; with any
                            // other status, only rows with status "0" are.
                            if (sStatus == "Fixed")
                            {
                                int tempID = AppLib.lib.clsCommon.ToInt(row["ID"]);
                                string tempSche = row["Schedule"].ToString();
                                bool isChecked = tempID == iID ? true : false;

                                // Display text is the ID, a space, then the name, so ID 4 named
                                // Night gives "4 Night"; iSchedule serves as the value member.
                                _scheCollection.Add(new Schedule { sSchedule = tempID.ToString() + " " + tempSche, iSchedule = tempID, bIsChecked = isChecked });
                            }
                            else if (row["Status"].ToString() == "0")
                            {
                                int tempID = AppLib.lib.clsCommon.ToInt(row["ID"]);
                                string tempSche = row["Schedule"].ToString();
                                bool isChecked = tempID == iID ? true : false;

                                _scheCollection.Add(new Schedule { sSchedule = tempID.ToString() + " " + tempSche, iSchedule = tempID, bIsChecked = isChecked });
                            }
                        }
                }
                listBoxEdit1.ItemsSource = _scheCollection;
                listBoxEdit1.DisplayMember = "sSchedule";
                listBoxEdit1.ValueMember = "iSchedule";
            }
            catch (Exception er)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "winSchedule-PopulateListBox", "96", er.ToString());
            }
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            // When this check returns true, the window stays open.
            if (MainWindow.IsServerConfigurationChange())
                return;

            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void RadioButton_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            foreach (var item in _scheCollection)
            {
                // Only the entry that matched the opening ID is cleared here.
                if (item.iSchedule == iTempID)
                        item.bIsChecked = false;
            }
        }


    }
}
