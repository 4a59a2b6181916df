/*
 * Chooses a grid cell's template by reading a string key from the row's data object and finding a
 * resource under that key from the cell's container.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using static Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi;
using DevExpress.Xpf.Grid;

namespace PrimaryCellTemplates
{
    class PrimaryCellTemplateSelector:DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object source, DependencyObject container)
        {
            try
            {
                GridCellData item = (GridCellData)source;
                var keyProperty = TypeDescriptor.GetProperties(item.Data)[z4YfmDYFPOC(1164692)];
                if (keyProperty == null) { return null; }
                var templateKey = TypeDescriptor.GetProperties(item.Data)[z4YfmDYFPOC(1164720)].GetValue(item.Data) as string;
                // A key with no matching resource gives null, and a resource that isn't a
                // DataTemplate makes the cast throw, which also ends in null.
                return string.IsNullOrEmpty(templateKey) ? null : (DataTemplate)((FrameworkElement)(object)container).TryFindResource(templateKey);
            }
            catch { }
            return null;
        }
    }
}
