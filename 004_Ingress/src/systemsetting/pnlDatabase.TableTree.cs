/*
 * Builds a checkbox tree of database setup steps, keeps its check states consistent, and runs the
 * chosen steps against the database. Each child node carries an object array tag: a numeric string
 * first, then the display name. Clicking a checkbox reselects its tree item, and SelectChild then
 * syncs parents and children. A node tagged "0" pushes its state down to its children, while any
 * other node recomputes the first top-level node. InitializeDatabase reads these states, runs
 * either the full command set or one command per checked child, and then updates the stored
 * database version.
 */
using System;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.lib;
using AppLib.IngressLib;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlDatabase.xaml
    /// </summary>
    public partial class pnlDatabase : UserControl
    {
        //---------------------------------------------------------
        private void AddChildItem(TreeViewItem item, int tag, String item_name)
        {
            // Creates a checkable child under item with chk_Click as the header's click handler.
            // The tag pairs the number, as a string, with the name, and SelectChild and
            // InitializeDatabase read it back by index.
            TreeViewItem itemchild = new TreeViewItem();

            itemchild.Header = Ingress.Classes.TreeViewControlHelper.CreateCheckHeader(item_name, chk_Click);
            itemchild.Tag = new object[] { tag.ToString(), item_name };
            itemchild.ItemContainerStyle = FindResource("TreeViewItemTypedStyle") as Style;

            item.Items.Add(itemchild);
        }
        //---------------------------------------------------------
        private void Header_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.Wait;
            // The click can land on any element inside the header, so the code walks up to the
            // enclosing TreeViewItem. Marking the event handled stops further processing of that
            // click.
            TreeViewItem item = Contraints.FindAncestor<TreeViewItem>(e.OriginalSource as DependencyObject);
            if (item != null)
            {
                item.Focus();
                item.IsSelected = true;
                e.Handled = true;
            }
            Cursor = System.Windows.Input.Cursors.Arrow;
        }
        //---------------------------------------------------------
        private void SelectChild(object sender, RoutedEventArgs e)
        {
            Cursor = System.Windows.Input.Cursors.Wait;

            try
            {
                TreeViewItem item = new TreeViewItem();
                item = e.OriginalSource as TreeViewItem;
                // ret is the check state of the item that raised the event; when its tag is "0",
                // ret is copied to every direct child.
                bool ret = Ingress.Classes.TreeViewControlHelper.IsNodeChecked(item);

                if (((object[])item.Tag)[0].ToString() == "0")
                {
                    foreach (TreeViewItem itemchild in item.Items)
                    {
                        Ingress.Classes.TreeViewControlHelper.SetChecked(itemchild, ret);
                    }
                }
                else
                {
                    //Check ALL if all item is checked
                    TreeViewItem itemAll = treeView.Items[0] as TreeViewItem;
                    // With exactly seven checked children the first top-level node becomes
                    // checked; with any other count, for example six, it is cleared.
                    if (CountTreeItemChecked() == 7)
                    {
                        Ingress.Classes.TreeViewControlHelper.SetChecked(itemAll, true);
                    }
                    else
                    {
                        Ingress.Classes.TreeViewControlHelper.SetChecked(itemAll, false);
                    }
                }
            }
            catch { }

            Cursor = System.Windows.Input.Cursors.Arrow;
        }
        //---------------------------------------------------------
        protected int CountTreeItemChecked()
        {
            int CheckboxCount = 0;

            // Only the direct children of the first top-level node are counted; deeper nodes do
            // not affect the total.
            TreeViewItem itemMain = treeView.Items[0] as TreeViewItem;
            foreach (TreeViewItem item in itemMain.Items)
            {
                if (Ingress.Classes.TreeViewControlHelper.IsNodeChecked(item)) CheckboxCount++;
            }

            return CheckboxCount;
        }
        //---------------------------------------------------------
        protected void chk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Cursor = System.Windows.Input.Cursors.Wait;
                TreeViewItem item = Contraints.FindAncestor<TreeViewItem>(sender as DependencyObject);
                if (item != null)
                {
                    item.Focus();
                    // Clearing IsSelected before setting it makes the selection change again even
                    // when the item was already selected, so a selection event is raised on every
                    // checkbox click.
                    item.IsSelected = false;
                    item.IsSelected = true;
                    e.Handled = true;
                }
                Cursor = System.Windows.Input.Cursors.Arrow;
            }
            catch { }
        }
        //---------------------------------------------------------
        private void btnSaveAs_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens while the server configuration reports a change; otherwise the user
            // must answer Yes to the confirmation before any command runs.
            if (MainWindow.IsServerConfigurationChange()) return;

            if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("ต้องการเริ่มต้นฐานข้อมูล") + " [Ingress and Ingress-Transaction] " + clsFuncs.PopulateMultilangual("และแทนค่าเริ่มต้นในระบบ ?"),
                SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                InitializeDatabase();
            }
        }
        //---------------------------------------------------------
        protected void InitializeDatabase()
        {
            try
            {
                Cursor = System.Windows.Input.Cursors.Wait;
                TreeViewItem itemAll = treeView.Items[0] as TreeViewItem;

                // A checked top-level node runs the whole set in one call and skips the per-item
                // loop entirely.
                if (Ingress.Classes.TreeViewControlHelper.IsNodeChecked(itemAll))
                {
                    RunSQLCommand_ALL();
                }
                else
                {
                    foreach (TreeViewItem item in itemAll.Items)
                    {
                        if (Ingress.Classes.TreeViewControlHelper.IsNodeChecked(item))
                        {
                            int tag = clsCommon.ToInt(((object[])item.Tag)[0].ToString());
                            // Each tag maps to one command. A checked item whose tag has no case
                            // here, such as 6 or a tag that clsCommon.ToInt turns into an unlisted
                            // value, runs nothing.
                            switch (tag)
                            {
                                case 1: RunSQLCommand("CreateTable_Transaction()"); break;
                                case 2: RunSQLCommand("get_Access()"); break;
                                case 3: RunSQLCommand("get_LocationCar()"); break;
                                case 4: RunSQLCommand("get_Outpass()"); break;
                                case 5: RunSQLCommand("sp_settime_auto(0)"); break;
                                case 7: RunSQLCommand("get_CountSetting()"); break;
                            }
                        }
                    }
                }
                
                Cursor = System.Windows.Input.Cursors.Arrow;
                // The version update runs after the commands even when no item was checked. An
                // exception from it, or from any command, lands in the catch and shows the failure
                // message instead of the success message.
                UpdateDatabaseVersion();
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("การเริ่มต้นข้อมูลเสร็จสิ้น"), SystemSettings.SoftwareName, MessageBoxButton.OK,
                                            MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.None);
            }
            catch
            {
                // The cursor is reset here as well because the reset in the try block is skipped
                // once an exception is thrown.
                Cursor = System.Windows.Input.Cursors.Arrow;
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("การเริ่มต้นข้อมูลไม่สำเร็จ"), SystemSettings.SoftwareName, MessageBoxButton.OK,
                    MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.None);
            }
        }
        //---------------------------------------------------------
    }
}
