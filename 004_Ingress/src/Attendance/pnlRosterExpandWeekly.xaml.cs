using System.Windows.Controls;
using AppLib.lib;

namespace Ingress.Attendance
{
    /// <summary>
    /// The weekly part of a new roster: its name, description and the weekly pattern it repeats,
    /// which winNewSchedule reads when it saves.
    /// </summary>
    public partial class pnlRosterExpandWeekly : UserControl
    {
        private int _iRosterID = 0, _iRosterType = 0;
        private string[] _pattern;

        public pnlRosterExpandWeekly(string sIdRoster, int iRosterType, string sRosterDesc, string sRosterName,
            params string[] pattern)
        {
            InitializeComponent();
            _iRosterID = clsCommon.ToInt(sIdRoster);
            _iRosterType = iRosterType;
            _pattern = pattern;
            txtName.Text = sRosterName;
            txtDesc.Text = sRosterDesc;
        }
    }
}
