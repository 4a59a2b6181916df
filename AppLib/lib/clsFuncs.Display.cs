using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using AppLib.IngressLib;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The gender that its letter stands for ("M", "F"), in the chosen language; other text as it is.</summary>
        public static string ReturnStringGenderByCharGender(string sGender)
        {
            switch ((sGender ?? string.Empty).Trim().ToUpperInvariant())
            {
                case "M": return PopulateMultilangual("Male");
                case "F": return PopulateMultilangual("Female");
                default: return (sGender ?? string.Empty).Trim();
            }
        }

        /// <summary>The name of a terminal privilege level (0 user, 1 enroller, 2 administrator, 3 super administrator) in the chosen language.</summary>
        public static string ReturnStringPrivilegeByIntPrivilege(int iPrivilege)
        {
            switch (iPrivilege)
            {
                case 1: return PopulateMultilangual("Enroller");
                case 2: return PopulateMultilangual("Administrator");
                case 3: return PopulateMultilangual("Super Administrator");
                default: return PopulateMultilangual("User");
            }
        }

        /// <summary>The name of a weekday counted from 1 (1 = Sunday) in the chosen language.</summary>
        public static string ReturnStringWeekday(int iDay)
        {
            return GetWeekdayNameByIndex(iDay - 1, SystemSettings.LanguageCode);
        }

        /// <summary>The place (0-6) of a weekday (0 = Sunday) in a week that starts on the given first day.</summary>
        public static int Roster_GetOrderFirstDayOfWeek(DayOfWeek firstDayOfWeek, int iDayOfWeek)
        {
            return ((iDayOfWeek - (int)firstDayOfWeek) % 7 + 7) % 7;
        }

        /// <summary>The pattern of a time in the given time format: "hh:mm tt" for the 12-hour clock, else "HH:mm".</summary>
        public static string Schedule_GetQueryTimeFormat(DateTimeFormat_TimeFormat timeFormat)
        {
            return timeFormat == DateTimeFormat_TimeFormat.Hour12 ? "hh:mm tt" : "HH:mm";
        }

        /// <summary>The tree item that holds the element (the element itself or its nearest ancestor); null when there is none.</summary>
        public static TreeViewItem VisualUpwardSearch(DependencyObject source)
        {
            while (source != null && !(source is TreeViewItem))
                source = source is Visual ? VisualTreeHelper.GetParent(source) : LogicalTreeHelper.GetParent(source);
            return source as TreeViewItem;
        }

        /// <summary>Collapses the tree item and every item below it.</summary>
        public static void Tree_Collapse(TreeViewItem item)
        {
            if (item == null)
                return;
            foreach (object objChild in item.Items)
                Tree_Collapse(objChild as TreeViewItem);
            item.IsExpanded = false;
        }
        /// <summary>A menu item with the header that runs the handler when clicked, enabled or not.</summary>
        public static MenuItem CreateMenuItem(string sHeader, RoutedEventHandler clickHandler, bool isEnabled)
        {
            MenuItem item = new MenuItem { Header = sHeader, IsEnabled = isEnabled };
            if (clickHandler != null)
                item.Click += clickHandler;
            return item;
        }

        /// <summary>A menu item with the header, enabled or not, with no handler.</summary>
        public static MenuItem CreateMenuItem(string sHeader, bool isEnabled)
        {
            return CreateMenuItem(sHeader, null, isEnabled);
        }

        /// <summary>A menu item with the header that runs the handler when clicked, shown or collapsed.</summary>
        public static MenuItem CreateMenuItemWithIconAndVisibility(string sHeader, RoutedEventHandler clickHandler, bool isVisible)
        {
            MenuItem item = CreateMenuItem(sHeader, clickHandler, true);
            item.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
            return item;
        }

        /// <summary>A menu item with the header, shown or collapsed, with no handler.</summary>
        public static MenuItem CreateMenuItemWithIconAndVisibility(string sHeader, bool isVisible)
        {
            return CreateMenuItemWithIconAndVisibility(sHeader, null, isVisible);
        }

        /// <summary>A caption text of the given font size, bold or normal.</summary>
        public static TextBlock CreateHeader(string sText, double dFontSize, bool isBold)
        {
            return new TextBlock { Text = sText, FontSize = dFontSize, FontWeight = isBold ? FontWeights.Bold : FontWeights.Normal };
        }

        /// <summary>Lays the element out from right to left when the chosen language is written so, else from left to right.</summary>
        public static void HeaderChangeRegion(FrameworkElement element)
        {
            if (element != null)
                element.FlowDirection = IsRightToLeftLanguage() ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }
    }
}
