/*
 * The constructor builds the list box and the OK and Cancel buttons. ShowPanel must run next,
 * because it stores the grid and table that btnOK_Click writes to. It fills the list with one
 * check box per offered user, each tagged with that user's row. ShowPanel only appends to the
 * list, so calling it a second time lists the users again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using AppLib.Data;
using AppLib.lib;

namespace Ingress.Attendance
{
    /// <summary>
    /// Picks users to put in a pay class: lists every user not yet in the pay class's user table
    /// (users removed earlier in this edit are offered again) and on OK adds the ticked ones to
    /// that table and shows it again in the pay class's user grid.
    /// </summary>
    public class winPayClassUser : DXWindow
    {
        private readonly ListBox lstUsers = new ListBox { Height = 360 };
        private GridControl gridTarget;
        private DataTable dtTarget;

        public winPayClassUser()
        {
            Title = clsFuncs.PopulateMultilangual("User");
            Width = 420;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Button btnOK = new Button { Content = clsFuncs.PopulateMultilangual("OK"), Width = 80, Margin = new Thickness(4) };
            Button btnCancel = new Button { Content = clsFuncs.PopulateMultilangual("Cancel"), Width = 80, Margin = new Thickness(4), IsCancel = true };
            btnOK.Click += btnOK_Click;
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(btnOK);
            buttons.Children.Add(btnCancel);
            StackPanel root = new StackPanel { Margin = new Thickness(8) };
            root.Children.Add(lstUsers);
            root.Children.Add(buttons);
            Content = root;
        }

        public void ShowPanel(GridControl grid, DataTable dtSource, List<string> removedUserIDs)
        {
            gridTarget = grid;
            dtTarget = dtSource;
            using (DataTable dtUser = Function.Roster_GetUserAll())
            {
                foreach (DataRow row in dtUser.Rows)
                {
                    string userID = row["UserID"].ToString();
                    // Quotes in the ID are doubled for the Select filter, so ab'c becomes 'ab''c'.
                    // If the target table has no UserID column, every user counts as outside the
                    // class.
                    bool inClass = dtTarget != null && dtTarget.Columns.Contains("UserID") && dtTarget.Select("UserID = '" + userID.Replace("'", "''") + "'").Length > 0;
                    // A user already in the class is skipped unless removedUserIDs lists them.
                    // With a null list, every user already in the class is skipped.
                    if (inClass && (removedUserIDs == null || !removedUserIDs.Contains(userID))) continue;
                    lstUsers.Items.Add(new CheckBox { Content = userID + "  " + row["Name"] + " " + row["LastName"], Tag = row });
                }
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dtTarget != null)
                {
                    foreach (CheckBox item in lstUsers.Items)
                    {
                        if (item.IsChecked != true) continue;
                        DataRow user = (DataRow)item.Tag;
                        DataRow row = dtTarget.NewRow();
                        foreach (DataColumn column in user.Table.Columns)
                            if (dtTarget.Columns.Contains(column.ColumnName)) row[column.ColumnName] = user[column];
                        dtTarget.Rows.Add(row);
                    }
                    // Setting ItemsSource to null before assigning the same table again makes the
                    // grid bind afresh and show the added rows.
                    gridTarget.ItemsSource = null;
                    gridTarget.ItemsSource = dtTarget;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winPayClassUser.btnOK_Click", "Error", ex.Message);
            }
            // Close runs after the try, so the window closes even when an error was logged. Any
            // rows added before the error stay in the table.
            Close();
        }
    }
}
