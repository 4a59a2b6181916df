// Stand-in for FarsiLibrary.FX.Win.Controls.FXMonthView: the month shown in the date picker's drop-down.
using System;
using System.Windows.Controls;

namespace FarsiLibrary.FX.Win.Controls
{
    public class FXMonthView : Control
    {
        /// <summary>The content of the Today button.</summary>
        public object ShowTodayButtonContent { get; set; }

        /// <summary>A date in the month that the view shows.</summary>
        public DateTime ViewDateTime { get; set; } = DateTime.Today;
    }
}
