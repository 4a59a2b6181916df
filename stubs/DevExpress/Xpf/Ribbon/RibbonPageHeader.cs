// Stand-in for DevExpress WPF (the ribbon's page header): a page's caption in the ribbon's header
// row. A left press on it selects its page in the ribbon and leaves the press unhandled, so that
// the press goes on to the ribbon's MouseDown handlers with the new page already selected, as on
// the ribbon the programs were written for.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Ribbon
{
    public class RibbonPageHeader : DXBorder
    {
        public static readonly DependencyProperty BackgroundProperty = Panel.BackgroundProperty.AddOwner(typeof(RibbonPageHeader),
            new FrameworkPropertyMetadata(Brushes.Transparent, FrameworkPropertyMetadataOptions.AffectsRender));

        public Brush Background { get { return (Brush)GetValue(BackgroundProperty); } set { SetValue(BackgroundProperty, value); } }

        protected override void OnRender(DrawingContext dc)
        {
            dc.DrawRectangle(Background, null, new Rect(RenderSize));
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (DataContext is RibbonPage page)
                page.IsSelected = true;
            base.OnPreviewMouseLeftButtonDown(e);
        }
    }
}
