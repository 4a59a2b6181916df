// Stand-in for DevExpress WPF (DevExpress.Xpf.Editors.LookUpEditBase): a list editor over Items or
// ItemsSource; SelectedIndex, SelectedItem and EditValue (the ValueMember of the selected item)
// follow each other, and Text shows the DisplayMember of the selected item.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// Keeps a flat item list with no popup filtering or auto-complete. Selection flows both ways
    /// through the selecting flag: a new EditValue picks the first item whose ValueMember matches
    /// it, while a new SelectedIndex or SelectedItem writes that item's ValueMember to EditValue.
    /// Either path ends by calling UpdateText. Changing ItemsSource, DisplayMember or ValueMember
    /// reselects by the current EditValue, and so does changing Items while ItemsSource is null.
    /// </summary>
    public class LookUpEditBase : PopupBaseEdit
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(object), typeof(LookUpEditBase), new FrameworkPropertyMetadata(null, OnItemsChanged));
        public static readonly DependencyProperty DisplayMemberProperty = DependencyProperty.Register(
            "DisplayMember", typeof(string), typeof(LookUpEditBase), new FrameworkPropertyMetadata(null, OnItemsChanged));
        public static readonly DependencyProperty ValueMemberProperty = DependencyProperty.Register(
            "ValueMember", typeof(string), typeof(LookUpEditBase), new FrameworkPropertyMetadata(null, OnItemsChanged));
        public static readonly DependencyProperty SelectedIndexProperty = DependencyProperty.Register(
            "SelectedIndex", typeof(int), typeof(LookUpEditBase),
            new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedIndexChanged));
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            "SelectedItem", typeof(object), typeof(LookUpEditBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));
        public static readonly DependencyProperty IsTextEditableProperty = DependencyProperty.Register(
            "IsTextEditable", typeof(bool), typeof(LookUpEditBase), new FrameworkPropertyMetadata(true));
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(
            "ItemTemplate", typeof(DataTemplate), typeof(LookUpEditBase));

        public static readonly RoutedEvent SelectedIndexChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectedIndexChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(LookUpEditBase));
        public static readonly RoutedEvent ProcessNewValueEvent = EventManager.RegisterRoutedEvent(
            "ProcessNewValue", RoutingStrategy.Direct, typeof(ProcessNewValueEventHandler), typeof(LookUpEditBase));

        static LookUpEditBase()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LookUpEditBase), new FrameworkPropertyMetadata(typeof(LookUpEditBase)));
        }

        private bool selecting;
        private Selector shown;

        public LookUpEditBase()
        {
            ObservableCollection<object> items = new ObservableCollection<object>();
            items.CollectionChanged += (sender, e) => { if (ItemsSource == null) SelectByValue(EditValue); };
            Items = items;
        }

        public ObservableCollection<object> Items { get; }

        public object ItemsSource { get { return GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
        public string DisplayMember { get { return (string)GetValue(DisplayMemberProperty); } set { SetValue(DisplayMemberProperty, value); } }
        public string ValueMember { get { return (string)GetValue(ValueMemberProperty); } set { SetValue(ValueMemberProperty, value); } }
        public int SelectedIndex { get { return (int)GetValue(SelectedIndexProperty); } set { SetValue(SelectedIndexProperty, value); } }
        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }
        public bool IsTextEditable { get { return (bool)GetValue(IsTextEditableProperty); } set { SetValue(IsTextEditableProperty, value); } }
        public DataTemplate ItemTemplate { get { return (DataTemplate)GetValue(ItemTemplateProperty); } set { SetValue(ItemTemplateProperty, value); } }

        public event RoutedEventHandler SelectedIndexChanged
        {
            add { AddHandler(SelectedIndexChangedEvent, value); }
            remove { RemoveHandler(SelectedIndexChangedEvent, value); }
        }

        public event ProcessNewValueEventHandler ProcessNewValue
        {
            add { AddHandler(ProcessNewValueEvent, value); }
            remove { RemoveHandler(ProcessNewValueEvent, value); }
        }

        public override string DisplayText
        {
            get { return SelectedItem != null ? Convert.ToString(ItemMember.Get(SelectedItem, DisplayMember)) : base.DisplayText; }
        }

        public int GetIndexByKeyValue(object keyValue)
        {
            IList list = ItemsList;
            for (int i = 0; i < list.Count; i++)
            {
                object value = ItemMember.Get(list[i], ValueMember);
                // Besides Equals, items also match by ToString, so an EditValue of 5 (an int)
                // finds an item whose value is "5".
                if (Equals(value, keyValue) || (value != null && keyValue != null && value.ToString() == keyValue.ToString()))
                    return i;
            }
            return -1;
        }

        public object GetDisplayValue(int index)
        {
            IList list = ItemsList;
            return index >= 0 && index < list.Count ? ItemMember.Get(list[index], DisplayMember) : null;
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

        protected override object ValueFromText(string text)
        {
            IList list = ItemsList;
            for (int i = 0; i < list.Count; i++)
            {
                if (Convert.ToString(ItemMember.Get(list[i], DisplayMember)) == text)
                    return ItemMember.Get(list[i], ValueMember);
            }
            // Text that matches no display value raises ProcessNewValue only when the editor is
            // editable and the text is not empty; the text itself becomes the value whatever the
            // handler does.
            if (!string.IsNullOrEmpty(text) && IsTextEditable)
                RaiseEvent(new ProcessNewValueEventArgs(ProcessNewValueEvent, text));
            return text;
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            SelectByValue(newValue);
        }

        private void SelectByValue(object value)
        {
            if (selecting)
                return;
            selecting = true;
            try
            {
                int index = value == null ? -1 : GetIndexByKeyValue(value);
                IList list = ItemsList;
                SelectedItem = index >= 0 ? list[index] : null;
                SelectedIndex = index;
            }
            finally { selecting = false; }
            UpdateText();
        }

        private void Select(int index, object item)
        {
            if (selecting)
                return;
            selecting = true;
            try
            {
                SelectedIndex = index;
                SelectedItem = item;
                EditValue = ItemMember.Get(item, ValueMember);
            }
            finally { selecting = false; }
            UpdateText();
        }

        private static void OnItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LookUpEditBase edit = (LookUpEditBase)d;
            edit.ShowItems();
            edit.SelectByValue(edit.EditValue);
        }

        private static void OnSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LookUpEditBase edit = (LookUpEditBase)d;
            IList list = edit.ItemsList;
            int index = (int)e.NewValue;
            edit.Select(index, index >= 0 && index < list.Count ? list[index] : null);
            // Raised on every SelectedIndex change, including ones made while reselecting from
            // EditValue.
            edit.RaiseEvent(new RoutedEventArgs(SelectedIndexChangedEvent, edit));
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LookUpEditBase edit = (LookUpEditBase)d;
            edit.Select(e.NewValue == null ? -1 : edit.ItemsList.IndexOf(e.NewValue), e.NewValue);
        }
    }
}
