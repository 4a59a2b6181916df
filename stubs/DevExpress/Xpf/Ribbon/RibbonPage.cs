// Stand-in for DevExpress WPF (DevExpress.Xpf.Ribbon.RibbonPage): a ribbon page holding its groups;
// selecting it selects it in its ribbon.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Markup;

namespace DevExpress.Xpf.Ribbon
{
    [ContentProperty("Groups")]
    public class RibbonPage : FrameworkContentElement
    {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(object), typeof(RibbonPage));
        public static readonly DependencyProperty CaptionMinWidthProperty = DependencyProperty.Register("CaptionMinWidth", typeof(double), typeof(RibbonPage));
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(RibbonPage), new PropertyMetadata(false, OnIsSelectedChanged));
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register("IsVisible", typeof(bool), typeof(RibbonPage), new PropertyMetadata(true));

        public RibbonPage()
        {
            Groups = new ObservableCollection<RibbonPageGroup>();
        }

        public ObservableCollection<RibbonPageGroup> Groups { get; }

        /// <summary>The ribbon whose page this is.</summary>
        internal RibbonControl Ribbon { get; set; }

        public object Caption { get { return GetValue(CaptionProperty); } set { SetValue(CaptionProperty, value); } }
        public double CaptionMinWidth { get { return (double)GetValue(CaptionMinWidthProperty); } set { SetValue(CaptionMinWidthProperty, value); } }
        public bool IsSelected { get { return (bool)GetValue(IsSelectedProperty); } set { SetValue(IsSelectedProperty, value); } }
        public bool IsVisible { get { return (bool)GetValue(IsVisibleProperty); } set { SetValue(IsVisibleProperty, value); } }

        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RibbonPage page = (RibbonPage)d;
            if ((bool)e.NewValue && page.Ribbon != null)
                page.Ribbon.SelectedPage = page;
        }
    }
}
