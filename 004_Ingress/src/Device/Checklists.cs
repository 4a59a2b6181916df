/*
 * Provides WPF helpers for a DevExpress grid and a holder for device work. EditorTemplateSelector
 * picks a cell's editor template by reading a resource key from the row's CK_TEMPLATE property.
 * ChangeGridBackgroundColor turns one status string into a light green brush. TaskInfo groups a
 * running task with its Zkemkeeper_GetDeviceInfo object and a count.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using VideoOS.Platform;


namespace Ingress.Device
{
    public class TaskInfo
	{
		public System.Threading.Tasks.Task TSK { get; set; }
		public Zkemkeeper_GetDeviceInfo SDK { get; set; }
		public int Count { get; set; }
    }



    public class EditorTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            try
            {
                GridCellData cellData = (GridCellData) item;
                // Rows without a CK_NAME property get no custom template, so the grid falls back
                // to its default editor.
                var prop = TypeDescriptor.GetProperties(cellData.Data)["CK_NAME"];
                if (prop == null) return null;

                // If the row has no CK_TEMPLATE property, the indexer yields null, and the
                // exception this causes is caught below, which returns null.
                var templateName = TypeDescriptor.GetProperties(cellData.Data)["CK_TEMPLATE"].GetValue(cellData.Data) as string;
                // FindResource throws when the key is missing, so an unknown template name also
                // ends in the catch and returns null.
                return string.IsNullOrEmpty(templateName) ? null : ((FrameworkElement) container).FindResource(templateName) as DataTemplate;
            }
            catch
            {
                return null;
            }
        }
    }

    public class ChangeGridBackgroundColor : System.Windows.Markup.MarkupExtension, System.Windows.Data.IValueConverter
    {

    #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value casts cleanly and gets no brush, but a non-string value throws
            // InvalidCastException.
            if ((string)value == "AktiveForTimeSpan") return System.Windows.Media.Brushes.LightGreen;
            else return null;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    #endregion

        /// <summary>
        /// Returning the instance itself lets XAML use the converter inline as a markup extension,
        /// without declaring it as a resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }

}
