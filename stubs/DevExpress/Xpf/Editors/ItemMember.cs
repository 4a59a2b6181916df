// Stand-in for DevExpress WPF: reads the display or value member of a list editor's item
// (a property of an object, a column of a DataRowView, or the content of an editor item), and shows
// a list editor's items in its list.
using System;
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

        // Takes a list editor's list (PART_Items of its look): a pick in it selects the item, except while the
        // editor shows its items; the list's own SelectionChanged, which would bubble to the screen's
        // handlers as if from another control, stops here.
        public static Selector Take(object part, Func<bool> showing, Action<int> select)
        {
            Selector list = part as Selector;
            if (list != null)
                list.SelectionChanged += (sender, e) =>
                {
                    e.Handled = true;
                    if (!showing())
                        select(list.SelectedIndex);
                };
            return list;
        }

        // Shows a list editor's items in its list, if it has one (by their display member or item template),
        // and the selected one; showing is set meanwhile.
        public static void Show(Selector list, ref bool showing, IList items, DataTemplate itemTemplate, string displayMember, int selectedIndex)
        {
            if (list == null)
                return;
            showing = true;
            try
            {
                // A list takes a display member path or an item template, never both at once.
                list.ItemTemplate = null;
                list.DisplayMemberPath = itemTemplate == null ? displayMember : null;
                list.ItemTemplate = itemTemplate;
                list.ItemsSource = items;
                list.SetCurrentValue(Selector.SelectedIndexProperty, selectedIndex);
            }
            finally { showing = false; }
        }
    }
}
