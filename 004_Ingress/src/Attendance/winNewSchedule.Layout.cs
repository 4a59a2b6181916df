/*
 * Builds the window's content in code: a grid holding a scroll viewer over a stack panel, plus
 * Cancel, OK, Expand and Reset buttons, each wired to its Click handler.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using Newtonsoft.Json;

using System.Web.UI;
using System.Web.UI.WebControls;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winNewSchedule.xaml
    /// </summary>
    public partial class winNewSchedule : DXWindow
    {
        public winNewSchedule()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Guarded by a one-time flag, so a second call returns at once and never rebuilds the grid
        /// or attaches duplicate Click handlers.
        /// </summary>
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;

            winNewSimpleSchedule = this;

            grdNewSchedule = new System.Windows.Controls.Grid();

            scrollViewer = new System.Windows.Controls.ScrollViewer();
            stackPanel1 = new System.Windows.Controls.StackPanel();
            scrollViewer.Content = stackPanel1;
            grdNewSchedule.Children.Add(scrollViewer);

            btnCancel = new System.Windows.Controls.Button();
            btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
            grdNewSchedule.Children.Add(btnCancel);

            btnOK = new System.Windows.Controls.Button();
            btnOK.Click += new RoutedEventHandler(btnOK_Click);
            grdNewSchedule.Children.Add(btnOK);

            btnExpand = new System.Windows.Controls.Button();
            btnExpand.Click += new RoutedEventHandler(btnExpand_Click);
            grdNewSchedule.Children.Add(btnExpand);

            btnReset = new System.Windows.Controls.Button();
            btnReset.Click += new RoutedEventHandler(btnReset_Click);
            grdNewSchedule.Children.Add(btnReset);

            Content = grdNewSchedule;
        }
    }
}
