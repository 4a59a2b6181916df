// Stand-in for DevExpress WPF (DevExpress.Xpf.Navigation.PageGroup): a page of a page view that can be collapsed.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Navigation
{
    public class PageGroup : HeaderedContentControl
    {
        public static readonly DependencyProperty IsCollapsedProperty = DependencyProperty.Register(
            "IsCollapsed", typeof(bool), typeof(PageGroup));

        public bool IsCollapsed
        {
            get { return (bool)GetValue(IsCollapsedProperty); }
            set { SetValue(IsCollapsedProperty, value); }
        }
    }
}
