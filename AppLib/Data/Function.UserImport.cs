using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>Removes the departments of a comma-separated list of IDs (those the user import added and no user took).</summary>
        public static bool RemoveDepartment_Batch(string departmentIDs)
        {
            return clsSQL.Department_Remove(departmentIDs);
        }
    }
}
