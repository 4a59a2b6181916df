/*
 * Loads one time set's access schedule into the panel's editors and sliders, keyed by lstrTSID. It
 * first picks the input mask for every start and end time editor from the system time format. It
 * then reads the set's time zone rows once and makes two passes over them. The first pass hands
 * each row's time zone text to the first, second or third zone loader for all seven day rows. The
 * second pass records a flag count per zone and ticks the day checkboxes. isLoading stays set from
 * the start of the load to its end.
 */
namespace Ingress.Access
{
  using System.Collections.Generic;
  using System.Data;
  using System.Windows;

  using AppLib;
  using AppLib.lib;

  using DevExpress.Xpf.Grid;
  using Ingressus;

  /// <summary>
  ///   Interaction logic for pnlTime.xaml
  /// </summary>
  public partial class pnlTime
  {
    /// <summary>
    /// Must run after lstrTSID holds the time set to show, because both the time zone query and the
    /// verify type lookup take it. The method fills fields but returns nothing. oldtimezone1..3 and
    /// oldflag1..3 are not cleared first, so a zone missing from the query keeps whatever the
    /// previous load left in them.
    /// </summary>
    private void LoadTimeZones()
    {
      // Set before any editor, slider or checkbox is touched and cleared only on the last line, so
      // it covers every change made by this method and the loaders it calls.
      isLoading = true;
      // The 12-hour branch and the other branch each set a mask on the same 84 editors: 42 per-day
      // editors (Sun through Sat, three start/end pairs each) and 42 Tab1 through Tab7 editors.
      // Only the string table ids differ, so a new editor must be added to both branches.
      if (AppLib.IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12)
      {
        // Each mask comes from its own string table entry rather than a shared one. All masks are
        // applied before any time value is loaded into the editors further down.
        MaskHelper.SetMask(SunStartTime1, StringTable.Get(1871814));
        MaskHelper.SetMask(SunEndTime1, StringTable.Get(1871834));
        MaskHelper.SetMask(SunStartTime2, StringTable.Get(1871854));
        MaskHelper.SetMask(SunEndTime2, StringTable.Get(1871874));
        MaskHelper.SetMask(SunStartTime3, StringTable.Get(1871894));
        MaskHelper.SetMask(SunEndTime3, StringTable.Get(1871914));
        MaskHelper.SetMask(MonStartTime1, StringTable.Get(1871934));
        MaskHelper.SetMask(MonEndTime1, StringTable.Get(1871954));
        MaskHelper.SetMask(MonStartTime2, StringTable.Get(1871974));
        MaskHelper.SetMask(MonEndTime2, StringTable.Get(1871994));
        MaskHelper.SetMask(MonStartTime3, StringTable.Get(1872014));
        MaskHelper.SetMask(MonEndTime3, StringTable.Get(1872034));
        MaskHelper.SetMask(TueStartTime1, StringTable.Get(1872054));
        MaskHelper.SetMask(TueEndTime1, StringTable.Get(1872074));
        MaskHelper.SetMask(TueStartTime2, StringTable.Get(1872094));
        MaskHelper.SetMask(TueEndTime2, StringTable.Get(1872114));
        MaskHelper.SetMask(TueStartTime3, StringTable.Get(1872134));
        MaskHelper.SetMask(TueEndTime3, StringTable.Get(1872154));
        MaskHelper.SetMask(WedStartTime1, StringTable.Get(1872174));
        MaskHelper.SetMask(WedEndTime1, StringTable.Get(1872194));
        MaskHelper.SetMask(WedStartTime2, StringTable.Get(1872214));
        MaskHelper.SetMask(WedEndTime2, StringTable.Get(1872234));
        MaskHelper.SetMask(WedStartTime3, StringTable.Get(1872254));
        MaskHelper.SetMask(WedEndTime3, StringTable.Get(1872274));
        MaskHelper.SetMask(ThurStartTime1, StringTable.Get(1872294));
        MaskHelper.SetMask(ThurEndTime1, StringTable.Get(1872314));
        MaskHelper.SetMask(ThurStartTime2, StringTable.Get(1872334));
        MaskHelper.SetMask(ThurEndTime2, StringTable.Get(1872354));
        MaskHelper.SetMask(ThurStartTime3, StringTable.Get(1872374));
        MaskHelper.SetMask(ThurEndTime3, StringTable.Get(1872394));
        MaskHelper.SetMask(FriStartTime1, StringTable.Get(1872414));
        MaskHelper.SetMask(FriEndTime1, StringTable.Get(1872434));
        MaskHelper.SetMask(FriStartTime2, StringTable.Get(1872454));
        MaskHelper.SetMask(FriEndTime2, StringTable.Get(1872474));
        MaskHelper.SetMask(FriStartTime3, StringTable.Get(1872494));
        MaskHelper.SetMask(FriEndTime3, StringTable.Get(1872514));
        MaskHelper.SetMask(SatStartTime1, StringTable.Get(1872534));
        MaskHelper.SetMask(SatEndTime1, StringTable.Get(1872554));
        MaskHelper.SetMask(SatStartTime2, StringTable.Get(1872574));
        MaskHelper.SetMask(SatEndTime2, StringTable.Get(1872594));
        MaskHelper.SetMask(SatStartTime3, StringTable.Get(1872614));
        MaskHelper.SetMask(SatEndTime3, StringTable.Get(1872634));
        // Tab editors are listed start 1-3 then end 1-3 per tab, unlike the day editors above,
        // which alternate start and end. The ids still go up by the same step in list order, so
        // keep that order if entries are edited.
        MaskHelper.SetMask(Tab1_StartTime1, StringTable.Get(1872654));
        MaskHelper.SetMask(Tab1_StartTime2, StringTable.Get(1872674));
        MaskHelper.SetMask(Tab1_StartTime3, StringTable.Get(1872694));
        MaskHelper.SetMask(Tab1_EndTime1, StringTable.Get(1872714));
        MaskHelper.SetMask(Tab1_EndTime2, StringTable.Get(1872734));
        MaskHelper.SetMask(Tab1_EndTime3, StringTable.Get(1872754));
        MaskHelper.SetMask(Tab2_StartTime1, StringTable.Get(1872774));
        MaskHelper.SetMask(Tab2_StartTime2, StringTable.Get(1872794));
        MaskHelper.SetMask(Tab2_StartTime3, StringTable.Get(1872814));
        MaskHelper.SetMask(Tab2_EndTime1, StringTable.Get(1872834));
        MaskHelper.SetMask(Tab2_EndTime2, StringTable.Get(1872854));
        MaskHelper.SetMask(Tab2_EndTime3, StringTable.Get(1872874));
        MaskHelper.SetMask(Tab3_StartTime1, StringTable.Get(1872894));
        MaskHelper.SetMask(Tab3_StartTime2, StringTable.Get(1872914));
        MaskHelper.SetMask(Tab3_StartTime3, StringTable.Get(1872934));
        MaskHelper.SetMask(Tab3_EndTime1, StringTable.Get(1872954));
        MaskHelper.SetMask(Tab3_EndTime2, StringTable.Get(1872974));
        MaskHelper.SetMask(Tab3_EndTime3, StringTable.Get(1872994));
        MaskHelper.SetMask(Tab4_StartTime1, StringTable.Get(1873014));
        MaskHelper.SetMask(Tab4_StartTime2, StringTable.Get(1873034));
        MaskHelper.SetMask(Tab4_StartTime3, StringTable.Get(1873054));
        MaskHelper.SetMask(Tab4_EndTime1, StringTable.Get(1873074));
        MaskHelper.SetMask(Tab4_EndTime2, StringTable.Get(1873094));
        MaskHelper.SetMask(Tab4_EndTime3, StringTable.Get(1873114));
        MaskHelper.SetMask(Tab5_StartTime1, StringTable.Get(1873134));
        MaskHelper.SetMask(Tab5_StartTime2, StringTable.Get(1873154));
        MaskHelper.SetMask(Tab5_StartTime3, StringTable.Get(1873174));
        MaskHelper.SetMask(Tab5_EndTime1, StringTable.Get(1873194));
        MaskHelper.SetMask(Tab5_EndTime2, StringTable.Get(1873214));
        MaskHelper.SetMask(Tab5_EndTime3, StringTable.Get(1873234));
        MaskHelper.SetMask(Tab6_StartTime1, StringTable.Get(1873254));
        MaskHelper.SetMask(Tab6_StartTime2, StringTable.Get(1873274));
        MaskHelper.SetMask(Tab6_StartTime3, StringTable.Get(1873294));
        MaskHelper.SetMask(Tab6_EndTime1, StringTable.Get(1873314));
        MaskHelper.SetMask(Tab6_EndTime2, StringTable.Get(1873334));
        MaskHelper.SetMask(Tab6_EndTime3, StringTable.Get(1873354));
        MaskHelper.SetMask(Tab7_StartTime1, StringTable.Get(1873374));
        MaskHelper.SetMask(Tab7_StartTime2, StringTable.Get(1873394));
        MaskHelper.SetMask(Tab7_StartTime3, StringTable.Get(1873414));
        MaskHelper.SetMask(Tab7_EndTime1, StringTable.Get(1873434));
        MaskHelper.SetMask(Tab7_EndTime2, StringTable.Get(1873454));
        MaskHelper.SetMask(Tab7_EndTime3, StringTable.Get(1873474));
      }
      else
      {
        // Non-12-hour masks. The ids here also go up in list order, by a smaller step than in the
        // 12-hour branch, and the editors are covered in the same order.
        MaskHelper.SetMask(SunStartTime1, StringTable.Get(1873494));
        MaskHelper.SetMask(SunEndTime1, StringTable.Get(1873508));
        MaskHelper.SetMask(SunStartTime2, StringTable.Get(1873522));
        MaskHelper.SetMask(SunEndTime2, StringTable.Get(1873536));
        MaskHelper.SetMask(SunStartTime3, StringTable.Get(1873550));
        MaskHelper.SetMask(SunEndTime3, StringTable.Get(1873564));
        MaskHelper.SetMask(MonStartTime1, StringTable.Get(1873578));
        MaskHelper.SetMask(MonEndTime1, StringTable.Get(1873592));
        MaskHelper.SetMask(MonStartTime2, StringTable.Get(1873606));
        MaskHelper.SetMask(MonEndTime2, StringTable.Get(1873620));
        MaskHelper.SetMask(MonStartTime3, StringTable.Get(1873634));
        MaskHelper.SetMask(MonEndTime3, StringTable.Get(1873648));
        MaskHelper.SetMask(TueStartTime1, StringTable.Get(1873662));
        MaskHelper.SetMask(TueEndTime1, StringTable.Get(1873676));
        MaskHelper.SetMask(TueStartTime2, StringTable.Get(1873690));
        MaskHelper.SetMask(TueEndTime2, StringTable.Get(1873704));
        MaskHelper.SetMask(TueStartTime3, StringTable.Get(1873718));
        MaskHelper.SetMask(TueEndTime3, StringTable.Get(1873732));
        MaskHelper.SetMask(WedStartTime1, StringTable.Get(1873746));
        MaskHelper.SetMask(WedEndTime1, StringTable.Get(1873760));
        MaskHelper.SetMask(WedStartTime2, StringTable.Get(1873774));
        MaskHelper.SetMask(WedEndTime2, StringTable.Get(1873788));
        MaskHelper.SetMask(WedStartTime3, StringTable.Get(1873802));
        MaskHelper.SetMask(WedEndTime3, StringTable.Get(1873816));
        MaskHelper.SetMask(ThurStartTime1, StringTable.Get(1873830));
        MaskHelper.SetMask(ThurEndTime1, StringTable.Get(1873844));
        MaskHelper.SetMask(ThurStartTime2, StringTable.Get(1873858));
        MaskHelper.SetMask(ThurEndTime2, StringTable.Get(1873872));
        MaskHelper.SetMask(ThurStartTime3, StringTable.Get(1873886));
        MaskHelper.SetMask(ThurEndTime3, StringTable.Get(1873900));
        MaskHelper.SetMask(FriStartTime1, StringTable.Get(1873914));
        MaskHelper.SetMask(FriEndTime1, StringTable.Get(1873928));
        MaskHelper.SetMask(FriStartTime2, StringTable.Get(1873942));
        MaskHelper.SetMask(FriEndTime2, StringTable.Get(1873956));
        MaskHelper.SetMask(FriStartTime3, StringTable.Get(1873970));
        MaskHelper.SetMask(FriEndTime3, StringTable.Get(1873984));
        MaskHelper.SetMask(SatStartTime1, StringTable.Get(1873998));
        MaskHelper.SetMask(SatEndTime1, StringTable.Get(1874012));
        MaskHelper.SetMask(SatStartTime2, StringTable.Get(1874026));
        MaskHelper.SetMask(SatEndTime2, StringTable.Get(1874040));
        MaskHelper.SetMask(SatStartTime3, StringTable.Get(1874054));
        MaskHelper.SetMask(SatEndTime3, StringTable.Get(1874068));
        // Same tab ordering as the 12-hour branch: starts 1-3, then ends 1-3 for each tab.
        MaskHelper.SetMask(Tab1_StartTime1, StringTable.Get(1874082));
        MaskHelper.SetMask(Tab1_StartTime2, StringTable.Get(1874096));
        MaskHelper.SetMask(Tab1_StartTime3, StringTable.Get(1874110));
        MaskHelper.SetMask(Tab1_EndTime1, StringTable.Get(1874124));
        MaskHelper.SetMask(Tab1_EndTime2, StringTable.Get(1874138));
        MaskHelper.SetMask(Tab1_EndTime3, StringTable.Get(1874152));
        MaskHelper.SetMask(Tab2_StartTime1, StringTable.Get(1874166));
        MaskHelper.SetMask(Tab2_StartTime2, StringTable.Get(1874180));
        MaskHelper.SetMask(Tab2_StartTime3, StringTable.Get(1874194));
        MaskHelper.SetMask(Tab2_EndTime1, StringTable.Get(1874208));
        MaskHelper.SetMask(Tab2_EndTime2, StringTable.Get(1874222));
        MaskHelper.SetMask(Tab2_EndTime3, StringTable.Get(1874236));
        MaskHelper.SetMask(Tab3_StartTime1, StringTable.Get(1874250));
        MaskHelper.SetMask(Tab3_StartTime2, StringTable.Get(1874264));
        MaskHelper.SetMask(Tab3_StartTime3, StringTable.Get(1874278));
        MaskHelper.SetMask(Tab3_EndTime1, StringTable.Get(1874292));
        MaskHelper.SetMask(Tab3_EndTime2, StringTable.Get(1874306));
        MaskHelper.SetMask(Tab3_EndTime3, StringTable.Get(1874320));
        MaskHelper.SetMask(Tab4_StartTime1, StringTable.Get(1874334));
        MaskHelper.SetMask(Tab4_StartTime2, StringTable.Get(1874348));
        MaskHelper.SetMask(Tab4_StartTime3, StringTable.Get(1874362));
        MaskHelper.SetMask(Tab4_EndTime1, StringTable.Get(1874376));
        MaskHelper.SetMask(Tab4_EndTime2, StringTable.Get(1874390));
        MaskHelper.SetMask(Tab4_EndTime3, StringTable.Get(1874404));
        MaskHelper.SetMask(Tab5_StartTime1, StringTable.Get(1874418));
        MaskHelper.SetMask(Tab5_StartTime2, StringTable.Get(1874432));
        MaskHelper.SetMask(Tab5_StartTime3, StringTable.Get(1874446));
        MaskHelper.SetMask(Tab5_EndTime1, StringTable.Get(1874460));
        MaskHelper.SetMask(Tab5_EndTime2, StringTable.Get(1874474));
        MaskHelper.SetMask(Tab5_EndTime3, StringTable.Get(1874488));
        MaskHelper.SetMask(Tab6_StartTime1, StringTable.Get(1874502));
        MaskHelper.SetMask(Tab6_StartTime2, StringTable.Get(1874516));
        MaskHelper.SetMask(Tab6_StartTime3, StringTable.Get(1874530));
        MaskHelper.SetMask(Tab6_EndTime1, StringTable.Get(1874544));
        MaskHelper.SetMask(Tab6_EndTime2, StringTable.Get(1874558));
        MaskHelper.SetMask(Tab6_EndTime3, StringTable.Get(1874572));
        MaskHelper.SetMask(Tab7_StartTime1, StringTable.Get(1874586));
        MaskHelper.SetMask(Tab7_StartTime2, StringTable.Get(1874600));
        MaskHelper.SetMask(Tab7_StartTime3, StringTable.Get(1874614));
        MaskHelper.SetMask(Tab7_EndTime1, StringTable.Get(1874628));
        MaskHelper.SetMask(Tab7_EndTime2, StringTable.Get(1874642));
        MaskHelper.SetMask(Tab7_EndTime3, StringTable.Get(1874656));
      }

      // Both inner sliders of all seven six-thumb sliders are made visible again on every load,
      // before any zone row is applied. The zone loaders receive these sliders next.
      sixThumbSlider1._FirstSlider.Visibility = Visibility.Visible;
      sixThumbSlider1._SecondSlider.Visibility = Visibility.Visible;
      sixThumbSlider2._FirstSlider.Visibility = Visibility.Visible;
      sixThumbSlider2._SecondSlider.Visibility = Visibility.Visible;
      sixThumbSlider3._FirstSlider.Visibility = Visibility.Visible;
      sixThumbSlider3._SecondSlider.Visibility = Visibility.Visible;
      sixThumbSlider4._FirstSlider.Visibility = Visibility.Visible;
      sixThumbSlider4._SecondSlider.Visibility = Visibility.Visible;
      sixThumbSlider5._FirstSlider.Visibility = Visibility.Visible;
      sixThumbSlider5._SecondSlider.Visibility = Visibility.Visible;
      sixThumbSlider6._FirstSlider.Visibility = Visibility.Visible;
      sixThumbSlider6._SecondSlider.Visibility = Visibility.Visible;
      sixThumbSlider7._FirstSlider.Visibility = Visibility.Visible;
      sixThumbSlider7._SecondSlider.Visibility = Visibility.Visible;

      // The result is indexed 0 through 13 and used in pairs. The row of controls for position k
      // (Sun/Tab1/slider1 for k=0, up to Sat/Tab7/slider7 for k=6) gets daysOfWeek[2k] and
      // daysOfWeek[2k+1]. For example, the Wed row is k=3 and gets entries 6 and 7. The pairs
      // depend on the configured first day of week.
      int[] daysOfWeek = clsFuncs.TimeZone_GetTimeZoneDayOfWeek(AppLib.IngressLib.SystemSettings.FirstDayOfWeek);
      // The table is read by both passes below and disposed when the block ends. The time set id
      // is passed as text here, while Access_GetVerifyType further down takes lstrTSID as it is.
      using (DataTable timeZones = clsSQL.Access_GetTimeZone_ByTimeSetID(lstrTSID.ToString()))
      {
        // First pass. Each row is sent to exactly one of the three loaders by the text of its zone
        // number column. Rows whose value matches none of the three string table entries are
        // skipped.
        foreach (DataRow row in timeZones.Rows)
        {
          // The raw time zone text is passed unchanged to every loader call for that row and is
          // also kept in the matching oldtimezone field.
          string timeZone = row[StringTable.Get(1874670)].ToString();
          string zoneNo = row[StringTable.Get(1874704)].ToString();
          // The zone number is compared as a string against string table entries here. The second
          // pass instead reads a number from a separate column with clsCommon.ToInt.
          if (zoneNo == StringTable.Get(1874724))
          {
            // The first zone loader alone also receives each row's second and third time
            // checkboxes, both for the day and for the tab, plus the tab's no-access checkbox.
            // This gives it more controls to set than the second and third zone loaders get.
            LoadFirstTimeZone(timeZone, daysOfWeek[0], daysOfWeek[1], SunStartTime1, SunEndTime1, Tab1_StartTime1, Tab1_EndTime1, chkSunTime2, chkSunTime3, Tab1_chk2, Tab1_chk3, sixThumbSlider1, chkTab1_NoAccess);
            LoadFirstTimeZone(timeZone, daysOfWeek[2], daysOfWeek[3], MonStartTime1, MonEndTime1, Tab2_StartTime1, Tab2_EndTime1, chkMonTime2, chkMonTime3, Tab2_chk2, Tab2_chk3, sixThumbSlider2, chkTab2_NoAccess);
            LoadFirstTimeZone(timeZone, daysOfWeek[4], daysOfWeek[5], TueStartTime1, TueEndTime1, Tab3_StartTime1, Tab3_EndTime1, chkTueTime2, chkTueTime3, Tab3_chk2, Tab3_chk3, sixThumbSlider3, chkTab3_NoAccess);
            LoadFirstTimeZone(timeZone, daysOfWeek[6], daysOfWeek[7], WedStartTime1, WedEndTime1, Tab4_StartTime1, Tab4_EndTime1, chkWedTime2, chkWedTime3, Tab4_chk2, Tab4_chk3, sixThumbSlider4, chkTab4_NoAccess);
            LoadFirstTimeZone(timeZone, daysOfWeek[8], daysOfWeek[9], ThurStartTime1, ThurEndTime1, Tab5_StartTime1, Tab5_EndTime1, chkThurTime2, chkThurTime3, Tab5_chk2, Tab5_chk3, sixThumbSlider5, chkTab5_NoAccess);
            LoadFirstTimeZone(timeZone, daysOfWeek[10], daysOfWeek[11], FriStartTime1, FriEndTime1, Tab6_StartTime1, Tab6_EndTime1, chkFriTime2, chkFriTime3, Tab6_chk2, Tab6_chk3, sixThumbSlider6, chkTab6_NoAccess);
            LoadFirstTimeZone(timeZone, daysOfWeek[12], daysOfWeek[13], SatStartTime1, SatEndTime1, Tab7_StartTime1, Tab7_EndTime1, chkSatTime2, chkSatTime3, Tab7_chk2, Tab7_chk3, sixThumbSlider7, chkTab7_NoAccess);
            // If the query returns more than one row for this zone, the last such row wins here,
            // and the loader calls above also run once for each of those rows.
            oldtimezone1 = timeZone;
          }
          else if (zoneNo == StringTable.Get(1874730))
          {
            // The second zone loader fills only the second start/end pair of each day and tab,
            // plus that row's slider.
            LoadSecondTimeZone(timeZone, daysOfWeek[0], daysOfWeek[1], SunStartTime2, SunEndTime2, Tab1_StartTime2, Tab1_EndTime2, sixThumbSlider1);
            LoadSecondTimeZone(timeZone, daysOfWeek[2], daysOfWeek[3], MonStartTime2, MonEndTime2, Tab2_StartTime2, Tab2_EndTime2, sixThumbSlider2);
            LoadSecondTimeZone(timeZone, daysOfWeek[4], daysOfWeek[5], TueStartTime2, TueEndTime2, Tab3_StartTime2, Tab3_EndTime2, sixThumbSlider3);
            LoadSecondTimeZone(timeZone, daysOfWeek[6], daysOfWeek[7], WedStartTime2, WedEndTime2, Tab4_StartTime2, Tab4_EndTime2, sixThumbSlider4);
            LoadSecondTimeZone(timeZone, daysOfWeek[8], daysOfWeek[9], ThurStartTime2, ThurEndTime2, Tab5_StartTime2, Tab5_EndTime2, sixThumbSlider5);
            LoadSecondTimeZone(timeZone, daysOfWeek[10], daysOfWeek[11], FriStartTime2, FriEndTime2, Tab6_StartTime2, Tab6_EndTime2, sixThumbSlider6);
            LoadSecondTimeZone(timeZone, daysOfWeek[12], daysOfWeek[13], SatStartTime2, SatEndTime2, Tab7_StartTime2, Tab7_EndTime2, sixThumbSlider7);
            // Kept in the same way as oldtimezone1, with the last matching row winning.
            oldtimezone2 = timeZone;
          }
          else if (zoneNo == StringTable.Get(1874736))
          {
            // Same shape as the second zone calls, but it fills the third start/end pair of each
            // day and tab.
            LoadThirdTimeZone(timeZone, daysOfWeek[0], daysOfWeek[1], SunStartTime3, SunEndTime3, Tab1_StartTime3, Tab1_EndTime3, sixThumbSlider1);
            LoadThirdTimeZone(timeZone, daysOfWeek[2], daysOfWeek[3], MonStartTime3, MonEndTime3, Tab2_StartTime3, Tab2_EndTime3, sixThumbSlider2);
            LoadThirdTimeZone(timeZone, daysOfWeek[4], daysOfWeek[5], TueStartTime3, TueEndTime3, Tab3_StartTime3, Tab3_EndTime3, sixThumbSlider3);
            LoadThirdTimeZone(timeZone, daysOfWeek[6], daysOfWeek[7], WedStartTime3, WedEndTime3, Tab4_StartTime3, Tab4_EndTime3, sixThumbSlider4);
            LoadThirdTimeZone(timeZone, daysOfWeek[8], daysOfWeek[9], ThurStartTime3, ThurEndTime3, Tab5_StartTime3, Tab5_EndTime3, sixThumbSlider5);
            LoadThirdTimeZone(timeZone, daysOfWeek[10], daysOfWeek[11], FriStartTime3, FriEndTime3, Tab6_StartTime3, Tab6_EndTime3, sixThumbSlider6);
            LoadThirdTimeZone(timeZone, daysOfWeek[12], daysOfWeek[13], SatStartTime3, SatEndTime3, Tab7_StartTime3, Tab7_EndTime3, sixThumbSlider7);
            // Kept in the same way as the other two, with the last matching row winning.
            oldtimezone3 = timeZone;
          }
        }

        // The empty list created here is replaced at once by the result of Access_GetVerifyType
        // for the same time set.
        verifyTypes = new List<string>();
        verifyTypes = clsFuncs.Access_GetVerifyType(lstrTSID);

        // Second pass over the same rows. It records a count per zone and then sets the day
        // checkboxes for every zone other than 1.
        foreach (DataRow row in timeZones.Rows)
        {
          // Read through clsCommon.ToInt, so the result is compared with the integer cases 1 to 3
          // below rather than with string table entries.
          int zoneNumber = clsCommon.ToInt(row[StringTable.Get(1874742)]);
          string flags = row[StringTable.Get(1874762)].ToString();
          // Zone numbers outside 1 to 3 update no oldflag field, but they still reach the checkbox
          // loop below, because that loop only excludes zone 1.
          switch (zoneNumber)
          {
            case 1:
              // Stores CountCheckedFlags of the row's flag string for zone 1. When duplicate rows
              // occur, the last row's count is the one kept.
              oldflag1 = CountCheckedFlags(flags);
              break;
            case 2:
              oldflag2 = CountCheckedFlags(flags);
              break;
            case 3:
              oldflag3 = CountCheckedFlags(flags);
              break;
          }

          // dayValues[day - 1] is treated as a 1-based position in the flag string, and it also
          // depends on the first day of week. It is fetched again for every row, with the same
          // setting each time.
          int[] dayValues = clsFuncs.TimeZone_GetValueDayOfWeek(AppLib.IngressLib.SystemSettings.FirstDayOfWeek);
          // Zone 1 rows skip the day checkbox step. For them, only the oldflag1 count above is
          // taken from the flag string.
          if (zoneNumber != 1)
          {
            // The day index runs from 1 to 7, matching the first argument SetDayTimeZoneChecked
            // takes and the day - 1 index into dayValues.
            for (int day = 1; day <= 7; day++)
            {
              // Takes the single character at dayValues[day - 1] - 1. For example, if dayValues[0]
              // is 3, then day 1 reads flags[2]. A flag string shorter than the largest position
              // makes Substring throw ArgumentOutOfRangeException.
              string dayFlag = flags.Substring(dayValues[day - 1] - 1, 1);
              // The checkbox for this day and zone is ticked only when the character equals one
              // string table entry. Any other character, including one the code does not expect,
              // leaves it unticked.
              SetDayTimeZoneChecked(day, zoneNumber, dayFlag == StringTable.Get(1874774));
            }
          }
        }
      }

      // Cleared only after both passes and the verify type lookup have finished.
      isLoading = false;
    }
  }
}
