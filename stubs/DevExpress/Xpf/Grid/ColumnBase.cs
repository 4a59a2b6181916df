// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.ColumnBase, a column of a grid or tree list.
using System.Windows;
using DevExpress.Utils;

namespace DevExpress.Xpf.Grid
{
    public abstract class ColumnBase : FrameworkContentElement
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(ColumnBase));
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register("Visible", typeof(bool), typeof(ColumnBase), new PropertyMetadata(true));
        public static readonly DependencyProperty AllowEditingProperty = DependencyProperty.Register("AllowEditing", typeof(DefaultBoolean), typeof(ColumnBase), new PropertyMetadata(DefaultBoolean.Default));
        public static readonly DependencyProperty ReadOnlyProperty = DependencyProperty.Register("ReadOnly", typeof(bool), typeof(ColumnBase));
        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register("Width", typeof(double), typeof(ColumnBase), new PropertyMetadata(double.NaN));

        public string FieldName { get; set; }

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public object HeaderCaption
        {
            get { return Header; }
        }

        public object ActualHeader
        {
            get { return Header ?? FieldName; }
        }

        public DataTemplate HeaderTemplate { get; set; }

        public DataTemplate CellTemplate { get; set; }

        public System.Windows.Controls.DataTemplateSelector CellTemplateSelector { get; set; }

        public bool Visible
        {
            get { return (bool)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        public int VisibleIndex { get; set; } = -1;

        public double Width
        {
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        public bool FixedWidth { get; set; }

        public DefaultBoolean AllowEditing
        {
            get { return (DefaultBoolean)GetValue(AllowEditingProperty); }
            set { SetValue(AllowEditingProperty, value); }
        }

        public bool ReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set { SetValue(ReadOnlyProperty, value); }
        }

        public DefaultBoolean AllowSorting { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean AllowResizing { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean AllowColumnFiltering { get; set; } = DefaultBoolean.Default;

        public bool ShowInColumnChooser { get; set; } = true;

        public bool AllowCustomizationMenu { get; set; } = true;

        public DevExpress.Data.UnboundColumnType UnboundType { get; set; }

        public DevExpress.Data.ColumnSortMode SortMode { get; set; }

        public System.Windows.Data.BindingBase Binding { get; set; }
    }
}
