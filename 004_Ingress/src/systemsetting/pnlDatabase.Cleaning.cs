using System.Windows.Controls;

namespace Ingress.systemsetting
{
    public partial class pnlDatabase : UserControl
    {
        /// <summary>
        /// The cleaning duration that an entry of a keep-for list stands for, the months kept
        /// (read back by Function.DBCleanDropDown); empty for the blank entry.
        /// </summary>
        private string GetTextOfCboMonth(int index)
        {
            switch (index)
            {
                case 1: return "6";
                case 2: return "12";
                case 3: return "24";
                case 4: return "36";
                case 5: return "48";
                case 6: return "60";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// The cleaning choice that an entry of the roster calendar's list stands for (read back
        /// by Function.DBCleanDropDown_Roster); empty for the blank entry.
        /// </summary>
        private string GetDailyText(int index)
        {
            switch (index)
            {
                case 1: return "AnnualRoster";
                case 2: return "AnnualShift";
                case 3: return "AnnualTimetable";
                default: return string.Empty;
            }
        }
    }
}
