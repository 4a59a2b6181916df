using System;
using System.Text.RegularExpressions;
using DevExpress.Xpf.Grid;

namespace Ingress.Access
{
    /// <summary>How the access windows' user grids take clicks and sort names with numbers.</summary>
    internal static class GridHelper
    {
        /// <summary>
        /// A click on a row ticks or clears its "selItem" box; with Shift or Ctrl held (the key
        /// last pressed) the row joins the selection as well.
        /// </summary>
        public static void MouseDown(GridControl grid, string sKeyPressed)
        {
            int rowHandle = grid.View.FocusedRowHandle;
            if (rowHandle < 0 || grid.IsGroupRowHandle(rowHandle)) return;
            bool isSelected = AppLib.lib.clsCommon.ToBoolean(grid.GetCellValue(rowHandle, "selItem"));
            bool isModified = sKeyPressed == "LeftShift" || sKeyPressed == "RightShift" || sKeyPressed == "LeftCtrl" || sKeyPressed == "RightCtrl";
            grid.SetCellValue(rowHandle, "selItem", isModified || !isSelected);
        }

        /// <summary>Compares texts with their numbers as numbers ("D2" before "D10").</summary>
        public static int CompareNaturally(string value1, string value2)
        {
            string[] parts1 = Regex.Split(value1 ?? string.Empty, "([0-9]+)");
            string[] parts2 = Regex.Split(value2 ?? string.Empty, "([0-9]+)");
            for (int i = 0; i < Math.Min(parts1.Length, parts2.Length); i++)
            {
                int result = long.TryParse(parts1[i], out long n1) && long.TryParse(parts2[i], out long n2)
                    ? n1.CompareTo(n2)
                    : string.Compare(parts1[i], parts2[i], StringComparison.CurrentCultureIgnoreCase);
                if (result != 0) return result;
            }
            return parts1.Length.CompareTo(parts2.Length);
        }
    }
}
