/*
 * A settings panel that loads three activity-email switches, their message bodies, a shared
 * recipient list and a reporting interval, lets the user change them in an edit mode, and writes
 * back the parts that differ from what was loaded. LoadUI refreshes the labels when the language
 * changes, then PopulateSystemActivityEmail fills the controls and stores each loaded value in a
 * baseline field. ApplyChange later compares the controls against those baselines. Edit mode is
 * the StateChange flag, copied into SystemSettings.IsEditState and flipped by Edit, Cancel and the
 * end of ApplyChange. Apply reloads afterwards so the baselines match what was saved.
 */
namespace Ingress.systemsetting {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Collections.ObjectModel;
    using AppLib.Data;
    using AppLib.lib;
    using AppLib.Data.model;    
    using AppLib.IngressLib;
    using AppLib;
    using DevExpress.Xpf.Editors.Settings;
    using DevExpress.Xpf.Core;

    public partial class pnlActivity : UserControl {
        /// <summary>
        /// Language code last applied to the labels; starting empty means the first LoadUI sets the
        /// labels whenever SystemSettings.LanguageCode is not empty.
        /// </summary>
        private string sLangCode = string.Empty;
        /// <summary>
        /// True while the panel is in edit mode (Apply and Cancel shown); every toggle also writes
        /// the new value to SystemSettings.IsEditState.
        /// </summary>
        private bool StateChange = false;
        DataTable dtEmailTbl = new DataTable();
        /// <summary>
        /// Recipient entries built from the stored email list; it is passed to wActivity_Email and
        /// replaced by that dialog's ListEmail when the user confirms.
        /// </summary>
        private ObservableCollection<objActivityEmail> myObs = new ObservableCollectionCore<objActivityEmail>();

        #region Email Content
        /// <summary>
        /// Each pair holds the current message body and the loaded one; the preview dialog changes
        /// only the current value, and ApplyChange marks a body as changed when the two differ.
        /// </summary>
        public string sContent_Download = string.Empty;
        public string sContentOld_Download = string.Empty;
        public string sContent_Generate = string.Empty;
        public string sContentOld_Generate = string.Empty;
        public string sContent_AutoBackup = string.Empty;
        public string sContentOld_AutoBackup = string.Empty;
        #endregion Email Content

        /// <summary>
        /// Switch states as loaded, kept as baselines so ApplyChange can tell which checkboxes the
        /// user changed.
        /// </summary>
        private bool bErrDownload = false;
        private bool bErrGenerate = false;
        private bool bErrAutoBackup = false;
        /// <summary>
        /// Recipient text as loaded, compared with the trimmed textbox on apply.
        /// </summary>
        private string sEmailTo = string.Empty;
        /// <summary>
        /// Stored interval setting: 0 selects the each-time option, and the values 15 to 1440 map
        /// to combo indices 0 to 6.
        /// </summary>
        int ActivityIntevalTime = 0;

        public pnlActivity() {
            InitializeComponent();
        }

        #region Load UI
        /// <summary>
        /// Called on show, after Apply and after Cancel; errors are logged rather than thrown, so a
        /// failed load leaves the controls as they were.
        /// </summary>
        public void LoadUI() {
            try {
                if (sLangCode != SystemSettings.LanguageCode) {
                    this.SetUILanguage();
                    sLangCode = SystemSettings.LanguageCode;
                }
                this.PopulateSystemActivityEmail();
            } catch (Exception ex) {
                clsFuncs.WriteErrorLog("ERROR", "systemsetting", "pnlActivity.xaml.cs : LoadUI", ex.ToString());
            }
        }

        /// <summary>
        /// Reads one row per event item, keyed by the "item" column; unknown items are ignored, and
        /// an item with no row keeps its previous fields and checkbox state.
        /// </summary>
        private void PopulateSystemActivityEmail() {
            // Cleared first so that repeated loads do not duplicate recipients.
            myObs.Clear();
            string name;
            string myvalue;
            try {
                using (DataTable allLogEventDT = Function.GetEventActivity()) {
                    for (int i = 0; i < allLogEventDT.Rows.Count; i++) {
                        name = allLogEventDT.Rows[i]["item"].ToString();
                        switch (name) {
                            case "errdwldadtdta_item1":
                                // Only the text "1" counts as enabled; any other value, including
                                // empty, unchecks the box.
                                this.bErrDownload = allLogEventDT.Rows[i]["value"].ToString() == "1";
                                this.chkErrDwldTransLog.IsChecked = this.bErrDownload;
                                // Current and old bodies are set to the same text, so nothing
                                // counts as changed right after a load.
                                sContent_Download = sContentOld_Download = myvalue = allLogEventDT.Rows[i]["content"].ToString();
                                break;
                            case "errgnrteadtdta_item1":
                                this.bErrGenerate = allLogEventDT.Rows[i]["value"].ToString() == "1";
                                this.chkErrGnrteAdtDta.IsChecked = this.bErrGenerate;
                                sContent_Generate = sContentOld_Generate = myvalue = allLogEventDT.Rows[i]["content"].ToString();
                                break;
                            case "errdbautobkp_item1":
                                this.bErrAutoBackup = allLogEventDT.Rows[i]["value"].ToString() == "1";
                                this.chkErrDbAutoBckp.IsChecked = this.bErrAutoBackup;
                                sContent_AutoBackup = sContentOld_AutoBackup = myvalue = allLogEventDT.Rows[i]["content"].ToString();
                                break;
                        }
                    }

                    if (allLogEventDT.Rows.Count > 0) {
                        // The recipient list comes from the first row only: "ç" is removed and the
                        // text is split on ';', and the empty entries are skipped, so "a@x;b@y;"
                        // gives two recipients.
                        string[] split_List = allLogEventDT.Rows[0]["email"].ToString().Replace("ç", "").Split(';');
                        foreach (string item in split_List) {
                            if (item != "") {
                                myObs.Add(new objActivityEmail {
                                    Email = item,
                                    Display = item,
                                    Name = item,
                                    Color = Brushes.Black
                                });
                            }
                        }
                        // With no rows, the textbox and sEmailTo keep their earlier values.
                        textbox.Text = sEmailTo = allLogEventDT.Rows[0]["emailto"].ToString();
                    }
                }

                cboInterval.Items.Clear();

                // Seven choices whose Time is just the position 0 to 6; options 3 to 6 fill the
                // '*' in a shared text template with 3, 6, 12 or 24.
                List<UserRecentAdded_Model> oler = new List<UserRecentAdded_Model>();
                oler.Add(new UserRecentAdded_Model { Time = 0, Selection = clsFuncs.PopulateMultilangual("XC000277") });
                oler.Add(new UserRecentAdded_Model { Time = 1, Selection = clsFuncs.PopulateMultilangual("XC000278") });
                oler.Add(new UserRecentAdded_Model { Time = 2, Selection = clsFuncs.PopulateMultilangual("XC000279") });
                oler.Add(new UserRecentAdded_Model { Time = 3, Selection = clsFuncs.PopulateMultilangual("XC000280").Replace("*", "3") });
                oler.Add(new UserRecentAdded_Model { Time = 4, Selection = clsFuncs.PopulateMultilangual("XC000280").Replace("*", "6") });
                oler.Add(new UserRecentAdded_Model { Time = 5, Selection = clsFuncs.PopulateMultilangual("XC000280").Replace("*", "12") });
                oler.Add(new UserRecentAdded_Model { Time = 6, Selection = clsFuncs.PopulateMultilangual("XC000281").Replace("*", "24") });

                cboInterval.DisplayMember = "Selection";
                cboInterval.ValueMember = "Time";
                cboInterval.ItemsSource = oler;
                // Index 0 stays selected when the stored value is 0 or matches no case below.
                cboInterval.SelectedIndex = 0;

                this.ActivityIntevalTime = clsCommon.ToInt(Function.SystemSettings_Get("activityintervaltime"));
                // Zero means the each-time option, and the interval combo is disabled.
                if (ActivityIntevalTime == 0) {
                    rdbEachTime.IsChecked = true;
                    cboInterval.IsTabStop = cboInterval.IsEnabled = false;                    
                } else {
                    cboInterval.IsTabStop = cboInterval.IsEnabled = true;
                    rdbInterval.IsChecked = true;
                    // This mapping must mirror the reverse switch in ApplyChange. For example, a
                    // stored value of 180 selects index 3, and applying then writes 180 back. A
                    // stored value such as 45 falls to default and leaves index 0, so applying
                    // would write 15.
                    switch (ActivityIntevalTime) {
                        case 15:
                            cboInterval.SelectedIndex = 0;
                            break;
                        case 30:
                            cboInterval.SelectedIndex = 1;
                            break;
                        case 60:
                            cboInterval.SelectedIndex = 2;
                            break;
                        case 180:
                            cboInterval.SelectedIndex = 3;
                            break;
                        case 360:
                            cboInterval.SelectedIndex = 4;
                            break;
                        case 720:
                            cboInterval.SelectedIndex = 5;
                            break;
                        case 1440:
                            cboInterval.SelectedIndex = 6;
                            break;
                        default:
                            break;
                    }
                }

                // Edit is only available to users with the activity privilege, so a user without
                // it cannot reach Apply.
                btnEdit.IsEnabled = UserPrivilege.SystemSettings.Activity;
            } catch (Exception d) {
                clsFuncs.WriteErrorLog("ERROR", "systemsetting", "pnlActivity.xaml.cs : PopulateSystemActivityEmail", d.ToString());
            }
        }

        /// <summary>
        /// Fills the captions from multilingual text keys; LoadUI calls this only when the language
        /// code changes.
        /// </summary>
        private void SetUILanguage() {
            gbActivity.Header = clsFuncs.PopulateMultilangual("XC000255");
            tblErrDwldAdtDta.Text = clsFuncs.PopulateMultilangual("XC000268");
            tblErrGnrteAdtDta.Text = clsFuncs.PopulateMultilangual("XC000269");
            tblErrDbAutoBckp.Text = clsFuncs.PopulateMultilangual("XC000270");
            tblEmailLst.Text = clsFuncs.PopulateMultilangual("XC000288");
            btnConRecptEmail.Content = clsFuncs.PopulateMultilangual("XC000271");
            btnPrevEmail.Content = clsFuncs.PopulateMultilangual("XC000282");
            btnEdit.Content = clsFuncs.PopulateMultilangual("XC000028");
            btnApply.Content = clsFuncs.PopulateMultilangual("XC000025");
            btnCancel.Content = clsFuncs.PopulateMultilangual("XC000026");
            btnActivityLog.Content = clsFuncs.PopulateMultilangual("XC000274");
            grpActSettings.Header = clsFuncs.PopulateMultilangual("XC000276");
            tblEachTime.Text = clsFuncs.PopulateMultilangual("XC000277");
            tblInterval.Text = clsFuncs.PopulateMultilangual("XC000280");
        }
        #endregion Load UI

        #region Buttons
        /// <summary>
        /// Public toggle between view and edit mode, doing the same as the Edit button without the
        /// server-configuration check.
        /// </summary>
        public void EnabledController() {
            if (StateChange == false) {
                this.buttonSetter(true);
                StateChange = true;
                SystemSettings.IsEditState = true;
            } else {
                this.buttonSetter(false);
                StateChange = false;
                SystemSettings.IsEditState = false;
            }
        }

        /// <summary>
        /// True enables the group box and shows Apply and Cancel, hiding Edit and the activity-log
        /// button; false reverses all four.
        /// </summary>
        void buttonSetter(bool a) {
            if (a) {
                gbActivity.IsEnabled = a;
                btnEdit.Visibility = Visibility.Hidden;
                btnApply.Visibility = Visibility.Visible;
                btnCancel.Visibility = Visibility.Visible;
                btnActivityLog.Visibility = Visibility.Hidden;
            } else {
                gbActivity.IsEnabled = a;
                btnEdit.Visibility = Visibility.Visible;
                btnApply.Visibility = Visibility.Hidden;
                btnCancel.Visibility = Visibility.Hidden;
                btnActivityLog.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Builds one change string per event item. Each change adds a ';'-prefixed marker:
        /// "emailto", the new switch value "1" or "0", or "-content". For example, changed
        /// recipients plus turning on the download switch give ";emailto;1" for download and
        /// ";emailto" for the other two. Only items with a non-empty string are updated.
        /// </summary>
        public void ApplyChange() {
            string errDwl = string.Empty;
            string errGen = string.Empty;
            string errBkup = string.Empty;
            bool otherChange = false;
            try {
                // The recipient text is shared, so a change marks all three items.
                if (sEmailTo != textbox.Text.Trim()) {
                    errDwl = errDwl + ";emailto";
                    errGen = errGen + ";emailto";
                    errBkup = errBkup + ";emailto";
                }
                // IsChecked is a nullable bool, so an indeterminate box also counts as different,
                // and it is written as "0".
                if (chkErrDwldTransLog.IsChecked != this.bErrDownload) {
                    errDwl = errDwl + ";" + (this.chkErrDwldTransLog.IsChecked == true ? "1" : "0");
                    // otherChange becomes true only when some switch is turned on; turning a
                    // switch off never sets it.
                    otherChange = (!otherChange ? (chkErrDwldTransLog.IsChecked == true ? true : false) : otherChange);
                }
                if (chkErrGnrteAdtDta.IsChecked != this.bErrGenerate) {
                    errGen = errGen + ";" + (this.chkErrGnrteAdtDta.IsChecked == true ? "1" : "0");
                    otherChange = (!otherChange ? (chkErrGnrteAdtDta.IsChecked == true ? true : false) : otherChange);
                }
                if (chkErrDbAutoBckp.IsChecked != this.bErrAutoBackup) {
                    errBkup = errBkup + ";" + (this.chkErrDbAutoBckp.IsChecked == true ? "1" : "0");
                    otherChange = (!otherChange ? (chkErrDbAutoBckp.IsChecked == true ? true : false) : otherChange);
                }
                if (sContent_Download != sContentOld_Download) {
                    errDwl = errDwl + ";" + "-content";
                }
                if (sContent_Generate != sContentOld_Generate) {
                    errGen = errGen + ";" + "-content";
                }
                if (sContent_AutoBackup != sContentOld_AutoBackup) {
                    errBkup = errBkup + ";" + "-content";
                }

                if (!string.IsNullOrEmpty(errDwl)) {
                    Function.Event_Activity_Update("errdwldadtdta_item1", errDwl, textbox.Text.Trim(), this.sContent_Download);
                }
                if (!string.IsNullOrEmpty(errGen)) {
                    Function.Event_Activity_Update("errgnrteadtdta_item1", errGen, textbox.Text.Trim(), this.sContent_Generate);
                }
                if (!string.IsNullOrEmpty(errBkup)) {
                    Function.Event_Activity_Update("errdbautobkp_item1", errBkup, textbox.Text.Trim(), this.sContent_AutoBackup);
                }

                // When a switch is turned on, the latest service event ID is stored as the last
                // viewed one.
                if (otherChange) {
                    long lastID = Function.GetServicesEvent_LastID();
                    Function.EventLastView_UpdateLastID(lastID);
                }

                // Each non-empty recipient is looked up by the name column of the system email
                // table, and inserted with the address as both arguments when absent. Single
                // quotes are doubled so the address cannot break the Select filter.
                string[] safkl = textbox.Text.Replace("ç", "").Split(';');
                using (DataTable dtEmail = clsFuncs.GetAllSystemEmail()) {
                    foreach (string item in safkl) {
                        if (item != string.Empty) {
                            DataRow[] dr = dtEmail.Select("name = '" + item.Replace("'", "''") + "'");
                            if (dr.Length == 0)
                                clsFuncs.InsertSystemEmailRecipient(item, item);
                        }
                    }
                }

                // Reverse of the load mapping; with the interval option chosen and no selection
                // (index -1), the default case leaves timevalue at 0.
                int timevalue = 0;
                if (rdbEachTime.IsChecked == true) {
                    timevalue = 0;
                } else {
                    switch (cboInterval.SelectedIndex) {
                        case 0:
                            timevalue = 15;
                            break;
                        case 1:
                            timevalue = 30;
                            break;
                        case 2:
                            timevalue = 60;
                            break;
                        case 3:
                            timevalue = 180;
                            break;
                        case 4:
                            timevalue = 360;
                            break;
                        case 5:
                            timevalue = 720;
                            break;
                        case 6:
                            timevalue = 1440;
                            break;
                        default:
                            break;
                    }
                }

                // The interval is written only when it differs from the loaded value.
                if (timevalue != ActivityIntevalTime) {
                    Function.SystemSettings_Set("activityintervaltime", timevalue.ToString()); 
                }

            } catch (Exception) {
                // Any failure shows a message and stops the remaining steps, but updates already
                // made stay saved, and the mode toggle below still runs.
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("XC000272"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
            }

            //Button Set to Edit
            if (StateChange == false) {
                this.buttonSetter(true);
                StateChange = true;
                SystemSettings.IsEditState = true;
            } else {
                // Apply is reached from edit mode, so normally this branch runs and returns the
                // panel to view mode.
                this.buttonSetter(false);
                StateChange = false;
                SystemSettings.IsEditState = false;
            }
        }
        #endregion Buttons

        #region Controls
        /// <summary>
        /// When the server configuration has changed, the click is ignored and the mode stays as it
        /// was.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e) {
            if (MainWindow.IsServerConfigurationChange()) return;
            if (StateChange == false) {
                this.buttonSetter(true);
                StateChange = true;
                SystemSettings.IsEditState = true;
            } else {
                this.buttonSetter(false);
                StateChange = false;
                SystemSettings.IsEditState = false;
            }
        }

        /// <summary>
        /// Reloading after apply makes the baselines and old content strings match what was saved,
        /// so a second Apply finds no changes.
        /// </summary>
        private void btnApply_Click(object sender, RoutedEventArgs e) {
            if (MainWindow.IsServerConfigurationChange()) return;
            try {
                this.ApplyChange();
                //Re-load again
                this.LoadUI();
            } catch (Exception f) {
                clsFuncs.WriteErrorLog("ERROR", "systemsetting", "pnlActivity.xaml.cs : btnApply_Click", f.ToString());
            }
        }

        /// <summary>
        /// The mode is toggled before the server-configuration check, so the panel leaves edit mode
        /// even when the reload is skipped and the unsaved edits remain on screen.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e) {
            if (StateChange == false) {
                this.buttonSetter(true);
                StateChange = true;
                SystemSettings.IsEditState = true;
            } else {
                this.buttonSetter(false);
                StateChange = false;
                SystemSettings.IsEditState = false;
            }
            if (MainWindow.IsServerConfigurationChange()) return;
            // The reload overwrites the controls and the content strings from storage, which
            // discards unsaved edits.
            this.LoadUI();
        }

        /// <summary>
        /// Opens the service log as a modal dialog; errors are logged.
        /// </summary>
        private void btnServicesLog_Click(object sender, RoutedEventArgs e) {
            try {
                wServiceLog w = new wServiceLog();
                w.ShowDialog();
            } catch (Exception w) {
                clsFuncs.WriteErrorLog("ERROR", "systemsetting", "pnlActivity.xaml.cs : btnServicesLog_Click", w.ToString());
            }
        }

        /// <summary>
        /// The interval combo is usable only while the interval option is checked.
        /// </summary>
        private void rdbInterval_Checked(object sender, RoutedEventArgs e) {
            cboInterval.IsTabStop = cboInterval.IsEnabled = true;
        }

        private void rdbInterval_Unchecked(object sender, RoutedEventArgs e) {
            cboInterval.IsTabStop = cboInterval.IsEnabled = false;
        }

        /// <summary>
        /// On confirm, the textbox is rebuilt from the returned list with a trailing ';' after each
        /// address, for example "a@x;b@y;". Nothing is stored until Apply.
        /// </summary>
        private void btnConRecptEmail_Click(object sender, RoutedEventArgs e) {
            wActivity_Email f = new wActivity_Email(myObs);
            bool? start = f.ShowDialog();
            if (start == true) {
                myObs = f.ListEmail;
                string ke1 = string.Empty;
                for (int i = 0; i < myObs.Count; i++) {
                    ke1 = ke1 + myObs[i].Email + ";";
                }
                textbox.Clear();
                textbox.Text = ke1;
            }
        }

        /// <summary>
        /// Kept in a field so Save_Click can read the edited messages from the open dialog.
        /// </summary>
        wSystem_Activity_EmailPreview EmailPreview;
        private void btnPrevEmail_Click(object sender, RoutedEventArgs e) {
            EmailPreview = new wSystem_Activity_EmailPreview(this.sContent_Download, sContent_Generate, sContent_AutoBackup);
            // A handler is attached to each new dialog's Save button; the bodies change only when
            // Save is clicked, not when the dialog is just closed.
            EmailPreview.btnSave.Click += new RoutedEventHandler(Save_Click);
            EmailPreview.ShowDialog();
        }

        /// <summary>
        /// Only updates the current bodies; they are written to storage, marked "-content", on the
        /// next Apply.
        /// </summary>
        void Save_Click(object sender, RoutedEventArgs e) {
            // Message1 to Message3 follow the same order as the constructor arguments: download, generate,
            // auto backup.
            sContent_Download = EmailPreview.Message1;
            sContent_Generate = EmailPreview.Message2;
            sContent_AutoBackup = EmailPreview.Message3;
        }
        #endregion Controls
    }
}
