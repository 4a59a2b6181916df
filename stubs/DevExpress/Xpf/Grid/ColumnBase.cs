// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.ColumnBase, a column of a grid.
using System.Windows;
using DevExpress.Utils;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    public abstract class ColumnBase : BaseColumn
    {
        public static readonly DependencyProperty AllowEditingProperty = DependencyProperty.Register("AllowEditing", typeof(DefaultBoolean), typeof(ColumnBase), new PropertyMetadata(DefaultBoolean.Default));
        public static readonly DependencyProperty ReadOnlyProperty = DependencyProperty.Register("ReadOnly", typeof(bool), typeof(ColumnBase));

        public string FieldName { get; set; }

        public override object ActualHeader
        {
            get { return Header ?? FieldName; }
        }

        public DataTemplate CellTemplate { get; set; }

        public System.Windows.Controls.DataTemplateSelector CellTemplateSelector { get; set; }

        public BaseEditSettings EditSettings { get; set; }

        public BaseEditSettings ActualEditSettings
        {
            // Returns EditSettings as is, so it is null when none is set; DevExpress gives the
            // settings the column actually uses, creating default ones when EditSettings is null.
            get { return EditSettings; }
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
