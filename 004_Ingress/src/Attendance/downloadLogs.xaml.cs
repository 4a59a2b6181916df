/*
 * A modal confirmation dialog. The constructor sets the prompt and button captions through
 * clsFuncs.PopulateMultilangual and lists each passed string in listBox1. OK and Cancel set
 * DialogResult and close, so a caller using ShowDialog reads the choice.
 */
using AppLib.Data;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using Ingress;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winDownloadLogs.xaml
    /// </summary>
    public partial class winDownloadLogs : DevExpress.Xpf.Core.DXWindow
    {
        public winDownloadLogs(List<string> message)
        {
            InitializeComponent();

            TreeViewHelpers.ControlInvoker.Apply(this);
            // XAML bindings in this window resolve against the shared main-window object.
            this.DataContext = MainWindow.objMainWindow;

            this.tblMessage.Text = clsFuncs.PopulateMultilangual("Attendance: 1290426|ទាញយកទិន្ន័យពីម៉ាស៊ីន?");
            this.btnOK.Content = clsFuncs.PopulateMultilangual("Attendance: 1290474|យល់ព្រម");
            this.btnCancel.Content = clsFuncs.PopulateMultilangual("Attendance: 1290484|មិនយល់ព្រម");


            // A null list throws here, and an empty list leaves the box empty.
            for (int i = 0; i < message.Count; i++)
            {
                listBox1.Items.Add(message[i]);

            }


        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // WPF throws if DialogResult is set on a window not opened with ShowDialog.
            this.DialogResult = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
