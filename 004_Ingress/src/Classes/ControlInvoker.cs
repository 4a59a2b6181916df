/*
 * Builds the headers of tree nodes and finds their parts again, ticks and filters nodes, and
 * applies theme and flow direction to windows. Most public methods are thin aliases over a few
 * private cores. BuildHeader makes headers; Find, Named and FindAll locate header parts; SetBox,
 * SetTree and RefreshParents handle ticks; FilterNode handles search; Theme styles windows. The
 * finders depend on BuildHeader's child order: they take the first CheckBox, the first TextBlock
 * and the last Image. Several helpers read a node's Tag as object[], with the id at [0] and the
 * name at [1], and fall back to the header text when the Tag is anything else. The class holds no
 * state of its own; only the event subscriptions it adds outlive a call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using AppLib.lib;
using AppLib.IngressLib;

namespace TreeViewHelpers
{
    /// <summary>
    /// The tree, header, template and window helpers that the screens call. A tree node's header
    /// is a horizontal StackPanel holding, by name, "CheckBox", "Image", "TextBlock", then a
    /// collapsed "Progress" bar and a collapsed "Unknown" information image, as the finders
    /// (here and in Ingress.Classes.TreeViewControlHelper) look them up.
    /// </summary>
    public static partial class ControlInvoker
    {
        #region Headers

        /// <summary>An image named by its file under Images/ (a name with a folder, e.g. "Lib/Resources/place.png", from the root; or a full pack address); none when it can't be loaded.</summary>
        internal static Image NodeImage(string image)
        {
            // The image is always 15 by 15 with a left margin of 5. An empty name still returns an
            // Image, collapsed, so every header has the same children in the same order.
            Image img = new Image { Name = "Image", Width = 15, Height = 15, Margin = new Thickness(5, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center };
            if (string.IsNullOrEmpty(image)) { img.Visibility = Visibility.Collapsed; return img; }
            try
            {
                string uri = image.Contains("://") ? image : "pack://application:,,,/Ingress;component/" + (image.Contains("/") ? image.TrimStart('.', '/') : "Images/" + image) + (image.Contains(".") ? "" : ".png");
                // A malformed address or a missing resource throws here, and the catch below
                // collapses the image instead of failing the header.
                img.Source = new BitmapImage(new Uri(uri));
            }
            catch (Exception) { img.Visibility = Visibility.Collapsed; }
            return img;
        }

        /// <summary>The node header: a check box (when hasCheckBox), the image, the text, a progress bar and an information image (both hidden).</summary>
        static StackPanel BuildHeader(string image, string text, bool hasCheckBox, bool isEnabled, bool? isChecked, RoutedEventHandler click)
        {
            // The child order set below is what the finders rely on.
            StackPanel panel = new StackPanel { Name = "ParentNode", Orientation = Orientation.Horizontal, Height = 25 };
            if (hasCheckBox)
            {
                // IsChecked is bool?, so null shows the undetermined state. A disabled box is
                // still shown but cannot be clicked.
                CheckBox box = new CheckBox { Name = "CheckBox", VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(5, 0, 0, 0), IsChecked = isChecked, IsEnabled = isEnabled };
                if (click != null) box.Click += click;
                panel.Children.Add(box);
            }
            panel.Children.Add(NodeImage(image));
            // IsHitTestVisible is false, so clicks on the text do not stop at the TextBlock and
            // reach the elements beneath it.
            panel.Children.Add(new TextBlock { Name = "TextBlock", Text = text, Margin = new Thickness(5, 0, 5, 0), VerticalAlignment = VerticalAlignment.Center, IsHitTestVisible = false });
            // The bar runs from 0 to 100 and stays collapsed until SetProgressVisibility shows it.
            panel.Children.Add(new ProgressBarEdit { Name = "Progress", Width = 100, Height = 15, Minimum = 0, Maximum = 100, Visibility = Visibility.Collapsed, VerticalAlignment = VerticalAlignment.Center });
            // This image has no source. It is the header's last Image, which GetLastChildImage
            // returns and SetProgressVisibility shows or hides only when its name is "Unknown".
            panel.Children.Add(new Image { Name = "Unknown", Width = 15, Height = 15, Visibility = Visibility.Collapsed, VerticalAlignment = VerticalAlignment.Center });
            return panel;
        }

        public static TextBlock CreateHeader(string text)
        {
            return new TextBlock { Text = text, TextAlignment = TextAlignment.Center };
        }

        /// <summary>
        /// All the header builders below forward to BuildHeader. They differ only in which
        /// arguments they take; isChecked is false and click is null when not given.
        /// </summary>
        public static StackPanel CreateHeader(string image, string text, bool isChecked, RoutedEventHandler click)
        {
            return BuildHeader(image, text, true, true, isChecked, click);
        }

        public static StackPanel CreateHeader(string image, string text, bool hasCheckBox, bool isEnabled, bool isChecked)
        {
            return BuildHeader(image, text, hasCheckBox, isEnabled, isChecked, null);
        }

        public static StackPanel BasicSetCheckBoxControl(string image, string text, bool hasCheckBox, bool isEnabled, RoutedEventHandler click = null)
        {
            return BuildHeader(image, text, hasCheckBox, isEnabled, false, click);
        }

        /// <summary>
        /// The bools here come in the order isEnabled then hasCheckBox, the reverse of
        /// BasicSetCheckBoxControl. Swapped arguments still compile, so check the order at each
        /// call.
        /// </summary>
        public static StackPanel CreateCheckBox(string image, string text, bool isEnabled, bool hasCheckBox, RoutedEventHandler click)
        {
            return BuildHeader(image, text, hasCheckBox, isEnabled, false, click);
        }

        public static StackPanel CreateCheckBox(string text, bool isEnabled, RoutedEventHandler click)
        {
            // No image name is passed, so the header's image is collapsed.
            return BuildHeader(null, text, true, isEnabled, false, click);
        }

        public static StackPanel CreateCheckBoxHeader(string image, string text, bool isEnabled, bool hasCheckBox, RoutedEventHandler click)
        {
            return BuildHeader(image, text, hasCheckBox, isEnabled, false, click);
        }

        public static StackPanel GenerateCheckBoxHeader(string image, string text, bool isEnabled, bool hasCheckBox, RoutedEventHandler click)
        {
            return BuildHeader(image, text, hasCheckBox, isEnabled, false, click);
        }

        /// <summary>Ticks or clears the node's box.</summary>
        public static void GenerateCheckBoxHeader(TreeViewItem item, bool isChecked)
        {
            // Only the box of this one node changes. Its children and parents are left as they
            // are.
            SetBox(item, isChecked);
        }

        public static StackPanel CreateCheckBoxPanel(string image, string text, bool isEnabled, RoutedEventHandler click)
        {
            return BuildHeader(image, text, true, isEnabled, false, click);
        }

        public static StackPanel CreateCheckBoxPanel(string image, string text, bool isEnabled, bool isChecked, RoutedEventHandler click)
        {
            return BuildHeader(image, text, true, isEnabled, isChecked, click);
        }

        public static StackPanel CreateCheckBoxPanel(string image, string text, bool hasCheckBox, bool isEnabled, bool isChecked)
        {
            return BuildHeader(image, text, hasCheckBox, isEnabled, isChecked, null);
        }

        public static StackPanel CreateCheckBoxWith_HeaderText(string image, string text, bool isEnabled, RoutedEventHandler click)
        {
            return BuildHeader(image, text, true, isEnabled, false, click);
        }

        /// <summary>A node with a check box (ticked when isChecked), its text and the tag kind in Tag.</summary>
        public static TreeViewItem getTreeViewItem(string text, string tag, bool isEnabled, bool isChecked)
        {
            // Tag is a plain string here, not object[]. Helpers that read Tag[0] or Tag[1] skip
            // such a node or fall back to its header text.
            return new TreeViewItem { Header = BuildHeader(null, text, true, isEnabled, isChecked, null), Tag = tag };
        }

        public static TreeViewItem AddCheckboxToTreeView(string text, string tag, bool isEnabled, bool isChecked)
        {
            return new TreeViewItem { Header = BuildHeader(null, text, true, isEnabled, isChecked, null), Tag = tag };
        }

        /// <summary>
        /// A node whose header shows the image, the name (TextBlock "tbName"), a hidden rename box
        /// (TextBox "txtName") and an information text ("tbInfo") that SetHeader_InfoByCondition fills.
        /// </summary>
        public static TreeViewItem CreateCustomTreeViewItem(string text, string image, bool hasCheckBox, bool isChecked)
        {
            // Unlike BuildHeader, this header has no Progress bar and no "Unknown" image, and its
            // box has no click handler. Find<TextBlock> therefore returns tbName, and
            // GetLastChildImage returns the node's own image.
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal, Height = 25 };
            if (hasCheckBox) panel.Children.Add(new CheckBox { Name = "CheckBox", IsChecked = isChecked, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(5, 0, 0, 0) });
            panel.Children.Add(NodeImage(image));
            panel.Children.Add(new TextBlock { Name = "tbName", Text = text, Margin = new Thickness(5, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center });
            panel.Children.Add(new TextBox { Name = "txtName", Text = text, MinWidth = 100, Visibility = Visibility.Collapsed, VerticalAlignment = VerticalAlignment.Center });
            panel.Children.Add(new TextBlock { Name = "tbInfo", Margin = new Thickness(5, 0, 0, 0), Foreground = Brushes.Gray, VerticalAlignment = VerticalAlignment.Center });
            return new TreeViewItem { Header = panel };
        }

        /// <summary>A group node shows its number of entries after the name.</summary>
        public static void SetHeader_InfoByCondition(TreeViewItem item, int count, string kind)
        {
            TextBlock info = Named<TextBlock>(item, "tbInfo");
            // Example: count 3 shows "(3)". The text is left alone when the header has no tbInfo,
            // as with BuildHeader headers.
            if (info != null) info.Text = "(" + count + ")";
        }

        /// <summary>An entry shows its expiry date when the value is one, in red once it has passed.</summary>
        public static void SetHeader_InfoByCondition(TreeViewItem item, string value, string kind)
        {
            TextBlock info = Named<TextBlock>(item, "tbInfo");
            if (info == null) return;
            DateTime expiry;
            // The text is parsed with the current thread's culture, which SetThreadCulture may
            // have made invariant. DateTime.MinValue counts as no date. Since the test is strictly
            // before today, an expiry of today stays gray and yesterday turns red. Unparseable
            // text clears the info.
            if (DateTime.TryParse(value, out expiry) && expiry != DateTime.MinValue)
            {
                info.Text = "(" + expiry.ToShortDateString() + ")";
                info.Foreground = expiry.Date < DateTime.Today ? Brushes.Red : Brushes.Gray;
            }
            else info.Text = string.Empty;
        }

        /// <summary>After a rename: the entry's shown name becomes the given one.</summary>
        public static void SetHeader_InfoByCondition(TreeViewItem item, string id, string name, bool isEditing)
        {
            TextBlock tbName = Named<TextBlock>(item, "tbName");
            TextBox txtName = Named<TextBox>(item, "txtName");
            // Both controls get the name, and isEditing decides which one is visible. Switching
            // modes later therefore always shows the same text.
            if (tbName != null) { tbName.Text = name; tbName.Visibility = isEditing ? Visibility.Collapsed : Visibility.Visible; }
            if (txtName != null) { txtName.Text = name; txtName.Visibility = isEditing ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>The node's caption becomes "caption (count)".</summary>
        public static void SetItemCount(TreeViewItem item, int count, string caption)
        {
            if (item == null) return;
            // The first TextBlock of the header is changed. Example: count 5 with a caption key
            // gives "<translated caption> (5)". A string header is replaced whole, and any other
            // header is left alone.
            TextBlock text = Find<TextBlock>(item.Header as DependencyObject);
            string value = clsFuncs.PopulateMultilangual(caption) + " (" + count + ")";
            if (text != null) text.Text = value; else if (item.Header is string) item.Header = value;
        }

        public static void SetDisplayName(TreeViewItem item, int count, string caption)
        {
            SetItemCount(item, count, caption);
        }

        /// <summary>A group without entries can't be ticked.</summary>
        public static void EnableDisableTreeViewItem(TreeViewItem item, int count, string tag)
        {
            CheckBox box = GetCheckBox_OrNull(item);
            // A group with count 0 or less gets a disabled box, and a positive count enables it
            // again.
            if (box != null) box.IsEnabled = count > 0;
            // The tag is filled in only when the node has none, so an existing tag is never
            // overwritten.
            if (count <= 0 && item != null) item.Tag = item.Tag ?? tag;
        }

        public static TextBlock CenterTextInTabHeader(string text, int width)
        {
            return new TextBlock { Text = text, Width = width, TextAlignment = TextAlignment.Center, TextWrapping = TextWrapping.Wrap };
        }

        public static TextBlock TabHeader_WrapText(string text, int width = 150)
        {
            return CenterTextInTabHeader(text, width);
        }

        public static Button TabHeader_WrapText(string text, int width, int height, int fontSize, Style style)
        {
            return GetSettingsIconWithLabel(text, width, height, fontSize, style);
        }

        public static Button GetSettingsIconWithLabel(string text, int width, int height, int fontSize, Style style)
        {
            // The button is drawn but takes no clicks, because hit testing is off.
            Button button = new Button { Content = text, Width = width, Height = height, FontSize = fontSize, IsHitTestVisible = false };
            if (style != null) button.Style = style;
            return button;
        }

        public static MenuItem PopulateMenuItemControl(string header, RoutedEventHandler click, bool isEnabled)
        {
            return Ingress.Defines.CreateMenuItem(header, click, isEnabled);
        }

        public static MenuItem PopulateMenuItemControl(string header, bool isEnabled)
        {
            return Ingress.Defines.CreateHeaderMenuItem(header, isEnabled);
        }

        public static ComboBoxEditItem CreateComboBoxItem(string text, SolidColorBrush color, bool isEnabled)
        {
            return Ingress.Helpers.UiBuilder.CreateColorComboItem(text, color, isEnabled);
        }

        public static SolidColorBrush GetColor(string code)
        {
            return Ingress.Helpers.UiBuilder.GetColorByCode(code);
        }

        /// <summary>The tool tip of a terminal node: its type, address and connection.</summary>
        public static ToolTip BuildDynamicDeviceToolTip(string deviceType, string address, string commMode, string image)
        {
            StackPanel panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = deviceType, FontWeight = FontWeights.Bold });
            panel.Children.Add(new TextBlock { Text = address });
            panel.Children.Add(new TextBlock { Text = commMode });
            return new ToolTip { Content = panel };
        }

        /// <summary>A tip with a title line and the text, its "&lt;br&gt;" marks as line breaks.</summary>
        public static ToolTip ReplaceBrToEnter(string text, string title)
        {
            StackPanel panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = title, FontWeight = FontWeights.Bold });
            // A null text becomes empty. Both "<br/>" and "<br>" become new lines. MaxWidth 400
            // makes long lines wrap.
            panel.Children.Add(new TextBlock { Text = (text ?? string.Empty).Replace("<br/>", Environment.NewLine).Replace("<br>", Environment.NewLine), TextWrapping = TextWrapping.Wrap, MaxWidth = 400 });
            return new ToolTip { Content = panel };
        }

        public static string PopulateMultilangual(string key)
        {
            return clsFuncs.PopulateMultilangual(key);
        }

        #endregion

        #region Column header templates

        static DataTemplate TextTemplate(string text, Brush foreground)
        {
            // The template is built in code with FrameworkElementFactory. The text is fixed when
            // the template is made, not bound.
            FrameworkElementFactory block = new FrameworkElementFactory(typeof(TextBlock));
            block.SetValue(TextBlock.TextProperty, text);
            block.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap);
            block.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Center);
            if (foreground != null) block.SetValue(TextBlock.ForegroundProperty, foreground);
            return new DataTemplate { VisualTree = block };
        }

        public static DataTemplate CreateHeaderTemplate(string text) { return TextTemplate(text, null); }

        public static DataTemplate CreateString(string text) { return TextTemplate(text, null); }

        public static DataTemplate ServiceLogMultilangTitle(string text) { return TextTemplate(text, null); }

        /// <summary>
        /// Despite the name, this returns a text template, drawn in the given color.
        /// </summary>
        public static DataTemplate Image(string text, Color color) { return TextTemplate(text, new SolidColorBrush(color)); }

        /// <summary>The check-all header of a grid's first column (ticked when status), its handler on mouse-down.</summary>
        public static DataTemplate CreateCheckEdit(bool status, MouseButtonEventHandler handler) { return Ingress.Defines.CreateCheckEditTemplate(status, handler); }

        /// <summary>
        /// These names all return the same check-all header template from Ingress.Defines.
        /// </summary>
        public static DataTemplate CreateCheckHeaderTemplate(bool status, MouseButtonEventHandler handler) { return Ingress.Defines.CreateCheckEditTemplate(status, handler); }

        public static DataTemplate CheckBoxHeaderTemplate(bool status, MouseButtonEventHandler handler) { return Ingress.Defines.CreateCheckEditTemplate(status, handler); }

        public static DataTemplate GetCheckBoxHeaderTemplate(bool status, MouseButtonEventHandler handler) { return Ingress.Defines.CreateCheckEditTemplate(status, handler); }

        public static DataTemplate CreateCheckAllHeaderTemplate(bool status, MouseButtonEventHandler handler) { return Ingress.Defines.CreateCheckEditTemplate(status, handler); }

        public static DataTemplate SetHeaderCheck(bool status, MouseButtonEventHandler handler) { return Ingress.Defines.CreateCheckEditTemplate(status, handler); }

        public static DataTemplate CheckComboBoxHeader(bool status, MouseButtonEventHandler handler) { return Ingress.Defines.CreateCheckEditTemplate(status, handler); }

        #endregion

        #region Finding parts of a node

        /// <summary>The first element of type T at or under root (logical tree, then visual tree).</summary>
        static T Find<T>(DependencyObject root) where T : DependencyObject
        {
            // Only the logical tree is walked, depth-first. The root itself is returned when it is
            // a T. Children that are not DependencyObjects, such as plain strings, end their
            // branch.
            if (root == null) return null;
            if (root is T) return (T)root;
            foreach (object child in LogicalTreeHelper.GetChildren(root))
            {
                T found = Find<T>(child as DependencyObject);
                if (found != null) return found;
            }
            return null;
        }

        static T Named<T>(TreeViewItem item, string name) where T : class
        {
            DependencyObject header = item == null ? null : item.Header as DependencyObject;
            // FindLogicalNode searches the header and everything under it by Name. A null item, or
            // a header that is not a DependencyObject, gives null.
            return header == null ? null : LogicalTreeHelper.FindLogicalNode(header, name) as T;
        }

        static List<T> FindAll<T>(DependencyObject root, List<T> list) where T : DependencyObject
        {
            if (root == null) return list;
            // Matches are collected in pre-order, so the last entry is the last one in the
            // header's child order.
            if (root is T) list.Add((T)root);
            foreach (object child in LogicalTreeHelper.GetChildren(root)) FindAll(child as DependencyObject, list);
            return list;
        }

        public static CheckBox GetCheckBox_OrNull(TreeViewItem item)
        {
            // The first CheckBox in the header is returned, or null when the header has none or is
            // plain text.
            return item == null ? null : Find<CheckBox>(item.Header as DependencyObject);
        }

        public static CheckBox GetItemCheckBox(TreeViewItem item) { return GetCheckBox_OrNull(item); }

        /// <summary>The box of the tree's first node.</summary>
        public static CheckBox GetItemCheckBox(TreeView tree) { return tree != null && tree.Items.Count > 0 ? GetCheckBox_OrNull(tree.Items[0] as TreeViewItem) : null; }

        public static CheckBox GetCheckBoxFromTreeView(TreeViewItem item) { return GetCheckBox_OrNull(item); }

        public static CheckBox GetChildComboBox(TreeViewItem item) { return GetCheckBox_OrNull(item); }

        public static CheckBox TwoHeadersDecorate(TreeViewItem item) { return GetCheckBox_OrNull(item); }

        public static ProgressBarEdit GetProgressBarEdit_OrNull(TreeViewItem item)
        {
            return item == null ? null : Find<ProgressBarEdit>(item.Header as DependencyObject);
        }

        public static ProgressBarEdit GetChildProgressBar(TreeViewItem item) { return GetProgressBarEdit_OrNull(item); }

        /// <summary>The header's last image: the information image beside the progress bar.</summary>
        public static Image GetLastChildImage(TreeViewItem item)
        {
            // The last image is "Unknown" for BuildHeader headers and the node image for
            // CreateCustomTreeViewItem headers. A header with no images gives null.
            List<Image> images = item == null ? new List<Image>() : FindAll(item.Header as DependencyObject, new List<Image>());
            return images.Count == 0 ? null : images[images.Count - 1];
        }

        public static Image GetImageInfo(TreeViewItem item) { return GetLastChildImage(item); }

        public static Image GetImageInformation_OrNull(TreeViewItem item) { return GetLastChildImage(item); }

        /// <summary>The door icon's image inside its grid.</summary>
        public static Image FindDoorImage(Grid grid)
        {
            // Only the grid's direct children are searched, and the first Image wins.
            return grid == null ? null : grid.Children.OfType<Image>().FirstOrDefault();
        }

        /// <summary>One field of a door icon's tag (id, name, camera, type), as text.</summary>
        public static string GetTagValue(FrameworkElement element, int index)
        {
            object[] tag = element == null ? null : element.Tag as object[];
            // A tag that is not object[], an index past its end, or a null field all give an empty
            // string.
            return tag == null || index >= tag.Length || tag[index] == null ? string.Empty : tag[index].ToString();
        }

        /// <summary>The nearest ancestor of type T (visual tree, then logical tree).</summary>
        public static T FindParentControl<T>(DependencyObject child) where T : DependencyObject
        {
            while (child != null && !(child is T))
            {
                // Visual and 3D elements step up through the visual tree. When they have no visual
                // parent, or the element is not visual, the logical parent is used. The loop ends
                // at the first T, or with null at the top.
                DependencyObject parent = child is Visual || child is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(child) : null;
                child = parent ?? LogicalTreeHelper.GetParent(child);
            }
            return child as T;
        }

        public static TreeViewItem VisualUpwardSearch(DependencyObject source) { return FindParentControl<TreeViewItem>(source); }

        public static TreeViewItem GetParentTreeViewItem(DependencyObject source) { return FindParentControl<TreeViewItem>(source); }

        public static TreeViewItem GetParentObject(DependencyObject source) { return FindParentControl<TreeViewItem>(source); }

        #endregion

        #region Ticking nodes

        static IEnumerable<TreeViewItem> Children(ItemsControl item)
        {
            // OfType keeps only real TreeViewItem children, so a tree bound to plain data items
            // yields none. ToList takes a snapshot, so the caller may change Items while looping.
            return item == null ? Enumerable.Empty<TreeViewItem>() : item.Items.OfType<TreeViewItem>().ToList();
        }

        /// <summary>
        /// Descendants is lazy and depth-first: each child comes before its own subtree.
        /// </summary>
        static IEnumerable<TreeViewItem> Descendants(ItemsControl item)
        {
            foreach (TreeViewItem child in Children(item))
            {
                yield return child;
                foreach (TreeViewItem grandChild in Descendants(child)) yield return grandChild;
            }
        }

        static void SetBox(TreeViewItem item, bool? value)
        {
            CheckBox box = GetCheckBox_OrNull(item);
            // A node without a box is ignored silently.
            if (box != null) box.IsChecked = value;
        }

        static bool IsBoxTicked(TreeViewItem item)
        {
            CheckBox box = GetCheckBox_OrNull(item);
            // The undetermined state (null) counts as unticked.
            return box != null && box.IsChecked == true;
        }

        /// <summary>The node's box, and those of every node under it.</summary>
        static void SetTree(TreeViewItem item, bool value)
        {
            SetBox(item, value);
            // The node and its whole subtree end with the same value, with no undetermined state.
            foreach (TreeViewItem child in Descendants(item)) SetBox(child, value);
        }

        /// <summary>Each node above this one is ticked when all its children are, else cleared.</summary>
        static void RefreshParents(TreeViewItem item)
        {
            // ItemsControlFromItemContainer finds the parent of generated containers, and Parent
            // finds the parent of items added directly. At the top the container is the TreeView,
            // which is not a TreeViewItem, so the walk stops.
            TreeViewItem parent = item == null ? null : ItemsControl.ItemsControlFromItemContainer(item) as TreeViewItem ?? item.Parent as TreeViewItem;
            while (parent != null)
            {
                List<TreeViewItem> children = Children(parent).ToList();
                // Example: a parent with 3 children, 2 ticked, is cleared, not set undetermined. A
                // parent with no children is cleared.
                SetBox(parent, children.Count > 0 && children.All(IsBoxTicked));
                parent = ItemsControl.ItemsControlFromItemContainer(parent) as TreeViewItem ?? parent.Parent as TreeViewItem;
            }
        }

        public static bool IsCheckBoxChecked(TreeViewItem item) { return IsBoxTicked(item); }

        public static bool IsChecked(TreeViewItem item) { return IsBoxTicked(item); }

        public static bool IsCheckedTreeViewItem(TreeViewItem item) { return IsBoxTicked(item); }

        public static bool IsTreeItemChecked(TreeViewItem item) { return IsBoxTicked(item); }

        public static bool IsValueTrue(TreeViewItem item) { return IsBoxTicked(item); }

        public static bool IsSelected(TreeViewItem item) { return IsBoxTicked(item); }

        public static bool GetChecked(TreeViewItem item) { return IsBoxTicked(item); }

        /// <summary>True when the node's box can be used.</summary>
        public static bool IsCheckBoxEnabled(TreeViewItem item)
        {
            CheckBox box = GetCheckBox_OrNull(item);
            return box != null && box.IsEnabled;
        }

        /// <summary>True when the node has children and all are ticked (a leaf: its own box).</summary>
        public static bool IsNodeAllChecked(TreeViewItem item)
        {
            List<TreeViewItem> children = Children(item).ToList();
            // Example: with children A ticked and B unticked the result is false. A leaf returns
            // its own box.
            return children.Count == 0 ? IsBoxTicked(item) : children.All(IsBoxTicked);
        }

        public static bool HasExpandedChild(TreeViewItem item)
        {
            // Any expanded node at any depth below counts. The node itself does not.
            return Descendants(item).Any(c => c.IsExpanded);
        }

        public static void SetCheckBoxStatus(TreeViewItem item, bool value) { SetBox(item, value); }

        public static void SetTreeViewValue(TreeViewItem item, bool? value) { SetBox(item, value); }

        public static void SetItemChecked(TreeViewItem item, bool value) { SetBox(item, value); }

        public static void SetCheckBox_WithDefaultValue(TreeViewItem item, bool value) { SetBox(item, value); }

        public static void SetCheckBoxState(TreeViewItem item, bool value) { SetBox(item, value); }

        public static void SetTriStateChecked(TreeViewItem item, bool? value) { SetBox(item, value); }

        /// <summary>The node is ticked when all its children are, cleared when none is, else undetermined.</summary>
        public static void SetTriStateChecked(TreeViewItem item)
        {
            List<TreeViewItem> children = Children(item).ToList();
            int ticked = children.Count(IsBoxTicked);
            // Example with 3 children: 0 ticked gives false, 3 ticked gives true, and 1 or 2 gives
            // null (undetermined). A node with no children is cleared.
            SetBox(item, ticked == 0 ? false : ticked == children.Count ? (bool?)true : null);
        }

        public static void SetSelected(TreeViewItem item, bool value) { SetTree(item, value); }

        public static void setNotSelected(TreeViewItem item, bool value) { SetTree(item, value); }

        public static void SelectChildren(TreeViewItem item, bool value) { SetTree(item, value); }

        public static void SetChildrenCheckboxState(TreeViewItem item, bool value) { SetTree(item, value); }

        public static void CheckSelectedItemChildrens(TreeViewItem item, bool value) { SetTree(item, value); }

        public static void EventCheckAllChild(TreeViewItem item, bool value) { SetTree(item, value); }

        public static void CrazyRecursion(TreeViewItem item, bool value) { SetTree(item, value); }

        public static void SelectAllItem(TreeViewItem item, bool value) { SetTree(item, value); }

        /// <summary>
        /// Every top-level node and its whole subtree get the value.
        /// </summary>
        public static void SelectAllItem(TreeView tree, bool value)
        {
            foreach (TreeViewItem item in Children(tree)) SetTree(item, value);
        }

        /// <summary>After a group's entries are added: the group is ticked when all of its count children are.</summary>
        public static void CheckSelectedItemChildrens(TreeViewItem item, int count, string mode)
        {
            List<TreeViewItem> children = Children(item).ToList();
            // count must equal the number of children actually present. Example: count 4 with 3
            // children added, all ticked, still leaves the group cleared.
            SetBox(item, count > 0 && children.Count == count && children.All(IsBoxTicked));
        }

        public static void CheckAllParent(TreeViewItem item) { RefreshParents(item); }

        public static void UpdateParentCheckState(TreeViewItem item) { RefreshParents(item); }

        public static void UpdateParentCheckBox(TreeViewItem item) { RefreshParents(item); }

        public static void RefreshParentCheckState(TreeViewItem item) { RefreshParents(item); }

        public static void setSelectAllStatusActionEvent(TreeViewItem item) { RefreshParents(item); }

        public static void UpdateNonSelection(TreeViewItem item) { RefreshParents(item); }

        public static void CountSelectedSubs(TreeViewItem item) { RefreshParents(item); }

        public static void CheckCheckboxState(TreeViewItem item) { RefreshParents(item); }

        /// <summary>True when no other node beside this one already has the name.</summary>
        public static bool CheckNameDuplication(TreeViewItem item, string name)
        {
            // A node with no parent has no siblings, so any name passes. A sibling's name comes
            // from Tag[1], else from its header text.
            ItemsControl parent = item == null ? null : ItemsControl.ItemsControlFromItemContainer(item) ?? item.Parent as ItemsControl;
            foreach (TreeViewItem sibling in Children(parent))
            {
                if (sibling == item) continue;
                object[] tag = sibling.Tag as object[];
                string siblingName = tag != null && tag.Length > 1 && tag[1] != null ? tag[1].ToString() : HeaderText(sibling);
                // Both sides are trimmed and compared ignoring case, so " Main " and "main" clash.
                if (string.Equals(siblingName.Trim(), name.Trim(), StringComparison.OrdinalIgnoreCase)) return false;
            }
            return true;
        }

        /// <summary>Selects (and so opens the panel of) the child of parent whose id (Tag[0]) is id.</summary>
        public static void FindNode_CallPanelAndHilight(TreeViewItem parent, string id)
        {
            foreach (TreeViewItem child in Children(parent))
            {
                object[] tag = child.Tag as object[];
                // Ids compare as text (Convert.ToString of Tag[0]), so 5 matches "5". Only the
                // first match is used, and no match changes nothing.
                if (tag != null && tag.Length > 0 && Convert.ToString(tag[0]) == id)
                {
                    // The parent is expanded first, so the child's container is shown and can be
                    // brought into view.
                    parent.IsExpanded = true;
                    child.IsSelected = true;
                    child.BringIntoView();
                    return;
                }
            }
        }

        public static void FindNode_CallPanelAndHilight(TreeViewItem parent, TreeViewItem previous, string id)
        {
            // The previous node is deselected before the new one is looked up. If the id is not
            // found, no node stays selected through this call.
            if (previous != null) previous.IsSelected = false;
            FindNode_CallPanelAndHilight(parent, id);
        }

        #endregion

        #region Showing and finding nodes

        static string HeaderText(TreeViewItem item)
        {
            if (item == null) return string.Empty;
            // The text is found in this order: a string header, the first TextBlock, a CheckBox
            // header's content, else the header's ToString. A null item gives an empty string.
            if (item.Header is string) return (string)item.Header;
            TextBlock text = Find<TextBlock>(item.Header as DependencyObject);
            if (text != null) return text.Text ?? string.Empty;
            CheckBox box = item.Header as CheckBox;
            return box != null ? Convert.ToString(box.Content) : Convert.ToString(item.Header);
        }

        /// <summary>Shows the nodes whose text holds the search text, with the groups above them; all when the text is blank.</summary>
        static bool FilterNode(TreeViewItem item, string text)
        {
            bool childShown = false;
            // Children are filtered first, and |= does not short-circuit, so every child's
            // visibility is updated even when an earlier one matched.
            foreach (TreeViewItem child in Children(item)) childShown |= FilterNode(child, text);
            // Example: searching "gate" shows the child "Main Gate" and, through childShown, its
            // group "Doors", which is also expanded. A blank search shows everything but changes
            // no expansion.
            bool shown = string.IsNullOrEmpty(text) || childShown || HeaderText(item).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
            item.Visibility = shown ? Visibility.Visible : Visibility.Collapsed;
            if (childShown && !string.IsNullOrEmpty(text)) item.IsExpanded = true;
            return shown;
        }

        static void FilterTree(ItemsControl tree, string text)
        {
            // A null search becomes empty, and surrounding spaces are ignored.
            text = (text ?? string.Empty).Trim();
            foreach (TreeViewItem item in Children(tree))
            {
                // The top node (the company or all-devices root) stays shown.
                bool shown = FilterNode(item, text);
                // Top-level nodes of a TreeView stay visible even when nothing under them matches.
                if (!shown && tree is TreeView) item.Visibility = Visibility.Visible;
            }
        }

        public static void Filter(TreeView tree, string text) { FilterTree(tree, text); }

        public static void FilterItemHeader(TreeView tree, string text) { FilterTree(tree, text); }

        public static void FilterTreeView(TreeView tree, string text) { FilterTree(tree, text); }

        public static void FilterTreeViewItem(TreeView tree, string text) { FilterTree(tree, text); }

        public static void SearchText(TreeView tree, string text) { FilterTree(tree, text); }

        public static void SearchTreeView(TreeView tree, string text) { FilterTree(tree, text); }

        public static void SetTreeViewSearchFilter(TreeView tree, string text) { FilterTree(tree, text); }

        public static void TreeViewSearch(TreeView tree, string text) { FilterTree(tree, text); }

        /// <summary>Shows every node under the group again (the search is cleared).</summary>
        public static void ApplySearchFilter(TreeViewItem item) { if (item != null) FilterNode(item, string.Empty); }

        /// <summary>
        /// These three names act only on the node's progress bar and information image, not on the
        /// node itself.
        /// </summary>
        public static void SetVisibility(TreeViewItem item, Visibility visibility) { SetProgressVisibility(item, visibility); }

        public static void SetTreeItem_Visibility(TreeViewItem item, Visibility visibility) { SetProgressVisibility(item, visibility); }

        public static void SetTreeViewItemVisibility(TreeViewItem item, Visibility visibility) { SetProgressVisibility(item, visibility); }

        /// <summary>Shows or hides a node's progress bar and information image (before a transfer they are hidden).</summary>
        static void SetProgressVisibility(TreeViewItem item, Visibility visibility)
        {
            ProgressBarEdit bar = GetProgressBarEdit_OrNull(item);
            if (bar != null) bar.Visibility = visibility;
            Image info = GetLastChildImage(item);
            // The information image is changed only when the last image is named "Unknown", so a
            // custom header's own node image is never hidden here.
            if (info != null && info.Name == "Unknown") info.Visibility = visibility;
        }

        public static void ExpandItem(TreeViewItem item) { if (item != null) item.IsExpanded = true; }

        public static void ExpandTreeView(TreeView tree)
        {
            // Each top-level node and every node under it is expanded. CollapseTreeView below does
            // the same in reverse.
            foreach (TreeViewItem item in Children(tree)) { item.IsExpanded = true; foreach (TreeViewItem child in Descendants(item)) child.IsExpanded = true; }
        }

        public static void CollapseTreeView(TreeView tree)
        {
            foreach (TreeViewItem item in Children(tree)) { item.IsExpanded = false; foreach (TreeViewItem child in Descendants(item)) child.IsExpanded = false; }
        }

        /// <summary>Opens the department tree down to the department (its id in Tag[0]), ticks and selects it.</summary>
        public static void ExpandToDepartment(int departmentId, TreeView tree)
        {
            foreach (TreeViewItem root in Children(tree))
            {
                // The root and its descendants are searched in pre-order, and the first node whose
                // Tag[0] converts to departmentId wins.
                foreach (TreeViewItem item in new[] { root }.Concat(Descendants(root)))
                {
                    object[] tag = item.Tag as object[];
                    if (tag == null || tag.Length == 0 || clsCommon.ToInt(tag[0]) != departmentId) continue;
                    // Every ancestor is expanded so the node can be seen, then it is ticked and
                    // selected.
                    for (TreeViewItem parent = item.Parent as TreeViewItem; parent != null; parent = parent.Parent as TreeViewItem) parent.IsExpanded = true;
                    SetBox(item, true);
                    item.IsSelected = true;
                    return;
                }
            }
        }

        /// <summary>The selected department's name.</summary>
        public static string Get_DeptName(TreeView tree)
        {
            TreeViewItem item = tree == null ? null : tree.SelectedItem as TreeViewItem;
            object[] tag = item == null ? null : item.Tag as object[];
            // When nothing is selected the result is an empty string. A node without a name in
            // Tag[1] gives its trimmed header text.
            return tag != null && tag.Length > 1 && tag[1] != null ? tag[1].ToString().Trim() : HeaderText(item).Trim();
        }

        public static void ReloadNewItemContainerStyle(TreeView tree)
        {
            // The style is set to null and then back, so the change is seen and the containers
            // take the style again. Assigning the same style directly would not count as a change.
            Style style = tree.ItemContainerStyle;
            tree.ItemContainerStyle = null;
            tree.ItemContainerStyle = style;
        }

        #endregion

        #region Progress bars

        public static void ResetProgressBar_BackgroundAndForeground(ProgressBarEdit bar)
        {
            if (bar == null) return;
            // ClearValue returns both colors to the style or default values, and the bar restarts
            // at 0.
            bar.ClearValue(Control.BackgroundProperty);
            bar.ClearValue(Control.ForegroundProperty);
            bar.Value = 0;
        }

        public static void SetDefaultStyle(ProgressBarEdit bar) { ResetProgressBar_BackgroundAndForeground(bar); }

        public static void SetState(ProgressBarEdit bar) { ResetProgressBar_BackgroundAndForeground(bar); }

        #endregion

        #region Windows

        static void Theme(DependencyObject window)
        {
            // The theme is applied before the flow direction.
            Ingress.Helpers.AppHelper.ApplyTheme(window);
            Ingress.Helpers.AppHelper.ApplyFlowDirection(window);
        }

        public static void Apply(DependencyObject window) { Theme(window); }

        public static void ApplyWindowSettings(DependencyObject window) { Theme(window); }

        public static void ApplyWindowTheme(DependencyObject window) { Theme(window); }

        public static void ApplyGridControlTheme(DependencyObject control) { Ingress.Helpers.AppHelper.ApplyTheme(control); }

        public static void ApplyComboBoxTheme(DependencyObject control) { Ingress.Helpers.AppHelper.ApplyTheme(control); }

        public static void Common(DependencyObject window) { Theme(window); }

        public static void Initialize(DependencyObject window) { Theme(window); }

        public static void InitWindow(DependencyObject window) { Theme(window); }

        public static void LoadTheme(DependencyObject control) { Ingress.Helpers.AppHelper.ApplyTheme(control); }

        public static void SetTheme(DependencyObject control) { Ingress.Helpers.AppHelper.ApplyTheme(control); }

        public static void ThemeRefresh(DependencyObject control) { Ingress.Helpers.AppHelper.ApplyTheme(control); }

        public static void SetDictionary(DependencyObject window) { Theme(window); }

        public static void ResoruceDic(DependencyObject window) { Theme(window); }

        public static void RtlModify(DependencyObject control) { Ingress.Helpers.AppHelper.ApplyFlowDirection(control); }

        public static void SetFormMultiLanguages(DependencyObject window) { Ingress.Helpers.AppHelper.ApplyFlowDirection(window); }

        public static void SetLanguage(DependencyObject window) { Ingress.Helpers.AppHelper.ApplyFlowDirection(window); }

        public static void GenerateLocalizationForWindow(DependencyObject window) { Ingress.Helpers.AppHelper.ApplyFlowDirection(window); }

        public static void TranslateVisualTreeControlValue(DependencyObject window) { Ingress.Helpers.AppHelper.ApplyFlowDirection(window); }

        /// <summary>The window opens over the main window.</summary>
        public static void SetOwner(Window window)
        {
            Window main = Application.Current == null ? null : Application.Current.MainWindow;
            // The main window becomes the owner only when it exists, is not this window, and is
            // loaded. Otherwise the owner is left unchanged.
            if (main != null && main != window && main.IsLoaded) window.Owner = main;
        }

        /// <summary>When the window closes, the main window comes back to the front.</summary>
        public static void SetEventFormClosing(Window window)
        {
            // The owner is activated when Closing is raised, before the window goes.
            window.Closing += (s, e) => { if (window.Owner != null) window.Owner.Activate(); };
        }

        /// <summary>A change of keyboard layout re-applies the flow direction of the language.</summary>
        public static void SubscribeForKeyboardLayoutChanges(Window window)
        {
            // Each call adds another handler, which runs on every change of input language.
            InputLanguageManager.Current.InputLanguageChanged += (s, e) => Ingress.Helpers.AppHelper.ApplyFlowDirection(window);
        }

        public static void SetThreadCulture()
        {
            // Only the calling thread's culture changes. Later parsing and formatting on that
            // thread, such as the date parse in SetHeader_InfoByCondition, use the invariant
            // format.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        #endregion

        #region Grids and time boxes

        /// <summary>The migration screens' grids and buttons take the theme (as ApplyGridControlTheme does).</summary>
        public static void GridAutoCloseEditor(DependencyObject control) { Ingress.Helpers.AppHelper.ApplyTheme(control); }

        /// <summary>Focuses the row whose first column holds the key.</summary>
        public static void SelectGridRow(GridControl grid, string key)
        {
            // Only visible rows are searched, by the text of the first column. The first match
            // takes focus, and no match leaves the focus unchanged.
            for (int i = 0; i < grid.VisibleRowCount; i++)
            {
                int handle = grid.GetRowHandleByVisibleIndex(i);
                if (Convert.ToString(grid.GetCellValue(handle, grid.Columns[0])) == key) { grid.View.FocusedRowHandle = handle; return; }
            }
        }

        /// <summary>Compares texts so that their numbers sort by value ("A2" before "A10").</summary>
        public static int CompareAlphanumeric(string a, string b)
        {
            a = a ?? string.Empty; b = b ?? string.Empty;
            int i = 0, j = 0;
            while (i < a.Length && j < b.Length)
            {
                // Example "A2" against "A10": the letters are equal, then the digit runs "2" and
                // "10" compare as 2 < 10, so the result is negative. Letters compare ignoring
                // case.
                if (char.IsDigit(a[i]) && char.IsDigit(b[j]))
                {
                    int si = i, sj = j;
                    while (i < a.Length && char.IsDigit(a[i])) i++;
                    while (j < b.Length && char.IsDigit(b[j])) j++;
                    decimal na = decimal.Parse(a.Substring(si, i - si)), nb = decimal.Parse(b.Substring(sj, j - sj));
                    // Equal numbers with different zeros, such as "01" and "1", count as the same
                    // and the comparison moves on.
                    if (na != nb) return na.CompareTo(nb);
                }
                else
                {
                    int c = char.ToUpperInvariant(a[i]).CompareTo(char.ToUpperInvariant(b[j]));
                    if (c != 0) return c;
                    i++; j++;
                }
            }
            // When one text runs out, the one with less left sorts first. Example: "A" before
            // "A1". Two equal texts give 0.
            return (a.Length - i).CompareTo(b.Length - j);
        }

        /// <summary>A time box that takes times in the given format.</summary>
        public static void SetTimeTextEditMask(TextEdit box, string format)
        {
            // The DevExpress DateTime mask makes the box accept only input that fits the format.
            box.MaskType = MaskType.DateTime;
            box.Mask = format;
        }

        public static void MaskTime(TextEdit box, string format) { SetTimeTextEditMask(box, format); }

        public static void InitializeEditTimeControl(TextEdit box, string format) { SetTimeTextEditMask(box, format); }

        /// <summary>On Enter or Tab a time box's text becomes a complete time.</summary>
        public static void HandleKeyInput(object sender, string key) { SetTextEdit_MaskTimeFormat_Validation(key, sender); }

        /// <summary>
        /// This wrapper takes (key, sender), while HandleKeyInput and LockTextControl take (sender,
        /// key). All three call the validator with key first.
        /// </summary>
        public static void HandleTimeInputKey(string key, object sender) { SetTextEdit_MaskTimeFormat_Validation(key, sender); }

        public static void LockTextControl(object sender, string key) { SetTextEdit_MaskTimeFormat_Validation(key, sender); }

        #endregion

        #region Date choices

        public static void DisplayDayType_Date(List<AppLib.model.SelectionDate> dates, ComboBoxEdit combo) { Ingress.Defines.PopulateDateSelections(dates, combo); }

        public static void MakeLangDateCombo(List<AppLib.model.SelectionDate> dates, ComboBoxEdit combo) { Ingress.Defines.PopulateDateSelections(dates, combo); }

        public static void SelectionDate_Combo(List<AppLib.model.SelectionDate> dates, ComboBoxEdit combo) { Ingress.Defines.PopulateDateSelections(dates, combo); }

        public static void PopulateDateRangeComboBox(List<AppLib.model.SelectionDate> dates, ComboBoxEdit combo) { Ingress.Defines.PopulateDateSelections(dates, combo); }

        #endregion
        #region Terminals and records

        /// <summary>The terminal tree: a root holding every terminal (Tag: id, name, null, "Device"), each with a check box.</summary>
        public static void BuildDeviceTree(TreeView tree)
        {
            tree.Items.Clear();
            // The root's Tag id is 0, so GetListOfDevicesFromDataGridTreeView never adds it. Its
            // Tag keeps the untranslated "Device List", while the header shows the translated
            // text.
            TreeViewItem root = new TreeViewItem { Header = BuildHeader("Folder", clsFuncs.PopulateMultilangual("Device List"), true, true, false, null), Tag = new object[] { 0, "Device List", null, "Root" }, IsExpanded = true };
            using (DataTable devices = clsFuncs.GetAllDeviceName())
            {
                foreach (DataRow row in devices.Rows)
                {
                    string name = row["DeviceName"].ToString();
                    // Each terminal gets a ticking box. Its Tag holds DeviceID as an int and the
                    // terminal's name.
                    root.Items.Add(new TreeViewItem { Header = BuildHeader("Device", name, true, true, false, null), Tag = new object[] { clsCommon.ToInt(row["DeviceID"]), name, null, "Device" } });
                }
            }
            tree.Items.Add(root);
        }

        /// <summary>
        /// The ticked terminals of a terminal tree (leaf nodes whose Tag starts with the terminal's id);
        /// isADMS becomes true when a ticked node stands for the cloud (ADMS) entry.
        /// </summary>
        public static List<AppLib.model.DeviceInfo> GetListOfDevicesFromDataGridTreeView(TreeView tree, ref bool isADMS)
        {
            List<AppLib.model.DeviceInfo> devices = new List<AppLib.model.DeviceInfo>();
            foreach (TreeViewItem root in Children(tree))
            {
                foreach (TreeViewItem item in new[] { root }.Concat(Descendants(root)))
                {
                    // Unticked nodes are skipped, so ticking a group node alone adds nothing
                    // unless its leaves are ticked too.
                    if (!IsBoxTicked(item)) continue;
                    object[] tag = item.Tag as object[];
                    // Any tag field containing "ADMS", ignoring case, sets the flag, and that node
                    // is never added as a terminal. isADMS is only ever set to true here, so the
                    // caller's starting value stays when nothing matches.
                    if (tag != null && tag.Any(t => t != null && t.ToString().IndexOf("ADMS", StringComparison.OrdinalIgnoreCase) >= 0)) { isADMS = true; continue; }
                    // Only leaves with a tag count as terminals. Group nodes are skipped.
                    if (item.Items.Count > 0 || tag == null || tag.Length == 0) continue;
                    int id = clsCommon.ToInt(tag[0]);
                    // Ids of 0 or less are skipped. Each ticked terminal leads to one
                    // GetDeviceInfo call.
                    if (id > 0) devices.Add(clsFuncs.GetDeviceInfo(id));
                }
            }
            return devices;
        }

        /// <summary>Nothing needs preparing before terminals are called one by one.</summary>
        public static void PrepareTransfer() { }

        /// <summary>The photo taken with a clocking of the user, if any.</summary>
        public static BitmapImage GetImage(string userId)
        {
            // An empty or null user id gives no photo without a lookup.
            return string.IsNullOrEmpty(userId) ? null : Ingress.Helpers.UiBuilder.LoadUserBioPhoto(userId);
        }

        /// <summary>A day type's name, from its code.</summary>
        public static string GetDayTypeName(string code)
        {
            // The code must match fDayType exactly. An unknown code is returned as it is,
            // untranslated.
            AppLib.model.DayType type = Ingress.Common.GetListDayTypeForTimeHub(false).FirstOrDefault(t => t.fDayType == code);
            return type == null ? code : clsFuncs.PopulateMultilangual(type.sDayType);
        }

        /// <summary>The company's watermark image as stored (base64 in the machine logo field); none when there is none.</summary>
        public static BitmapImage GetWatermarkImage()
        {
            using (DataTable info = clsFuncs.GetAllCompanyInfo())
            {
                // No company row, or no logo column, means no image.
                if (info.Rows.Count == 0 || !info.Columns.Contains(clsConst.strSystemCompany_MachineLogo)) return null;
                string data = info.Rows[0][clsConst.strSystemCompany_MachineLogo].ToString();
                if (string.IsNullOrEmpty(data)) return null;
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                // OnLoad reads the whole stream during EndInit, so the image does not depend on
                // the stream afterwards. Text that is not valid base64 makes
                // Convert.FromBase64String throw out of this method.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = new System.IO.MemoryStream(Convert.FromBase64String(data));
                image.EndInit();
                return image;
            }
        }

        /// <summary>Whether the user may pick where scheduled exports are written.</summary>
        public static bool GetExportSchedulerRight() { return UserPrivilege.Attendance.ExportSchedular; }

        /// <summary>Whether the user may schedule user jobs.</summary>
        public static bool GetHardwareIDUserSchedulerSupportStatus() { return UserPrivilege.User.UserSchedular; }

        #endregion
    }
}
