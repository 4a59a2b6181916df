/*
 * Builds and queries the headers of WPF TreeView items and keeps their checkboxes consistent. Each
 * builder returns a horizontal StackPanel that can hold a CheckBox, an Image and text controls.
 * The lookup, naming and checking methods later find those controls by type inside item.Header, so
 * they depend on the header being that StackPanel. Items are also expected to carry an object[] in
 * Tag: index 0 is matched against codes and tags, index 1 against a name, and index 3 against a
 * parent value. A separate helper sorts a DataTable by one string column.
 */
using AppLib.lib;
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Ingress.Modules
{
    internal partial class TreeViewHelper
    {
        #region AddAccess

        /// <summary>
        /// Builds a 25-pixel-high header from an optional CheckBox, a 15x15 image and a TextBlock
        /// coloured with clr. When IsCheck is true, the box is added before the image so it sits
        /// leftmost, starts unchecked and takes IsEnable. The text is held in a TextBlock rather
        /// than a TextBox. As a result, GetHeaderText, GetUniqueName and FindItemByText ignore this
        /// header's text, while GetHeaderTextBlock finds it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StackPanel CreateAddAccessHeader(string Pic, string str, bool IsCheck, bool IsEnable, Brush clr)
        {
            StackPanel stk = new StackPanel();
            stk.Name = "QqO1P9I1jOr";
            stk.Orientation = Orientation.Horizontal;

            stk.Height = 25;

            Image img = new Image();
            img.Name = "ME51Ps8urUh";
            img.Margin = new Thickness(5, 0, 0, 0);
            img.Width = 15;
            img.Height = 15;
            img.VerticalAlignment = VerticalAlignment.Center;
            // new Uri(Pic) with no UriKind needs an absolute URI, so a relative or empty Pic
            // throws UriFormatException here. Unlike the other builders, this one never skips the
            // image.
            img.Source = new BitmapImage(new Uri(Pic));

            TextBlock tb = new TextBlock();
            tb.Name = "iYE1P3ple4Q";
            tb.Margin = new Thickness(5, 0, 5, 0);
            tb.VerticalAlignment = VerticalAlignment.Center;
            tb.Background = null;
            tb.Foreground = clr;
            // Hit testing is off, so mouse clicks on the label pass through to the elements
            // beneath it.
            tb.IsHitTestVisible = false;
            tb.Text = str;

            if (IsCheck == true)
            {
                CheckBox cb = new CheckBox();
                cb.VerticalAlignment = VerticalAlignment.Center;
                cb.HorizontalAlignment = HorizontalAlignment.Left;
                cb.Margin = new Thickness(5, 0, 0, 0);
                cb.Name = "INk1PYEWjE2";
                cb.IsChecked = false;
                cb.IsEnabled = IsEnable;
                stk.Children.Add(cb);
            }

            stk.Children.Add(img);
            stk.Children.Add(tb);

            return stk;
        }
        #endregion

        #region EditAccess
        /// <summary>
        /// Builds an editable header: an optional checkbox preset to IsChecked, an optional 16x16
        /// image, then a visible TextBlock and a collapsed TextBox that both start with txt.
        /// Callers switch between display and edit by swapping the two Visibility values. Helpers
        /// that read text by type, such as GetHeaderText and GetUniqueName, read the TextBox even
        /// while it is hidden.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StackPanel CreateEditAccessHeader(string txt, string Pic, bool IsCheck, bool IsChecked)
        {
            StackPanel stk = new StackPanel();
            stk.Name = "r9x1P3QeFIq";
            stk.Orientation = Orientation.Horizontal;

            stk.Height = 25;

            if (IsCheck)
            {
                CheckBox cb = new CheckBox();
                cb.Name = "mXR1PCMdleH";
                cb.VerticalAlignment = VerticalAlignment.Center;
                cb.Margin = new Thickness(5, 0, 0, 0);
                cb.Focusable = false;
                cb.Width = 16;
                cb.Height = 16;
                cb.IsChecked = IsChecked;
                stk.Children.Add(cb);
            }

            // Only the empty string skips the image. A null Pic passes this test and makes new Uri
            // throw ArgumentNullException.
            if (Pic != String.Empty)
            {
                Image img = new Image();
                img.Name = "O6E1Pw2eCd3";
                img.VerticalAlignment = VerticalAlignment.Center;
                img.Margin = new Thickness(5, 0, 0, 0);
                img.Width = 16;
                img.Height = 16;
                img.Source = new BitmapImage(new Uri(Pic));
                stk.Children.Add(img);
            }

            TextBlock tb = new TextBlock();
            tb.Name = "GgI1Pu1e3K6";
            tb.Visibility = Visibility.Visible;
            tb.Margin = new Thickness(5, 0, 5, 0);
            tb.VerticalAlignment = VerticalAlignment.Center;
            tb.Background = null;
            tb.Text = txt;
            stk.Children.Add(tb);

            TextBox tbEdit = new TextBox();
            tbEdit.Name = "CmX1PvYhoSN";
            tbEdit.Visibility = Visibility.Collapsed;
            tbEdit.Margin = new Thickness(5, 0, 5, 0);
            tbEdit.VerticalAlignment = VerticalAlignment.Center;
            tbEdit.Background = null;
            tbEdit.BorderThickness = new Thickness(1);
            // MaxLength limits only what the user types. A longer txt assigned through Text is
            // kept whole.
            tbEdit.MaxLength = 45;
            tbEdit.Text = txt;
            stk.Children.Add(tbEdit);

            return stk;
        }
        #endregion

        #region AccessGroup
        /// <summary>
        /// Builds an access-group header. Called with just a name, for example
        /// CreateAccessGroupHeader("Admins"), it gives an enabled, checked box, no image and the
        /// text "Admins". The text sits in a borderless, transparent TextBox that ignores the
        /// mouse, so it looks like a label but is still found by the TextBox-based helpers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StackPanel CreateAccessGroupHeader(string txtDisplay, string Pic = "", bool IsCheckBox = true, bool IsEnabled = true, bool IsChecked = true)
        {
            StackPanel stk = new StackPanel();
            stk.Name = "ddE1P02TWcl";
            stk.Orientation = Orientation.Horizontal;

            stk.Height = 25;
            if (IsCheckBox)
            {
                CheckBox cbox = new CheckBox();
                cbox.VerticalAlignment = VerticalAlignment.Center;
                cbox.HorizontalAlignment = HorizontalAlignment.Left;
                cbox.Margin = new Thickness(5, 0, 5, 0);
                cbox.Name = "OZG1PnLPRDK";
                // A disabled box is forced unchecked whatever IsChecked says. This matches
                // SetChildrenChecked, which also keeps disabled boxes false.
                if (IsEnabled)
                    cbox.IsChecked = IsChecked;
                else
                    cbox.IsChecked = false;
                cbox.IsEnabled = IsEnabled;
                stk.Children.Add(cbox);
            }
            // Only the empty string skips the image; a null Pic reaches new Uri and throws.
            if (Pic != String.Empty)
            {
                Image img1 = new Image();
                img1.Name = "PIy1PkP6SUF";
                img1.Width = 15;
                img1.Height = 15;
                img1.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                img1.Source = new BitmapImage(new Uri(Pic));
                stk.Children.Add(img1);
            }

            TextBox tb = new TextBox();
            tb.Name = "ebu1PO1Cgjm";
            tb.Margin = new Thickness(5, 0, 5, 0);
            tb.VerticalAlignment = VerticalAlignment.Center;
            tb.Background = null;
            tb.IsHitTestVisible = false;
            tb.BorderThickness = new Thickness(0);
            tb.Text = txtDisplay;
            stk.Children.Add(tb);



            return stk;
        }
        #endregion

        #region Header

        /// <summary>
        /// Returns true at once when val equals the item's own Tag[1], compared by ordinal,
        /// case-sensitive string equality. Otherwise it passes val and Tag[0] to the clsSQL
        /// department check and returns that answer. It throws if Tag is not an object[] of at
        /// least two elements.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DepartmentNameExists(string val, TreeViewItem tree)
        {
            if (((object[])tree.Tag)[1].ToString() == val)
                return true;
            else
                return AppLib.lib.clsSQL.Department_CheckDepartmentExisted_SameLevel(val, ((object[])tree.Tag)[0].ToString());
        }
        /// <summary>
        /// Searches every descendant of p, depth first, for the exact instance MyCaller; p itself
        /// is never compared. The recursive call comes before the direct test, so a match deep in
        /// an earlier child's subtree ends the search before later siblings are visited. The
        /// foreach cast throws InvalidCastException if any item is not a TreeViewItem.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ContainsItem(TreeViewItem p, TreeViewItem MyCaller)
        {
            bool returnvalue = false;
            foreach (TreeViewItem item in p.Items)
            {
                if (ContainsItem(item, MyCaller))
                {
                    returnvalue = true;
                    break;
                }
                if (item == MyCaller)
                {
                    returnvalue = true;
                    break;
                }
            }

            return returnvalue;
        }
        /// <summary>
        /// Counts the TreeViewItem ancestors in the visual tree between child and the nearest
        /// TreeView. For example, an element inside a root item's header gives 1, and an element
        /// inside that item's child gives 2. Passing a root TreeViewItem itself gives 0, because
        /// counting starts at its parent. Null gives 0. An element not yet connected to a TreeView
        /// counts its TreeViewItem ancestors up to the top of its visual tree.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetTreeLevel(DependencyObject child)
        { //get the parent node
            int level = 0;
            if (child != null)
            {
                DependencyObject parentObject = VisualTreeHelper.GetParent(child);
                // check if the parent matches the type we're looking for
                while (!(parentObject is TreeView) && parentObject != null)
                {
                    if (parentObject is TreeViewItem)
                        level++;
                    parentObject = VisualTreeHelper.GetParent(parentObject);
                }
            }
            return level;
        }

        /// <summary>
        /// Returns txtDepartment, or a name of the form name_copy_k_, that differs from every
        /// TextBox text in p's direct children after trimming; the input itself is not trimmed. The
        /// first loop collects the texts and renames on any match as it goes. A later text can
        /// still equal the new candidate, so the while loop rescans until a whole pass finds no
        /// match. For siblings "A_copy_1_" and "A", input "A" becomes "A_copy_1_" in the first
        /// loop, then "A_copy_2_" on the rescan.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetUniqueTrimmedName(string txtDepartment, TreeViewItem p)
        {
            ArrayList arr = new ArrayList();
            string name = txtDepartment;
            int k = 1;
            bool b_restart = true;
            foreach (TreeViewItem item in p.Items)
            {
                if (item.Header is StackPanel)
                {
                    StackPanel sp = item.Header as StackPanel;
                    foreach (var t2 in sp.Children)
                    {
                        if (t2 is TextBox)
                        {
                            var tb = t2 as TextBox;
                            arr.Add(tb.Text.Trim());
                            if (tb.Text.Trim() == txtDepartment)
                            {
                                // The suffix is always built from the original name, so repeated
                                // clashes give A_copy_2_ rather than A_copy_1__copy_1_. k only
                                // grows, so no number is offered twice.
                                txtDepartment = name + "_copy_" + k.ToString() + "_";
                                k++;
                            }
                        }
                    }
                }
            }

            // A pass does not stop at a match; it keeps comparing the new candidate with the rest
            // of the list, and any match forces another full pass.
            while (b_restart)
            {
                b_restart = false;
                foreach (string val in arr)
                {
                    if (txtDepartment == val)
                    {
                        txtDepartment = name + "_copy_" + k.ToString() + "_";
                        k++;
                        b_restart = true;
                    }
                }
            }
            return txtDepartment;
        }

        /// <summary>
        /// Works the same way as GetUniqueTrimmedName but compares sibling texts untrimmed. Here "
        /// A" and "A" count as different names, so "A" would be returned unchanged beside a sibling
        /// " A".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetUniqueName(string txtDepartment, TreeViewItem p)
        {
            ArrayList arr = new ArrayList();
            string name = txtDepartment;
            int k = 1;
            bool b_restart = true;
            foreach (TreeViewItem item in p.Items)
            {
                if (item.Header is StackPanel)
                {
                    StackPanel sp = item.Header as StackPanel;
                    foreach (var t2 in sp.Children)
                    {
                        if (t2 is TextBox)
                        {
                            var tb = t2 as TextBox;
                            arr.Add(tb.Text);
                            if (tb.Text == txtDepartment)
                            {
                                txtDepartment = name + "_copy_" + k.ToString() + "_";
                                k++;
                            }
                        }
                    }
                }
            }

            while (b_restart)
            {
                b_restart = false;
                foreach (string val in arr)
                {
                    if (txtDepartment == val)
                    {
                        txtDepartment = name + "_copy_" + k.ToString() + "_";
                        k++;
                        b_restart = true;
                    }
                }
            }
            return txtDepartment;
        }

        /// <summary>
        /// Selects and returns the first direct child of p whose Tag[0] string equals tag exactly;
        /// a null p gives null. Any exception ends the whole search and returns null. Causes
        /// include a non-TreeViewItem child, a Tag that is not an object[], or a null Tag[0]. A
        /// malformed child therefore hides every match after it instead of being skipped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TreeViewItem SelectChildByTag(TreeViewItem p, string tag)
        {
            try
            {
                if (p == null)
                    return null;
                foreach (var t in p.Items)
                {
                    TreeViewItem child = t as TreeViewItem;
                    if (((object[])child.Tag)[0].ToString().Equals(tag))
                    {
                        child.IsSelected = true;
                        return child;
                    }
                }
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Searches the collection depth first for the first item whose header holds a TextBox with
        /// text equal to tag. Despite the parameter name, it compares displayed text, not Tag. The
        /// match is selected and expanded. Each ancestor is expanded as the recursion returns, so
        /// the match ends up visible. Exceptions are not caught; an item that is not a TreeViewItem
        /// throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TreeViewItem FindItemByText(ItemCollection p, string tag)
        {
            if (p == null)
                return null;
            foreach (TreeViewItem child in p)
            {
                if (child.Header is StackPanel)
                {
                    StackPanel sp = child.Header as StackPanel;
                    foreach (var t2 in sp.Children)
                    {
                        if (t2 is TextBox)
                        {
                            var tb = t2 as TextBox;
                            if (tb.Text.Equals(tag))
                            {
                                child.IsSelected = true;
                                child.IsExpanded = true;
                                return child;
                            }
                        }
                    }
                }

                // An item's own subtree is searched before its next sibling, so a match in an
                // earlier branch wins over a later sibling's header.
                if (child.Items != null)
                {
                    TreeViewItem ans = FindItemByText(child.Items, tag);
                    if (ans != null)
                    {
                        child.IsExpanded = true;
                        return ans;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Among p's direct children, selects each one whose Tag[3] equals p2's Tag[3] and whose
        /// Tag[0] equals tag. It does not stop at the first match. A TreeView keeps one selected
        /// item, so the last match selected stays selected. An exception stops the scan silently
        /// and leaves earlier selections in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SelectSiblingByTag(TreeViewItem p, TreeViewItem p2, string tag)
        {
            try
            {
                foreach (var t in p.Items)
                {
                    TreeViewItem child = t as TreeViewItem;
                    if (((object[])child.Tag)[3].ToString().Equals(((object[])p2.Tag)[3].ToString()))
                    {
                        if (((object[])child.Tag)[0].ToString().Equals(tag))
                        {
                            child.IsSelected = true;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Works like SelectSiblingByTag but compares Tag[3] with the string parentDepartment
        /// instead of reading it from another item.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SelectChildByParentAndTag(TreeViewItem p, string parentDepartment, string tag)
        {
            try
            {
                foreach (var t in p.Items)
                {
                    TreeViewItem child = t as TreeViewItem;
                    if (((object[])child.Tag)[3].ToString().Equals(parentDepartment))
                    {
                        if (((object[])child.Tag)[0].ToString().Equals(tag))
                        {
                            child.IsSelected = true;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Selects every direct child whose Tag[0] equals tag; with several matches, the last one
        /// stays selected. Only Tag[0] is compared, so children that share a code under different
        /// parents all match.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SelectChildrenByTag(TreeViewItem p, string tag)
        {
            try
            {
                foreach (var t in p.Items)
                {
                    TreeViewItem child = t as TreeViewItem;
                    if (((object[])child.Tag)[0].ToString().Equals(tag))
                    {
                        child.IsSelected = true;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the first CheckBox in the item's header. It returns null when there is none, or
        /// when Header is not a StackPanel; in that case the null sp throws inside the try and the
        /// catch returns null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CheckBox GetHeaderCheckBox(TreeViewItem child)
        {
            try
            {
                StackPanel sp = child.Header as StackPanel;
                foreach (var t in sp.Children)
                {
                    if (t is CheckBox)
                    {
                        return t as CheckBox;
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the first TextBlock in the header, or null. Headers from CreateAccessGroupHeader
        /// hold only a TextBox, so they give null here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TextBlock GetHeaderTextBlock(TreeViewItem child)
        {
            try
            {
                StackPanel sp = child.Header as StackPanel;
                foreach (var t in sp.Children)
                {
                    if (t is TextBlock)
                    {
                        return t as TextBlock;
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the text of the first TextBox in the header, or "" when there is none or the
        /// header is not a StackPanel. For CreateEditAccessHeader headers this is the collapsed
        /// edit box, which can differ from the visible TextBlock once edited.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetHeaderText(TreeViewItem p)
        {
            try
            {
                StackPanel sp1 = p.Header as StackPanel;
                foreach (var t2 in sp1.Children)
                {
                    if (t2 is TextBox)
                    {
                        var tb = t2 as TextBox;
                        return tb.Text;
                    }
                }
            }
            catch { }
            return "";
        }
        #endregion

        #region CHECKING
        /// <summary>
        /// Sets every descendant's checkboxes to IsChecked, recursing through the whole subtree;
        /// p's own box is left alone. Disabled boxes are always set to false, which keeps the rule
        /// from CreateAccessGroupHeader. There is no try/catch, so a descendant whose header is not
        /// a StackPanel throws NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetChildrenChecked(TreeViewItem p, bool IsChecked)
        {
            foreach (TreeViewItem item in p.Items)
            {
                StackPanel sp = item.Header as StackPanel;
                foreach (var t in sp.Children)
                {
                    if (t is CheckBox)
                    {
                        var c = t as CheckBox;
                        c.IsChecked = (c.IsEnabled == false) ? false : IsChecked;
                    }
                }
                SetChildrenChecked(item, IsChecked);
            }
        }

        /// <summary>
        /// Recomputes the checkbox of item's parent, then passes the change up through
        /// SelectAllOrNot. Other siblings count as not all checked only if an enabled box is not
        /// true. For item itself the test is inverted: the parent is checked only when item's box
        /// is currently not true. With siblings A checked and B (item) unchecked, the parent
        /// becomes checked; if B is checked, the parent is cleared.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateParentChecked(TreeViewItem item)
        {
            TreeViewItem p = item.Parent as TreeViewItem;
            bool b_selectAll = true;
            if (p != null)
            {
                foreach (TreeViewItem child in p.Items)
                {
                    if (child != item)
                    {
                        StackPanel sp_child = child.Header as StackPanel;
                        foreach (var t2 in sp_child.Children)
                        {
                            if (t2 is CheckBox)
                            {
                                var cb_child = t2 as CheckBox;
                                if (cb_child.IsEnabled && cb_child.IsChecked != true)
                                {
                                    b_selectAll = false;
                                    // break leaves only the header loop; the outer loop keeps
                                    // going, but b_selectAll cannot turn true again.
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        StackPanel sp_child = child.Header as StackPanel;
                        foreach (var t2 in sp_child.Children)
                        {
                            if (t2 is CheckBox)
                            {
                                var cb_child = t2 as CheckBox;
                                if (cb_child.IsChecked == true)
                                {
                                    b_selectAll = false;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (b_selectAll)
                {
                    StackPanel sp_1 = p.Header as StackPanel;
                    foreach (var t2 in sp_1.Children)
                    {
                        if (t2 is CheckBox)
                        {
                            var cb = t2 as CheckBox;
                            cb.IsChecked = true;
                        }
                    }
                }
                else
                {
                    StackPanel sp_1 = p.Header as StackPanel;
                    foreach (var t2 in sp_1.Children)
                    {
                        if (t2 is CheckBox)
                        {
                            var cb = t2 as CheckBox;
                            cb.IsChecked = false;
                        }
                    }
                }


                // From the parent up, ordinary SelectAllOrNot rules apply: each level's box is
                // checked only when every enabled box among its children is true.
                SelectAllOrNot(p);
            }

        }

        /// <summary>
        /// Sets child's own box to checked when every enabled box among its direct children is
        /// true, otherwise to unchecked. A childless item ends up checked. It looks only one level
        /// down and does not pass the result up to the parents.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateItemChecked(TreeViewItem child)
        {
            bool b_selectAll = true;
            foreach (TreeViewItem item in child.Items)
            {
                StackPanel sp = item.Header as StackPanel;
                foreach (var t2 in sp.Children)
                {
                    if (t2 is CheckBox)
                    {
                        var cb_child = t2 as CheckBox;
                        if (cb_child.IsChecked != true && cb_child.IsEnabled == true)
                        {
                            b_selectAll = false;
                            break;
                        }
                    }
                }
            }

            if (b_selectAll)
            {
                StackPanel sp_1 = child.Header as StackPanel;
                foreach (var t2 in sp_1.Children)
                {
                    if (t2 is CheckBox)
                    {
                        var cb = t2 as CheckBox;
                        cb.IsChecked = true;
                    }
                }
            }
            else
            {
                StackPanel sp_1 = child.Header as StackPanel;
                foreach (var t2 in sp_1.Children)
                {
                    if (t2 is CheckBox)
                    {
                        var cb = t2 as CheckBox;
                        cb.IsChecked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the box of item's parent to checked when every enabled box among that parent's
        /// children, item included, is true, and to unchecked otherwise. It then repeats from the
        /// parent. It stops when the Parent of the current item is not a TreeViewItem, as for an
        /// item placed directly in the TreeView. Disabled boxes are ignored, so a group of only
        /// disabled children checks its parent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SelectAllOrNot(TreeViewItem item)
        {
            TreeViewItem p = item.Parent as TreeViewItem;
            bool b_selectAll = true;
            if (p != null)
            {
                foreach (TreeViewItem child in p.Items)
                {
                    StackPanel sp_child = child.Header as StackPanel;
                    foreach (var t2 in sp_child.Children)
                    {
                        if (t2 is CheckBox)
                        {
                            var cb_child = t2 as CheckBox;
                            if (cb_child.IsChecked != true && cb_child.IsEnabled == true)
                            {
                                b_selectAll = false;
                                break;
                            }
                        }
                    }
                }

                if (b_selectAll)
                {
                    StackPanel sp_1 = p.Header as StackPanel;
                    foreach (var t2 in sp_1.Children)
                    {
                        if (t2 is CheckBox)
                        {
                            var cb = t2 as CheckBox;
                            cb.IsChecked = true;
                        }
                    }
                }
                else
                {
                    StackPanel sp_1 = p.Header as StackPanel;
                    foreach (var t2 in sp_1.Children)
                    {
                        if (t2 is CheckBox)
                        {
                            var cb = t2 as CheckBox;
                            cb.IsChecked = false;
                        }
                    }
                }

                SelectAllOrNot(p);
            }

        }
        /// <summary>
        /// Flips every checkbox in the header. Unchecked and indeterminate (null) both become true;
        /// only true becomes false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ToggleChecked(TreeViewItem c)
        {
            StackPanel sp = c.Header as StackPanel;
            foreach (var t in sp.Children)
            {
                if (t is CheckBox)
                {
                    var cb = t as CheckBox;
                    if (cb.IsChecked == true)
                        cb.IsChecked = false;
                    else
                        cb.IsChecked = true;
                }
            }
        }
        /// <summary>
        /// Requires the tree's first item to be a TreeViewItem; an empty tree throws when Items[0]
        /// is read. Each first-level child whose Tag[0] matches DepartmentCode is flipped, and
        /// SelectAll_1 then flips each of its descendants one by one. A mixed subtree is inverted
        /// rather than made uniform. The root's own Tag is never compared.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ToggleDepartment(int DepartmentCode, TreeView access_group_tree)
        {
            TreeViewItem thisroot = access_group_tree.Items[0] as TreeViewItem;
            foreach (TreeViewItem c in thisroot.Items)
            {
                if (((object[])c.Tag)[0].ToString() == DepartmentCode.ToString())
                {
                    ToggleChecked(c);
                    SelectAll_1(c);
                }
                // This runs for every first-level child, matching or not. Any deeper item whose
                // Tag[0] matches the code is flipped on its own, without its descendants.
                SelectAll_2(DepartmentCode, c);
            }
        }
        /// <summary>
        /// Returns true unless some descendant at any depth has a box that is explicitly false.
        /// Indeterminate (null) boxes pass, and disabled boxes count, unlike in UpdateItemChecked.
        /// A childless item gives true. The result is the same as SelectAllAblout(child).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool AreAllChildrenChecked(TreeViewItem child)
        {
            foreach (TreeViewItem item in child.Items)
            {
                StackPanel sp = item.Header as StackPanel;
                foreach (var t2 in sp.Children)
                {
                    if (t2 is CheckBox)
                    {
                        var cb_child = t2 as CheckBox;
                        if (cb_child.IsChecked == false)
                        {
                            return false;
                        }
                    }
                }

                if (!SelectAllAblout(item))
                {
                    return false;
                }

            }
            return true;
        }
        /// <summary>
        /// Walks item's subtree depth first and returns false at the first checkbox whose IsChecked
        /// is false. Null passes, and item's own box is not examined.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SelectAllAblout(TreeViewItem item)
        {
            foreach (TreeViewItem child in item.Items)
            {
                StackPanel sp = child.Header as StackPanel;
                foreach (var t2 in sp.Children)
                {
                    if (t2 is CheckBox)
                    {
                        var cb_child = t2 as CheckBox;
                        if (cb_child.IsChecked == false)
                        {
                            return false;
                        }
                    }
                }

                if (!SelectAllAblout(child))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Flips each descendant of c on its own, so the subtree's states are inverted rather than
        /// set to one value. c's own box is not touched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SelectAll_1(TreeViewItem c)
        {
            foreach (TreeViewItem child in c.Items)
            {
                ToggleChecked(child);
                SelectAll_1(child);
            }
        }
        /// <summary>
        /// Flips every descendant of c whose Tag[0] string equals the code. The recursion continues
        /// below a match, so nested matches are flipped too. c itself is never compared.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SelectAll_2(int DepartmentCode, TreeViewItem c)
        {
            foreach (TreeViewItem child in c.Items)
            {
                if (((object[])child.Tag)[0].ToString() == DepartmentCode.ToString())
                {
                    ToggleChecked(child);
                }
                SelectAll_2(DepartmentCode, child);
            }
        }
        #endregion




        #region DataSorted
        /// <summary>
        /// Returns a copy of tblData named "tblRevised", with its rows ordered by the string column
        /// sSortBy using Ingress.lib's AlphanumComparator. The DataView serves only to hold the
        /// table that is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable SortTable(DataTable tblData, string sSortBy)
        {
            var AlphaComparer = new Ingress.lib.AlphanumComparator<string>();

            DataTable revisedTable = tblData.Copy();
            revisedTable.TableName = "tblRevised";
            // An empty table is returned at once because CopyToDataTable throws
            // InvalidOperationException on an empty sequence.
            if (tblData.Rows.Count == 0)
                return revisedTable;

            DataView dvResults = new DataView();
            dvResults.Table = revisedTable;

            // Field<string> throws InvalidCastException if the column does not hold strings, and
            // yields null for DBNull. OrderBy is stable, so rows with equal keys keep their source
            // order.
            DataTable objTable = dvResults.Table.AsEnumerable().OrderBy(r => r.Field<string>(sSortBy), AlphaComparer).CopyToDataTable();

            objTable.TableName = "tblRevised";
            dvResults.Table = objTable;
            return dvResults.Table;
        }


        #endregion
    }
}
