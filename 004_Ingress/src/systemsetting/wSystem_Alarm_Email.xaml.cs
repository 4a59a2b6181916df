/*
 * Edits the list of e-mail recipients notified for one system event priority. Loading puts every
 * system e-mail address into dtRecipient, flags those already assigned to the priority, and copies
 * the flagged rows into dtOrigin as a snapshot. The user checks rows one at a time or through the
 * header box, with CheckCount tracking how many are checked and the selection capped at ten. OK
 * replaces the stored list for the priority with the checked visible rows, then compares them with
 * dtOrigin and writes one audit entry for each address added or removed.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for wSystem_Alarm_Email.xaml
    /// </summary>
    public partial class wSystem_Alarm_Email : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Grid source: one row per system e-mail address with RecipientID, Name, Email and a bool
        /// IsSelect column.
        /// </summary>
        DataTable dtRecipient = new DataTable();     
        /// <summary>
        /// Rows assigned to the priority when the dialog opened; WriteAuditTrail compares the saved
        /// list against them.
        /// </summary>
        private DataTable dtOrigin = new DataTable();        
        int MaxSelect = 10;
        /// <summary>
        /// Running count of rows whose IsSelect is true; the header box state and the per-row cap
        /// both read it.
        /// </summary>
        int CheckCount = 0;
        string Priority = "";

        public wSystem_Alarm_Email(string priority)
        {
            try
            {
                InitializeComponent();
                Priority = priority;
                this.DataContext = this;
                this.Title = clsFuncs.PopulateMultilangual("Email Recipient");
                LoadDefault(priority);
                PopulatedMultilangual();
            }
            catch { }
        }

        protected void LoadDefault(string priority)
        {
            // Any load failure disables OK, so a partly loaded list cannot be saved over the
            // stored one.
            try
            {
                dtRecipient.Columns.Clear();
                dtRecipient.Columns.Add("RecipientID", typeof(System.String));
                dtRecipient.Columns.Add("Name", typeof(System.String));
                dtRecipient.Columns.Add("Email", typeof(System.String));

                // dtExist holds the recipients already assigned to this priority; only its first
                // column, the recipient id, is read.
                using (DataTable dtExist = clsFuncs.GetSystemEventEmailRecipientByPriority(priority))
                {
                    using (DataTable dt = clsFuncs.GetAllSystemEmail())
                    {                        
                        foreach (DataRow dr in dt.Rows)
                        {
                            // The first three columns of each address row are copied as strings,
                            // in RecipientID, Name, Email order.
                            object[] dataArray = new object[] { dr[0].ToString(), dr[1].ToString(), dr[2].ToString() };
                            dtRecipient.Rows.Add(dataArray);
                        }

                        // IsSelect is added only after the rows are copied, so each row array
                        // supplies just three values; Clone then copies the four-column schema,
                        // without rows, into dtOrigin.
                        DataColumn dcol = new DataColumn("IsSelect");
                        dcol.DefaultValue = false;
                        dcol.DataType = typeof(bool);
                        dtRecipient.Columns.Add(dcol);
                        dtOrigin = dtRecipient.Clone();

                        foreach (DataRow dr in dtRecipient.Rows)
                        {
                            if (CheckExistInEmailAlarm(dtExist, dr["RecipientID"].ToString()))
                            {
                                dr["IsSelect"] = true;
                                CheckCount++;
                                dtOrigin.ImportRow(dr);
                            }
                        }

                        // The header box shows checked only when every row is selected and the
                        // list is not empty. For example, 4 addresses that are all assigned give
                        // true, and no addresses give false.
                        this.SetHeaderChecked(dtRecipient.Rows.Count == CheckCount && dtRecipient.Rows.Count > 0);

                        grdRecipient.ItemsSource = dtRecipient;
                        grdRecipient.RefreshData();
                    }
                }
            }
            catch { btnOK.IsEnabled = false; }
        }

        protected bool CheckExistInEmailAlarm(DataTable dtEmailAlarm, string recipientID)
        {
            try
            {
                // Linear scan that compares the first column as text; any exception is treated as
                // not assigned.
                foreach (DataRow dr in dtEmailAlarm.Rows)
                {
                    if (dr[0].ToString() == recipientID)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        protected void PopulatedMultilangual()
        {
            try
            {
                // Headers are set by column index, so the grid columns must stay in the order
                // check box, ID, name, e-mail.
                grdRecipient.Columns[0].Header = "#";
                grdRecipient.Columns[1].Header = "ID";
                grdRecipient.Columns[2].Header = clsLanguage.Label_Name;
                grdRecipient.Columns[3].Header = clsFuncs.PopulateMultilangual("Email Address");
                btnOK.Content = clsLanguage.Label_OK;
                btnCancel.Content = clsLanguage.Label_Cancel;
                btnPreview.Content = clsFuncs.PopulateMultilangual("View Email Template");
            }
            catch
            { }
        }

        private void BoxCheck_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var checkEdit = sender as DevExpress.Xpf.Editors.CheckEdit;
            // This runs in the preview phase, before the box toggles, so the negated current state
            // is the one the user asks for: an unchecked header selects rows, and a checked one
            // clears them.
            SetControlCheckStatus(!checkEdit.IsChecked.Value);
        }

        protected void SetHeaderChecked(bool status)
        {
            // The header template is rebuilt with the given state on every call, and the click
            // handler is attached to the new template.
            grdRecipient.Columns[0].HeaderTemplate = Ingress.Classes.TreeViewControlHelper.CreateCheckTemplate(status, new MouseButtonEventHandler(BoxCheck_PreviewMouseLeftButtonDown));
        }

        protected void SetControlCheckStatus(bool status)
        {
            try
            {
                this.Cursor = Cursors.Wait;

                // When selecting, CheckCount is rebuilt from rows already checked, then unchecked
                // rows are checked in table order until MaxSelect is reached. For example, 15 rows
                // with 3 checked gain 7 more, CheckCount becomes 10, and the header stays
                // unchecked because 10 is not 15; 6 rows with 2 checked all become checked and the
                // header shows checked.
                CheckCount = 0;
                if (status)
                {
                    int selectCount = 0;
                    foreach (DataRow dr in dtRecipient.Rows)
                    {
                        if (clsCommon.ToBoolean(dr["IsSelect"]))
                        {
                            selectCount++;
                            CheckCount++;
                        }
                    }

                    foreach (DataRow dr in dtRecipient.Rows)
                    {
                        if (selectCount < MaxSelect)
                        {
                            if (!clsCommon.ToBoolean(dr["IsSelect"]))
                            {
                                selectCount++;
                                CheckCount++;
                                dr["IsSelect"] = true;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // Clearing unchecks every row and leaves CheckCount at 0.
                    foreach (DataRow dr in dtRecipient.Rows)
                    {
                        dr["IsSelect"] = false;
                    }
                }

                this.SetHeaderChecked(dtRecipient.Rows.Count == CheckCount && dtRecipient.Rows.Count > 0);

                grdRecipient.ItemsSource = dtRecipient;
                grdRecipient.RefreshData();

            }
            catch { }

            // The cursor is reset after the catch, so it returns to the arrow even when the update
            // fails.
            this.Cursor = Cursors.Arrow;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // When the server configuration has changed, the click does nothing and the dialog
            // stays open.
            if (MainWindow.IsServerConfigurationChange() == true)
            {
                return;
            }

            
            try
            {
                // Despite its name, this table collects the recipients actually inserted, and
                // WriteAuditTrail uses it as the new list.
                DataTable dtOldRecipient = new DataTable();
                dtOldRecipient.Columns.Clear();
                dtOldRecipient.Columns.Add("RecipientID", typeof(System.String));
                dtOldRecipient.Columns.Add("Name", typeof(System.String));
                dtOldRecipient.Columns.Add("Email", typeof(System.String));

                // Existing rows for this priority are deleted before the selected ones are
                // inserted, so if the removal fails nothing is inserted and no audit is written,
                // and the dialog closes with DialogResult false.
                if (clsFuncs.RemoveSystemEventAlarmEmail(Priority))
                {
                    int MaximumInserted = 1;
                    // Only visible data rows are walked, in display order, with group rows
                    // skipped, so the saved list follows what the grid currently shows.
                    for (int i = 0; i <= grdRecipient.VisibleRowCount - 1; i++)
                    {
                        int rowHandle = grdRecipient.GetRowHandleByVisibleIndex(i);
                        if (!grdRecipient.IsGroupRowHandle(rowHandle))
                        {
                            bool IsSelect = clsCommon.ToBoolean(grdRecipient.GetCellValue(rowHandle, "IsSelect"));

                            if (IsSelect)
                            {
                                var RecipientID = grdRecipient.GetCellDisplayText(rowHandle, "RecipientID");

                                var RecipientName = grdRecipient.GetCellValue(rowHandle, "Name") as string;
                                var RecipientEmail = grdRecipient.GetCellValue(rowHandle, "Email") as string;

                                // Rows with an empty ID are not saved. MaximumInserted starts at
                                // 1, which allows at most MaxSelect inserts: with 12 rows checked,
                                // the first 10 in display order are stored and the rest are
                                // dropped.
                                if (RecipientID != "" && RecipientID != null)
                                {
                                    if (MaximumInserted <= MaxSelect)
                                    {
                                        clsFuncs.InsertSystemEventAlarmEmail(Priority, RecipientID);
                                        dtOldRecipient.Rows.Add(new string[] { RecipientID, RecipientName, RecipientEmail });
                                        MaximumInserted++;
                                    }
                                }
                            }
                        }
                    }
                    WriteAuditTrail(dtOldRecipient);
                }
                else
                {
                    this.DialogResult = false;
                    return;
                }
                
                // Setting DialogResult closes the dialog; true tells the caller the list was
                // saved.
                this.DialogResult = true;
            }
            catch
            {
                this.DialogResult = false;
            }
        }

        protected void WriteAuditTrail(DataTable dtNewRecipient)
        {
            // Each original recipient missing from the new list gets a remove entry, and matched
            // rows are deleted from dtNewRecipient, so afterwards it holds only rows that are new.
            // For example, original A and B with new B and C give Remove A; B is then dropped, and
            // the second loop logs Add C.
            foreach (DataRow dr in dtOrigin.Rows)
            {
                bool found = false;
                foreach (DataRow dnewR in dtNewRecipient.Rows)
                {
                    if (dnewR[0].ToString() == dr[0].ToString())
                    {
                        found = true;
                        // Delete followed by AcceptChanges removes the row from the table at once;
                        // the loop breaks right after, so the changed collection is not enumerated
                        // again.
                        dnewR.Delete();
                        dnewR.AcceptChanges();

                        break;
                    }
                }

                // The second field of MainWindow.selectedNode.Tag is passed as the audit module; Tag
                // is expected to be an object[] with at least two items.
                if(!found)
                    clsFuncs.WriteAuditTrail_WithChildNoHyphen(AppLib.lib.clsConst.ClientLog_TableName.StatisticReport.ToString(), "Setting", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "Update System Event Email", "Remove Email " + Priority, "Recipient", dr[1].ToString() + " - " + dr[2].ToString(), "", "System");
            }

            // Rows left in the new list are additions; each entry records the recipient as name -
            // email.
            foreach (DataRow dr in dtNewRecipient.Rows)
            {
                bool found = false;
                foreach (DataRow doldR in dtOrigin.Rows)
                {
                    if (dr[0].ToString() == doldR[0].ToString())
                    {
                        found = true;
                        doldR.Delete();
                        doldR.AcceptChanges();

                        break;
                    }
                }

                if (!found)
                    clsFuncs.WriteAuditTrail_WithChildNoHyphen(AppLib.lib.clsConst.ClientLog_TableName.StatisticReport.ToString(), "Setting", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "Update System Event Email", "Add Email " + Priority, "Recipient", dr[1].ToString() + " - " + dr[2].ToString(), "", "System");
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void btnPreview_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange() == true)
            {
                return;
            }
            
            // The preview opens modally for the same priority, behind the same server-change guard
            // as OK.
            var previewDialog = new wSystem_Alarm_EmailPreview(Priority);
            previewDialog.ShowDialog();
        }

        private void chkSelect_Click(object sender, RoutedEventArgs e)
        {
            var chkBox = sender as CheckBox;
            if (chkBox.IsChecked == true)
            {
                // Each row click adjusts CheckCount instead of recounting. An eleventh check is
                // undone at once: the count goes back to 10, a warning is shown and the box is
                // unchecked.
                CheckCount = CheckCount + 1;                
                if (CheckCount > 10)
                {
                    CheckCount = CheckCount - 1;
                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("selection not more than 10 recipients"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Window);
                    chkBox.IsChecked = false;
                }

                this.SetHeaderChecked(dtRecipient.Rows.Count == CheckCount && dtRecipient.Rows.Count > 0);
            }
            else
            {
                CheckCount = CheckCount - 1;
                // Any uncheck means not every row is selected, so the header box is cleared.
                this.SetHeaderChecked(false);
            }
        }

    }
}
