/*
 * Saves a new schedule or roster chosen in this window by writing a base record first and then the
 * detail rows for its type. CreateSchedule picks a description into the shared sDesc field,
 * creates the schedule row, then writes either a default detail record or, when the expanded panel
 * was used, expanded rows built from window fields after the matching ReadExpand call. Weekly and
 * daily schedules can also create further schedules under the next free numeric ids. CreateRoster
 * follows the same plain-or-expanded split for rosters and their calendars. Both methods log any
 * exception and return false.
 */
using System;
using DevExpress.Xpf.Editors;
using AppLib.lib;
using AppLib.Data;
using IngressLib = AppLib.IngressLib;

namespace Ingress.Attendance
{
    public partial class winNewSchedule : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Returns false if the base schedule row cannot be created, the type is unknown, or an
        /// exception occurs. For expanded weekly and daily schedules it returns true once the base
        /// row exists, whatever the later detail and extra-schedule calls return.
        /// </summary>
        private bool CreateSchedule(string scheduleId, string scheduleName, int scheduleType)
        {
            try
            {
                // The type-specific panel's description wins only when it is non-empty and differs
                // from the main one. For example, weekly "Night" with main "Day" gives "Night",
                // and weekly "" gives "Day". For daily and pay-class types, and when no panel is
                // expanded, sDesc keeps whatever value it already held.
                if (scheduleType == 0 && isExpandWeekly)
                {
                    string weeklyDesc = pnlScheExpWeekly.txtDesc.Text.Trim();
                    string mainDesc = scheduleUCDll.txtDesc.Text.Trim();
                    sDesc = (weeklyDesc != "" && weeklyDesc != mainDesc) ? weeklyDesc : mainDesc;
                }
                else if (scheduleType == 2 && isExpandFlexi)
                {
                    string flexiDesc = pnlScheExpFlexi.txtDesc.Text.Trim();
                    string mainDesc = scheduleUCDll.txtDesc.Text.Trim();
                    sDesc = (flexiDesc != "" && flexiDesc != mainDesc) ? flexiDesc : mainDesc;
                }

                // The base row is written before any detail rows, so a failure here skips all of
                // them and the method falls through to return false.
                if (clsSQL.Schedule_Create(scheduleId, scheduleName, sDesc, scheduleType))
                {
                    switch (scheduleType)
                    {
                        case 0:
                            // Without the expanded weekly panel, only a default weekly detail
                            // record is created, and its result becomes the method's result.
                            if (!isCallScheWeekly)
                                return clsSQL.Schedule_Weekly_Create(scheduleId);

                            // This runs before the two Function calls below, so those calls see
                            // whatever it sets in dtWeeklyWeekdays and the long list of day
                            // fields.
                            ReadExpandWeekly(scheduleId);
                            // The main schedule is always written as not compressed. The flag is
                            // set to true further down only for the extra schedule, and it stays a
                            // field value after this method returns.
                            isCompressedSchedule = false;
                            Function.Schedule_WeeklyExpandWeekday_Create(scheduleId, dtWeeklyWeekdays, isCompressedSchedule);
                            Function.Schedule_WeeklyExpand_Create(scheduleId, r3xHTeUR8cr, sE6HTWDQc46, De0HTT6Sbiv, GRgHThPgAHn, xBfHT3N242e, G0HHTLUyvDi, CmLHhbOCogQ, xXkHhRpGJG7, gDEHhQq96DQ, D1CHhVryJcR, p8JHhU1DHMi, yMNHhN9uX7o, D8FHTtNm0k7, vFSHTEKMPRC, AvVHT8dj9qg, CBSHT9rpQVD, SOJHTKLjxsD, S8VHTrsVDNr, BbFHhpl8Njj, HPxHhGPFbtJ, TVOHhBsNBb5, HJJHh4DB6jN, n1VHhk0Nsed, ijpHhiL3mJQ, L29Hh246nNR, AWQHh7BLbQn, VKbHhZZKghF, HpiHhCd6Y16, ottHhxe9e6a, sWsHhnyMq7n, KstHhjvhbvu, cPhHTSiL3ie, kxjHhw3ikYB, kbaHTAqgha0, vKhHhow32S4, xXhHhLtMlgY, IyyHTMT2MnL, DtAHTqyr0Lo, fV5HTuTtwjq, rblHT5GUsMr, x5kHTIEhN1f, TmeHhDi0Kxr, Ka4HTljUtnQ, z1wHTOUMRfK, CFPHTs3cmTr, dI3HTPGFfmj, zQ5HTdbHa1S, B6UHTytXLPi, nBxHTgHZVNc, KnLHheHux0x, NqCHhW3kpII, MdFHhTcksEU, N5THhfjxyTP, u3RHhFYNmfY, XhxHhaY8fkP, eB8HhYNrRru, SgTHhmtnKWC, MgcHhcoOlrI, daLHhhaIwGQ, gmHHhJQpJ1c, R1sHh6g1k9O, eNRHh36HemD, ib4HTXW5Yd9, PAtHTvCYSSd, mpdHTzi5BKT, FPCHh0KOPfW, B0cHh1Zn3di, kSkHhHB2bmT);

                            // Template index 2 adds a second schedule that reuses the same detail
                            // fields but takes its weekdays from dtCompressedWeekdays.
                            if (pnlScheExpWeekly.cboUseTemplate.SelectedIndex == 2)
                            {
                                // The new id is the first number above scheduleId that
                                // Schedule_CheckExisted reports as free. For example, with
                                // scheduleId "105" where 106 exists and 107 does not, it picks
                                // 107.
                                int compressedId = clsCommon.ToInt(scheduleId) + 1;
                                isCompressedSchedule = true;
                                while (clsSQL.Schedule_CheckExisted(compressedId.ToString()))
                                {
                                    compressedId++;
                                }

                                // The extra schedule gets the original name plus a suffix, with
                                // the same description and type. Its detail rows are written only
                                // if this row is created.
                                if (clsSQL.Schedule_Create(compressedId.ToString(), scheduleName + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1709688), sDesc, scheduleType))
                                {
                                    Function.Schedule_WeeklyExpandWeekday_Create(compressedId.ToString(), dtCompressedWeekdays, isCompressedSchedule);
                                    Function.Schedule_WeeklyExpand_Create(compressedId.ToString(), r3xHTeUR8cr, sE6HTWDQc46, De0HTT6Sbiv, GRgHThPgAHn, xBfHT3N242e, G0HHTLUyvDi, CmLHhbOCogQ, xXkHhRpGJG7, gDEHhQq96DQ, D1CHhVryJcR, p8JHhU1DHMi, yMNHhN9uX7o, D8FHTtNm0k7, vFSHTEKMPRC, AvVHT8dj9qg, CBSHT9rpQVD, SOJHTKLjxsD, S8VHTrsVDNr, BbFHhpl8Njj, HPxHhGPFbtJ, TVOHhBsNBb5, HJJHh4DB6jN, n1VHhk0Nsed, ijpHhiL3mJQ, L29Hh246nNR, AWQHh7BLbQn, VKbHhZZKghF, HpiHhCd6Y16, ottHhxe9e6a, sWsHhnyMq7n, KstHhjvhbvu, cPhHTSiL3ie, kxjHhw3ikYB, kbaHTAqgha0, vKhHhow32S4, xXhHhLtMlgY, IyyHTMT2MnL, DtAHTqyr0Lo, fV5HTuTtwjq, rblHT5GUsMr, x5kHTIEhN1f, TmeHhDi0Kxr, Ka4HTljUtnQ, z1wHTOUMRfK, CFPHTs3cmTr, dI3HTPGFfmj, zQ5HTdbHa1S, B6UHTytXLPi, nBxHTgHZVNc, KnLHheHux0x, NqCHhW3kpII, MdFHhTcksEU, N5THhfjxyTP, u3RHhFYNmfY, XhxHhaY8fkP, eB8HhYNrRru, SgTHhmtnKWC, MgcHhcoOlrI, daLHhhaIwGQ, gmHHhJQpJ1c, R1sHh6g1k9O, eNRHh36HemD, ib4HTXW5Yd9, PAtHTvCYSSd, mpdHTzi5BKT, FPCHh0KOPfW, B0cHh1Zn3di, kSkHhHB2bmT);
                                }
                            }
                            return true;

                        case 1:
                            // A daily schedule without the expanded panel gets only the default
                            // daily record.
                            if (!isCallScheDaily)
                                return clsSQL.Schedule_Daily_Create(scheduleId);

                            ReadExpandDaily(scheduleId);
                            // The weekday and detail rows for the first shift use the fields set
                            // around ReadExpandDaily. The second and third shifts use separate
                            // field sets.
                            Function.Schedule_DailyExpandWeekday_Create(scheduleId, I28H320jYNS, CyHH3Ccqs5S, MqcH3j3xRpw, wZvH3DQwrj1, qRiH3TZt1xE, awuH3LjC7CG);
                            Function.Schedule_DailyExpand_Create(scheduleId, rrgHLJrgMI9, pjRHLRVKpIm, wTUHLUVUlGg, KUhHLG6cS52, aX0HLkrA7SZ, CPEHL78HR1g, P3iH3Of3DUd, yMvH3dGwc17, TkrH3XVvn5O, ppXHL0KIS6T, zLmHLf22a7j, lRMHLaWtLXp, xLAHLhO7bqD, ualHLtrGfZT, s9gHL99i7Lt, wOTHLSR8aeR, TKkHLqf4XDL, IWDHLII7xvN, q3tHLPQRij9, YwNHLyJL6cw, jkeHLvgVkSs, halHt1R7SQ7, x2FHtFIbDp1, kvKHtY22fS9, xLNH38iR7KI, jh0H3rVFV8B, nlRH3MR4Cy8, A9WH35WNwXN, aOxHtZaOGO3, c08HtnaJofL, HjTHtiZsYPt, BWwHtoEOLEk, Y3oHt6wYcjV, FDPHLwcw7Do, ocDHLeeejUL, WI1HtQKisVi, d9QHtBPHe91, JhIHtNYEJkD, u5wHLx1wl3n);

                            // sD_shiftNo selects how many extra schedules to add. One matching
                            // value adds a schedule named sD_Name2, and the other adds two, named
                            // sD_Name2 and sD_Name3.
                            if (sD_shiftNo == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1709700))
                            {
                                int secondId = clsCommon.ToInt(scheduleId) + 1;
                                while (clsSQL.Schedule_CheckExisted(secondId.ToString()))
                                {
                                    secondId++;
                                }

                                // Extra daily schedules are created with an empty description.
                                if (clsSQL.Schedule_Create(secondId.ToString(), sD_Name2, "", scheduleType))
                                {
                                    // sD_sID2 is assigned only when the row is created. Otherwise
                                    // it keeps its earlier value.
                                    sD_sID2 = secondId.ToString();
                                    Function.Schedule_DailyExpandWeekday_Create(sD_sID2, qMDH374sKsN, PZZH3x1HCkT, hB0H3w7ci6v, rnYH3e30h5J, sIkH3hiJUcG, LfWH3tW8F5y);
                                    Function.Schedule_DailyExpand_Create(sD_sID2, aLpHL6QwnVQ, qfiHLQVDyb0, eGJHLNKvnDn, X6oHLBEB7Rp, RWZHLiqoAH6, AUfHLZ8ZZIE, tBUH3P4Hwfr, xRdH3yK0hJD, Uu3H3v2x8it, pRSHL1DopkM, Do4HLFauJ5c, yDDHLY4jTTb, TpiHL3ZpwSJ, dcJHLEOBSUj, ObYHLK2YmlM, a60HLAUNFRI, PNKHLuFYdFK, xxQHLlrb0sh, FZ5HLs0B7QU, rOEHLgoREJt, TAaHLzQ7Vh1, JfgHtHZ0N3P, rl1Htmlxe1K, YWRHtcwGIFm, KBZH39gVawq, IiOH3SBwK8F, OCfH3qG2BVG, p5WH3IK00AE, rthHtCOrlm2, CefHtj4VIn3, NNRHt2WhLrG, wfHHtDEr8Rm, OBtHtbwmiU3, lifHLopLMmS, MIRHLWSI0OS, hqJHtVWQWbE, Jm9Ht4pZKQ8, qgLHtprTDxr, f2RHLnm0N3K);
                                }
                            }
                            else if (sD_shiftNo == Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1709706))
                            {
                                int secondId = clsCommon.ToInt(scheduleId) + 1;
                                while (clsSQL.Schedule_CheckExisted(secondId.ToString()))
                                {
                                    secondId++;
                                }

                                if (clsSQL.Schedule_Create(secondId.ToString(), sD_Name2, "", scheduleType))
                                {
                                    sD_sID2 = secondId.ToString();
                                    Function.Schedule_DailyExpandWeekday_Create(sD_sID2, qMDH374sKsN, PZZH3x1HCkT, hB0H3w7ci6v, rnYH3e30h5J, sIkH3hiJUcG, LfWH3tW8F5y);
                                    Function.Schedule_DailyExpand_Create(sD_sID2, aLpHL6QwnVQ, qfiHLQVDyb0, eGJHLNKvnDn, X6oHLBEB7Rp, RWZHLiqoAH6, AUfHLZ8ZZIE, tBUH3P4Hwfr, xRdH3yK0hJD, Uu3H3v2x8it, pRSHL1DopkM, Do4HLFauJ5c, yDDHLY4jTTb, TpiHL3ZpwSJ, dcJHLEOBSUj, ObYHLK2YmlM, a60HLAUNFRI, PNKHLuFYdFK, xxQHLlrb0sh, FZ5HLs0B7QU, rOEHLgoREJt, TAaHLzQ7Vh1, JfgHtHZ0N3P, rl1Htmlxe1K, YWRHtcwGIFm, KBZH39gVawq, IiOH3SBwK8F, OCfH3qG2BVG, p5WH3IK00AE, rthHtCOrlm2, CefHtj4VIn3, NNRHt2WhLrG, wfHHtDEr8Rm, OBtHtbwmiU3, lifHLopLMmS, MIRHLWSI0OS, hqJHtVWQWbE, Jm9Ht4pZKQ8, qgLHtprTDxr, f2RHLnm0N3K);
                                }

                                // The third id search starts one past secondId even when the
                                // second schedule was not created. For example, if scheduleId is
                                // 200 and 201 is free, the second schedule is 201 and the search
                                // for the third starts at 202.
                                int thirdId = secondId + 1;
                                while (clsSQL.Schedule_CheckExisted(thirdId.ToString()))
                                {
                                    thirdId++;
                                }

                                if (clsSQL.Schedule_Create(thirdId.ToString(), sD_Name3, "", scheduleType))
                                {
                                    sD_sID3 = thirdId.ToString();
                                    Function.Schedule_DailyExpandWeekday_Create(sD_sID3, eegH3ZXXq3G, vRWH3nXYjVy, XE1H3oCC7rZ, pVaH3WZ8rvx, lmfH33QvTLS, QdLH3EEKw1J);
                                    Function.Schedule_DailyExpand_Create(sD_sID3, R9jHLbXoLjh, mctHLVbnw3v, qqNHLpOLUen, QjSHL4a5Hsw, UGPHL2sq4al, KoZHLCT7J7X, WHBH3sMhH2i, jb0H3ga3nxm, PL7H3z0850Z, lMlHLHWWRoX, oksHLmTE8Z3, K3lHLcBG7Lm, erEHLL9IRwi, xQUHL8VtUdA, UQyHLrcjwkd, h90HLMwvLq9, i97HL52jIMt, WvwHLOhICk9, Ae1HLdPHryr, dwfHLXbZhJZ, oGRHt0aWgEf, sMmHtfsoldw, KOKHta3C1NK, DApHtJxvEif, iiHH3KtQgL7, yLPH3AI8lKb, FsLH3uiIDFW, K74H3lXhncu, dPHHtxE8HhP, F85HtwP4Trv, x74Ht7bhGl7, KusHte3aFc5, npaHtRcOcMT, kpFHLDidkHL, HwgHLTfW3g8, JLIHtUvISqd, WfuHtkCfGZ7, yHAHtGhqOlx, k57HLjoFgmv);
                                }
                            }
                            return true;

                        case 2:
                            // A flexi schedule without the expanded panel gets only the default
                            // flexi record.
                            if (!isCallScheFlexi)
                                return clsSQL.Schedule_Flexi_Create(scheduleId);

                            ReadExpandFlexi(scheduleId);
                            isCompressedSchedule = false;
                            // Flexi weekdays go through the same weekly weekday writer, using
                            // dtFlexiWeekdays and a false compressed flag.
                            Function.Schedule_WeeklyExpandWeekday_Create(scheduleId, dtFlexiWeekdays, isCompressedSchedule);
                            // In this case the method's result is the result of the expanded flexi
                            // detail call, unlike the weekly and daily cases.
                            return Function.Schedule_FlexiExpand_Create(scheduleId, lkXHh8eZRv1, lUlHh9psHRp, YZfHhKeEQoV, PiNH3kTCAQ5, nKXHhrmFxGK, KpDHhSuQEHB, DasHhAyMqao, ld9HhMmqA6f, KqIHhqnO67q, u9fHhumffao, FQbHh5ePgAy, WrPHhIPoNuD, cVjHhlmmyTJ, qY1HhOQKsiB, VigHhPwVvnb, xLqHhsMb30h, R3rHhdqgQRk, MY1HhyvcNra, oc6HhgfIHQL, gsnHhX1vTOP, sQDHhvqHayx, CTiHhz0vG09, AR7H30vuqkt, hDRH31pOotP, Wb8H3HNlekB, PpJH3fN0BCR, ETyH3Fb4ee5, qPkH3mQ7SBZ, eT8H3aAvXMu, TrnH3YJMlI1, l0NH3c28A3s, hYoH3JSGVak, pKAH36QvFN3, zsCH3b0WJPG, F3wH3R78TWO, iu6H3QP9U7h, eGaH3VUD7OD, PmDH3UVUM9e, rMrH3NY3eqf, dyYH3pNwGcR, rwLH34AcTh1);

                        case 3:
                            // The pay-class type has no expanded form and writes only its default
                            // record.
                            return clsSQL.Schedule_PayClass_Create(scheduleId);

                        default:
                            // An unknown type returns false even though the base schedule row was
                            // already written above.
                            return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is written to the log under the module name and two fixed strings.
                // Execution then continues to the false return below.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1709712), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1709778), ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// Only roster types 0 and 1 are handled. Each creates the roster row first and then either
        /// a default detail record or a calendar built from the expanded panel, and the result of
        /// the second step becomes the method's result.
        /// </summary>
        private bool CreateRoster(string rosterId, string rosterName, int rosterType)
        {
            try
            {
                switch (rosterType)
                {
                    case 0:
                        // Without the expanded panel, the roster row is created with sDesc and
                        // then a default weekly roster record.
                        if (!isExpanded)
                        {
                            if (clsSQL.Roster_Create(rosterId, rosterName, sDesc, rosterType))
                                return clsSQL.Roster_Weekly_Create(rosterId);
                            return false;
                        }

                        // If ReadRosterWeekly returns false, nothing is written and the method
                        // returns false.
                        if (ReadRosterWeekly(rosterId))
                        {
                            // The expanded roster row is built from window fields and sDayType.
                            // Its calendar rows from dtWeeklyRosterCalendar are written only if
                            // the roster row succeeds.
                            if (Function.Roster_Create(rosterId, rosterName, sDesc, rosterType, riCHt5jejhn, z4XHtIoAD5s, XOaHtllvkjW, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1709832), Gg9HtOOPFGg, jZyHtP1Noej, yHaHtsWovw0, JlvHtdJuoP7, JX1HtgMewtg, sDayType, jNNHtX3A2TA, string.Empty, string.Empty, cMaHtyMII4l))
                                return Function.RosterCalendar_Create(rosterId, dtWeeklyRosterCalendar);
                            return false;
                        }
                        return false;

                    case 1:
                        if (!isExpanded)
                        {
                            // This branch takes the description straight from the main panel's
                            // text, while the other roster branches pass sDesc.
                            if (clsSQL.Roster_Create(rosterId, rosterName, scheduleUCDll.txtDesc.Text.Trim(), rosterType))
                                return clsSQL.Roster_Shift_Create(rosterId);
                            return false;
                        }

                        if (ReadRosterShift(rosterId))
                        {
                            // The shift comes from the shift combo's EditValue, converted with
                            // ToString. Most other fields are passed as empty strings.
                            if (Function.Roster_Create(rosterId, rosterName, sDesc, rosterType, string.Empty, string.Empty, string.Empty, pnlRosterExpShift.cboShift.EditValue.ToString(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, y1FHE6RpuvA, xtcHEbUdUlZ, DP2HERK49DW, zAvHEQyfr08, string.Empty))
                                return Function.RosterCalendar_Create(rosterId, dtShiftRosterCalendar);
                            return false;
                        }
                        return false;

                    default:
                        // Unknown roster types write nothing and return false.
                        return false;
                }
            }
            catch (Exception ex)
            {
                // Logged like the schedule case, with its own pair of strings, before the false
                // return below.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1709838), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1709900), ex.ToString());
            }
            return false;
        }
    }
}
