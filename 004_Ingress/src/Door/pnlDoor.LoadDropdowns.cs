/*
 * Fills the Door maintenance panel's combo boxes and resets its default values. LoadUI is the
 * entry point. It rebuilds the language-dependent lists only when the system language code differs
 * from the one it last recorded in previousLanguageCode. On every call it then resets the time
 * texts, re-queries the timezone lists, loads door defaults, picks a date preset, attaches
 * date-edit handlers and applies user privileges. Plain lists are filled with localized strings,
 * and a default is chosen by setting both Text and SelectedItem. Timezone lists are bound as Combo
 * objects, and LoadSelectedDateComboBox maps the current date range back to a preset index.
 */
namespace Ingress.Door {
    /// <summary>
    /// User interface for Door maintenance.
    /// </summary>
    public partial class pnlDoor : System.Windows.Controls.UserControl {
        /// <summary>
        /// This load the UI
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LoadUI() {
            // The lists in this block are rebuilt only when the language code has changed since
            // the last recorded load, so repeated loads under the same language keep the existing
            // items and selections of these combos.
            if (previousLanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode) {
                this.PopulateMultilangual();
                // The code is recorded before the dropdowns are refilled, so the next LoadUI under
                // this language skips the whole block.
                previousLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
                LoadDropdownlistDoorSensor();
                LoadDropdownlistVerifyMode();
                LoadDropdownlistErrorTimesToAlarm();
                LoadDropdownDuressAlarm();
                PopulateComboBox();
            }
            // This runs on every call, outside the language check, and resets the range to a full
            // day: 12:00 AM to 11:59 PM in 12-hour format, or 00:00 to 23:59 otherwise.
            if (AppLib.IngressLib.SystemSettings.TimeFormat == AppLib.DateTimeFormat_TimeFormat.Hour12)
            {
                this.txtDateFromTime.Text = "12:00 AM";
                this.txtDateToTime.Text = "11:59 PM";
            }
            else
            {
                this.txtDateFromTime.Text = "00:00";
                this.txtDateToTime.Text = "23:59";
            }
            // The timezone lists sit outside the language check, so each LoadUI re-reads them from
            // the database rather than keeping the earlier items.
            this.LoadDropdownDoorTimezone();
            this.LoadDefaultDoorDetails();
            this.LoadDefaultControlStatus();
            // Index 5 is the same index LoadSelectedDateComboBox assigns when the pickers hold
            // last week's range.
            this.cboDate.SelectedIndex = 5;
            // The handlers are attached with += on each call, so if LoadUI runs n times,
            // txtDateTime_EditValueChanged runs n times per edit.
            this.txtDateFrom.textEdit1.EditValueChanged += new DevExpress.Xpf.Editors.EditValueChangedEventHandler(this.txtDateTime_EditValueChanged);
            this.txtDateTo.textEdit1.EditValueChanged += new DevExpress.Xpf.Editors.EditValueChangedEventHandler(this.txtDateTime_EditValueChanged);

            // Editing and the event tab follow the current user's door privileges. The event tab
            // is collapsed, not just disabled, when searching events is not allowed.
            this.btnEdit.IsEnabled = AppLib.IngressLib.UserPrivilege.Door.EditDoorSetting;
            this.tabEvent.Visibility = AppLib.IngressLib.UserPrivilege.Door.SearchEvent? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }
        /// <summary>
        /// This load the selected Date combobox
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LoadSelectedDateComboBox() {
            // The Now initializers exist because C# requires ref arguments to be definitely
            // assigned before the GetDateSelection calls below.
            System.DateTime ToDay = System.DateTime.Now, ThisWeekFrom = System.DateTime.Now, LastWeekFrom = System.DateTime.Now, ThisMonthFrom = System.DateTime.Now, LastMonthFrom = System.DateTime.Now, ThisQuarterFrom = System.DateTime.Now, ThisYearFrom = System.DateTime.Now;
            System.DateTime ToDayTo = System.DateTime.Now, ThisWeekTo = System.DateTime.Now, LastWeekTo = System.DateTime.Now, ThisMonthTo = System.DateTime.Now, LastMonthTo = System.DateTime.Now, ThisQuarterTo = System.DateTime.Now, ThisYearTo = System.DateTime.Now;


            // Both ends of the today range are midnight today, so the today preset matches only
            // when both pickers hold today's date with a zero time part.
            ToDay = System.DateTime.Today;
            ToDayTo = System.DateTime.Today;


            // Each call fills the from/to pair for one preset through its ref arguments, and these
            // pairs are then compared against the pickers.
            AppLib.Data.Function.GetDateSelection(AppLib.Data.DateSelection.ThisWeek, ref ThisWeekFrom, ref ThisWeekTo);
            AppLib.Data.Function.GetDateSelection(AppLib.Data.DateSelection.LastWeek, ref LastWeekFrom, ref LastWeekTo);
            AppLib.Data.Function.GetDateSelection(AppLib.Data.DateSelection.ThisMonth, ref ThisMonthFrom, ref ThisMonthTo);
            AppLib.Data.Function.GetDateSelection(AppLib.Data.DateSelection.LastMonth, ref LastMonthFrom, ref LastMonthTo);
            AppLib.Data.Function.GetDateSelection(AppLib.Data.DateSelection.ThisQuarter, ref ThisQuarterFrom, ref ThisQuarterTo);
            AppLib.Data.Function.GetDateSelection(AppLib.Data.DateSelection.ThisYear, ref ThisYearFrom, ref ThisYearTo);

            // Checks run in the order today, this week, this month, this quarter, last week, last
            // month, this year, and the first exact DateTime match, time part included, wins. That
            // order differs from the index order. If no preset matches, PopulateComboBox is called
            // instead of setting an index.
            if (this.txtDateFrom.DateTime == ToDay && this.txtDateTo.DateTime == ToDayTo)
                this.cboDate.SelectedIndex = 1;
            else if (this.txtDateFrom.DateTime == ThisWeekFrom && this.txtDateTo.DateTime == ThisWeekTo)
                this.cboDate.SelectedIndex = 2;
            else if (this.txtDateFrom.DateTime == ThisMonthFrom && this.txtDateTo.DateTime == ThisMonthTo)
                this.cboDate.SelectedIndex = 3;
            else if (this.txtDateFrom.DateTime == ThisQuarterFrom && this.txtDateTo.DateTime == ThisQuarterTo)
                this.cboDate.SelectedIndex = 4;
            else if (this.txtDateFrom.DateTime == LastWeekFrom && this.txtDateTo.DateTime == LastWeekTo)
                this.cboDate.SelectedIndex = 5;
            else if (this.txtDateFrom.DateTime == LastMonthFrom && this.txtDateTo.DateTime == LastMonthTo)
                this.cboDate.SelectedIndex = 6;
            else if (this.txtDateFrom.DateTime == ThisYearFrom && this.txtDateTo.DateTime == ThisYearTo)
                this.cboDate.SelectedIndex = 7;
            else
                this.PopulateComboBox();

        }
        /// <summary>
        /// This load the drop down list for error times to alam
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LoadDropdownlistErrorTimesToAlarm() {
            // Clearing first keeps repeated calls from duplicating the ten entries.
            this.cboErrorTimesAlarm.Items.Clear();
            // Adds the strings "0" through "9", ten items, so index and displayed count coincide.
            for (int x = 0; x <= 0x09; x++)
                this.cboErrorTimesAlarm.Items.Add(x.ToString());
            // SelectedItem is matched by string equality against the added "4", which sits at
            // index 4.
            this.cboErrorTimesAlarm.Text = "4";
            this.cboErrorTimesAlarm.SelectedItem = "4";
        }
        /// <summary>
        /// This load the drop down list for door sensors
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LoadDropdownlistDoorSensor() {
            // Any exception is swallowed. A failure partway leaves the earlier combos filled and
            // the later ones as they were, possibly already cleared.
            try {
                // All three sensor combos get the same three items in the same order: index 0
                // None, 1 NormalOpen, 2 NormalClose. Code that reads or sets these by index relies
                // on this order.
                this.cboDoorSensor.Items.Clear();
                this.cboDoorSensor.Items.Add(AppLib.lib.clsLanguage.DoorSensor_None);
                this.cboDoorSensor.Items.Add(AppLib.lib.clsLanguage.DoorSensor_NormalOpen);
                this.cboDoorSensor.Items.Add(AppLib.lib.clsLanguage.DoorSensor_NormalClose);
                this.cboDoorSensor.Text = AppLib.lib.clsLanguage.DoorSensor_None;
                this.cboDoorSensor.SelectedItem = AppLib.lib.clsLanguage.DoorSensor_None;

                // The second sensor combo mirrors the first, with the same items and the None
                // default.
                this.cboDoorSensor_Stand.Items.Clear();
                this.cboDoorSensor_Stand.Items.Add(AppLib.lib.clsLanguage.DoorSensor_None);
                this.cboDoorSensor_Stand.Items.Add(AppLib.lib.clsLanguage.DoorSensor_NormalOpen);
                this.cboDoorSensor_Stand.Items.Add(AppLib.lib.clsLanguage.DoorSensor_NormalClose);
                this.cboDoorSensor_Stand.Text = AppLib.lib.clsLanguage.DoorSensor_None;
                this.cboDoorSensor_Stand.SelectedItem = AppLib.lib.clsLanguage.DoorSensor_None;

                // The third sensor combo repeats the same list and the None default.
                this.cboDoorSensorAdms.Items.Clear();
                this.cboDoorSensorAdms.Items.Add(AppLib.lib.clsLanguage.DoorSensor_None);
                this.cboDoorSensorAdms.Items.Add(AppLib.lib.clsLanguage.DoorSensor_NormalOpen);
                this.cboDoorSensorAdms.Items.Add(AppLib.lib.clsLanguage.DoorSensor_NormalClose);
                this.cboDoorSensorAdms.Text = AppLib.lib.clsLanguage.DoorSensor_None;
                this.cboDoorSensorAdms.SelectedItem = AppLib.lib.clsLanguage.DoorSensor_None;
            } catch { }
        }
        /// <summary>
        /// This load the drop down list for verify method
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LoadDropdownlistVerifyMode() {
            // Seven modes are listed, and the default is Card at index 1. The item order defines
            // the index each mode maps to.
            this.cboVerifyMode.Items.Clear();
            this.cboVerifyMode.Items.Add(AppLib.lib.clsLanguage.VerifyMode_FP);
            this.cboVerifyMode.Items.Add(AppLib.lib.clsLanguage.VerifyMode_Card);
            this.cboVerifyMode.Items.Add(AppLib.lib.clsLanguage.VerifyMode_CardOrFP);
            this.cboVerifyMode.Items.Add(AppLib.lib.clsLanguage.VerifyMode_CardnFP);
            this.cboVerifyMode.Items.Add(AppLib.lib.clsLanguage.VerifyMode_CardnPassword);
            this.cboVerifyMode.Items.Add(AppLib.lib.clsLanguage.VerifyMode_PINnPassword);
            this.cboVerifyMode.Items.Add(AppLib.lib.clsLanguage.VerifyMode_CardOrPINnPassword);
            this.cboVerifyMode.Text = AppLib.lib.clsLanguage.VerifyMode_Card;
            this.cboVerifyMode.SelectedItem = AppLib.lib.clsLanguage.VerifyMode_Card;


            // This second list is separate and longer, with 27 entries and All at index 0 as the
            // default. Its indexes do not line up with cboVerifyMode above, so the two lists
            // cannot share index handling.
            this.cboVerifyModeAdms.Items.Clear();
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_All);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_FP);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_Pin);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_Password);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_Card);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_FPOrPassword);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_CardOrFP);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_PasswordOrCardOrFace);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_PINnFP);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_FPnPassword);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_CardnFP);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_CardnPassword);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_FPnPasswordnCard);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_PINnFPnPassword);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_FingerprintnCardOrPin);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_Face);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_FacenFingerprint);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_FacenPassword);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_FacenCard);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_FacenFingerprintnCard);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_FacenFingerprintnPassword);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_FaceorCard);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_FaceorPasswordnCard);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_Palm);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_PalmnFace);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_PalmnFingerprint);
            this.cboVerifyModeAdms.Items.Add(AppLib.lib.clsLanguage.VerifyMode_PalmnFacenFingerprint);
            this.cboVerifyModeAdms.Text = AppLib.lib.clsLanguage.VerifyMode_All;
            this.cboVerifyModeAdms.SelectedItem = AppLib.lib.clsLanguage.VerifyMode_All;
        }
        /// <summary>
        /// This load the drop down list for alarm duress
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LoadDropdownDuressAlarm() {
            // Each of the three duress combos holds No at index 0 and Yes at index 1, so a
            // selected index can be read as a 0/1 flag. Clearing comes first so repeated calls do
            // not duplicate items.
            this.cboDuress11.Items.Clear();
            this.cboDuress1N.Items.Clear();
            this.cboDuressPwd.Items.Clear();
            this.cboDuress11.Items.Add(AppLib.lib.clsLanguage.YesNo_No);
            this.cboDuress11.Items.Add(AppLib.lib.clsLanguage.YesNo_Yes);
            this.cboDuress1N.Items.Add(AppLib.lib.clsLanguage.YesNo_No);
            this.cboDuress1N.Items.Add(AppLib.lib.clsLanguage.YesNo_Yes);
            this.cboDuressPwd.Items.Add(AppLib.lib.clsLanguage.YesNo_No);
            this.cboDuressPwd.Items.Add(AppLib.lib.clsLanguage.YesNo_Yes);

            // All three duress combos default to No.
            this.cboDuress11.Text = AppLib.lib.clsLanguage.YesNo_No;
            this.cboDuress11.SelectedItem = AppLib.lib.clsLanguage.YesNo_No;
            this.cboDuress1N.Text = AppLib.lib.clsLanguage.YesNo_No;
            this.cboDuress1N.SelectedItem = AppLib.lib.clsLanguage.YesNo_No;
            this.cboDuressPwd.Text = AppLib.lib.clsLanguage.YesNo_No;
            this.cboDuressPwd.SelectedItem = AppLib.lib.clsLanguage.YesNo_No;
        }
        /// <summary>
        /// This load the drop down list for doortime zone and holiday
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LoadDropdownDoorTimezone() {
            // Exceptions from the queries or the binding are swallowed. A failure can leave some
            // combos with no new ItemsSource assigned.
            try {
                // These Items lists are cleared, but the content shown comes from the ItemsSource
                // lists assigned below. cboDoorPassageTimezone is not cleared here; its
                // ItemsSource is simply replaced.
                this.cboDoorKeepOpen.Items.Clear();
                this.cboDoorPassageHoliday.Items.Clear();
                this.cboDoorPassageHoliday_stand.Items.Clear();

                this.cboDoorPassageTimezoneAdms.Items.Clear();

                // Five separate lists are built because the same timezone name carries a different
                // value depending on which column and which combo uses it.
                System.Collections.Generic.List<AppLib.model.Combo> itemSourceDoorTimeZone_TodayPassage = new System.Collections.Generic.List<AppLib.model.Combo>();
                System.Collections.Generic.List<AppLib.model.Combo> itemSourceDoorTimeZone_Holiday = new System.Collections.Generic.List<AppLib.model.Combo>();
                System.Collections.Generic.List<AppLib.model.Combo> itemSourceDoorTimeZone_Holiday_Stand = new System.Collections.Generic.List<AppLib.model.Combo>();
                System.Collections.Generic.List<AppLib.model.Combo> itemSourceDoorTimeZone_Permenant_Passage = new System.Collections.Generic.List<AppLib.model.Combo>();
                System.Collections.Generic.List<AppLib.model.Combo> itemSourceDoorTimeZone_Permenant_Passage_Stand = new System.Collections.Generic.List<AppLib.model.Combo>();

                // Every list starts with a blank entry of value 0, so a stored value of 0 shows as
                // an empty selection.
                itemSourceDoorTimeZone_TodayPassage.Add(new AppLib.model.Combo { sDisplay = "", iValue = 0 });
                itemSourceDoorTimeZone_Holiday.Add(new AppLib.model.Combo { sDisplay = "", iValue = 0 });
                itemSourceDoorTimeZone_Holiday_Stand.Add(new AppLib.model.Combo { sDisplay = "", iValue = 0 });
                itemSourceDoorTimeZone_Permenant_Passage.Add(new AppLib.model.Combo { sDisplay = "", iValue = 0 });
                itemSourceDoorTimeZone_Permenant_Passage_Stand.Add(new AppLib.model.Combo { sDisplay = "", iValue = 0 });
                // A single query feeds four of the lists. Rows whose Basic_Holiday text is exactly
                // "Holiday" go to the two holiday lists, and any other row goes to the
                // today-passage and keep-open lists.
                using (System.Data.DataTable dt = AppLib.lib.clsFuncs.GetAllPermenantDoorOpenTimezone_TreeView()) {
                    // The loop runs from 0 to Count - 1, so an empty table leaves those lists
                    // holding only the blank entry.
                    for (int x = 0; x <= dt.Rows.Count - 1; x++) {
                        string name = dt.Rows[x]["TimeZoneName"].ToString();
                        // Non-stand lists take PermenantTimeZone and stand lists take
                        // PermenantTimeZoneForStand. For example, a non-holiday row named Night
                        // with values 3 and 7 yields (Night, 3) in the today-passage list and
                        // (Night, 7) in the keep-open list.
                        if (dt.Rows[x]["Basic_Holiday"].ToString() == "Holiday") {
                            itemSourceDoorTimeZone_Holiday.Add(new AppLib.model.Combo { sDisplay = name, iValue = AppLib.lib.clsCommon.ToInt(dt.Rows[x]["PermenantTimeZone"]) });
                            itemSourceDoorTimeZone_Holiday_Stand.Add(new AppLib.model.Combo { sDisplay = name, iValue = AppLib.lib.clsCommon.ToInt(dt.Rows[x]["PermenantTimeZoneForStand"]) });
                        } else {
                            itemSourceDoorTimeZone_Permenant_Passage_Stand.Add(new AppLib.model.Combo { sDisplay = name, iValue = AppLib.lib.clsCommon.ToInt(dt.Rows[x]["PermenantTimeZoneForStand"]) });
                            itemSourceDoorTimeZone_TodayPassage.Add(new AppLib.model.Combo { sDisplay = name, iValue = AppLib.lib.clsCommon.ToInt(dt.Rows[x]["PermenantTimeZone"]) });
                        }
                    }
                }

                // The Adms passage list comes from a separate time set table, using TZ_Name for
                // display and TZ_ID for the value, independent of the rows above.
                using (System.Data.DataTable dtTimeSet = AppLib.lib.clsSQL.Access_GetTimeSet()) {
                    for (int i = 0; i < dtTimeSet.Rows.Count; i++) {
                        itemSourceDoorTimeZone_Permenant_Passage.Add(new AppLib.model.Combo { sDisplay = dtTimeSet.Rows[i]["TZ_Name"].ToString(), iValue = AppLib.lib.clsCommon.ToInt(dtTimeSet.Rows[i]["TZ_ID"]) });
                    }
                }
                
                // With DisplayMember and ValueMember set, the combo shows sDisplay while its value
                // is the iValue of the chosen Combo.
                this.cboDoorPassageTimezone.ItemsSource = itemSourceDoorTimeZone_TodayPassage;
                this.cboDoorPassageTimezone.DisplayMember = "sDisplay";
                this.cboDoorPassageTimezone.ValueMember = "iValue";

                this.cboDoorPassageHoliday.ItemsSource = itemSourceDoorTimeZone_Holiday;
                this.cboDoorPassageHoliday.DisplayMember = "sDisplay";
                this.cboDoorPassageHoliday.ValueMember = "iValue";

                // The stand holiday combo gets the same names as the holiday combo but with the
                // stand column's values.
                this.cboDoorPassageHoliday_stand.ItemsSource = itemSourceDoorTimeZone_Holiday_Stand;
                this.cboDoorPassageHoliday_stand.DisplayMember = "sDisplay";
                this.cboDoorPassageHoliday_stand.ValueMember = "iValue";

                // The keep-open combo lists the non-holiday zones with their stand values, not the
                // PermenantTimeZone values used by cboDoorPassageTimezone.
                this.cboDoorKeepOpen.ItemsSource = itemSourceDoorTimeZone_Permenant_Passage_Stand;
                this.cboDoorKeepOpen.DisplayMember = "sDisplay";
                this.cboDoorKeepOpen.ValueMember = "iValue";

                // The Adms passage combo is the only one bound to the time set table rows.
                this.cboDoorPassageTimezoneAdms.ItemsSource = itemSourceDoorTimeZone_Permenant_Passage;
                this.cboDoorPassageTimezoneAdms.DisplayMember = "sDisplay";
                this.cboDoorPassageTimezoneAdms.ValueMember = "iValue";
            } catch { }
        }
    }
}
