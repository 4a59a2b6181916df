/*
 * Shows a window for choosing which system users get alarm push notifications for one priority,
 * then saves that choice and writes audit entries. The constructor fills a grid from all system
 * users, ticking those already assigned to the priority. The two radio buttons swap the grid
 * between a full list and a reduced list: the full table is kept in dtViewOnly and a filtered copy
 * is rebuilt into dtTemp, with ticks copied back by UserID when switching back. The header check
 * box is rebuilt as a new template whenever the all-ticked state may change. OK deletes every
 * assignment for the priority and re-inserts the ticked users.
 */
using AppLib;
using AppLib.lib;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using IngressLib = AppLib.IngressLib;


namespace Ingress.systemsetting
{
    using lib = AppLib.lib;
    public partial class wSystem_Alarm_Push : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Table the grid shows at load and in the reduced view; at load it is the same instance as
        /// dtDefault.
        /// </summary>
        DataTable dtTemp;
        /// <summary>
        /// Full recipient table saved when switching to the reduced view, so its rows and ticks can
        /// be restored later.
        /// </summary>
        DataTable dtViewOnly = new DataTable();
        /// <summary>
        /// Every system user read at load, with Select set for users already assigned to the
        /// priority; OK compares against it to pick the audit entries.
        /// </summary>
        DataTable dtDefault = new DataTable();
        /// <summary>
        /// Priority passed to the constructor; it keys every remove, insert and audit call.
        /// </summary>
        string strPriority = "";
        /// <summary>
        /// Starts true so that the first rdb_Checked call is ignored and only clears this flag.
        /// </summary>
        bool blnSaved = true;

        /// <summary>
        /// wSystem_Alarm_Push constructor
        /// </summary>
        public wSystem_Alarm_Push(string priority)
        {
            // Any failure here is swallowed, so the window still opens with whatever state had
            // been reached.
            try
            {
                InitializeComponent();
                lib.clsFuncs.TranslateControl(this);

                Title = lib.clsFuncs.PopulateMultilangual("Send Alarm Push Notification");

                strPriority = priority;
                // Loads the grid before labels are set; the grid's column headers are assigned
                // afterwards in PopulatedMultilangual.
                LoadDefault(priority);
                PopulatedMultilangual();
            }
            catch { }
        }

        /// <summary>
        /// Builds dtDefault by walking all system users and marking as selected each one that has a
        /// row in the priority's recipient list. On any exception the OK button is disabled, so a
        /// partly loaded list cannot be saved.
        /// </summary>
        protected void LoadDefault(string priority)
        {
            DataRow row;
            int cnt = 0;
            try
            {
                dtDefault = new DataTable();
                dtDefault.Columns.Add("Select", typeof(bool));
                dtDefault.Columns.Add("UserID");
                dtDefault.Columns.Add("Name");
                dtDefault.Columns.Add("MobileToken");
                dtDefault.Columns.Add("Remark");
                dtDefault.Columns.Add("UserRoleName");

                // Both source tables are disposed on leaving this block, after their values have
                // been copied into dtDefault.
                using (DataTable dtRecipient = lib.clsFuncs.GetAllSystemUserByPriority(priority))
                using (DataTable dtSys = lib.clsFuncs.GetAllSystemUser())
                {
                    foreach (DataRow rows in dtSys.Rows)
                    {
                        // The UserID is put between single quotes in a DataTable filter
                        // expression, so it is compared as a string.
                        DataRow[] drFilter = dtRecipient.Select("UserID = '" + rows["UserID"] + "'");

                        row = dtDefault.NewRow();
                        row["Select"] = drFilter.Length > 0 ? true : false;
                        row["UserID"] = rows["UserID"];
                        row["Name"] = rows["Name"];
                        row["MobileToken"] = rows["MobileToken"];
                        row["Remark"] = rows["Remark"];
                        row["UserRoleName"] = rows["Role"];
                        dtDefault.Rows.Add(row);

                        if (drFilter.Length > 0)
                            cnt++;
                    }

                    // The header is ticked only when every user is already assigned, e.g. 5 users
                    // with 3 assigned leaves cnt at 3 and the header unticked. With no users both
                    // counts are 0, so the header is ticked.
                    if (dtDefault.Rows.Count == cnt)
                        SetHeaderChecked(true);
                    else
                        SetHeaderChecked(false);

                    // dtTemp and the grid share the dtDefault instance, so ticks made in the grid
                    // change dtDefault's rows as well.
                    dtTemp = dtDefault;
                    grdRecipient.ItemsSource = dtDefault;
                    grdRecipient.RefreshData();
                }
            }
            catch { btnOK.IsEnabled = false; }
        }

        /// <summary>
        /// Rebuilds the grid for the radio button now checked, using dt, the table the grid showed
        /// before the switch.
        /// </summary>
        protected void LoadDefault(DataTable dt)
        {
            DataRow row;
            int cnt = 0;

            // For the full view, ticks are copied from dt onto the matching rows of the saved
            // dtViewOnly, so changes made in the reduced view carry back.
            if (rdbAllUser.IsChecked == true)
            {
                foreach (DataRow dv in dtViewOnly.Rows)
                {
                    // If more than one row in dt has the same UserID, the last match decides the
                    // tick.
                    DataRow[] drCheck = dt.Select("UserID = '" + dv["UserID"] + "'");
                    foreach (DataRow dr in drCheck)
                    {
                        dv["Select"] = dr["Select"];
                    }
                    if (AppLib.lib.clsCommon.ToBoolean(dv["Select"].ToString()))
                        cnt++;
                }
                if (dtViewOnly.Rows.Count == cnt)
                    SetHeaderChecked(true);
                else
                    SetHeaderChecked(false);
                // The saved full table is bound again, with the ticks merged in.
                grdRecipient.ItemsSource = dtViewOnly;
            }
            else
            {
                // For the reduced view, a new table is built, so dtTemp no longer points at
                // dtDefault.
                dtTemp = new DataTable();
                dtTemp.Columns.Add("Select", typeof(bool));
                dtTemp.Columns.Add("UserID");
                dtTemp.Columns.Add("Name");
                dtTemp.Columns.Add("MobileToken");
                dtTemp.Columns.Add("Remark");
                dtTemp.Columns.Add("UserRoleName");
                foreach (DataRow dr in dt.Rows)
                {
                    // Only rows with a non-empty Name are copied into the reduced view.
                    if (dr["Name"].ToString() != "")
                    {
                        row = dtTemp.NewRow();
                        row["Select"] = dr["Select"];
                        row["UserID"] = dr["UserID"];
                        row["Name"] = dr["Name"];
                        row["MobileToken"] = dr["MobileToken"];
                        row["Remark"] = dr["Remark"];
                        row["UserRoleName"] = dr["UserRoleName"];
                        dtTemp.Rows.Add(row);

                        if (AppLib.lib.clsCommon.ToBoolean(dr["Select"].ToString()))
                            cnt++;
                    }
                }
                // Header ticked when every copied row is selected; with no rows copied, 0 equals 0
                // and it is ticked.
                if (dtTemp.Rows.Count == cnt)
                    SetHeaderChecked(true);
                else
                    SetHeaderChecked(false);
                grdRecipient.ItemsSource = dtTemp;
            }
        }

        /// <summary>
        /// Sets translated captions. Column 0 is left blank because its header holds the check box
        /// template, and column 1 is given fixed, untranslated text.
        /// </summary>
        protected void PopulatedMultilangual()
        {
            try
            {
                gbPushSetting.Header = lib.clsFuncs.PopulateMultilangual("Push Setting");
                gbPushRecipient.Header = lib.clsFuncs.PopulateMultilangual("Push Receipient na");
                lblAPIKey.Content = lib.clsFuncs.PopulateMultilangual("Google API Key");
                rdbAllUser.Content = lib.clsFuncs.PopulateMultilangual("All Current User");
                rdbRegisteredUser.Content = lib.clsFuncs.PopulateMultilangual("Registered User Only");
                grdRecipient.Columns[0].Header = "";
                grdRecipient.Columns[1].Header = "User ID";
                grdRecipient.Columns[2].Header = lib.clsFuncs.PopulateMultilangual("Name");
                grdRecipient.Columns[3].Header = lib.clsFuncs.PopulateMultilangual("Remark");
                grdRecipient.Columns[4].Header = lib.clsFuncs.PopulateMultilangual("Mobile Token");
                btnOK.Content = lib.clsFuncs.PopulateMultilangual("OK");
                btnCancel.Content = lib.clsFuncs.PopulateMultilangual("Cancel");
                this.Title = lib.clsFuncs.PopulateMultilangual("Send Alarm Push Notification");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaces the whole header template of the check column, because the check state is built
        /// into the template and set when it is created.
        /// </summary>
        protected void SetHeaderChecked(bool status)
        {
            grdRecipient.Columns[0].HeaderTemplate = Ingress.Classes.TreeViewControlHelper.CreateCheckTemplate(status, this.Header_Checked);
        }

        /// <summary>
        /// Ticks or clears Select on every row of dtTemp and then rebinds the grid. After this the
        /// header is ticked whenever dtTemp has any rows, whatever status was passed.
        /// </summary>
        protected void SetControlCheckStatus(bool status)
        {
            try
            {
                this.Cursor = Cursors.Wait;

                if (status)
                {
                    int cnt = 0;
                    foreach (DataRow dr in dtTemp.Rows)
                    {
                        if (clsCommon.ToBoolean(dr["Select"]))
                        {
                            cnt++;
                        }
                    }
                    foreach (DataRow dr in dtTemp.Rows)
                    {
                        if (!clsCommon.ToBoolean(dr["Select"]))
                        {
                            cnt++;
                            dr["Select"] = true;
                        }
                    }
                }
                else
                {
                    foreach (DataRow dr in dtTemp.Rows)
                    {
                        dr["Select"] = false;
                    }
                }
                // The header state depends only on whether dtTemp has rows.
                SetHeaderChecked(dtTemp.Rows.Count == 0 ? false : true);
                grdRecipient.ItemsSource = dtTemp;
                grdRecipient.RefreshData();
            }
            catch
            {
            }
            // Runs after the try/catch, so the cursor is reset even when an exception was
            // swallowed.
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Saves the selection: clears every assignment for the priority, inserts each ticked user
        /// and collects them in dt, then writes audit entries. If the removal returns false,
        /// nothing is inserted and the dialog stays open. Any exception closes it with a false
        /// result.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Leaves without saving and without closing the dialog when the server configuration
            // has changed.
            if (MainWindow.IsServerConfigurationChange()) return;
          
            try
            {
                DataTable dt = new DataTable();
                dt.Columns.Clear();
                dt.Columns.Add("UserID");
                                
                if (lib.clsFuncs.RemoveSystemEventAlarmPushNotification(strPriority))
                {
                    // Reads through the grid's visible rows rather than the bound table, skipping
                    // group rows, so the grid's current filter and grouping decide which ticks are
                    // saved.
                    for (int i = 0; i <= grdRecipient.VisibleRowCount - 1; i++)
                    {
                        int rowHandle = grdRecipient.GetRowHandleByVisibleIndex(i);
                        if (!grdRecipient.IsGroupRowHandle(rowHandle))
                        {
                            bool isSelect = clsCommon.ToBoolean(grdRecipient.GetCellValue(rowHandle, "Select"));
                            if (isSelect)
                            {
                                string recipientCode = grdRecipient.GetCellDisplayText(rowHandle, "UserID"); //user ID
                                string Remark = grdRecipient.GetCellDisplayText(rowHandle, "Remark");

                                // A ticked row with an empty UserID display text is skipped.
                                if (recipientCode != "" && !String.IsNullOrEmpty(recipientCode))
                                {
                                    lib.clsFuncs.InsertSystemEventAlarmPushNotification(strPriority, recipientCode);
                                    dt.Rows.Add(new string[] { recipientCode });

                                    // An ADD audit entry is written only when the UserID has no
                                    // row in dtDefault.
                                    DataRow[] dv = dtDefault.Select("UserID = '" + recipientCode + "'");
                                    if (dv.Length == 0)
                                        lib.clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.SendAlarmPush_Tag.ToString(), Properties.Resources.SendAlarmPush_Tag, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Properties.Resources.ADD_Tag, Properties.Resources.UserPriorityID + strPriority, Properties.Resources.UserID_Tag, Remark, "", Properties.Resources.NewValue_Tag);
                                }
                            }
                        }
                    }
                    // In the reduced view, selected rows of the saved full table that have an
                    // empty MobileToken are inserted as well.
                    if (rdbRegisteredUser.IsChecked == true)
                    {
                        foreach (DataRow dv in dtViewOnly.Rows)
                        {
                            if (dv["MobileToken"].ToString() == "")
                            {
                                if (AppLib.lib.clsCommon.ToBoolean(dv["Select"].ToString()))
                                {
                                    lib.clsFuncs.InsertSystemEventAlarmPushNotification(strPriority, dv["UserID"].ToString());
                                    dt.Rows.Add(new string[] { dv["UserID"].ToString() });

                                    DataRow[] dr = dtDefault.Select("UserID = '" + dv["UserID"].ToString() + "'");
                                    if (dr.Length == 0)
                                        lib.clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.SendAlarmPush_Tag.ToString(), Properties.Resources.SendAlarmPush_Tag, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Properties.Resources.ADD_Tag, Properties.Resources.UserPriorityID + strPriority, Properties.Resources.UserID_Tag, dv["Remark"].ToString(), "", Properties.Resources.NewValue_Tag);
                                }
                            }
                        }
                    }

                    // A DELETE audit entry is written for each user in dtDefault whose UserID was
                    // not collected in dt during this save.
                    foreach (DataRow dr in dtDefault.Rows)
                    {
                        DataRow[] dv = dt.Select("UserID = '" + dr["UserID"].ToString() + "'");
                        if (dv.Length == 0)
                        {
                            // dr[1] is the UserID column of dtDefault.
                            lib.clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.SendAlarmPush_Tag.ToString(), Properties.Resources.SendAlarmPush_Tag, AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), Properties.Resources.DELETE_Tag, Properties.Resources.UserPriorityID + strPriority, Properties.Resources.UserID_Tag, dr[1].ToString(), "", Properties.Resources.OldValue_Tag);
                        }
                    }
                    // Setting DialogResult closes the window and reports success to the caller.
                    DialogResult = true;
                }
            }
            catch
            {
                DialogResult = false;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Header check box handler: when the box reads ticked, every visible row is cleared and
        /// the grid selection removed; otherwise every row is ticked and all rows selected.
        /// </summary>
        private void Header_Checked(object sender, MouseButtonEventArgs e)
        {
            DevExpress.Xpf.Editors.CheckEdit c = sender as DevExpress.Xpf.Editors.CheckEdit;
            if (c.IsChecked == true)
            {
                CheckAll_Checked(false);
                grdRecipient.UnselectAll();
            }
            else
            {
                CheckAll_Checked(true);
                grdRecipient.SelectAll();
            }
            // Commits any pending cell edit so the grid shows the new values.
            grdRecipient.View.CommitEditing();
            grdRecipient.Focus();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            SetViewFlag();
        }

        /// <summary>
        /// Counts ticked visible rows and sets their Flag cell, then ticks the header only if that
        /// count equals VisibleRowCount. VisibleRowCount includes group rows, which are never
        /// counted here.
        /// </summary>
        protected void SetViewFlag()
        {
            try
            {
                int count = 0;
                for (int i = 0; i <= grdRecipient.VisibleRowCount - 1; i++)
                {
                    int rowHandle = grdRecipient.GetRowHandleByVisibleIndex(i);
                    if (!grdRecipient.IsGroupRowHandle(rowHandle))
                    {
                        bool isSelected = clsCommon.ToBoolean(grdRecipient.GetCellValue(rowHandle, "Select"));
                        if (isSelected)
                        {
                            count++;
                            grdRecipient.SetCellValue(rowHandle, "Flag", true);
                            grdRecipient.View.CommitEditing();
                        }
                    }
                }

                if (count == grdRecipient.VisibleRowCount)
                {
                    SetViewHeaderChecked(true);
                }
                else
                {
                    SetViewHeaderChecked(false);
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "wSMSInbox.xaml.cs - CheckBox_Click", "Exception met when setting header check box.", ex.ToString());

            }
        }

        /// <summary>
        /// Same template swap as SetHeaderChecked, but an exception is logged instead of
        /// propagating.
        /// </summary>
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                grdRecipient.Columns[0].HeaderTemplate = Ingress.Classes.TreeViewControlHelper.CreateCheckTemplate(status, this.Header_Checked);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "wSMSInbox.xaml.cs - SetViewHeaderChecked", "Exception met when setting header check box.", ex.ToString());
            }
        }

        private void CheckAll_Checked(bool check)
        {
            // Wraps the cell updates in a data update so the grid refreshes once at the end. The
            // finally block makes sure EndDataUpdate runs even after an error.
            grdRecipient.BeginDataUpdate();
            try
            {
                for (int i = 0; i <= grdRecipient.VisibleRowCount - 1; i++)
                {
                    int rowHandle = grdRecipient.GetRowHandleByVisibleIndex(i);
                    if (!grdRecipient.IsGroupRowHandle(rowHandle))
                    {
                        grdRecipient.SetCellValue(rowHandle, "Select", check);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "wInbox.xaml.cs - CheckAll_Checked", "Exception met when checking all check box.", ex.ToString());
            }
            finally
            {
                grdRecipient.EndDataUpdate();
            }
        }

        /// <summary>
        /// Handles both radio buttons. After the ignored first call, each call rebuilds the grid
        /// from whatever table it is showing at that moment.
        /// </summary>
        private void rdb_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (blnSaved)
                {
                    blnSaved = false;
                    return;
                }

                // dt is the table bound before the switch, which carries the user's current ticks.
                DataTable dt = grdRecipient.ItemsSource as DataTable;

                if (rdbAllUser.IsChecked == true)
                {
                    LoadDefault(dt);
                }
                else
                {
                    // The full table is kept before the filtered copy replaces it in the grid, so
                    // switching back can restore it.
                    dtViewOnly = dt;
                    LoadDefault(dt);
                }
            }
            catch
            {
            }
        }
    }
}
