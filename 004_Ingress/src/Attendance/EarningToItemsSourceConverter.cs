/*
 * Supplies a WPF binding with a fixed list of fourteen DayType choices, each pairing an fDayType
 * string with an sDayType string, and ignores whatever value is bound. Because it derives from
 * MarkupExtension, XAML can create it inline, and ProvideValue hands back the instance itself.
 * Conversion works one way only.
 */
using AppLib.model;
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Markup;

namespace Ingress.Attendance
{
    public class EarningToItemsSourceConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// This parameterless constructor lets XAML create the converter directly as a markup
        /// extension.
        /// </summary>
        public EarningToItemsSourceConverter() { }

        /// <summary>
        /// Value, targetType, parameter and culture are all ignored. Every call builds a new list,
        /// so separate bindings never share one list instance.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            List<DayType> cellEarning = new List<DayType>();
            // This entry has an empty fDayType. Sitting at index 0, it is the first choice in the
            // list.
            cellEarning.Add(new DayType { fDayType = "", sDayType = "NoEarning" });
            cellEarning.Add(new DayType { fDayType = "work", sDayType = "Work" });
            cellEarning.Add(new DayType { fDayType = "weekly_off", sDayType = "WeeklyOff" });
            cellEarning.Add(new DayType { fDayType = "annual_leave", sDayType = "AnnualLeave" });
            cellEarning.Add(new DayType { fDayType = "medical_leave", sDayType = "MedicalLeave" });
            cellEarning.Add(new DayType { fDayType = "other_leave", sDayType = "OtherLeave" });
            cellEarning.Add(new DayType { fDayType = "accident_leave", sDayType = "AccidentLeave" });
            cellEarning.Add(new DayType { fDayType = "absence", sDayType = "Absence" });
            cellEarning.Add(new DayType { fDayType = "maternity_leave", sDayType = "MaternityLeave" });
            cellEarning.Add(new DayType { fDayType = "paternity_leave", sDayType = "PaternityLeave" });
            cellEarning.Add(new DayType { fDayType = "holiday", sDayType = "Holiday" });
            cellEarning.Add(new DayType { fDayType = "mourning_leave", sDayType = "MourningLeave" });
            cellEarning.Add(new DayType { fDayType = "marriage_leave", sDayType = "MarriageLeave" });
            cellEarning.Add(new DayType { fDayType = "military_service_leave", sDayType = "MilitaryServiceLeave" });

            return cellEarning;
        }

        /// <summary>
        /// A two-way binding that pushes a value back through this converter gets a
        /// NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Returning this makes the markup usage yield the converter itself, so no separate
        /// resource declaration is needed.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
