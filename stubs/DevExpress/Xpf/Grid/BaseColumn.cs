// Stand-in for DevExpress WPF grid: DevExpress.Xpf.Grid.BaseColumn, the header, visibility and width
// that grid columns and bands share.
using System.Windows;

namespace DevExpress.Xpf.Grid
{
    public abstract class BaseColumn : FrameworkContentElement
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(BaseColumn));
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register("Visible", typeof(bool), typeof(BaseColumn), new PropertyMetadata(true));
        public static readonly DependencyProperty HeaderTemplateProperty = DependencyProperty.Register("HeaderTemplate", typeof(DataTemplate), typeof(BaseColumn));
        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register("Width", typeof(double), typeof(BaseColumn), new PropertyMetadata(double.NaN));

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public object HeaderCaption
        {
            // Returns Header alone in this stub, so it is null when no Header is set; DevExpress
            // falls back to a caption built from the column's field name.
            get { return Header; }
        }

        public virtual object ActualHeader
        {
            get { return Header; }
        }

        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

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
    }
}
