/*
 * Saves a backup schedule through the setting names the database page's boxes write, then reads it
 * back by the stored keys the page's load uses. Times go through UpdateSystemSettings, while the
 * day count, start date and path go through the company settings calls. The five keys are read
 * beforehand and written back in finally, so the shared database keeps its schedule.
 */
using System.Collections.Generic;
using System.Linq;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Ingress.systemsetting;
using Xunit;

namespace Suite.Tests.SystemSettingsTests
{
    /// <summary>The automatic backup's schedule as pnlDatabase's boxes save it and its load reads it back.</summary>
    [Collection("SystemSettings")]
    public class BackupScheduleTests
    {
        [Fact]
        public void TheScheduleSavedFromTheBoxesIsWhatTheLoadReads()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            // These are the stored keys the load reads. Their old values are captured so that
            // finally can restore them.
            string[] read = { "SystemSettings_TriggerInTimer", "SystemSettings_TriggerInTimer1", "SystemSettings_TriggerInDays", "SystemSettings_ActivationTriggerDate", "SystemSettings_DefaultDBPath" };
            // A method group is used as the value selector, so each key maps to its current stored
            // value.
            Dictionary<string, string> before = read.ToDictionary(k => k, clsFuncs.GetSystemSettingsValue);
            try
            {
                // pnlDatabase.BackupSchedule: the boxes' EditValueChanged handlers
                clsFuncs.UpdateSystemSettings(clsSystemSetting.SettingDataName.BackupServer_BackupTime, "14:30");
                clsFuncs.UpdateSystemSettings(clsSystemSetting.SettingDataName.BackupServer_BackupTime1, "22:00");
                // The day count, the activation date and the path go through the company settings
                // call rather than UpdateSystemSettings, matching how the load reads them back.
                Function.UpdateSystemSetting_Company(clsSystemSetting.SettingDataName.BackupServer_BackupDateDay, "7");
                Function.UpdateSystemSetting_Company(clsSystemSetting.SettingDataName.BackupServer_BackupDate, "2026-12-14");
                Function.UpdateSystemSetting_Company(clsSystemSetting.SettingDataName.BackupServer_BackupPath, "/tmp/backup");
                clsFuncs.UpdateSystemSettings(clsSystemSetting.SettingDataName.BackupMDBTimeDay3, "");

                // pnlDatabase's load
                Assert.Equal("14:30", clsFuncs.GetSystemSettingsValue("SystemSettings_TriggerInTimer"));
                // This key is expected to read empty, not 22:00, after the last write of an empty
                // value above.
                Assert.Equal("", clsFuncs.GetSystemSettingsValue("SystemSettings_TriggerInTimer1"));
                Assert.Equal("7", Function.GetSystemSetting_CompanyByField("SystemSettings_TriggerInDays"));
                Assert.Equal("2026-12-14", Function.GetSystemSetting_CompanyByField("SystemSettings_ActivationTriggerDate"));
                Assert.Equal("/tmp/backup", Function.GetSystemSetting_CompanyByField("SystemSettings_DefaultDBPath"));
            }
            finally
            {
                // Each captured value is written back by its key, whether or not an assertion
                // failed.
                foreach (KeyValuePair<string, string> pair in before)
                    clsFuncs.UpdateSystemSettings(pair.Key, pair.Value);
            }
        }
    }
}
