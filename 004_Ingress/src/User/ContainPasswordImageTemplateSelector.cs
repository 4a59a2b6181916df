/*
 * Chooses a grid cell's DataTemplate by reading the row object's ContainPasswordImage property as
 * a resource key and resolving it from the container element. A missing property, an empty key, an
 * unknown resource or any failure returns null.
 */
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace Ingress.User
{
    public class ContainPasswordImageTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            try
            {
                GridCellData gridCellData = (GridCellData)item;
                // TypeDescriptor is used instead of reflection so that rows with custom
                // descriptors, such as DataRowView columns, resolve too.
                PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(gridCellData.Data)["ContainPasswordImage"];
                if (propertyDescriptor == null) return null;
                string templateName = TypeDescriptor.GetProperties(gridCellData.Data)["ContainPasswordImage"].GetValue(gridCellData.Data) as string;
                // TryFindResource searches up the element tree and then application resources, and
                // yields null rather than throwing when the key is absent.
                return string.IsNullOrEmpty(templateName) ? null : ((FrameworkElement)container).TryFindResource(templateName) as DataTemplate;
            }
            catch
            {
                // The exception path covers an item that is not a GridCellData and a container
                // that is not a FrameworkElement.
                return null;
            }
        }
    }
}
