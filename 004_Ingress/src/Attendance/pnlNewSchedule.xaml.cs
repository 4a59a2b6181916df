/*
 * Builds the input panel for a new schedule record, whose kind is set by the status string passed
 * to the constructor. The constructor stores that status, then sets the labels, then prefills the
 * form: the next free public ID, a default name made from the selected tree node, the combo
 * options and a row layout for that kind. A separate schedule-picker dialog is opened from this
 * panel, and its OK handler copies the checked schedules into dTableSche and their names into
 * txtSche. The public fields expose the entered values and the schedule selection to the code
 * hosting this panel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;
using AppLib.IngressLib;
using AppLib.model;
using Ingress.Attendance;

namespace Ingress.Attendance
{
    public partial class pnlNewSchedule : UserControl
    {
        #region Parameter

        /// <summary>
        /// Status string set once in the constructor; both SetLanguage and LoadData branch on it,
        /// so it must be assigned before either runs.
        /// </summary>
        string sStatus = string.Empty;
        /// <summary>
        /// Combo items, where Header is the shown text and ActualHeader is the item's index as a
        /// string; it is rebuilt on every LoadData call.
        /// </summary>
        List<DefaultColumnName> lstWorkType;

        public string sName = string.Empty;
        public string sID = string.Empty;
        /// <summary>
        /// Holds one row per chosen schedule with a single SchedulePublicID column; btnOK_Click
        /// clears and refills it, so it always mirrors the latest dialog confirmation.
        /// </summary>
        public DataTable dTableSche = new DataTable();
        public int iType = 0;
        /// <summary>
        /// True when the last confirmed selection covered as many schedules as the database total;
        /// it is passed back to the dialog the next time it opens.
        /// </summary>
        public bool isSelectAll = false;

        #endregion
        /// <summary>
        /// Kept as a field so btnOK_Click can read the tree of the dialog that raised the click and
        /// then close it.
        /// </summary>
        winSche winSchedule;

        #region Main

        public pnlNewSchedule(string status, int iID)
        {
            InitializeComponent();

            // The column must exist before btnOK_Click creates rows with NewRow and writes
            // SchedulePublicID.
            dTableSche.Columns.Add("SchedulePublicID", typeof(string));
            sStatus = status;

            SetLanguage();
            LoadData(iID);
        }

        private void SetLanguage()
        {
            // Only the ID label and the combo label change per kind; a status matching no case
            // leaves those two labels as they are.
            string str = sStatus;
            switch (str)
            {
                case "Work":

                    tblID.Text = clsFuncs.PopulateMultilangual("Work ID");

                    break;

                case "Break":

                    tblID.Text = clsFuncs.PopulateMultilangual("Break ID");
                    tblWork.Text = clsFuncs.PopulateMultilangual("Break Type");

                    break;

                case "Overtime":

                    tblID.Text = clsFuncs.PopulateMultilangual("Overtime ID");
                    tblWork.Text = clsFuncs.PopulateMultilangual("Day Type");

                    break;
            }

            tblName.Text = clsFuncs.PopulateMultilangual("Name");
            tblDesc.Text = clsFuncs.PopulateMultilangual("Description");
        }

        private void LoadData(int id)
        {
            string content = string.Empty;

            try
            {
                lstWorkType = new List<DefaultColumnName>();

                string str = sStatus;
                switch (str)
                {
                    case "Work":

                        lstWorkType.Clear();
                        // Work gets no combo options, and its ID is the lowest gap in the existing
                        // schedule IDs.
                        content = clsFuncs.PopulateMultilangual("Working Schedule") + " " + MainWindow.selectedNode.ToString();
                        sID = GetNextScheduleID().ToString();

                        break;

                    case nameof(gc.en_frmUI.frmCopySchedule):

                        for (int i = 0; i <= 2; i++)
                        {
                            lstWorkType.Add(
                                new DefaultColumnName()
                                {
                                    Header = clsFuncs.ReturnStringWorkSchedule(i),
                                    ActualHeader = i.ToString()
                                }
                            );
                        }

                        content = clsFuncs.PopulateMultilangual("Break Schedule") + " " + MainWindow.selectedNode.ToString();
                        // A non-zero id keeps the given ID, while 0 falls back to the next free
                        // schedule ID.
                        sID = (id == 0) ? GetNextScheduleID().ToString() : id.ToString();

                        break;

                    case "Overtime":

                        // Two roster types, indexes 0 and 1, whose text comes from
                        // clsFuncs.ReturnStringRosterType.
                        for (int i = 0; i <= 1; i++)
                        {
                            lstWorkType.Add(
                                new DefaultColumnName()
                                {
                                    Header = clsFuncs.ReturnStringRosterType(i),
                                    ActualHeader = i.ToString()
                                }
                            );
                        }

                        content = clsFuncs.PopulateMultilangual("Overtime Schedule") + " " + MainWindow.selectedNode.ToString();
                        // Overtime IDs are counted from roster rows, not from schedule rows.
                        sID = GetNextRosterID().ToString();

                        break;
                }

                cboWork.ItemsSource = lstWorkType;
                cboWork.DisplayMember = "Header";
                cboWork.ValueMember = "ActualHeader";

                cboWork.SelectedIndex = 0;
                txtID.Text = sID;
                txtName.Text = content;

                txtName.Focus();
                // Selecting the default name lets the user overwrite it by typing straight away.
                txtName.SelectAll();

                // Overtime collapses the combo row and hides the combo and its label, which
                // shrinks the panel to 100. Other kinds keep the combo row at 150. The Sche row is
                // zero-height in both branches.
                if (sStatus == "Overtime")
                {
                    this.Height = 100;

                    ID.Height = new GridLength(1, GridUnitType.Star);
                    Name.Height = new GridLength(1, GridUnitType.Star);
                    Desc.Height = new GridLength(1, GridUnitType.Star);
                    Combo.Height = new GridLength(0, GridUnitType.Star);
                    Sche.Height = new GridLength(0, GridUnitType.Star);
                    tblWork.Visibility = Visibility.Hidden;
                    cboWork.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.Height = 150;

                    ID.Height = new GridLength(1, GridUnitType.Star);
                    Combo.Height = new GridLength(1, GridUnitType.Star);
                    Name.Height = new GridLength(1, GridUnitType.Star);
                    Desc.Height = new GridLength(1, GridUnitType.Star);
                    Sche.Height = new GridLength(0, GridUnitType.Star);
                    tblWork.Visibility = Visibility.Visible;
                    cboWork.Visibility = Visibility.Visible;
                }

                if (sStatus == "Work")
                {
                    // The wider right margin leaves space for the hint icon shown next to the ID
                    // box.
                    txtID.Margin = new Thickness(10, 0, 25, 0);
                    lblHintID.Visibility = Visibility.Visible;
                    lblHintID.ToolTip = clsFuncs.PopulateMultilangual("System will save ID 1,2,3...automatically");
                }
                else
                {
                    // For Break, the hint appears only when the ShowPayClass setting is "1".
                    if (SystemSettings.ShowPayClass == "1" && sStatus == "Break")
                    {
                        txtID.Margin = new Thickness(10, 0, 25, 0);
                        lblHintID.Visibility = Visibility.Visible;
                        lblHintID.ToolTip = clsFuncs.PopulateMultilangual("Schedule ID cannot be empty");
                    }
                    else
                    {
                        txtID.Margin = new Thickness(10, 0, 10, 0);
                        lblHintID.Visibility = Visibility.Hidden;
                        lblHintID.ToolTip = "";
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while filling the form is only logged, so the panel may still show
                // with some fields unset.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "pnlNewSchedule", "IsPageDataComplete()", ex.ToString());
            }
        }

        #endregion

        #region Check Schedule

        private void btnSche_Click(object sender, RoutedEventArgs e)
        {
            // Passes the current selection, the shown text and the select-all flag to the dialog,
            // and hooks its OK button before ShowDialog blocks.
            winSchedule = new winSche(dTableSche, txtSche.Text.Trim(), isSelectAll);
            winSchedule.btnOK.Click += new RoutedEventHandler(btnOK_Click);
            winSchedule.ShowDialog();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DataRow row;
            string str = string.Empty;

            try
            {
                // Only the children of the first root node are read. Each child's Tag is an object
                // array holding the public ID at [0] and the display name at [1].
                TreeViewItem item0 = (TreeViewItem)winSchedule.ScheTreeView.Items[0];
                dTableSche.Rows.Clear();

                foreach (TreeViewItem item in item0.Items)
                {
                    CheckBox chkItem = TreeViewHelpers.ControlInvoker.GetCheckBox_OrNull(item);

                    if (chkItem.IsChecked == true)
                    {
                        row = dTableSche.NewRow();
                        row["SchedulePublicID"] = ((object[])item.Tag)[0].ToString();

                        str += ((object[])item.Tag)[1].ToString() + ", ";
                        dTableSche.Rows.Add(row);
                    }
                }

                // Compares the number of checked rows with the database total: with 5 schedules
                // and all 5 checked, the text becomes the localized "All Schedules" instead of a
                // list.
                if (dTableSche.Rows.Count == clsSQL.Schedule_GetTotalCount())
                    isSelectAll = true;
                else
                    isSelectAll = false;

                if (isSelectAll)
                    str = clsFuncs.PopulateMultilangual("All Schedules");
                else
                    str = (str != string.Empty) ? str.Remove(str.Length - 2, 2) : string.Empty;

                txtSche.Text = str;
                winSchedule.Close();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "btnOTSaveSchedule_Click", "IsPageDataComplete()", ex.ToString());
            }
        }

        #endregion

        #region Public Void

        /// <summary>
        /// Walks the rows in the order Sche_Get returns them and stops at the first gap: IDs 1, 2,
        /// 4 give 3, and an empty table gives 1. This assumes ascending order, because the first
        /// mismatch ends the scan. If the query throws, the count reached so far is returned.
        /// </summary>
        private int GetNextScheduleID()
        {
            int iActualID = 1;

            try
            {
                using (DataTable dSQL = clsSQL.Sche_Get())
                {
                    foreach (DataRow dRow in dSQL.Rows)
                    {
                        if (iActualID == clsCommon.ToInt(dRow["SchedulePublicID"]))
                            iActualID++;
                        else
                            break;
                    }
                }
            }
            catch
            {
            }

            return iActualID;
        }

        /// <summary>
        /// Same gap search as GetNextScheduleID, but over RosterPublicID in the rows from
        /// Roster_Get.
        /// </summary>
        private int GetNextRosterID()
        {
            int iActualID = 1;

            try
            {
                using (DataTable dSQL = clsSQL.Roster_Get())
                {
                    foreach (DataRow dRow in dSQL.Rows)
                    {
                        if (iActualID == clsCommon.ToInt(dRow["RosterPublicID"]))
                            iActualID++;
                        else
                            break;
                    }
                }
            }
            catch
            {
            }

            return iActualID;
        }

        private string GetScheduleIDList()
        {
            // The early return for an empty table means the Remove below always has a trailing ",
            // " to cut.
            if (dTableSche.Rows.Count == 0) return string.Empty;

            string sList = "";
            
            // Each ID is wrapped in single quotes and followed by ", ".
            foreach (DataRow dRow in dTableSche.Rows)
                sList += "'" + dRow["SchedulePublicID"]?.ToString() + "'" + ", ";

            sList = sList.Remove(sList.Length - 2, 2);
            sList += ")";

            return sList;
        }
        #endregion
    }
}
