using System.Windows.Controls;

namespace Ingress.Attendance
{
    /// <summary>
    /// The flexible part of a new schedule: its name, description, breaks, overtime and rounding,
    /// which winNewSchedule reads when it saves.
    /// </summary>
    public partial class pnlScheExpandFlexi : UserControl
    {
        private string sID = string.Empty;
        private string sWork = string.Empty;

        public pnlScheExpandFlexi(string scheduleId, string work, string desc, string name)
        {
            InitializeComponent();
            sID = scheduleId;
            sWork = work;
            txtName.Text = name;
            txtDesc.Text = desc;
        }
    }
}
