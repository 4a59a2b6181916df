using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>Puts the users of a removed department back at the top (department 0).</summary>
        public static bool User_ResetDepartment(string departmentID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE users SET DepartmentID = 0 WHERE DepartmentID = @id", P("@id", clsCommon.ToInt(departmentID)));
        }
    }
}
