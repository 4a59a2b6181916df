// Stand-in for FarsiLibrary.FX.Win.Controls.FXDatePicker: a plain WPF control that holds its
// selected date and its drop-down state and raises SelectionChanged and DropDownClosed. It draws
// nothing beyond the base control.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace FarsiLibrary.FX.Win.Controls
{
    public class FXDatePicker : Control
    {
        private DateTime? selectedDateTime;
        private bool isDropDownOpen;

        public event SelectionChangedEventHandler SelectionChanged;
        public event RoutedEventHandler DropDownClosed;

        public FXMonthView MonthView { get; } = new FXMonthView();

        public DateTime? SelectedDateTime
        {
            get => selectedDateTime;
            set
            {
                if (selectedDateTime == value)
                    return;
                DateTime? old = selectedDateTime;
                selectedDateTime = value;
                if (value.HasValue)
                    MonthView.ViewDateTime = value.Value;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(Selector.SelectionChangedEvent,
                    old.HasValue ? new object[] { old.Value } : new object[0],
                    value.HasValue ? new object[] { value.Value } : new object[0]));
            }
        }

        public bool IsDropDownOpen
        {
            get => isDropDownOpen;
            set
            {
                bool wasOpen = isDropDownOpen;
                isDropDownOpen = value;
                if (wasOpen && !value)
                    DropDownClosed?.Invoke(this, new RoutedEventArgs());
            }
        }
    }
}
