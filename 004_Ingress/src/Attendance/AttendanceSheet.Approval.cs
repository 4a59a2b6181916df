/*
 * Re-aligns the attendance sheet's DataTable after a punch is approved. ApproveEvent first has
 * GetTimeAttendance copy each qualifying In/Out punch into a JobCosting list, then writes those
 * entries back, slot by slot, into the att, att_o, att_code, att_io, att_id and att_c columns. The
 * punch under approval is named by index and att_type ("I" or "O"), and whether ps_id is empty
 * decides how its slot is treated. When the schedule loaded for the sheet's att_date and acc_id
 * has rounding "Y", the first row's TimeIn and the last row's TimeOut are reformatted and then
 * given a rounded edited_dt. Edits are committed with AcceptChanges; any exception is logged and
 * swallowed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using AppLib;
using AppLib.lib;
using AppLib.model;
using AppLib.core;
namespace Ingress.Attendance
{
    public partial class AttendanceSheet : UserControl
    {
        /// <summary>
        /// index is the row of the punch being approved and att_type says which side of it ("I" or
        /// "O"); ps_id chooses between the two alignment branches below. The rounding and trimming
        /// steps index dt.Rows[0] and dt.Rows[Count - 1], so dt needs at least one row.
        /// </summary>
        private void ApproveEvent(DataTable dt, int index, String att_type, String ps_id, String year_str)
        {

            //get time in,out
            List<JobCosting> _job = new List<JobCosting>();

            // _job is filled in row order with at most one entry per row, because a row's IO
            // cannot be both "1" and "2". j is the cursor into _job and is shared by every branch
            // that follows.
            GetTimeAttendance(dt, _job);


            // if rounding is enabled
            // get round_in, round_out
            int roundIn = 0, roundInMin = 0, roundOut = 0, roundOutMin = 0;
            int j = 0, sub_i = -1, round_sub_i = -1;
            String newTime = String.Empty;

            try
            {
                ObjSche tmp = new ObjSche();
                ObjScheSettings set = new ObjScheSettings();

                DateTime attDate = clsCommon.ToDateTime(sheetParams["att_date"].ToString());
                int acc = clsCommon.ToInt(sheetParams["acc_id"]);


                // tmp receives the schedule for this account and date and supplies the rounding
                // flag and the round_in/round_out pairs used in both rounding passes.
                clsFuncs.SetObjectSchedule(tmp, set, attDate, acc);


                if (tmp.rounding == "Y")
                {
                    // This is skipped when the approved punch is the first row's In. It reformats
                    // only when round_in and round_in_min are both non-zero.
                    if (dt.Rows[0]["TimeIn"].ToString() != string.Empty && dt.Rows[0]["IO"].ToString() == "1" && !(index == 0 && att_type == "I"))
                    {
                        roundIn = tmp.round_in;
                        roundInMin = tmp.round_in_min;

                        if ((roundIn != 0) && (roundInMin != 0))
                        {
                            // This only reformats. Under the 12-hour setting the 24-hour text
                            // becomes AM/PM; otherwise the value is written back unchanged. The
                            // actual rounding happens after the alignment.
                            dt.Rows[0]["TimeIn"] = ((AppLib.IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12) ?
                                clsFuncs.Convert2400ToAMPM(dt.Rows[0]["TimeIn"].ToString()) : dt.Rows[0]["TimeIn"].ToString());
                        }
                    }

                    int x = dt.Rows.Count;
                    // The last row (x - 1) gets the same check: its TimeOut must be filled, IO
                    // must be "2", and it must not be the Out punch being approved.
                    if (dt.Rows[x - 1]["TimeOut"].ToString() != String.Empty && dt.Rows[x - 1]["IO"].ToString() == "2" && !(index == x - 1 && att_type == "O"))
                    {
                        roundOut = tmp.round_out;
                        roundOutMin = tmp.round_out_min;

                        if ((roundOut != 0) && (roundOutMin != 0))
                        {
                            dt.Rows[x - 1]["TimeOut"] = ((AppLib.IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12) ?
                                clsFuncs.Convert2400ToAMPM(dt.Rows[x - 1]["TimeOut"].ToString()) : dt.Rows[x - 1]["TimeOut"].ToString());
                        }
                    }
                }


                // With ps_id set, the approved punch's slot is blanked instead of filled, and the
                // entries shift onward. Example: row 0 (In 08:00) and row 1 (Out 17:00) give _job
                // [08:00, 17:00]. Approving att_type "O" at index 1 fills row 0 with entry 0 and
                // blanks row 1. The while loop below then appends a row carrying entry 1.
                if (ps_id != String.Empty)
                {
                    for (int i_r = 0; i_r < dt.Rows.Count; i_r++)
                    {
                        // When a row has both TimeIn and TimeOut filled, the TimeOut block below
                        // runs second and overwrites what is written here, and each block consumes
                        // its own entry.
                        if (dt.Rows[i_r]["TimeIn"].ToString() != String.Empty)
                        {
                            if (j < (_job.Count))
                            {
                                if (!((att_type == "I") && (index == i_r)))
                                {
                                    dt.Rows[i_r]["att"] = _job[j].att;
                                    dt.Rows[i_r]["att_o"] = _job[j].att_o;
                                    dt.Rows[i_r]["att_code"] = _job[j].att_code;
                                    dt.Rows[i_r]["att_io"] = _job[j].att_io;
                                    dt.Rows[i_r]["att_id"] = _job[j].att_id;
                                    dt.Rows[i_r]["att_c"] = _job[j].att_c;
                                    j++;
                                }
                                else // to blank the alignment
                                {
                                    // j is not advanced here, so the entry that would have landed
                                    // in this slot goes to the next filled slot. att_id keeps its
                                    // previous value.
                                    dt.Rows[i_r]["att"] = String.Empty;
                                    dt.Rows[i_r]["att_o"] = 0;
                                    dt.Rows[i_r]["att_code"] = 0;
                                    dt.Rows[i_r]["att_io"] = 0;
                                    dt.Rows[i_r]["att_c"] = 1;
                                }
                            }
                        }

                        if (dt.Rows[i_r]["TimeOut"].ToString() != String.Empty)
                        {
                            if (j < (_job.Count))
                            {
                                if (!((att_type == "O") && (index == i_r)))
                                {
                                    dt.Rows[i_r]["att"] = _job[j].att;
                                    dt.Rows[i_r]["att_o"] = _job[j].att_o;
                                    dt.Rows[i_r]["att_code"] = _job[j].att_code;
                                    dt.Rows[i_r]["att_io"] = _job[j].att_io;
                                    dt.Rows[i_r]["att_id"] = _job[j].att_id;
                                    dt.Rows[i_r]["att_c"] = _job[j].att_c;
                                    j++;
                                }
                                else // to blank the alignment
                                {
                                    dt.Rows[i_r]["att"] = String.Empty;
                                    dt.Rows[i_r]["att_o"] = 0;
                                    dt.Rows[i_r]["att_code"] = 0;
                                    dt.Rows[i_r]["att_io"] = 0;
                                    dt.Rows[i_r]["att_c"] = 1;
                                }
                            }
                        }
                    }

                    // Entries still unused after every row has been visited are placed on new rows
                    // created by AddRow, so none is dropped.
                    while (j < _job.Count)
                    {
                        AddRow(dt, 0); //add a row
                        if (j < (_job.Count))
                        {
                            dt.Rows[dt.Rows.Count - 1]["att"] = _job[j].att;
                            dt.Rows[dt.Rows.Count - 1]["att_o"] = _job[j].att_o;
                            dt.Rows[dt.Rows.Count - 1]["att_code"] = _job[j].att_code;
                            dt.Rows[dt.Rows.Count - 1]["att_io"] = _job[j].att_io;
                            dt.Rows[dt.Rows.Count - 1]["att_id"] = _job[j].att_id;
                            dt.Rows[dt.Rows.Count - 1]["att_c"] = _job[j].att_c;
                            j++;
                        }

                        // Both takes write the same columns of the same new row. When two entries
                        // remain, the row ends with the second one's values, and each appended row
                        // consumes two entries.
                        if (j < _job.Count) // do the second take of row item
                        {
                            dt.Rows[dt.Rows.Count - 1]["att"] = _job[j].att;
                            dt.Rows[dt.Rows.Count - 1]["att_o"] = _job[j].att_o;
                            dt.Rows[dt.Rows.Count - 1]["att_code"] = _job[j].att_code;
                            dt.Rows[dt.Rows.Count - 1]["att_io"] = _job[j].att_io;
                            dt.Rows[dt.Rows.Count - 1]["att_id"] = _job[j].att_id;
                            dt.Rows[dt.Rows.Count - 1]["att_c"] = _job[j].att_c;
                            j++;
                        }
                    }
                }
                else
                {
                    // Without ps_id, the approved slot counts even while its time cell is still
                    // empty, so that slot takes the next entry instead of being passed over.
                    for (int i_r = 0; i_r < dt.Rows.Count; i_r++)
                    {
                        FindStartEndTime(dt, i_r);// first to find starttime /endtime for each row
                        if (dt.Rows[i_r]["TimeIn"].ToString() != string.Empty || (dt.Rows[i_r]["TimeIn"].ToString() == String.Empty && att_type == "I" && index == i_r))
                        {
                            if (j < (_job.Count))
                            {
                                dt.Rows[i_r]["att"] = _job[j].att;
                                dt.Rows[i_r]["att_o"] = _job[j].att_o;
                                dt.Rows[i_r]["att_code"] = _job[j].att_code;
                                dt.Rows[i_r]["att_io"] = _job[j].att_io;
                                dt.Rows[i_r]["att_id"] = _job[j].att_id;
                                dt.Rows[i_r]["att_c"] = _job[j].att_c;
                                j++;
                            }
                        }
                        if (dt.Rows[i_r]["TimeOut"].ToString() != string.Empty || (dt.Rows[i_r]["TimeOut"].ToString() == String.Empty && att_type == "O" && index == i_r))
                        {
                            if (j < (_job.Count))
                            {
                                dt.Rows[i_r]["att"] = _job[j].att;
                                dt.Rows[i_r]["att_o"] = _job[j].att_o;
                                dt.Rows[i_r]["att_code"] = _job[j].att_code;
                                dt.Rows[i_r]["att_io"] = _job[j].att_io;
                                dt.Rows[i_r]["att_id"] = _job[j].att_id;
                                dt.Rows[i_r]["att_c"] = _job[j].att_c;
                                j++;
                            }
                        }
                    }

                    //Remove last row if it was not updated
                    if ((dt.Rows[dt.Rows.Count - 1]["TimeIn"].ToString() == String.Empty) &&
                         dt.Rows[dt.Rows.Count - 1]["TimeOut"].ToString() == String.Empty)
                    {
                        // On an empty table this index is -1 and throws; the catch below logs it.
                        dt.Rows.Remove(dt.Rows[dt.Rows.Count - 1]);
                    }
                }
                // if rounding is enabled
                // get round_in, round_out
                if (tmp.rounding == "Y")
                {
                    if (dt.Rows[0]["TimeIn"].ToString() != string.Empty)
                    {
                        if (dt.Rows[0]["IO"].ToString() == "1")
                        {
                            // Unlike the first pass, the approved In on row 0 is excluded only
                            // when ps_id is set; without ps_id it is rounded too.
                            if (!((index == 0 && att_type == "I") && ps_id != String.Empty))
                            {
                                roundIn = tmp.round_in;
                                roundInMin = tmp.round_in_min;

                                if ((roundIn != 0) && (roundInMin != 0))
                                {
                                    // GetTotalMinute always gets 24-hour text, converted back from
                                    // AM/PM when the 12-hour setting made the first pass store it
                                    // that way.
                                    sub_i = clsFuncs.GetTotalMinute((AppLib.IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12) ?
                                        clsFuncs.ConvertAMPMTo2400(dt.Rows[0]["TimeIn"].ToString()) : dt.Rows[0]["TimeIn"].ToString());

                                    // Get_Rounding_Audit takes the minute count and the 24-hour
                                    // text and hands the rounded time back through newTime
                                    // (round_sub_i is also passed by ref). TimeIn is left as it
                                    // is; the result goes only to edited_dt, in display format.
                                    AttendanceAlgorithm.Get_Rounding_Audit(tmp, roundIn, roundInMin, sub_i, clsFuncs.ConvertAMPMTo2400(dt.Rows[0]["TimeIn"].ToString()), ref round_sub_i, ref newTime);
                                    dt.Rows[0]["edited_dt"] = (AppLib.IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12) ?
                                       clsFuncs.Convert2400ToAMPM(newTime) : newTime;
                                }
                            }
                        }
                    }

                    int x = dt.Rows.Count;

                    // x is re-read because the alignment may have appended rows (ps_id set) or
                    // removed the last one (ps_id empty). This can be a different row from the one
                    // the first pass handled.
                    if (dt.Rows[x - 1]["TimeOut"].ToString() != String.Empty)
                    {
                        if (dt.Rows[x - 1]["IO"].ToString() == "2")
                        {
                            if (!((index == x - 1 && att_type == "O") && ps_id != String.Empty))
                            {
                                roundOut = tmp.round_out;
                                roundOutMin = tmp.round_out_min;

                                if ((roundOut != 0) && (roundOutMin != 0))
                                {
                                    // The minute count for the last row is taken from its TimeOut
                                    // column, as in the test above.
                                    sub_i = clsFuncs.GetTotalMinute((AppLib.IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12) ?
                                        clsFuncs.ConvertAMPMTo2400(dt.Rows[x - 1]["TimeOut"].ToString()) : dt.Rows[x - 1]["TimeOut"].ToString());

                                    AttendanceAlgorithm.Get_Rounding_Audit(tmp, roundOut, roundOutMin, sub_i, clsFuncs.ConvertAMPMTo2400(dt.Rows[x - 1]["TimeOut"].ToString()), ref round_sub_i, ref newTime);
                                    dt.Rows[x - 1]["edited_dt"] = (AppLib.IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12) ?
                                       clsFuncs.Convert2400ToAMPM(newTime) : newTime;
                                }
                            }
                        }
                    }
                }
                // This marks every added or edited row as Unchanged, so these edits no longer show
                // as pending. It is skipped when anything above throws.
                dt.AcceptChanges();

            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller gets no signal, and dt
                // can be left partly aligned with its edits uncommitted.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "AttendanceSheet", "ApproveEvent2()", ex.ToString());
            }

        }
        /// <summary>
        /// A row contributes its TimeIn when IO is "1", or its TimeOut when IO is "2", and only if
        /// ps_id is filled. att holds the display form (AM/PM under the 12-hour setting) and att_o
        /// holds the raw cell text.
        /// </summary>
        private void GetTimeAttendance(DataTable dt, List<JobCosting> _job)
        {
            try
            {

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Convert.ToInt32 throws on a DBNull or non-numeric c, code or id. The catch
                    // then logs it, and _job keeps only the entries added before that row.
                    if (dt.Rows[i]["TimeIn"].ToString() != String.Empty && dt.Rows[i]["IO"].ToString() == "1" && dt.Rows[i]["ps_id"].ToString() != String.Empty)
                        _job.Add(new JobCosting()
                        {
                            att = (AppLib.IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12) ?
                                     clsFuncs.Convert2400ToAMPM(dt.Rows[i]["TimeIn"].ToString()) : dt.Rows[i]["TimeIn"].ToString(),
                            att_o = dt.Rows[i]["TimeIn"].ToString(),
                            att_c = Convert.ToInt32(dt.Rows[i]["c"]),
                            att_code = Convert.ToInt32(dt.Rows[i]["code"]),
                            att_id = Convert.ToInt32(dt.Rows[i]["id"]),
                            att_io = Convert.ToInt32(dt.Rows[i]["IO"])
                        });

                    // The Out side follows the same rules with IO "2". Rows are read in order, so
                    // _job order matches the sheet's row order that ApproveEvent walks.
                    if (dt.Rows[i]["TimeOut"].ToString() != String.Empty && dt.Rows[i]["IO"].ToString() == "2" && dt.Rows[i]["ps_id"].ToString() != String.Empty)
                        _job.Add(new JobCosting()
                        {
                            att = (AppLib.IngressLib.SystemSettings.TimeFormat == DateTimeFormat_TimeFormat.Hour12) ?
                                     clsFuncs.Convert2400ToAMPM(dt.Rows[i]["TimeOut"].ToString()) : dt.Rows[i]["TimeOut"].ToString(),
                            att_o = dt.Rows[i]["TimeOut"].ToString(),
                            att_c = Convert.ToInt32(dt.Rows[i]["c"]),
                            att_code = Convert.ToInt32(dt.Rows[i]["code"]),
                            att_id = Convert.ToInt32(dt.Rows[i]["id"]),
                            att_io = Convert.ToInt32(dt.Rows[i]["IO"])
                        });
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "AttendanceSheet", "GetTimeAttendance()", ex.ToString());
            }

        }
    }
}
