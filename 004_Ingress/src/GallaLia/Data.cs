/*
 * Builds and updates the headers of WPF tree view items. CreateTreeViewItem and CreateHeaderPanel
 * put together a horizontal StackPanel holding an optional checkbox, a colour dot, an icon, a
 * visible TextBlock and a collapsed TextBox. The other methods later find those children by Name
 * through LogicalTreeHelper. Each item's Tag is read as an object array: element 0 is an ID,
 * element 1 the display text and element 3 a level string. SearchTreeViewItems recurses into
 * SetDeviceFoundStatus, which highlights the first case-insensitive match, hides items that don't
 * match, and for checked items walks a parent chain taken from department records to expand the
 * matching ancestor groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Documents;
using System.Windows.Shapes;
using AppLib.IngressLib;
using AppLib.Data;

namespace GallaLia
{
    internal partial class Data
    {
        /// <summary>
        /// Maps three exact, case-sensitive status strings to relative image URIs. Any other value,
        /// null included, falls through and returns an empty BitmapImage with no source, so callers
        /// always get a non-null object.
        /// </summary>
        public static BitmapImage GetStatusImage(string imageStatus)
        {
            BitmapImage imageSource = new BitmapImage();
            if (imageStatus == "Unknown")
            {
                imageSource = new BitmapImage(new Uri(@"Images/16_Status_MarkerUnknown.png", UriKind.Relative));

                return imageSource;
            }
            else if (imageStatus == "Active")
            {
                imageSource = new BitmapImage(new Uri(@"Images/16_Status_StateOnline.png", UriKind.Relative));

                return imageSource;
            }
            else if (imageStatus == "Disabled")
            {
                imageSource = new BitmapImage(new Uri(@"Images/16_Status_StateOffline.png", UriKind.Relative));

                return imageSource;
            }

            return imageSource;
        }

        /// <summary>
        /// Does nothing when count display is switched off. Otherwise it finds the TextBlock named
        /// othersTextBlockName in a StackPanel header, takes Tag[1] as the base text and passes it
        /// to Function.StringDisplay together with a count suffix. For example, countItem 3 gives
        /// the suffix " (3)". A header of any other type leaves the text untouched.
        /// </summary>
        public static void SetTreeViewItemCount(TreeViewItem tvItem, int countItem, String othersTextBlockName)
        {
            if (!SystemSettings.IsDisplayCountTreeView)
                return;

            String nothing = string.Empty;

            try
            {
                if (tvItem != null)
                {
                    if (tvItem != null)
                    {
                        if (tvItem.Header is StackPanel)
                        {
                            StackPanel stackPnl = tvItem.Header as StackPanel;
                            // FindLogicalNode returns null when no child has this name, and Tag
                            // may not be an object array. In either case a later line throws, and
                            // the catch logs the error instead of letting it propagate.
                            TextBlock tbNothing = (TextBlock)LogicalTreeHelper.FindLogicalNode(stackPnl, othersTextBlockName);
                            nothing = ((object[])tvItem.Tag)[1].ToString();

                            tbNothing.Visibility = Visibility.Visible;
                            tbNothing.Text = Function.StringDisplay(nothing, " (" + countItem.ToString() + ")");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, ex.ToString(), "", ex.ToString());
            }
        }

        /// <summary>
        /// Picks the target TextBlock from the count setting. When counts are on, the text goes to
        /// "tbOthers" with an optional number suffix. When counts are off, it goes to
        /// "tbNothingName" with the name alone, so the header must contain whichever child the
        /// current setting needs.
        /// </summary>
        public static void SetTreeViewItemName(TreeViewItem tvItem, String itemNumber, String name, Boolean isNothing)
        {
            String nothing = string.Empty;

            try
            {
                if (SystemSettings.IsDisplayCountTreeView)
                {
                    if (tvItem != null)
                    {
                        if (tvItem != null)
                        {
                            if (tvItem.Header is StackPanel)
                            {
                                StackPanel stackPnl = tvItem.Header as StackPanel;
                                TextBlock tbNothing = (TextBlock)LogicalTreeHelper.FindLogicalNode(stackPnl, "tbOthers");

                                nothing = name;
                                isNothing = false;

                                tbNothing.Visibility = Visibility.Visible;
                                // An empty itemNumber leaves the bare name. For example, name
                                // "Sales" with itemNumber "4" gives "Sales (4)". A null itemNumber
                                // is not equal to String.Empty, so its ToString call throws and
                                // the exception is logged.
                                if (itemNumber == String.Empty)
                                    tbNothing.Text = nothing;
                                else
                                    tbNothing.Text = nothing + " (" + itemNumber.ToString() + ")";
                            }
                        }
                    }
                }
                else
                {
                    if (tvItem != null)
                    {
                        if (tvItem != null)
                        {
                            if (tvItem.Header is StackPanel)
                            {
                                StackPanel stackPnl = tvItem.Header as StackPanel;
                                // With counts off, the name is written to a different child than
                                // in the branch above, so each branch depends on its own named
                                // TextBlock being present.
                                TextBlock tbNothing = (TextBlock)LogicalTreeHelper.FindLogicalNode(stackPnl, "tbNothingName");

                                nothing = name;
                                isNothing = false;

                                tbNothing.Visibility = Visibility.Visible;
                                tbNothing.Text = nothing;
                            }
                        }
                    }
                }



            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, ex.ToString(), "", ex.ToString());
            }
        }

        /// <summary>
        /// Unlike SetTreeViewItemCount, this runs whatever the count display setting is. The first
        /// StringDisplay argument is the name followed by " (Total: ", and the second is the Tag[1]
        /// text of the item.
        /// </summary>
        public static void SetTreeViewItemTotal(TreeViewItem tvItem, string name, string othersTextBlockName)
        {

            String nothing = string.Empty;

            try
            {
                if (tvItem != null)
                {
                    if (tvItem != null)
                    {
                        if (tvItem.Header is StackPanel)
                        {
                            StackPanel stackPnl = tvItem.Header as StackPanel;
                            TextBlock tbNothing = (TextBlock)LogicalTreeHelper.FindLogicalNode(stackPnl, othersTextBlockName);
                            nothing = ((object[])tvItem.Tag)[1].ToString();

                            tbNothing.Visibility = Visibility.Visible;
                            tbNothing.Text = Function.StringDisplay(name + " (Total: ", nothing);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, ex.ToString(), "", ex.ToString());
            }
        }

        /// <summary>
        /// Writes straight into the "tbOthers" TextBlock without StringDisplay. For example, name
        /// "Floor" with itemNumber "12" gives "Floor ( Total: 12". Any failure, such as a missing
        /// child, is logged rather than thrown.
        /// </summary>
        public static void SetTreeViewItemTotalText(TreeViewItem tvItem, String name, String itemNumber, Boolean isNothing)
        {
            String nothing = string.Empty;

            try
            {
                if (tvItem != null)
                {
                    if (tvItem != null)
                    {
                        if (tvItem.Header is StackPanel)
                        {
                            StackPanel stackPnl = tvItem.Header as StackPanel;
                            TextBlock tbNothing = (TextBlock)LogicalTreeHelper.FindLogicalNode(stackPnl, "tbOthers");

                            nothing = itemNumber;
                            isNothing = false;

                            tbNothing.Visibility = Visibility.Visible;
                            tbNothing.Text = name + " ( Total: " + nothing;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, ex.ToString(), "", ex.ToString());
            }
        }

        /// <summary>
        /// Linear search using string.Equals, which is ordinal and case-sensitive, so "Abc" does
        /// not match "abc". An empty list returns false. The foreach casts each element to String,
        /// so a non-string element throws. The type argument does not affect the result.
        /// </summary>
        public static bool IsInArrayList(ArrayList array, string str, string type)
        {
            foreach (String item in array)
            {
                if (item.Equals(str))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Needs at least one ColumnDefinition, because indexing [0] throws otherwise. It places
        /// the localized label in column 0 at width 50 and a stretching TextBox in column 1. The
        /// same grid instance is returned, so the call can be chained.
        /// </summary>
        public static Grid AddReplaceNameControls(Grid grd)
        {
            grd.ColumnDefinitions[0].Width = new GridLength(50);

            TextBlock tbReplaceName = new TextBlock();
            tbReplaceName.Name = "TextReplaceName";
            tbReplaceName.Margin = new Thickness(5, 5, 0, 0);
            tbReplaceName.Height = 23;
            tbReplaceName.HorizontalAlignment = HorizontalAlignment.Left;
            tbReplaceName.VerticalAlignment = VerticalAlignment.Center;
            tbReplaceName.TextWrapping = TextWrapping.Wrap;
            tbReplaceName.Text = AppLib.lib.clsFuncs.PopulateMultilangual("*Replace Name");
            tbReplaceName.Visibility = Visibility.Visible;

            TextBox txtReplaceName = new TextBox();
            txtReplaceName.Name = "txtReplaceName";
            txtReplaceName.Margin = new Thickness(5, 5, 5, 5);
            txtReplaceName.Height = 23;
            txtReplaceName.HorizontalAlignment = HorizontalAlignment.Stretch;
            txtReplaceName.VerticalAlignment = VerticalAlignment.Center;
            txtReplaceName.Visibility = Visibility.Visible;

            Grid.SetColumn(tbReplaceName, 0);
            Grid.SetColumn(txtReplaceName, 1);

            grd.Children.Add(tbReplaceName);
            grd.Children.Add(txtReplaceName);

            return grd;
        }

        /// <summary>
        /// Shows a group item when its Tag[1] text contains the search text and collapses it
        /// otherwise. The match text is shown with a yellow background run. Only the first
        /// occurrence is highlighted. The TextBlock looked up is "tbItem", as created by
        /// CreateTreeViewItem.
        /// </summary>
        public static void SetGroupFoundStatus(TreeViewItem tvItem, Boolean foundHighlightedDvc, String name)
        {
            String headerName = ((object[])tvItem.Tag)[1].ToString();
            StackPanel stackPnl = tvItem.Header as StackPanel;
            CheckBox cbItem = (CheckBox)LogicalTreeHelper.FindLogicalNode(stackPnl, "CheckBoxItem");
            TextBlock tbItem = (TextBlock)LogicalTreeHelper.FindLogicalNode(stackPnl, "tbItem");

            if (foundHighlightedDvc)
            {
                String firstPart = string.Empty;
                String highlightPart = string.Empty;
                String finalPart = string.Empty;

                // Regex.Escape makes characters such as '.' or '(' in the search text match
                // literally. For example, header "Main Office" with name "off" splits into "Main
                // ", "Off" and "ice". An empty name matches at index 0 with length 0, so the whole
                // text lands in finalPart.
                Match match = Regex.Match(headerName, Regex.Escape(name), RegexOptions.IgnoreCase);
                if (match.Success)
                {
                    firstPart = headerName.Substring(0, match.Index);
                    highlightPart = match.Value;
                    finalPart = headerName.Substring(match.Index + match.Length);

                    tbItem.Inlines.Clear();
                    tbItem.Inlines.Add(new Run(firstPart));
                    tbItem.Inlines.Add(new Run(highlightPart) { Background = Brushes.Yellow });
                    tbItem.Inlines.Add(new Run(finalPart));

                    tvItem.IsExpanded = true;
                    tvItem.Visibility = Visibility.Visible;
                }
                else
                    tvItem.Visibility = Visibility.Collapsed;
            }
            else
                tvItem.Visibility = Visibility.Collapsed;

            // This runs after the match decision, so a checked item stays visible even when it did
            // not match. That keeps selected entries on screen during a search.
            if (cbItem != null)
            {
                if (cbItem.IsChecked == true)
                    tvItem.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Applies the same highlight, collapse and checked-override rules as SetGroupFoundStatus,
        /// to a sub-group item. The lookups use "CheckBoxItem" and "tbItem", so they only find
        /// children built by CreateTreeViewItem, not the "chkSelected" and "tbName" children from
        /// CreateHeaderPanel.
        /// </summary>
        public static void SetSubGroupFoundStatus(TreeViewItem tvItem, Boolean foundHighlightedDvc, String name)
        {
            String headerName = ((object[])tvItem.Tag)[1].ToString();
            StackPanel stackPnl = tvItem.Header as StackPanel;
            CheckBox cbItem = (CheckBox)LogicalTreeHelper.FindLogicalNode(stackPnl, "CheckBoxItem");
            TextBlock tbItem = (TextBlock)LogicalTreeHelper.FindLogicalNode(stackPnl, "tbItem");

            if (foundHighlightedDvc)
            {
                String firstPart = string.Empty;
                String highlightPart = string.Empty;
                String finalPart = string.Empty;

                Match match = Regex.Match(headerName, Regex.Escape(name), RegexOptions.IgnoreCase);
                if (match.Success)
                {
                    firstPart = headerName.Substring(0, match.Index);
                    highlightPart = match.Value;
                    finalPart = headerName.Substring(match.Index + match.Length);

                    tbItem.Inlines.Clear();
                    tbItem.Inlines.Add(new Run(firstPart));
                    tbItem.Inlines.Add(new Run(highlightPart) { Background = Brushes.Yellow });
                    tbItem.Inlines.Add(new Run(finalPart));

                    tvItem.IsExpanded = true;
                    tvItem.Visibility = Visibility.Visible;
                }
                else
                    tvItem.Visibility = Visibility.Collapsed;
            }
            else
                tvItem.Visibility = Visibility.Collapsed;

            if (cbItem != null)
            {
                if (cbItem.IsChecked == true)
                {
                    tvItem.Visibility = Visibility.Visible;
                }
            }

        }

        /// <summary>
        /// Collects only the children of each root item; the roots and any deeper levels are not
        /// included. Items without a "CheckBoxItem" child are left out of the result entirely. The
        /// method returns a new list and does not reorder the tree itself.
        /// </summary>
        public static List<TreeViewItem> SortTreeViewItems(TreeView treeView1)
        {
            // Checked items come first, then enabled unchecked items (sorted), then disabled items

            List<TreeViewItem> checkedList = new List<TreeViewItem>();
            // Enabled unchecked items go into the first list, and unchecked items whose checkbox
            // is disabled go into the second.
            List<TreeViewItem> uncheckedList1 = new List<TreeViewItem>();
            List<TreeViewItem> uncheckedList2 = new List<TreeViewItem>();

            foreach (TreeViewItem item in treeView1.Items)
            {
                foreach (TreeViewItem childitem in item.Items)
                {
                    StackPanel stackPnl = childitem.Header as StackPanel;
                    CheckBox cbItem = (CheckBox)LogicalTreeHelper.FindLogicalNode(stackPnl, "CheckBoxItem");

                    if (cbItem != null)
                    {
                        if (cbItem.IsChecked == true)
                            checkedList.Add(childitem);
                        else
                        {
                            if (cbItem.IsEnabled == true)
                                uncheckedList1.Add(childitem);
                            else
                                uncheckedList2.Add(childitem);
                        }
                    }
                }
            }

            List<TreeViewItem> allSortedList = new List<TreeViewItem>();
            foreach (TreeViewItem item in checkedList)
            {
                allSortedList.Add(item);
            }

            TvItemComparer vComparer = new TvItemComparer();
            // Only the enabled unchecked items are sorted, using TvItemComparer. Checked and
            // disabled items keep the order they had in the tree. List.Sort is not stable, so
            // items the comparer treats as equal may change order.
            uncheckedList1.Sort(vComparer);
            foreach (TreeViewItem item in uncheckedList1)
            {
                allSortedList.Add(item);
            }

            foreach (TreeViewItem item in uncheckedList2)
            {
                allSortedList.Add(item);
            }

            return allSortedList;

        }

        /// <summary>
        /// Uses the same highlight and collapse rules as the group methods. In addition, a checked
        /// device calls SetParentGroupFoundStatus with collgroup true. That makes its ancestor
        /// groups visible and expanded even when the search had collapsed them, so the checked
        /// device can be seen.
        /// </summary>
        public static void SetDeviceFoundStatus(TreeViewItem tvItem, TreeView treeView1, Boolean foundHighlightedDvc, String name)
        {
            String headerName = ((object[])tvItem.Tag)[1].ToString();
            StackPanel stackPnl = tvItem.Header as StackPanel;
            CheckBox cbItem = (CheckBox)LogicalTreeHelper.FindLogicalNode(stackPnl, "CheckBoxItem");
            TextBlock tbItem = (TextBlock)LogicalTreeHelper.FindLogicalNode(stackPnl, "tbItem");

            if (foundHighlightedDvc)
            {
                String firstPart = string.Empty;
                String highlightPart = string.Empty;
                String finalPart = string.Empty;

                Match match = Regex.Match(headerName, Regex.Escape(name), RegexOptions.IgnoreCase);
                if (match.Success)
                {
                    firstPart = headerName.Substring(0, match.Index);
                    highlightPart = match.Value;
                    finalPart = headerName.Substring(match.Index + match.Length);

                    tbItem.Inlines.Clear();
                    tbItem.Inlines.Add(new Run(firstPart));
                    tbItem.Inlines.Add(new Run(highlightPart) { Background = Brushes.Yellow });
                    tbItem.Inlines.Add(new Run(finalPart));

                    tvItem.IsExpanded = true;
                    tvItem.Visibility = Visibility.Visible;
                }
                else
                    tvItem.Visibility = Visibility.Collapsed;
            }
            else
                tvItem.Visibility = Visibility.Collapsed;

            if (cbItem != null && cbItem.IsChecked == true)
            {
                tvItem.Visibility = Visibility.Visible;
                SetParentGroupFoundStatus(tvItem, treeView1, true);
            }
        }

        /// <summary>
        /// Walks depth-first over every descendant of tviItem, but not tviItem itself. Each item is
        /// handled before its children, and every Tag must be an object array with at least two
        /// elements. A matching child under a parent that did not match stays hidden with its
        /// parent unless the child is checked.
        /// </summary>
        public static void SearchTreeViewItems(TreeViewItem tviItem, TreeView tree, String name)
        {
            foreach (TreeViewItem item in tviItem.Items)
            {
                // The pre-check upper-cases both strings, while the highlight uses regex
                // IgnoreCase, so both are case-insensitive. An empty name is contained in every
                // string, so every item counts as found.
                if (((object[])item.Tag)[1].ToString().ToUpper().Contains(name.ToUpper()))
                    SetDeviceFoundStatus(item, tree, true, name);
                else
                    SetDeviceFoundStatus(item, tree, false, name);

                SearchTreeViewItems(item, tree, name);
            }
        }

        /// <summary>
        /// A Tag[0] of "-1" is treated as having no parent and stops here. Otherwise it builds the
        /// ancestor ID chain, root first, and appends the item's own ID. For example, ID "7" whose
        /// parent is "3", where the lookup for "3" returns "", gives ["3","7"]. Only
        /// treeView1.Items[0] is searched, so the tree needs at least one root item.
        /// </summary>
        public static void SetParentGroupFoundStatus(TreeViewItem tvItem, TreeView treeView1, Boolean collgroup)
        {
            if (((object[])tvItem.Tag)[0].ToString() == "-1")
                return;

            ArrayList nameArrayB4Sort = new ArrayList();
            AddPathToArrayList(nameArrayB4Sort, ((object[])tvItem.Tag)[0].ToString());
            nameArrayB4Sort.Add(((object[])tvItem.Tag)[0].ToString());

            ExpandParent(nameArrayB4Sort, (TreeViewItem)treeView1.Items[0], collgroup);
        }

        /// <summary>
        /// Makes one ParentID lookup per level and stops at an empty ID or an empty result. Because
        /// the method recurses before calling Add, the list ends up ordered from the top ancestor
        /// down to the direct parent.
        /// </summary>
        public static void AddPathToArrayList(ArrayList arrayList, String ID)
        {
            if (ID != string.Empty)
            {
                String nameOfDepatmentB4Sort = AppLib.lib.clsSQL.Department_GetSingleRecord(ID, "ParentID");
                
                if (nameOfDepatmentB4Sort != "")
                {
                    AddPathToArrayList(arrayList, nameOfDepatmentB4Sort);
                    arrayList.Add(nameOfDepatmentB4Sort);
                }
            }
        }

        /// <summary>
        /// Returns from this level at the first child whose Tag[3] is not "Level1", so any Level1
        /// children after it are never checked. A child whose Tag[0] is in the list is expanded
        /// along with the current node, is made visible when collgroup is true, and is then
        /// searched in turn.
        /// </summary>
        public static void ExpandParent(ArrayList nameArrayB4Sort, TreeViewItem tviItemWholeTree, Boolean collgroup)
        {
            foreach (TreeViewItem tviTemp in tviItemWholeTree.Items)
            {
                if (((object[])tviTemp.Tag)[3].ToString() != "Level1")
                    return;
                else
                {
                    if (IsInArrayList(nameArrayB4Sort, ((object[])tviTemp.Tag)[0].ToString(), ((object[])tviTemp.Tag)[3].ToString()))
                    {
                        if (collgroup)
                            tviTemp.Visibility = Visibility.Visible;
                        tviItemWholeTree.IsExpanded = true;
                        tviTemp.IsExpanded = true;
                        ExpandParent(nameArrayB4Sort, tviTemp, collgroup);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the header children in this order: optional checkbox "CheckBoxItem", colour
        /// ellipse, icon, TextBlock "tbItem", and a collapsed TextBox "txtItem" capped at 45
        /// characters. The search and status methods look these children up by name. The Tag is
        /// left unset, so the caller must assign the object array before using those methods.
        /// </summary>
        public static TreeViewItem CreateTreeViewItem(String headerText, String imagePath, String colorCode, Boolean wisAdd, Boolean wisChecked)
        {
            TreeViewItem tvItem = new TreeViewItem();

            StackPanel stackPnl = new StackPanel();
            stackPnl.Orientation = Orientation.Horizontal;
            stackPnl.Height = 25;

            if (wisAdd)
            {
                CheckBox cbItem = new CheckBox();
                cbItem.Name = "CheckBoxItem";
                cbItem.Margin = new Thickness(5, 0, 0, 0);
                cbItem.Focusable = false;
                cbItem.Width = 16;
                cbItem.Height = 16;
                cbItem.VerticalAlignment = VerticalAlignment.Center;
                cbItem.IsChecked = wisChecked;
                stackPnl.Children.Add(cbItem);
            }

            if (colorCode != string.Empty)
            {
                Ellipse ellipse = new Ellipse();
                ellipse.Name = "Ellipse";
                ellipse.Height = 12;
                ellipse.Width = 12;
                ellipse.Margin = new Thickness(5, 0, 0, 0);
                // BrushConverter accepts named colours or hex strings such as "#FF0000". A string
                // it cannot parse throws here, and nothing in this method catches it.
                ellipse.Fill = (SolidColorBrush)new BrushConverter().ConvertFromString(colorCode);
                stackPnl.Children.Add(ellipse);
            }

            if (imagePath != string.Empty)
            {
                System.Windows.Controls.Image img = new Image();
                img.Name = "TreeViewImage";
                img.Margin = new Thickness(5, 0, 0, 0);
                img.Width = 16;
                img.Height = 16;
                img.VerticalAlignment = VerticalAlignment.Center;
                // The Uri(string) constructor without a UriKind needs an absolute path, so a
                // relative image path throws UriFormatException. This differs from GetStatusImage,
                // which uses relative URIs.
                img.Source = new BitmapImage(new Uri(imagePath));
                stackPnl.Children.Add(img);
            }

            TextBlock tbItem = new TextBlock();
            tbItem.Name = "tbItem";
            tbItem.Visibility = Visibility.Visible;
            tbItem.Margin = new Thickness(5, 0, 5, 0);
            tbItem.VerticalAlignment = VerticalAlignment.Center;
            tbItem.Background = null;
            tbItem.Text = headerText;
            
            TextBox tbRow = new TextBox();
            tbRow.Name = "txtItem";
            tbRow.Visibility = Visibility.Collapsed;
            tbRow.Margin = new Thickness(5, 0, 5, 0);
            tbRow.VerticalAlignment = VerticalAlignment.Center;
            tbRow.Background = null;
            tbRow.BorderThickness = new Thickness(1);
            tbRow.MaxLength = 45;
            tbRow.Text = headerText;

            stackPnl.Children.Add(tbItem);
            stackPnl.Children.Add(tbRow);

            tvItem.Header = stackPnl;

            return tvItem;
        }

        /// <summary>
        /// Builds the same layout as CreateTreeViewItem but returns only the panel and names its
        /// children "chkSelected", "ellipse" and "tbName". The lookups for "CheckBoxItem" and
        /// "tbItem" in this class therefore find nothing in panels built here.
        /// </summary>
        public static StackPanel CreateHeaderPanel(String nameStr, String imagePath, String colorCode, Boolean wisAdd, bool wisChecked)
        {
            StackPanel stpPnl = new StackPanel();
            stpPnl.Name = "stpPnl";
            stpPnl.Orientation = Orientation.Horizontal;
            stpPnl.Height = 25;

            if (wisAdd)
            {
                CheckBox chkSelected = new CheckBox();
                chkSelected.Name = "chkSelected";
                chkSelected.VerticalAlignment = VerticalAlignment.Center;
                chkSelected.Margin = new Thickness(5, 0, 0, 0);
                chkSelected.Focusable = false;
                chkSelected.Width = 16;
                chkSelected.Height = 16;
                chkSelected.IsChecked = wisChecked;
                stpPnl.Children.Add(chkSelected);
            }

            if (colorCode != string.Empty)
            {
                Ellipse ellipse = new Ellipse();
                ellipse.Name = "ellipse";
                ellipse.Height = 12;
                ellipse.Width = 12;
                ellipse.Margin = new Thickness(5, 0, 0, 0);
                ellipse.Fill = (SolidColorBrush)new BrushConverter().ConvertFromString(colorCode);
                stpPnl.Children.Add(ellipse);
            }

            if (imagePath != string.Empty)
            {
                Image img = new Image();
                img.Name = "TreeViewImage";
                img.VerticalAlignment = VerticalAlignment.Center;
                img.Margin = new Thickness(5, 0, 0, 0);
                img.Width = 16;
                img.Height = 16;
                // As in CreateTreeViewItem, imagePath must be an absolute URI or the Uri
                // constructor throws.
                img.Source = new BitmapImage(new Uri(imagePath));
                stpPnl.Children.Add(img);
            }

            TextBlock tbName = new TextBlock();
            tbName.Name = "tbName";
            tbName.Visibility = Visibility.Visible;
            tbName.Margin = new Thickness(5, 0, 5, 0);
            tbName.VerticalAlignment = VerticalAlignment.Center;
            tbName.Background = null;
            tbName.Text = nameStr;
            stpPnl.Children.Add(tbName);

            TextBox tbRow = new TextBox();
            tbRow.Name = "txtItem";
            tbRow.Visibility = Visibility.Collapsed;
            tbRow.Margin = new Thickness(5, 0, 5, 0);
            tbRow.VerticalAlignment = VerticalAlignment.Center;
            tbRow.Background = null;
            tbRow.BorderThickness = new Thickness(1);
            tbRow.MaxLength = 45;
            tbRow.Text = nameStr;
            stpPnl.Children.Add(tbRow);

            return stpPnl;
        }

    }
}
