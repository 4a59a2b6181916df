// Stand-in for DevExpress WPF (DevExpress.Xpf.Bars.ToolBarControl): a tool bar with the customization switches its callers set.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Bars
{
    public class ToolBarControl : ToolBar
    {
        public static readonly DependencyProperty ShowDragWidgetProperty = DependencyProperty.Register("ShowDragWidget", typeof(bool), typeof(ToolBarControl), new PropertyMetadata(true));
        public static readonly DependencyProperty AllowCustomizationMenuProperty = DependencyProperty.Register("AllowCustomizationMenu", typeof(bool), typeof(ToolBarControl), new PropertyMetadata(true));
        public static readonly DependencyProperty AllowQuickCustomizationProperty = DependencyProperty.Register("AllowQuickCustomization", typeof(bool), typeof(ToolBarControl), new PropertyMetadata(true));

        /// <summary>
        /// These switches are only stored; the WPF tool bar underneath ignores them, whereas
        /// DevExpress hides the drag widget and menus when they are false.
        /// </summary>
        public bool ShowDragWidget { get { return (bool)GetValue(ShowDragWidgetProperty); } set { SetValue(ShowDragWidgetProperty, value); } }
        public bool AllowCustomizationMenu { get { return (bool)GetValue(AllowCustomizationMenuProperty); } set { SetValue(AllowCustomizationMenuProperty, value); } }
        public bool AllowQuickCustomization { get { return (bool)GetValue(AllowQuickCustomizationProperty); } set { SetValue(AllowQuickCustomizationProperty, value); } }
    }
}
