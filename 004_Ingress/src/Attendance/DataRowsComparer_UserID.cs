using System.Collections.Generic;
using System.Data;

namespace Ingress.Attendance
{
    /// <summary>
    /// Compares two employee rows by their user ID column only, so Except drops the employees
    /// already chosen and keeps the first row of each user ID.
    /// </summary>
    public class DataRowsComparer_UserID : IEqualityComparer<DataRow>
    {
        public bool Equals(DataRow x, DataRow y)
        {
            if (x == null || y == null) return x == y;
            return x[Ingress.Resources.StringsEn.resUsers_UserID].ToString().Trim() == y[Ingress.Resources.StringsEn.resUsers_UserID].ToString().Trim();
        }

        public int GetHashCode(DataRow obj)
        {
            return obj == null ? 0 : obj[Ingress.Resources.StringsEn.resUsers_UserID].ToString().Trim().GetHashCode();
        }
    }
}
