using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>The value of a system setting; empty when it is not set.</summary>
        public static string SystemSettings_Get(string code)
        {
            return clsFuncs.GetSystemSettingsValue(code);
        }

        /// <summary>Stores a system setting.</summary>
        public static bool SystemSettings_Set(string code, string value)
        {
            return clsFuncs.UpdateSystemSettings(code, value);
        }

        /// <summary>The value of a company setting (kept with the system settings); empty when it is not set.</summary>
        public static string GetSystemSetting_CompanyByField(string field)
        {
            return clsFuncs.GetSystemSettingsValue(field);
        }

        /// <summary>Stores a company setting; <paramref name="field"/> is its name or the enum value that names it.</summary>
        public static bool UpdateSystemSetting_Company(object field, string value)
        {
            return clsFuncs.UpdateSystemSettings(field.ToString(), value);
        }

        /// <summary>A verify type as the database stores it (a number) shown as the user screens list it ("5", pnlUser's values).</summary>
        public static string Convert_DBToUserVerifyType(string value)
        {
            return int.TryParse(value, out int n) && n >= 0 ? n.ToString() : value;
        }

        /// <summary>A verify type as the user screens list it ("05") in the form the database stores ("5").</summary>
        public static string Convert_UserVerifyTypeStoreDB(string value)
        {
            return int.TryParse(value, out int n) ? n.ToString() : value;
        }

        /// <summary>Restarts the application server's Windows service ("Ingress"), so that it takes up changed settings; false when it cannot.</summary>
        public static bool restartServices()
        {
            try
            {
                using (System.ServiceProcess.ServiceController service = new System.ServiceProcess.ServiceController("Ingress"))
                {
                    if (service.Status != System.ServiceProcess.ServiceControllerStatus.Stopped)
                    {
                        service.Stop();
                        service.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Stopped, System.TimeSpan.FromSeconds(30));
                    }
                    service.Start();
                    service.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, System.TimeSpan.FromSeconds(30));
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "Function", "restartServices", ex.Message);
                return false;
            }
        }

        /// <summary>The database cleaning plan: for each activity ("Audit Data", "Error Log", ...) how long its records are kept (DBcleaning) and when the cleaning runs (ExecutionTime).</summary>
        public static System.Data.DataTable GetDbCleaning()
        {
            return clsCommon.SQLDataTable("SELECT Activity, DBcleaning, ExecutionTime FROM dbcleaning ORDER BY Activity");
        }

        /// <summary>
        /// Stores how long the records of an activity are kept, when it differs from <paramref name="oldDuration"/>; the row is made when there is none.
        /// The empty activity is the cleaning's execution time, kept as the ExecutionTime of its row, which the plan lists first.
        /// </summary>
        public static bool DbCleaningUpdate(string duration, string oldDuration, string activity)
        {
            if (duration == oldDuration) return true;
            string column = activity == string.Empty ? "ExecutionTime" : "DBcleaning";
            if (clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM dbcleaning WHERE Activity = @activity", P("@activity", activity)).ToInt() == 0)
                return clsCommon.SQLUpdateCommand("INSERT INTO dbcleaning (Activity, " + column + ") VALUES (@activity, @duration)",
                    P("@activity", activity, "@duration", duration));
            return clsCommon.SQLUpdateCommand("UPDATE dbcleaning SET " + column + " = @duration WHERE Activity = @activity",
                P("@duration", duration, "@activity", activity));
        }
    }
}
