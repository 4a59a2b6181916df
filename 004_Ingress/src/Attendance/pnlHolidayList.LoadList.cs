/*
 * Builds a month calendar for the holiday panel, with one DataTable row per week, seven day
 * columns, and up to three holiday id and name slots for each day. The month comes from
 * currentMonth, which defaults to today's month, and the year comes from getDate; both are read
 * through CultureHelper.CurrentCalendar. The table is bound to gridCalendar, whose Tag also
 * receives the day count, holiday list, first date and leading offset for other code to read. Row
 * heights are then fitted to the grid, and the holiday legend is shown only outside list view and
 * only when some day matched a holiday.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FarsiLibrary.FX.Utils;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core.Native;
using AppLib.IngressLib;
using AppLib.model;
using AppLib.lib;

namespace Ingress.Attendance
{
	/// <summary>
	/// Interaction logic for pnlHolidayList.xaml
	/// </summary>
	public partial class pnlHolidayList : UserControl
	{
		/// <summary>
		/// Get and Show Holiday List
		/// </summary>
		private void GetHolidayList()
		{
			// Column names encode position: dayN is weekday column N (1-7), and idN-S and TypeN-S
			// are holiday slot S (1-3) of column N. The loops below build these names by
			// concatenation, so renaming a column here breaks them.
			DataTable tableData = new DataTable();
			tableData.Columns.Add( "day1", typeof( string ) );
			tableData.Columns.Add( "day2", typeof( string ) );
			tableData.Columns.Add( "day3", typeof( string ) );
			tableData.Columns.Add( "day4", typeof( string ) );
			tableData.Columns.Add( "day5", typeof( string ) );
			tableData.Columns.Add( "day6", typeof( string ) );
			tableData.Columns.Add( "day7", typeof( string ) );

			tableData.Columns.Add( "firstdaycorrection", typeof( string ) );
			tableData.Columns.Add( "month", typeof( string ) );

			tableData.Columns.Add( "id1-1", typeof( string ) );
			tableData.Columns.Add( "id2-1", typeof( string ) );
			tableData.Columns.Add( "id3-1", typeof( string ) );
			tableData.Columns.Add( "id4-1", typeof( string ) );
			tableData.Columns.Add( "id5-1", typeof( string ) );
			tableData.Columns.Add( "id6-1", typeof( string ) );
			tableData.Columns.Add( "id7-1", typeof( string ) );

			tableData.Columns.Add( "id1-2", typeof( string ) );
			tableData.Columns.Add( "id2-2", typeof( string ) );
			tableData.Columns.Add( "id3-2", typeof( string ) );
			tableData.Columns.Add( "id4-2", typeof( string ) );
			tableData.Columns.Add( "id5-2", typeof( string ) );
			tableData.Columns.Add( "id6-2", typeof( string ) );
			tableData.Columns.Add( "id7-2", typeof( string ) );

			tableData.Columns.Add( "id1-3", typeof( string ) );
			tableData.Columns.Add( "id2-3", typeof( string ) );
			tableData.Columns.Add( "id3-3", typeof( string ) );
			tableData.Columns.Add( "id4-3", typeof( string ) );
			tableData.Columns.Add( "id5-3", typeof( string ) );
			tableData.Columns.Add( "id6-3", typeof( string ) );
			tableData.Columns.Add( "id7-3", typeof( string ) );

			tableData.Columns.Add( "Type1-1", typeof( string ) );
			tableData.Columns.Add( "Type2-1", typeof( string ) );
			tableData.Columns.Add( "Type3-1", typeof( string ) );
			tableData.Columns.Add( "Type4-1", typeof( string ) );
			tableData.Columns.Add( "Type5-1", typeof( string ) );
			tableData.Columns.Add( "Type6-1", typeof( string ) );
			tableData.Columns.Add( "Type7-1", typeof( string ) );

			tableData.Columns.Add( "Type1-2", typeof( string ) );
			tableData.Columns.Add( "Type2-2", typeof( string ) );
			tableData.Columns.Add( "Type3-2", typeof( string ) );
			tableData.Columns.Add( "Type4-2", typeof( string ) );
			tableData.Columns.Add( "Type5-2", typeof( string ) );
			tableData.Columns.Add( "Type6-2", typeof( string ) );
			tableData.Columns.Add( "Type7-2", typeof( string ) );

			tableData.Columns.Add( "Type1-3", typeof( string ) );
			tableData.Columns.Add( "Type2-3", typeof( string ) );
			tableData.Columns.Add( "Type3-3", typeof( string ) );
			tableData.Columns.Add( "Type4-3", typeof( string ) );
			tableData.Columns.Add( "Type5-3", typeof( string ) );
			tableData.Columns.Add( "Type6-3", typeof( string ) );
			tableData.Columns.Add( "Type7-3", typeof( string ) );

			DataRow dr;
			DateTime dateFirstDay = DateTime.MinValue;
			DateTime dateCurrDate = DateTime.MinValue;
			// intColor counts day-holiday matches, not distinct holidays, so a holiday spanning
			// three days of this month adds 3.
			int intColor = 0;
			string strTotalDesc = string.Empty;
			try
			{
				int intYear = getDate( false );
				if ( currentMonth == 0 )
					currentMonth = CultureHelper.CurrentCalendar.GetMonth( DateTime.Now );

				// Because dateFirstDay is built with the current calendar, intYear and
				// currentMonth are that calendar's year and month, not necessarily Gregorian ones.
				dateFirstDay = new DateTime( intYear, currentMonth, 1, CultureHelper.CurrentCalendar );
				List<HolidayCalendar> lstHolidayCalendar = GetListHolidayCalendar();
				int intNumDays = CultureHelper.CurrentCalendar.GetDaysInMonth( intYear, currentMonth );
				// intShiftday is first the number of blank leading cells, and during the day loop
				// it is the zero-based column of the next day, wrapping from 6 back to 0.
				int intShiftday = clsFuncs.Roster_GetOrderFirstDayOfWeek( SystemSettings.FirstDayOfWeek, Convert.ToInt32( dateFirstDay.DayOfWeek ) );
				tblMonth.Text = clsFuncs.GetMultilangualMonth( CultureHelper.CurrentCalendar.GetMonth( dateFirstDay ), SystemSettings.LanguageCode );
				tblMonthValue.Text = DateTimeFormatInfo.CurrentInfo.GetMonthName( CultureHelper.CurrentCalendar.GetMonth( dateFirstDay ) );

				// This row takes the leading blank cells. If intShiftday is 0, the day loop
				// replaces it with a fresh row on its first pass, so it is never added.
				dr = tableData.NewRow();
				for ( int intPos = 1; intPos <= intShiftday; intPos++ )
				{
					dr[ "day" + ( intPos ).ToString() ] = "";
					dr[ "firstdaycorrection" ] = intDay;
					dr[ "month" ] = currentMonth;
					dr[ "Type" + ( intPos ) + "-" + (1).ToString() ] = ISystem.rs( 668751 ); // Previous Month
				}

				// Worked example: a 30-day month with intShiftday 3 puts days 1-4 in columns 4-7
				// of the first row, days 5-25 in three full rows, and days 26-30 in columns 1-5 of
				// a fifth row, leaving intShiftday at 5.
				for ( int intCurrDay = 1; intCurrDay <= intNumDays; intCurrDay++ )
				{
					if ( intShiftday == 0 )
						dr = tableData.NewRow();

					DateTime dtTemp = dateFirstDay.AddDays( intCurrDay - 1 );
					dr[ "day" + ( intShiftday + 1 ).ToString() ] = intCurrDay.ToString();
					dr[ "firstdaycorrection" ] = intDay;
					dr[ "month" ] = currentMonth;
					if ( lstHolidayCalendar.Count > 0 )
					{
						int intCount = 1;
						foreach ( HolidayCalendar item in lstHolidayCalendar )
						{
							// Both bounds are inclusive and dtTemp is at midnight, so an EndDate
							// that carries a time of day still covers its own date.
							if ( dtTemp >= item.StartDate && dtTemp <= item.EndDate )
							{
								dr[ "id" + ( intShiftday + 1 ).ToString() + "-" + ( intCount ).ToString() ] = item.id.ToString();
								// The shown name is cut to one seventh of calendarWidth, so it fits
								// one day column.
								dr[ "Type" + ( intShiftday + 1 ).ToString() + "-" + ( intCount ).ToString() ] = clsFuncs.cutString( item.holidayname, ( int ) ( calendarWidth / 7 ) );
								// Tooltip entries are joined by newlines only between entries, and
								// each entry's month name comes from the holiday's StartDate.
								if ( strTotalDesc != string.Empty )
									strTotalDesc = strTotalDesc + "\n" + intCurrDay.ToString() + " " + clsFuncs.GetMultilangualMonth( CultureHelper.CurrentCalendar.GetMonth( item.StartDate ), SystemSettings.LanguageCode ) + ", " + item.holidayname.ToString();
								else
									strTotalDesc = strTotalDesc + intCurrDay.ToString() + " " + clsFuncs.GetMultilangualMonth( CultureHelper.CurrentCalendar.GetMonth( item.StartDate ), SystemSettings.LanguageCode ) + ", " + item.holidayname.ToString();
								intCount++;
								intColor++;
								// Only three slots exist per day, so further overlapping holidays
								// on the same date are skipped and are not counted in intColor or
								// the tooltip.
								if ( intCount > 3 )
								{
									break;
								}
							}
						}
					}
					if ( intShiftday == 6 )
					{
						tableData.Rows.Add( dr );
						intShiftday = 0;
					}
					else
						intShiftday++;
				}
				// Fills the unused columns after the last day, for example columns 7 and 6 when
				// intShiftday ended at 5. The partial row is then added below.
				if ( intShiftday != 0 )
				{
					for ( int intPos = 7; intPos > intShiftday; intPos-- )
					{
						dr[ "day" + intPos.ToString() ] = "";
						dr[ "firstdaycorrection" ] = intDay;
						dr[ "month" ] = currentMonth;
						dr[ "Type" + intPos.ToString() + "-" + ( 1 ).ToString() ] = ISystem.rs( 673071 ); // Next Month
					}
				}
				if ( intShiftday != 0 )
					tableData.Rows.Add( dr );

				// The leading offset is recomputed here because the day loop advanced intShiftday
				// and it no longer holds the original value.
				gridCalendar.Tag = new object[] { intNumDays, lstHolidayCalendar, dateFirstDay, clsFuncs.Roster_GetOrderFirstDayOfWeek( SystemSettings.FirstDayOfWeek, Convert.ToInt32( dateFirstDay.DayOfWeek ) ) };
				gridCalendar.ItemsSource = tableData;

				GridColumnHeader headers = LayoutHelper.FindElement( gridCalendar, x => x is GridColumnHeader ) as GridColumnHeader;
				if ( headers != null )
				{
					// The space is divided by at most six rows, so a four- or five-week month gets
					// taller rows that still fill the grid height.
					if ( tableData.Rows.Count >= 6 )
						ResizeRowHeight( ( gridCalendar.ActualHeight - headers.ActualHeight ) / 6 );
					else
						ResizeRowHeight( ( gridCalendar.ActualHeight - headers.ActualHeight ) / tableData.Rows.Count );
				}
				// IsChecked is a nullable bool, so this branch runs only when it is exactly false;
				// a null value falls to the else branch and hides the legend.
				if ( rdbListView.IsChecked == false )
				{
					if ( intColor > 0 )
					{
						tblColorHoliday.Background = MainWindow.gColorHoliday; 
						tblTotalHoliday.Text = intColor.ToString() + " " + MainWindow.gContentHoliday;
						ToolTip tooltip = new ToolTip();
						tooltip.Content = strTotalDesc;
						tblTotalHoliday.ToolTip = tooltip;
						tblColorHoliday.Visibility = Visibility.Visible;
						tblTotalHoliday.Visibility = Visibility.Visible;
					}
					else
					{
						tblColorHoliday.Visibility = Visibility.Collapsed;
						tblTotalHoliday.Visibility = Visibility.Collapsed;
					}
				}
				else
				{
					tblColorHoliday.Visibility = Visibility.Collapsed;
					tblTotalHoliday.Visibility = Visibility.Collapsed;
				}
			}
			catch ( Exception ex )
			{
				// Failures are only logged. Depending on where the failure happens, the month
				// labels or the grid may already show the new month while the legend keeps its
				// earlier state.
				clsFuncs.WriteErrorLog( SystemSettings.ModuleName, "Roster_GetHolidayList", ex.GetHashCode().ToString(), ex.ToString() );
			}
		}

		/// <summary>
		/// Change Row Height
		/// </summary>
		/// <param name="dblRowHeight"></param>
		private void ResizeRowHeight( double dblRowHeight )
		{
			// The new style is based on the current RowStyle, so repeated calls stack styles; the
			// latest Height setter wins and other inherited setters remain.
			Style style = new Style(typeof(RowControl), tableViewCalendar.RowStyle);
			style.Setters.Add(new Setter(RowControl.HeightProperty, dblRowHeight));
			tableViewCalendar.RowStyle = style;
		}
	}
}
