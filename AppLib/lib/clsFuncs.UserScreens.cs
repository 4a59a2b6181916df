using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// A grid column header holding a check box in the given state. A press on it goes to the
        /// handler before the box changes, so the handler sees the state from before the click.
        /// </summary>
        public static DataTemplate PopulateHeaderckeckedBoxWithMouseEvent(bool bChecked, MouseButtonEventHandler onMouseDown)
        {
            FrameworkElementFactory factory = new FrameworkElementFactory(typeof(CheckEdit));
            factory.SetValue(CheckEdit.IsCheckedProperty, bChecked);
            factory.AddHandler(UIElement.PreviewMouseDownEvent, onMouseDown);
            DataTemplate template = new DataTemplate { VisualTree = factory };
            template.Seal();
            return template;
        }
    }
}
