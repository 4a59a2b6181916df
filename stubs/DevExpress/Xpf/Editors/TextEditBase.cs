// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.TextEditBase): a text editor whose Text and
// EditValue follow each other.
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class TextEditBase : BaseEdit
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(TextEditBase),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        private bool syncing;

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        // Text typed or set becomes the edit value; derived editors turn it into their own value type.
        protected virtual object ValueFromText(string text)
        {
            return text;
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            UpdateText();
        }

        // Shows DisplayText in Text without reading a value back from it.
        protected void UpdateText()
        {
            if (syncing)
                return;
            syncing = true;
            try { Text = DisplayText; }
            finally { syncing = false; }
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextEditBase edit = (TextEditBase)d;
            if (edit.syncing)
                return;
            edit.syncing = true;
            try { edit.EditValue = edit.ValueFromText((string)e.NewValue); }
            finally { edit.syncing = false; }
        }
    }
}
