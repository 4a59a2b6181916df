using System.Windows.Controls;

namespace Ingress.Attendance
{
    /// <summary>
    /// The daily part of a new schedule: up to three periods, each with its times, tolerances and
    /// rounding, which winNewSchedule reads when it saves.
    /// </summary>
    public partial class pnlScheExpandDaily : UserControl
    {
        private string sID = string.Empty;
        private string sWork = string.Empty;

        public pnlScheExpandDaily(string scheduleId, string work, string name1, string name2, string name3)
        {
            InitializeComponent();
            sID = scheduleId;
            sWork = work;
            txtName1.Text = name1;
            txtName2.Text = name2;
            txtName3.Text = name3;
        }
    }
}
