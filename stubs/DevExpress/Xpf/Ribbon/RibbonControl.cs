// Stand-in for DevExpress WPF (DevExpress.Xpf.Ribbon.RibbonControl): the ribbon, holding its pages
// and the selected page (the first page until another is selected); a minimized ribbon can be
// expanded again.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Ribbon
{
    [ContentProperty("Pages")]
    public class RibbonControl : Control
    {
        public static readonly DependencyProperty SelectedPageProperty = DependencyProperty.Register(
            "SelectedPage", typeof(RibbonPage), typeof(RibbonControl), new FrameworkPropertyMetadata(null, OnSelectedPageChanged));
        public static readonly DependencyProperty IsMinimizedRibbonCollapsedProperty = DependencyProperty.Register(
            "IsMinimizedRibbonCollapsed", typeof(bool), typeof(RibbonControl), new PropertyMetadata(true));

        static RibbonControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RibbonControl), new FrameworkPropertyMetadata(typeof(RibbonControl)));
        }

        public RibbonControl()
        {
            Pages = new ObservableCollection<RibbonPage>();
            Pages.CollectionChanged += OnPagesChanged;
        }

        public ObservableCollection<RibbonPage> Pages { get; }

        public RibbonPage SelectedPage { get { return (RibbonPage)GetValue(SelectedPageProperty); } set { SetValue(SelectedPageProperty, value); } }
        public bool IsMinimizedRibbonCollapsed { get { return (bool)GetValue(IsMinimizedRibbonCollapsedProperty); } set { SetValue(IsMinimizedRibbonCollapsedProperty, value); } }

        public void ExpandMinimizedRibbon()
        {
            IsMinimizedRibbonCollapsed = false;
        }

        private void OnPagesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (RibbonPage page in e.NewItems?.Cast<RibbonPage>() ?? Enumerable.Empty<RibbonPage>())
            {
                page.Ribbon = this;
                if (SelectedPage == null || page.IsSelected)
                    SelectedPage = page;
            }
        }

        private static void OnSelectedPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            foreach (RibbonPage page in ((RibbonControl)d).Pages)
                page.IsSelected = page == e.NewValue;
        }
    }
}
