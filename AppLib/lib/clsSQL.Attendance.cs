using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>
        /// The view of the attendance sheet that a system user opens with (column Functions:
        /// "period[,start,end]:...:user filter"); no row when the user has chosen none.
        /// </summary>
        public static DataTable SystemUser_GetSelectedView(int systemUserID)
        {
            return clsCommon.SQLDataTable("SELECT Functions FROM systemuserview WHERE SystemUserID = @id", P("@id", systemUserID));
        }
    }
}
