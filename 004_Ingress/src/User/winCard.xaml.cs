/*
 * Dialog for adding or editing a card record. After constructing it, the caller calls LoadUI,
 * which picks add or edit mode from a status code, localizes the labels and fills the fields. The
 * card-number button opens a separate dialog that is given the card-number text box, and failures
 * from it are logged instead of being shown.
 */
using System;
using DevExpress.Xpf.Core;
using System.Windows.Controls;
using System.Windows;
using DevExpress.Xpf.Editors;
using System.Windows.Media.Animation;
using System.Windows.Forms;
using System.Timers;
using System.Reflection;
using DevExpress.Xpf.Charts;
using System.Runtime.CompilerServices;
using AppLib.lib;

namespace Ingress.User
{
    public partial class winCard : DXWindow
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public winCard()
        {
            InitializeComponent();
            Helpers.AppHelper.InitializeWindow(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadUI(string sStatus, string sCardNo, string sRemark, DateTime dTime, bool isStatus)
        {
            // Only "I" (add) and "U" (update) are handled; any other code leaves the title, the
            // save button text, field editability and the card-number button as they are set in
            // XAML.
            switch (sStatus)
            {
                case "I":
                    this.Title = clsFuncs.PopulateMultilangual("افزودن ") + " " + clsFuncs.PopulateMultilangual("کارت"); //Add Card
                    btnSave2.Content = clsFuncs.PopulateMultilangual("افزودن"); //Add
                    // In add mode the issue date and card number can take focus and clicks; edit
                    // mode turns both off, so they only display their values.
                    datIssueDate.IsTabStop = datIssueDate.IsHitTestVisible = txtCardNo.IsTabStop = txtCardNo.IsHitTestVisible = true;
                    // For the Time5000 software type the card-number button is hidden; otherwise
                    // the text box's right margin grows from 10 to 50 to leave room for the
                    // visible button.
                    if (AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.Time5000)
                    {
                        txtCardNo.Margin = new Thickness(10, 0, 10, 0);
                        btnCardNo.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        txtCardNo.Margin = new Thickness(10, 0, 50, 0);
                        btnCardNo.Visibility = Visibility.Visible;
                    }
                    break;
                case "U":
                    this.Title = clsFuncs.PopulateMultilangual("ویرایش") + " " + clsFuncs.PopulateMultilangual("کارت"); // Edit
                    btnSave2.Content = clsFuncs.PopulateMultilangual("بروز رسانی"); //Update
                    datIssueDate.IsTabStop = datIssueDate.IsHitTestVisible = txtCardNo.IsTabStop = txtCardNo.IsHitTestVisible = false;
                    txtCardNo.Margin = new Thickness(10, 0, 10, 0);
                    btnCardNo.Visibility = Visibility.Hidden;
                    break;
            }

            btnCancel2.Content = clsFuncs.PopulateMultilangual("انصراف"); //Cancel
            tblIssueDate.Text = clsFuncs.PopulateMultilangual("تاریخ صدور"); //Issue Date
            tblCardNo.Text = clsFuncs.PopulateMultilangual("شماره کارت"); //Card No.
            tblRemark.Text = clsFuncs.PopulateMultilangual("توضیحات"); //Remark
            tblStatus.Text = clsFuncs.PopulateMultilangual("وضعیت"); //Status

            // These values are applied in both modes, after the mode-specific setup.
            txtCardNo.Text = sCardNo;
            txtRemark.Text = sRemark;
            chkStatus.IsChecked = isStatus;

            datIssueDate.DisplayDate(dTime);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnCardNo_Click(object sender, RoutedEventArgs e)
        {
            // Returns without opening anything when the server configuration check reports a
            // change.
            if (MainWindow.IsServerConfigurationChange()) return;

            try
            {
                // The text box itself is passed, not its text.
                winCardError w = new winCardError(txtCardNo);
                w.ShowDialog();
            }
            catch (Exception ex)
            {
                // The error is logged with the module, window and method names, and the user sees
                // no message.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.Name, MethodInfo.GetCurrentMethod().Name, ex.ToString());
            }
        }
    }
}
