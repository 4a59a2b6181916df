using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The devices that the schedule panels' device boxes offer (every device, by name).</summary>
        public static DataTable List_GetDevice()
        {
            return clsSQL.Device_Get();
        }
    }
}
