using AppLib.IngressLib;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>True when the signed-in role holds the privilege (its key, as text).</summary>
        public static bool ValidatePrivileges(object privilege)
        {
            return privilege != null && UserPrivilege.Has(privilege.ToString());
        }
    }
}
