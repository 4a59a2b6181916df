// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.BarCodeEdit): an editor that holds the text of a bar code.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// StyleSettings and ShowText are only stored; no bar code is encoded or drawn in code.
    /// </summary>
    public class BarCodeEdit : BaseEdit
    {
        public static readonly DependencyProperty StyleSettingsProperty = DependencyProperty.Register("StyleSettings", typeof(BaseEditStyleSettings), typeof(BarCodeEdit));
        public static readonly DependencyProperty ShowTextProperty = DependencyProperty.Register("ShowText", typeof(bool), typeof(BarCodeEdit), new PropertyMetadata(true));

        static BarCodeEdit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BarCodeEdit), new FrameworkPropertyMetadata(typeof(BarCodeEdit)));
        }

        public BaseEditStyleSettings StyleSettings { get { return (BaseEditStyleSettings)GetValue(StyleSettingsProperty); } set { SetValue(StyleSettingsProperty, value); } }
        public bool ShowText { get { return (bool)GetValue(ShowTextProperty); } set { SetValue(ShowTextProperty, value); } }
    }
}
