// Stand-in for DevExpress WPF (DevExpress.Xpf.Ribbon.RibbonPageGroup): a group of bar items on a ribbon page.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Markup;
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Ribbon
{
    [ContentProperty("Items")]
    public class RibbonPageGroup : FrameworkContentElement
    {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(object), typeof(RibbonPageGroup));
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register("IsVisible", typeof(bool), typeof(RibbonPageGroup), new PropertyMetadata(true));

        public RibbonPageGroup()
        {
            Items = new ObservableCollection<BarItem>();
        }

        public ObservableCollection<BarItem> Items { get; }

        public object Caption { get { return GetValue(CaptionProperty); } set { SetValue(CaptionProperty, value); } }
        public bool IsVisible { get { return (bool)GetValue(IsVisibleProperty); } set { SetValue(IsVisibleProperty, value); } }
    }
}
