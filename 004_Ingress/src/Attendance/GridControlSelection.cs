using System.Data;
using DevExpress.Xpf.Grid;

namespace Ingress.Attendance
{
    /// <summary>The rows a user grid has ticked (its IsSelect column).</summary>
    internal static class GridControlSelection
    {
        public static DataTable GetSelectedRowsDataTable(this GridControl grid)
        {
            return Helpers.UiHelpers.GetSelectedRows(grid);
        }
    }
}
