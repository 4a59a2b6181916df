// Stand-in for DevExpress WPF (DevExpress.Xpf.Core.DXTabItem): a tab of a DXTabControl.
using DevExpress.Utils;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Core
{
    public class DXTabItem : TabItem
    {
        public static readonly DependencyProperty AllowHideProperty = DependencyProperty.Register(
            "AllowHide", typeof(DefaultBoolean), typeof(DXTabItem));

        public DefaultBoolean AllowHide
        {
            get { return (DefaultBoolean)GetValue(AllowHideProperty); }
            set { SetValue(AllowHideProperty, value); }
        }
    }
}
