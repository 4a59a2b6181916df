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
    }
}
