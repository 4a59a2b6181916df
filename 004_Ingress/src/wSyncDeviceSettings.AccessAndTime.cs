/*
 * Pushes access-control data from the database onto one attendance device through the zkemkeeper
 * SDK object passed to each method. UploadAccessLevelUsers collects the users of every distinct
 * access level into one table and hands it to SyncU. UploadAccessGroups reads the device's access
 * mode once, builds a colon-separated timezone string for each access-level row, and writes group
 * and per-user settings, branching on TFTMachine and on the device model and mode. UploadTimezones
 * and UploadHolidays copy the timezone and holiday tables slot by slot, and
 * ResetTimezonesAndHolidays writes one fixed timezone to slots 1 to 3 before reloading holidays.
 * Every step reports through ShowCurrentUpdateStatus, UpdateDeviceStatus and WriteSyncLogDetails
 * on device.StreamWritter.
 */
namespace Ingress
{
    public partial class wSyncDeviceSettings : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Sends the users of the given access levels to the device. It writes two log lines, runs
        /// ClearData with flag 5 on the machine, and builds the user table before calling SyncU
        /// with true as its last argument.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void UploadAccessLevelUsers(AppLib.model.DeviceInfo device, zkemkeeper.CZKEMClass zk, System.Data.DataRow[] accessLevels)
        {
            WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(227942));
            WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(227950));
            zk.ClearData(device.MachineNo, 5);
            System.Data.DataTable accessUsers = null;
            // With an empty accessLevels array this block is skipped and accessUsers stays null,
            // which the fallback below handles.
            if (accessLevels.Length != 0)
            {
                // Copies the rows into a table and keeps only the distinct values of one named
                // column, so each level is queried once; levelRow[0] is that single column. For
                // example, rows whose values are A, A and B give two queries.
                System.Data.DataTable distinctLevels = new System.Data.DataView(System.Data.DataTableExtensions.CopyToDataTable(accessLevels)).ToTable(true, new string[] { Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228008) });
                foreach (System.Data.DataRow levelRow in distinctLevels.Rows)
                {
                    // Each per-level result is disposed when its block ends; Merge has already
                    // copied its rows into accessUsers by then.
                    using (System.Data.DataTable levelUsers = _pvtSyncManagement.GetAccessLevelUser(levelRow[0].ToString()))
                    {
                        // The schema comes from the first level's result even if that result has
                        // no rows, so later Merge calls find matching columns.
                        if (accessUsers == null)
                            accessUsers = levelUsers.Clone();
                        if (levelUsers.Rows.Count > 0)
                        {
                            accessUsers.Merge(levelUsers);
                        }
                    }
                }
            }
            // accessUsers is null here only when accessLevels was empty, because any distinct
            // level creates the clone. In that case an empty seven-column table is built so SyncU
            // gets a table shape rather than null. The fourth column is typed int, and the others
            // use the default type.
            if (accessUsers == null)
            {
                accessUsers = new System.Data.DataTable();
                accessUsers.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228028));
                accessUsers.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228044));
                accessUsers.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228064));
                accessUsers.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228084), typeof(int));
                accessUsers.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228106));
                accessUsers.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228124));
                accessUsers.Columns.Add(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228148));
            }
            SyncU(device, zk, accessUsers, true);
        }
        /// <summary>
        /// Empties holiday slots 1 to 24 inclusive. TFT machines get an all-zero SSR_SetHoliday
        /// entry in each slot, and other machines get DeleteHolidayParam.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ClearHolidays(AppLib.model.DeviceInfo device, zkemkeeper.CZKEMClass zk)
        {
            if (device.TFTMachine)
            {
                for (int holidayId = 1; !(holidayId > 24); holidayId++)
                {
                    zk.SSR_SetHoliday(device.MachineNo, holidayId, 0, 0, 0, 0, 0);
                }
            }
            else
            {
                for (int holidayId = 1; !(holidayId > 24); holidayId++)
                {
                    zk.DeleteHolidayParam(device.MachineNo, holidayId);
                }
            }
        }
        /// <summary>
        /// Loads the DBHolidayGlobalization table and writes each row to the device as a holiday,
        /// using the SDK call that matches the machine type.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void UploadHolidays(AppLib.model.DeviceInfo device, zkemkeeper.CZKEMClass zk)
        {
            // Progress is reported twice, before and after the table is read, both to the status
            // line and to the per-device status.
            ShowCurrentUpdateStatus(txtHolidayMsg + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228166) + device.DeviceName, false);
            UpdateDeviceStatus(device.DeviceName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228176), txtHolidayMsg);
            using (System.Data.DataTable holidays = _pvtSyncManagement.DBHolidayGlobalization)
            {
                ShowCurrentUpdateStatus(txtHolidayDataMsg + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228226) + device.DeviceName, false);
                UpdateDeviceStatus(device.DeviceName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228236), txtHolidayDataMsg);
                WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228286), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228306));
                // Clearing first means slots 1 to 24 that have no row in the table end up empty
                // instead of keeping older entries.
                ClearHolidays(device, zk);
                if (device.TFTMachine)
                {
                    foreach (System.Data.DataRow row in holidays.Rows)
                    {
                        // Every field is converted with clsCommon.ToInt, and the six values go to
                        // the SDK in the order that call expects.
                        int holidayId = AppLib.lib.clsCommon.ToInt(row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228412)]);
                        int beginMonth = AppLib.lib.clsCommon.ToInt(row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228434)]);
                        int beginDay = AppLib.lib.clsCommon.ToInt(row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228458)]);
                        int endMonth = AppLib.lib.clsCommon.ToInt(row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228478)]);
                        int endDay = AppLib.lib.clsCommon.ToInt(row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228498)]);
                        int timezoneId = AppLib.lib.clsCommon.ToInt(row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228514)]);
                        // SSR_SetHoliday takes the timezone id as its last argument, after the
                        // begin and end month and day.
                        zk.SSR_SetHoliday(device.MachineNo, holidayId, beginMonth, beginDay, endMonth, endDay, timezoneId);
                        // The log key carries the holiday id, and the value joins the five numbers
                        // with fixed separators.
                        WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228532) + holidayId.ToString(), beginMonth.ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228552) + beginDay.ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228558) + endMonth.ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228568) + endDay.ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228574) + timezoneId.ToString());
                    }
                }
                else
                {
                    foreach (System.Data.DataRow row in holidays.Rows)
                    {
                        int holidayId = AppLib.lib.clsCommon.ToInt(row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228598)]);
                        int beginMonth = AppLib.lib.clsCommon.ToInt(row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228620)]);
                        int beginDay = AppLib.lib.clsCommon.ToInt(row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228644)]);
                        int endMonth = AppLib.lib.clsCommon.ToInt(row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228664)]);
                        int endDay = AppLib.lib.clsCommon.ToInt(row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228684)]);
                        int timezoneId = AppLib.lib.clsCommon.ToInt(row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228700)]);
                        // SetHolidayParam takes the timezone id right after the holiday id, which
                        // differs from the TFT call above, so the argument order must not be
                        // copied between the two branches.
                        zk.SetHolidayParam(device.MachineNo, holidayId, timezoneId, beginMonth, beginDay, endMonth, endDay);
                        WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228718) + holidayId.ToString(), beginMonth.ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228738) + beginDay.ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228744) + endMonth.ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228754) + endDay.ToString() + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228760) + timezoneId.ToString());
                    }
                }
            }
        }
        /// <summary>
        /// Writes each DBTimezone row to the device with SetTZInfo, using the row's index and text.
        /// Nothing is cleared first, so slots without a row keep whatever the device already holds.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void UploadTimezones(AppLib.model.DeviceInfo device, zkemkeeper.CZKEMClass zk)
        {
            ShowCurrentUpdateStatus(txtTimezoneMsg + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228784) + device.DeviceName, false);
            UpdateDeviceStatus(device.DeviceName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228794), txtTimezoneMsg);
            using (System.Data.DataTable timezones = _pvtSyncManagement.DBTimezone)
            {
                ShowCurrentUpdateStatus(txtTimezoneDataMsg + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228846) + device.DeviceName, false);
                UpdateDeviceStatus(device.DeviceName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228856), txtTimezoneDataMsg);
                foreach (System.Data.DataRow row in timezones.Rows)
                {
                    // The index column is converted to int, while the timezone text is passed to
                    // the device and the log unchanged.
                    int timezoneIndex = AppLib.lib.clsCommon.ToInt(row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228908)].ToString());
                    string timezoneText = row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228926)].ToString();
                    zk.SetTZInfo(device.MachineNo, timezoneIndex, timezoneText);
                    WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228958) + timezoneIndex.ToString(), timezoneText);
                }
            }
        }
        /// <summary>
        /// For each access-level row, works out the group number, the holiday flag, the verify
        /// style and a colon-separated timezone string. It then configures the group on the device
        /// and applies timezone, group and verify style to every user with that access id.
        /// RefreshData runs once after all levels.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void UploadAccessGroups(AppLib.model.DeviceInfo device, zkemkeeper.CZKEMClass zk, System.Data.DataRow[] accessLevels)
        {
            ShowCurrentUpdateStatus(string.Concat(txtAccessLevelMsg, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228980), device.DeviceName), false);
            ShowCurrentUpdateStatus(string.Concat(txtAccessGroupMsg, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(228990), device.DeviceName), false);
            UpdateDeviceStatus(device.DeviceName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229000), txtAccessGroupMsg);
            string accessMode = string.Empty;
            // The access mode is read once before the loop, and both model checks below compare
            // against it for every level.
            zk.GetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229060), out accessMode);
            foreach (System.Data.DataRow level in accessLevels)
            {
                // accessId drives the group lookup and the filter for users further down.
                string accessId = level[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229090)].ToString();
                WriteSyncLogDetails(device.StreamWritter, "");
                WriteSyncLogDetails(device.StreamWritter, string.Concat(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229110), accessId, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229140)));
                int timesetId = AppLib.lib.clsCommon.ToInt(level[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229150)].ToString());
                int holidayValid = AppLib.lib.clsCommon.ToInt(level[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229172)].ToString());
                // groupNo comes from the database, not from the row. The TFT branch and the
                // model-and-mode branches use it, while the remaining branch uses holidayValid + 1
                // instead.
                int groupNo = _pvtSyncManagement.GetUserGroupByAccessID(accessId);
                int verifyStyle = AppLib.lib.clsCommon.ToInt(level[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229198)].ToString());
                string timezoneString = string.Empty;
                // With timezones enabled, the row's own timezone text plus a suffix is used,
                // unless that column equals a certain value or is empty, in which case the timeset
                // id is looked up as below. With timezones disabled, the lookup is always used.
                if (AppLib.IngressLib.SystemSettings.IsEnableTimezone)
                {
                    if (level[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229222)].ToString() == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229246) || level[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229252)].ToString() == "")
                        timezoneString = string.Concat(_pvtSyncManagement.GetTZIndexByTimesetID(timesetId.ToString()), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229276));
                    else
                        timezoneString = string.Concat(level[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229284)].ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229308));
                }
                else
                {
                    timezoneString = string.Concat(_pvtSyncManagement.GetTZIndexByTimesetID(timesetId.ToString()), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229324));
                }
                System.Data.DataRow[] users;
                if (device.TFTMachine)
                {
                    int timezone1 = 0;
                    int timezone2 = 0;
                    int timezone3 = 0;
                    int position = 1;
                    // Only the first three colon-separated parts are used. Extra parts are ignored
                    // and missing ones stay 0, so "5:7" gives 5, 7 and 0.
                    string[] parts = timezoneString.Split(new char[] { ':' });
                    foreach (string part in parts)
                    {
                        if (position == 1)
                            timezone1 = AppLib.lib.clsCommon.ToInt(part.ToString());
                        else if (position == 2)
                            timezone2 = AppLib.lib.clsCommon.ToInt(part.ToString());
                        else if (position == 3)
                            timezone3 = AppLib.lib.clsCommon.ToInt(part.ToString());
                        position++;
                    }
                    // The group gets the three timezones, the holiday flag and the verify style.
                    // SSR_SetUnLockGroup then registers the group with its own number as the only
                    // member, passing zeros for the rest.
                    zk.SSR_SetGroupTZ(device.MachineNo, groupNo, timezone1, timezone2, timezone3, holidayValid, verifyStyle);
                    zk.SSR_SetUnLockGroup(device.MachineNo, groupNo, groupNo, 0, 0, 0, 0);
                    WriteSyncLogDetails(device.StreamWritter, string.Concat(
                        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229332), groupNo.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229388),
                        timezone1.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229406), timezone2.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229424), timezone3.ToString(),
                        Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229442), holidayValid.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229478), verifyStyle.ToString()));
                    WriteSyncLogDetails(device.StreamWritter, string.Concat(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229512), groupNo.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229572), groupNo.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229590)));
                }
                else
                {
                    // For models that match either fixed text while the device is in a certain
                    // access mode, the group is configured by string calls; every other non-TFT
                    // device takes the else branch.
                    if ((device.Model.Contains(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229658)) || device.Model.Contains(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229666))) && accessMode == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229680))
                    {
                        zk.SetGroupTZStr(device.MachineNo, groupNo, timezoneString);
                        zk.SetGroupHolidayValid(device.MachineNo, groupNo, holidayValid);
                        zk.SetUnlockCombo(device.MachineNo, groupNo, groupNo.ToString());
                        string verifyOption = string.Empty;
                        zk.GetSysOption(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229686), out verifyOption);
                        // A second system option chooses how the verify style is stored. If it
                        // matches neither value, no verify setting is written for the group.
                        if (verifyOption == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229724))
                        {
                            zk.SetSysOption(device.MachineNo, string.Concat(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229742), groupNo.ToString()), verifyStyle.ToString());
                        }
                        else if (verifyOption == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229730))
                        {
                            // A one-digit verify style gets a fixed prefix, and the text is then
                            // repeated ten times. For example, 12 stays "12" and becomes a
                            // 20-character string.
                            string verifyText = verifyStyle.ToString();
                            verifyText = verifyText.Length == 1 ? string.Concat(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229752), verifyText) : verifyText;
                            zk.SetGroupTimeZone(device.MachineNo, groupNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229758), string.Concat(verifyText, verifyText, verifyText, verifyText, verifyText, verifyText, verifyText, verifyText, verifyText, verifyText));
                        }
                    }
                    else
                    {
                        // These devices index groups by holidayValid + 1, so a flag of 0 maps to
                        // group 1 and 1 maps to group 2; groupNo is not used here.
                        int groupIndex = holidayValid + 1;
                        zk.SetGroupHolidayValid(device.MachineNo, groupIndex, holidayValid);
                        zk.SetUnlockGroups(device.MachineNo, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229922));
                        WriteSyncLogDetails(device.StreamWritter, string.Concat(
                            Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(229948), groupIndex.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230026), holidayValid.ToString()));
                        WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230048));
                    }
                }
                // The DBUser filter is built by placing accessId between two fixed fragments, so
                // only users of this access level are updated.
                users = _pvtSyncManagement.DBUser.Select(string.Concat(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230126), accessId, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230150)));
                foreach (System.Data.DataRow user in users)
                {
                    // enrollNo is only used in log lines; the SDK calls receive the column text as
                    // it is.
                    int enrollNo = AppLib.lib.clsCommon.ToInt(user[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230156)].ToString());
                    byte reserved;
                    if (device.TFTMachine)
                    {
                        // TFT machines get the full timezone string and groupNo for each user.
                        zk.SetUserTZStr(device.MachineNo, user[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230172)].ToString(), timezoneString);
                        zk.SetUserGroup(device.MachineNo, user[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230188)].ToString(), groupNo);
                        WriteSyncLogDetails(device.StreamWritter, string.Concat(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230204), enrollNo.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230222), timezoneString));
                        WriteSyncLogDetails(device.StreamWritter, string.Concat(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230250), enrollNo.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230268), groupNo.ToString()));
                    }
                    else
                    {
                        // This model check lists three texts instead of the two used for the
                        // group, and in that mode only the user's group is set.
                        if ((device.Model.Contains(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230298)) || device.Model.Contains(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230306)) || device.Model.Contains(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230320))) && accessMode == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230328))
                        {
                            zk.SetUserGroup(device.MachineNo, user[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230334)].ToString(), groupNo);
                        }
                        else
                        {
                            // The last two characters of the timezone string are dropped before it
                            // is sent. A string shorter than two characters makes Remove throw; a
                            // string of length 8 keeps its first 6.
                            string userTimezones = timezoneString.Remove(timezoneString.Length - 2, 2);
                            zk.SetUserTZStr(device.MachineNo, user[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230350)].ToString(), userTimezones);
                            // The user's group follows the same holidayValid + 1 rule as the group
                            // set above, so both agree.
                            int userGroup = holidayValid + 1;
                            zk.SetUserGroup(device.MachineNo, user[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230366)].ToString(), userGroup);
                            WriteSyncLogDetails(device.StreamWritter, string.Concat(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230382), enrollNo.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230400), userTimezones));
                            WriteSyncLogDetails(device.StreamWritter, string.Concat(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230428), enrollNo.ToString(), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230446), userGroup.ToString()));
                        }
                    }
                    // reserved is reset to 0 before each call because SetUserInfoEx takes it by
                    // reference.
                    reserved = 0;
                    // A verify style of zero or below is sent as 0; positive values are sent
                    // unchanged.
                    if (verifyStyle > 0)
                        zk.SetUserInfoEx(device.MachineNo, user[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230476)].ToString(), verifyStyle, ref reserved);
                    else
                        zk.SetUserInfoEx(device.MachineNo, user[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230492)].ToString(), 0, ref reserved);
                }
            }
            // RefreshData runs once after all levels and users are written, even when accessLevels
            // is empty.
            zk.RefreshData(device.MachineNo);
        }
        /// <summary>
        /// Writes one fixed timezone text into timezone slots 1 to 3 inclusive and logs each slot.
        /// It then clears holiday slots 1 to 24 and reloads holidays from the database;
        /// UploadHolidays runs its own ClearHolidays before writing as well.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ResetTimezonesAndHolidays(AppLib.model.DeviceInfo device, zkemkeeper.CZKEMClass zk)
        {
            ShowCurrentUpdateStatus(txtTimezoneDataMsg + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230508) + device.DeviceName, false);
            UpdateDeviceStatus(device.DeviceName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230518), txtTimezoneDataMsg);
            // The same text is written to all three slots, so after this call slots 1 to 3 hold
            // identical settings.
            string defaultTimezone = Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230570);
            for (int timezoneIndex = 1; !(timezoneIndex > 3); timezoneIndex++)
            {
                zk.SetTZInfo(device.MachineNo, timezoneIndex, defaultTimezone);
                WriteSyncLogDetails(device.StreamWritter, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(230686) + timezoneIndex.ToString(), defaultTimezone);
            }
            ClearHolidays(device, zk);
            UploadHolidays(device, zk);
        }
    }
}
