// Stand-in for DevExpress WPF (DevExpress.Xpf.Bars.BarItem): a command item of a bar or ribbon with
// its content, glyph, hint and visibility; a click on it raises ItemClick.
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Bars
{
    public class BarItem : FrameworkContentElement
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(object), typeof(BarItem));
        public static readonly DependencyProperty ContentTemplateProperty = DependencyProperty.Register("ContentTemplate", typeof(DataTemplate), typeof(BarItem));
        public static readonly DependencyProperty HintProperty = DependencyProperty.Register("Hint", typeof(object), typeof(BarItem));
        public static readonly DependencyProperty GlyphProperty = DependencyProperty.Register("Glyph", typeof(ImageSource), typeof(BarItem));
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register("IsVisible", typeof(bool), typeof(BarItem), new PropertyMetadata(true));

        // The command of the button or menu item that shows a bar item (Themes/Generic.xaml): a click raises the item's ItemClick.
        public static readonly ICommand ClickCommand = new DelegateCommand<BarItem>(item => item.ItemClick?.Invoke(item, new ItemClickEventArgs(item)));

        public object Content { get { return GetValue(ContentProperty); } set { SetValue(ContentProperty, value); } }
        public DataTemplate ContentTemplate { get { return (DataTemplate)GetValue(ContentTemplateProperty); } set { SetValue(ContentTemplateProperty, value); } }
        public object Hint { get { return GetValue(HintProperty); } set { SetValue(HintProperty, value); } }
        public ImageSource Glyph { get { return (ImageSource)GetValue(GlyphProperty); } set { SetValue(GlyphProperty, value); } }
        public bool IsVisible { get { return (bool)GetValue(IsVisibleProperty); } set { SetValue(IsVisibleProperty, value); } }

        public event ItemClickEventHandler ItemClick;
    }
}
