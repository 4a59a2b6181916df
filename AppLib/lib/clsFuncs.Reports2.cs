using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The program's modules: ModuleID (also Module), ModuleName (also Menu_Code), the module it belongs under.</summary>
        public static DataTable GetAllModules()
        {
            return clsCommon.SQLDataTable("SELECT ModuleID, ModuleName, ModuleID AS Module, ModuleName AS Menu_Code, ModuleRelatedID, IsVisibleStandardVersion FROM systemmodule ORDER BY ModuleID");
        }

        /// <summary>The modules a system role can be given, with the module each belongs under (ModuleRelatedID).</summary>
        public static DataTable GetSystemUserRoleModuleDetails()
        {
            return clsCommon.SQLDataTable("SELECT ModuleID, ModuleName, ModuleRelatedID, IsVisibleStandardVersion FROM systemmodule ORDER BY ModuleRelatedID, ModuleID");
        }

        /// <summary>Whether differential overtime is worked out per fortnight: a bi-weekly pay period and a roster with differential overtime.</summary>
        public static bool IsRosterDiffOvertimeUsingBiweekly()
        {
            return IngressLib.SystemSettings.PayrollCycle == PayrollCycle.BiWeekly
                && clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM roster WHERE DiffOTOnlyAfter <> ''")) > 0;
        }

        /// <summary>Empties the system user's temporary records (kept while the account window is open).</summary>
        public static bool RemoveSystemUserTempData(string sSystemUserID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM systemusertemp WHERE SystemUserID = @id",
                new System.Collections.Generic.Dictionary<string, object> { { "@id", clsCommon.ToInt(sSystemUserID) } });
        }
    }
}
