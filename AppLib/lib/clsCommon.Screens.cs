using System;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using AppLib.IngressLib;
using DevExpress.Xpf.Editors;

namespace AppLib.lib
{
    public static partial class clsCommon
    {
        /// <summary>The time text of the edits: "HH:mm" in 24-hour format, else "hh:mm tt".</summary>
        private static string TimeEditFormat()
        {
            return SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour24 ? "HH:mm" : "hh:mm tt";
        }

        /// <summary>
        /// Gives a pair of time edits the mask of the time format in use and sets them to the
        /// whole day (00:00 to 23:59).
        /// </summary>
        public static void SetTimeFormat(TextEdit txtStartTime, TextEdit txtEndTime)
        {
            foreach (TextEdit txt in new[] { txtStartTime, txtEndTime })
            {
                if (txt == null) continue;
                txt.MaskType = MaskType.DateTime;
                txt.Mask = TimeEditFormat();
                txt.MaskUseAsDisplayFormat = true;
            }
            SetTime(txtStartTime, DateTime.Today);
            SetTime(txtEndTime, DateTime.Today.AddHours(23).AddMinutes(59));
        }

        /// <summary>Shows the time of day of a date-time in a time edit, in the time format in use.</summary>
        public static void SetTime(TextEdit txt, DateTime value)
        {
            if (txt == null) return;
            string text = value.ToString(TimeEditFormat(), System.Globalization.CultureInfo.InvariantCulture);
            txt.EditValue = text;
            txt.Text = text;
        }

        /// <summary>Puts the caret after the text of the edit.</summary>
        public static void TextBoxCaret_End(TextEdit txt)
        {
            if (txt == null) return;
            txt.Select((txt.Text ?? string.Empty).Length, 0);
        }

        /// <summary>
        /// Keeps only digits (and the characters of <paramref name="allowedChars"/>) in a number
        /// edit, with the caret at the end.
        /// </summary>
        public static void txtNumber_PreviewTextInput(TextEdit txt, string allowedChars)
        {
            if (txt == null) return;
            string text = txt.Text ?? string.Empty;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char c in text)
                if (char.IsDigit(c) || (allowedChars ?? string.Empty).IndexOf(c) >= 0) sb.Append(c);
            if (sb.ToString() == text) return;
            txt.Text = sb.ToString();
            txt.EditValue = txt.Text;
            TextBoxCaret_End(txt);
        }

        /// <summary>The text that the child at an index of a grid shows (a text block, a label, a text box); empty when there is none.</summary>
        public static string GetUniChildNoByGrid(Grid grid, int index)
        {
            if (grid == null || index < 0 || index >= grid.Children.Count) return string.Empty;
            UIElement child = grid.Children[index];
            if (child is TextBlock block) return block.Text ?? string.Empty;
            if (child is TextBox box) return box.Text ?? string.Empty;
            if (child is ContentControl content) return content.Content?.ToString() ?? string.Empty;
            return string.Empty;
        }

        /// <summary>
        /// Fills a tree with one checkable root item ("All", tag 0) holding a checkable item per
        /// row of the devices (tag DeviceID, text DeviceName); checking the root checks them all.
        /// </summary>
        public static void PopulateTreeViewWithDataTable_ChkBox(TreeView tree, DataTable table)
        {
            if (tree == null) return;
            tree.Items.Clear();
            CheckBox rootCheck = new CheckBox { VerticalAlignment = VerticalAlignment.Center };
            TreeViewItem root = new TreeViewItem { Header = CheckHeader(rootCheck, clsFuncs.PopulateMultilangual("All")), Tag = 0, IsExpanded = true };
            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    CheckBox check = new CheckBox { VerticalAlignment = VerticalAlignment.Center };
                    root.Items.Add(new TreeViewItem { Header = CheckHeader(check, row["DeviceName"].ToString()), Tag = row["DeviceID"] });
                }
            }
            rootCheck.Click += (s, e) =>
            {
                foreach (TreeViewItem item in root.Items)
                    foreach (object o in ((StackPanel)item.Header).Children)
                        if (o is CheckBox c) c.IsChecked = rootCheck.IsChecked;
            };
            tree.Items.Add(root);
        }

        private static StackPanel CheckHeader(CheckBox check, string text)
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(check);
            panel.Children.Add(new TextBlock { Text = text, Margin = new Thickness(4, 0, 0, 0) });
            return panel;
        }

        /// <summary>A folder under the program's folder (made when missing).</summary>
        public static string GetPath(FilePath path)
        {
            string folder = SOFTWARE_PATH;
            switch (path)
            {
                case FilePath.PATH_LOG_UAT:
                    folder = Path.Combine(SOFTWARE_PATH, "Log", "UAT");
                    break;
            }
            try { Directory.CreateDirectory(folder); }
            catch (Exception) { }
            return folder;
        }
            /// <summary>Notes a monitoring event (its type, under the kind of event) in the debug log, when the debug log is on.</summary>
        public static void AddLogFile(string eventType, string kind)
        {
            clsFuncs.WriteErrorDebugLog(kind + "\t" + eventType);
        }
    }
}
