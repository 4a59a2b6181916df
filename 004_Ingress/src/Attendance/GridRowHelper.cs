using DevExpress.Xpf.Grid;

namespace Ingress.Attendance
{
    /// <summary>
    /// Finds a holiday list row from a calendar entry: by the holiday ID its tag carries, or by its name.
    /// </summary>
    public static class GridRowHelper
    {
        public static int FindRowHandleByTag(GridControl grid, string tag)
        {
            return Find(grid, "idHoliday", tag);
        }

        public static int FindRowHandleByText(GridControl grid, string text)
        {
            return Find(grid, "Description", text);
        }

        private static int Find(GridControl grid, string field, string value)
        {
            for (int i = 0; i < grid.VisibleRowCount; i++)
            {
                int handle = grid.GetRowHandleByVisibleIndex(i);
                object cell = grid.GetCellValue(handle, field);
                if (cell != null && cell.ToString() == value) return handle;
            }
            return -1;
        }
    }
}
