// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.RangeBaseEdit): an editor whose Value, kept
// between Minimum and Maximum, is its EditValue.
using System;
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public class RangeBaseEdit : BaseEdit
    {
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(double), typeof(RangeBaseEdit), new FrameworkPropertyMetadata(0d, OnRangeChanged));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(double), typeof(RangeBaseEdit), new FrameworkPropertyMetadata(100d, OnRangeChanged));
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double), typeof(RangeBaseEdit),
            new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));
        public static readonly DependencyProperty DisplayFormatStringProperty = DependencyProperty.Register(
            "DisplayFormatString", typeof(string), typeof(RangeBaseEdit));

        public double Minimum { get { return (double)GetValue(MinimumProperty); } set { SetValue(MinimumProperty, value); } }
        public double Maximum { get { return (double)GetValue(MaximumProperty); } set { SetValue(MaximumProperty, value); } }
        public double Value { get { return (double)GetValue(ValueProperty); } set { SetValue(ValueProperty, value); } }
        public string DisplayFormatString { get { return (string)GetValue(DisplayFormatStringProperty); } set { SetValue(DisplayFormatStringProperty, value); } }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            double value = newValue == null ? Minimum : Convert.ToDouble(newValue);
            if (Value != value)
                Value = value;
        }

        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            RangeBaseEdit edit = (RangeBaseEdit)d;
            return Math.Max(edit.Minimum, Math.Min(edit.Maximum, (double)baseValue));
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RangeBaseEdit edit = (RangeBaseEdit)d;
            if (edit.EditValue == null || Convert.ToDouble(edit.EditValue) != (double)e.NewValue)
                edit.EditValue = e.NewValue;
        }
    }
}
