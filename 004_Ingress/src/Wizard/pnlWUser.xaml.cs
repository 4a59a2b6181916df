/*
 * A wizard panel adds card holders in one of three modes, one per tab: a grid of ID and name rows,
 * a loop over a numeric code range, or a text file. Changing tabs records the active mode in
 * csCurTAB and swaps the Add button caption. The range and file controls are created on the first
 * visit to their tab and then kept. The Add button disables the active mode's controls, dispatches
 * on csCurTAB, logs any exception, then re-enables the same controls and clears bIsAdding. In grid
 * mode, rows are validated, checked for repeats within the batch and against existing users,
 * inserted, and then blanked.
 */
using AppLib.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Ingress.Device;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ingress.Wizard
{
    /// <summary>
    /// Interaction logic for pnlWUser.xaml
    /// </summary>
    public partial class pnlWUser : UserControl
    {
        /// <summary>
        /// Both sub-controls stay null until tabUC_SelectionChanged creates them, LoopFromSequence
        /// on the first visit to tab 1 and ReadFromFile on the first visit to tab 2.
        /// </summary>
        User.ReadFromFile ReadFromFile;
        User.LoopFromSequence LoopFromSequence;

        /// <summary>
        /// The mode strings here must match, character for character, the literals that
        /// btnAdd_Click and EnableDisable switch on. An unmatched value falls into their empty
        /// default branches.
        /// </summary>
        string csCurTAB = "";

        /// <summary>
        /// Set to true only while btnAdd_Click is doing its work. It is reset after the catch, so
        /// it also clears when an exception was logged.
        /// </summary>
        public bool bIsAdding = false;

        /// <summary>
        /// Translated captions are cached here so that switching tabs can set the btnAdd content
        /// without looking the text up again.
        /// </summary>
        string txtJoinCaption = string.Empty;
        string txtLoopCaption = string.Empty;
        string txtReadCaption = string.Empty;
        
        /// <summary>
        /// Backs grdUser. Both columns are untyped, so they hold strings, and the grid edits these
        /// rows directly.
        /// </summary>
        private DataTable tblUser = new DataTable();
        public pnlWUser()
        {
            try
            {
                InitializeComponent();

                // Passes false because the range and file sub-controls do not exist yet and cannot
                // be translated at this point.
                this.PopulateMultilangual(false);

                this.ApplyDefaultSettings();

                // Starts in grid mode to match tab 0, which is assumed to be selected when the
                // panel opens.
                csCurTAB = "JoinSimpleCardHolder";
                tblUser = new DataTable();
                tblUser.Columns.Add("UserID");
                tblUser.Columns.Add("UserName");
                // When UserIDFormat is 1, the ID column uses the NumericCellTemplate resource in
                // place of the default cell.
                if (AppLib.IngressLib.SystemSettings.UserIDFormat == 1) { grdUser.Columns["UserID"].CellTemplate = (DataTemplate)this.FindResource("NumericCellTemplate"); }
                // Starts with 20 blank rows. txtUserCount_EditValueChanged grows or shrinks this
                // count later.
                for (int i = 0; i < 20; i++)
                {
                    tblUser.Rows.Add(new string[] { "", "" });
                }
                grdUser.ItemsSource = tblUser;
                // Detaching before attaching keeps the handler subscribed only once.
                tabUC.SelectionChanged -= tabUC_SelectionChanged;
                tabUC.SelectionChanged += tabUC_SelectionChanged;
            }
            catch { }
        }

        /// <summary>
        /// Pass true only after both sub-controls exist, because this method calls into them
        /// directly.
        /// </summary>
        public void PopulateMultilangual(bool loadUserControl)
        {
            tabBatchUpdate.Header = AppLib.lib.clsFuncs.PopulateMultilangual("CARD_HOLDER_TEXT1").WrapText(200);
            tabSimpleUser.Header = AppLib.lib.clsFuncs.PopulateMultilangual("SIMPLE_CARDHOLDER").WrapText(200);
            tabRealFile.Header = AppLib.lib.clsFuncs.PopulateMultilangual("FROM_TEXT_FILE").WrapText(200);
            txtUserMsg1.Text = AppLib.lib.clsFuncs.PopulateMultilangual("UI_USER_TEXT9");
            grdUser.Columns[0].Header = AppLib.lib.clsFuncs.PopulateMultilangual("COMMON_USER_ID");
            grdUser.Columns[1].Header = AppLib.lib.clsFuncs.PopulateMultilangual("COMMON_USER_NAME");

            txtJoinCaption = AppLib.lib.clsFuncs.PopulateMultilangual("BTN_JOIN_GROUP");
            txtLoopCaption = AppLib.lib.clsFuncs.PopulateMultilangual("BTN_JOIN_TWO_ITEM_SEQ2");
            txtReadCaption = AppLib.lib.clsFuncs.PopulateMultilangual("BTN_READ_FROM_TEXT");
            this.btnAdd.Content = txtJoinCaption;

            if (loadUserControl)
            {
                ReadFromFile.PopulateMultilingual();
                LoopFromSequence.PopulateMultilingual();
            }
        }



        protected void tabUC_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectionChanged is a routed event that also bubbles up from selectors nested
                // inside the tabs. Only changes raised by tabUC itself may switch modes.
                if (e.OriginalSource != tabUC)
                    return;

                // Shows the wait cursor while a sub-control may be built. The reset to Arrow sits
                // after the catch, so it also runs when an exception was swallowed.
                this.Cursor = Cursors.Wait;
                switch (tabUC.SelectedIndex)
                {
                    case 0:
                        csCurTAB = "JoinSimpleCardHolder";
                        btnAdd.Content = txtJoinCaption;
                        break;
                    case 1:
                        // The control is created once and reused, so values typed in earlier are
                        // still there on later visits.
                        if (LoopFromSequence == null)
                        {
                            LoopFromSequence = new Ingress.User.LoopFromSequence();
                            grdBatchUpdate.Children.Add(LoopFromSequence);
                        }
                        csCurTAB = "LoopByRnageOfCodeAndImportPhotoFromFile";
                        btnAdd.Content = txtLoopCaption;
                        break;
                    case 2:
                        if (ReadFromFile == null)
                        {
                            // The file reader receives this panel's barProgress, which it can use
                            // to report progress.
                            ReadFromFile = new Ingress.User.ReadFromFile(barProgress);
                            grdReadFile.Children.Add(ReadFromFile);
                        }
                        csCurTAB = "FromTextFileAndImportPhotoFromFile";
                        btnAdd.Content = txtReadCaption;
                        break;
                    default:
                        break;
                }
            }
            catch
            { }
            this.Cursor = Cursors.Arrow;
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {


            // The method stops here without touching bIsAdding or the controls.
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            try
            {
                bIsAdding = true;

                // Disables the controls of the current mode. EnableDisable(true) at the end reads
                // the same csCurTAB, so the same set is re-enabled.
                EnableDisable(false);
                switch (csCurTAB)
                {

                    case "FromTextFileAndImportPhotoFromFile":
                        {
                            ReadFromFile.ReadFile();
                        }
                        break;
                    case "LoopByRnageOfCodeAndImportPhotoFromFile":
                        {
                            // Both bounds must be filled in and the start must be strictly below
                            // the end. For example, 5 to 5 shows the "from greater than to"
                            // message. Non-numeric text makes Convert.ToInt32 throw, and the catch
                            // below logs it.
                            if (LoopFromSequence.txtStartUser.Text != "" && LoopFromSequence.txtEndUser.Text != "")
                            {
                                if (Convert.ToInt32(LoopFromSequence.txtStartUser.Text) < Convert.ToInt32(LoopFromSequence.txtEndUser.Text))
                                {
                                    bool isCancel = false;
                                    // isCancel is passed by reference, but its value is not read
                                    // after the call.
                                    LoopFromSequence.LoopInsertUserWithCard(ref isCancel);
                                }
                                else
                                {
                                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("FROM_CODE_IS_GRATER_THAN_TO_CODE"), MessageBoxImage.Asterisk);
                                }
                            }
                            else
                            {
                                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("ERROR_ENTER_FROM_TO_CODE"), MessageBoxImage.Asterisk);
                            }


                        }
                        break;
                    case "JoinSimpleCardHolder":
                        {
                            InsertNewUser();
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the user sees no dialog from this catch.
                AppLib.lib.clsFuncs.WriteErrorLog("Wizard", "wucWUser_btnAdd_Click", "Message", ex.Message);
            }
            EnableDisable(true);
            bIsAdding = false;
        }

        /// <summary>
        /// A bVal of true enables the controls and false disables them. Which controls are affected
        /// depends on csCurTAB.
        /// </summary>
        private void EnableDisable(bool bVal)
        {
            btnAdd.IsEnabled = bVal;
            switch (csCurTAB)
            {
                case "JoinSimpleCardHolder":
                    txtUserCount.IsEnabled = bVal;
                    grdUser.IsEnabled = bVal;
                    break;
                case "FromTextFileAndImportPhotoFromFile":
                    ReadFromFile.EnabledController(bVal);
                    break;
                case "LoopByRnageOfCodeAndImportPhotoFromFile":
                    LoopFromSequence.EnabledController(bVal);
                    break;
                default:
                    break;
            }
        }
        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Resizes tblUser to the spinner value. With 20 rows, a value of 25 appends 5 blank rows,
        /// and a value of 18 removes the last two rows together with their contents. Any exception
        /// is silently ignored.
        /// </summary>
        private void txtUserCount_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                int Crow = tblUser.Rows.Count;
                int NewRow = (int)txtUserCount.Value;

                if (NewRow >= Crow)
                {
                    for (int i = Crow; i < NewRow; i++)
                    {
                        tblUser.Rows.Add(new string[] { "", "" });
                    }
                }
                else
                {
                    // Removes rows from the end and re-reads the count after each removal, so the
                    // loop stops exactly at NewRow.
                    while (Crow > NewRow)
                    {
                        tblUser.Rows.RemoveAt(Crow - 1);
                        Crow = tblUser.Rows.Count;
                    }
                }
                grdUser.ItemsSource = tblUser;
                grdUser.RefreshData();
            }
            catch
            { }
        }

        /// <summary>
        /// Rows with both cells blank are skipped, while a row with only one cell filled aborts the
        /// whole batch. IDs lose their leading zeros: "0042" becomes "42", so "42" and "0042" later
        /// count as a repeat. An ID made only of zeros becomes empty and also aborts.
        /// </summary>
        private void InsertNewUser()
        {
            // Clone copies only the column layout, so tmpTable collects just the rows that passed
            // validation.
            using (DataTable tmpTable = tblUser.Clone())
            {
                foreach (DataRow r in tblUser.Rows)
                {
                    if (r["UserID"].ToString().Trim() != "" || r["UserName"].ToString().Trim() != "")
                    {
                        if (r["UserID"].ToString().Trim() != "" && r["UserName"].ToString().Trim() != "")
                        {
                            string sValue = r["UserID"].ToString().TrimStart('0').Trim();
                            if (sValue == string.Empty)
                            {
                                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("ERROR_CHECK_CODE_AND_NAME"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                                return;
                            }
                            DataRow raux = tmpTable.NewRow();
                            raux["UserID"] = sValue;
                            raux["UserName"] = r["UserName"];

                            tmpTable.Rows.Add(raux);

                        }
                        else
                        {
                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("ERROR_CHECK_CODE_AND_NAME"), MessageBoxImage.Exclamation);
                            return;
                        }
                    }
                }
                using (DataView view = new DataView(tmpTable))
                {

                    // A distinct copy on UserID with fewer rows than tmpTable means some ID
                    // appears twice in this batch. For example, 3 rows with 2 distinct IDs aborts
                    // before anything is saved.
                    using (DataTable tempTableDistinct = view.ToTable(true, "UserID"))
                    {
                        if (tempTableDistinct.Rows.Count != tmpTable.Rows.Count)
                        {
                            this.Cursor = Cursors.Arrow;
                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("ERROR_ACCESS_CODE_HAS_BEEN_REPEATED"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            return;
                        }
                    }
                }

                using (DataView view = new DataView(tmpTable))
                {

                    // Runs the same distinct-count check on UserName, so two new users with the
                    // same name are refused as well.
                    using (DataTable tempTableDistinct = view.ToTable(true, "UserName"))
                    {
                        if (tempTableDistinct.Rows.Count != tmpTable.Rows.Count)
                        {
                            this.Cursor = Cursors.Arrow;
                            MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("ERROR_ACCESS_CODE_NAME_BEEN"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            return;
                        }
                    }
                }


                if (tmpTable.Rows.Count > 0)
                {
                    // Each candidate is compared against the users already stored. The first ID or
                    // name match aborts with nothing inserted.
                    using (DataTable dt = AppLib.lib.clsFuncs.GetAllUser(false))
                    {
                        if (dt.Rows.Count > 0)
                        {
                            foreach (DataRow r in tmpTable.Rows)
                            {
                                // Single quotes are doubled so that a value like O'Neil forms a
                                // valid DataTable filter literal.
                                DataRow[] oldR = dt.Select("UserID='" + r["UserID"].ToString().Replace("'", "''") + "'");
                                if (oldR.Length != 0)
                                {
                                    this.Cursor = Cursors.Arrow;
                                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("ERROR_ACCESS_CODE_HAS_BEEN_ENTERED"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                    return;
                                }
                                oldR = dt.Select("UserName='" + r["UserName"].ToString().Replace("'", "''") + "'");
                                if (oldR.Length != 0)
                                {

                                    this.Cursor = Cursors.Arrow;
                                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("ERROR_ACCESS_CODE_NAME_BEEN"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                    return;
                                }

                            }

                        }
                    }

                    this.Cursor = Cursors.Wait;
                    // The work schedule ID is read once and then given to every user in the batch.
                    string WorkScheduleID = AppLib.lib.clsCommon.SQLGetSingleRecord("SELECT WORK_SCHEDULE_ID FROM  TMP_SYS_TIMED_TABLE_LIST WHERE  (DISPLAY_TYPE = 'FirstChoise')");
                    foreach (DataRow r in tmpTable.Rows)
                    {
                        // Users are added one call at a time. If a call throws, rows added before
                        // it stay added, the grid is not reset, and the exception reaches
                        // btnAdd_Click's catch.
                        AppLib.lib.clsFuncs.User_AddNewUser_Simple(r["UserID"].ToString(), r["UserName"].ToString(), WorkScheduleID);
                    }
                    // Blanks the cells but keeps the number of rows, so the grid still matches
                    // txtUserCount.
                    this.ResetEmptyDataSource();
                    this.Cursor = Cursors.Arrow;
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("COMMON_SUCCESS_ON_OPERATION"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                }
                else
                {
                    // Reached when every row was blank. If the grid has no rows at all, nothing is
                    // shown.
                    if (tblUser.Rows.Count > 0)
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("COMMON_FILL_ATLEAST_ON_ROW"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                }
            }
        }

        /// <summary>
        /// Clears values in place rather than removing rows. Reassigning ItemsSource rebinds the
        /// grid to the same table.
        /// </summary>
        protected void ResetEmptyDataSource()
        {
            if (tblUser != null)
            {
                foreach (DataRow r in tblUser.Rows)
                {
                    r["UserID"] = "";
                    r["UserName"] = "";
                }
            }
            grdUser.ItemsSource = tblUser;
        }


    }
}
