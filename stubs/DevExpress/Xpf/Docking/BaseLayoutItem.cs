// Stand-in for DevExpress WPF (DevExpress.Xpf.Docking.BaseLayoutItem): an item of a dock layout with its caption and width.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Docking
{
    /// <summary>
    /// Only keeps a caption and a width; no docking, floating or layout behaviour runs in code.
    /// </summary>
    public class BaseLayoutItem : ContentControl
    {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(object), typeof(BaseLayoutItem));

        public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register("ItemWidth", typeof(GridLength), typeof(BaseLayoutItem), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));

        static BaseLayoutItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BaseLayoutItem), new FrameworkPropertyMetadata(typeof(BaseLayoutItem)));
        }

        public object Caption { get { return GetValue(CaptionProperty); } set { SetValue(CaptionProperty, value); } }
        public GridLength ItemWidth { get { return (GridLength)GetValue(ItemWidthProperty); } set { SetValue(ItemWidthProperty, value); } }
    }
}
