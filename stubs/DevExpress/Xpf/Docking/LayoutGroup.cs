// Stand-in for DevExpress WPF (DevExpress.Xpf.Docking.LayoutGroup): a group of dock items laid out side by
// side, each as wide as its ItemWidth (or one above the other, sharing the height).
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace DevExpress.Xpf.Docking
{
    [ContentProperty("Items")]
    public class LayoutGroup : BaseLayoutItem
    {
        private readonly System.Windows.Controls.Grid panel = new System.Windows.Controls.Grid();
        private Orientation orientation = Orientation.Horizontal;

        public LayoutGroup()
        {
            Items = new ObservableCollection<BaseLayoutItem>();
            Items.CollectionChanged += (sender, e) => ArrangeItems();
            Content = panel;
        }

        public ObservableCollection<BaseLayoutItem> Items { get; }

        /// <summary>
        /// This is a plain property here, not the library's dependency property, so a binding or
        /// style cannot set it. Each set rebuilds the grid at once.
        /// </summary>
        public Orientation Orientation
        {
            get { return orientation; }
            set
            {
                orientation = value;
                ArrangeItems();
            }
        }

        private void ArrangeItems()
        {
            panel.Children.Clear();
            panel.ColumnDefinitions.Clear();
            panel.RowDefinitions.Clear();
            bool horizontal = orientation == Orientation.Horizontal;
            foreach (BaseLayoutItem item in Items)
            {
                if (horizontal)
                {
                    ColumnDefinition column = new ColumnDefinition();
                    BindingOperations.SetBinding(column, ColumnDefinition.WidthProperty, new Binding("ItemWidth") { Source = item });
                    panel.ColumnDefinitions.Add(column);
                }
                else
                    panel.RowDefinitions.Add(new RowDefinition());
                System.Windows.Controls.Grid.SetColumn(item, horizontal ? panel.ColumnDefinitions.Count - 1 : 0);
                System.Windows.Controls.Grid.SetRow(item, horizontal ? 0 : panel.RowDefinitions.Count - 1);
                panel.Children.Add(item);
            }
        }
    }
}
