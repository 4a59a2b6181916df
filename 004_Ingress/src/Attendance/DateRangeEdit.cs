using System;
using System.Windows.Controls;

namespace Ingress.Attendance
{
    /// <summary>A period picked as its first and last day.</summary>
    public class DateRange
    {
        public DateTime? Start { get; set; }
        public DateTime? End { get; set; }
    }

    /// <summary>
    /// Picks a period with two date pickers; EditValue is the period they show (this month when
    /// nothing is picked).
    /// </summary>
    public class DateRangeEdit : StackPanel
    {
        private readonly DatePicker start = new DatePicker(), end = new DatePicker();

        public DateRangeEdit()
        {
            Orientation = Orientation.Horizontal;
            DateTime today = DateTime.Today;
            start.SelectedDate = new DateTime(today.Year, today.Month, 1);
            end.SelectedDate = start.SelectedDate.Value.AddMonths(1).AddDays(-1);
            Children.Add(start);
            Children.Add(end);
        }

        public DateRange EditValue
        {
            get { return new DateRange { Start = start.SelectedDate, End = end.SelectedDate }; }
            set { start.SelectedDate = value?.Start; end.SelectedDate = value?.End; }
        }
    }
}
