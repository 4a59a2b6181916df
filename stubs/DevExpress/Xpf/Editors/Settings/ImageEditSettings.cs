// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.Settings.ImageEditSettings): image cells of a grid column.
using System.Windows;

namespace DevExpress.Xpf.Editors.Settings
{
    public class ImageEditSettings : BaseEditSettings
    {
        public static readonly DependencyProperty ShowMenuProperty = DependencyProperty.Register("ShowMenu", typeof(bool), typeof(ImageEditSettings), new PropertyMetadata(true));
        public static readonly DependencyProperty MaxWidthProperty = DependencyProperty.Register("MaxWidth", typeof(double), typeof(ImageEditSettings), new PropertyMetadata(double.PositiveInfinity));

        public bool ShowMenu { get { return (bool)GetValue(ShowMenuProperty); } set { SetValue(ShowMenuProperty, value); } }
        public double MaxWidth { get { return (double)GetValue(MaxWidthProperty); } set { SetValue(MaxWidthProperty, value); } }
    }
}
