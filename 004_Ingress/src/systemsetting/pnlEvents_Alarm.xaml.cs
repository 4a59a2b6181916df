/*
 * A settings panel that edits how one of five event priorities behaves: which ingress and access
 * events belong to it, whether it plays a sound and how often, whether it sends email or push
 * notifications, and which highlight color it uses. LoadUI builds the translated texts and combo
 * lists, then LoadDefault reads the stored priority row and its assigned events into the controls
 * and the grid. Edit, Add, Delete and Cancel change only the panel and its in-memory grid table.
 * Apply runs StoreAlarmInfo, which rewrites the event list through StoreEvent, writes changed
 * detail columns through StoreEventDetails, records audit trail entries and refreshes shared state
 * held by MainWindow. The grid's Checked column, isEditMode and lastKey link the header checkbox,
 * row checkbox, mouse and key handlers.
 */
using AppLib.IngressLib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib;
using AppLib.lib;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using Ingress.reports.popup;
using AppLib.Data;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlEvents_Alarm.xaml
    /// </summary>
    public partial class pnlEvents_Alarm : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Passed into the wEventType dialog and taken back from it when the dialog returns true;
        /// LoadDefault resets both to false.
        /// </summary>
        bool isAllEventIngressus;
        bool isAllEventStand;
        /// <summary>
        /// True only between Edit and Apply, Cancel or a priority change; the row-check and grid
        /// mouse handlers do nothing while it is false.
        /// </summary>
        bool isEditMode;
        /// <summary>
        /// Language code the labels and combo lists were last built for; LoadUI rebuilds them only
        /// when SystemSettings.LanguageCode differs from it.
        /// </summary>
        string currentLanguageCode;
        /// <summary>
        /// Stored settings of the selected priority as read by LoadDefault; StoreEventDetails
        /// compares the controls against Rows[0] to decide which columns to update and which old
        /// value to write into the audit trail, so it must hold at least one row before Apply.
        /// </summary>
        DataTable dtPriorityDetails;
        /// <summary>
        /// Recreated by every LoadUI call with one int column; RemoveEvents appends the EventID of
        /// each checked row it drops from the grid.
        /// </summary>
        public DataTable dTableRemove;
        /// <summary>
        /// Name of the key last pressed over the grid, or empty once a key is released;
        /// grdEvent_MouseDown reads it to choose between toggling one row and checking the
        /// selection.
        /// </summary>
        string lastKey;
        public pnlEvents_Alarm()
        {
            isAllEventIngressus = false;
            isAllEventStand = false;
            isEditMode = false;
            dtPriorityDetails = null;
            lastKey = string.Empty;
            currentLanguageCode = "";
            InitializeComponent();
        }
        /// <summary>
        /// Fills the priority combo with five entries and the color combo with ten.
        /// GetSelectedPriority turns the combo position into the priority number, so entry order
        /// decides which priority is loaded. Color position doubles as the stored ColorID:
        /// SetDowndownColorSelectedItem selects by ID as an index and StoreEventDetails saves
        /// SelectedIndex, so this order must match GetGridColorBuColorID and GetColorDescription.
        /// Any exception is swallowed and leaves the combos partly filled.
        /// </summary>
        protected void LoadDropdownlist()
        {
            try
            {
                // Translated once and reused so the items, SelectedItem and Text all hold exactly
                // the same string.
                string selectText = clsFuncs.PopulateMultilangual("Select");

                cboPriority.Items.Clear();
                cboPriority.Items.Add(selectText + " " + "1");
                cboPriority.Items.Add(selectText + " " + "2");
                cboPriority.Items.Add(selectText + " " + "3");
                cboPriority.Items.Add(selectText + " " + "4");
                cboPriority.Items.Add(selectText + " " + "5");
                // Starts on the first entry, which GetSelectedPriority reports as "1".
                cboPriority.SelectedItem = selectText + " " + "1";
                cboPriority.Text = selectText + " " + "1";

                // Color
                cboColor.Items.Clear();
                // Position 0, with a null brush, stands for ColorID 0 (no color); Grey through Red
                // follow as IDs 1 to 9.
                cboColor.Items.Add(GetColorItem("None", null));
                cboColor.Items.Add(GetColorItem("Grey", Brushes.LightGray));
                cboColor.Items.Add(GetColorItem("Purple", Brushes.Violet));
                cboColor.Items.Add(GetColorItem("Mint", Brushes.SkyBlue));
                cboColor.Items.Add(GetColorItem("Blue", Brushes.Blue));
                cboColor.Items.Add(GetColorItem("Cyan", Brushes.LightGreen));
                cboColor.Items.Add(GetColorItem("Green", Brushes.Green));
                cboColor.Items.Add(GetColorItem("Amber", Brushes.Yellow));
                cboColor.Items.Add(GetColorItem("Orange", Brushes.Orange));
                cboColor.Items.Add(GetColorItem("Red", Brushes.Red));
            }
            catch
            {

            }

        }

        /// <summary>
        /// Entry point that prepares the panel each time it is shown. Text and combo items are
        /// rebuilt only after a language change, while the removal table, sound list, stored data
        /// and view mode are reset on every call. Edit is enabled only if the user holds the Alarm
        /// system-settings privilege.
        /// </summary>
        public void LoadUI()
        {
            if (currentLanguageCode != SystemSettings.LanguageCode)
            {
                // Translation runs before LoadDropdownlist because both texts and combo items come
                // from the current language.
                PopulateMultilangual();
                currentLanguageCode = SystemSettings.LanguageCode;
                // Rebuilding the priority combo also moves the selection back to the first
                // priority.
                LoadDropdownlist();
            }
            dTableRemove = new DataTable();
            dTableRemove.Columns.Add("AlarmEventTypeID", typeof(int));
            // The sound list is filled before LoadDefault so the stored sound name can be found
            // among its items.
            LoadDropdownlistSound();
            LoadDefault();
            SetControlEnableState(false);
            isEditMode = false;
            btnEdit.IsEnabled = UserPrivilege.SystemSettings.Alarm;
        }

        /// <summary>
        /// Lists each system media name from the first column of the media table, trimmed, then
        /// clears the selection so no sound shows until LoadDefault sets one.
        /// </summary>
        protected void LoadDropdownlistSound()
        {
            cboProgramSound.Items.Clear();
            using (DataTable tableMedia = clsFuncs.GetAllSystemMediaName())
            {
                foreach (DataRow dr in tableMedia.Rows)
                {
                    cboProgramSound.Items.Add(dr[0].ToString().Trim());
                }
            }
            cboProgramSound.Text = "";
            cboProgramSound.SelectedItem = "";
        }

        /// <summary>
        /// Applies the translated text to grid headers, labels, checkbox captions and buttons;
        /// Apply, Edit and Cancel use fixed labels from clsLanguage instead of a lookup.
        /// </summary>
        protected void PopulateMultilangual()
        {
            (EventName).Header = clsFuncs.PopulateMultilangual("Event Type");
            (grcNo).Header = clsFuncs.PopulateMultilangual("No.");

            lblSelectPriority.Text = clsFuncs.PopulateMultilangual("Select Priority");
            lblDesc.Text = clsFuncs.PopulateMultilangual("Description");
            lblPlayCount.Text = clsFuncs.PopulateMultilangual("Play Count");
            // Two separately translated sentences joined by a newline so each shows on its own
            // line.
            lblPlayCountDesc.Text = clsFuncs.PopulateMultilangual("This event will play the alarm until the allocate number.") + "\n" + clsFuncs.PopulateMultilangual("Set 0 for playing an alarm continuously.");
            // The color description is shown as a tooltip rather than as label text.
            lblShowColorDesc.ToolTip = CreateToolTip(clsFuncs.PopulateMultilangual("Choose this button to present the event in Event View interface after Ingress software is started."));

            // checkbox
            chkProgramSound.Content = clsFuncs.PopulateMultilangual("Program Sound");
            chkSendEmail.Content = clsFuncs.PopulateMultilangual("Send Email");
            chkSendPushNotification.Content = clsFuncs.PopulateMultilangual("Send Push Notification");
            chkShowColor.Content = clsFuncs.PopulateMultilangual("Show Color");

            // The Add and Delete captions are translated here; their visibility is set by
            // SetControlEnableState.
            btnAdd.Content = clsFuncs.PopulateMultilangual("Add Event");
            btnDelete.Content = clsFuncs.PopulateMultilangual("Delete Event");

            #region ************************************************************* Misc Section ***********************************
            btnApply.Content = clsLanguage.Label_Apply;
            btnEdit.Content = clsLanguage.Label_Edit;
            btnCancel.Content = clsLanguage.Label_Cancel;

            #endregion ************************************************************* Misc Section ***********************************
        }

        /// <summary>
        /// Loads the selected priority from storage: details go into the sound, play count, email,
        /// push and color controls, and its ingress and access events go into a freshly built grid
        /// table. Any exception is swallowed, so controls can keep values from a previous priority.
        /// </summary>
        protected void LoadDefault()
        {
            // Get Color
            try
            {
                isAllEventIngressus = false;
                isAllEventStand = false;
                // Priority number as text, for example "1" for the first combo entry.
                string selectedIndex = GetSelectedPriority();
                if (selectedIndex != string.Empty)
                {
                    dtPriorityDetails = clsFuncs.GetSystemEventPriorityDetails(selectedIndex);
                    // If no detail row exists the controls keep their earlier values, but the grid
                    // below is still rebuilt.
                    if (dtPriorityDetails.Rows.Count > 0)
                    {
                        // An empty SoundID means no sound: the checkbox is cleared and the play
                        // count shown as 0; otherwise the ID is turned into a media name and the
                        // stored Loop value is shown as the play count.
                        if (dtPriorityDetails.Rows[0]["SoundID"].ToString().Trim() != "")
                        {
                            string soundName = clsFuncs.GetSystemMediaNameByID(dtPriorityDetails.Rows[0]["SoundID"].ToString().Trim());
                            cboProgramSound.Text = soundName;
                            cboProgramSound.SelectedItem = soundName;
                            chkProgramSound.IsChecked = true;
                            txtPlayCount.Text = dtPriorityDetails.Rows[0]["Loop"].ToString().Trim();
                        }
                        else
                        {
                            txtPlayCount.Text = "0";
                            chkProgramSound.IsChecked = false;
                            cboProgramSound.Text = "";
                            cboProgramSound.SelectedItem = "";
                        }
                        // Email and push flags count as on only when the stored text is exactly
                        // "1".
                        if (dtPriorityDetails.Rows[0]["EC2MailReceiver"].ToString().Trim() == "1")
                        {
                            chkSendEmail.IsChecked = true;
                        }
                        else
                        {
                            chkSendEmail.IsChecked = false;
                        }
                        if (dtPriorityDetails.Rows[0]["PushNotification"].ToString().Trim() == "1")
                        {
                            chkSendPushNotification.IsChecked = true;
                        }
                        else
                        {
                            chkSendPushNotification.IsChecked = false;
                        }
                        // The stored ColorID is applied as a position in the color combo, see
                        // SetDowndownColorSelectedItem.
                        SetDowndownColorSelectedItem(dtPriorityDetails.Rows[0]["ColorID"].ToString().Trim());
                    }

                    #region **************** Grid View ****************

                    // Grid schema; AddEvent and RemoveEvents build the same five columns, and
                    // StoreEvent, AddEvent and RemoveEvents read grid cells by these names.
                    DataTable dt = new DataTable();
                    dt.Columns.Add("No", typeof(int));
                    dt.Columns.Add("EventType", typeof(string));//Event Type
                    dt.Columns.Add("EventID", typeof(int));
                    dt.Columns.Add("EventName", typeof(string));
                    dt.Columns.Add("Checked", typeof(bool));

                    DataRow dr;
                    // Ingress events are added first and access events after them, with No running
                    // on across both, so three ingress and two access rows are numbered 1 to 5.
                    using (DataTable tbIngress = clsFuncs.GetSystemEventPriorityEventType(selectedIndex, 1)) // 1 for TableEventIngress
                    {
                        if (tbIngress.Rows.Count > 0)
                        {
                            foreach (DataRow drIngress in tbIngress.Rows)
                            {
                                dr = dt.NewRow();
                                dr["No"] = dt.Rows.Count + 1;
                                // The EventType text "Ingress" or "Access" is what AddEvent and
                                // GetEventDesc test, and StoreEvent passes it on when storing the
                                // event.
                                dr["EventType"] = "Ingress"; // Ingress
                                // Column 0 of the source row is taken as the event ID and column 1
                                // as its name.
                                dr["EventID"] = Convert.ToInt32(drIngress[0]);
                                dr["EventName"] = drIngress[1].ToString();
                                dr["Checked"] = false;
                                dt.Rows.Add(dr);
                            }
                        }
                    }

                    using (DataTable tbStand = clsFuncs.GetSystemEventPriorityEventType(selectedIndex, 0)) // 0 for TableEventStand
                    {
                        if (tbStand.Rows.Count > 0)
                        {
                            foreach (DataRow drStand in tbStand.Rows)
                            {
                                dr = dt.NewRow();
                                dr["No"] = dt.Rows.Count + 1;
                                dr["EventType"] = "Access"; //Stand Alone
                                dr["EventID"] = Convert.ToInt32(drStand[0]);
                                dr["EventName"] = drStand[1].ToString();
                                dr["Checked"] = false;
                                dt.Rows.Add(dr);
                            }
                        }
                    }

                    // Change language
                    clsFuncs.PopulateMultilangual_DataTable(dt, "EventName");

                    #endregion
                    // The new table is swapped in inside a data update, selection is cleared and
                    // pending edits committed; the header checkbox is reset because every new row
                    // starts unchecked.
                    grdEvent.BeginDataUpdate();
                    grdEvent.UnselectAll();
                    grdEvent.ItemsSource = dt;
                    grdEvent.EndDataUpdate();
                    grdEvent.View.CommitEditing();
                    SetViewHeaderChecked(false);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Turns a stored ColorID into a color combo position: "3" selects the fourth item, Mint.
        /// ID 0 also clears Show Color. An ID outside the ten items, or any other exception, is
        /// swallowed and leaves the selection as it was.
        /// </summary>
        protected void SetDowndownColorSelectedItem(string colorID)
        {
            try
            {
                int index = clsCommon.ToInt(colorID);
                chkShowColor.IsChecked = (index == 0 ? false : true);
                var item = cboColor.Items;
                ((DevExpress.Xpf.Editors.ComboBoxEditItem)item[index]).IsSelected = true;
                cboColor.SelectedItem = item[index];
                cboColor.SelectedIndex = index;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Maps a ColorID to the brush used for that color in LoadDropdownlist, for example 3
        /// (Mint) gives SkyBlue and 5 (Cyan) gives LightGreen. ID 0, any unknown ID and any
        /// exception give null.
        /// </summary>
        protected System.Windows.Media.SolidColorBrush GetGridColorBuColorID(string colorID)
        {
            try
            {
                switch (clsCommon.ToInt(colorID))
                {
                    case 0: // None - NULL
                        return null;
                    case 1: // Grey
                        return Brushes.LightGray;
                    case 2: // Purple
                        return Brushes.Violet;
                    case 3: // Mint
                        return Brushes.SkyBlue;
                    case 4: // Blue
                        return Brushes.Blue;
                    case 5: // Cyan
                        return Brushes.LightGreen;
                    case 6: // Green
                        return Brushes.Green;
                    case 7: // Amber
                        return Brushes.Yellow;
                    case 8: // Orange
                        return Brushes.Orange;
                    case 9: // Red
                        return Brushes.Red;
                    default:
                        return null;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Handles Apply. An empty grid first asks for confirmation, and anything but Yes returns
        /// false with nothing written. The event list is written before the details, and because of
        /// &amp;&amp; the details are skipped when StoreEvent fails, although StoreEvent may
        /// already have changed the stored list. On success the shared background colors,
        /// last-viewed event IDs and event sounds are refreshed. The cursor is reset on each return
        /// path.
        /// </summary>
        public bool StoreAlarmInfo()
        {
            try
            {

                if (grdEvent.VisibleRowCount == 0)
                {
                    var resultOption = MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsConst.Msg_NoEventProceed), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);

                    // Only Yes lets an empty event list be saved, which removes every event from
                    // this priority.
                    if (resultOption == MessageBoxResult.Yes)
                    {
                    }
                    else
                    {
                        return false;
                    }
                }
                Cursor = System.Windows.Input.Cursors.Wait;
                string priority = GetSelectedPriority();
                if (StoreEvent(priority) && StoreEventDetails(priority))
                {
                    // These refreshes run only after both writes succeed, so MainWindow picks up
                    // the new colors and sounds.
                    ReloadListGridBackgroundColor();
                    UpdateLastEventViewID();
                    MainWindow.InitializeEventsSound(); //re-load event sound (when save event prioritiy)
                    Cursor = System.Windows.Input.Cursors.Arrow;
                    return true;
                }

                Cursor = System.Windows.Input.Cursors.Arrow;
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Error on storing alarm settings."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
                return false;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("pnlEvents_Alarm", "StoreAlarmInfo", "Error on storing alarm settings", ex.ToString());
                Cursor = System.Windows.Input.Cursors.Arrow;
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Error on storing alarm settings."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
                return false;
            }
        }

        /// <summary>
        /// Combo position 0 to 4 becomes "1" to "5"; with no selection (-1) the result is "0".
        /// </summary>
        protected string GetSelectedPriority()
        {
            return (cboPriority.SelectedIndex + 1).ToString();
        }

        /// <summary>
        /// Rewrites the stored events of a priority from the grid and audits the difference. It
        /// snapshots the current assignments, deletes them all, inserts each grid row whose event
        /// is unassigned or already in this priority, reads the list back and compares it with the
        /// snapshot: rows only in the snapshot are logged as deleted, rows only in the new list as
        /// added. Returns false only when the initial removal fails.
        /// </summary>
        protected bool StoreEvent(string priority)
        {
            // Both event type tables serve only as lookups for audit descriptions in GetEventDesc.
            using (DataTable dtStand = clsFuncs.GetAllEventType(0))
            {
                using (DataTable dtIngress = clsFuncs.GetAllEventType(1))
                {
                    //for easily compare
                    using (DataTable dtStoreEventIngress = clsFuncs.GetAllSystemAlarmEventType(priority))
                    {
                        // If the removal fails nothing is inserted and false is returned.
                        if (clsFuncs.RemoveSystemEventPriorityEventType(priority))
                        {
                            // Walks visible rows and skips group rows, so only data rows are
                            // stored.
                            for (int index = 0; index <= this.grdEvent.VisibleRowCount - 1; index++)
                            {
                                int rowHandle = this.grdEvent.GetRowHandleByVisibleIndex(index);
                                if (!this.grdEvent.IsGroupRowHandle(rowHandle))
                                {
                                    string strEvent = grdEvent.GetCellDisplayText(rowHandle, "EventID");
                                    string strColor = grdEvent.GetCellDisplayText(rowHandle, "ColorID");
                                    string eventType = grdEvent.GetCellDisplayText(rowHandle, "EventType");
                                    // Rows with no event ID or no type are not stored.
                                    if (!string.IsNullOrEmpty(strEvent) && !string.IsNullOrEmpty(eventType))
                                    {
                                        //insert if not exists
                                        string tempPriority = clsFuncs.GetEventPriority(eventType, strEvent);
                                        // An event that GetEventPriority reports under another
                                        // priority is skipped and stays there: saving priority "2"
                                        // with an event stored under "3" inserts nothing for it.
                                        if (tempPriority == string.Empty || tempPriority.Trim() == priority.Trim())
                                        {
                                            clsFuncs.InsertSystemEventPriorityEventType(priority, strEvent, eventType);
                                        }
                                    }
                                }
                            }

                            // Read back after the inserts, so it holds only rows that actually got
                            // stored.
                            using (DataTable dtAllEventIngress = clsFuncs.GetAllSystemAlarmEventType(priority))
                            {
                                //remove
                                foreach (DataRow dr1 in dtStoreEventIngress.Rows)
                                {
                                    bool exist = false;
                                    foreach (DataRow dr2 in dtAllEventIngress.Rows)
                                    {
                                        // Rows match on both column 0 and column 1; GetEventDesc
                                        // below takes column 0 as the type and column 1 as the
                                        // event ID.
                                        if (dr2[1].ToString() == dr1[1].ToString() && dr2[0].ToString() == dr1[0].ToString())
                                        {
                                            exist = true;
                                            // The matched row is deleted and accepted so it leaves
                                            // the table, and the loop breaks after the first
                                            // match, pairing duplicates one for one; whatever
                                            // remains afterwards counts as newly added.
                                            dr2.Delete();
                                            dr2.AcceptChanges();
                                            break;
                                        }
                                    }

                                    // A snapshot row with no match was dropped from this priority
                                    // and is audited with code 9033; the second element of the
                                    // selected tree node's Tag and the priority caption go into
                                    // the entry.
                                    if (!exist)
                                        clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.SystemSetting.ToString(), "9033", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString()
                                    , "Event Priority", ((ComboBoxEdit)cboPriority).SelectedItem.ToString(), "Event", GetEventDesc(dtStand, dtIngress, dr1[0].ToString(), dr1[1].ToString())
                                    , "", "Event Priority Deleted");

                                }


                                // Rows still left in the re-read list were not in the snapshot and
                                // are audited as additions with code 9032.
                                foreach (DataRow dr1 in dtAllEventIngress.Rows)
                                {
                                    clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.SystemSetting.ToString(), "9032", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString()
                                    , "Event Priority", ((ComboBoxEdit)cboPriority).SelectedItem.ToString(), "Event", GetEventDesc(dtStand, dtIngress, dr1[0].ToString(), dr1[1].ToString())
                                    , "", "Event Priority Added");


                                }
                            }

                            return true;
                        }
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// Writes each detail setting that differs from dtPriorityDetails.Rows[0], auditing each
        /// change with code 9031, in the order sound and play count, email, push notification,
        /// color. It returns false at the first failed update, leaving earlier updates stored.
        /// Rows[0] must exist; an empty table throws into StoreAlarmInfo's handler.
        /// </summary>
        protected bool StoreEventDetails(string priority)
        {
            // Sound counts as on only when the box is checked and a non-empty name is selected;
            // otherwise the else branch treats it as off.
            if (chkProgramSound.IsChecked == true && ((ComboBoxEdit)cboProgramSound).SelectedItem != null
               && ((ComboBoxEdit)cboProgramSound).SelectedItem.ToString() != "")
            {
                // The chosen name is turned back into its media ID, the form in which SoundID is
                // stored and compared.
                string selectdSoundID = clsFuncs.GetSystemMediaIDByName(((ComboBoxEdit)cboProgramSound).SelectedItem.ToString());
                if (dtPriorityDetails.Rows[0]["SoundID"].ToString() != selectdSoundID)
                {
                    if (clsFuncs.UpdateSystemEventPriority(priority, "SoundID", selectdSoundID))
                    {
                        clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.SystemSetting.ToString(), "9031", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString()
                        , "Event Priority", ((ComboBoxEdit)cboPriority).SelectedItem.ToString(), "Program Sound", clsFuncs.GetSystemMediaNameByID(dtPriorityDetails.Rows[0]["SoundID"].ToString())
                        , ((ComboBoxEdit)cboProgramSound).SelectedItem.ToString(), "Event Priority Modified");
                    }
                    else
                    {
                        return false;
                    }
                }
                // Play count is compared as an integer and updated independently of whether the
                // sound itself changed.
                int selectPlayCount = clsCommon.ToInt(txtPlayCount.Text.Trim());
                if (clsCommon.ToInt(dtPriorityDetails.Rows[0]["Loop"].ToString()) != selectPlayCount)
                {
                    if (clsFuncs.UpdateSystemEventPriority(priority, "Loop", selectPlayCount.ToString()))
                    {
                        clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.SystemSetting.ToString(), "9031", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString()
                        , "Event Priority", ((ComboBoxEdit)cboPriority).SelectedItem.ToString(), "Play Count", dtPriorityDetails.Rows[0]["Loop"].ToString()
                        , selectPlayCount.ToString(), "Event Priority Modified");
                    }
                    else
                    {
                        return false;
                    }
                }

            }
            else
            {
                // With sound off, both SoundID and Loop are reset to "0", and only when the stored
                // SoundID is not already "0"; each reset gets its own audit entry.
                if (dtPriorityDetails.Rows[0]["SoundID"].ToString() != "0")
                {
                    if (clsFuncs.UpdateSystemEventPriority(priority, "SoundID", "0"))
                    {
                        clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.SystemSetting.ToString(), "9031", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString()
                        , "Event Priority", ((ComboBoxEdit)cboPriority).SelectedItem.ToString(), "Program Sound", clsFuncs.GetSystemMediaNameByID(dtPriorityDetails.Rows[0]["SoundID"].ToString())
                        , "", "Event Priority Modified");
                    }
                    else
                    {
                        return false;
                    }
                    if (clsFuncs.UpdateSystemEventPriority(priority, "Loop", "0"))
                    {
                        clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.SystemSetting.ToString(), "9031", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString()
                        , "Event Priority", ((ComboBoxEdit)cboPriority).SelectedItem.ToString(), "Play Count", dtPriorityDetails.Rows[0]["Loop"].ToString()
                        , "0", "Event Priority Modified");
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // email
            if (chkSendEmail.IsChecked == true)
            {
                // Only a stored "0" is changed to "1"; any other stored text leaves the column
                // untouched.
                if (dtPriorityDetails.Rows[0]["EC2MailReceiver"].ToString() == "0")
                {
                    if (clsFuncs.UpdateSystemEventPriority(priority, "EC2MailReceiver", "1"))
                    {
                        clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.SystemSetting.ToString(), "9031", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString()
                        , "Event Priority", ((ComboBoxEdit)cboPriority).SelectedItem.ToString(), "Email", "", "", "Event Priority Modified");
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                // Mirror of the case above: only a stored "1" is changed to "0".
                if (dtPriorityDetails.Rows[0]["EC2MailReceiver"].ToString() == "1")
                {
                    if (clsFuncs.UpdateSystemEventPriority(priority, "EC2MailReceiver", "0"))
                    {
                        clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.SystemSetting.ToString(), "9031", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString()
                        , "Event Priority", ((ComboBoxEdit)cboPriority).SelectedItem.ToString(), "Email", "", "", "Event Priority Modified");
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // push notification
            if (chkSendPushNotification.IsChecked == true)
            {
                if (dtPriorityDetails.Rows[0]["PushNotification"].ToString() == "0")
                {
                    if (clsFuncs.UpdateSystemEventPriority(priority, "PushNotification", "1"))
                    {
                        clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.SystemSetting.ToString(), "9031", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString()
                        , "Event Priority", ((ComboBoxEdit)cboPriority).SelectedItem.ToString(), "Push Notification", "", "", "Event Priority Modified");
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                if (dtPriorityDetails.Rows[0]["PushNotification"].ToString() == "1")
                {
                    if (clsFuncs.UpdateSystemEventPriority(priority, "PushNotification", "0"))
                    {
                        clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.SystemSetting.ToString(), "9031", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString()
                        , "Event Priority", ((ComboBoxEdit)cboPriority).SelectedItem.ToString(), "Push Notification", "", "", "Event Priority Modified");
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            //program color
            if (chkShowColor.IsChecked == true)
            {
                // ColorID is compared as the text of the combo position: stored "3" with position
                // 5 selected writes "5" and audits Mint to Cyan.
                if (dtPriorityDetails.Rows[0]["ColorID"].ToString() != ((ComboBoxEdit)cboColor).SelectedIndex.ToString())
                {
                    if (clsFuncs.UpdateSystemEventPriority(priority, "ColorID", ((ComboBoxEdit)cboColor).SelectedIndex.ToString()))
                    {
                        clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.SystemSetting.ToString(), "9031", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString()
                        , "Event Priority", ((ComboBoxEdit)cboPriority).SelectedItem.ToString(), "Program Color", GetColorDescription(dtPriorityDetails.Rows[0]["ColorID"].ToString()), GetColorDescription(((ComboBoxEdit)cboColor).SelectedIndex.ToString()), "Event Priority Modified");
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else if (dtPriorityDetails.Rows[0]["ColorID"].ToString() != "0")
            {
                if (clsFuncs.UpdateSystemEventPriority(priority, "ColorID", "0"))
                {
                    clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.SystemSetting.ToString(), "9031", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString()
                    , "Event Priority", ((ComboBoxEdit)cboPriority).SelectedItem.ToString(), "Program Color", GetColorDescription(dtPriorityDetails.Rows[0]["ColorID"].ToString()), "", "Event Priority Modified");
                }
                else
                {
                    return false;
                }
            }

            // Reached when every needed update succeeded or nothing differed.
            return true;
        }

        /// <summary>
        /// Looks up an event name for audit text. deviceType "Ingress" searches the ingress table;
        /// any other value searches the stand table. The ID is compared as a quoted string in a
        /// DataTable.Select filter, and column 1 of the first match is returned, or "" when none
        /// matches. For ("Access", "12") it searches dtStand for EventID '12'.
        /// </summary>
        protected string GetEventDesc(DataTable dtStand, DataTable dtIngress, string deviceType, string eventID)
        {
            if (deviceType == "Ingress")
            {
                DataRow[] foundIngress = dtIngress.Select("EventID ='" + eventID + "'");
                if (foundIngress.Length > 0)
                    return foundIngress[0][1].ToString();
                else
                    return "";
            }
            else
            {

                DataRow[] foundStand = dtStand.Select("EventID ='" + eventID + "'");
                if (foundStand.Length > 0)
                    return foundStand[0][1].ToString();
                else
                    return "";
            }

        }

        /// <summary>
        /// Collects the grid's events into two dictionaries keyed by EventID and opens the
        /// wEventType dialog with them, the all-event flags and the priority number. On OK the grid
        /// is replaced entirely by the dialog's lists, ingress first. A duplicate EventID within
        /// one type makes Dictionary.Add throw, which is logged and leaves the grid unchanged.
        /// </summary>
        public void AddEvent()
        {
            try
            {

                DataRow dr;
                Dictionary<string, string> ingressus = new Dictionary<string, string>();
                Dictionary<string, string> standalone = new Dictionary<string, string>();
                DataTable dt = new DataTable();
                if (grdEvent.VisibleRowCount > 0)
                {
                    for (int index = 0; index <= this.grdEvent.VisibleRowCount - 1; index++)
                    {
                        int rowHandle = this.grdEvent.GetRowHandleByVisibleIndex(index);
                        if (!this.grdEvent.IsGroupRowHandle(rowHandle))
                        {
                            string eventTypeID = grdEvent.GetCellDisplayText(rowHandle, "EventType");
                            string eventName = grdEvent.GetCellDisplayText(rowHandle, "EventName");
                            string eventId = grdEvent.GetCellDisplayText(rowHandle, "EventID");

                            // Rows without a type or ID are left out of both dictionaries and so
                            // vanish from the grid if the dialog returns OK.
                            if (eventTypeID != null && eventTypeID != "" && eventId != null && eventId != "")
                            {
                                // "Ingress" rows go to the first dictionary, any other type such
                                // as "Access" to the second.
                                switch (eventTypeID)
                                {
                                    case "Ingress":
                                        ingressus.Add(eventId, eventName);
                                        break;
                                    default:
                                        standalone.Add(eventId, eventName);
                                        break;
                                }
                            }
                        }
                    }
                }

                wEventType window = new wEventType(ingressus, standalone, isAllEventIngressus, isAllEventStand, false, clsCommon.ToInt(GetSelectedPriority()));
                bool? result = window.ShowDialog();

                // On Cancel the grid is kept; the delete button state is still refreshed below.
                if (result == true)
                {
                    Cursor = Cursors.Wait;
                    isAllEventStand = window.AllEvent_Stand;
                    isAllEventIngressus = window.AllEvent_Ingressus;
                    ingressus = window.ListIngressus;
                    standalone = window.ListStandAlone;

                    dt = new DataTable();
                    dt.Columns.Add("No", typeof(int));
                    dt.Columns.Add("EventType", typeof(string));//Event Type
                    dt.Columns.Add("EventID", typeof(int));
                    dt.Columns.Add("EventName", typeof(string));
                    dt.Columns.Add("Checked", typeof(bool));

                    // No continues across both loops, so two ingress and three access events are
                    // numbered 1 to 5.
                    foreach (var s in ingressus)
                    {
                        dr = dt.NewRow();
                        dr["No"] = dt.Rows.Count + 1;
                        dr["EventType"] = "Ingress";
                        dr["EventID"] = Convert.ToInt32(s.Key);
                        dr["EventName"] = s.Value;
                        dr["Checked"] = false;
                        dt.Rows.Add(dr);

                    }

                    foreach (var s in standalone)
                    {
                        dr = dt.NewRow();
                        dr["No"] = dt.Rows.Count + 1;
                        dr["EventType"] = "Access"; // Stand Alone
                        dr["EventID"] = Convert.ToInt32(s.Key);
                        dr["EventName"] = s.Value;
                        dr["Checked"] = false;
                        dt.Rows.Add(dr);

                    }

                    // VisibleRowCount here still describes the old table, since the new one is
                    // assigned only afterwards.
                    if (grdEvent.VisibleRowCount == 0)
                    {
                        grdEvent.UnselectAll();
                        grdEvent.View.FocusedRowHandle = -1;
                    }
                    else
                    {
                        grdEvent.View.FocusedRowHandle = 0;
                        grdEvent.SelectItem(0);
                        // Header reset because every rebuilt row starts unchecked.
                        SetViewHeaderChecked(false);
                    }
                    grdEvent.BeginDataUpdate();
                    grdEvent.ItemsSource = dt;
                    grdEvent.EndDataUpdate();
                }

                UpdateDeleteButtonState();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("pnlEvents_Alarm", "AddEvent", "Error on adding events", ex.ToString());
            }
            // The cursor is restored after both success and a logged error.
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Translated color name for ColorID 1 to 9, used as the old and new values in audit
        /// entries. ID 0, any other value and any exception give "".
        /// </summary>
        protected string GetColorDescription(string index)
        {
            try
            {
                switch (clsCommon.ToInt(index))
                {
                    case 1: // Grey
                        return clsFuncs.PopulateMultilangual("Grey");
                    case 2: // Purple
                        return clsFuncs.PopulateMultilangual("Purple");
                    case 3: // Mint
                        return clsFuncs.PopulateMultilangual("Mint");
                    case 4: // Blue
                        return clsFuncs.PopulateMultilangual("Blue");
                    case 5: // Cyan
                        return clsFuncs.PopulateMultilangual("Cyan");
                    case 6: // Green
                        return clsFuncs.PopulateMultilangual("Green");
                    case 7: // Amber
                        return clsFuncs.PopulateMultilangual("Amber");
                    case 8: // Orange
                        return clsFuncs.PopulateMultilangual("Orange");
                    case 9: // Red
                        return clsFuncs.PopulateMultilangual("Red");
                    default:
                        return "";
                }
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Recomputes every entry of MainWindow.BackgroundColor through
        /// GetBackgroundColorBySystemMessageID so the new colors apply. The loop walks a copied
        /// list, so it can assign into the shared collection without iterating the collection it is
        /// changing. Errors are swallowed.
        /// </summary>
        protected void ReloadListGridBackgroundColor()
        {
            try
            {
                List<KeyValuePair<string, System.Windows.Media.SolidColorBrush>> tmpBackgroundColor = new List<KeyValuePair<string, System.Windows.Media.SolidColorBrush>>(MainWindow.BackgroundColor);
                foreach (var lsDiffDT in tmpBackgroundColor)
                {
                    MainWindow.BackgroundColor[lsDiffDT.Key] = GetBackgroundColorBySystemMessageID(lsDiffDT.Key);
                }
            }
            catch { }
        }

        /// <summary>
        /// Sets the last-viewed marker of five event tables to each table's current maximum log ID.
        /// An exception stops at that table and is swallowed, so later tables keep their old
        /// marker.
        /// </summary>
        protected void UpdateLastEventViewID()
        {
            try
            {
                clsFuncs.UpdateEventLastView(EventTable.TableEventAlarmProcessing, Function.GetEventLogMaxID(EventTable.TableEventAlarmProcessing));
                clsFuncs.UpdateEventLastView(EventTable.TableEventIngress, Function.GetEventLogMaxID(EventTable.TableEventIngress));
                clsFuncs.UpdateEventLastView(EventTable.TableEventStand, Function.GetEventLogMaxID(EventTable.TableEventStand));
                clsFuncs.UpdateEventLastView(EventTable.TableEventPerimeter, Function.GetEventLogMaxID(EventTable.TableEventPerimeter));
                clsFuncs.UpdateEventLastView(EventTable.TableEventFunctionKey, Function.GetEventLogMaxID(EventTable.TableEventFunctionKey));
            }
            catch { }
        }

        /// <summary>
        /// Rebuilds the grid from the unchecked rows, renumbered from 1, and records the EventID of
        /// each checked row in dTableRemove. Four rows with the second checked become three rows
        /// numbered 1 to 3. Nothing is stored; Apply later rewrites the stored list from whatever
        /// the grid holds.
        /// </summary>
        private void RemoveEvents()
        {
            DataTable dt = new DataTable();
            dt.Columns.Clear();
            dt.Columns.Add("No", typeof(int));
            dt.Columns.Add("EventType", typeof(string));
            dt.Columns.Add("EventID", typeof(int));
            dt.Columns.Add("EventName", typeof(string));
            dt.Columns.Add("Checked", typeof(bool));
            try
            {
                DataRow dr;
                for (int index = 0; index < grdEvent.VisibleRowCount; index++)
                {
                    int rowHandle = grdEvent.GetRowHandleByVisibleIndex(index);
                    if (!grdEvent.IsGroupRowHandle(rowHandle))
                    {
                        // A null Checked cell converts to false, so such rows are kept.
                        bool isChecked = Convert.ToBoolean(grdEvent.GetCellValue(rowHandle, "Checked"));
                        if (!isChecked)
                        {
                            dr = dt.NewRow();
                            dr["No"] = dt.Rows.Count + 1;
                            dr["EventType"] = grdEvent.GetCellDisplayText(rowHandle, "EventType").ToString();
                            dr["EventID"] = Convert.ToInt32(grdEvent.GetCellDisplayText(rowHandle, "EventID"));
                            dr["EventName"] = grdEvent.GetCellDisplayText(rowHandle, "EventName").ToString();
                            dr["Checked"] = false;
                            dt.Rows.Add(dr);
                        }
                        else
                        {
                            dr = dTableRemove.NewRow();
                            dr["AlarmEventTypeID"] = Convert.ToInt32(grdEvent.GetCellDisplayText(rowHandle, "EventID"));
                            dTableRemove.Rows.Add(dr);
                        }
                    }
                }
                // The header is reset only when no rows remain; otherwise it keeps its state.
                if (dt.Rows.Count == 0)
                {
                    SetViewHeaderChecked(false);
                }
                grdEvent.BeginDataUpdate();
                grdEvent.ItemsSource = dt;
                grdEvent.UnselectAll();
                grdEvent.EndDataUpdate();
                // Recomputed after the swap; with no checked rows left it disables Delete.
                UpdateDeleteButtonState();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "RemoveEvents", "Error on removing events", ex.ToString());
            }
        }

        /// <summary>
        /// true switches to edit mode and false to view mode. The priority combo is enabled only
        /// outside edit mode, and the state is also published through SystemSettings.IsEditState.
        /// In edit mode the sound combo, play count, color combo, email and push buttons follow
        /// their checkboxes, matching the Checked and Unchecked handlers; in view mode they are all
        /// disabled.
        /// </summary>
        protected void SetControlEnableState(bool state)
        {
            chkProgramSound.IsEnabled = state;
            chkSendEmail.IsEnabled = state;
            chkSendPushNotification.IsEnabled = state;
            cboPriority.IsEnabled = !state;
            lblPlayCount.IsEnabled = state;
            lblPlayCountDesc.IsEnabled = state;
            chkShowColor.IsEnabled = state;
            SystemSettings.IsEditState = state;
            if (state)
            {
                Select1.Visible = state;
                btnApply.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Visible;
                btnEdit.Visibility = Visibility.Hidden;
                btnAdd.Visibility = Visibility.Visible;
                btnDelete.Visibility = Visibility.Visible;
                cboProgramSound.IsEnabled = chkProgramSound.IsChecked.Value;
                btnSendEmail.IsEnabled = chkSendEmail.IsChecked.Value;
                cboColor.IsEnabled = chkShowColor.IsChecked.Value;
                btnSendPushNotification.IsEnabled = chkSendPushNotification.IsChecked.Value;
                txtPlayCount.IsEnabled = chkProgramSound.IsChecked.Value;
            }
            else
            {
                Select1.Visible = state;
                // Delete is disabled on leaving edit mode; btnEdit_Click recomputes it from the
                // checked rows.
                btnDelete.IsEnabled = false;
                btnApply.Visibility = Visibility.Hidden;
                btnCancel.Visibility = Visibility.Hidden;
                btnEdit.Visibility = Visibility.Visible;
                btnAdd.Visibility = Visibility.Hidden;
                btnDelete.Visibility = Visibility.Hidden;
                cboProgramSound.IsEnabled = false;
                btnSendEmail.IsEnabled = false;
                cboColor.IsEnabled = false;
                btnSendPushNotification.IsEnabled = false;
                txtPlayCount.IsEnabled = false;
            }
        }

        /// <summary>
        /// Counts checked visible data rows and sets the header checkbox only when that count
        /// equals VisibleRowCount and is not zero: four of four checked gives a checked header,
        /// three of four or an empty grid an unchecked one. Each checked row is written back as
        /// true and committed.
        /// </summary>
        protected void SetViewFlag()
        {
            int checkedCount = 0;
            try
            {
                for (int index = 0; index <= grdEvent.VisibleRowCount - 1; index++)
                {
                    int rowHandle = grdEvent.GetRowHandleByVisibleIndex(index);
                    if (!grdEvent.IsGroupRowHandle(rowHandle))
                    {
                        bool isChecked = clsCommon.ToBoolean(grdEvent.GetCellValue(rowHandle, "Checked"));
                        if (isChecked)
                        {
                            checkedCount++;
                            grdEvent.SetCellValue(rowHandle, "Checked", true);
                            grdEvent.View.CommitEditing();
                        }
                    }
                }
                if (checkedCount == grdEvent.VisibleRowCount && checkedCount != 0)
                    SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SetViewFlag", "Error on setting view flag", ex.ToString());
            }
        }

        /// <summary>
        /// Replaces the first column's header template with a new check editor in the given state,
        /// wired to chkSelectAll_MouseDown; the header reflects the rows only when this is called.
        /// </summary>
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                grdEvent.Columns[0].HeaderTemplate = Ingress.Defines.CreateCheckEditTemplate(status, new MouseButtonEventHandler(chkSelectAll_MouseDown));
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SetViewHeaderChecked", "Error on setting header checked", ex.ToString());
            }
        }

        /// <summary>
        /// Enables Delete when at least one visible data row is checked.
        /// </summary>
        private void UpdateDeleteButtonState()
        {
            int checkedCount = 0;
            for (int index = 0; index < grdEvent.VisibleRowCount; index++)
            {
                int rowHandle = grdEvent.GetRowHandleByVisibleIndex(index);
                if (!grdEvent.IsGroupRowHandle(rowHandle))
                {
                    bool isChecked = Convert.ToBoolean(grdEvent.GetCellValue(rowHandle, "Checked"));
                    if (isChecked) checkedCount++;
                }
            }
            btnDelete.IsEnabled = checkedCount > 0;
        }

        /// <summary>
        /// Sets Checked on every visible data row inside one data update. The finally block ends
        /// the update and refreshes the delete button even after a logged error.
        /// </summary>
        private void UpdateViewChecked(bool status)
        {
            grdEvent.BeginDataUpdate();
            try
            {
                try
                {
                    for (int index = 0; index <= grdEvent.VisibleRowCount - 1; index++)
                    {
                        int rowHandle = grdEvent.GetRowHandleByVisibleIndex(index);
                        if (!grdEvent.IsGroupRowHandle(rowHandle))
                        {
                            grdEvent.SetCellValue(rowHandle, "Checked", status);
                        }
                    }
                }
                catch (Exception ex)
                {
                    clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "UpdateViewChecked", "Error on updating checked", ex.ToString());
                }
            }
            finally
            {
                grdEvent.EndDataUpdate();
                UpdateDeleteButtonState();
            }
        }

        /// <summary>
        /// Opens the email settings dialog for the selected priority; nothing here depends on its
        /// result.
        /// </summary>
        private void btnSendEmail_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string priority = GetSelectedPriority();
            wSystem_Alarm_Email window = new wSystem_Alarm_Email(priority);
            bool? result = window.ShowDialog();

            if (result == true)
            {

            }
        }

        /// <summary>
        /// Switching priority reloads it from storage and returns to view mode, dropping grid
        /// changes not yet applied.
        /// </summary>
        private void cboPriority_SelectedIndexChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            LoadDefault();
            SetControlEnableState(false);
            isEditMode = false;
        }

        /// <summary>
        /// These handlers keep each dependent control enabled only while its checkbox is checked,
        /// the same rule SetControlEnableState applies on entering edit mode.
        /// </summary>
        private void chkSendEmail_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            btnSendEmail.IsEnabled = true;
        }

        private void chkSendEmail_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            btnSendEmail.IsEnabled = false;
        }

        private void chkSendPushNotification_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            btnSendPushNotification.IsEnabled = true;
        }

        private void chkSendPushNotification_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            btnSendPushNotification.IsEnabled = false;
        }

        /// <summary>
        /// Sound combo and play count are enabled and disabled together.
        /// </summary>
        private void chkProgramSound_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            cboProgramSound.IsEnabled = false;
            txtPlayCount.IsEnabled = false;
        }

        private void chkProgramSound_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            cboProgramSound.IsEnabled = true;
            txtPlayCount.IsEnabled = true;
        }

        private void chkShowColor_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            cboColor.IsEnabled = false;
        }

        private void chkShowColor_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            cboColor.IsEnabled = true;
        }

        /// <summary>
        /// Reload and return to view mode only after a successful store; on failure the panel stays
        /// in edit mode with the grid as the user left it.
        /// </summary>
        private void btnApply_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (StoreAlarmInfo())
            {
                LoadDefault();
                SetControlEnableState(false);
                isEditMode = false;
            }
        }

        /// <summary>
        /// Discards unapplied changes by reloading the stored priority; nothing is written.
        /// </summary>
        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            LoadDefault();
            SetControlEnableState(false);
            isEditMode = false;
        }

        /// <summary>
        /// Enters edit mode and sets Delete from rows that may already be checked.
        /// </summary>
        private void btnEdit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SetControlEnableState(true);
            isEditMode = true;
            UpdateDeleteButtonState();
        }

        private void btnAdd_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            AddEvent();
        }

        private void btnDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            RemoveEvents();
        }

        /// <summary>
        /// Header checkbox handler. Its state is read on mouse down, before it toggles: checked
        /// means clear every row and the grid selection, unchecked means check every row and select
        /// all. Edits are then committed and focus returned to the grid. A sender that is not a
        /// CheckEdit makes the cast null and the access throws, which is logged.
        /// </summary>
        private void chkSelectAll_MouseDown(object sender, MouseButtonEventArgs ea)
        {
            try
            {
                DevExpress.Xpf.Editors.CheckEdit chkSelectAll = sender as DevExpress.Xpf.Editors.CheckEdit;
                if (chkSelectAll.IsChecked == true)
                {
                    UpdateViewChecked(false);
                    this.grdEvent.UnselectAll();
                }
                else
                {
                    UpdateViewChecked(true); //select all
                    this.grdEvent.SelectAll();
                }
                grdEvent.View.CommitEditing();
                grdEvent.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "chkSelectAll_MouseDown", "Error on select all", ex.ToString());
            }
        }
        /// <summary>
        /// Clicking a row checkbox updates the header and Delete only in edit mode.
        /// </summary>
        private void chkSelect_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (isEditMode)
            {
                SetViewFlag();
                UpdateDeleteButtonState();
            }
        }

        /// <summary>
        /// Ignored outside edit mode. With a key held over the grid, "Enter" or "mouseup" toggles
        /// the focused row's Checked, and "RightCtrl" or "Oem3" unchecks every row and then checks
        /// only the selected rows. Any other key changes nothing. In every case the header and
        /// Delete state are recomputed afterwards, and the finally block ends the data update and
        /// commits editing.
        /// </summary>
        private void grdEvent_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (!isEditMode) return;

            try
            {
                if (lastKey != "")
                {
                    grdEvent.BeginDataUpdate();
                    int curHandle = grdEvent.View.FocusedRowHandle;
                    int count = 0;

                    // Focused row state read before toggling, so a checked row becomes unchecked.
                    bool status = AppLib.lib.clsCommon.ToBoolean(grdEvent.GetFocusedRowCellValue("Checked"));
                    if (lastKey == "Enter" || lastKey == "mouseup")
                    {
                        grdEvent.SetFocusedRowCellValue("Checked", !status);
                    }
                    else if (lastKey == "RightCtrl" || lastKey == "Oem3")
                    {
                        for (int index = 0; index <= this.grdEvent.VisibleRowCount - 1; index++)
                        {
                            int rowHandle = this.grdEvent.GetRowHandleByVisibleIndex(index);
                            if (!this.grdEvent.IsGroupRowHandle(rowHandle))
                            {
                                grdEvent.SetCellValue(rowHandle, "Checked", false);
                            }
                        }

                        // Selected items are DataRowView objects because the grid's source is a
                        // DataTable.
                        foreach (DataRowView dr in grdEvent.SelectedItems)
                        {
                            dr["Checked"] = true;
                            count++;
                        }

                    }
                    grdEvent.EndDataUpdate();
                }
                SetViewFlag();
                UpdateDeleteButtonState();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "grdEvent_MouseDown", "Error on selected checked", ex.ToString());
            }
            finally
            {
                grdEvent.EndDataUpdate();
                grdEvent.View.CommitEditing();
            }
        }

        /// <summary>
        /// Stores the Key enum name, for example "Enter" or "RightCtrl" for the right Control key.
        /// </summary>
        private void grdEvent_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            lastKey = e.Key.ToString();
        }

        private void grdEvent_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Releasing any key clears the value, even while another key is still held.
            lastKey = "";
        }

        /// <summary>
        /// Opens the push notification dialog for the selected priority; its result is not used
        /// here.
        /// </summary>
        private void btnSendPushNotification_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string priority = GetSelectedPriority();
            wSystem_Alarm_Push window = new wSystem_Alarm_Push(priority);
            bool? result = window.ShowDialog();

            if (result == true)
            {

            }
        }

        /// <summary>
        /// Builds a color combo item as a 15 by 15 square filled with the brush, with no fill for a
        /// null brush, beside the translated color name. The item holds no ID, so its position in
        /// the combo is what links it to a ColorID.
        /// </summary>
        protected DevExpress.Xpf.Editors.ComboBoxEditItem GetColorItem(string color, Brush brush)
        {
            DevExpress.Xpf.Editors.ComboBoxEditItem colorItem = new DevExpress.Xpf.Editors.ComboBoxEditItem();
            StackPanel sp = new StackPanel();
            sp.Orientation = Orientation.Horizontal;

            Label square = new Label();
            square.Height = 15;
            square.Width = 15;
            square.Margin = new Thickness(2, 0, 2, 0);
            square.Background = brush;

            TextBlock txb = new TextBlock();
            txb.Text = clsFuncs.PopulateMultilangual(color);
            txb.Foreground = Brushes.Black;

            sp.Children.Add(square);
            sp.Children.Add(txb);

            colorItem.Content = sp;
            return colorItem;
        }
    }
}
