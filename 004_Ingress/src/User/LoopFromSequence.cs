using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using AppLib.IngressLib;
using AppLib.lib;

namespace Ingress.User
{
    /// <summary>
    /// Adds a range of users at once (add users "from card sequence"): every user ID from the
    /// start to the end number that is not taken yet, with that number as its card number, in the
    /// department selected in the main tree.
    /// </summary>
    public class LoopFromSequence : UserControl
    {
        public TextBox txtStartUser = new TextBox { Width = 150, Margin = new Thickness(5) };
        public TextBox txtEndUser = new TextBox { Width = 150, Margin = new Thickness(5) };
        private readonly TextBlock tblStartUser = new TextBlock { Margin = new Thickness(5), VerticalAlignment = VerticalAlignment.Center };
        private readonly TextBlock tblEndUser = new TextBlock { Margin = new Thickness(5), VerticalAlignment = VerticalAlignment.Center };
        private readonly Grid grid = new Grid { Margin = new Thickness(10) };

        public LoopFromSequence()
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Grid.SetRow(tblEndUser, 1);
            Grid.SetRow(txtEndUser, 1);
            Grid.SetColumn(txtStartUser, 1);
            Grid.SetColumn(txtEndUser, 1);
            grid.Children.Add(tblStartUser);
            grid.Children.Add(txtStartUser);
            grid.Children.Add(tblEndUser);
            grid.Children.Add(txtEndUser);
            Content = grid;
            PopulateMultilingual();
        }

        public void PopulateMultilingual()
        {
            tblStartUser.Text = clsFuncs.PopulateMultilangual("Start User ID") + " :";
            tblEndUser.Text = clsFuncs.PopulateMultilangual("End User ID") + " :";
        }

        public void EnabledController(bool isEnabled)
        {
            grid.IsEnabled = isEnabled;
        }

        /// <summary>
        /// Inserts the users of the range and hands them back (UserID, Name, CardNo) for the
        /// upload to the terminals; bSucceed tells whether any was added.
        /// </summary>
        public DataTable LoopInsertUserWithCard(ref bool bSucceed)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("UserID");
            dt.Columns.Add("Name");
            dt.Columns.Add("CardNo");
            bSucceed = false;
            long iStart = Convert.ToInt64(txtStartUser.Text.Trim());
            long iEnd = Convert.ToInt64(txtEndUser.Text.Trim());
            object[] tag = MainWindow.selectedNode?.Tag as object[];
            string sDepartment = tag != null && tag.Length > 0 && tag[0].ToString() != "0" ? tag[0].ToString() : clsFuncs.Get_UserRoles_FirstDepartment();
            for (long i = iStart; i <= iEnd; i++)
            {
                string sUserID = clsFuncs.UserID_AutoCorrection(i.ToString());
                if (clsSQL.User_CheckUserExisted(sUserID))
                    continue;
                if (clsSQL.User_InsertUserInfo(sUserID, sUserID, string.Empty, 0, true, sDepartment, string.Empty) && clsSQL.User_UpdateCardNo(sUserID, i.ToString()))
                {
                    dt.Rows.Add(sUserID, sUserID, i.ToString());
                    bSucceed = true;
                }
            }
            return dt;
        }
    }
}
