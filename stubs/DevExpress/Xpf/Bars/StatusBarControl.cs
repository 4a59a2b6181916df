// Stand-in for DevExpress WPF (DevExpress.Xpf.Bars.StatusBarControl): a status bar with the customization switch its callers set.
using System.Windows;
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Bars
{
    public class StatusBarControl : StatusBar
    {
        public static readonly DependencyProperty AllowCustomizationMenuProperty = DependencyProperty.Register("AllowCustomizationMenu", typeof(bool), typeof(StatusBarControl), new PropertyMetadata(true));

        public bool AllowCustomizationMenu { get { return (bool)GetValue(AllowCustomizationMenuProperty); } set { SetValue(AllowCustomizationMenuProperty, value); } }
    }
}
