using DevExpress.Xpf.Grid;

namespace Ingress.systemsetting
{
    public partial class wUserList
    {
        /// <summary>The window's set-up and the ticking of a grid row by a click.</summary>
        private static class FunctionUI
        {
            public static void SetupUI(DevExpress.Xpf.Core.DXWindow window)
            {
                Helpers.AppHelper.InitializeWindow(window);
            }

            /// <summary>A click on a row flips its tick (the first column); not while a key (Shift, Ctrl) is held for a selection.</summary>
            public static void SelectRow(GridControl grid, string keyHeld)
            {
                if (keyHeld != string.Empty)
                    return;
                int rowHandle = grid.View.FocusedRowHandle;
                if (rowHandle < 0 || grid.Columns.Count == 0)
                    return;
                string field = grid.Columns[0].FieldName;
                grid.SetCellValue(rowHandle, field, !AppLib.lib.clsCommon.ToBoolean(grid.GetCellValue(rowHandle, field)));
            }
        }
    }
}
