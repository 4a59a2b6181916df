using System;
using System.Data;

namespace Ingress.Attendance
{
    /// <summary>
    /// The fields of pnlHolidayList's lost pieces, as its pieces use them.
    /// </summary>
    public partial class pnlHolidayList
    {
        private DateTime Qy9HNdY1fJ1;
        private DataTable HQoHNy0q9iB;
        private bool cuBHpYwmNjp, ypfHpVhthBj, rI3HpUWG7Qu, GULHpbLb5Fv, IVrHpRgw98U, tkZHpQ1yNwn, JcfHpJ36mQP, quPHpN7eUkU;
        private string wmOHpfQmI8W = string.Empty, vWhHpc1Gdw8 = string.Empty;
        private double qGvHppI0TDs;
        private int intDay;

        // The year the calendar shows: the chosen one, else this year.
        private int getDate(bool isNext)
        {
            if (currentYear == 0) currentYear = DateTime.Now.Year;
            return currentYear;
        }
    }
}
