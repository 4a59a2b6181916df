using System.Collections.Generic;
using AppLib.IngressLib;
using AppLib.lib;

namespace Ingress.reports
{
    /// <summary>The signed-in system user's rights: the screens (modules) their role may use, and whether it is an administrator role.</summary>
    internal class ReportNavigationService
    {
        /// <summary>Whether the role may use the screen (form) of the ID; the right asked for ("view_report") is that use.</summary>
        public bool IsValidFormType(string formID, string right)
        {
            return clsFuncs.GetSystemUserRoleGroupModuleDetailsByRolesID(SystemSettings.UserRolesID)
                .Select("ModuleID = '" + clsCommon.ToInt(formID) + "' AND Status = 1").Length > 0;
        }

        /// <summary>Whether the role is an administrator role; null when no role is signed in.</summary>
        public bool? IsAdmin
        {
            get
            {
                if (string.IsNullOrEmpty(SystemSettings.UserRolesID)) return null;
                return UserPrivilege.IsAdministrator;
            }
        }
    }
}
