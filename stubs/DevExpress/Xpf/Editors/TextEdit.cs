// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.TextEdit): a single-value text editor with the
// mask and display-format settings its callers set; DisplayText applies DisplayFormatString.
using System;
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class TextEdit : TextEditBase
    {
        /// <summary>
        /// Mask settings are only stored in this stub and never restrict typed text; DevExpress
        /// enforces the mask while the user types.
        /// </summary>
        public static readonly DependencyProperty MaskProperty = DependencyProperty.Register("Mask", typeof(string), typeof(TextEdit));
        public static readonly DependencyProperty MaskTypeProperty = DependencyProperty.Register("MaskType", typeof(MaskType), typeof(TextEdit));
        public static readonly DependencyProperty MaskAutoCompleteProperty = DependencyProperty.Register("MaskAutoComplete", typeof(AutoCompleteType), typeof(TextEdit));
        public static readonly DependencyProperty MaskIgnoreBlankProperty = DependencyProperty.Register("MaskIgnoreBlank", typeof(bool), typeof(TextEdit), new PropertyMetadata(true));
        public static readonly DependencyProperty MaskUseAsDisplayFormatProperty = DependencyProperty.Register("MaskUseAsDisplayFormat", typeof(bool), typeof(TextEdit));
        public static readonly DependencyProperty DisplayFormatStringProperty = DependencyProperty.Register("DisplayFormatString", typeof(string), typeof(TextEdit));
        public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register("MaxLength", typeof(int), typeof(TextEdit));
        public static readonly DependencyProperty AcceptsReturnProperty = DependencyProperty.Register("AcceptsReturn", typeof(bool), typeof(TextEdit));
        public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(TextEdit), new PropertyMetadata(TextWrapping.NoWrap));
        public static readonly DependencyProperty NullTextProperty = DependencyProperty.Register("NullText", typeof(string), typeof(TextEdit));
        public static readonly DependencyProperty AllowNullInputProperty = DependencyProperty.Register("AllowNullInput", typeof(bool), typeof(TextEdit));

        static TextEdit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextEdit), new FrameworkPropertyMetadata(typeof(TextEdit)));
        }

        public string Mask { get { return (string)GetValue(MaskProperty); } set { SetValue(MaskProperty, value); } }
        public MaskType MaskType { get { return (MaskType)GetValue(MaskTypeProperty); } set { SetValue(MaskTypeProperty, value); } }
        public AutoCompleteType MaskAutoComplete { get { return (AutoCompleteType)GetValue(MaskAutoCompleteProperty); } set { SetValue(MaskAutoCompleteProperty, value); } }
        public bool MaskIgnoreBlank { get { return (bool)GetValue(MaskIgnoreBlankProperty); } set { SetValue(MaskIgnoreBlankProperty, value); } }
        public bool MaskUseAsDisplayFormat { get { return (bool)GetValue(MaskUseAsDisplayFormatProperty); } set { SetValue(MaskUseAsDisplayFormatProperty, value); } }
        public string DisplayFormatString { get { return (string)GetValue(DisplayFormatStringProperty); } set { SetValue(DisplayFormatStringProperty, value); } }
        public int MaxLength { get { return (int)GetValue(MaxLengthProperty); } set { SetValue(MaxLengthProperty, value); } }
        public bool AcceptsReturn { get { return (bool)GetValue(AcceptsReturnProperty); } set { SetValue(AcceptsReturnProperty, value); } }
        public TextWrapping TextWrapping { get { return (TextWrapping)GetValue(TextWrappingProperty); } set { SetValue(TextWrappingProperty, value); } }
        public string NullText { get { return (string)GetValue(NullTextProperty); } set { SetValue(NullTextProperty, value); } }
        public bool AllowNullInput { get { return (bool)GetValue(AllowNullInputProperty); } set { SetValue(AllowNullInputProperty, value); } }

        /// <summary>
        /// Selection is two plain stored numbers in this stub, tied to no visible text box; in
        /// DevExpress, SelectionStart, SelectionLength, Select and SelectAll read and move the
        /// editor's actual selection.
        /// </summary>
        public int SelectionStart { get; set; }

        public int SelectionLength { get; set; }

        public string SelectedText
        {
            get
            {
                string text = Text ?? string.Empty;
                int start = Math.Min(Math.Max(SelectionStart, 0), text.Length);
                return text.Substring(start, Math.Min(Math.Max(SelectionLength, 0), text.Length - start));
            }
        }

        public override string DisplayText
        {
            get
            {
                // Only DisplayFormatString shapes the text here, so MaskUseAsDisplayFormat has no
                // effect; DevExpress formats by the mask when it is true.
                object value = EditValue;
                if (value == null)
                    return string.Empty;
                string format = DisplayFormatString;
                if (string.IsNullOrEmpty(format))
                    return value.ToString();
                return format.Contains("{") ? string.Format(format, value) : value is IFormattable f ? f.ToString(format, null) : value.ToString();
            }
        }

        public void SelectAll()
        {
            Select(0, (Text ?? string.Empty).Length);
        }

        public void Select(int start, int length)
        {
            SelectionStart = start;
            SelectionLength = length;
        }
    }
}
