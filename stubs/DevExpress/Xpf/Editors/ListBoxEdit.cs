// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.ListBoxEdit): a list editor over Items or
// ItemsSource whose SelectedIndex, SelectedItem and EditValue (the ValueMember of the selected
// item) follow each other.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// Supports single selection only. A new EditValue selects the first item whose ValueMember
    /// equals it by Equals alone, with no ToString fallback. A new SelectedIndex or SelectedItem
    /// writes that item's ValueMember back to EditValue, and the selecting flag stops each change
    /// from echoing. Changes to the Items collection itself trigger no reselection; only
    /// ItemsSource and ValueMember changes do.
    /// </summary>
    public class ListBoxEdit : BaseEdit
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(object), typeof(ListBoxEdit), new FrameworkPropertyMetadata(null, OnItemsChanged));
        public static readonly DependencyProperty DisplayMemberProperty = DependencyProperty.Register(
            "DisplayMember", typeof(string), typeof(ListBoxEdit));
        public static readonly DependencyProperty ValueMemberProperty = DependencyProperty.Register(
            "ValueMember", typeof(string), typeof(ListBoxEdit), new FrameworkPropertyMetadata(null, OnItemsChanged));
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register(
            "SelectedIndex", typeof(int), typeof(ListBoxEdit),
            new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedIndexChanged));
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            "SelectedItem", typeof(object), typeof(ListBoxEdit),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(
            "ItemTemplate", typeof(DataTemplate), typeof(ListBoxEdit));
        /// <summary>
        /// Only stored; the code never applies it to the list's item containers.
        /// </summary>
        public static readonly DependencyProperty ItemContainerStyleProperty = DependencyProperty.Register(
            "ItemContainerStyle", typeof(Style), typeof(ListBoxEdit));

        static ListBoxEdit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ListBoxEdit), new FrameworkPropertyMetadata(typeof(ListBoxEdit)));
        }

        private bool selecting;
        private Selector shown;

        public ListBoxEdit()
        {
            Items = new ObservableCollection<object>();
        }

        public ObservableCollection<object> Items { get; }

        public object ItemsSource { get { return GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
        public string DisplayMember { get { return (string)GetValue(DisplayMemberProperty); } set { SetValue(DisplayMemberProperty, value); } }
        public string ValueMember { get { return (string)GetValue(ValueMemberProperty); } set { SetValue(ValueMemberProperty, value); } }
        public int SelectedIndex { get { return (int)GetValue(SelectedIndexProperty); } set { SetValue(SelectedIndexProperty, value); } }
        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }
        public DataTemplate ItemTemplate { get { return (DataTemplate)GetValue(ItemTemplateProperty); } set { SetValue(ItemTemplateProperty, value); } }
        public Style ItemContainerStyle { get { return (Style)GetValue(ItemContainerStyleProperty); } set { SetValue(ItemContainerStyleProperty, value); } }

        public override string DisplayText
        {
            get { return SelectedItem != null ? System.Convert.ToString(ItemMember.Get(SelectedItem, DisplayMember)) : base.DisplayText; }
        }

        /// <summary>
        /// Does nothing unless the template's PART_Items is a ListBox.
        /// </summary>
        public void ScrollIntoView(object item)
        {
            if (shown is ListBox list)
                list.ScrollIntoView(item);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            shown = ItemMember.Take(GetTemplateChild("PART_Items"), () => selecting, index => SelectedIndex = index);
            ShowItems();
        }

        // Shows the items (ItemsSource, else Items) and the selected one.
        private void ShowItems()
        {
            ItemMember.Show(shown, ref selecting, ItemsList, ItemTemplate, DisplayMember, SelectedIndex);
        }

        private IList ItemsList
        {
            get { return ItemMember.List(ItemsSource, Items); }
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            if (selecting)
                return;
            IList list = ItemsList;
            int index = -1;
            for (int i = 0; i < list.Count && newValue != null; i++)
            {
                if (Equals(ItemMember.Get(list[i], ValueMember), newValue))
                {
                    index = i;
                    break;
                }
            }
            Select(index, index >= 0 ? list[index] : null, false);
        }

        private void Select(int index, object item, bool setValue)
        {
            if (selecting)
                return;
            selecting = true;
            try
            {
                SelectedIndex = index;
                SelectedItem = item;
                if (setValue)
                    EditValue = ItemMember.Get(item, ValueMember);
            }
            finally { selecting = false; }
        }

        private static void OnItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ListBoxEdit edit = (ListBoxEdit)d;
            edit.ShowItems();
            edit.OnEditValueChanged(null, edit.EditValue);
        }

        private static void OnSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ListBoxEdit edit = (ListBoxEdit)d;
            IList list = edit.ItemsList;
            int index = (int)e.NewValue;
            edit.Select(index, index >= 0 && index < list.Count ? list[index] : null, true);
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ListBoxEdit edit = (ListBoxEdit)d;
            edit.Select(e.NewValue == null ? -1 : edit.ItemsList.IndexOf(e.NewValue), e.NewValue, true);
        }
    }
}
