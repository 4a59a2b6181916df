/*
 * Pushes one device's door, duress, verify-mode and work-code settings to a terminal through a
 * zkemkeeper.CZKEMClass connection, as part of the wSyncDeviceSettings window's sync code. Each
 * method reads stored values from the DeviceInfo and the _pvtSyncManagement helper. Where the
 * right write depends on the terminal, it first reads the terminal's state with GetSysOption. It
 * then writes with SetSysOption, SetTZInfo, SetEveryWeekTimeZone or the work-code calls.
 * Door-sensor, lock and duress values are also logged through WriteSyncLogDetails to the device's
 * StreamWritter, and SyncDoorOptions reports duress settings back to its caller through a ref
 * flag.
 */
#pragma warning disable 1591

namespace Ingress {
    
    
    /// <summary>
    /// wSyncDeviceSettings
    /// </summary>
    public partial class wSyncDeviceSettings : DevExpress.Xpf.Core.DXWindow {

        /// <summary>
        /// Writes door timezones, door-open options, sensor, lock and duress settings for one
        /// device. Two options are read from the terminal before anything is written, and they
        /// steer every later branch. The ref flag duressSet is only ever set to true here, never
        /// cleared, so a caller can reuse one flag across several devices.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SyncDoorOptions(AppLib.model.DeviceInfo device, zkemkeeper.CZKEMClass zk, ref bool duressSet) {
            string doorOptionValue = string.Empty;
            string reservedValue = string.Empty;
            string platformValue = string.Empty;
            // These two reads must come before the branches below, because doorOptionValue decides
            // which SetSysOption pairs a TFT device gets, and platformValue decides the starting
            // timezone slots.
            zk.GetSysOption(device.MachineNo, AppStrings.StringTable.Get(224148), out doorOptionValue);
            zk.GetSysOption(device.MachineNo, AppStrings.StringTable.Get(224188), out platformValue);
            // An empty DoorKeepOpenTimezone, or one equal to the compared table string, takes the
            // else branch, which writes fixed option values and no timezones.
            if (device.DoorKeepOpenTimezone != string.Empty && device.DoorKeepOpenTimezone != AppStrings.StringTable.Get(224224)) {
                string[] openZones = this._pvtSyncManagement.GetPermenantDoorOpenTimezoneByID(device.DoorKeepOpenTimezone);
                string[] holidayZones = this._pvtSyncManagement.GetPermenantDoorOpenTimezoneByID(device.DoorPassageHolidayTimezone);
                string openZoneIds = string.Empty;
                string holidayZoneIds = string.Empty;
                // openIndex and holidayIndex are the first slot numbers passed to SetTZInfo, and
                // they grow by one per written zone. A holidayIndex of 0 means no holiday zones
                // are written.
                int openIndex = 43;
                int holidayIndex = 0;
                // Only a matching platform value moves open zones to start at 50. It also allows
                // holiday zones at 53, but only when a holiday timezone is set; otherwise open
                // zones start at 43 and holiday zones are skipped.
                if (platformValue == AppStrings.StringTable.Get(224230)) {
                    openIndex = 50;
                    if (device.DoorPassageHolidayTimezone != "" && device.DoorPassageHolidayTimezone != AppStrings.StringTable.Get(224236)) {
                        holidayIndex = 53;
                    }
                    else {
                        holidayIndex = 0;
                    }
                }
                else {
                    openIndex = 43;
                    holidayIndex = 0;
                }
                // Empty entries take no slot; they only append a filler string. For example, zones
                // {"a", "", "b"} starting at 50 write slots 50 and 51, and openZoneIds gets "50",
                // the filler, then "51", each followed by its separator.
                foreach (string zone in openZones) {
                    if (zone != string.Empty) {
                        zk.SetTZInfo(device.MachineNo, openIndex, zone);
                        openZoneIds = (openZoneIds + (openIndex.ToString() + AppStrings.StringTable.Get(224242)));
                        openIndex = (openIndex + 1);
                    }
                    else {
                        openZoneIds = (openZoneIds + AppStrings.StringTable.Get(224248));
                    }
                }
                // The closing string is appended even when every zone was empty, so openZoneIds is
                // never left empty at this point.
                openZoneIds = (openZoneIds + AppStrings.StringTable.Get(224254));
                // Holiday zones are written only when a start slot was chosen and the lookup
                // returned exactly three entries. Any other count falls back to the fixed
                // holidayZoneIds value below.
                if (holidayIndex != 0 && holidayZones.Length == 3) {
                    foreach (string holidayZone in holidayZones) {
                        if (holidayZone != string.Empty) {
                            zk.SetTZInfo(device.MachineNo, holidayIndex, holidayZone);
                            holidayZoneIds = (holidayZoneIds + (holidayIndex.ToString() + AppStrings.StringTable.Get(224260)));
                            holidayIndex = (holidayIndex + 1);
                        }
                        else {
                            holidayZoneIds = (holidayZoneIds + AppStrings.StringTable.Get(224266));
                        }
                    }
                    holidayZoneIds = (holidayZoneIds + AppStrings.StringTable.Get(224272));
                }
                else {
                    holidayZoneIds = AppStrings.StringTable.Get(224278);
                }
                // A force-open setting of 2 takes this branch. TFT devices then send openZoneIds
                // only when doorOptionValue matches the compared string; other TFT devices get
                // fixed values. Non-TFT devices always send openZoneIds here. Both branches write
                // two options, to machine number 1.
                if (this._pvtSyncManagement.GetPermenantDoorOpenTimezoneForceOpenOptByID(device.DoorKeepOpenTimezone) == 2) {
                    if (device.TFTMachine) {
                        if (doorOptionValue == AppStrings.StringTable.Get(224290)) {
                            zk.SetSysOption(1, AppStrings.StringTable.Get(224296), AppStrings.StringTable.Get(224312));
                            zk.SetSysOption(1, AppStrings.StringTable.Get(224324), openZoneIds);
                        }
                        else {
                            zk.SetSysOption(1, AppStrings.StringTable.Get(224340), AppStrings.StringTable.Get(224354));
                            zk.SetSysOption(1, AppStrings.StringTable.Get(224362), AppStrings.StringTable.Get(224376));
                        }
                    }
                    else {
                        zk.SetSysOption(1, AppStrings.StringTable.Get(224382), AppStrings.StringTable.Get(224398));
                        zk.SetSysOption(1, AppStrings.StringTable.Get(224410), openZoneIds);
                    }
                }
                else {
                    if (device.TFTMachine) {
                        if (doorOptionValue == AppStrings.StringTable.Get(224426)) {
                            zk.SetSysOption(1, AppStrings.StringTable.Get(224432), openZoneIds);
                            zk.SetSysOption(1, AppStrings.StringTable.Get(224448), AppStrings.StringTable.Get(224464));
                        }
                        else {
                            zk.SetSysOption(1, AppStrings.StringTable.Get(224476), AppStrings.StringTable.Get(224490));
                            zk.SetSysOption(1, AppStrings.StringTable.Get(224496), AppStrings.StringTable.Get(224510));
                        }
                    }
                    else {
                        zk.SetSysOption(1, AppStrings.StringTable.Get(224518), openZoneIds);
                        zk.SetSysOption(1, AppStrings.StringTable.Get(224534), AppStrings.StringTable.Get(224550));
                    }
                }
                // Written after the open-zone options on every path through this branch, whether
                // holidayZoneIds was built from slots or set to the fallback.
                zk.SetSysOption(1, AppStrings.StringTable.Get(224562), holidayZoneIds);
                // The two calls differ only in the option value chosen from
                // DoorActiveHolidayTimezone. This is written to device.MachineNo, unlike the
                // machine-1 writes above.
                if (device.DoorActiveHolidayTimezone == AppStrings.StringTable.Get(224578)) {
                    zk.SetSysOption(device.MachineNo, AppStrings.StringTable.Get(224584), AppStrings.StringTable.Get(224618));
                }
                else {
                    zk.SetSysOption(device.MachineNo, AppStrings.StringTable.Get(224624), AppStrings.StringTable.Get(224658));
                }
            }
            else {
                // With no keep-open timezone, non-TFT devices and TFT devices whose
                // doorOptionValue matches get three fixed option writes. Other TFT devices get
                // two.
                if (device.TFTMachine) {
                    if (doorOptionValue == AppStrings.StringTable.Get(224664)) {
                        zk.SetSysOption(1, AppStrings.StringTable.Get(224670), AppStrings.StringTable.Get(224686));
                        zk.SetSysOption(1, AppStrings.StringTable.Get(224698), AppStrings.StringTable.Get(224714));
                        zk.SetSysOption(1, AppStrings.StringTable.Get(224726), AppStrings.StringTable.Get(224742));
                    }
                    else {
                        zk.SetSysOption(1, AppStrings.StringTable.Get(224754), AppStrings.StringTable.Get(224768));
                        zk.SetSysOption(1, AppStrings.StringTable.Get(224774), AppStrings.StringTable.Get(224788));
                    }
                }
                else {
                    zk.SetSysOption(1, AppStrings.StringTable.Get(224794), AppStrings.StringTable.Get(224810));
                    zk.SetSysOption(1, AppStrings.StringTable.Get(224822), AppStrings.StringTable.Get(224838));
                    zk.SetSysOption(1, AppStrings.StringTable.Get(224850), AppStrings.StringTable.Get(224866));
                }
            }
            // Each sensor, lock and duress setting is written and logged only when its stored
            // string is non-empty, so a blank field leaves the terminal's current value unchanged.
            if (device.DoorSensorMode != "") {
                zk.SetSysOption(device.MachineNo, AppStrings.StringTable.Get(224878), device.DoorSensorMode);
                this.WriteSyncLogDetails(device.StreamWritter, AppStrings.StringTable.Get(224888), device.DoorSensorMode);
            }
            if (device.DoorSensorDelay != "") {
                zk.SetSysOption(device.MachineNo, AppStrings.StringTable.Get(224920), device.DoorSensorDelay);
                this.WriteSyncLogDetails(device.StreamWritter, AppStrings.StringTable.Get(224930), device.DoorSensorDelay);
            }
            if (device.DoorSensorAlarm != "") {
                zk.SetSysOption(device.MachineNo, AppStrings.StringTable.Get(224964), device.DoorSensorAlarm);
                this.WriteSyncLogDetails(device.StreamWritter, AppStrings.StringTable.Get(225002), device.DoorSensorAlarm);
            }
            if (device.LockOn != "") {
                if (device.TFTMachine) {
                    zk.SetSysOption(device.MachineNo, AppStrings.StringTable.Get(225040), device.LockOn);
                }
                else {
                    // Non-TFT devices store the lock time differently. The terminal's current
                    // option is read first to decide whether LockOn is scaled.
                    string lockOption = string.Empty;
                    zk.GetSysOption(device.MachineNo, AppStrings.StringTable.Get(225056), out lockOption);
                    int lockValue = AppLib.lib.clsCommon.ToInt(device.LockOn);
                    // Unless the option matches the compared string, LockOn is multiplied by 30
                    // and capped at 254. For example, "5" becomes 150 and "10" becomes 300, which
                    // is capped to 254. When the option matches, the raw value is sent.
                    if (lockOption != AppStrings.StringTable.Get(225076)) {
                        lockValue = (lockValue * 30);
                        if (!(lockValue < 254)) {
                            lockValue = 254;
                        }
                    }
                    zk.SetSysOption(device.MachineNo, AppStrings.StringTable.Get(225082), lockValue.ToString());
                }
                // The log records device.LockOn as stored, not the scaled value sent to a non-TFT
                // terminal.
                this.WriteSyncLogDetails(device.StreamWritter, AppStrings.StringTable.Get(225098), device.LockOn);
            }
            if (device.DuressAlarm11 != "") {
                zk.SetSysOption(device.MachineNo, AppStrings.StringTable.Get(225114), device.DuressAlarm11);
                this.WriteSyncLogDetails(device.StreamWritter, AppStrings.StringTable.Get(225126), device.DuressAlarm11);
            }
            if (device.DuressAlarm1N != "") {
                zk.SetSysOption(device.MachineNo, AppStrings.StringTable.Get(225156), device.DuressAlarm1N);
                this.WriteSyncLogDetails(device.StreamWritter, AppStrings.StringTable.Get(225168), device.DuressAlarm1N);
            }
            if (device.DuressAlarmPwd != "") {
                zk.SetSysOption(device.MachineNo, AppStrings.StringTable.Get(225198), device.DuressAlarmPwd);
                this.WriteSyncLogDetails(device.StreamWritter, AppStrings.StringTable.Get(225212), device.DuressAlarmPwd);
            }
            if (device.DuressAlarmDelay != "") {
                zk.SetSysOption(device.MachineNo, AppStrings.StringTable.Get(225244), device.DuressAlarmDelay);
                this.WriteSyncLogDetails(device.StreamWritter, AppStrings.StringTable.Get(225256), device.DuressAlarmDelay);
            }
            // duressSet becomes true if any of the four duress fields was written above; if none
            // was, the caller's value is left as it was.
            if ((((device.DuressAlarm11 != "") 
                        || (device.DuressAlarm1N != "")) 
                        || (device.DuressAlarmPwd != "")) 
                        || (device.DuressAlarmDelay != "")) {
                duressSet = true;
            }
        }

        /// <summary>
        /// Writes a verify type for each of the seven weekdays. The types come from the device's
        /// stored door verify mode, or from the library defaults when that mode is 0 or less. In
        /// both cases nothing is written unless a terminal option read first matches the compared
        /// string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SyncVerifyModeTimezones(AppLib.model.DeviceInfo device, zkemkeeper.CZKEMClass zk) {
            int verifyMode = this._pvtSyncManagement.GetDoorVerifyMode(device.DeviceID);
            if (verifyMode > 0) {
                string supportValue = "";
                zk.GetSysOption(device.MachineNo, AppStrings.StringTable.Get(225292), out supportValue);
                // Both arrays are indexed by day from 0 to 6, so Access_GetTimeZoneVerifyType and
                // Access_GetAllWeekVerifyType must return at least seven entries for the mode, or
                // the loop throws.
                if (supportValue == AppStrings.StringTable.Get(225318)) {
                    string[] timezoneTypes = AppLib.lib.clsFuncs.Access_GetTimeZoneVerifyType(verifyMode);
                    string[] weekTypes = AppLib.lib.clsFuncs.Access_GetAllWeekVerifyType(verifyMode);
                    // Every day is written and logged one at a time, so a failure partway through
                    // leaves earlier days already set on the terminal.
                    for (int day = 0; (day < 7); day = (day + 1)) {
                        zk.SetEveryWeekTimeZone(device.MachineNo, day, timezoneTypes[day], weekTypes[day]);
                        this.WriteSyncLogDetails(device.StreamWritter, (AppStrings.StringTable.Get(225324) + day.ToString()), (AppStrings.StringTable.Get(225376) + (timezoneTypes[day] + (AppStrings.StringTable.Get(225386) + weekTypes[day]))));
                    }
                }
            }
            else {
                // Both default values are fetched before the support check, and one pair is
                // applied to all seven days.
                string defaultTimezoneType = AppLib.lib.clsFuncs.Access_GetTimeZoneVerifyType_Default();
                string defaultWeekType = AppLib.lib.clsFuncs.Access_GetAllWeekVerifyType_Default();
                string defaultSupportValue = "";
                zk.GetSysOption(device.MachineNo, AppStrings.StringTable.Get(225406), out defaultSupportValue);
                if (defaultSupportValue == AppStrings.StringTable.Get(225432)) {
                    for (int day = 0; (day < 7); day = (day + 1)) {
                        zk.SetEveryWeekTimeZone(device.MachineNo, day, defaultTimezoneType, defaultWeekType);
                        this.WriteSyncLogDetails(device.StreamWritter, (AppStrings.StringTable.Get(225438) + day.ToString()), (AppStrings.StringTable.Get(225490) + (defaultTimezoneType + (AppStrings.StringTable.Get(225500) + defaultWeekType))));
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the terminal's work codes with the rows of _pvtSyncManagement.DBRemark. The old
        /// list is cleared before the new codes are added.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SyncWorkCodes(AppLib.model.DeviceInfo device, zkemkeeper.CZKEMClass zk) {
            // The using block disposes the DataTable once the codes are sent.
            using (System.Data.DataTable remarks = this._pvtSyncManagement.DBRemark) {
                // With no rows, nothing is cleared, so the terminal keeps its existing work codes
                // rather than being emptied.
                if (remarks.Rows.Count > 0) {
                    // TFT devices use the SSR_ calls, which take a numeric code and the row's
                    // text. Other devices take only the numeric code, passed as both arguments to
                    // SetWorkCode.
                    if (device.TFTMachine) {
                        zk.SSR_ClearWorkCode();
                        foreach (System.Data.DataRow row in remarks.Rows) {
                            zk.SSR_SetWorkCode(AppLib.lib.clsCommon.ToInt(row[AppStrings.StringTable.Get(225520)]), row[AppStrings.StringTable.Get(225540)].ToString());
                        }
                    }
                    else {
                        zk.ClearWorkCode();
                        foreach (System.Data.DataRow row in remarks.Rows) {
                            // The row value goes through clsCommon.ToInt, the same conversion used
                            // for LockOn, before being sent as the code.
                            int code = AppLib.lib.clsCommon.ToInt(row[AppStrings.StringTable.Get(225556)]);
                            zk.SetWorkCode(code, code);
                        }
                    }
                }
            }
        }
    }
}

#pragma warning restore 1591
