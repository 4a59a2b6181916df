/*
 * Carries two DataTables together, either wrapping tables handed in by the caller or starting with
 * two empty ones.
 */
using AppLib.Data;
using System.Data;
using System.Data.SqlClient;

namespace Ingress.Model_View_ViewModel
{
    public class ObjScheWeekday
    {
        public DataTable dt { get; set; }
        public DataTable dt1 { get; set; }

        /// <summary>
        /// Keeps the passed tables as given, so a null argument leaves that property null.
        /// </summary>
        public ObjScheWeekday(DataTable dTable, DataTable dTable1)
        {
            dt = dTable;
            dt1 = dTable1;

        }

        public ObjScheWeekday()
        {
            dt = new DataTable();
            dt1 = new DataTable();

        }
    }

}
