/*
 * Shows and edits the settings of one zone under a controller node in the door tree. For
 * antipassback and interlocking zones that setting is a mode picked from radio buttons; for the
 * fire alarm zone type it is a paired fire-alarm and burglar-alarm configuration. LoadUI reads the
 * selected node from MainWindow and refreshes localized text and event types when the language has
 * changed. LoadDefault then fills the controls from the database and locks them. Edit unlocks the
 * controls. Apply runs ErrorFree, then StoreZoneInfo writes only the columns that differ from the
 * rows loaded earlier, adding one audit entry per changed field. The burglar record is inserted
 * and updated under the fire alarm record's id, and most burglar changes push an update command to
 * the server.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Controls;

namespace Ingress.Door
{
    public partial class pnlZoneDevice
    {
        private DataTable dtAntiInterlocking = new DataTable();     // Antipassback and Interlocking
        /// <summary>
        /// Fire alarm row set by LoadDefaultZoneTypeDetails. SetFireAlarmSettingMode compares the
        /// form against row 0 of this snapshot, not against a fresh read, both to decide which
        /// columns to update and to supply the old value for each audit entry. It keeps its
        /// previous content when the zone has no doors or no device row.
        /// </summary>
        private DataTable dtFireAlarm = new DataTable();         // Fire Alarm Parameters
        /// <summary>
        /// Burglar alarm row keyed by the same fire alarm setting id and loaded at the same time as
        /// dtFireAlarm. The update branch of SetBurglarAlarmSettingMode reads row 0 of it as the
        /// "old" values, so it must still describe the record that the save is about to change.
        /// </summary>
        private DataTable dtBurglarAlarm = new DataTable();      // Burglar Alarm Parameters
        /// <summary>
        /// Stays null until the first LoadUI that sees a language change.
        /// LoadDropdownlistTriggerCondition reads column 0 as the event code and column 1 as the
        /// translated name, so this table must be loaded before any trigger list is built.
        /// </summary>
        private DataTable dtEventType = null;         // Controller Event Types

        /// <summary>
        /// Number of doors on the selected device, refreshed on each LoadUI. It sets how many
        /// "input N" entries the input-address lists get and which output check box rows are shown.
        /// When it is zero, LoadDefaultZoneTypeDetails loads nothing.
        /// </summary>
        int doorCount = 0;                                 // Door Count
        /// <summary>
        /// Taken from element 4 of the parent tree item's tag in LoadUI. Every switch in this class
        /// dispatches on it. Values that match none of the cases fall into branches that load,
        /// store and sync nothing type-specific.
        /// </summary>
        String zoneType = "";        // Zone type
        /// <summary>
        /// Language the localized text was last built for. LoadUI redoes the translation work only
        /// when this differs from the current system setting.
        /// </summary>
        String languageCode = "";        // Language Code

        /// <summary>
        /// The burglar schedule is kept in fields because only the timezone dialog edits it, not a
        /// control on the panel. Loading sets it from the database, or to the null-timezone and
        /// all-day constants when there is no burglar row. SetBurglarAlarmSettingMode saves it and
        /// audits it.
        /// </summary>
        private string burglarTimezone = string.Empty, burglarAllDay = string.Empty;
        /// <summary>
        /// Localized strings filled by PopulateMultilangual. The lock-until-close, range and
        /// intrusion strings are also the items of the action-type combos, so selections are set by
        /// assigning these same strings back. The description helpers reuse them so that audit text
        /// matches what the user sees.
        /// </summary>
        private string strLock = string.Empty, strAux = string.Empty, strLockUntilClose = string.Empty, strRange = string.Empty, strIntrusionMode = string.Empty, strDefault = string.Empty, strInputReader = string.Empty, strInputPanel = string.Empty;

        /// <summary>
        /// The position in each list equals the position in the comma-separated output-type string.
        /// LoadDropdownlistOutputAddress checks boxes by index, and GetOutType_Fire and
        /// GetOutType_Burglar emit values in this same order.
        /// </summary>
        private List<DevExpress.Xpf.Editors.CheckEdit> fireOutputChecks = new List<DevExpress.Xpf.Editors.CheckEdit>();
        private List<DevExpress.Xpf.Editors.CheckEdit> burglarOutputChecks = new List<DevExpress.Xpf.Editors.CheckEdit>();

        /// <summary>
        /// Doors chosen for the "select door once alarm triggered" action. The door tree dialog
        /// receives it as the current selection, and GetDoor turns its name column into the stored
        /// query string.
        /// </summary>
        private System.Data.DataTable dtSelectedDoors = new DataTable();
        /// <summary>
        /// Door summary text as it was at load time. It is used only as the old value in the audit
        /// entry when the door list changes.
        /// </summary>
        private string oldSelectedDoors = string.Empty;

        public pnlZoneDevice()
        {
            try
            {
                InitializeComponent();

                // The order Lock1, Lock2, Aux1, Aux2, Lock3, Lock4, Aux3, Aux4 is the layout of
                // the stored output string. For example, "1,0,0,1,0,0,0,0" checks Lock1 and Aux2.
                // Reordering these calls would shift every stored setting onto a different output.
                fireOutputChecks.Add(chkLock1);
                fireOutputChecks.Add(chkLock2);
                fireOutputChecks.Add(chkAux1);
                fireOutputChecks.Add(chkAux2);
                fireOutputChecks.Add(chkLock3);
                fireOutputChecks.Add(chkLock4);
                fireOutputChecks.Add(chkAux3);
                fireOutputChecks.Add(chkAux4);

                // Burglar check boxes are registered in the same position order as the fire ones,
                // so one output-string format serves both alarms.
                burglarOutputChecks.Add(chkLock11);
                burglarOutputChecks.Add(chkLock21);
                burglarOutputChecks.Add(chkAux11);
                burglarOutputChecks.Add(chkAux21);
                burglarOutputChecks.Add(chkLock31);
                burglarOutputChecks.Add(chkLock41);
                burglarOutputChecks.Add(chkAux31);
                burglarOutputChecks.Add(chkAux41);

                // Schema for dtSelectedDoors. Rows added at load and after the door dialog fill
                // these five columns, and GetDoor reads the name column by index 1, so the order
                // of the first two columns matters.
                dtSelectedDoors.Columns.Add(AppLib.Constants.DoorTreePanel.column_LockID, typeof(int));
                dtSelectedDoors.Columns.Add(AppLib.Constants.DoorTreePanel.column_LockName, typeof(string));
                dtSelectedDoors.Columns.Add(AppLib.Constants.DoorTreePanel.column_LockCode, typeof(string));
                dtSelectedDoors.Columns.Add(AppLib.Constants.DoorTreePanel.column_ParentName, typeof(string));
                dtSelectedDoors.Columns.Add(AppLib.Constants.DoorTreePanel.column_IsChecked, typeof(bool));
            }
            catch { }
        }

        /**
         * Populate multilangual controls text.
         */
        protected void PopulateMultilangual()
        {
            // Rebuilds every caption in the current language. Several burglar-side labels copy the
            // content of their fire-side counterparts, so those copies must stay after the fire
            // labels are assigned.
            gbBasicInformation.Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Panel_BasicInformation);
            tabDetailsAntiInterlocking.Header = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Zone_Antipassback);
            tabFireAlarm.Header = tabDetailsAntiInterlocking.Header;
            chkName_Burglar.Content = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Zone_BurglarAlarm);
            chkName_Fire.Content = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Zone_FireAlarm);

            btnApply.Content = AppLib.lib.clsLanguage.Label_Apply;
            btnEdit.Content = AppLib.lib.clsLanguage.Label_Edit;
            btnCancel.Content = AppLib.lib.clsLanguage.Label_Cancel;

            lblName.Text = AppLib.lib.clsLanguage.Label_Name;
            lblType.Text = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Zone_Type);
            lblFireAlarmCondition.Content = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Panel_Conditions);
            lblTriggerCondition.Content = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Panel_EventType);
            lblInputAddress.Content = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Panel_InputAddress);
            lblFireAlarmAction.Content = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Panel_Action);
            lblOutputaddress.Content = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Panel_OutputAddress);
            lblActionType.Content = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Zone_ActionType);
            lblDelay.Content = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Zone_OutTime);

            // Delay caption followed by the timer unit in brackets. Both delay descriptions and
            // the door action delay description reuse this composed text.
            lblDelayDesc.Content = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Zone_OutTime) + " " + AppLib.Constants.SYMBOL.BRACKET_OPEN + AppLib.Constants.Ingress.Device.Zone_TimerUnit + AppLib.Constants.SYMBOL.BRACKET_CLOSE;
            lblTimezone.Content = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Zone_Timezone);
            lblStopAlarm.Content = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Zone_StopAlarm);
            lblStopAlarm1.Content = lblStopAlarm.Content;

            lblSelectDoorOnceAlarmTriggered.Text = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Zone_SelectDoorOnceAlarmTriggered);
            lblSelectDoorOnceAlarmTriggeredAction.Text = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Zone_SelectDoorOnceAlarmTriggeredAction);
            lblSelectDoorOnceAlarmTriggeredDelay.Text = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Zone_SelectDoorOnceAlarmTriggeredDelay);
            lblSelectDoorOnceAlarmTriggeredDelayDesc.Content = lblDelayDesc.Content;

            // The burglar tab reuses the fire tab's captions. Moving these lines above the
            // assignments they copy would give the burglar tab empty or stale labels.
            lblFireAlarmCondition1.Content = lblFireAlarmCondition.Content;
            lblTriggerCondition1.Content = lblTriggerCondition.Content;
            lblInputAddress1.Content = lblInputAddress.Content;
            lblFireAlarmAction1.Content = lblFireAlarmAction.Content;
            lblOutputaddress1.Content = lblOutputaddress.Content;
            lblActionType1.Content = lblActionType.Content;
            lblDelay1.Content = lblDelay.Content;
            lblDelayDesc1.Content = lblDelayDesc.Content;
            lblManualSync.Content = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Zone_ManualSync);
            
            // Lock and aux prefixes are stored in fields, and each output check box is labelled
            // prefix plus its number. The same numbering appears on both tabs.
            strLock = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Panel_Lock);
            strAux = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Panel_Aux);
            chkLock1.Content = strLock + " " + AppLib.Constants.INTEGER.INT_1;
            chkLock2.Content = strLock + " " + AppLib.Constants.INTEGER.INT_2;
            chkLock3.Content = strLock + " " + AppLib.Constants.INTEGER.INT_3;
            chkLock4.Content = strLock + " " + AppLib.Constants.INTEGER.INT_4;
            chkAux1.Content = strAux + " " + AppLib.Constants.INTEGER.INT_1;
            chkAux2.Content = strAux + " " + AppLib.Constants.INTEGER.INT_2;
            chkAux3.Content = strAux + " " + AppLib.Constants.INTEGER.INT_3;
            chkAux4.Content = strAux + " " + AppLib.Constants.INTEGER.INT_4;

            chkLock11.Content = strLock + " " + AppLib.Constants.INTEGER.INT_1;
            chkLock21.Content = strLock + " " + AppLib.Constants.INTEGER.INT_2;
            chkLock31.Content = strLock + " " + AppLib.Constants.INTEGER.INT_3;
            chkLock41.Content = strLock + " " + AppLib.Constants.INTEGER.INT_4;
            chkAux11.Content = strAux + " " + AppLib.Constants.INTEGER.INT_1;
            chkAux21.Content = strAux + " " + AppLib.Constants.INTEGER.INT_2;
            chkAux31.Content = strAux + " " + AppLib.Constants.INTEGER.INT_3;
            chkAux41.Content = strAux + " " + AppLib.Constants.INTEGER.INT_4;

            // These strings must be filled before LoadDropdownList and the LoadDropdownlist*
            // helpers run, because those helpers add the strings as combo items and select items
            // by them.
            strInputPanel = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Panel_InputPnl);
            strLockUntilClose = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.ZoneActionType_LockUntilClose);
            strRange = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.ZoneActionType_Range);
            strIntrusionMode = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.ZoneActionType_IntrusionMode);
            strDefault = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Zone_Default);
            strInputReader = AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Panel_InputRdr);
        }

        /**
         * Load controls data.
         */
        public void LoadUI()
        {
            // Translation work, the event type reload and the door action list run only when the
            // language changed, which spares those database reads on every node selection.
            if (languageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
            {
                PopulateMultilangual();
                languageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
                // Event types are reread and their description column is translated in place, so
                // trigger combos built later show localized names.
                dtEventType = AppLib.lib.clsFuncs.GetAllControllerEventType();
                AppLib.lib.clsFuncs.PopulateMultilangual_DataTable(dtEventType, AppLib.Constants.Database.ControllerEventType.column_Description);
                // Called after PopulateMultilangual because it adds the freshly translated action
                // strings as items.
                LoadDropdownList();
            }

            // The selected node's parent is expected to be a TreeViewItem whose tag is an object
            // array of at least five elements. LoadUI has no catch, so any other shape throws out
            // of this method.
            System.Windows.Controls.TreeViewItem item = (System.Windows.Controls.TreeViewItem)MainWindow.selectedNode.Parent;
            zoneType = ((object[])item.Tag)[4].ToString();
            doorCount = AppLib.lib.clsFuncs.GetDoorCountByIdDevice(MainWindow.selectedNodeID.ToString());
            // LoadDefault needs zoneType and doorCount already set, because the loaders, the
            // output row layout and the tab choice all depend on them.
            LoadDefault();

            // Edit is enabled only if the user holds the edit privilege for this zone type. Types
            // not listed stay editable. This runs after LoadDefault, which has already made the
            // Edit button visible.
            switch (zoneType)
            {
                case AppLib.Constants.PROPERTY.ZONE_TYPE_ANTIPASSBACK:
                    btnEdit.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.Antipassback_Edit;
                    break;
                case AppLib.Constants.PROPERTY.ZONE_TYPE_INTERLOCKING:
                    btnEdit.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.Interlocking_Edit;
                    break;
                case AppLib.Constants.PROPERTY.ZONE_TYPE_FIRE_ALARM:
                    btnEdit.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.FireAlarm_Edit;
                    break;
                case AppLib.Constants.PROPERTY.ZONE_TYPE_FIRST_CARD_UNLOCK:
                    btnEdit.IsEnabled = AppLib.IngressLib.UserPrivilege.Device.Zone.FirstCardUnlock_Edit;
                    break;
                default:
                    btnEdit.IsEnabled = true;
                    break;
            }
        }

        /**
         * Load controls default data.
         */
        protected void LoadDefault()
        {
            // The order is fill, then lock, then pick the tab. Locking after filling also disables
            // the radio buttons that the fill just created.
            LoadDefaultZoneDetails();
            SetControlEditable(false);
            SetTabIndex();
        }

        /**
         * Load zone details.
         */
        protected void LoadDefaultZoneDetails()
        {
            try
            {
                // The zone name comes from element 1 of the selected node's tag. Any failure in
                // this method or in the type-specific load is written to the error log and not
                // shown to the user.
                txtName.Text = ((object[])MainWindow.selectedNode.Tag)[1].ToString();
                txtType.Text = GetZoneTypeModeDescription();
                LoadDefaultZoneTypeDetails();
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.Constants.Logger.TYPE_INGRESS, AppLib.Constants.Logger.CATEGORY_ERROR, AppLib.Constants.FunctionName.LOAD_DEFAULT_ZONE_DETAILS, ex.Message);
            }
        }

        /**
         * Load specific zone type data.
         */
        protected void LoadDefaultZoneTypeDetails()
        {
            // The zone type id is needed only by the antipassback and interlocking defaults, which
            // list the modes allowed for this type and door count.
            string zoneTypeID = AppLib.lib.clsFuncs.GetZoneTypeIDByZoneTypeName(zoneType);

            // With no doors, nothing below runs and every control keeps whatever it showed before.
            if (doorCount > 0)
            {
                System.Windows.Controls.TreeViewItem item = (System.Windows.Controls.TreeViewItem)MainWindow.selectedNode.Parent;
                string parentControllerId = ((object[])item.Tag)[0].ToString();

                // The device row supplies the current mode column for antipassback or
                // interlocking, or the fire alarm setting id for fire alarm zones. The table is
                // disposed when the block exits.
                using (DataTable dt = AppLib.lib.clsFuncs.GetDeviceInfoFromZone(parentControllerId, MainWindow.selectedNodeID.ToString()))
                {
                    if (dt.Rows.Count > 0)
                    {
                        switch (zoneType)
                        {
                            case AppLib.Constants.PROPERTY.ZONE_TYPE_ANTIPASSBACK:
                                // The stored antipassback mode id is passed through so that
                                // GetRadioButton can pre-check the matching option.
                                LoadDefaultAntiPassAndInterlock(zoneTypeID, doorCount, dt.Rows[0][AppLib.Constants.Database.ZoneDevice.column_ModeAntipassback].ToString());
                                break;
                            case AppLib.Constants.PROPERTY.ZONE_TYPE_INTERLOCKING:
                                LoadDefaultAntiPassAndInterlock(zoneTypeID, doorCount, dt.Rows[0][AppLib.Constants.Database.ZoneDevice.column_ModeInterlocking].ToString());
                                break;
                            case AppLib.Constants.PROPERTY.ZONE_TYPE_FIRE_ALARM:
                                // All outputs are cleared first because
                                // LoadDropdownlistOutputAddress sets only the positions present in
                                // the stored string. Without this, boxes from a previously shown
                                // zone could stay checked.
                                foreach (DevExpress.Xpf.Editors.CheckEdit item2 in fireOutputChecks)
                                {
                                    item2.IsChecked = false;
                                }
                                foreach (DevExpress.Xpf.Editors.CheckEdit item2 in burglarOutputChecks)
                                {
                                    item2.IsChecked = false;
                                }

                                // One setting id keys both the fire row and the burglar row; an
                                // empty or "0" value means no fire record exists yet.
                                var zoneDeviceSettingMode = dt.Rows[0][AppLib.Constants.Database.ZoneDevice.column_IsFireAlarMode].ToString();
                                dtFireAlarm = AppLib.lib.clsFuncs.GetAllInfoFromZoneFireAlarm(zoneDeviceSettingMode);
                                dtBurglarAlarm = AppLib.lib.clsFuncs.GetAllInfoFromZoneBurglarAlarm(zoneDeviceSettingMode);

                                if (dtFireAlarm.Rows.Count > 0)
                                {
                                    // fireAlarmSettings
                                    chkName_Fire.IsChecked = dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_IsEnabled].ToString() == AppLib.Constants.Database.ZFireAlarm.IS_ENABLED;
                                    // The trigger combo is filled before the input address,
                                    // because the trigger change handler rebuilds the input list
                                    // with no address. The stored address is then applied by the
                                    // following call.
                                    LoadDropdownlistTriggerCondition(cboTriggerCondition, dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_EventType].ToString());
                                    LoadDropdownlistInputAddress(cboInputAddress, dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_EventType].ToString(), dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_InAddress].ToString());
                                    LoadDropdownlistOutputAddress(true, dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_OutType].ToString());
                                    LoadDropdownlistActionType(cboActionType, txtDelay, dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_OutTime].ToString());

                                    // Action Confirmation
                                    chkStopAlarm.IsChecked = dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_IsActionConfirmationEnabled].ToString() != AppLib.Constants.Database.ZFireAlarm.IS_ENABLED;

                                    // SelectDoorOnceAlarmTriggered
                                    txtSelectDoorOnceAlarmTriggered.Text = string.Empty;
                                    // The door table is emptied before being refilled from the
                                    // stored query string, so repeated loads do not accumulate
                                    // rows.
                                    dtSelectedDoors.Rows.Clear();

                                    // The stored query string is trimmed. When it is non-empty it
                                    // is turned back into door rows and summary text; otherwise
                                    // the door list stays empty.
                                    string qsDevice = dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_QueryString].ToString().Trim();
                                    if (qsDevice != "")
                                    {
                                        // Only the lock name and parent name can be recovered from
                                        // the stored query, so the id is set to 0 and the code is
                                        // left blank in each rebuilt row.
                                        DataTable dt2 = AppLib.lib.clsFuncs.GetReportSchedulerDetail_Door(qsDevice);
                                        if (dt2.Rows.Count > 0)
                                        {
                                            foreach (DataRow dtRow in dt2.Rows)
                                            {
                                                DataRow row = dtSelectedDoors.NewRow();
                                                row[AppLib.Constants.DoorTreePanel.column_LockID] = 0;
                                                row[AppLib.Constants.DoorTreePanel.column_LockName] = dtRow[AppLib.Constants.DoorTreePanel.column_LockName].ToString();
                                                row[AppLib.Constants.DoorTreePanel.column_LockCode] = "";
                                                row[AppLib.Constants.DoorTreePanel.column_ParentName] = dtRow[AppLib.Constants.DoorTreePanel.column_ParentName].ToString();
                                                row[AppLib.Constants.DoorTreePanel.column_IsChecked] = false;
                                                dtSelectedDoors.Rows.Add(row);
                                            }
                                        }

                                        // The summary text is built from column 1 of the recovered
                                        // rows, the same column GetDoor serializes. Saving
                                        // unchanged doors therefore reproduces a matching query
                                        // string.
                                        txtSelectDoorOnceAlarmTriggered.Text = AppLib.lib.clsCommon.GetQueryString(dt2, 1);
                                    }

                                    // Snapshot of the door summary, kept as the old value for the
                                    // door-list audit entry.
                                    oldSelectedDoors = txtSelectDoorOnceAlarmTriggered.Text;
                                    // The stored action index maps onto the combo order: 0 lock
                                    // until close, 1 range, 2 intrusion mode. The stored delay is
                                    // shown only for range; other types display "1". This
                                    // assignment comes after the trigger combo is filled, so the
                                    // reset in ShowTriggeredAlarmDoorOptions does not override it.
                                    cboSelectDoorOnceAlarmTriggeredActionType.SelectedIndex = AppLib.lib.clsCommon.ToInt(dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_ActionDoorOnceAlarmTriggeredType]);
                                    if (cboSelectDoorOnceAlarmTriggeredActionType.SelectedIndex == 1) txtSelectDoorOnceAlarmTriggeredDelay.Text = dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_ActionDoorOnceAlarmTriggeredDelay].ToString().Trim();
                                    else txtSelectDoorOnceAlarmTriggeredDelay.Text = AppLib.Constants.INTEGER.INT_STR_1;
                                }
                                else
                                {
                                    // fireAlarmSettings
                                    chkName_Fire.IsChecked = false;
                                    // Defaults when no fire row exists. The trigger is set to the
                                    // none code, and the empty address matches no number, so the
                                    // default entry is selected.
                                    LoadDropdownlistTriggerCondition(cboTriggerCondition, AppLib.Constants.Database.ControllerEventType.CODE_NONE);
                                    LoadDropdownlistInputAddress(cboInputAddress, AppLib.Constants.Database.ControllerEventType.CODE_NONE, "");
                                    // Single-door devices get their own default output string;
                                    // every other door count uses the shared default.
                                    if (doorCount == 1)
                                    {
                                        LoadDropdownlistOutputAddress(true, AppLib.Constants.Database.ZFireAlarm.DEFAULT_1_DOOR);
                                    }
                                    else
                                    {
                                        LoadDropdownlistOutputAddress(true, AppLib.Constants.Database.ZFireAlarm.DEFAULT_234_DOOR);
                                    }
                                    LoadDropdownlistActionType(cboActionType, txtDelay, AppLib.Constants.Database.ZFireAlarm.DEFAULT_OUT_TIME);

                                    chkStopAlarm.IsChecked = false;

                                    // SelectDoorOnceAlarmTriggered
                                    txtSelectDoorOnceAlarmTriggered.Text = string.Empty;
                                    dtSelectedDoors.Rows.Clear();

                                    // Index 2 is intrusion mode. This matches the fallback of "2"
                                    // that SetFireAlarmSettingMode uses when the stored action
                                    // type is blank.
                                    cboSelectDoorOnceAlarmTriggeredActionType.SelectedIndex = 2;
                                    txtSelectDoorOnceAlarmTriggeredDelay.Text = AppLib.Constants.INTEGER.INT_STR_1;
                                }

                                // Runs after the door text is final. With no doors, the action and
                                // delay controls are hidden; otherwise the action combo is shown.
                                ShowSelectDoorOnceAlarmTriggeredDelay();

                                // burgularAlarmSettings
                                if(dtBurglarAlarm.Rows.Count > 0)
                                {
                                    // Timezone and all-day values are copied to fields, because
                                    // only the timezone dialog changes them and saving reads them
                                    // from there.
                                    burglarTimezone = dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_TimeZone].ToString();
                                    burglarAllDay = dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_IsAllDay].ToString();

                                    chkName_Burglar.IsChecked = dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_IsEnabled].ToString() == AppLib.Constants.Database.ZBurglarAlarm.IS_ENABLED;
                                    // Manual sync is checked only when the stored flag equals the
                                    // enabled constant. Stop alarm, below, is checked when the
                                    // stored confirmation flag is anything other than the enabled
                                    // constant, which mirrors GetStopAlarmValue.
                                    chkManualSync.IsChecked = dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_IsManualSyncEnabled].ToString() == AppLib.Constants.Database.ZBurglarAlarm.IS_MANUAL_SYNC_ENABLED;

                                    LoadDropdownlistTriggerCondition(cboTriggerCondition1, dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_EventType].ToString());
                                    LoadDropdownlistInputAddress(cboInputAddress1, dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_EventType].ToString(), dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_InAddress].ToString());
                                    LoadDropdownlistOutputAddress(false, dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_OutType].ToString());
                                    LoadDropdownlistActionType(cboActionType1, txtDelay1, dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_OutTime].ToString());
                                    chkStopAlarm1.IsChecked = dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_IsActionConfirmationEnabled].ToString() != AppLib.Constants.Database.ZBurglarAlarm.IS_ENABLED;
                                }
                                else
                                {
                                    // With no burglar row, the schedule starts as the null
                                    // timezone with all-day set. These values are written as-is if
                                    // the burglar record is inserted.
                                    burglarTimezone = AppLib.Constants.TIMEZONE.NULL_TIMEZONE;
                                    burglarAllDay = AppLib.Constants.TIMEZONE.ALLDAY;

                                    chkName_Burglar.IsChecked = false;
                                    chkManualSync.IsChecked = false;
                                    LoadDropdownlistTriggerCondition(cboTriggerCondition1, AppLib.Constants.Database.ControllerEventType.CODE_NONE);
                                    // The hyphen address never equals a door number, so the
                                    // default entry ends up selected, just as an empty address
                                    // would.
                                    LoadDropdownlistInputAddress(cboInputAddress1, AppLib.Constants.Database.ControllerEventType.CODE_NONE, AppLib.Constants.SYMBOL.HYPHEN);
                                    if (doorCount == 1)
                                    {
                                        LoadDropdownlistOutputAddress(false, AppLib.Constants.Database.ZBurglarAlarm.DEFAULT_1_DOOR);
                                    }
                                    else
                                    {
                                        LoadDropdownlistOutputAddress(false, AppLib.Constants.Database.ZBurglarAlarm.DEFAULT_234_DOOR);
                                    }
                                    LoadDropdownlistActionType(cboActionType1, txtDelay1, AppLib.Constants.Database.ZBurglarAlarm.DEFAULT_OUT_TIME);
                                    chkStopAlarm1.IsChecked = false;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        /**
         * Load antipassback and interlock default.
         */
        protected void LoadDefaultAntiPassAndInterlock(string zoneTypeID, int doorCount, string modeID)
        {
            // Clears the options from any earlier load, so reloading a zone does not duplicate
            // radio buttons.
            pnlStack.Children.Clear();
            using (DataTable dt = AppLib.lib.clsFuncs.GetZoneTypeAntipassbackAndInterlockDefaultSelection(zoneTypeID, doorCount))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Each default-selection row gives a mode id in column 0 and a text key in
                    // column 1. The key is translated before it becomes the caption.
                    RadioButton rb = GetRadioButton(dr[0].ToString(), AppLib.lib.clsFuncs.PopulateMultilangual(dr[1].ToString()), modeID);
                    pnlStack.Children.Add(rb);
                }
            }
        }

        /**
         * Get RadioButton.
         *
         * @param   string  id      Control Id.
         * @param   string  text    Display text.
         * @param   string  modeID
         */
        protected RadioButton GetRadioButton(string id, string text, string modeID)
        {
            // The name is the object prefix plus the mode id, and GetSelectedModeID recovers the
            // id by splitting the name at underscores. An id containing an underscore would
            // therefore not round-trip.
            RadioButton rb = new RadioButton();
            rb.Content = text;
            rb.Name = AppLib.Constants.DeviceManagement.OBJECT_RDO + id;
            rb.FontSize = AppLib.Constants.INTEGER.INT_15;
            // Created disabled so that a reload leaves the zone read-only until Edit calls
            // SetControlEditable(true).
            rb.IsEnabled = false;
            // Only the option whose id equals the stored mode is checked. If none matches, nothing
            // is selected and ErrorFree will refuse to save.
            if (id == modeID) rb.IsChecked = true;
            return rb;
        }

        /**
         * Load drop down list trigger condition.
         *
         * @param   ComboBoxEdit    cbo         Control ComboBoxEdit.
         * @param   string          eventType   Event type
         */
        protected void LoadDropdownlistTriggerCondition(DevExpress.Xpf.Editors.ComboBoxEdit cbo, string eventType)
        {
            // Items are cleared and the list is rebound to a fresh ItemsSource on every call. Save
            // code reads EditValue as the trigger event code.
            cbo.Items.Clear();
            int index = AppLib.Constants.INTEGER.INT_0;
            System.Collections.Generic.List<AppLib.model.EventType> arr = new System.Collections.Generic.List<AppLib.model.EventType>();
            for (int i = 0; i <= dtEventType.Rows.Count - 1; i++)
            {
                arr.Add(new AppLib.model.EventType { sEventType = dtEventType.Rows[i][0].ToString(), sName = dtEventType.Rows[i][1].ToString() });
                // The loop does not stop at the first match, so with duplicate codes the last one
                // wins. When nothing matches, index stays 0 and the first event type is selected.
                if (dtEventType.Rows[i][0].ToString() == eventType)
                {
                    index = i;
                }
            }
            cbo.ItemsSource = arr;
            cbo.DisplayMember = AppLib.Constants.SYMBOL.NAME;
            cbo.ValueMember = AppLib.Constants.DeviceManagement.COL_EVENT_TYPE;
            cbo.SelectedIndex = index;
        }

        /**
         * Load drop down list input address.
         *
         * @param   ComboBoxEdit    cbo         Control ComboBoxEdit.
         * @param   string          eventType   Event type.
         * @param   string          inputaddress
         */
        protected void LoadDropdownlistInputAddress(DevExpress.Xpf.Editors.ComboBoxEdit cbo, string eventType, string inputaddress)
        {
            // The list is default first, then one entry per door, so a selected index equals the
            // address number that is saved. For example, "input 2" is index 2 and is stored as
            // "2".
            cbo.Items.Clear();
            cbo.Items.Add(strDefault);
            
            string prefix = strInputPanel;
            // Request-to-exit events, including the aux variant, take reader inputs; all other
            // events take panel inputs. GetInInaddressDesc applies the same rule for audit text.
            if (eventType == AppLib.Constants.Database.ControllerEventType.EVENT_REQUEST_TO_EXIT || eventType == AppLib.Constants.Database.ControllerEventType.EVENT_REQUEST_TO_EXIT_AUX) prefix = strInputReader;
            bool isSelected = true;
            for (int i = AppLib.Constants.INTEGER.INT_1; i <= doorCount; i++)
            {
                string strDisplay = prefix + AppLib.Constants.SYMBOL.SPACE + i.ToString();
                cbo.Items.Add(strDisplay);
                // Once a match is found, isSelected turns false and later doors no longer reset
                // the choice. Example with 3 doors and address "2": door 1 selects default, door 2
                // selects "input 2", door 3 is skipped.
                if (isSelected)
                {
                    // A blank event type always leaves the default entry selected, whatever
                    // address was passed in.
                    if (eventType == AppLib.Constants.SYMBOL.BLANK)
                    {
                        cbo.SelectedItem = strDefault;
                        cbo.Text = strDefault;
                    }
                    else
                    {
                        if (inputaddress == i.ToString())
                        {
                            isSelected = false;
                            cbo.SelectedItem = strDisplay;
                            cbo.Text = strDisplay;
                        }
                        else
                        {
                            cbo.SelectedItem = strDefault;
                            cbo.Text = strDefault;
                        }
                    }
                }
            }
        }

        /**
         * Load output address check boxes.
         *
         * @param   bool    bIsFire     Fire Alarm(true) or Burglar Alarm(false).
         * @param   string  outType     Output Type.
         */
        protected void LoadDropdownlistOutputAddress(bool bIsFire, string outType)
        {
            try
            {
                // The output string is split on commas, and a position is checked only when its
                // value equals the "1" constant. Any other value unchecks it.
                string[] arrOutType = outType.Split(',');

                if (bIsFire)
                {
                    // Rows 1 to 3 of the fire output grid are collapsed first, then shown at 25 px
                    // only for 2 doors (row 1) or 4 doors (rows 1 to 3). Other door counts leave
                    // all three rows collapsed.
                    gFire_Row1.Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);
                    gFire_Row2.Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);
                    gFire_Row3.Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);

                    if (doorCount == AppLib.Constants.INTEGER.INT_2)
                    {
                        gFire_Row1.Height = new System.Windows.GridLength(25, System.Windows.GridUnitType.Pixel);
                    }
                    else if (doorCount == AppLib.Constants.INTEGER.INT_4)
                    {
                        gFire_Row1.Height = new System.Windows.GridLength(25, System.Windows.GridUnitType.Pixel);
                        gFire_Row2.Height = new System.Windows.GridLength(25, System.Windows.GridUnitType.Pixel);
                        gFire_Row3.Height = new System.Windows.GridLength(25, System.Windows.GridUnitType.Pixel);
                    }

                    // Box i takes position i of the string. More than eight positions would
                    // overrun the list, and the outer catch then stops the loop with the first
                    // eight already applied.
                    for (int i = 0; i <= arrOutType.Length - 1; i++)
                    {
                        fireOutputChecks[i].IsChecked = arrOutType[i] == AppLib.Constants.INTEGER.INT_STR_1;
                    }
                }
                else
                {
                    // The burglar grid follows the same door-count row rules as the fire grid.
                    gBurglar_Row1.Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);
                    gBurglar_Row2.Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);
                    gBurglar_Row3.Height = new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);

                    if (doorCount == AppLib.Constants.INTEGER.INT_2)
                    {
                        gBurglar_Row1.Height = new System.Windows.GridLength(25, System.Windows.GridUnitType.Pixel);
                    }
                    else if (doorCount == AppLib.Constants.INTEGER.INT_4)
                    {
                        gBurglar_Row1.Height = new System.Windows.GridLength(25, System.Windows.GridUnitType.Pixel);
                        gBurglar_Row2.Height = new System.Windows.GridLength(25, System.Windows.GridUnitType.Pixel);
                        gBurglar_Row3.Height = new System.Windows.GridLength(25, System.Windows.GridUnitType.Pixel);
                    }

                    for (int i = 0; i <= arrOutType.Length - 1; i++)
                    {
                        burglarOutputChecks[i].IsChecked = arrOutType[i] == AppLib.Constants.INTEGER.INT_STR_1;
                    }
                }
            }
            catch { }
        }

        /**
         * Load drop down list action type.
         *
         * @param   ComboBoxEdit    cbo         Control ComboBoxEdit.
         * @param   TextEdit        txt         Control TextEdit.
         * @param   string          outtime     Output Time
         */
        protected void LoadDropdownlistActionType(DevExpress.Xpf.Editors.ComboBoxEdit cbo, DevExpress.Xpf.Editors.TextEdit txt, string outtime)
        {
            // The items are added in the order lock until close, range, intrusion mode.
            // GetDelayTime_Fire and GetDelayTime_Burglar rely on those indices 0, 1 and 2.
            cbo.Items.Clear();
            cbo.Items.Add(strLockUntilClose);
            cbo.Items.Add(strRange);
            cbo.Items.Add(strIntrusionMode);

            // The stored out time is either one of two marker constants or a delay value. Anything
            // that is not a marker is treated as range.
            if (outtime == AppLib.Constants.Database.ZFireAlarmSettingMode.OUT_TIME_LOCK_UNTIL_CLOSE)
            {
                cbo.SelectedItem = strLockUntilClose;
                cbo.Text = strLockUntilClose;
            }
            else if (outtime == AppLib.Constants.Database.ZFireAlarmSettingMode.OUT_TIME_INTRUSION_MODE)
            {
                cbo.SelectedItem = strIntrusionMode;
                cbo.Text = strIntrusionMode;
            }
            else
            {
                cbo.SelectedItem = strRange;
                cbo.Text = strRange;

                // An empty out time shows the default range value. For lock until close and
                // intrusion mode the delay box is left untouched.
                if (outtime == string.Empty)
                {
                    txt.Text = AppLib.Constants.Database.ZFireAlarmSettingMode.OUT_TIME_RANGE;
                }
                else
                {
                    txt.Text = outtime;
                }
            }
        }

        /**
         * Load drop down list.
         */
        protected void LoadDropdownList()
        {
            // The door action combo uses the same three strings in the same order, so a stored
            // index selects the matching action. It is rebuilt only when the language changes.
            cboSelectDoorOnceAlarmTriggeredActionType.Items.Clear();
            cboSelectDoorOnceAlarmTriggeredActionType.Items.Add(strLockUntilClose);
            cboSelectDoorOnceAlarmTriggeredActionType.Items.Add(strRange);
            cboSelectDoorOnceAlarmTriggeredActionType.Items.Add(strIntrusionMode);
        }

        /**
         * Set tab index.
         */
        protected void SetTabIndex()
        {
            // Antipassback and interlocking share the first tab; fire alarm uses the second. Other
            // types leave tab visibility and selection as they were.
            switch (zoneType)
            {
                case AppLib.Constants.PROPERTY.ZONE_TYPE_ANTIPASSBACK:
                case AppLib.Constants.PROPERTY.ZONE_TYPE_INTERLOCKING:
                    tabDetailsAntiInterlocking.Visibility = System.Windows.Visibility.Visible;
                    tabFireAlarm.Visibility = System.Windows.Visibility.Collapsed;
                    tabUC.SelectedIndex = AppLib.Constants.INTEGER.INT_0;
                    break;

                case AppLib.Constants.PROPERTY.ZONE_TYPE_FIRE_ALARM:
                    tabDetailsAntiInterlocking.Visibility = System.Windows.Visibility.Collapsed;
                    tabFireAlarm.Visibility = System.Windows.Visibility.Visible;
                    tabUC.SelectedIndex = AppLib.Constants.INTEGER.INT_1;
                    break;
                default:
                    break;
            }
        }

        /**
         * Set control editable.
         *
         * @param   bool    status  Editable status
         */
        protected void SetControlEditable(bool status)
        {
            // The edit state is published globally as well as applied to the controls here.
            AppLib.IngressLib.SystemSettings.IsEditState = status;

            // The cast assumes every child of pnlStack is a RadioButton, which holds while
            // LoadDefaultAntiPassAndInterlock is the only code that adds to it.
            foreach (RadioButton rd in pnlStack.Children)
            {
                rd.IsEnabled = status;
            }

            chkName_Burglar.IsEnabled = status;
            chkName_Fire.IsEnabled = status;
            chkLock1.IsEnabled = status;
            chkLock2.IsEnabled = status;
            chkLock3.IsEnabled = status;
            chkLock4.IsEnabled = status;
            chkAux1.IsEnabled = status;
            chkAux2.IsEnabled = status;
            chkAux3.IsEnabled = status;
            chkAux4.IsEnabled = status;
            cboActionType.IsEnabled = status;
            cboTriggerCondition.IsEnabled = status;
            cboInputAddress.IsEnabled = status;
            txtDelay.IsEnabled = status;
            chkStopAlarm.IsEnabled = status;
            txtSelectDoorOnceAlarmTriggered.IsEnabled = status;
            txtSelectDoorOnceAlarmTriggeredDelay.IsEnabled = status;
            btntxtSelectDoorOnceAlarmTriggered.IsEnabled = status;
            cboSelectDoorOnceAlarmTriggeredActionType.IsEnabled = status;

            chkLock11.IsEnabled = status;
            chkLock21.IsEnabled = status;
            chkLock31.IsEnabled = status;
            chkLock41.IsEnabled = status;
            chkAux11.IsEnabled = status;
            chkAux21.IsEnabled = status;
            chkAux31.IsEnabled = status;
            chkAux41.IsEnabled = status;
            cboActionType1.IsEnabled = status;
            cboTriggerCondition1.IsEnabled = status;
            cboInputAddress1.IsEnabled = status;
            txtDelay1.IsEnabled = status;
            btnTimezone.IsEnabled = status;
            chkManualSync.IsEnabled = status;
            chkStopAlarm1.IsEnabled = status;

            // In edit mode, Apply and Cancel replace Edit; otherwise only Edit is shown. Hidden
            // keeps the buttons' layout space.
            if (status)
            {
                btnApply.Visibility = System.Windows.Visibility.Visible;
                btnCancel.Visibility = System.Windows.Visibility.Visible;
                btnEdit.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                btnApply.Visibility = System.Windows.Visibility.Hidden;
                btnEdit.Visibility = System.Windows.Visibility.Visible;
                btnCancel.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /**
         * 
         * Click Event: Switch to edit mode.
         * 
         */
        private void btnEdit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Editing is blocked while MainWindow reports a server configuration change.
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            SetControlEditable(true);
        }

        /**
         * 
         * Click Event: Cancel the changes.
         * 
         */
        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            // Controls are locked before reloading. Radio buttons recreated by the reload start
            // disabled, so everything ends up read-only with the stored values.
            SetControlEditable(false);
            LoadDefaultZoneDetails();
        }

        /**
         * 
         * Click Event: Store zone details.
         * 
         */
        private void btnApply_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Reloading happens only on success. On failure the panel stays in edit mode with the
            // user's input intact.
            if (StoreZoneDeviceInfo())
            {
                LoadDefault();
            }
        }

        /**
         * Store zone details.
         *
         * @return  bool    <c>true</c> if it succeeds, <c>false</c> if it fails
         */
        public bool StoreZoneDeviceInfo()
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return false;
            }

            // ErrorFree returns the concatenated validation messages, and a blank result means the
            // input passed validation.
            string strError = ErrorFree();
            if (strError == AppLib.Constants.SYMBOL.BLANK)
            {
                // A wait cursor covers the database writes and is restored to the arrow on both
                // the success and the failure path.
                this.Cursor = System.Windows.Input.Cursors.Wait;

                bool bRes = StoreZoneInfo(tabUC.SelectedIndex);

                this.Cursor = System.Windows.Input.Cursors.Arrow;
                return bRes;
            }
            else
            {
                this.Cursor = System.Windows.Input.Cursors.Arrow;
                MainWindow.ShowMessageBox(strError, System.Windows.MessageBoxImage.Exclamation);
                return false;
            }
        }

        /**
         * Store zone details.
         *
         * @param   int     selectedIndex   Selected index.
         *
         * @return  bool    <c>true</c> if it succeeds, <c>false</c> if it fails
         */
        protected bool StoreZoneInfo(int selectedIndex)
        {
            try
            {
                // Parent controller id and name come from elements 0 and 1 of the parent tag, and
                // the zone name from element 1 of the node's tag. They identify the record and
                // label the audit entries.
                System.Windows.Controls.TreeViewItem item = (System.Windows.Controls.TreeViewItem)MainWindow.selectedNode.Parent;

                string parentControllerId = ((object[])item.Tag)[AppLib.Constants.INTEGER.INT_0].ToString();
                string parentControllerName = ((object[])item.Tag)[AppLib.Constants.INTEGER.INT_1].ToString();
                string iZoneId = MainWindow.selectedNodeID.ToString();
                string zoneName = ((object[])MainWindow.selectedNode.Tag)[AppLib.Constants.INTEGER.INT_1].ToString();

                bool ret = true;
                // The current device row is fetched. If it is missing, the save is reported as
                // failed without writing anything.
                using (DataTable dt = AppLib.lib.clsFuncs.GetAllZoneDeviceInfo(parentControllerId, MainWindow.selectedNodeID.ToString()))
                {
                    if (dt.Rows.Count > 0)
                    {
                        switch (zoneType)
                        {
                            case AppLib.Constants.PROPERTY.ZONE_TYPE_ANTIPASSBACK:
                                // The mode is updated only when the selected id differs from the
                                // stored one. An unchanged mode counts as success and still
                                // produces the sync log and alert.
                                string oldAntipassback = dt.Rows[0][AppLib.Constants.Database.ZoneDevice.column_ModeAntipassback].ToString();
                                string newAntipassback = GetSelectedModeID().ToString();
                                if (oldAntipassback != newAntipassback)
                                {
                                    if (AppLib.lib.clsFuncs.UpdateZoneAntipassback(parentControllerId, MainWindow.selectedNodeID.ToString(), newAntipassback))
                                    {
                                        // The audit entry records the old and new modes as
                                        // descriptions looked up by row id, not as raw ids.
                                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), parentControllerId, parentControllerName, AppLib.lib.clsConst.ClientLog_SubAction.ZoneSetup.ToString(), iZoneId, zoneName, AppLib.lib.clsConst.ClientLog_ChildType_Change.Antipassback.ToString(), AppLib.lib.clsFuncs.GetAntipassbackInterlockingDescriptionByRowID(oldAntipassback), AppLib.lib.clsFuncs.GetAntipassbackInterlockingDescriptionByRowID(newAntipassback), AppLib.Constants.MESSAGES.UPDATE);
                                    }
                                    else
                                    {
                                        ret = false;
                                    }
                                }
                                break;
                            case AppLib.Constants.PROPERTY.ZONE_TYPE_INTERLOCKING:
                                string oldInterlocking = dt.Rows[0][AppLib.Constants.Database.ZoneDevice.column_ModeInterlocking].ToString();
                                string newInterlocking = GetSelectedModeID().ToString();
                                if (oldInterlocking != newInterlocking)
                                {
                                    if (AppLib.lib.clsFuncs.UpdateZoneInterlocking(parentControllerId, MainWindow.selectedNodeID.ToString(), newInterlocking))
                                    {
                                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), parentControllerId, parentControllerName, AppLib.lib.clsConst.ClientLog_SubAction.ZoneSetup.ToString(), iZoneId, zoneName, AppLib.lib.clsConst.ClientLog_ChildType_Change.Interlocking.ToString(), AppLib.lib.clsFuncs.GetAntipassbackInterlockingDescriptionByRowID(oldInterlocking), AppLib.lib.clsFuncs.GetAntipassbackInterlockingDescriptionByRowID(newInterlocking), AppLib.Constants.MESSAGES.UPDATE);
                                    }
                                    else
                                    {
                                        ret = false;
                                    }
                                }
                                break;
                            case AppLib.Constants.PROPERTY.ZONE_TYPE_FIRE_ALARM:
                                // The controller id and name are passed as the callee's zoneID and
                                // zoneName, and the zone id and name as its deviceID and
                                // deviceName. The last argument is the stored fire alarm setting
                                // id.
                                ret = SetFireAlarmSettingMode(parentControllerId, parentControllerName, iZoneId, zoneName, dt.Rows[0][AppLib.Constants.Database.ZoneDevice.column_IsFireAlarMode].ToString());
                                break;
                            default:
                                break;
                        }

                        // A sync log is written only after every write succeeded. A failure shows
                        // the failed-update message, although writes done before it have already
                        // been applied.
                        if (ret)
                        {
                            WriteSyncLog();

                            this.Cursor = System.Windows.Input.Cursors.Arrow;
                            return true;
                        }
                        else
                        {
                            this.Cursor = System.Windows.Input.Cursors.Arrow;
                            MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_FailedUpdate, System.Windows.MessageBoxImage.Asterisk);
                            return false;
                        }
                    }
                    else
                    {
                        this.Cursor = System.Windows.Input.Cursors.Arrow;
                        MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_FailedUpdate, System.Windows.MessageBoxImage.Asterisk);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including a missing or badly shaped tree tag, are logged and
                // reported with the same failed-update message.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.Constants.Logger.TYPE_INGRESS, AppLib.Constants.Logger.CATEGORY_ERROR, AppLib.Constants.FunctionName.STORE_INFO, ex.Message);

                this.Cursor = System.Windows.Input.Cursors.Arrow;
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_FailedUpdate, System.Windows.MessageBoxImage.Asterisk);
                return false;
            }
        }

        /**
         * Get selected mode ID.
         *
         * @return  int     Mode ID
         */
        protected int GetSelectedModeID()
        {
            try
            {
                // Returns the id from the first checked radio button. With none checked, or when
                // parsing throws, it returns 0, which ErrorFree treats as "no mode selected".
                foreach (RadioButton rd in pnlStack.Children)
                {
                    if (rd.IsChecked == true)
                    {
                        string name = rd.Name;
                        // The name is split on underscores and the second piece is parsed. The
                        // prefix must therefore end at the name's first underscore for this to
                        // yield the id.
                        string[] arr = name.Split(AppLib.Constants.SYMBOL.UNDERSCORE_CHAR);
                        return AppLib.lib.clsCommon.ToInt(arr[1]);
                    }
                }

                return AppLib.Constants.INTEGER.INT_0;
            }
            catch { return AppLib.Constants.INTEGER.INT_0; }
        }

        /**
         * Set fire alarm setting mode..
         *
         * @param   string  zoneID                      First record ID of the audit trail.
         * @param   string  zoneName                    First record name of the audit trail.
         * @param   string  deviceID                    Child record ID of the audit trail.
         * @param   string  deviceName                  Child record name of the audit trail.
         * @param   string  oldFireAlarmSettingMode     Old fire alarm setting mode.
         *
         * @return  Return  <c>true</c> if it succeeds, <c>false</c> if it fails
         */
        protected bool SetFireAlarmSettingMode(string zoneID, string zoneName, string deviceID, string deviceName, string oldFireAlarmSettingMode)
        {
            string fireAlarmID = string.Empty;
            // The trigger is the event code from EditValue. If nothing is selected, calling
            // ToString on null throws, and StoreZoneInfo's catch reports the save as failed.
            string triggerCondition = ((DevExpress.Xpf.Editors.ComboBoxEdit)cboTriggerCondition).EditValue.ToString();
            // The input address is stored as the selected index: 0 for default, n for input n.
            string inAddress = cboInputAddress.SelectedIndex.ToString();
            string outType = GetOutType_Fire();
            string outAddress = AppLib.Constants.Database.ZBurglarAlarm.OUT_ADDRESS_NULL;
            string outTime = GetDelayTime_Fire();
            string isEnabled = string.Empty;
            isEnabled = chkName_Fire.IsChecked == true ? AppLib.Constants.Database.ZFireAlarm.IS_ENABLED : AppLib.Constants.Database.ZFireAlarm.IS_DISABLED;

            // An empty or "0" setting id means no fire record exists yet, so a new one is inserted
            // with every field. Otherwise the existing record is updated one changed column at a
            // time.
            if (oldFireAlarmSettingMode == "" || oldFireAlarmSettingMode == AppLib.Constants.INTEGER.INT_STR_0)
            {
                string qtrDoorList = GetDoor();
                string actionType = cboSelectDoorOnceAlarmTriggeredActionType.SelectedIndex.ToString();
                string delay = txtSelectDoorOnceAlarmTriggeredDelay.Text.Trim();
                // The insert is given an empty id and returns the new row id. A result of 0 means
                // it failed, and nothing else is written.
                long lInsertRow = AppLib.lib.clsFuncs.InsertNewFireAlarm(fireAlarmID, triggerCondition, inAddress, outType, outAddress, outTime, isEnabled, GetStopAlarmValue(0), qtrDoorList, actionType, delay);
                if (lInsertRow != 0L)
                {
                    // The new fire row is attached to the zone device. If that fails, the row just
                    // inserted is removed so no orphan record remains.
                    if (AppLib.lib.clsFuncs.UpdateZoneFireAlarm(zoneID, deviceID, lInsertRow.ToString()))
                    {
                        // Audit Trail: Enable/Disable
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.FireAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_ENABLE_STATUS, "", GetYesNoDesc(isEnabled), AppLib.Constants.ClientLog.SUBTYPE_DOOR);

                        // Audit Trail: TriggerCondition
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.FireAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_EVENT_TYPE, "", AppLib.lib.clsFuncs.GetControllerEventDescriptionByID(triggerCondition), AppLib.Constants.ClientLog.SUBTYPE_DOOR);

                        // Audit Trail: InputAddress
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.FireAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_INPUT_ADDR, "", GetInInaddressDesc(triggerCondition, inAddress), AppLib.Constants.ClientLog.SUBTYPE_DOOR);

                        // Audit Trail: OutputAddress
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.FireAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_OUT_ADDR, "", GetOutAddressDesc(outType, outAddress), AppLib.Constants.ClientLog.SUBTYPE_DOOR);

                        // Audit Trail: ActionType
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.FireAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_OUT_TIME, "", GetDelayTimeDesc(outTime), AppLib.Constants.ClientLog.SUBTYPE_DOOR);

                        // Audit Trail: Delay
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.FireAlarmSetting.ToString(), deviceID, deviceName, AppLib.lib.clsConst.ClientLog_ChildType_Change.OutTime.ToString(), "", outTime, AppLib.Constants.ClientLog.SUBTYPE_DOOR);

                        // Audit Trail: StopAction
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.FireAlarmSetting.ToString(), deviceID, deviceName, AppLib.lib.clsConst.ClientLog_ChildType_Change.ActionConfirmation.ToString(), "", GetStopAlarmValue_Audit(0), AppLib.Constants.ClientLog.SUBTYPE_DOOR);

                        // Door, action and delay entries are audited only when doors were chosen.
                        // The fields themselves were stored by the insert in every case.
                        if (qtrDoorList != string.Empty)
                        {
                            // Audit Trail: SelectLockTriggered
                            AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.FireAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_SELECT_LOCK_ACTIVATED, "", txtSelectDoorOnceAlarmTriggered.Text, AppLib.Constants.ClientLog.SUBTYPE_DOOR);

                            // Audit Trail: ActionTriggered
                            AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.FireAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_ACTION_TRIGGERED, "", GetAlarmActionDesc(actionType), AppLib.Constants.ClientLog.SUBTYPE_DOOR);

                            // Audit Trail: Delay
                            AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.FireAlarmSetting.ToString(), deviceID, deviceName, AppLib.lib.clsConst.ClientLog_ChildType_Change.OutTime.ToString(), "", txtSelectDoorOnceAlarmTriggeredDelay.Text, AppLib.Constants.ClientLog.SUBTYPE_DOOR);
                        }
                        
                        // A freshly inserted fire record has no burglar partner, so the burglar
                        // settings are always inserted under the new id.
                        return SetBurglarAlarmSettingMode(zoneID, zoneName, deviceID, deviceName, lInsertRow.ToString(), true);
                    }
                    else
                    {
                        AppLib.lib.clsFuncs.RemoveZoneFireAlarm(lInsertRow.ToString());
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Each changed column is written with its own call and audited with old and new
                // values. The first failed write returns false, and columns already written stay
                // changed.
                if (isEnabled != dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_IsEnabled].ToString())
                {
                    if (AppLib.lib.clsFuncs.UpdateZoneFireAlarmSettings(oldFireAlarmSettingMode, AppLib.Constants.Database.ZFireAlarm.column_IsEnabled, isEnabled))
                    {
                        // Audit Trail: Enable/Disable
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.FireAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_ENABLE_STATUS, GetYesNoDesc(dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_IsEnabled].ToString()), GetYesNoDesc(isEnabled), AppLib.Constants.ClientLog.SUBTYPE_DOOR);
                    }
                    else
                    {
                        return false;
                    }
                }

                // The old trigger is kept because the input address description depends on it: the
                // old address is described with the old event type and the new address with the
                // new one.
                string oldTriggerCondition = dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_EventType].ToString();
                if (oldTriggerCondition != triggerCondition)
                {
                    if (AppLib.lib.clsFuncs.UpdateZoneFireAlarmSettings(oldFireAlarmSettingMode, AppLib.Constants.Database.ZFireAlarm.column_EventType, triggerCondition))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.FireAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_EVENT_TYPE, AppLib.lib.clsFuncs.GetControllerEventDescriptionByID(oldTriggerCondition), AppLib.lib.clsFuncs.GetControllerEventDescriptionByID(triggerCondition), AppLib.Constants.ClientLog.SUBTYPE_DOOR);
                    }
                    else
                    {
                        return false;
                    }
                }

                if (dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_InAddress].ToString() != inAddress)
                {
                    if (AppLib.lib.clsFuncs.UpdateZoneFireAlarmSettings(oldFireAlarmSettingMode, AppLib.Constants.Database.ZFireAlarm.column_InAddress, inAddress))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.FireAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_INPUT_ADDR, GetInInaddressDesc(oldTriggerCondition, dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_InAddress].ToString().Trim()), GetInInaddressDesc(triggerCondition, inAddress), AppLib.Constants.ClientLog.SUBTYPE_DOOR);
                    }
                    else
                    {
                        return false;
                    }
                }

                string oldOutType = dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_OutType].ToString();
                string oldOutAddress = dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_OutAddress].ToString();
                // Out type and out address change together. The && stops after a failed first
                // write, so the address write is attempted only if the type was written.
                if (oldOutType != outType)
                {
                    if (AppLib.lib.clsFuncs.UpdateZoneFireAlarmSettings(oldFireAlarmSettingMode, AppLib.Constants.Database.ZFireAlarm.column_OutType, outType) &&
                        AppLib.lib.clsFuncs.UpdateZoneFireAlarmSettings(oldFireAlarmSettingMode, AppLib.Constants.Database.ZFireAlarm.column_OutAddress, outAddress))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.FireAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_OUT_ADDR, GetOutAddressDesc(oldOutType, oldOutAddress), GetOutAddressDesc(outType, outAddress), AppLib.Constants.ClientLog.SUBTYPE_DOOR);
                    }
                    else
                    {
                        return false;
                    }
                }

                string oldOutTime = dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_OutTime].ToString();
                if (oldOutTime != outTime)
                {
                    if (AppLib.lib.clsFuncs.UpdateZoneFireAlarmSettings(oldFireAlarmSettingMode, AppLib.Constants.Database.ZFireAlarm.column_OutTime, outTime))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.FireAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_OUT_TIME, GetDelayTimeDesc(oldOutTime), GetDelayTimeDesc(outTime), AppLib.Constants.ClientLog.SUBTYPE_DOOR);
                        // A delay change is audited twice, once as an action description and once
                        // as the raw values.
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.FireAlarmSetting.ToString(), deviceID, deviceName, AppLib.lib.clsConst.ClientLog_ChildType_Change.OutTime.ToString(), oldOutTime, outTime, AppLib.Constants.ClientLog.SUBTYPE_DOOR);
                    }
                    else
                    {
                        return false;
                    }
                }

                string oldStopAlarm = dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_IsActionConfirmationEnabled].ToString();
                string newStopAlarm = GetStopAlarmValue(0);
                if (oldStopAlarm != newStopAlarm)
                {
                    if (AppLib.lib.clsFuncs.UpdateZoneFireAlarmSettings(oldFireAlarmSettingMode, AppLib.Constants.Database.ZFireAlarm.column_IsActionConfirmationEnabled, newStopAlarm))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.FireAlarmSetting.ToString(), deviceID, deviceName, AppLib.lib.clsConst.ClientLog_ChildType_Change.ActionConfirmation.ToString(), GetYesNoDesc(oldStopAlarm), GetYesNoDesc(newStopAlarm), AppLib.Constants.ClientLog.SUBTYPE_DOOR);
                    }
                    else
                    {
                        return false;
                    }
                }

                // The new door list comes from GetDoor and is compared with the stored query
                // string.
                string oldDoorList = dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_QueryString].ToString();
                string newDoorList = GetDoor();
                // The block is skipped only when there were no doors before and none now. In that
                // case the door action and delay stay as stored.
                if (!(oldDoorList == newDoorList && oldDoorList == string.Empty))
                {
                    if (oldDoorList != newDoorList)
                    {
                        if (AppLib.lib.clsFuncs.UpdateZoneFireAlarmSettings(oldFireAlarmSettingMode, AppLib.Constants.Database.ZFireAlarm.column_QueryString, newDoorList))
                        {
                            AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.FireAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_SELECT_LOCK_ACTIVATED, oldSelectedDoors, txtSelectDoorOnceAlarmTriggered.Text, AppLib.Constants.ClientLog.SUBTYPE_DOOR);
                        }
                        else
                        {
                            return false;
                        }
                    }

                    // Blank stored values are read as the display defaults, "2" for the action
                    // type and "1" for the delay. Without this, an untouched default would look
                    // like a change on every save.
                    string oldActionType = dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_ActionDoorOnceAlarmTriggeredType].ToString() == "" ? AppLib.Constants.INTEGER.INT_STR_2 : dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_ActionDoorOnceAlarmTriggeredType].ToString();
                    string oldActionTypeDelay = dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_ActionDoorOnceAlarmTriggeredDelay].ToString() == "" ? AppLib.Constants.INTEGER.INT_STR_1 : dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_ActionDoorOnceAlarmTriggeredDelay].ToString();
                    if (cboSelectDoorOnceAlarmTriggeredActionType.SelectedIndex != AppLib.lib.clsCommon.ToInt(oldActionType))
                    {
                        if (AppLib.lib.clsFuncs.UpdateZoneFireAlarmSettings(oldFireAlarmSettingMode, AppLib.Constants.Database.ZFireAlarm.column_ActionDoorOnceAlarmTriggeredType, cboSelectDoorOnceAlarmTriggeredActionType.SelectedIndex.ToString()))
                        {
                            // If no doors were stored before, the old action is audited as empty,
                            // because the previous setting had no effect.
                            string oldAction = dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_QueryString].ToString() == "" ? string.Empty : GetAlarmActionDesc(oldActionType);
                            AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.FireAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_ACTION_TRIGGERED, oldAction, GetAlarmActionDesc(cboSelectDoorOnceAlarmTriggeredActionType.SelectedIndex.ToString()), AppLib.Constants.ClientLog.SUBTYPE_DOOR);
                        }
                        else
                        {
                            return false;
                        }
                    }

                    // The raw text is compared with the stored delay. A blank entry is stored as
                    // "0" but audited as the untrimmed text.
                    if (txtSelectDoorOnceAlarmTriggeredDelay.Text != oldActionTypeDelay)
                    {
                        var delay = txtSelectDoorOnceAlarmTriggeredDelay.Text.Trim() == string.Empty ? AppLib.Constants.INTEGER.INT_STR_0 : txtSelectDoorOnceAlarmTriggeredDelay.Text.Trim();
                        if (AppLib.lib.clsFuncs.UpdateZoneFireAlarmSettings(oldFireAlarmSettingMode, AppLib.Constants.Database.ZFireAlarm.column_ActionDoorOnceAlarmTriggeredDelay, delay))
                        {
                            string oldDelay = dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_QueryString].ToString() == "" ? string.Empty : dtFireAlarm.Rows[0][AppLib.Constants.Database.ZFireAlarm.column_ActionDoorOnceAlarmTriggeredDelay].ToString();
                            AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.FireAlarmSetting.ToString(), deviceID, deviceName, AppLib.lib.clsConst.ClientLog_ChildType_Change.OutTime.ToString(), oldDelay, txtSelectDoorOnceAlarmTriggeredDelay.Text, AppLib.Constants.ClientLog.SUBTYPE_DOOR);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                // An empty burglar event type for this setting id is taken to mean no burglar row
                // exists, so the burglar settings are inserted; otherwise they are updated.
                if (string.IsNullOrEmpty(AppLib.lib.clsFuncs.GetEventTypeFromZoneBurglarAlarm(oldFireAlarmSettingMode)))
                {
                    return SetBurglarAlarmSettingMode(zoneID, zoneName, deviceID, deviceName, oldFireAlarmSettingMode, true);
                }
                else
                {
                    return SetBurglarAlarmSettingMode(zoneID, zoneName, deviceID, deviceName, oldFireAlarmSettingMode, false);
                }
            }
        }

        /**
         * Set burglar alarm setting mode..
         *
         * @param   string  zoneID                      First record ID of the audit trail.
         * @param   string  zoneName                    First record name of the audit trail.
         * @param   string  deviceID                    Child record ID of the audit trail.
         * @param   string  deviceName                  Child record name of the audit trail.
         * @param   string  fireAlarmID                 Fire alarm ID.
         * @param   bool    isNewInsert                 is new insert
         *
         * @return  Return  <c>true</c> if it succeeds, <c>false</c> if it fails
         */
        protected bool SetBurglarAlarmSettingMode(string zoneID, string zoneName, string deviceID, string deviceName, string fireAlarmID, bool isNewInsert)
        {
            // Set when the insert succeeds and when most columns change. Manual sync and
            // stop-alarm changes do not set it, so saving only those sends no server command.
            bool autoSyncFlag = false;
            string burglarAlarmID = string.Empty;
            // Same read pattern as the fire side, but from the burglar controls. The out address
            // constant comes from ZFireAlarm, while the fire side takes its constant from
            // ZBurglarAlarm.
            string triggerCondition = ((DevExpress.Xpf.Editors.ComboBoxEdit)cboTriggerCondition1).EditValue.ToString();
            string inAddress = cboInputAddress1.SelectedIndex.ToString();
            string outType = GetOutType_Burglar();
            string outAddress = AppLib.Constants.Database.ZFireAlarm.OUT_ADDRESS_NULL;
            string outTime = GetDelayTime_Burglar();
            // Enabled and manual-sync flags become database constants according to whether each
            // check box is checked.
            string isEnabled = chkName_Burglar.IsChecked == true ? AppLib.Constants.Database.ZBurglarAlarm.IS_ENABLED : AppLib.Constants.Database.ZBurglarAlarm.IS_DISABLED;
            string isManualSyncEnabled = chkManualSync.IsChecked == true ? AppLib.Constants.Database.ZBurglarAlarm.IS_MANUAL_SYNC_ENABLED : AppLib.Constants.Database.ZBurglarAlarm.IS_MANUAL_SYNC_DISABLED;
            if (isNewInsert)
            {
                // The insert keys the burglar row by the fire alarm id and stores the schedule
                // held in the timezone fields.
                if (AppLib.lib.clsFuncs.InsertNewBurglarAlarm(fireAlarmID, burglarAlarmID, triggerCondition, inAddress, outType, outAddress, outTime, isEnabled, burglarTimezone, burglarAllDay, isManualSyncEnabled))
                {
                    // Audit Trail: Enable/Disable
                    AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.BurglarAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_ENABLE_STATUS, "", GetYesNoDesc(isEnabled), AppLib.Constants.ClientLog.SUBTYPE_DOOR);

                    // Audit Trail: TriggerCondition
                    AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.BurglarAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_EVENT_TYPE, "", AppLib.lib.clsFuncs.GetControllerEventDescriptionByID(triggerCondition), AppLib.Constants.ClientLog.SUBTYPE_DOOR);

                    // Audit Trail: InputAddress
                    AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.BurglarAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_INPUT_ADDR, "", GetInInaddressDesc(triggerCondition, inAddress), AppLib.Constants.ClientLog.SUBTYPE_DOOR);

                    // Audit Trail: OutputAddress
                    AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.BurglarAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_OUT_ADDR, "", GetOutAddressDesc(outType, outAddress), AppLib.Constants.ClientLog.SUBTYPE_DOOR);

                    // Audit Trail: ActionType
                    AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.BurglarAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_OUT_TIME, "", GetDelayTimeDesc(outTime), AppLib.Constants.ClientLog.SUBTYPE_DOOR);

                    // Audit Trail: Delay
                    AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.BurglarAlarmSetting.ToString(), deviceID, deviceName, AppLib.lib.clsConst.ClientLog_ChildType_Change.OutTime.ToString(), "", outTime, AppLib.Constants.ClientLog.SUBTYPE_DOOR);

                    // Audit Trail: Timezone
                    AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.BurglarAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_TIMEZONE, "", burglarTimezone, AppLib.Constants.ClientLog.SUBTYPE_DOOR);

                    // Audit Trail: AllDay
                    AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.BurglarAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_ALLDAY_STATUS, "", burglarAllDay, AppLib.Constants.ClientLog.SUBTYPE_DOOR);

                    // Audit Trail: ManualSync
                    AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.BurglarAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_WEB_CLOUD_SYNC, "", GetYesNoDesc(isManualSyncEnabled), AppLib.Constants.ClientLog.SUBTYPE_DOOR);

                    // Audit Trail: StopAction
                    string newBurglarAction = GetStopAlarmValue_Audit(1);
                    // The stop-action audit entry is written only when the Yes/No text is not
                    // empty.
                    if (newBurglarAction != "") AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.BurglarAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_ACTIVE_CONFIRMATION, "", newBurglarAction, AppLib.Constants.ClientLog.SUBTYPE_DOOR);

                    autoSyncFlag = true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Updates use the fire alarm id as the burglar record key, matching how the insert
                // keyed the row.
                burglarAlarmID = fireAlarmID;

                string oldIsEnabled = dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_IsEnabled].ToString();
                if (isEnabled != oldIsEnabled)
                {
                    if (AppLib.lib.clsFuncs.UpdateZoneBurglarAlarmSettings(burglarAlarmID, AppLib.Constants.Database.ZBurglarAlarm.column_IsEnabled, isEnabled))
                    {
                        autoSyncFlag = true;

                        // Audit Trail: Enable/Disable
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.BurglarAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_ENABLE_STATUS, GetYesNoDesc(dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_IsEnabled].ToString()), GetYesNoDesc(isEnabled), AppLib.Constants.ClientLog.SUBTYPE_DOOR);
                    }
                    else
                    {
                        return false;
                    }
                }

                string oldTriggerCondition = dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_EventType].ToString();
                if (oldTriggerCondition != triggerCondition)
                {
                    if (AppLib.lib.clsFuncs.UpdateZoneBurglarAlarmSettings(burglarAlarmID, AppLib.Constants.Database.ZBurglarAlarm.column_EventType, triggerCondition))
                    {
                        autoSyncFlag = true;

                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.BurglarAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_EVENT_TYPE, AppLib.lib.clsFuncs.GetControllerEventDescriptionByID(oldTriggerCondition), AppLib.lib.clsFuncs.GetControllerEventDescriptionByID(triggerCondition), AppLib.Constants.ClientLog.SUBTYPE_DOOR);
                    }
                    else
                    {
                        return false;
                    }
                }

                if (dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_InAddress].ToString() != inAddress)
                {
                    if (AppLib.lib.clsFuncs.UpdateZoneBurglarAlarmSettings(burglarAlarmID, AppLib.Constants.Database.ZBurglarAlarm.column_InAddress, inAddress))
                    {
                        autoSyncFlag = true;

                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.BurglarAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_INPUT_ADDR, GetInInaddressDesc(oldTriggerCondition, dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_InAddress].ToString().Trim()), GetInInaddressDesc(triggerCondition, inAddress), AppLib.Constants.ClientLog.SUBTYPE_DOOR);
                    }
                    else
                    {
                        return false;
                    }
                }

                string oldOutAddress = dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_OutAddress].ToString();
                string oldOutType = dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_OutType].ToString();
                if (oldOutType != outType)
                {
                    if (AppLib.lib.clsFuncs.UpdateZoneBurglarAlarmSettings(burglarAlarmID, AppLib.Constants.Database.ZBurglarAlarm.column_OutType, outType) &&
                        AppLib.lib.clsFuncs.UpdateZoneBurglarAlarmSettings(burglarAlarmID, AppLib.Constants.Database.ZBurglarAlarm.column_OutAddress, outAddress))
                    {
                        autoSyncFlag = true;

                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.BurglarAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_OUT_ADDR, GetOutAddressDesc(oldOutType, oldOutAddress), GetOutAddressDesc(outType, outAddress), AppLib.Constants.ClientLog.SUBTYPE_DOOR);
                    }
                    else
                    {
                        return false;
                    }
                }

                string oldOutDelay = dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_OutTime].ToString();
                if (oldOutDelay != outTime)
                {
                    if (AppLib.lib.clsFuncs.UpdateZoneBurglarAlarmSettings(burglarAlarmID, AppLib.Constants.Database.ZBurglarAlarm.column_OutTime, outTime))
                    {
                        autoSyncFlag = true;

                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.BurglarAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_OUT_TIME, GetDelayTimeDesc(oldOutDelay), GetDelayTimeDesc(outTime), AppLib.Constants.ClientLog.SUBTYPE_DOOR);
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.BurglarAlarmSetting.ToString(), deviceID, deviceName, AppLib.lib.clsConst.ClientLog_ChildType_Change.OutTime.ToString(), oldOutDelay, outTime, AppLib.Constants.ClientLog.SUBTYPE_DOOR);
                    }
                    else
                    {
                        return false;
                    }
                }

                // The timezone and all-day values come from the fields that the dialog sets, not
                // from a control, and are compared with the loaded row.
                string oldTimezone = dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_TimeZone].ToString();
                if (oldTimezone != burglarTimezone)
                {
                    if (AppLib.lib.clsFuncs.UpdateZoneBurglarAlarmSettings(burglarAlarmID, AppLib.Constants.Database.ZBurglarAlarm.column_TimeZone, burglarTimezone))
                    {
                        autoSyncFlag = true;

                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.BurglarAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_TIMEZONE, dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_TimeZone].ToString().Trim(), burglarTimezone, AppLib.Constants.ClientLog.SUBTYPE_DOOR);
                    }
                    else
                    {
                        return false;
                    }
                }

                string oldIsAllday = dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_IsAllDay].ToString();
                if (oldIsAllday != burglarAllDay)
                {
                    if (AppLib.lib.clsFuncs.UpdateZoneBurglarAlarmSettings(burglarAlarmID, AppLib.Constants.Database.ZBurglarAlarm.column_IsAllDay, burglarAllDay))
                    {
                        autoSyncFlag = true;

                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.BurglarAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_ALLDAY_STATUS, dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_IsAllDay].ToString().Trim(), burglarAllDay, AppLib.Constants.ClientLog.SUBTYPE_DOOR);
                    }
                    else
                    {
                        return false;
                    }
                }

                // Manual sync is written and audited, but it does not trigger the server update
                // command.
                string oldIsManualSync = dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_IsManualSyncEnabled].ToString();
                if (oldIsManualSync != isManualSyncEnabled)
                {
                    if (AppLib.lib.clsFuncs.UpdateZoneBurglarAlarmSettings(burglarAlarmID, AppLib.Constants.Database.ZBurglarAlarm.column_IsManualSyncEnabled, isManualSyncEnabled))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.BurglarAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_WEB_CLOUD_SYNC, GetYesNoDesc(dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_IsManualSyncEnabled].ToString()), GetYesNoDesc(isManualSyncEnabled), AppLib.Constants.ClientLog.SUBTYPE_DOOR);
                    }
                    else
                    {
                        return false;
                    }
                }

                // The stop-alarm value uses the same inverted mapping as loading: a checked box
                // stores the confirmation-disabled constant.
                string oldStopAlarm = dtBurglarAlarm.Rows[0][AppLib.Constants.Database.ZBurglarAlarm.column_IsActionConfirmationEnabled].ToString();
                string newStopAlarm = GetStopAlarmValue(1);
                if (oldStopAlarm != newStopAlarm)
                {
                    if (AppLib.lib.clsFuncs.UpdateZoneBurglarAlarmSettings(burglarAlarmID, AppLib.Constants.Database.ZBurglarAlarm.column_IsActionConfirmationEnabled, newStopAlarm))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail_WithChild(AppLib.lib.clsConst.ClientLog_TableName.Peripheral.ToString(), AppLib.lib.clsConst.ClientLog_Action.Edit.ToString(), zoneID, zoneName, AppLib.lib.clsConst.ClientLog_SubAction.BurglarAlarmSetting.ToString(), deviceID, deviceName, AppLib.Constants.ClientLog.CHILD_TYPE_UPDATE_UP_ACTIVE_CONFIRMATION, GetYesNoDesc(oldStopAlarm), GetYesNoDesc(newStopAlarm), AppLib.Constants.ClientLog.SUBTYPE_DOOR);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            
            // The server is told to reload burglar settings for this fire alarm id, using the
            // global event category.
            if (autoSyncFlag)
            {
                MainWindow.SendCommandToServer(AppLib.core.Client.Client_UpdateBurglarAlarm(AppLib.Constants.Database.ControllerEventType.CATEGORY_GLOBAL, fireAlarmID));
            }

            return true;
        }

        /**
         * Output Type - Fire alarm.
         *
         * @return  output type in string
         */
        protected string GetOutType_Fire()
        {
            try
            {
                // Builds eight comma-separated 0/1 values in the order of fireOutputChecks. A null
                // IsChecked converts to 0. Example: Lock1 and Aux2 checked gives
                // "1,0,0,1,0,0,0,0".
                return Convert.ToInt32(chkLock1.IsChecked).ToString() + "," +
                Convert.ToInt32(chkLock2.IsChecked).ToString() + "," +
                Convert.ToInt32(chkAux1.IsChecked).ToString() + "," +
                Convert.ToInt32(chkAux2.IsChecked).ToString() + "," +
                Convert.ToInt32(chkLock3.IsChecked).ToString() + "," +
                Convert.ToInt32(chkLock4.IsChecked).ToString() + "," +
                Convert.ToInt32(chkAux3.IsChecked).ToString() + "," +
                Convert.ToInt32(chkAux4.IsChecked).ToString();
            }
            catch { return AppLib.Constants.SYMBOL.BLANK; }
        }

        /**
         * Output Type - Burglar alarm.
         *
         * @return  output type in string
         */
        protected string GetOutType_Burglar()
        {
            try
            {
                // Same layout as GetOutType_Fire, built from the burglar check boxes, so
                // LoadDropdownlistOutputAddress reads both alike.
                return Convert.ToInt32(chkLock11.IsChecked).ToString() + "," +
                Convert.ToInt32(chkLock21.IsChecked).ToString() + "," +
                Convert.ToInt32(chkAux11.IsChecked).ToString() + "," +
                Convert.ToInt32(chkAux21.IsChecked).ToString() + "," +
                Convert.ToInt32(chkLock31.IsChecked).ToString() + "," +
                Convert.ToInt32(chkLock41.IsChecked).ToString() + "," +
                Convert.ToInt32(chkAux31.IsChecked).ToString() + "," +
                Convert.ToInt32(chkAux41.IsChecked).ToString();
            }
            catch { return AppLib.Constants.SYMBOL.BLANK; }
        }

        /**
         * Get delay time for fire alarm.
         *
         * @return  Delay time in string
         */
        protected string GetDelayTime_Fire()
        {
            // Indices follow the combo order. Intrusion mode and lock until close store marker
            // constants instead of a delay; range, or no selection, stores the trimmed delay text.
            if (cboActionType.SelectedIndex == 2) // Intrusion Mode
            {
                return AppLib.Constants.Database.ZFireAlarmSettingMode.OUT_TIME_INTRUSION_MODE;
            }
            else if (cboActionType.SelectedIndex == 0) // Lock Until Close
            {
                return AppLib.Constants.Database.ZFireAlarmSettingMode.OUT_TIME_LOCK_UNTIL_CLOSE;
            }

            return txtDelay.Text.Trim();
        }

        /**
         * Get delay time for burglar alarm.
         *
         * @return  Delay time in string
         */
        protected string GetDelayTime_Burglar()
        {
            // Burglar variant. It returns the ZBurglarAlarmSettingMode markers, while
            // LoadDropdownlistActionType compares against the ZFireAlarmSettingMode ones.
            if (cboActionType1.SelectedIndex == 2) // Intrusion Mode
            {
                return AppLib.Constants.Database.ZBurglarAlarmSettingMode.OUT_TIME_INTRUSION_MODE;
            }
            else if (cboActionType1.SelectedIndex == 0) // Lock Until Close
            {
                return AppLib.Constants.Database.ZBurglarAlarmSettingMode.OUT_TIME_LOCK_UNTIL_CLOSE;
            }

            return txtDelay1.Text.Trim();
        }

        /**
         * Write syncLog.
         */
        protected void WriteSyncLog()
        {
            // Antipassback, interlocking and first card unlock each log a sync under their own
            // postfix. Fire alarm logs nothing here, because the burglar save sends its own server
            // command.
            switch (zoneType)
            {
                case AppLib.Constants.PROPERTY.ZONE_TYPE_ANTIPASSBACK:
                    AppLib.lib.clsFuncs.WriteUpdateSyncLog(AppLib.Constants.Database.ControllerEventType.POSTFIX_ANTIPASSBACK, false, false);
                    break;
                case AppLib.Constants.PROPERTY.ZONE_TYPE_INTERLOCKING:
                    AppLib.lib.clsFuncs.WriteUpdateSyncLog(AppLib.Constants.Database.ControllerEventType.POSTFIX_INTERLOCKING, false, false);
                    break;
                case AppLib.Constants.PROPERTY.ZONE_TYPE_FIRST_CARD_UNLOCK:
                    AppLib.lib.clsFuncs.WriteUpdateSyncLog(AppLib.Constants.Database.ControllerEventType.POSTFIX_INTRUSION, false, false);
                    break;
                case AppLib.Constants.PROPERTY.ZONE_TYPE_FIRE_ALARM:
                    break;
                default:
                    break;
            }
            // The alert is shown after every successful save, whatever the zone type.
            MainWindow.ShowAlertControl();
        }

        /**
         * Is storage valid, error free check.
         *
         * @return  Error message if found.
         */
        protected string ErrorFree()
        {
            // Messages are appended rather than returned early, so one call can report several
            // problems. An empty result means valid.
            string strErrMsg = "";
            if (zoneType == AppLib.Constants.PROPERTY.ZONE_TYPE_ANTIPASSBACK || zoneType == AppLib.Constants.PROPERTY.ZONE_TYPE_INTERLOCKING)
            {
                if (GetSelectedModeID() == AppLib.Constants.INTEGER.INT_0)
                {
                    strErrMsg += AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Message_ErrorZoneSelectionMode);
                }
            }
            else if (zoneType == AppLib.Constants.PROPERTY.ZONE_TYPE_FIRE_ALARM)
            {
                // A fire alarm zone needs at least one of the two alarms enabled.
                if ((chkName_Burglar.IsChecked == false) && (chkName_Fire.IsChecked == false))
                {
                    strErrMsg += AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Message_ErrorZoneBothNotEnable);
                }

                // Each enabled alarm needs at least one lock or aux output checked. A disabled
                // alarm is not checked, so it may have no outputs.
                if (((chkName_Fire.IsChecked == true) && ((chkAux1.IsChecked == false) && (chkAux2.IsChecked == false) && (chkAux3.IsChecked == false) && (chkAux4.IsChecked == false) && (chkLock1.IsChecked == false) && (chkLock2.IsChecked == false) && (chkLock3.IsChecked == false) && (chkLock4.IsChecked == false)))
                    || ((chkName_Burglar.IsChecked == true) && ((chkAux11.IsChecked == false) && (chkAux21.IsChecked == false) && (chkAux31.IsChecked == false) && (chkAux41.IsChecked == false) && (chkLock11.IsChecked == false) && (chkLock21.IsChecked == false) && (chkLock31.IsChecked == false) && (chkLock41.IsChecked == false))))
                {
                    strErrMsg += AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Message_ErrorNoFireAlarmOutput);
                }
            }

            return strErrMsg;
        }

        /**
         *
         * Event handler. Called by cboTriggerCondition for selected index changed
         * events.
         *
         * @param   sender  Source of the event.
         * @param   e       Routed event information.
         */
        private void cboTriggerCondition_SelectedIndexChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            // A null selection happens while the list is being rebuilt and is ignored.
            if (cboTriggerCondition.SelectedItem == null)
                return;

            try
            {
                // Passing an empty address resets the input list to the default entry, because ""
                // never equals a door number.
                LoadDropdownlistInputAddress(cboInputAddress, cboTriggerCondition.EditValue.ToString(), "");
                ShowStopAlarm(true);
                // Changing the trigger also resets the door action to intrusion mode with delay
                // "1" and decides whether the door options are shown.
                ShowTriggeredAlarmDoorOptions();
            }
            catch { }
        }

        /**
         *
         * Event handler. Called by cboActionType for selected index changed events.
         *
         * @param   sender  Source of the event.
         * @param   e       Routed event information.
         */
        private void cboActionType_SelectedIndexChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            // Index 1 is range. Only range shows the delay box and opens its 30 px row; other
            // choices hide it and collapse the row.
            if (cboActionType.SelectedItem != null && cboActionType.SelectedIndex == AppLib.Constants.INTEGER.INT_1) // Range
            {
                txtDelay.Visibility = System.Windows.Visibility.Visible;
                gFire_Row4.Height = new System.Windows.GridLength(AppLib.Constants.INTEGER.INT_30, System.Windows.GridUnitType.Pixel);
            }
            else
            {
                txtDelay.Visibility = System.Windows.Visibility.Hidden;
                gFire_Row4.Height = new System.Windows.GridLength(AppLib.Constants.INTEGER.INT_0, System.Windows.GridUnitType.Pixel);
            }
        }

        /**
         *
         * Event handler. Called by cboTriggerCondition1 for selected index changed
         * events.
         *
         * @param   sender  Source of the event.
         * @param   e       Routed event information.
         */
        private void cboTriggerCondition1_SelectedIndexChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            if (cboTriggerCondition1.SelectedItem == null)
                return;

            try
            {
                // The burglar trigger has no door action options, so only the input list and
                // stop-alarm visibility are refreshed.
                LoadDropdownlistInputAddress(cboInputAddress1, cboTriggerCondition1.EditValue.ToString(), "");
                ShowStopAlarm(false);
            }
            catch { }
        }

        /**
         *
         * Event handler. Called by cboActionType1 for selected index changed events.
         *
         * @param   sender  Source of the event.
         * @param   e       Routed event information.
         */
        private void cboActionType1_SelectedIndexChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }

            if (cboActionType1.SelectedItem != null && cboActionType1.SelectedIndex == AppLib.Constants.INTEGER.INT_1) // Range
            {
                txtDelay1.Visibility = System.Windows.Visibility.Visible;
                gBurglar_Row4.Height = new System.Windows.GridLength(AppLib.Constants.INTEGER.INT_30, System.Windows.GridUnitType.Pixel);
            }
            else
            {
                txtDelay1.Visibility = System.Windows.Visibility.Hidden;
                gBurglar_Row4.Height = new System.Windows.GridLength(AppLib.Constants.INTEGER.INT_0, System.Windows.GridUnitType.Pixel);
            }
            
            // Unlike the fire handler, this one also re-evaluates burglar stop-alarm visibility
            // after an action type change.
            ShowStopAlarm(false);
        }

        /**
         * Refresh parent panel tree.
         */
        protected void RefreshParentPanelTree()
        {
            // The tree is reloaded only when the device management module is active; the main
            // panel content is cast to that screen.
            if (AppLib.IngressLib.SystemSettings.ModuleName == AppLib.Constants.Ingress.ModuleType.MODULE_TYPE_DEVICE_MANAGEMENT)
            {
                Ingress.Device.DeviceManagement dm = ((DevExpress.Xpf.Docking.ContentItem)MainWindow.MainContentPanel).Content as Ingress.Device.DeviceManagement;
                dm.ReloadTreeView_AfterStoreDetails(false);
            }
        }
        
        /**
         * Get input address description.
         *
         * @param   string  eventType       Event type value.
         * @param   string  inputaddress    Input address.
         *
         * @return  Input address description in string.
         */
        protected string GetInInaddressDesc(string eventType, string inputaddress)
        {
            // A blank event, or an address that is blank or "0", gives the default text. Otherwise
            // the prefix matches the combo's display: a request-to-exit event with address "2"
            // gives the reader text plus " 2".
            if (eventType == "") return strDefault;
            if (inputaddress == "" || inputaddress == AppLib.Constants.INTEGER.INT_STR_0) return strDefault;
            string prefix = strInputPanel;
            if (eventType == AppLib.Constants.Database.ControllerEventType.EVENT_REQUEST_TO_EXIT || eventType == AppLib.Constants.Database.ControllerEventType.EVENT_REQUEST_TO_EXIT_AUX) prefix = strInputReader;
            return prefix + AppLib.Constants.SYMBOL.SPACE + inputaddress;
        }

        /**
         * Get output address description.
         *
         * @param   string  outType     Output type value.
         * @param   string  outAddress  Output address.
         *
         * @return  Output address description in string.
         */
        protected string GetOutAddressDesc(string outType, string outAddress)
        {
            // Passes the current language code through, so the output description is built in the
            // language the user sees.
            return AppLib.lib.clsFuncs.GetFireAlarm_OutputAddressDescription(AppLib.IngressLib.SystemSettings.LanguageCode, outType, outAddress);
        }

        /**
         * Get delay time description.
         *
         * @param   string  outTime Delay time value.
         *
         * @return  Delay  time description in string.
         */
        protected string GetDelayTimeDesc(string outTime)
        {
            // The two marker constants map to their action names; any other value, including a
            // numeric delay, is described as range.
            if (outTime == AppLib.Constants.Database.ZFireAlarmSettingMode.OUT_TIME_INTRUSION_MODE)
            {
                return strIntrusionMode;
            }
            else if (outTime == AppLib.Constants.Database.ZFireAlarmSettingMode.OUT_TIME_LOCK_UNTIL_CLOSE)
            {
                return strLockUntilClose;
            }

            return strRange;
        }

        /**
         * Get zone type description.
         *
         * @return  ZType description in string.
         */
        protected string GetZoneTypeModeDescription()
        {
            // Only antipassback, interlocking and fire alarm have captions; other types, first
            // card unlock among them, show an empty type.
            switch (zoneType)
            {
                case AppLib.Constants.PROPERTY.ZONE_TYPE_ANTIPASSBACK:
                    return AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Zone_Antipassback);
                case AppLib.Constants.PROPERTY.ZONE_TYPE_INTERLOCKING:
                    return AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Zone_Interlocking);
                case AppLib.Constants.PROPERTY.ZONE_TYPE_FIRE_ALARM:
                    return AppLib.lib.clsFuncs.PopulateMultilangual(AppLib.Constants.Ingress.DeviceManagement.Zone_FireAlarm);
                default:
                    return string.Empty;
            }
        }

        /**
         * Get yes no description.
         *
         * @param   string  index   Index of the value (0 or 1).
         *
         * @return  Yes No description in string.
         */
        protected string GetYesNoDesc(string index)
        {
            // Only the "1" constant reads as Yes. Anything else, including blank, reads as No.
            if (index == AppLib.Constants.INTEGER.INT_STR_1)
            {
                return AppLib.lib.clsLanguage.YesNo_Yes;
            }
            else
            {
                return AppLib.lib.clsLanguage.YesNo_No;
            }
        }

        /**
         * Get stop alarm value in word.
         *
         * @param   int type    0 for Fire Alarm, 1 for Burglar Alarm.
         *
         * @return  Yes or no value in string.
         */
        protected string GetStopAlarmValue_Audit(int type)
        {
            // The type selects which check box is read: 0 for fire, any other value for burglar.
            if (type == 0)
            {
                if (chkStopAlarm.IsChecked == true)
                {
                    return AppLib.lib.clsLanguage.YesNo_Yes;
                }
            }
            else
            {
                if (chkStopAlarm1.IsChecked == true)
                {
                    return AppLib.lib.clsLanguage.YesNo_Yes;
                }
            }
            return AppLib.lib.clsLanguage.YesNo_No;            
        }

        /**
         * Get alarm action value.
         *
         * @param   string  delay   Action Type Value.
         *
         * @return  string  Action Type value in string.
         */
        protected string GetAlarmActionDesc(string delay)
        {
            // Receives an action type index as a string, despite the parameter name. Two constants
            // map to named actions, and everything else is described as range.
            if (delay == AppLib.Constants.Database.ZFireAlarm.DEFAULT_ACTION_INTRUSION)
            {
                return strIntrusionMode;
            }
            else if (delay == AppLib.Constants.Database.ZFireAlarm.DEFAULT_ACTION_LOCK_UNTIL_CLOSE)
            {
                return strLockUntilClose;
            }

            return strRange;
        }

        /**
         *
         * Click Event: Apply burglar timezone config.
         *
         * @param   sender  Source of the event.
         * @param   e       Routed event information.
         */
        private void btnTimezone_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The dialog starts from the current values and writes back only when it returns true.
            // Changes are not stored until Apply saves the burglar settings.
            Ingress.Door.zone.wBurglarTimezone dlg = new Ingress.Door.zone.wBurglarTimezone(burglarTimezone, burglarAllDay);
            if (dlg.ShowDialog() == true)
            {
                burglarAllDay = dlg.AllDay;
                burglarTimezone = dlg.Timezone;
            }
        }

        /**
         * Gets stop alarm value.
         *
         * @param   int type    0 for Fire Alarm, 1 for Burglar Alarm.
         *
         * @return  Value in string.
         */
        protected string GetStopAlarmValue(int type)
        {
            // A checked stop-alarm box stores the confirmation-disabled constant. This is the same
            // inversion loading uses, where the box is checked when the stored flag is not the
            // enabled constant.
            if (type == 0)
            {
                return chkStopAlarm.IsChecked == true ? AppLib.Constants.Database.ZFireAlarm.IS_ACTION_CONFIRMATION_DISABLED : AppLib.Constants.Database.ZFireAlarm.IS_ACTION_CONFIRMATION_ENABLED;
            }
            else
            {
                return chkStopAlarm1.IsChecked == true ? AppLib.Constants.Database.ZFireAlarm.IS_ACTION_CONFIRMATION_DISABLED : AppLib.Constants.Database.ZBurglarAlarm.IS_ACTION_CONFIRMATION_ENABLED;
            }
        }

        /**
         * Display stop alarm chechbox according to the options selected.
         *
         * @param   bool    bIsFire Fire Alarm(true) or Burglar Alarm(false).
         */
        protected void ShowStopAlarm(bool bIsFire)
        {
            if (bIsFire)
            {
                // The fire stop-alarm option is shown only when the trigger equals the
                // request-to-exit constant and at least one aux output is checked.
                if ((cboTriggerCondition.EditValue.ToString() == AppLib.Constants.Database.ZFireAlarm.DEFAULT_EVENT_RTE_3) && ((chkAux1.IsChecked == true) || (chkAux2.IsChecked == true) || (chkAux3.IsChecked == true) || (chkAux4.IsChecked == true)))
                {
                    lblStopAlarm.Visibility = System.Windows.Visibility.Visible;
                    chkStopAlarm.Visibility = System.Windows.Visibility.Visible;
                    gFire_Row5.Height = new System.Windows.GridLength(AppLib.Constants.INTEGER.INT_30, System.Windows.GridUnitType.Pixel);
                }
                else
                {
                    lblStopAlarm.Visibility = System.Windows.Visibility.Collapsed;
                    chkStopAlarm.Visibility = System.Windows.Visibility.Collapsed;
                    // Hiding also unchecks the box and collapses row 5, so a hidden option is
                    // never saved as checked.
                    chkStopAlarm.IsChecked = false;
                    gFire_Row5.Height = new System.Windows.GridLength(AppLib.Constants.INTEGER.INT_0, System.Windows.GridUnitType.Pixel);
                }
            }
            else
            {
                // The burglar check uses the same rule without resizing a grid row.
                if ((cboTriggerCondition1.EditValue.ToString() == AppLib.Constants.Database.ZBurglarAlarm.DEFAULT_EVENT_RTE_3) && ((chkAux11.IsChecked == true) || (chkAux21.IsChecked == true) || (chkAux31.IsChecked == true) || (chkAux41.IsChecked == true)))
                {
                    lblStopAlarm1.Visibility = System.Windows.Visibility.Visible;
                    chkStopAlarm1.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    lblStopAlarm1.Visibility = System.Windows.Visibility.Collapsed;
                    chkStopAlarm1.Visibility = System.Windows.Visibility.Collapsed;
                    chkStopAlarm1.IsChecked = false;
                }
            }
        }

        /**
         *
         * Event handler. Called by the fire alarm aux check boxes when checked or unchecked.
         *
         * @param   sender  Source of the event.
         * @param   e       Routed event information.
         */
        private void chkAux_CheckedChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // Re-evaluates visibility whenever a fire aux output is toggled, since the option
            // depends on those boxes.
            ShowStopAlarm(true);
        }

        /**
         *
         * Event handler. Called by the burglar alarm aux check boxes when checked or unchecked.
         *
         * @param   sender  Source of the event.
         * @param   e       Routed event information.
         */
        private void chkAuxBurglar_CheckedChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // Same re-evaluation for the burglar aux outputs.
            ShowStopAlarm(false);
        }

        /**
         * Show select triggered alarm door options
         */
        protected void ShowTriggeredAlarmDoorOptions()
        {
            // Any trigger change resets the door action to index 2 (intrusion mode) with delay
            // "1", even when the options end up hidden.
            cboSelectDoorOnceAlarmTriggeredActionType.SelectedIndex = 2;
            txtSelectDoorOnceAlarmTriggeredDelay.Text = AppLib.Constants.INTEGER.INT_STR_1;

            // Door selection and its action are offered only for the request-to-exit trigger. The
            // delay stays hidden here until range is chosen.
            if (cboTriggerCondition.EditValue.ToString() == AppLib.Constants.Database.ZFireAlarm.DEFAULT_EVENT_RTE_3)
            {
                lblSelectDoorOnceAlarmTriggered.Visibility = System.Windows.Visibility.Visible;
                lblSelectDoorOnceAlarmTriggeredAction.Visibility = System.Windows.Visibility.Visible;
                txtSelectDoorOnceAlarmTriggered.Visibility = System.Windows.Visibility.Visible;
                btntxtSelectDoorOnceAlarmTriggered.Visibility = System.Windows.Visibility.Visible;
                cboSelectDoorOnceAlarmTriggeredActionType.Visibility = System.Windows.Visibility.Visible;
                lblSelectDoorOnceAlarmTriggeredDelay.Visibility = System.Windows.Visibility.Collapsed;
                lblSelectDoorOnceAlarmTriggeredDelayDesc.Visibility = System.Windows.Visibility.Collapsed;
                txtSelectDoorOnceAlarmTriggeredDelay.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                lblSelectDoorOnceAlarmTriggered.Visibility = System.Windows.Visibility.Collapsed;
                lblSelectDoorOnceAlarmTriggeredAction.Visibility = System.Windows.Visibility.Collapsed;
                lblSelectDoorOnceAlarmTriggeredDelay.Visibility = System.Windows.Visibility.Collapsed;
                lblSelectDoorOnceAlarmTriggeredDelayDesc.Visibility = System.Windows.Visibility.Collapsed;
                txtSelectDoorOnceAlarmTriggered.Visibility = System.Windows.Visibility.Collapsed;
                btntxtSelectDoorOnceAlarmTriggered.Visibility = System.Windows.Visibility.Collapsed;
                cboSelectDoorOnceAlarmTriggeredActionType.Visibility = System.Windows.Visibility.Collapsed;
                txtSelectDoorOnceAlarmTriggeredDelay.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /**
         *
         * Event handler. Called by cboSelectDoorOnceAlarmTriggeredActionType for selected
         * index changed events.
         *
         * @param   sender  Source of the event.
         * @param   e       Routed event information.
         */
        private void cboSelectDoorOnceAlarmTriggeredActionType_SelectedIndexChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Index 1 is range, which is the only action that takes a delay, so only it shows
                // the delay controls.
                if (cboSelectDoorOnceAlarmTriggeredActionType.SelectedItem != null && cboSelectDoorOnceAlarmTriggeredActionType.SelectedIndex == 1) // Range
                {
                    lblSelectDoorOnceAlarmTriggeredDelay.Visibility = System.Windows.Visibility.Visible;
                    txtSelectDoorOnceAlarmTriggeredDelay.Visibility = System.Windows.Visibility.Visible;
                    lblSelectDoorOnceAlarmTriggeredDelayDesc.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    lblSelectDoorOnceAlarmTriggeredDelay.Visibility = System.Windows.Visibility.Collapsed;
                    txtSelectDoorOnceAlarmTriggeredDelay.Visibility = System.Windows.Visibility.Collapsed;
                    lblSelectDoorOnceAlarmTriggeredDelayDesc.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            catch { }
        }

        /**
         *
         * Click Event: show door tree and able to select zone doors.
         *
         * @param   sender  Source of the event.
         * @param   e       Routed event information.
         */
        private void btntxtSelectDoorOnceAlarmTriggered_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The dialog receives the current selection so it can show it; the table is changed
            // only if the dialog returns true.
            Ingress.Door.zone.DeviceDoorTree doorTree = new Ingress.Door.zone.DeviceDoorTree(dtSelectedDoors, false);

            if (doorTree.ShowDialog() == true)
            {
                // The table is rebuilt from the dialog's list, where element 0 is the code, 1 the
                // name and 2 the parent name. The parent names form the summary text.
                dtSelectedDoors.Rows.Clear();
                string strSummaryInfo = string.Empty;

                List<string[]> selectedZone = doorTree.ListDoorInfo;
                foreach (string[] detail in selectedZone)
                {
                    try
                    {
                        // Each parent name is followed by the comma constant. The trailing
                        // separator is later trimmed by removing one character.
                        strSummaryInfo = strSummaryInfo + detail[2] + AppLib.Constants.SYMBOL.COMMA;
                        DataRow row1 = dtSelectedDoors.NewRow();
                        row1[AppLib.Constants.DoorTreePanel.column_LockID] = 0;
                        row1[AppLib.Constants.DoorTreePanel.column_LockName] = detail[1];
                        row1[AppLib.Constants.DoorTreePanel.column_LockCode] = detail[0];
                        row1[AppLib.Constants.DoorTreePanel.column_ParentName] = detail[2];
                        row1[AppLib.Constants.DoorTreePanel.column_IsChecked] = false;
                        dtSelectedDoors.Rows.Add(row1);
                    }
                    catch { }
                }

                // A malformed entry is skipped by the inner catch. The text is set afterwards, so
                // GetDoor sees the new selection.
                strSummaryInfo = AppLib.lib.clsCommon.RemoveLastChar(strSummaryInfo, 1);
                txtSelectDoorOnceAlarmTriggered.Text = strSummaryInfo;
                ShowSelectDoorOnceAlarmTriggeredDelay();
            }
        }

        /**
         * Show select triggered alarm door options
         */
        protected void ShowSelectDoorOnceAlarmTriggeredDelay()
        {
            // With no doors chosen, the action and delay controls are hidden. Otherwise the action
            // combo is shown, and the action handler is run directly to decide whether the delay
            // is shown.
            if (txtSelectDoorOnceAlarmTriggered.Text.Trim() == string.Empty)
            {
                lblSelectDoorOnceAlarmTriggeredAction.Visibility = System.Windows.Visibility.Collapsed;
                lblSelectDoorOnceAlarmTriggeredDelay.Visibility = System.Windows.Visibility.Collapsed;
                lblSelectDoorOnceAlarmTriggeredDelayDesc.Visibility = System.Windows.Visibility.Collapsed;
                cboSelectDoorOnceAlarmTriggeredActionType.Visibility = System.Windows.Visibility.Collapsed;
                txtSelectDoorOnceAlarmTriggeredDelay.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                lblSelectDoorOnceAlarmTriggeredAction.Visibility = System.Windows.Visibility.Visible;
                lblSelectDoorOnceAlarmTriggeredDelay.Visibility = System.Windows.Visibility.Collapsed;
                lblSelectDoorOnceAlarmTriggeredDelayDesc.Visibility = System.Windows.Visibility.Collapsed;
                cboSelectDoorOnceAlarmTriggeredActionType.Visibility = System.Windows.Visibility.Visible;
                txtSelectDoorOnceAlarmTriggeredDelay.Visibility = System.Windows.Visibility.Collapsed;
                // The handler ignores its arguments, so null sender and args are enough.
                cboSelectDoorOnceAlarmTriggeredActionType_SelectedIndexChanged(null, null);
            }
        }

        /**
         * Gets the door.
         *
         * @return  The door.
         */
        protected string GetDoor()
        {
            // No doors gives the blank constant, which SetFireAlarmSettingMode compares against
            // the stored empty query.
            if (txtSelectDoorOnceAlarmTriggered.Text.Trim() == string.Empty)
            {
                return AppLib.Constants.SYMBOL.BLANK;
            }
            else
            {
                // Serializes column 1, the lock name, of the selected door rows. This is the same
                // column load uses when it rebuilds the summary text.
                return AppLib.lib.clsCommon.GetQueryString(dtSelectedDoors, 1);
            }
        }
    }
}
