/*
 * Shows a remark dialog. LoadUI localizes the labels, fills in the given remark, shows the given
 * date on both date pickers, and makes OK the default button. OK and a double-click on the border
 * close the window only when MainWindow.IsServerConfigurationChange returns false. Cancel always
 * closes it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using AppLib;
using AppLib.model;
using AppLib.lib;
using AppLib.IngressLib;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Editors;
using Newtonsoft.Json;
using DevExpress.Xpf.Core;
using Ingressus;

namespace Ingress
{
    public partial class winRemark : DevExpress.Xpf.Core.DXWindow
    {
        #region Declaration
        public List<Attendance.Remark> _remarkCollection;
        #endregion Declaration

        public winRemark()
        {
            InitializeComponent();
            AppLib.lib.clsFuncs.PopulateMultilangual((object)this);
            // Bindings resolve against the shared main window object.
            this.DataContext = MainWindow.objMainWindow;
        }

        public void LoadUI(string sRemark, DateTime dTime)
        {
            PopulateMultilanguage();
            txtRemark.Text = sRemark;
            // Both pickers start on the same date, so the range begins as one day.
            datStart.DisplayDate(dTime);
            datEnd.DisplayDate(dTime);
            btnOK.IsDefault = true;
        }

        private void PopulateMultilanguage()
        {
            this.Title = clsFuncs.PopulateMultilangual("Remark");
            grpRemark.Header = clsFuncs.PopulateMultilangual("Remark");
            lblDate.Text = clsFuncs.PopulateMultilangual("From / To");
            btnOK.Content = clsFuncs.PopulateMultilangual("OK");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Returning here leaves the dialog open.
            if (MainWindow.IsServerConfigurationChange())
                return;

            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Border_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Same guard as OK, so a double-click closes the window only under the same condition.
            if (MainWindow.IsServerConfigurationChange())
                return;

            this.Close();
        }


    }

}
