using System;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using AppLib.lib;

namespace TreeViewHelpers
{
    /// <summary>The terminal and reader nodes of the device trees (groups, constraints).</summary>
    public static partial class ControlInvoker
    {
        static string Field(DataRow row, params string[] columns)
        {
            string column = columns.FirstOrDefault(c => row.Table.Columns.Contains(c));
            return column == null ? string.Empty : row[column].ToString();
        }

        /// <summary>The node's caption shows its count: "caption (count)" keeps the caption the node was built with.</summary>
        public static void SetNodeCount(TreeViewItem item, int count, string caption)
        {
            if (item == null) return;
            TextBlock text = Find<TextBlock>(item.Header as System.Windows.DependencyObject);
            if (text == null) return;
            string name = text.Tag as string ?? text.Text;
            text.Tag = name;
            text.Text = name + " (" + count + ")";
        }

        /// <summary>A terminal row's node under parent (Tag: id, name, the row, "Device"), with a check box.</summary>
        public static void AddDeviceNode(TreeViewItem parent, DataRow row)
        {
            string name = Field(row, "DeviceName", "Name", "name");
            object id = Field(row, "DeviceID", "idDevice", "SysID", "id");
            parent.Items.Add(new TreeViewItem { Header = BuildHeader("Device", name, true, true, false, null), Tag = new object[] { id, name, row, "Device" } });
        }

        /// <summary>The tip of a reader group: the names of its readers, one a line.</summary>
        public static string GetReaderNames(DataRow[] rows)
        {
            return string.Join(Environment.NewLine, rows.Select(r => Field(r, "ReaderName", "Name", "DeviceName", "name")));
        }
        /// <summary>A group node (server, ADMS) with its caption translated, its icon and a check box.</summary>
        public static TreeViewItem CreateGroupNode(string caption, string image, bool hasCheckBox, bool isChecked)
        {
            return new TreeViewItem { Header = BuildHeader(image, clsFuncs.PopulateMultilangual(caption), hasCheckBox, true, isChecked, null) };
        }

        /// <summary>A terminal reached through the cloud (ADMS): its node under parent, tagged "ADMS".</summary>
        public static void AddAdmsDeviceNode(TreeViewItem parent, DataRow row)
        {
            string name = Field(row, "DeviceName", "Name", "name");
            object id = Field(row, "DeviceID", "idDevice", "SysID", "id");
            parent.Items.Add(new TreeViewItem { Header = BuildHeader("ADMS", name, true, true, false, null), Tag = new object[] { id, name, row, "ADMS" } });
        }

        /// <summary>A text of a tip grid, in its row and column.</summary>
        public static TextBlock CreateTipText(string text, int row, int column)
        {
            TextBlock block = new TextBlock { Text = text, Margin = new System.Windows.Thickness(2) };
            System.Windows.Controls.Grid.SetRow(block, row);
            System.Windows.Controls.Grid.SetColumn(block, column);
            return block;
        }
    }
}
