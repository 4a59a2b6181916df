using DevExpress.Xpf.Grid;

namespace Ingress
{
    /// <summary>The grid helper the settings screens use: the row the grid's view has focused.</summary>
    internal static class HelperClass
    {
        public static int GetCurrentRowHandle(GridControl grid)
        {
            return grid.View.FocusedRowHandle;
        }
    }
}
