using AppLib.lib;
using DevExpress.Xpf.Grid;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Grid helpers of the event sound panel, whose rows are ticked in the flag column
    /// (clsConst.ColNameFlag).
    /// </summary>
    internal static class clsGridHelper
    {
        /// <summary>The handle of the first visible data row that is ticked; DataControlBase.InvalidRowHandle when none is.</summary>
        public static int GetCheckedRowHandle(GridControl grid)
        {
            for (int i = 0; i < grid.VisibleRowCount; i++)
            {
                int handle = grid.GetRowHandleByVisibleIndex(i);
                if (!grid.IsGroupRowHandle(handle) && System.Convert.ToBoolean(grid.GetCellValue(handle, clsConst.ColNameFlag)))
                    return handle;
            }
            return DataControlBase.InvalidRowHandle;
        }
    }
}
