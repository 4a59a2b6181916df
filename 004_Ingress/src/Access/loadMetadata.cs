using System.Data;
using DevExpress.Xpf.Grid;

namespace Ingress.Access
{
    /// <summary>Fills the main window's views of the access module again after a change.</summary>
    internal static class loadMetadata
    {
        /// <summary>
        /// The access-profile view (when the main window shows one) shows the users of the access
        /// control again, ordered by the column given.
        /// </summary>
        public static void loadAccessUserLevel(GridControl view, DataTable userLevels, DataTable groups, string sViewName, string sortValue = "")
        {
            if (view == null) return;
            if (!string.IsNullOrEmpty(sortValue) && userLevels.Columns.Contains(sortValue))
                userLevels.DefaultView.Sort = sortValue;
            view.ItemsSource = userLevels;
        }
    }
}
