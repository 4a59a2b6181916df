// Stand-in for DevExpress WPF printing: DevExpress.Xpf.Printing.Native.Lines.LineBase, one option of an
// export options object in an options editor: its name, the values it may take and its value.
using System.ComponentModel;
using DevExpress.XtraPrinting.Native.Lines;

namespace DevExpress.Xpf.Printing.Native.Lines
{
    public class LineBase : ILine
    {
        private readonly PropertyDescriptor property;
        private readonly object options;

        public LineBase(PropertyDescriptor property, object options, object[] values)
        {
            this.property = property;
            this.options = options;
            Values = values;
        }

        public string Header
        {
            get { return property.DisplayName; }
        }

        public object[] Values { get; private set; }

        public object Value
        {
            get { return property.GetValue(options); }
            set { property.SetValue(options, value); }
        }

        // Free input is converted from its text; text that does not convert leaves the option as it is.
        public void SetText(string text)
        {
            TypeConverter converter = property.Converter;
            if (property.PropertyType == typeof(string))
                Value = text;
            else if (converter != null && converter.CanConvertFrom(typeof(string)))
            {
                try
                {
                    Value = converter.ConvertFromInvariantString(text);
                }
                catch (System.Exception)
                {
                }
            }
        }

        public string Text
        {
            get
            {
                object value = Value;
                TypeConverter converter = property.Converter;
                return value == null ? string.Empty : converter != null && converter.CanConvertTo(typeof(string)) ? converter.ConvertToInvariantString(value) : value.ToString();
            }
        }
    }
}
