/*
 * Lets the user find a record in the shared access tree by part of its name and jump to it. The
 * constructor sets localized captions. The search button, or Enter in the search box, runs Search,
 * which fills lstResult with folder-and-name pairs that each point at a tree item. A double-click
 * on a result, or OK, runs SelectChosen, which reveals and selects that item in
 * MainWindow.m_trvStructure and closes the dialog.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.lib;
using DevExpress.Xpf.Core;

namespace Ingress.Access
{
    /// <summary>
    /// Finds records of the access-level tree (MainWindow.m_trvStructure) by a part of their name
    /// and selects the chosen one in the tree (the ribbon's search button).
    /// </summary>
    public partial class winSearchAccess : DXWindow
    {
        public winSearchAccess()
        {
            InitializeComponent();
            Title = clsFuncs.PopulateMultilangual("&&Search;");
            btnSearch.Content = clsFuncs.PopulateMultilangual("&&Search;");
            btnOK.Content = clsFuncs.PopulateMultilangual("&&OK;");
            btnCancel.Content = clsFuncs.PopulateMultilangual("&&Cancel;");
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            Search();
        }

        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter) Search();
        }

        /// <summary>Lists every record (not folder) whose name holds the text, as "folder - name".</summary>
        private void Search()
        {
            List<KeyValuePair<string, TreeViewItem>> found = new List<KeyValuePair<string, TreeViewItem>>();
            // Both the typed text and each name are lowercased, so the match ignores case; "door"
            // finds "Front Door". An empty box matches every record, because Contains with an
            // empty string is true.
            string text = (txtSearch.Text ?? string.Empty).Trim().ToLowerInvariant();
            TreeView tree = MainWindow.m_trvStructure as TreeView;
            if (tree != null)
            {
                // Only two levels are searched. Top-level items act as folders and their direct
                // children as records, so anything nested deeper is never listed.
                foreach (object folderItem in tree.Items)
                {
                    TreeViewItem folder = folderItem as TreeViewItem;
                    if (folder == null) continue;
                    foreach (object child in folder.Items)
                    {
                        TreeViewItem item = child as TreeViewItem;
                        object[] tag = item == null ? null : item.Tag as object[];
                        // Children whose Tag is not an object array of at least two entries are
                        // skipped. Entry 1 is the name that is matched and shown.
                        if (tag == null || tag.Length < 2) continue;
                        string name = tag[1].ToString();
                        if (name.ToLowerInvariant().Contains(text))
                            found.Add(new KeyValuePair<string, TreeViewItem>(((object[])folder.Tag)[1] + " - " + name, item));
                    }
                }
            }
            // The list is replaced on every search. It becomes empty when the tree is not a
            // TreeView.
            lstResult.ItemsSource = found;
        }

        private void lstResult_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            SelectChosen();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            SelectChosen();
        }

        private void SelectChosen()
        {
            // With no result chosen nothing happens and the dialog stays open.
            if (!(lstResult.SelectedItem is KeyValuePair<string, TreeViewItem>)) return;
            TreeViewItem item = ((KeyValuePair<string, TreeViewItem>)lstResult.SelectedItem).Value;
            // The owning folder is expanded first, so the item is shown before it is selected and
            // scrolled into view.
            TreeViewItem folder = ItemsControl.ItemsControlFromItemContainer(item) as TreeViewItem;
            if (folder != null) folder.IsExpanded = true;
            item.IsSelected = true;
            item.BringIntoView();
            // Setting DialogResult closes the window, which needs it to have been opened with
            // ShowDialog.
            DialogResult = true;
        }
    }
}
