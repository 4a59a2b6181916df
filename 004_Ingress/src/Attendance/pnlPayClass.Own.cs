using System.Collections;
using System.Data;

namespace Ingress.Attendance
{
    /// <summary>
    /// The fields of pnlPayClass's lost pieces, as its pieces use them.
    /// </summary>
    public partial class pnlPayClass
    {
        // The pay class shown (its schedule ID) and the audit text of its changes.
        private int rU81vkoGOg7;
        private string OMU1vCjcwhs = string.Empty;
        private string Fgh1vZEcbrQ = string.Empty, ajM1vxg9BoL = string.Empty, CMr1v7xE5Nc = string.Empty;
        private bool MIN1viYIpRy, HZg1v2B9HB9, _isEditMode;
        private IEnumerable c6R1vGJBPgr;
        private DataTable Prp1v4HeqvA = new DataTable(), WD01vBaKcy9 = new DataTable();
        private DataTable _dtPayClass = new DataTable(), dtCombobox = new DataTable();

        // A pay class setting written as "Name = 'value', " when the value differs from the stored
        // one; empty when it is unchanged.
        private string ReturnStringWhenChanged(string value, string column, string defaultColumn, string oldValue)
        {
            if ((value ?? string.Empty) == (oldValue ?? string.Empty)) return string.Empty;
            return column + " = '" + (value ?? string.Empty).Replace("'", "''") + "', ";
        }
    }
}
