/*
 * Uses the same lookup as the other selectors: a string read from the bound row object names a
 * resource found from the cell's container, and null is returned when anything is absent.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using static Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi;
using DevExpress.Xpf.Grid;

namespace SecondaryCellTemplates
{
    class SecondaryCellTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object source, DependencyObject container)
        {
            try
            {
                GridCellData item = (GridCellData)source;
                var keyProperty = TypeDescriptor.GetProperties(item.Data)[z4YfmDYFPOC(1164748)];
                if (keyProperty == null) { return null; }
                var templateKey = TypeDescriptor.GetProperties(item.Data)[z4YfmDYFPOC(1164774)].GetValue(item.Data) as string;
                // The as cast turns a resource that isn't a DataTemplate into null without an
                // exception.
                return string.IsNullOrEmpty(templateKey) ? null : ((FrameworkElement)(object)container).TryFindResource(templateKey) as DataTemplate;
            }
            catch { }
            return null;
        }
    }
}
