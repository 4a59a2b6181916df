/*
 * Builds the header panels for tree view items and reads their parts back later. Each
 * Create...Header method returns a horizontal StackPanel named "ParentNode" whose children have
 * fixed names ("CheckBox", "Image", "TextBlock", "Progress", "Unknown"). The tree helpers find
 * those children again by name through LogicalTreeHelper.FindLogicalNode on the item's Header, so
 * a header must come from these builders for the lookups to work. Drag-and-drop checks read the
 * items' Tag arrays and walk parent chains. Other helpers build CheckEdit data templates, find a
 * company logo in a grid and create centered or styled TextBlocks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Editors;
using System.Runtime;
using System.Runtime.CompilerServices;
using Ingress;

namespace Ingress.Classes
{
    internal partial class TreeViewControlHelper
    {

        #region "Create Header"


        /// <summary>
        /// Builds the general header in the order optional check box, icon, text. When flag is
        /// false no check box is added and routedEvent is never attached. For such a node
        /// GetCheckBox gives null, IsNodeChecked gives false and IsCheckBoxEnabled gives true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StackPanel CreateHeader(string image, string text, bool flag, bool edit, bool IsChecked,RoutedEventHandler routedEvent)
        {
            StackPanel stackPanel = new StackPanel();
            stackPanel.Name = "ParentNode";
            stackPanel.Orientation = Orientation.Horizontal;
            stackPanel.Height = 25;

            // The single-argument Uri constructor needs an absolute URI such as a pack URI. A bare
            // relative path makes it throw before any control is returned.
            System.Windows.Controls.Image image1 = new System.Windows.Controls.Image
            {
                Name = "Image",
                Margin = new Thickness(5, 0, 0, 0),
                Width = 15,
                Height = 15,
                VerticalAlignment = VerticalAlignment.Center,
                Source = new BitmapImage(new Uri(image))
            };


            // With hit testing off, clicks on the label pass through to the elements beneath it,
            // such as the TreeViewItem, rather than stopping at the text.
            TextBlock textBlock1 = new TextBlock
            {
                Name = "TextBlock",
                Margin = new Thickness(5, 0, 5, 0),
                VerticalAlignment = VerticalAlignment.Center,
                Background = null,
                IsHitTestVisible = false,
                Text = text,
            };
            // The child names set here are the keys the lookup helpers search for. Renaming
            // "CheckBox" would make SetChecked, IsNodeChecked and the related helpers silently
            // find nothing.
            if (flag)
            {
                CheckBox children = new CheckBox
                {
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                    Margin = new Thickness(5, 0, 0, 0),
                    Name = "CheckBox",
                    IsChecked = IsChecked,
                    IsEnabled = edit
                };

                // The handler goes on Click, which is raised by user interaction. Setting
                // IsChecked from code, as SetChecked does, does not run it.
                children.Click += (RoutedEventHandler)routedEvent;
                stackPanel.Children.Add(children);
            }


            // The icon and text are added after the check box, so when flag is true the check box
            // is the leftmost element.
            stackPanel.Children.Add(image1);
            stackPanel.Children.Add(textBlock1);

            return stackPanel;
        }

        /// <summary>
        /// Builds a check-box-plus-text header with no icon. The check box keeps its default state:
        /// unchecked and enabled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StackPanel CreateCheckHeader(string text,RoutedEventHandler routedEvent)
        {
            StackPanel stackPanel = new StackPanel();
            stackPanel.Name = "ParentNode";
            stackPanel.Orientation = Orientation.Horizontal;
            stackPanel.Height = 25;

            TextBlock children = new TextBlock
            {
                Name = "TextBlock",
                Margin = new Thickness(5, 0, 5, 0),
                VerticalAlignment = VerticalAlignment.Center,
                Background = null,
                IsHitTestVisible = false,
                Text = text,
            };
            // No IsChecked or IsEnabled is set here, unlike CreateEditableCheckHeader, so this box
            // always starts unchecked and clickable.
            CheckBox checkBox = new CheckBox
            {
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                Margin = new Thickness(5, 0, 0, 0),
                Name = "CheckBox",
            };

            checkBox.Click += (RoutedEventHandler)routedEvent;
            stackPanel.Children.Add(checkBox);
            stackPanel.Children.Add(children);

            return stackPanel;
        }
        /// <summary>
        /// Same layout as CreateCheckHeader, but the edit flag decides whether the check box can be
        /// clicked. IsCheckBoxEnabled later reads that flag back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StackPanel CreateEditableCheckHeader(string text, bool edit, RoutedEventHandler routedEvent)
        {
            StackPanel stackPanel = new StackPanel();
            stackPanel.Name = "ParentNode";
            stackPanel.Orientation = Orientation.Horizontal;
            stackPanel.Height = 25;

            TextBlock children = new TextBlock
            {
                Name = "TextBlock",
                Margin = new Thickness(5, 0, 5, 0),
                VerticalAlignment = VerticalAlignment.Center,
                Background = null,
                IsHitTestVisible = false,
                Text = text,
            };
            CheckBox checkBox = new CheckBox
            {
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                Margin = new Thickness(5, 0, 0, 0),
                IsEnabled = edit,
                Name = "CheckBox"

            };

            checkBox.Click += (RoutedEventHandler)routedEvent;
            stackPanel.Children.Add(checkBox);
            stackPanel.Children.Add(children);

            return stackPanel;
        }

        /// <summary>
        /// Builds a header with check box, icon, text, a hidden progress bar and a hidden warning
        /// icon. GetProgressBar and GetWarningImage find the last two by name. The check box always
        /// starts unchecked, and the hidden parts must be made visible by the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StackPanel CreateProgressHeader(string image, string text, bool edit, RoutedEventHandler routedEvent)
        {
            StackPanel stackPanel = new StackPanel();
            stackPanel.Name = "ParentNode";
            stackPanel.Orientation = Orientation.Horizontal;
            stackPanel.Height = 25;

            System.Windows.Controls.Image image1 = new System.Windows.Controls.Image
            {
                Name = "Image",
                Margin = new Thickness(5, 0, 0, 0),
                Width = 15,
                Height = 15,
                VerticalAlignment = VerticalAlignment.Center,
                Source = new BitmapImage(new Uri(image))
            };


            TextBlock textBlock1 = new TextBlock
            {
                Name = "TextBlock",
                Margin = new Thickness(5, 0, 5, 0),
                VerticalAlignment = VerticalAlignment.Center,
                Background = null,
                IsHitTestVisible = false,
                Text = text,
            };


            // IsChecked is fixed to false here. CreateCheckedProgressHeader is the variant that
            // takes the starting state as an argument.
            CheckBox checkBox = new CheckBox
            {
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                Margin = new Thickness(5, 0, 0, 0),
                Name = "CheckBox",
                IsChecked = false,
                IsEnabled = edit
            };

            checkBox.Click += (RoutedEventHandler)routedEvent;
            stackPanel.Children.Add(checkBox);
            stackPanel.Children.Add(image1);
            stackPanel.Children.Add(textBlock1);

            // The bar starts collapsed at 0 on a 0 to 100 scale and ignores the mouse. Callers set
            // Value and Visibility through GetProgressBar. Values outside Minimum and Maximum fall
            // outside the range set here.
            ProgressBarEdit progressBarEdit = new ProgressBarEdit
            {

                IsPercent = true,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                Name = "Progress",
                Margin = new Thickness(5, 0, 5, 0),
                IsHitTestVisible = false,
                Visibility = Visibility.Collapsed,
                ContentDisplayMode = ContentDisplayMode.Value,
                Height = 20,
                Width = 150,
                DisplayFormatString = "###,###",
                Minimum = 0,
                Maximum = 100,
                Value = 0

            };
            stackPanel.Children.Add(progressBarEdit);

            // Unlike the main icon, this path is passed as UriKind.Relative, so it does not need
            // the absolute form required by the image argument. The name "Unknown" is the key
            // GetWarningImage searches for.
            System.Windows.Controls.Image image2 = new System.Windows.Controls.Image
            {
                Name = "Unknown",
                Margin = new Thickness(5, 0, 5, 0),
                Width = 15,
                Height = 15,
                VerticalAlignment = VerticalAlignment.Center,
                Source = new BitmapImage(new Uri("../Images/Warning.png", UriKind.Relative)),
                Visibility = Visibility.Collapsed
            };
            stackPanel.Children.Add(image2);
            return stackPanel;
        }

        /// <summary>
        /// Identical to CreateProgressHeader except that the check box starts in the IsChecked
        /// state passed in, so a rebuilt node can keep its earlier selection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StackPanel CreateCheckedProgressHeader(string image, string text, bool edit, bool IsChecked, RoutedEventHandler routedEvent)
        {
            StackPanel stackPanel = new StackPanel();
            stackPanel.Name = "ParentNode";
            stackPanel.Orientation = Orientation.Horizontal;
            stackPanel.Height = 25;

            System.Windows.Controls.Image image1 = new System.Windows.Controls.Image
            {
                Name = "Image",
                Margin = new Thickness(5, 0, 0, 0),
                Width = 15,
                Height = 15,
                VerticalAlignment = VerticalAlignment.Center,
                Source = new BitmapImage(new Uri(image))
            };


            TextBlock textBlock1 = new TextBlock
            {
                Name = "TextBlock",
                Margin = new Thickness(5, 0, 5, 0),
                VerticalAlignment = VerticalAlignment.Center,
                Background = null,
                IsHitTestVisible = false,
                Text = text,
            };


            CheckBox checkBox = new CheckBox
            {
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                Margin = new Thickness(5, 0, 0, 0),
                Name = "CheckBox",
                IsChecked = IsChecked,
                IsEnabled = edit
            };

            checkBox.Click += (RoutedEventHandler)routedEvent;
            stackPanel.Children.Add(checkBox);
            stackPanel.Children.Add(image1);
            stackPanel.Children.Add(textBlock1);

            ProgressBarEdit progressBarEdit = new ProgressBarEdit
            {

                IsPercent = true,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                Name = "Progress",
                Margin = new Thickness(5, 0, 5, 0),
                IsHitTestVisible = false,
                Visibility = Visibility.Collapsed,
                ContentDisplayMode = ContentDisplayMode.Value,
                Height = 20,
                Width = 150,
                DisplayFormatString = "###,###",
                Minimum = 0,
                Maximum = 100,
                Value = 0

            };
            stackPanel.Children.Add(progressBarEdit);

            System.Windows.Controls.Image image2 = new System.Windows.Controls.Image
            {
                Name = "Unknown",
                Margin = new Thickness(5, 0, 5, 0),
                Width = 15,
                Height = 15,
                VerticalAlignment = VerticalAlignment.Center,
                Source = new BitmapImage(new Uri("../Images/Warning.png", UriKind.Relative)),
                Visibility = Visibility.Collapsed
            };
            stackPanel.Children.Add(image2);
            return stackPanel;
        }

        #endregion

        #region "Tree Helper"
        /// <summary>
        /// Returns the header's check box, or null if it cannot be found. If the Header is not a
        /// StackPanel, the as-cast yields null, FindLogicalNode throws on the null root, and the
        /// catch turns that into null. A null treeViewItem ends the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CheckBox GetCheckBox(TreeViewItem treeViewItem)
        {
            try
            {
                StackPanel stackPanel = treeViewItem.Header as StackPanel;
                // FindLogicalNode searches the panel itself and its logical descendants by Name. A
                // missing "CheckBox" yields null, which casts to null without error.
                return (CheckBox)LogicalTreeHelper.FindLogicalNode(stackPanel, "CheckBox");
            }
            catch { return null; }
        }


        /// <summary>
        /// Builds a context menu entry. When enable is false the item is greyed out and its Click
        /// does not fire.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MenuItem CreateMenuItem(string header, RoutedEventHandler routedEvent, bool enable)
        {
            MenuItem item = new MenuItem();
            item.Header = header;
            item.Click -= routedEvent;
            item.Click += routedEvent;
            item.IsEnabled = enable;
            return item;
        }
        /// <summary>
        /// Sets the check state without raising the check box's Click handler. A null check value
        /// shows the indeterminate state. The method does nothing for a null item or a header with
        /// no check box, but it expects the Header to be a StackPanel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetChecked(TreeViewItem treeViewItem,bool? check)
        {
            if (treeViewItem != null)
            {
                StackPanel stackPanel = treeViewItem.Header as StackPanel;
                CheckBox checkBox = (CheckBox)LogicalTreeHelper.FindLogicalNode(stackPanel, "CheckBox");
                if (checkBox != null)
                    checkBox.IsChecked = check;
            }
        }
        /// <summary>
        /// Turning hit testing off leaves the box looking enabled while clicks no longer reach it.
        /// This differs from IsEnabled, which also greys the box out.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetCheckBoxHitTestVisible(TreeViewItem treeViewItem, bool flag)
        {
            if (treeViewItem != null)
            {
                StackPanel stackPanel = treeViewItem.Header as StackPanel;
                CheckBox checkBox = (CheckBox)LogicalTreeHelper.FindLogicalNode(stackPanel, "CheckBox");
                if (checkBox != null)
                    checkBox.IsHitTestVisible = flag;
            }
        }
        /// <summary>
        /// Unlike its neighbours this method has no null checks. The item must be non-null and its
        /// header must hold a "CheckBox", or a NullReferenceException is thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DisableAndSetChecked(TreeViewItem treeViewItem, bool flag)
        {
            StackPanel stackPanel = treeViewItem.Header as StackPanel;
            CheckBox checkBox = (CheckBox)LogicalTreeHelper.FindLogicalNode(stackPanel, "CheckBox");
            checkBox.IsEnabled = false;
            checkBox.IsChecked = flag;
        }
        /// <summary>
        /// Gives true only when IsChecked is exactly true. Unchecked, indeterminate (null), a
        /// missing check box and a null item all give false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNodeChecked(TreeViewItem treeViewItem)
        {
            if (treeViewItem != null)
            {
                StackPanel stackPanel = treeViewItem.Header as StackPanel;
                CheckBox checkBox = (CheckBox)LogicalTreeHelper.FindLogicalNode(stackPanel, "CheckBox");
                // IsChecked is bool?, so the comparison with true makes the indeterminate state
                // count as unchecked.
                if (checkBox != null)
                    if (checkBox.IsChecked == true)
                        return true;
                    else
                        return false;
            }
            return false;
        }
        /// <summary>
        /// Returns the header's "Progress" bar. Only the two progress header builders add one, so
        /// for other headers this gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ProgressBarEdit GetProgressBar(TreeViewItem treeViewItem)
        {
            if (treeViewItem != null)
            {
                StackPanel stackPanel = treeViewItem.Header as StackPanel;
                return (ProgressBarEdit)LogicalTreeHelper.FindLogicalNode(stackPanel, "Progress");
            }
            else return null;
        }
        /// <summary>
        /// Returns the collapsed warning icon named "Unknown". As with the progress bar, it exists
        /// only in headers from the progress builders.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Windows.Controls.Image GetWarningImage(TreeViewItem treeViewItem)
        {
            if (treeViewItem != null)
            {
                StackPanel stackPanel = treeViewItem.Header as StackPanel;
                return (System.Windows.Controls.Image)LogicalTreeHelper.FindLogicalNode(stackPanel, "Unknown");
            }
            else return null;
        }
        /// <summary>
        /// Returns the check box's IsEnabled. A null item or a header without a check box gives
        /// true, so a missing box reads the same as an enabled one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsCheckBoxEnabled(TreeViewItem treeViewItem)
        {
            if (treeViewItem != null)
            {
                StackPanel stackPanel = treeViewItem.Header as StackPanel;
                CheckBox checkBox = (CheckBox)LogicalTreeHelper.FindLogicalNode(stackPanel, "CheckBox");
                if (checkBox != null)
                    return checkBox.IsEnabled;
            }
            // This default of true matches what IsEnabled would report for a box created without
            // an edit flag.
            return true;
        }
        /// <summary>
        /// Decides whether dragNode may be dropped on move. Each Tag must be an object array: the
        /// dragged Tag[0] is passed as GroupName, and the target Tag[1] and Tag[3] give
        /// DoorGroupName and the target type. The drop is allowed only when the type is "DoorGroup"
        /// or "Door" and the matching AppLib check returns false. Any other type, a short array, a
        /// null Tag or any thrown exception gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CanDropOnDoorGroup(TreeViewItem dragNode, TreeViewItem move)
        {
            try
            {
                // Reading through dynamic[] means a Tag of another type, or one with fewer than
                // four entries on the target, throws here and is caught below as false.
                string GroupName = ((dynamic[])dragNode.Tag)[0].ToString();
                string DoorGroupName = ((dynamic[])move.Tag)[1].ToString();
                string Type = ((dynamic[])move.Tag)[3].ToString();
                // The type string picks which AppLib check runs, and matching is case-sensitive.
                // For example, "doorgroup" matches neither branch, so the method returns false.
                if (Type == "DoorGroup")
                {
                    if (AppLib.lib.clsFuncs.IsDoorGroupNameExistInDoorGroup(DoorGroupName, GroupName) == false)
                        return true;

                }
                else if (Type == "Door")
                {
                    if (AppLib.lib.clsFuncs.IsDoorNameExistInDoorGroup(DoorGroupName, GroupName) == false)
                        return true;


                }
                // Reached when the type is not recognised or when the chosen check returned true.
                return false;


            }
            catch { return false; }
        }
        /// <summary>
        /// Returns false when dragNode is a logical ancestor of target, at any depth. It walks
        /// target.Parent upward one recursive call per level and stops with true at the first
        /// parent that is not a TreeViewItem, such as the TreeView. For example, with A &gt; B &gt;
        /// C, dragging A onto C checks B (not A), then recurses on B, whose parent is A, so the
        /// result is false. Target being dragNode itself is not tested.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNotDescendantOf(TreeViewItem target, TreeViewItem dragNode)
        {
            try
            {
                // Parent is the logical parent. An item whose logical parent is not a TreeViewItem
                // ends the walk here and counts as not a descendant.
                TreeViewItem parent = target.Parent as TreeViewItem;
                if (parent == null)
                    return true;
                // Reference equality: only the same TreeViewItem instance counts as a match, not
                // one with equal content.
                if (parent == dragNode)
                    return false;
                if (IsNotDescendantOf(parent, dragNode) == false)
                    return false;
                else
                    return true;
            }
            catch
            { return false; }

        }
        /// <summary>
        /// Walks up the visual tree from child and returns the nearest TreeViewItem above it, such
        /// as the item that owns a clicked element. The search starts at child's parent, so child
        /// itself is never returned even when it is a TreeViewItem. Reaching the root yields a null
        /// parent, and the next call returns null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TreeViewItem FindParentTreeViewItem(DependencyObject child)
        {
            if (child != null)
            {
                // This uses the visual parent rather than the logical one. That lets the walk
                // cross template parts, which have no logical link to the item.
                DependencyObject parent = VisualTreeHelper.GetParent(child);
                TreeViewItem parentObject = parent as TreeViewItem;
                return parentObject != null ? parentObject : FindParentTreeViewItem(parent);
            }
            else return null;
        }
        #endregion

        #region "CheckEdit Template"
        /// <summary>
        /// Builds a template of a CheckEdit followed by a centered label. The text and check state
        /// are fixed when the template is made, not bound to data, so every element it creates
        /// starts with the same text and the same flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTemplate CreateCheckTextTemplate(string text, bool flag, System.Windows.Input.MouseButtonEventHandler routedEvent)
        {
            DataTemplate dataTemplate = new DataTemplate();
            dataTemplate.DataType = typeof(StackPanel);
            FrameworkElementFactory textBlock = new FrameworkElementFactory(typeof(TextBlock));
            textBlock.SetValue(TextBlock.TextProperty, text);
            textBlock.SetValue(FrameworkElement.HorizontalAlignmentProperty, System.Windows.HorizontalAlignment.Center);
            textBlock.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Center);
            textBlock.SetValue(FrameworkElement.MarginProperty, new Thickness(5, 0, 5, 0));
            FrameworkElementFactory checkEdit = new FrameworkElementFactory(typeof(CheckEdit));
            // The factory name lets code find the generated CheckEdit in an instantiated template,
            // for example through the template's FindName.
            checkEdit.Name = "CheckEdit";
            // PreviewMouseLeftButtonDown tunnels, so the handler runs before the CheckEdit acts on
            // the press. It therefore still sees the check state from before the click.
            checkEdit.AddHandler(UIElement.PreviewMouseLeftButtonDownEvent, routedEvent);
            // This is a fixed starting value. Later changes to the source flag do not reach
            // existing instances.
            checkEdit.SetValue(CheckEdit.IsCheckedProperty, flag);
            FrameworkElementFactory stackPanel = new FrameworkElementFactory(typeof(StackPanel));
            stackPanel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            stackPanel.AppendChild(checkEdit);
            stackPanel.AppendChild(textBlock);
            dataTemplate.VisualTree = stackPanel;
            return dataTemplate;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTemplate CreateCheckTemplate(bool flag, System.Windows.Input.MouseButtonEventHandler routedEvent)
        {
            DataTemplate dataTemplate = new DataTemplate();
            // Same CheckEdit setup as CreateCheckTextTemplate, but without a label: the template's
            // whole visual tree is the single CheckEdit.
            dataTemplate.DataType = typeof(CheckEdit);
            FrameworkElementFactory checkEdit = new FrameworkElementFactory(typeof(CheckEdit));
            checkEdit.Name = "CheckEdit";
            checkEdit.AddHandler(UIElement.PreviewMouseLeftButtonDownEvent, routedEvent);
            checkEdit.SetValue(CheckEdit.IsCheckedProperty, flag);
            dataTemplate.VisualTree = checkEdit;
            return dataTemplate;
        }
        #endregion

        #region "Company Helper"
        /// <summary>
        /// Looks up the element named "CompanySmallLogo" and casts it to a Rectangle. If that
        /// element is not a Rectangle the cast throws and null is returned, and a missing element
        /// also gives null. GetCompanyLogoImage performs the same lookup cast to Image, so at most
        /// one of the two returns a non-null value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Windows.Shapes.Rectangle GetCompanyLogoRectangle(System.Windows.Controls.Grid grid)
        {
            try
            {
                return (System.Windows.Shapes.Rectangle)LogicalTreeHelper.FindLogicalNode(grid, "CompanySmallLogo");
            }
            catch { return null; }
        }
        /// <summary>
        /// The counterpart of GetCompanyLogoRectangle for the same name. It returns null when the
        /// logo element is a Rectangle or is absent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Windows.Controls.Image GetCompanyLogoImage(System.Windows.Controls.Grid grid)
        {
            try
            {
                return (System.Windows.Controls.Image)LogicalTreeHelper.FindLogicalNode(grid, "CompanySmallLogo");
            }
            catch { return null; }
        }
        #endregion
       

        #region "TextBlock"
        /// <summary>
        /// Same as CreateTextBlock but adds a tooltip. Centered, wrapping text fixed to width means
        /// long text grows taller instead of wider, and the tooltip can show the full value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TextBlock CreateTextBlockWithToolTip(string text,int width,string toolTip)
        {
            TextBlock textBlock = new TextBlock();
            textBlock.Text = text;
            textBlock.Width = width;
            textBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            textBlock.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            textBlock.TextAlignment = TextAlignment.Center;
            textBlock.TextWrapping = TextWrapping.Wrap;
            textBlock.ToolTip = toolTip;
            return textBlock;
        }
        /// <summary>
        /// The int width becomes a fixed pixel width. Text wraps inside it and is centered both
        /// within the block and in the parent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TextBlock CreateTextBlock(string text, int width)
        {
            TextBlock textBlock = new TextBlock();
            textBlock.Text = text;
            textBlock.Width = width;
            textBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            textBlock.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            textBlock.TextAlignment = TextAlignment.Center;
            textBlock.TextWrapping = TextWrapping.Wrap;
            return textBlock;
        }
        /// <summary>
        /// Sets width, height and font size before applying the style. These local values take
        /// precedence over the style's setters for the same properties, so the style only affects
        /// properties not set here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TextBlock CreateStyledTextBlock(string text, int width, int height, int fontsize, Style style)
        {
            TextBlock textBlock = new TextBlock();
            textBlock.Text = text;
            textBlock.Width = width;
            textBlock.Height = height;
            textBlock.FontSize = fontsize;
            textBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            textBlock.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
            textBlock.TextAlignment = TextAlignment.Left;
            textBlock.TextWrapping = TextWrapping.Wrap;
            // Assigning the Style last does not change the precedence: the locally set alignment,
            // wrapping and size values still win over any style setters for them.
            textBlock.Style = style;
            return textBlock;
        }

        #endregion
    }
}
