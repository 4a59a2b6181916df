/*
 * Builds WPF Grids that show a day's hour figures as label/value pairs, with labels in column 0
 * and values in column 1. The hour methods can also show lookup rows from a DataTable, the
 * employee code and name, or a remarks text. Each hours method first swaps a day-type marker in
 * its hour strings for a value from static MainWindow fields, then lays out the rows. Rows are
 * sized up front through NewGrid or AddGridDefinition and filled by row index, so the row count
 * requested has to match the rows later filled. Labels pass through AppLib's multilingual lookup,
 * and values are prefixed with ": ".
 */
using System;
using System.Linq;
using System.Windows.Controls;

namespace Ingress
{
    partial class TooltipBuilder
    {
        /// <summary>
        /// Returns a grid with one row per DtHeads row (its "Head" column, placed in column 2),
        /// then optional employee code and name rows, then four hour rows. Example: two heads plus
        /// a code and a name use rows 0-1 for heads, 2 for the code, 3 for the name and 4-7 for
        /// hours, which matches the 6 + 2 = 8 rows requested.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Controls.Grid CreateEmployeeHoursGrid(string EmpCode, string EmpName, string WH, string OTH, string DOTH, string ExpType, System.Data.DataTable DtHeads)
        {
            int i = 0;

            Grid grid1 = new Grid();

            // Sizing in effect: 6 + heads rows when EmpCode is non-empty and EmpName is neither
            // empty nor "***", 5 + heads when EmpCode is non-empty otherwise, and 4 + heads when
            // EmpCode is empty. The third and fourth branches both give 5 + heads: an empty
            // EmpName with no heads matches the third as 5 + 0, and "***" with no heads falls to
            // the fourth.
            if ((EmpCode != string.Empty) & (!(EmpName == string.Empty | (EmpName == "***"))) & DtHeads.Rows.Count > 0)
                grid1 = NewGrid(6 + DtHeads.Rows.Count);
            else if ((EmpCode != string.Empty) & (!(EmpName == string.Empty | (EmpName == "***"))) & !(DtHeads.Rows.Count > 0))
                grid1 = NewGrid(6);
            else if ((EmpCode != string.Empty) & ((EmpName == string.Empty | (EmpName == "***") & DtHeads.Rows.Count > 0)))
                grid1 = NewGrid(5 + DtHeads.Rows.Count);
            else if ((EmpCode != string.Empty) & ((EmpName == string.Empty | (EmpName == "***")) & !(DtHeads.Rows.Count > 0)))
            {
                {
                    grid1 = NewGrid(5);
                }
            }
            else
                grid1 = NewGrid(4 + DtHeads.Rows.Count);

            // Heads fill rows 0 onward, so after the loop i equals the head count and every later
            // row sits below them.
            foreach (System.Data.DataRow dr1 in DtHeads.Rows)
            {
                var _with1 = CreateTextBlock(dr1["Head"].ToString(), i, 2);
                grid1.Children.Add(_with1);
                i = i + 1;
            }
            // The code row also needs EmpName other than "***", so an empty EmpName still shows
            // the code, only without a name row.
            if (EmpCode != string.Empty & EmpName != "***")
            {
                var _with12 = CreateTextBlock(AppLib.lib.clsFuncs.PopulateMultilangual("fem Code"), i, 0);
                var _with13 = CreateTextBlock(": " + EmpCode, i, 1);
                i = i + 1;
                grid1.Children.Add(_with12);
                grid1.Children.Add(_with13);
                // The name row takes the next index, pushing the hour rows down by one.
                if (EmpName != string.Empty & EmpName != "***")
                {
                    var _with14 = CreateTextBlock(AppLib.lib.clsFuncs.PopulateMultilangual("Name"), i, 0);
                    var _with15 = CreateTextBlock(": " + EmpName, i, 1);
                    i = i + 1;
                    grid1.Children.Add(_with14);
                    grid1.Children.Add(_with15);
                }
            }

            string xexptype = ExpType;

            // Any of WH, OTH and DOTH equal to the marker for ExpType ("WCh" Workday, "RCh"
            // Restday, "FCh" Offday, "HCh" Holiday) becomes the matching MainWindow value via
            // ToString, and other strings pass through unchanged. For example, a Restday call with
            // OTH "WCh" keeps "WCh", since only "RCh" is matched there.
            switch (xexptype)
            {
                case "Workday":
                    {
                        WH = WH == "WCh" ? MainWindow.gWorkday_Wages_WorkHour.ToString() : WH;
                        OTH = OTH == "WCh" ? MainWindow.gWorkday_Wages_OTHour.ToString() : OTH;
                        DOTH = DOTH == "WCh" ? MainWindow.gWorkday_Wages_DiffOTHour.ToString() : DOTH;
                        break;
                    }
                case "Restday":
                    {
                        WH = WH == "RCh" ? MainWindow.gRestday_Wages_WorkHour.ToString() : WH;
                        OTH = OTH == "RCh" ? MainWindow.gRestday_Wages_OTHour.ToString() : OTH;
                        DOTH = DOTH == "RCh" ? MainWindow.gRestday_Wages_DiffOTHour.ToString() : DOTH;
                        break;
                    }
                case "Offday":
                    {
                        WH = WH == "FCh" ? MainWindow.gOffday_Wages_WorkHour.ToString() : WH;
                        OTH = OTH == "FCh" ? MainWindow.gOffday_Wages_OTHour.ToString() : OTH;
                        DOTH = DOTH == "FCh" ? MainWindow.gOffday_Wages_DiffOTHour.ToString() : DOTH;
                        break;
                    }
                case "Holiday":
                    {
                        WH = WH == "HCh" ? MainWindow.gHoliday_Wages_WorkHour.ToString() : WH;
                        OTH = OTH == "HCh" ? MainWindow.gHoliday_Wages_OTHour.ToString() : OTH;
                        DOTH = DOTH == "HCh" ? MainWindow.gHoliday_Wages_DiffOTHour.ToString() : DOTH;
                        break;
                    }

                // An ExpType outside the four cases leaves all three strings exactly as passed in.
                default:
                    {
                        break;
                    }
            }

            //---- Work Hour ------------
            var _with16 = CreateTextBlock(AppLib.lib.clsFuncs.PopulateMultilangual("Workhr"), i, 0);
            // The "Workhr" row is a heading with no value cell, so the "Tot Hrs" label and WH
            // share the following row.
            i = i + 1;
            var _with17 = CreateTextBlock(AppLib.lib.clsFuncs.PopulateMultilangual("Tot Hrs"), i, 0);
            var _with18 = CreateTextBlock(": " + WH, i, 1);

            i = i + 1;
            //---- OT Hours --------

            var _with19 = AddLabelWColor(AppLib.lib.clsFuncs.PopulateMultilangual("OT Hrs"), i, 0, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue));
            // The OT and DOT rows are built with AddLabelWColor and a blue brush for both label
            // and value, unlike the heading and total rows made with CreateTextBlock.
            var _with20 = AddLabelWColor(": " + OTH, i, 1, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue));

            i = i + 1;
            //---- Diff OT ---------
            var _with21 = AddLabelWColor(AppLib.lib.clsFuncs.PopulateMultilangual("DOT Hrs"), i, 0, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue));
            var _with22 = AddLabelWColor(": " + DOTH, i, 1, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue));

            i = i + 1;

            // Column 0 labels are added before the column 1 values.
            grid1.Children.Add(_with16);
            grid1.Children.Add(_with17);
            grid1.Children.Add(_with19);
            grid1.Children.Add(_with21);
            grid1.Children.Add(_with18);
            grid1.Children.Add(_with20);
            grid1.Children.Add(_with22);

            return grid1;
        }

        /// <summary>
        /// The same layout as CreateEmployeeHoursGrid without the employee rows: heads in column 2
        /// from row 0, then the heading, total, OT and DOT rows, for 4 + heads rows in all. With an
        /// empty DtHeads the four hour rows start at row 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Controls.Grid CreateHoursGrid(string WH, string OTH, string DOTH, string ExpType, System.Data.DataTable DtHeads)
        {
            int i = 0;

            Grid grid1 = new Grid();
            grid1 = NewGrid(4 + DtHeads.Rows.Count);

            // Each head row advances i, so the hour rows start right after the last head.
            foreach (System.Data.DataRow dr1 in DtHeads.Rows)
            {
                var _with1 = CreateTextBlock(dr1["Head"].ToString(), i, 2);
                grid1.Children.Add(_with1);
                i = i + 1;
            }

            string xexptype = ExpType;

            // The same marker substitution as in CreateEmployeeHoursGrid: only the marker matching
            // ExpType is replaced, and anything else is shown as passed.
            switch (xexptype)
            {
                case "Workday":
                    {
                        WH = WH == "WCh" ? MainWindow.gWorkday_Wages_WorkHour.ToString() : WH;
                        OTH = OTH == "WCh" ? MainWindow.gWorkday_Wages_OTHour.ToString() : OTH;
                        DOTH = DOTH == "WCh" ? MainWindow.gWorkday_Wages_DiffOTHour.ToString() : DOTH;
                        break;
                    }
                case "Restday":
                    {
                        WH = WH == "RCh" ? MainWindow.gRestday_Wages_WorkHour.ToString() : WH;
                        OTH = OTH == "RCh" ? MainWindow.gRestday_Wages_OTHour.ToString() : OTH;
                        DOTH = DOTH == "RCh" ? MainWindow.gRestday_Wages_DiffOTHour.ToString() : DOTH;
                        break;
                    }
                case "Offday":
                    {
                        WH = WH == "FCh" ? MainWindow.gOffday_Wages_WorkHour.ToString() : WH;
                        OTH = OTH == "FCh" ? MainWindow.gOffday_Wages_OTHour.ToString() : OTH;
                        DOTH = DOTH == "FCh" ? MainWindow.gOffday_Wages_DiffOTHour.ToString() : DOTH;
                        break;
                    }
                case "Holiday":
                    {
                        WH = WH == "HCh" ? MainWindow.gHoliday_Wages_WorkHour.ToString() : WH;
                        OTH = OTH == "HCh" ? MainWindow.gHoliday_Wages_OTHour.ToString() : OTH;
                        DOTH = DOTH == "HCh" ? MainWindow.gHoliday_Wages_DiffOTHour.ToString() : DOTH;
                        break;
                    }

                default:
                    {
                        break;
                    }
            }

            //---- Work Hour ------------
            var _with16 = CreateTextBlock(AppLib.lib.clsFuncs.PopulateMultilangual("Workhr"), i, 0);
            // The heading row has no value, so WH goes on the row after it.
            i = i + 1;
            var _with17 = CreateTextBlock(AppLib.lib.clsFuncs.PopulateMultilangual("Tot Hrs"), i, 0);
            var _with18 = CreateTextBlock(": " + WH, i, 1);

            i = i + 1;
            //---- OT Hours --------

            var _with19 = AddLabelWColor(AppLib.lib.clsFuncs.PopulateMultilangual("OT Hrs"), i, 0, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue));
            // The OT value row shares index i with its blue label; the DOT pair follows on the
            // next index.
            var _with20 = AddLabelWColor(": " + OTH, i, 1, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue));

            i = i + 1;
            //---- Diff OT ---------
            var _with21 = AddLabelWColor(AppLib.lib.clsFuncs.PopulateMultilangual("DOT Hrs"), i, 0, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue));
            var _with22 = AddLabelWColor(": " + DOTH, i, 1, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue));

            i = i + 1;

            // Labels are added first, then the three value cells.
            grid1.Children.Add(_with16);
            grid1.Children.Add(_with17);
            grid1.Children.Add(_with19);
            grid1.Children.Add(_with21);
            grid1.Children.Add(_with18);
            grid1.Children.Add(_with20);
            grid1.Children.Add(_with22);

            return grid1;
        }

        /// <summary>
        /// Chooses one of three layouts from eventlog and chng_state. An empty eventlog gives a
        /// fixed four-row hours grid. Remarks with all three hour strings equal to "WCh" give only
        /// a Remarks row. Any other remarks give the four hour rows plus a Remarks row at index 4.
        /// No DtHeads is taken, so the rows use fixed indexes rather than a running counter.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Controls.Grid CreateHoursRemarksGrid(string WH, string OTH, string DOTH, string ExpType, string eventlog)
        {
            bool chng_state = true;

            // chng_state is read from the raw strings before substitution and checks only the
            // Workday marker. Three "RCh" values on a Restday therefore leave it true, and the
            // hours are shown along with the remarks.
            if (WH == "WCh" && OTH == "WCh" && DOTH == "WCh") chng_state = false;

            Grid grid1;

            string xexptype = ExpType;

            // Substitution runs before the layout branches, so both hours layouts show the
            // replaced values.
            switch (xexptype)
            {
                case "Workday":
                    {
                        WH = WH == "WCh" ? MainWindow.gWorkday_Wages_WorkHour.ToString() : WH;
                        OTH = OTH == "WCh" ? MainWindow.gWorkday_Wages_OTHour.ToString() : OTH;
                        DOTH = DOTH == "WCh" ? MainWindow.gWorkday_Wages_DiffOTHour.ToString() : DOTH;
                        break;
                    }
                case "Restday":
                    {
                        WH = WH == "RCh" ? MainWindow.gRestday_Wages_WorkHour.ToString() : WH;
                        OTH = OTH == "RCh" ? MainWindow.gRestday_Wages_OTHour.ToString() : OTH;
                        DOTH = DOTH == "RCh" ? MainWindow.gRestday_Wages_DiffOTHour.ToString() : DOTH;
                        break;
                    }
                case "Offday":
                    {
                        WH = WH == "FCh" ? MainWindow.gOffday_Wages_WorkHour.ToString() : WH;
                        OTH = OTH == "FCh" ? MainWindow.gOffday_Wages_OTHour.ToString() : OTH;
                        DOTH = DOTH == "FCh" ? MainWindow.gOffday_Wages_DiffOTHour.ToString() : DOTH;
                        break;
                    }
                case "Holiday":
                    {
                        WH = WH == "HCh" ? MainWindow.gHoliday_Wages_WorkHour.ToString() : WH;
                        OTH = OTH == "HCh" ? MainWindow.gHoliday_Wages_OTHour.ToString() : OTH;
                        DOTH = DOTH == "HCh" ? MainWindow.gHoliday_Wages_DiffOTHour.ToString() : DOTH;
                        break;
                    }

                default:
                    {
                        break;
                    }
            }

            // This empty grid is replaced in every branch below.
            grid1 = new Grid();

            // Only the exact empty string counts as no remarks; any other text takes one of the
            // remarks layouts.
            if (eventlog == "")
            {
                {
                    // Without remarks the rows are fixed: 0 heading, 1 total, 2 OT, 3 DOT.
                    grid1 = NewGrid(4);
                }

                //---- Work Hour ------------

                var _with23 = CreateTextBlock(AppLib.lib.clsFuncs.PopulateMultilangual("Workhr"), 0, 0);
                var _with24 = CreateTextBlock(AppLib.lib.clsFuncs.PopulateMultilangual("Tot Hrs"), 1, 0);
                var _with25 = CreateTextBlock(": " + WH, 1, 1);

                //---- OT Hours --------

                var _with26 = AddLabelWColor(AppLib.lib.clsFuncs.PopulateMultilangual("OT Hrs"), 2, 0, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue));
                var _with27 = AddLabelWColor(": " + OTH, 2, 1, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue));

                //---- Diff OT ---------
                var _with28 = AddLabelWColor(AppLib.lib.clsFuncs.PopulateMultilangual("DOT Hrs"), 3, 0, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue));
                var _with29 = AddLabelWColor(": " + DOTH, 3, 1, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue));

                grid1.Children.Add(_with23);
                grid1.Children.Add(_with24);
                grid1.Children.Add(_with26);
                grid1.Children.Add(_with28);

                grid1.Children.Add(_with25);
                grid1.Children.Add(_with27);
                grid1.Children.Add(_with29);
            }
            else if (!chng_state)
            {
                {
                    // AddGridDefinition is given 0 hour rows here and 4 in the last branch, and
                    // both branches pass eventlog.Length along to it.
                    grid1 = AddGridDefinition(0, true, eventlog.Length);
                }

                // The Remarks label and text both sit on row 0, using wrapped text blocks with a
                // 3-unit top margin.
                var _with30 = CreateWrappedTextBlock(AppLib.lib.clsFuncs.PopulateMultilangual("Remarks"), 0, 0);
                _with30.Margin = new System.Windows.Thickness(0, 3, 0, 0);
                var _with31 = CreateWrappedTextBlock(": " + eventlog, 0, 1);
                _with31.Margin = new System.Windows.Thickness(0, 3, 0, 0);

                grid1.Children.Add(_with30);
                grid1.Children.Add(_with31);
            }
            else
            {
                // Rows 0-3 repeat the hours layout, and the remarks take row 4, the index matching
                // the 4 passed to AddGridDefinition.
                grid1 = AddGridDefinition(4, true, eventlog.Length);

                var _with32 = CreateTextBlock(AppLib.lib.clsFuncs.PopulateMultilangual("Workhr"), 0, 0);
                var _with33 = CreateTextBlock(AppLib.lib.clsFuncs.PopulateMultilangual("Tot Hrs"), 1, 0);
                var _with34 = CreateTextBlock(": " + WH, 1, 1);
                var _with35 = AddLabelWColor(AppLib.lib.clsFuncs.PopulateMultilangual("OT Hrs"), 2, 0, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue));
                var _with36 = AddLabelWColor(": " + OTH, 2, 1, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue));
                var _with37 = AddLabelWColor(AppLib.lib.clsFuncs.PopulateMultilangual("DOT Hrs"), 3, 0, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue));
                var _with38 = AddLabelWColor(": " + DOTH, 3, 1, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue));
                // The remarks pair repeats the wrapped style and 3-unit top margin of the
                // remarks-only branch.
                var _with39 = CreateWrappedTextBlock(AppLib.lib.clsFuncs.PopulateMultilangual("Remarks"), 4, 0);
                _with39.Margin = new System.Windows.Thickness(0, 3, 0, 0);
                var _with40 = CreateWrappedTextBlock(": " + eventlog, 4, 1);
                _with40.Margin = new System.Windows.Thickness(0, 3, 0, 0);

                // All labels, including Remarks, are added before the four value cells.
                grid1.Children.Add(_with32);
                grid1.Children.Add(_with33);
                grid1.Children.Add(_with35);
                grid1.Children.Add(_with37);
                grid1.Children.Add(_with39);
                grid1.Children.Add(_with34);
                grid1.Children.Add(_with36);
                grid1.Children.Add(_with38);
                grid1.Children.Add(_with40);
            }

            return grid1;
        }

        /// <summary>
        /// Builds a fixed three-row grid with no input. "Result" sits at row 0, column 2, and the
        /// success and retry messages are on rows 1 and 2 in column 0. The "Status" and "Error"
        /// status blocks sit beside them in column 1. The three message texts pass through
        /// PopulateMultilangual_Original, each with a second-language form, while the two status
        /// words are passed as literals without lookup.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static System.Windows.Controls.Grid CreateTransferResultGrid()
        {
            Grid grid1 = NewGrid(3);

            var _with41 = CreateResultTextBlock(AppLib.lib.clsFuncs.PopulateMultilangual_Original("Result", "결과"), 0, 2);
            var _with42 = CreateResultTextBlock(AppLib.lib.clsFuncs.PopulateMultilangual_Original("Successfully Transfer to Event Log.", "이벤트 성공적으로 전송"), 1, 0);
            var _with43 = CreateResultTextBlock(AppLib.lib.clsFuncs.PopulateMultilangual_Original("Please try agaig in Daily Works Archive.", "데일리 워크 아카이브에있는 agaig을 시도하시기 바랍니다"), 2, 0);

            // The status cells use CreateStatusTextBlock rather than the result style, and their
            // row indexes line up with the messages they sit beside.
            var _with44 = CreateStatusTextBlock("Status", 1, 1);
            var _with45 = CreateStatusTextBlock("Error", 2, 1);

            grid1.Children.Add(_with41);
            grid1.Children.Add(_with42);
            grid1.Children.Add(_with43);
            grid1.Children.Add(_with44);
            grid1.Children.Add(_with45);
            return grid1;
        }
    }
}
