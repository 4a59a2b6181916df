/*
 * Resolves a grid cell's template from a string key held on the row's data object, looked up as a
 * resource from the cell's container.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using static Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi;
using DevExpress.Xpf.Grid;

namespace TertiaryCellTemplates
{
    class TertiaryCellTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object source, DependencyObject container)
        {
            try
            {
                GridCellData item = (GridCellData)source;
                var keyProperty = TypeDescriptor.GetProperties(item.Data)[z4YfmDYFPOC(1164800)];
                if (keyProperty == null) { return null; }
                var templateKey = TypeDescriptor.GetProperties(item.Data)[z4YfmDYFPOC(1164824)].GetValue(item.Data) as string;
                return string.IsNullOrEmpty(templateKey) ? null : (DataTemplate)((FrameworkElement)(object)container).TryFindResource(templateKey);
            }
            catch { }
            // Reached when any step throws, for example when the source isn't GridCellData or the
            // container isn't a FrameworkElement.
            return null;
        }
    }
}
