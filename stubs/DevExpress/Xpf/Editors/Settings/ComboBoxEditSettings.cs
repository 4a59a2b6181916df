// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings): drop-down
// cells of a grid column, with the list they choose from.
using System.Windows;

namespace DevExpress.Xpf.Editors.Settings
{
    public class ComboBoxEditSettings : TextEditSettings
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(object), typeof(ComboBoxEditSettings));
        public static readonly DependencyProperty DisplayMemberProperty = DependencyProperty.Register("DisplayMember", typeof(string), typeof(ComboBoxEditSettings));
        public static readonly DependencyProperty ValueMemberProperty = DependencyProperty.Register("ValueMember", typeof(string), typeof(ComboBoxEditSettings));
        public static readonly DependencyProperty IsTextEditableProperty = DependencyProperty.Register("IsTextEditable", typeof(bool), typeof(ComboBoxEditSettings), new PropertyMetadata(true));

        public object ItemsSource { get { return GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
        public string DisplayMember { get { return (string)GetValue(DisplayMemberProperty); } set { SetValue(DisplayMemberProperty, value); } }
        public string ValueMember { get { return (string)GetValue(ValueMemberProperty); } set { SetValue(ValueMemberProperty, value); } }
        public bool IsTextEditable { get { return (bool)GetValue(IsTextEditableProperty); } set { SetValue(IsTextEditableProperty, value); } }
    }
}
