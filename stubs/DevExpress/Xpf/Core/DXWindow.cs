// Stand-in for DevExpress WPF (DevExpress.Xpf.Core.DXWindow): the themed window; a plain Window here.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public class DXWindow : Window
    {
        public static readonly DependencyProperty BorderEffectActiveOpacityProperty = DependencyProperty.Register(
            "BorderEffectActiveOpacity", typeof(double), typeof(DXWindow), new PropertyMetadata(1d));

        // Names of the parts in the window's frame template.
        public enum ButtonParts
        {
            PART_Minimize,
            PART_Restore,
            PART_CloseButton
        }

        public double BorderEffectActiveOpacity
        {
            get { return (double)GetValue(BorderEffectActiveOpacityProperty); }
            set { SetValue(BorderEffectActiveOpacityProperty, value); }
        }
    }
}
