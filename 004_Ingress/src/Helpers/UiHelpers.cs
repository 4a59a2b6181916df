/*
 * Builds small WPF layout pieces and runs several data helpers. The layout pieces are fixed-width
 * Grids with 25-high rows, and TextBlocks already placed in a grid cell. The data helpers filter
 * selected DataTable rows, fill wage defaults, collect department names recursively, compare
 * dotted version strings, reformat comma lists and check whether a day column fits a month. Most
 * grid builders create only row and column definitions and leave children to the caller; the
 * work-hour and description grids add their own text blocks through GenerateTextBlock. Every
 * method is static, and GetWages reads its defaults from static members of Ingress.MainWindow.
 * Several methods swallow exceptions and return an empty string, -1 or false instead.
 */
using AppLib.lib;
using FarsiLibrary.FX.Utils;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Ingress.Helpers
{
    internal partial class UiHelpers
    {
        /// <summary>
        /// Builds a 300-wide two-column grid from up to two DataRows: row 0 gives work hours and
        /// row 1 gives overtime. The columns are 1 and 2 stars, roughly 100 and 200 wide. Any rows
        /// past the second are ignored, and each row used must have WorkHour and Settime columns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Grid GenerateWorkHourGrid(DataRow[] Data)
        {
            string WorkHour = string.Empty;
            string OTHour = string.Empty;
            string WorkHourText = string.Empty;
            string OTHourText = string.Empty;
            bool IsSetOff = false;
            bool IsSetOff2 = false;
            WorkHour = Data.Length > 0 ? Data[0]["WorkHour"].ToString() : string.Empty;
            // A Settime other than "00:00:00" or empty selects the alternative label text. With an
            // empty array the flag stays false, WorkHour stays empty and the value cell reads ": "
            // followed by the normal label.
            IsSetOff = Data.Length > 0 ? Data[0]["Settime"].ToString() != "00:00:00" && Data[0]["Settime"].ToString() != "" : false;
            WorkHourText = IsSetOff ? clsFuncs.PopulateMultilangual("کسر کارکرد روزانه") : clsFuncs.PopulateMultilangual("کارکرد روزانه");
            OTHour = Data.Length > 1 ? Data[1]["WorkHour"].ToString() : string.Empty;
            IsSetOff2 = Data.Length > 1 ? Data[1]["Settime"].ToString() != "00:00:00" && Data[1]["Settime"].ToString() != "" : false;
            OTHourText = IsSetOff2 ? clsFuncs.PopulateMultilangual("کسر اضافه کاری روزانه") : clsFuncs.PopulateMultilangual("اضافه کاری روزانه");

            Grid grid = new Grid();
            grid.Width = 300;
            ColumnDefinition column1 = new ColumnDefinition();
            ColumnDefinition column2 = new ColumnDefinition();
            column1.Width = new GridLength(1, GridUnitType.Star);
            column2.Width = new GridLength(2, GridUnitType.Star);
            grid.ColumnDefinitions.Add(column1);
            grid.ColumnDefinitions.Add(column2);
            RowDefinition row1 = new RowDefinition();
            row1.Height = new GridLength(25);
            grid.RowDefinitions.Add(row1);
            TextBlock workHour_TextBlock = GenerateTextBlock(clsFuncs.PopulateMultilangual("کارکرد"), 0, 0);
            // Both blocks target row 0 but are added to Children only in the branches below, so
            // the work-hour pair always comes before the overtime pair.
            TextBlock workHour_valueTextblock = GenerateTextBlock(": " + WorkHour + " " + WorkHourText + " ", 0, 1);

            // The overtime row is created only when a second DataRow exists, so a one-row input
            // yields a single 25-high row.
            if (Data.Length > 1)
            {
                RowDefinition row2 = new RowDefinition();
                row2.Height = new GridLength(25);
                grid.RowDefinitions.Add(row2);
                TextBlock otHour_TextBlock = GenerateTextBlock(clsFuncs.PopulateMultilangual("اضافه کاری"), 1, 0);
                TextBlock otHour_valueTextblock = GenerateTextBlock(": " + OTHour + " " + OTHourText + " ", 1, 1);
                grid.Children.Add(workHour_TextBlock);
                grid.Children.Add(workHour_valueTextblock);
                grid.Children.Add(otHour_TextBlock);
                grid.Children.Add(otHour_valueTextblock);
            }
            else
            {
                grid.Children.Add(workHour_TextBlock);
                grid.Children.Add(workHour_valueTextblock);
            }

            return grid;
        }

        /// <summary>
        /// Two equal star columns in a 200-wide grid. The caption gets a colon appended and Data is
        /// shown as given. Both sit in row 0 without any RowDefinition, so the grid's single
        /// implicit row holds them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Grid GenerateDescriptionGrid(string Data)
        {
            Grid grid = new Grid();
            grid.Width = 200;
            ColumnDefinition column1 = new ColumnDefinition();
            ColumnDefinition column2 = new ColumnDefinition();
            column1.Width = new GridLength(1, GridUnitType.Star);
            column2.Width = new GridLength(1, GridUnitType.Star);
            grid.ColumnDefinitions.Add(column1);
            grid.ColumnDefinitions.Add(column2);
            TextBlock workHour_TextBlock = GenerateTextBlock(clsFuncs.PopulateMultilangual("توضیحات") + ":", 0, 0);
            TextBlock workHour_valueTextblock = GenerateTextBlock(Data, 0, 1);
            grid.Children.Add(workHour_TextBlock);
            grid.Children.Add(workHour_valueTextblock);
            return grid;
        }

        /// <summary>
        /// Creates an empty 220-wide grid with two equal columns and HourCount fixed rows of 25
        /// each. Zero or a negative count adds no rows, leaving only the implicit one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Grid GenerateRowsGrid(int HourCount)
        {
            Grid grid = new Grid();
            grid.Width = 220;
            ColumnDefinition column1 = new ColumnDefinition();
            ColumnDefinition column2 = new ColumnDefinition();
            column1.Width = new GridLength(1, GridUnitType.Star);
            column2.Width = new GridLength(1, GridUnitType.Star);
            grid.ColumnDefinitions.Add(column1);
            grid.ColumnDefinitions.Add(column2);
            for (int i = 0; i < HourCount; i++)
            {
                RowDefinition row = new RowDefinition();
                row.Height = new GridLength(25);
                grid.RowDefinitions.Add(row);
            }
            return grid;
        }

        /// <summary>
        /// Works like GenerateRowsGrid, but when Has2 is set the grid widens to 450 and the first
        /// column becomes a fixed 110. One extra row is also appended, with a height that grows
        /// with Length.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Grid GenerateDetailGrid(int HourCount, bool Has2, int Length)
        {
            Grid grid = new Grid();
            grid.Width = !Has2 ? 220 : 450;
            ColumnDefinition column1 = new ColumnDefinition();
            ColumnDefinition column2 = new ColumnDefinition();
            column1.Width = !Has2 ? new GridLength(1, GridUnitType.Star) : new GridLength(110);
            column2.Width = new GridLength(1, GridUnitType.Star);
            grid.ColumnDefinitions.Add(column1);
            grid.ColumnDefinitions.Add(column2);
            for (int i = 0; i < HourCount; i++)
            {
                RowDefinition row = new RowDefinition();
                row.Height = new GridLength(25);
                grid.RowDefinitions.Add(row);
            }
            if (Has2)
            {
                int Point = 0;
                // Length is bucketed into steps of 19: 1–50 gives 19, 51–100 gives 38 and 101–150
                // gives 57. Everything else gives 76, including 0, negatives and anything over
                // 150. For example, Length 120 lands in the third bucket and the extra row is 57
                // high.
                if (Length > 0 && Length <= 50)
                    Point = 19;
                else if (Length > 50 && Length <= 100)
                    Point = 38;
                else if (Length > 100 && Length <= 150)
                    Point = 57;
                else
                    Point = 76;
                RowDefinition row = new RowDefinition();
                row.Height = new GridLength(Point);
                grid.RowDefinitions.Add(row);
            }
            return grid;
        }

        /// <summary>
        /// Adds the same fixed rows and Length-sized trailing row as GenerateDetailGrid with Has2.
        /// The grid is 450 wide but has no column definitions, so content fills one full-width
        /// column.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Grid GenerateWideGrid(int HourCount, int Length)
        {
            Grid grid = new Grid();
            grid.Width = 450;
            for (int i = 0; i < HourCount; i++)
            {
                RowDefinition row = new RowDefinition();
                row.Height = new GridLength(25);
                grid.RowDefinitions.Add(row);
            }
            int Point = 0;
            if (Length > 0 && Length <= 50)
                Point = 19;
            else if (Length > 50 && Length <= 100)
                Point = 38;
            else if (Length > 100 && Length <= 150)
                Point = 57;
            else
                Point = 76;
            // The trailing row is added unconditionally, so even with HourCount 0 the grid has
            // this one row.
            RowDefinition row2 = new RowDefinition();
            row2.Height = new GridLength(Point);
            grid.RowDefinitions.Add(row2);
            return grid;
        }

        /// <summary>
        /// Returns a bold, wrapping, vertically centred text block placed at the given cell; both
        /// the work-hour and description grids use it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TextBlock GenerateTextBlock(string text, int row, int column)
        {
            TextBlock workHour_valueTextblock = new TextBlock();
            workHour_valueTextblock.Text = text;
            workHour_valueTextblock.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            workHour_valueTextblock.FontWeight = System.Windows.FontWeights.Bold;
            workHour_valueTextblock.TextWrapping = TextWrapping.Wrap;
            Grid.SetRow(workHour_valueTextblock, row);
            // Column 2 is not a real column index here; it means span both columns. The block
            // keeps the default column 0 and SetColumnSpan receives 2. Any other value, including
            // 0 and 1, is used as a plain column index.
            if (column == 2)
            {
                Grid.SetColumnSpan(workHour_valueTextblock, column);
            }
            else
            {
                Grid.SetColumn(workHour_valueTextblock, column);
            }
            return workHour_valueTextblock;
        }

        /// <summary>
        /// Follows the same placement rules as GenerateTextBlock, including the column-2 span, but
        /// with normal font weight.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TextBlock GenerateNormalTextBlock(string text, int row, int column)
        {
            TextBlock workHour_valueTextblock = new TextBlock();
            workHour_valueTextblock.Text = text;
            workHour_valueTextblock.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            workHour_valueTextblock.TextWrapping = TextWrapping.Wrap;
            Grid.SetRow(workHour_valueTextblock, row);
            if (column == 2)
            {
                Grid.SetColumnSpan(workHour_valueTextblock, column);
            }
            else
            {
                Grid.SetColumn(workHour_valueTextblock, column);
            }
            return workHour_valueTextblock;
        }

        /// <summary>
        /// Follows the same placement rules as GenerateTextBlock, including the column-2 span, but
        /// sets italic style instead of bold.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TextBlock GenerateItalicTextBlock(string text, int row, int column)
        {
            TextBlock workHour_valueTextblock = new TextBlock();
            workHour_valueTextblock.Text = text;
            workHour_valueTextblock.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            workHour_valueTextblock.FontStyle = System.Windows.FontStyles.Italic;
            workHour_valueTextblock.TextWrapping = TextWrapping.Wrap;
            Grid.SetRow(workHour_valueTextblock, row);
            if (column == 2)
            {
                Grid.SetColumnSpan(workHour_valueTextblock, column);
            }
            else
            {
                Grid.SetColumn(workHour_valueTextblock, column);
            }
            return workHour_valueTextblock;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TextBlock GenerateTopTextBlock(string text, int row, int column)
        {
            TextBlock workHour_valueTextblock = new TextBlock();
            workHour_valueTextblock.Text = text;
            workHour_valueTextblock.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            workHour_valueTextblock.FontWeight = System.Windows.FontWeights.Bold;
            workHour_valueTextblock.TextWrapping = TextWrapping.Wrap;
            // This later assignment overrides the centring set above, so the text ends up
            // top-aligned within its row.
            workHour_valueTextblock.VerticalAlignment = VerticalAlignment.Top;
            Grid.SetRow(workHour_valueTextblock, row);
            if (column == 2)
            {
                Grid.SetColumnSpan(workHour_valueTextblock, column);
            }
            else
            {
                Grid.SetColumn(workHour_valueTextblock, column);
            }
            return workHour_valueTextblock;
        }

        /// <summary>
        /// Returns a bold block with a caller-supplied brush. Unlike the other builders it has no
        /// column-2 span rule, so the column value always goes to SetColumn.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TextBlock GenerateColoredTextBlock(string text, int row, int column, SolidColorBrush foreground)
        {
            TextBlock workHour_valueTextblock = new TextBlock();
            workHour_valueTextblock.Text = text;
            workHour_valueTextblock.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            workHour_valueTextblock.FontWeight = System.Windows.FontWeights.Bold;
            workHour_valueTextblock.Foreground = foreground;
            workHour_valueTextblock.TextWrapping = TextWrapping.Wrap;
            Grid.SetRow(workHour_valueTextblock, row);
            Grid.SetColumn(workHour_valueTextblock, column);
            return workHour_valueTextblock;
        }

        /// <summary>
        /// Not placed in any grid cell; a MaxWidth of 300 with wrapping makes long text break over
        /// several left-aligned lines.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TextBlock GenerateToolTipTextBlock(string text)
        {
            TextBlock workHour_valueTextblock = new TextBlock();
            workHour_valueTextblock.MaxWidth = 300;
            workHour_valueTextblock.Text = text;
            workHour_valueTextblock.TextWrapping = TextWrapping.Wrap;
            workHour_valueTextblock.HorizontalAlignment = HorizontalAlignment.Left;
            workHour_valueTextblock.VerticalAlignment = VerticalAlignment.Center;
            return workHour_valueTextblock;
        }

        /// <summary>
        /// Returns a new table with the grid's schema, holding only rows whose IsSelect value
        /// converts to true through clsCommon.ToBoolean. ItemsSource must be a DataTable; otherwise
        /// dt is null and the Clone call throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetSelectedRows(DevExpress.Xpf.Grid.GridControl GridControl)
        {
            using (DataTable dt = GridControl.ItemsSource as DataTable)
            {
                // Clone copies columns and constraints but no rows; ImportRow then copies each
                // chosen row with its values and row state.
                DataTable returnValue = dt.Clone();
                foreach (DataRow row in dt.Rows)
                {
                    if (clsCommon.ToBoolean(row["IsSelect"]))
                    {
                        returnValue.ImportRow(row);
                    }
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Returns three strings in the fixed order WorkHour, OTHour, DiffOTHour. Each argument
        /// equal to the literal "notset" is replaced by the matching static default on
        /// Ingress.MainWindow for day type "1" to "4". Other argument values pass through
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetWages(string WorkHour, string OTHour, string DiffOTHour, string DayType)
        {
            List<string> result = new List<string>();
            switch (DayType)
            {
                case "1":
                    //روز کاری
                    WorkHour = WorkHour == "notset" ? Ingress.MainWindow.gWorkday_Wages_WorkHour.ToString() : WorkHour;
                    OTHour = OTHour == "notset" ? Ingress.MainWindow.gWorkday_Wages_OTHour.ToString() : OTHour;
                    DiffOTHour = DiffOTHour == "notset" ? Ingress.MainWindow.gWorkday_Wages_DiffOTHour.ToString() : DiffOTHour;
                    break;
                case "2":
                    //روز تعطیل
                    WorkHour = WorkHour == "notset" ? Ingress.MainWindow.gRestday_Wages_WorkHour.ToString() : WorkHour;
                    OTHour = OTHour == "notset" ? Ingress.MainWindow.gRestday_Wages_OTHour.ToString() : OTHour;
                    DiffOTHour = DiffOTHour == "notset" ? Ingress.MainWindow.gRestday_Wages_DiffOTHour.ToString() : DiffOTHour;
                    break;
                case "3":
                    //روز مرخصی
                    WorkHour = WorkHour == "notset" ? Ingress.MainWindow.gOffday_Wages_WorkHour.ToString() : WorkHour;
                    OTHour = OTHour == "notset" ? Ingress.MainWindow.gOffday_Wages_OTHour.ToString() : OTHour;
                    DiffOTHour = DiffOTHour == "notset" ? Ingress.MainWindow.gOffday_Wages_DiffOTHour.ToString() : DiffOTHour;
                    break;
                case "4":
                    //روز تعطیل
                    WorkHour = WorkHour == "notset" ? Ingress.MainWindow.gHoliday_Wages_WorkHour.ToString() : WorkHour;
                    OTHour = OTHour == "notset" ? Ingress.MainWindow.gHoliday_Wages_OTHour.ToString() : OTHour;
                    DiffOTHour = DiffOTHour == "notset" ? Ingress.MainWindow.gHoliday_Wages_DiffOTHour.ToString() : DiffOTHour;
                    break;
                // An unknown DayType replaces nothing, so any "notset" value comes back as
                // "notset".
                default:
                    break;
            }
            result.Add(WorkHour);
            result.Add(OTHour);
            result.Add(DiffOTHour);
            return result;
        }

        /// <summary>
        /// Walks the department tree depth-first from iParentID, returning each descendant's name
        /// followed by a comma, and calls DepartmentTreeNode for each descendant on the way down.
        /// Example: if 1 has children A (2) and B (3) and A has child C (4), the result is
        /// "A,C,B,". A non-empty result always ends with a comma.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetChildDepartments(int iParentID, TreeView trvDepartmentName)
        {
            string Query = string.Empty;
            try
            {
                using (DataTable dt = clsSQL.Department_Get(iParentID.ToString()))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        Query += dr["DepartmentName"].ToString() + ",";
                        DepartmentTreeNode(clsCommon.ToInt(dr["DepartmentID"]), trvDepartmentName);
                        Query += GetChildDepartments(clsCommon.ToInt(dr["DepartmentID"]), trvDepartmentName);
                    }
                }
            }
            catch
            {
            }
            // Exceptions are swallowed at each level. A failure stops only the loop of the call
            // where it occurs, which returns the names gathered so far, and its caller carries on
            // with its remaining children.
            return Query;
        }

        /// <summary>
        /// Returns a positive number when standardValue is the higher version, a negative one when
        /// currentValue is, and 0 when they match.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CompareVersion(string standardValue, string currentValue)
        {
            try
            {
                // Each dot-separated part is compared in turn. A longer part always ranks higher,
                // whatever its characters, so "10" is greater than "9". Only parts of equal length
                // are compared by content. A null argument goes to the catch and gives -1.
                string[] standardParts = standardValue.Split('.');
                string[] currentParts = currentValue.Split('.');
                for (int i = 0; i < Math.Min(standardParts.Length, currentParts.Length); i++)
                {
                    if (standardParts[i].Length != currentParts[i].Length)
                        return standardParts[i].Length > currentParts[i].Length ? 1 : -1;
                    // Equal-length parts are compared as strings by Comparer.Default, which uses
                    // the current culture. So "10" against "12" is settled character by character
                    // and gives a negative result.
                    int partResult = System.Collections.Comparer.Default.Compare(standardParts[i], currentParts[i]);
                    if (partResult != 0)
                        return partResult;
                }
                // When every shared part matches, the version with more parts ranks higher: "1.2"
                // against "1.2.0" gives -1.
                return standardParts.Length.CompareTo(currentParts.Length);
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Rejoins a comma list with ", " between items, so "1,2,4" becomes "1, 2, 4". Items are
        /// not trimmed, so " 2" keeps its leading space.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string FormatDayTypes(string DayTypeValues)
        {
            string result = string.Empty;
            try
            {
                string[] ResultArr = DayTypeValues.Split(',');
                foreach (string item in ResultArr)
                {
                    result += item + ", ";
                }
                // Split yields at least one item, so result is never empty here and the trailing
                // ", " is removed. An empty input gives [""], builds ", " and ends as an empty
                // string. A null input throws in Split, and the catch returns an empty string.
                result = result != string.Empty ? result.Remove(result.Length - 2, 2) : result;
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Decides whether a day column exists in zero-based month i of the current calendar. The
        /// day number is the second underscore-separated part of the header caption, or of
        /// FieldName when the caption has no underscore. A missing or unparsable number, a null
        /// caption or any other exception gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsValidDayColumn(DevExpress.Xpf.Grid.GridColumn column, int i, bool IsLeapYear)
        {
            int day = 0;
            try
            {
                string[] LarryText = column.HeaderCaption.ToString().Split('_');
                if (LarryText.Length == 1) LarryText = column.FieldName.ToString().Split('_');
                day = Convert.ToInt32(LarryText[1]);
                // Only limits below 31 are checked. A month not listed in a branch accepts any
                // day, and so does any i outside 0–11.
                switch (CultureHelper.CalendarType)
                {
                    // Even month indices allow 30 days and odd ones 29, except the last month
                    // (11), which allows 30 only when IsLeapYear is set.
                    case CalendarType.Hijri:
                        if (i == 0 || i == 2 || i == 4 || i == 6 || i == 8 || i == 10)
                        {
                            if (day > 30)
                                return false;
                        }
                        if (i == 1 || i == 3 || i == 5 || i == 7 || i == 9)
                        {
                            if (day > 29)
                                return false;
                        }
                        if (i == 11)
                        {
                            if (IsLeapYear)
                            {
                                if (day > 30)
                                    return false;
                            }
                            else
                            {
                                if (day > 29)
                                    return false;
                            }
                        }
                        break;
                    // Months 0–5 are unchecked and months 6–10 allow 30 days. Month 11 allows 30
                    // in a leap year, otherwise 29. Example: day 30 with i 11 and IsLeapYear false
                    // returns false.
                    case CalendarType.Persian:
                        if (i == 6 || i == 7 || i == 8 || i == 9 || i == 10)
                        {
                            if (day > 30)
                                return false;
                        }
                        if (i == 11)
                        {
                            if (IsLeapYear)
                            {
                                if (day > 30)
                                    return false;
                            }
                            else
                            {
                                if (day > 29)
                                    return false;
                            }
                        }
                        break;
                    // Any other calendar uses Gregorian month lengths. Indices 3, 5, 8 and 10
                    // allow 30 days, and index 1 allows 29 when IsLeapYear is set and 28
                    // otherwise.
                    default:
                        if (i == 3 || i == 5 || i == 8 || i == 10)
                        {
                            if (day > 30)
                                return false;
                        }
                        if (i == 1)
                        {
                            if (IsLeapYear)
                            {
                                if (day > 29)
                                    return false;
                            }
                            else
                            {
                                if (day > 28)
                                    return false;
                            }
                        }
                        break;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
