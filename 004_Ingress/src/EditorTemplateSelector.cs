/*
 * Picks a grid cell's editor template by reading the row object's TemplateInfo string and looking
 * it up as a resource key from the cell's container, returning null when anything is missing.
 */
using System.Windows;
using System.Windows.Controls;

using System.Runtime.CompilerServices;
using DevExpress.Xpf.Grid;
using System.ComponentModel;namespace Ingress.reports.popup
{
    public class EditorTemplateSelector : DataTemplateSelector
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            try
            {
                // TypeDescriptor lets any row type that exposes TemplateInfo work; a non-string
                // value reads as null.
                GridCellData templdata = (GridCellData)item; PropertyDescriptor pd = TypeDescriptor.GetProperties(((GridDataBase)templdata).Data)["TemplateInfo"]; if (pd == null) return null;string strval = TypeDescriptor.GetProperties(((GridDataBase)templdata).Data)["TemplateInfo"].GetValue(((GridDataBase)templdata).Data) as string;return string.IsNullOrEmpty(strval) ? null : (DataTemplate)((FrameworkElement)container).FindResource(strval);
            }
            catch
            {
                // Any failure also gives null, such as a non-GridCellData item or a key
                // FindResource cannot resolve.
                return null;
            }
        }
    }
}
