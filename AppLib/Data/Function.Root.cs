using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>The work codes (the remarks' codes), code first and name second.</summary>
        public static DataTable Workcode()
        {
            return clsCommon.SQLDataTable("SELECT WorkCode, Remark FROM remark ORDER BY WorkCode");
        }
    }
}
