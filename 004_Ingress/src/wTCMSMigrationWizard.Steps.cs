using System;
using System.Windows;
using System.Windows.Input;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

namespace Ingress
{
    // The steps of the wizard that its markup wires: from the source folder to the users (DisplayUser),
    // from the users to the import (btnMigrate_Click), and back. The back, grid and option handlers
    // come from wTCMSMigrationWizard.SqlServerSteps.cs (left out), the grid's check column being Select1 here.
    public partial class wTCMSMigrationWizard : DXWindow
    {
        private void btnNext_Intro_Click(object sender, RoutedEventArgs e)
        {
            if (!DisplayUser())
                return;
            tabItem2.IsEnabled = true;
            tabItem2.Focus();
            btnNext_User.IsEnabled = true;
            tabItem1.IsEnabled = false;
            btnNext_Intro.IsEnabled = false;
        }

        private void btnNext_User_Click(object sender, RoutedEventArgs e)
        {
            tabItem3.IsEnabled = true;
            tabItem3.Focus();
            tabItem2.IsEnabled = false;
            btnNext_User.IsEnabled = false;
            btnBack_Import.IsEnabled = false;
            btnClose.IsEnabled = false;
            btnMigrate_Click(sender, e);
            btnBack_Import.IsEnabled = true;
            btnClose.IsEnabled = true;
        }

        private void chkReplaceTerminal_Click(object sender, RoutedEventArgs e)
        {

        }

        private void grdDetail_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GridControl View = sender as GridControl;
            if ((e.OriginalSource) == null)
            {
                return;
            }
            // A click outside any column leaves hitColumn null. The select-all toggle below acts
            // only on a click in the Select column.
            GridColumn hitColumn = ((TableView)View.View).CalcHitInfo((DependencyObject)e.OriginalSource).Column as GridColumn;
            string st = hitColumn == null ? null : hitColumn.FieldName;
            if (st != "Select1")
            {
                return;
            }
            int count = 0;
            for (int i = 0; i < View.VisibleRowCount; i++)
            {
                if (Convert.ToBoolean(View.GetCellValue(i, "Select1")))
                {
                    count++;
                }
            }
            // When every visible row is already selected, a click clears them all. Otherwise it
            // selects them all, so a partly selected list becomes fully selected first.
            if ((count == View.VisibleRowCount))
            {
                for (int i = 0; i < View.VisibleRowCount; i++)
                {
                    View.SetCellValue(i, "Select1", false);
                }
                return;
            }
            for (int i = 0; i < View.VisibleRowCount; i++)
            {
                View.SetCellValue(i, "Select1", true);
            }
        }

        private void grdDetail_KeyDown(object sender, KeyEventArgs e)
        {
            // Arrow keys are marked handled so they never reach the grid's default navigation.
            if (((e.Key == Key.Left) || (e.Key == Key.Right) || (e.Key == Key.Up) || (e.Key == Key.Down)))
            {
                e.Handled = true;
            }
        }

        private void rbDepartment2Section_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void btnBack_User_Click(object sender, RoutedEventArgs e)
        {
            tabItem1.IsEnabled = true;
            tabItem1.Focus();
            btnNext_Intro.IsEnabled = true;
            tabItem2.IsEnabled = false;
            btnBack_User.IsEnabled = true;
        }

        private void btnBack_Import_Click(object sender, RoutedEventArgs e)
        {
            tabItem2.IsEnabled = true;
            tabItem2.Focus();
            btnNext_User.IsEnabled = true;
            tabItem3.IsEnabled = false;
            btnBack_Import.IsEnabled = false;
            btnClose.IsEnabled = true;
        }
    }
}
