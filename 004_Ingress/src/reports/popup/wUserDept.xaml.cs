using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;

namespace Ingress.reports.popup
{
    /// <summary>
    /// The picker of either users or departments: it opens with the mode, the earlier choice (the
    /// table) and the all flag it is given, and hands back the mode, the all flag, the chosen rows
    /// (each with its ID also under clsFuncs.GetMultiLanguageDataColumn(), the column that
    /// wReportOptions stores them by, and under DeptSchedulerDetailID, the column that
    /// wUserSchedulerOptions stores them by) and their names joined with commas.
    /// </summary>
    public partial class wUserDept : Window
    {
        private readonly DataTable dtPrevious;
        private readonly bool bMustSelect;

        public bool UserSelection { get; private set; }
        public bool IsSelected { get; private set; }
        public DataTable UserInfo { get; private set; }
        public DataTable DeptInfo { get; private set; }
        public string FullName { get; private set; }
        public string DeptName { get; private set; }

        public wUserDept(DataTable dt, string text, bool userSelection, bool allSelected, bool mustSelect, bool hasLimit)
        {
            InitializeComponent();
            dtPrevious = dt ?? new DataTable();
            bMustSelect = mustSelect;
            UserSelection = userSelection;
            IsSelected = allSelected;
            UserInfo = NewUserTable();
            DeptInfo = NewDeptTable();
            FullName = DeptName = string.Empty;
            Title = clsFuncs.PopulateMultilangual("Select User / Department");
            rdUser.Content = clsFuncs.PopulateMultilangual("User");
            rdDepartment.Content = clsFuncs.PopulateMultilangual("Department");
            chkAll.Content = clsFuncs.PopulateMultilangual("All");
            btnOK.Content = clsFuncs.PopulateMultilangual("OK");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
            if (userSelection) rdUser.IsChecked = true; else rdDepartment.IsChecked = true;
        }

        private static DataTable NewUserTable()
        {
            DataTable dt = new DataTable();
            foreach (string c in new[] { "user_id", "user_full_name", "UserId", clsFuncs.GetMultiLanguageDataColumn(), "DeptSchedulerDetailID" }) dt.Columns.Add(c);
            return dt;
        }

        private static DataTable NewDeptTable()
        {
            DataTable dt = new DataTable();
            foreach (string c in new[] { "dept_id", "dept_name", "Display_ID", "Short_Name", "Dep_FullName", clsFuncs.GetMultiLanguageDataColumn(), "DeptSchedulerDetailID" }) dt.Columns.Add(c);
            return dt;
        }

        /// <summary>Lists the users or the departments, ticking those of the earlier choice (all when all was chosen).</summary>
        private void Mode_Checked(object sender, RoutedEventArgs e)
        {
            bool users = rdUser.IsChecked == true;
            string idColumn = users ? "user_id" : "dept_id";
            HashSet<string> previous = new HashSet<string>(dtPrevious.Columns.Contains(idColumn)
                ? dtPrevious.Rows.Cast<DataRow>().Select(r => r[idColumn].ToString()) : Enumerable.Empty<string>());
            bool all = IsSelected && users == UserSelection;
            lstItems.Items.Clear();
            using (DataTable dt = users ? clsSQL.User_GetUser_light() : clsSQL.Department_Get())
            {
                foreach (DataRow row in dt.Rows)
                {
                    string id = row[0].ToString();
                    lstItems.Items.Add(new CheckBox { Content = row[users ? "Name" : "DepartmentName"].ToString(), Tag = id, IsChecked = all || (users == UserSelection && previous.Contains(id)) });
                }
            }
            chkAll.IsChecked = all;
        }

        private void chkAll_Click(object sender, RoutedEventArgs e)
        {
            foreach (CheckBox box in lstItems.Items.OfType<CheckBox>())
                box.IsChecked = chkAll.IsChecked == true;
        }

        /// <summary>Hands back the ticked rows; with none ticked and one required, stays open.</summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            List<CheckBox> ticked = lstItems.Items.OfType<CheckBox>().Where(b => b.IsChecked == true).ToList();
            if (bMustSelect && ticked.Count == 0) return;
            UserSelection = rdUser.IsChecked == true;
            IsSelected = ticked.Count == lstItems.Items.Count;
            UserInfo = NewUserTable();
            DeptInfo = NewDeptTable();
            foreach (CheckBox box in ticked)
            {
                if (UserSelection)
                    UserInfo.Rows.Add(box.Tag, box.Content, box.Tag, box.Tag, box.Tag);
                else
                    DeptInfo.Rows.Add(box.Tag, box.Content, box.Tag, box.Content, box.Content, box.Tag, box.Tag);
            }
            string names = IsSelected ? clsFuncs.PopulateMultilangual("All") : string.Join(",", ticked.Select(b => b.Content.ToString()));
            if (UserSelection) FullName = names; else DeptName = names;
            DialogResult = true;
            Close();
        }
    }
}
