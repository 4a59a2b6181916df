// Stand-in for DevExpress WPF: reads the display or value member of a list editor's item
// (a property of an object, a column of a DataRowView, or the content of an editor item), and shows
// a list editor's items in its list.
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Editors
{
    internal static class ItemMember
    {
        public static object Get(object item, string member)
        {
            if (item == null)
                return null;
            if (string.IsNullOrEmpty(member))
                return item is ContentControl content ? content.Content : item;
            PropertyDescriptor property = TypeDescriptor.GetProperties(item).Find(member, true);
            return property == null ? null : property.GetValue(item);
        }

        public static IList List(object itemsSource, IList items)
        {
            if (itemsSource == null)
                return items;
            if (itemsSource is IListSource source)
                return source.GetList();
            if (itemsSource is IList list)
                return list;
            ArrayList copy = new ArrayList();
            foreach (object item in (IEnumerable)itemsSource)
                copy.Add(item);
            return copy;
        }

        // Shows a list editor's items in its list (by their display member or item template) and the selected one.
        public static void Show(Selector list, IList items, DataTemplate itemTemplate, string displayMember, int selectedIndex)
        {
            // A list takes a display member path or an item template, never both at once.
            list.ItemTemplate = null;
            list.DisplayMemberPath = itemTemplate == null ? displayMember : null;
            list.ItemTemplate = itemTemplate;
            list.ItemsSource = items;
            list.SetCurrentValue(Selector.SelectedIndexProperty, selectedIndex);
        }
    }
}
