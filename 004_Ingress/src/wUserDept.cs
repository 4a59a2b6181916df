using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AppLib.IngressLib;
using AppLib.lib;

namespace Ingress
{
    /// <summary>
    /// The picker of employees or departments that the schedulers' options open: choose the mode
    /// (employees or departments), all of them or some. OK hands back the mode (UserSelection),
    /// whether all are chosen (IsSelected), the chosen rows (UserInfo: user_id, user_full_name,
    /// card_no; DeptInfo: dept_id, dept_name) and their names joined by commas (FullName, DeptName).
    /// </summary>
    public class wUserDept : Window
    {
        private readonly RadioButton rdbUser = new RadioButton { Margin = new Thickness(5) };
        private readonly RadioButton rdbDept = new RadioButton { Margin = new Thickness(5) };
        private readonly CheckBox chkAll = new CheckBox { Margin = new Thickness(5) };
        private readonly ListBox lstItems = new ListBox { SelectionMode = SelectionMode.Multiple, DisplayMemberPath = "Value" };
        private readonly HashSet<string> preselected;
        private readonly bool bMustSelectOne;

        public bool UserSelection { get; private set; }
        public bool IsSelected { get; private set; }
        public DataTable UserInfo { get; private set; }
        public DataTable DeptInfo { get; private set; }
        public string FullName { get; private set; } = string.Empty;
        public string DeptName { get; private set; } = string.Empty;

        public wUserDept(DataTable dt, string sText, bool bUserSelection, bool bAllSelected, bool bCanSwitch, bool bMustSelectOne)
        {
            this.bMustSelectOne = bMustSelectOne;
            string key = bUserSelection ? "user_id" : "dept_id";
            preselected = new HashSet<string>(dt != null && dt.Columns.Contains(key) ? dt.Rows.Cast<DataRow>().Select(r => r[key].ToString()) : Enumerable.Empty<string>());
            Title = SystemSettings.SoftwareName;
            Width = 400;
            Height = 500;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            rdbUser.Content = clsFuncs.PopulateMultilangual("Employee");
            rdbDept.Content = clsFuncs.PopulateMultilangual("Department");
            chkAll.Content = clsFuncs.PopulateMultilangual("All");
            rdbUser.IsEnabled = rdbDept.IsEnabled = bCanSwitch;
            rdbUser.IsChecked = bUserSelection;
            rdbDept.IsChecked = !bUserSelection;
            chkAll.IsChecked = bAllSelected;
            lstItems.IsEnabled = !bAllSelected;
            rdbUser.Checked += (s, e) => LoadItems();
            rdbDept.Checked += (s, e) => LoadItems();
            chkAll.Click += (s, e) => lstItems.IsEnabled = chkAll.IsChecked != true;

            Button btnOK = new Button { Content = clsFuncs.PopulateMultilangual("OK"), Width = 80, Margin = new Thickness(5), IsDefault = true };
            Button btnCancel = new Button { Content = clsFuncs.PopulateMultilangual("Cancel"), Width = 80, Margin = new Thickness(5), IsCancel = true };
            btnOK.Click += btnOK_Click;
            StackPanel top = new StackPanel { Orientation = Orientation.Horizontal };
            top.Children.Add(rdbUser);
            top.Children.Add(rdbDept);
            top.Children.Add(chkAll);
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(btnOK);
            buttons.Children.Add(btnCancel);
            DockPanel.SetDock(top, Dock.Top);
            DockPanel.SetDock(buttons, Dock.Bottom);
            DockPanel panel = new DockPanel();
            panel.Children.Add(top);
            panel.Children.Add(buttons);
            panel.Children.Add(lstItems);
            Content = panel;
            LoadItems();
        }

        /// <summary>Lists the employees (ID, name, card) or the departments (ID, name), the earlier choice selected.</summary>
        private void LoadItems()
        {
            List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>();
            if (rdbUser.IsChecked == true)
            {
                using (DataTable dt = clsSQL.User_GetUserInfo())
                    foreach (DataRow r in dt.Rows)
                        items.Add(new KeyValuePair<string, string>(r["UserID"] + "\t" + r["CardNo"], r["Name"].ToString()));
            }
            else
            {
                using (DataTable dt = clsSQL.Department_Get())
                    foreach (DataRow r in dt.Rows)
                        items.Add(new KeyValuePair<string, string>(r["DepartmentID"].ToString(), r["DepartmentName"].ToString()));
            }
            lstItems.ItemsSource = items;
            lstItems.SelectedItems.Clear();
            foreach (KeyValuePair<string, string> item in items)
                if (preselected.Contains(item.Key.Split('\t')[0]))
                    lstItems.SelectedItems.Add(item);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            UserSelection = rdbUser.IsChecked == true;
            IsSelected = chkAll.IsChecked == true;
            List<KeyValuePair<string, string>> chosen = (IsSelected ? lstItems.Items : lstItems.SelectedItems).Cast<KeyValuePair<string, string>>().ToList();
            if (!IsSelected && chosen.Count == 0 && bMustSelectOne)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please select at least one"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            UserInfo = new DataTable();
            UserInfo.Columns.Add("user_id");
            UserInfo.Columns.Add("user_full_name");
            UserInfo.Columns.Add("card_no");
            DeptInfo = new DataTable();
            DeptInfo.Columns.Add("dept_id");
            DeptInfo.Columns.Add("dept_name");
            foreach (KeyValuePair<string, string> item in chosen)
            {
                string[] key = item.Key.Split('\t');
                if (UserSelection)
                    UserInfo.Rows.Add(key[0], item.Value, key.Length > 1 ? key[1] : string.Empty);
                else
                    DeptInfo.Rows.Add(key[0], item.Value);
            }
            string names = IsSelected ? clsFuncs.PopulateMultilangual("All") : string.Join(",", chosen.Select(c => c.Value));
            if (UserSelection) FullName = names; else DeptName = names;
            DialogResult = true;
        }
    }
}
