using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TreeViewHelpers;

namespace Ingress.Helpers
{
    /// <summary>
    /// The tip grids and tree nodes the class's pieces build and whose own piece is not in the
    /// first commit: written from their callers, on the tree view helpers.
    /// </summary>
    internal partial class UiBuilder
    {
        /// <summary>A text of a tip grid in its row and column, in blue (the contact lines).</summary>
        private static TextBlock CreateContactTipText(string text, int row, int column)
        {
            TextBlock block = ControlInvoker.CreateTipText(text, row, column);
            block.Foreground = Brushes.Blue;
            return block;
        }

        /// <summary>A tip grid of the rows given, one more for the phone when there is one, in two columns.</summary>
        private static Grid NewContactTipGrid(int rows, bool hasPhone, int phoneLength)
        {
            return NewTipGrid(hasPhone ? rows + 1 : rows, 2);
        }

        /// <summary>A tip grid of the rows given and one more for the national ID, in three columns.</summary>
        private static Grid NewNationalIdTipGrid(int rows, int nationalIdLength)
        {
            return NewTipGrid(rows + 1, 3);
        }

        private static Grid NewTipGrid(int rows, int columns)
        {
            Grid grid = new Grid();
            for (int i = 0; i < rows; i++)
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            for (int i = 0; i < columns; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            return grid;
        }

        /// <summary>A terminal row's node under the group (as the device trees make it).</summary>
        private static void AddTerminalNode(TreeViewItem parent, DataRow row)
        {
            ControlInvoker.AddDeviceNode(parent, row);
        }

        /// <summary>The tip of a terminal reached through the cloud server: its lines, then its state.</summary>
        private static string GetCloudTerminalTip(string line1, string line2, string line3, string state)
        {
            return string.Join(Environment.NewLine, line1, line2, line3, state);
        }

        /// <summary>A tree node's header: its icon and text; a marked node's text is bold.</summary>
        private static StackPanel MakeTreeViewItemContent(string image, string text, bool isEnabled, bool isMarked)
        {
            StackPanel header = ControlInvoker.BasicSetCheckBoxControl(image, text, false, isEnabled);
            if (isMarked)
                header.Children.OfType<TextBlock>().ToList().ForEach(t => t.FontWeight = FontWeights.Bold);
            return header;
        }

        /// <summary>A node of the department tree with its icon and text.</summary>
        private static TreeViewItem MakeTheFirstNode(string text, string image, bool isExpanded, bool isSelected)
        {
            return new TreeViewItem { Header = MakeTreeViewItemContent(image, text, true, false), IsExpanded = isExpanded, IsSelected = isSelected };
        }

        /// <summary>The tip of a file of the tree: its caption, title and key words, and what it is.</summary>
        private static string SetHintForTrvFile(string caption, string title, string keyWords, string kind)
        {
            return string.Join(Environment.NewLine, caption, title, keyWords, kind);
        }

        /// <summary>A department node shows the count of the lecturers' places under it.</summary>
        private static void SetCountDepLecturerPlaceItem(TreeViewItem item, int count, string kind)
        {
            ControlInvoker.SetNodeCount(item, count, kind);
        }

        /// <summary>The lecturers' places of the department as nodes under its node; their number.</summary>
        private static int AddPlaceAndLecByUser(DataTable lecturerPlaces, DataRow department, TreeViewItem node)
        {
            DataRow[] places = lecturerPlaces.Select("DepPlaceId = " + department["Id"]);
            foreach (DataRow place in places)
            {
                TreeViewItem child = MakeTheFirstNode(place["Title"].ToString(), "Lib/Resources/place.png", true, false);
                child.Tag = new object[] { place["Id"], place["PId"], "0", "AuxCode" };
                node.Items.Add(child);
            }
            return places.Length;
        }

        /// <summary>
        /// The departments under the department (of the system user's, those in the table) as
        /// nodes under its node, each with its lecturers' places; the number of places in all.
        /// </summary>
        private static int GetNumOfHierarchy(DataTable departments, DataTable lecturerPlaces, DataRow department, TreeViewItem node)
        {
            int count = AddPlaceAndLecByUser(lecturerPlaces, department, node);
            foreach (DataRow child in departments.Select("PId = " + department["Id"]))
            {
                TreeViewItem childNode = MakeTheFirstNode(child["Title"].ToString(), "Lib/Resources/my-place.png", true, false);
                childNode.Tag = new object[] { child["Id"], child["PId"], "IsDir", "AuxCode" };
                node.Items.Add(childNode);
                int childCount = GetNumOfHierarchy(departments, lecturerPlaces, child, childNode);
                SetCountDepLecturerPlaceItem(childNode, childCount, "1");
                count += childCount;
            }
            return count;
        }
    }
}
