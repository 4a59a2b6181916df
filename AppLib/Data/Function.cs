using System;
using System.Collections;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace AppLib.Data
{
    /// <summary>The data and helper calls that the screens share.</summary>
    public static partial class Function
    {
        /// <summary>
        /// Moves a progress bar to <paramref name="percent"/> over <paramref name="seconds"/>
        /// (0: at once).
        /// </summary>
        public static void SetPercentPrgBar(ProgressBar prgBar, double percent, double seconds)
        {
            if (prgBar == null) return;
            if (!prgBar.Dispatcher.CheckAccess())
            {
                prgBar.Dispatcher.Invoke(new Action(() => SetPercentPrgBar(prgBar, percent, seconds)));
                return;
            }
            if (seconds <= 0)
            {
                prgBar.BeginAnimation(System.Windows.Controls.Primitives.RangeBase.ValueProperty, null);
                prgBar.Value = percent;
                return;
            }
            DoubleAnimation animation = new DoubleAnimation(percent, new System.Windows.Duration(TimeSpan.FromSeconds(seconds)));
            prgBar.BeginAnimation(System.Windows.Controls.Primitives.RangeBase.ValueProperty, animation);
        }

        /// <summary>The chosen items as one line, for a selection box's text.</summary>
        public static string Report_tbDisplayFormat_Text(IEnumerable items)
        {
            if (items == null) return string.Empty;
            return string.Join(", ", items.Cast<object>());
        }

        /// <summary>The chosen items one a line, for a selection box's tooltip.</summary>
        public static string Report_tbDisplayFormat_List(IEnumerable items)
        {
            if (items == null) return string.Empty;
            return string.Join(Environment.NewLine, items.Cast<object>());
        }
    }
}
