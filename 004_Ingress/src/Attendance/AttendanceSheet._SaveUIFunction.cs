/*
 * Saves one edited attendance grid row back to the database: it reads every column of the DataRow
 * into strings, fills blank hour values, adjusts decimal separators, and writes them through
 * clsSQL as one multi-field update keyed by staff number, date and shift. When the row is flagged
 * as added, the job sub-table held in one of its cells is then brought in line with the database
 * by creating, updating or removing job records and then deleting jobs outside the kept list.
 * Finally the staff member's current roster decides whether period overtime totals and a
 * seventh-day overtime value are recalculated. Each step is a separate database call, and any
 * exception is only logged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using AppLib;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using AppLib.core;

using System.Runtime.CompilerServices;
using DevExpress.Xpf.Grid;

namespace Ingress.Attendance
{
    public partial class AttendanceSheet : UserControl
    {
        #region Save
        /// <summary>
        /// SaveWholeRow expects dr to hold every column named by the COL_ constants read below,
        /// including a parseable date in COL_DATE; a missing column or bad value throws, lands in
        /// the catch, and stops every later step. NoInlining stops the JIT from inlining the
        /// method.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveWholeRow(DataRow dr)
        {
            // Declared before the try because the job loop below reuses them: they first hold the
            // main row's values and are then overwritten for each job row.
            string staff_id1 = string.Empty, staff_id2 = string.Empty, att_trans_out = string.Empty, att_trans_in = string.Empty;
            
            string date_in_1 = string.Empty, date_in_2 = string.Empty, date_out_2 = string.Empty, date_out_1 = string.Empty;
            string time_in_2 = string.Empty, time_in_1 = string.Empty;
            string time_out_1 = string.Empty, time_out_2 = string.Empty;
            int nTrans = 0;
            
            try
            {
                // Convert.ToDateTime throws on DBNull or unparsable text, which aborts the save
                // before any database call is made.
                DateTime curDate = Convert.ToDateTime(dr[COL_DATE]);
                string no = dr[COL_NO].ToString(), shiftNo = dr[COL_SHIFT_NO].ToString();
                // clsCommon.ToInt turns the scheduled-status cell into the int written back under
                // COL_SCHEDULED_STATUS and stored in iSche.
                int idx = clsCommon.ToInt(dr[COL_SCHEDULED_STATUS]);
                nTrans = idx;
                string strEventID_1 = dr[COL_EVT_ID_1].ToString();
                string strAttDevID_1 = dr[COL_ATT_DEVICE_ID_1].ToString();
                string strReaderID_1 = dr[COL_READER_ID_1].ToString();
                // remark is read from COL_REMAINING and is written both back to COL_REMAINING and,
                // after the main update, to COL_CHECK_RECORD.
                string remark = dr[COL_REMAINING].ToString();

                // Only some columns pass through ProcessDateTimeFormat(..., true); the rest, such
                // as time_in_1 and date_out_1, go to the database exactly as the cell's ToString
                // gives them.
                att_trans_in = clsFuncs.ProcessDateTimeFormat(dr[COL_ATT_TRANS_IN].ToString(), true);
                String sEventID_1 = dr[COL_EVT_ID_2].ToString();
                String sAttDevID_1 = dr[COL_ATT_DEVICE_ID_2].ToString();
                String sReaderID_1 = dr[COL_READER_ID_2].ToString();
                att_trans_out = clsFuncs.ProcessDateTimeFormat(dr[COL_ATT_TRANS_OUT].ToString(), true);

                String sEventID_2 = dr[COL_EVT_ID_3].ToString();
                String sAttDevID_2 = dr[COL_ATT_DEVICE_ID_3].ToString();
                String sReaderID_2 = dr[COL_READER_ID_3].ToString();
                String sStatus = dr[COL_STATUS].ToString();
                date_in_1 = clsFuncs.ProcessDateTimeFormat(dr[COL_DATE_IN_1].ToString(), true);
                time_in_1 = dr[COL_TIME_IN_1].ToString();
                date_out_1 = dr[COL_DATE_OUT_1].ToString();
                time_out_1 = clsFuncs.ProcessDateTimeFormat(dr[COL_TIME_OUT_1].ToString(), true);

                staff_id1 = dr[COL_STAFF_ID_1].ToString();
                date_in_2 = clsFuncs.ProcessDateTimeFormat(dr[COL_DATE_IN_2].ToString(), true);
                time_in_2 = dr[COL_TIME_IN_2].ToString();
                date_out_2 = dr[COL_DATE_OUT_2].ToString();
                time_out_2 = clsFuncs.ProcessDateTimeFormat(dr[COL_TIME_OUT_2].ToString(), true);

                staff_id2 = dr[COL_STAFF_ID_2].ToString();
                string att_total = dr[COL_TOTAL].ToString();
                string late_in = clsFuncs.ProcessDateTimeFormat(dr[COL_LATE].ToString(), true);
                string early_out = clsFuncs.ProcessDateTimeFormat(dr[COL_EARLY_OUT].ToString(), true);

                string mass = dr[COL_MASS].ToString();
                string earn = dr[COL_EARN].ToString();
                string excu = dr[COL_EXCU].ToString();

                string remark1 = dr[COL_REMARK_1].ToString();
                string remark2 = dr[COL_REMARK_2].ToString();
                string remark3 = dr[COL_REMARK_3].ToString();

                string nw = clsFuncs.ProcessDateTimeFormat(dr[COL_NW1].ToString(), true);
                string lv = clsFuncs.ProcessDateTimeFormat(dr[COL_LATE1].ToString(), true);
                string ea = dr[COL_EA].ToString();
                string svl = dr[COL_SVLev].ToString();
                string shia = dr[COL_SHIFTA].ToString();
                string shib = dr[COL_SHIFTB].ToString();
                string oth1 = dr[COL_OTHER1].ToString();
                string oth2 = dr[COL_OTHER2].ToString();
                string ch1 = dr[COL_CHECK1].ToString();
				string ch2 = dr[COL_CHECK2].ToString();
				string ordA = dr[COL_ORD_A].ToString();
				string ordB = dr[COL_ORD_B].ToString();
				string ordC = dr[COL_ORD_C].ToString();
				string subRegularHrs = dr[COL_SUB_REGULAR_HRS].ToString();
				string subOtHrs = dr[COL_SUB_OT_HRS].ToString();
				string lateHr = dr[COL_LATE_HR].ToString();
				string mealDedHr = dr[COL_MEAL_DED_HR].ToString();
				string adjustmentAmt = dr[COL_ADJUSTMENT_AMT].ToString();
				string totalHr = dr[COL_TOTAL_HR].ToString();
				string oddDaysType = dr[COL_ODD_DAYS_TYPE].ToString();
				string ordAHrs = dr[COL_ORD_A_HRS].ToString();
				string ordBHrs = dr[COL_ORD_B_HRS].ToString();
				string ordCHrs = dr[COL_ORD_C_HRS].ToString();
				string cameraIn = dr[COL_CAMERA_IN].ToString();
				string cameraOut = dr[COL_CAMERA_OUT].ToString();
				string joaId = dr[COL_JOA_ID].ToString();
				string jobAutoId = dr[COL_JOB_AUTOID].ToString();
				string jobStatus = dr[COL_JOB_STATUS].ToString();

                // Blank hour columns become "00:00" so the database receives a time-shaped value;
                // late_in, early_out and lv get no such default.
                subRegularHrs = subRegularHrs == "" ? "00:00" : subRegularHrs;
                subOtHrs = subOtHrs == "" ? "00:00" : subOtHrs;
                lateHr = lateHr == "" ? "00:00" : lateHr;
                mealDedHr = mealDedHr == "" ? "00:00" : mealDedHr;
                totalHr = totalHr == "" ? "00:00" : totalHr;
                ordAHrs = ordAHrs == "" ? "00:00" : ordAHrs;
                ordBHrs = ordBHrs == "" ? "00:00" : ordBHrs;
                ordCHrs = ordCHrs == "" ? "00:00" : ordCHrs;
                nw = nw == "" ? "00:00" : nw;

                // On MySQL with a PC culture whose decimal separator is a comma, dots in the
                // numeric columns become commas, e.g. "7.50" becomes "7,50"; lv, ea, svl and the
                // remark columns are left unchanged.
                if (SystemSettings.Database == DatabaseType.MySQL && SystemSettings.CulturePC.NumberFormat.NumberDecimalSeparator == ",")
                {
                    att_total = att_total.Replace('.', ',');
                    late_in = late_in.Replace('.', ',');
                    early_out = early_out.Replace('.', ',');
                    mass = mass.Replace('.', ',');
                    earn = earn.Replace('.', ',');
                    excu = excu.Replace('.', ',');
                    
                    subRegularHrs = subRegularHrs.Replace('.', ',');
                    subOtHrs = subOtHrs.Replace('.', ',');
                    lateHr = lateHr.Replace('.', ',');
                    mealDedHr = mealDedHr.Replace('.', ',');
                    totalHr = totalHr.Replace('.', ',');
                    ordAHrs = ordAHrs.Replace('.', ',');
                    ordBHrs = ordBHrs.Replace('.', ',');
                    ordCHrs = ordCHrs.Replace('.', ',');
                    nw = nw.Replace('.', ',');
                }
				// In HH:mm mode nw is converted after the separator swap, so on comma-culture
				// MySQL systems ConvertHHTOHM receives the comma form.
				if(SystemSettings.HourFormat== DateTimeFormat_HourFormat.HourMinute)
				{
					nw = clsFuncs.ConvertHHTOHM(nw);
				}
                // objAttn takes the row values under its own field names, with each total_ field
                // set to clsFuncs.GetTotalMinute of the matching string.
                ObjAttendance objAttn = new ObjAttendance();
                objAttn.cDate = curDate;
                objAttn.userid = no;
                objAttn.iSche = idx;
                objAttn.shiftNo = shiftNo;
                objAttn.att_in = att_trans_in;
                objAttn.att_break = att_trans_out;
                objAttn.att_resume = att_total;
                objAttn.att_out = late_in;
                objAttn.att_ot = mass;
                objAttn.att_done = excu;
                objAttn.total_in = clsFuncs.GetTotalMinute(att_trans_in);
                objAttn.total_break = clsFuncs.GetTotalMinute(att_trans_out);
                objAttn.total_resume = clsFuncs.GetTotalMinute(att_total);
                objAttn.total_out = clsFuncs.GetTotalMinute(late_in);
                objAttn.total_ot = clsFuncs.GetTotalMinute(mass);
                objAttn.total_done = clsFuncs.GetTotalMinute(excu);
                // field and fieldvalue are parallel lists: entry i of field names the column that
                // entry i of fieldvalue is written to, so each Add pair must be kept together and
                // in the same position in both lists.
                List<string> field = new List<string>();
                List<string> fieldvalue = new List<string>();

                // The scheduled status goes in as the string form of idx; the event, device,
                // reader and staff ids of each slot follow.
                field.Add(COL_SCHEDULED_STATUS);
                fieldvalue.Add(idx.ToString());

                field.Add(COL_EVT_ID_1);
                fieldvalue.Add(strEventID_1);

                field.Add(COL_ATT_DEVICE_ID_1);
                fieldvalue.Add(strAttDevID_1);

                field.Add(COL_READER_ID_1);
                fieldvalue.Add(strReaderID_1);

                field.Add(COL_STAFF_ID_1);
                fieldvalue.Add(staff_id1);

                field.Add(COL_EVT_ID_2);
                fieldvalue.Add(sEventID_1);

                field.Add(COL_ATT_DEVICE_ID_2);
                fieldvalue.Add(sAttDevID_1);

                field.Add(COL_READER_ID_2);
                fieldvalue.Add(sReaderID_1);

                field.Add(COL_STAFF_ID_2);
                fieldvalue.Add(staff_id2);

                field.Add(COL_EVT_ID_3);
                fieldvalue.Add(sEventID_2);

                field.Add(COL_ATT_DEVICE_ID_3);
                fieldvalue.Add(sAttDevID_2);

                field.Add(COL_READER_ID_3);
                fieldvalue.Add(sReaderID_2);

                field.Add(COL_ATT_TRANS_IN);
                fieldvalue.Add(att_trans_in);

                field.Add(COL_DATE_IN_1);
                fieldvalue.Add(date_in_1);


                field.Add(COL_TIME_IN_1);
                fieldvalue.Add(time_in_1);

                field.Add(COL_DATE_OUT_1);
                fieldvalue.Add(date_out_1);

                field.Add(COL_ATT_TRANS_OUT);
                fieldvalue.Add(att_trans_out);

                field.Add(COL_DATE_IN_2);
                fieldvalue.Add(date_in_2);

                field.Add(COL_TIME_IN_2);
                fieldvalue.Add(time_in_2);

                field.Add(COL_DATE_OUT_2);
                fieldvalue.Add(date_out_2);

                // att_total is written here under COL_ATT_TRANS_RESUME and again under COL_TOTAL
                // further down.
                field.Add(COL_ATT_TRANS_RESUME);
                fieldvalue.Add(att_total);

                field.Add(COL_TIME_OUT_1);
                fieldvalue.Add(time_out_1);

                field.Add(COL_TIME_OUT_2);
                fieldvalue.Add(time_out_2);

                field.Add(COL_ATT_TRANS_OT);
                fieldvalue.Add(mass);

                field.Add(COL_ATT_TRANS_DOING);
                fieldvalue.Add(excu);

                field.Add(COL_STATUS);            
                fieldvalue.Add(sStatus);
                
                field.Add(COL_LATE);
                fieldvalue.Add(late_in);

                field.Add(COL_EARLY_OUT);
                fieldvalue.Add(early_out);

                field.Add(COL_REMARK_1);
                fieldvalue.Add(remark1);

                field.Add(COL_REMARK_2);
                fieldvalue.Add(remark2);

                field.Add(COL_REMARK_3);
                fieldvalue.Add(remark3);

                field.Add(COL_TOTAL);
                fieldvalue.Add(att_total);

                field.Add(COL_NW1);
                fieldvalue.Add(nw);

                field.Add(COL_LATE1);
                fieldvalue.Add(lv);

                field.Add(COL_EA);
                fieldvalue.Add(ea);

                field.Add(COL_REMAINING);
                fieldvalue.Add(remark);

                field.Add(COL_SVLev);
                fieldvalue.Add(svl);

                field.Add(COL_SHIFTA);
                fieldvalue.Add(shia);

                field.Add(COL_SHIFTB);
                fieldvalue.Add(shib);

                field.Add(COL_OTHER1);
                fieldvalue.Add(oth1);

                field.Add(COL_OTHER2);
                fieldvalue.Add(oth2);

                field.Add(COL_CHECK1);
                fieldvalue.Add(ch1);

                field.Add(COL_CHECK2);
                fieldvalue.Add(ch2);
				
				field.Add(COL_ORD_A);
                fieldvalue.Add(ordA);
				
				field.Add(COL_ORD_B);
                fieldvalue.Add(ordB);
				
				field.Add(COL_ORD_C);
                fieldvalue.Add(ordC);
				
				field.Add(COL_SUB_REGULAR_HRS);
                fieldvalue.Add(subRegularHrs);
				
				field.Add(COL_SUB_OT_HRS);
                fieldvalue.Add(subOtHrs);
				
				field.Add(COL_LATE_HR);
                fieldvalue.Add(lateHr);
				
				field.Add(COL_MEAL_DED_HR);
                fieldvalue.Add(mealDedHr);
				
				field.Add(COL_ADJUSTMENT_AMT);
                fieldvalue.Add(adjustmentAmt);
				
				field.Add(COL_TOTAL_HR);
                fieldvalue.Add(totalHr);
				
				field.Add(COL_ODD_DAYS_TYPE);
                fieldvalue.Add(oddDaysType);
				
				field.Add(COL_ORD_A_HRS);
                fieldvalue.Add(ordAHrs);
				
				field.Add(COL_ORD_B_HRS);
                fieldvalue.Add(ordBHrs);
				
				field.Add(COL_ORD_C_HRS);
                fieldvalue.Add(ordCHrs);
				
				field.Add(COL_CAMERA_IN);
                fieldvalue.Add(cameraIn);
				
				field.Add(COL_CAMERA_OUT);
                fieldvalue.Add(cameraOut);
				
				field.Add(COL_JOA_ID);
                fieldvalue.Add(joaId);
				
				field.Add(COL_JOB_AUTOID);
                fieldvalue.Add(jobAutoId);
				
				field.Add(COL_JOB_STATUS);
                fieldvalue.Add(jobStatus);

                // One update keyed by staff number, date and shift writes all pairs; the client
                // attendance log entry is written only when that update reports success, with the
                // date given once as MM/dd/yyyy and once in the database date format.
                if (clsSQL.Attn_Sheet_UpdateMultiRecord(no, curDate, shiftNo, field, fieldvalue))
                {
                    clsFuncs.WriteClientAttendanceLog("", no, curDate.ToString("MM/dd/yyyy"), "Manual Change", "", curDate.ToString(CultureColumn.DateFormatDB));
                }

                // This single-column update runs whatever the multi-record update returned.
                clsSQL.Attn_Sheet_UpdateSingleRecord(no, curDate, shiftNo, COL_CHECK_RECORD, remark);

                // Jobs are processed only when the main row's COL_ADD cell equals FLAG_ADD; the
                // job rows live in a DataTable stored inside the COL_JOBS_FREE cell, and the
                // as-cast yields null, skipping the block, if that cell holds anything else.
                if (dr[COL_ADD].ToString() == FLAG_ADD)
                {
                    DataTable dtNew = dr[COL_JOBS_FREE] as DataTable;                                      
                    if (dtNew != null)
                    {
                        // strTMP collects the auto ids of jobs created or kept in this pass, each
                        // followed by the separator; after the loop it decides which jobs for this
                        // staff, date and shift survive.
                        String strTMP = String.Empty;
                        // The loop bound j is read once from dtNew.Rows.Count before the first
                        // pass.
                        for (int j = dtNew.Rows.Count, i = 0; i < j; i++)
                        {
                            time_in_1 = clsFuncs.ProcessDateTimeFormat(dtNew.Rows[i][COL_TIME_IN_1].ToString(), true);
                            date_in_1 = dtNew.Rows[i][COL_DATE_IN_1].ToString();
                            date_out_1 = dtNew.Rows[i][COL_DATE_OUT_1].ToString();
                            att_trans_in = dtNew.Rows[i][COL_ATT_TRANS_IN].ToString();
                            time_out_1 = clsFuncs.ProcessDateTimeFormat(dtNew.Rows[i][COL_TIME_OUT_1].ToString(), true);
                            date_out_2 = dtNew.Rows[i][COL_DATE_OUT_2].ToString();
                            date_in_2 = dtNew.Rows[i][COL_DATE_IN_2].ToString();
                            att_trans_out = dtNew.Rows[i][COL_ATT_TRANS_OUT].ToString();
                            time_out_2 = clsFuncs.ProcessDateTimeFormat(dtNew.Rows[i][COL_TIME_OUT_2].ToString(), true);
                            time_in_2 = dtNew.Rows[i][COL_TIME_IN_2].ToString();
                            // Blank job hour cells become "00:00" before any conversion; codeA and
                            // codeB stay exactly as read.
                            string hoursA = dtNew.Rows[i][COL_ADD].ToString() == "" ? "00:00" : dtNew.Rows[i][COL_ADD].ToString();
                            string codeA = dtNew.Rows[i][COL_AND].ToString();
                            string hoursB = dtNew.Rows[i][COL_API].ToString() == "" ? "00:00" : dtNew.Rows[i][COL_API].ToString();
                            string codeB = dtNew.Rows[i][COL_ARG].ToString();
                            string hoursC = dtNew.Rows[i][COL_BTN].ToString() == "" ? "00:00" : dtNew.Rows[i][COL_BTN].ToString();
                            string sCamIn = dtNew.Rows[i][COL_CAMERA_IN].ToString();

                            // In HH:mm mode each hours value is cut to its first five characters
                            // before conversion, e.g. "12:305" becomes "12:30". Conversion runs
                            // after empty values have already been replaced by "00:00".
                            if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
                            {
                                if (hoursA.Length>5) hoursA = hoursA.Substring(0, 5);
                                if (hoursB.Length > 5) hoursB = hoursB.Substring(0, 5);
                                if (hoursC.Length > 5) hoursC = hoursC.Substring(0, 5);
                                hoursA = clsFuncs.ConvertHHTOHM(hoursA);
                                hoursB = clsFuncs.ConvertHHTOHM(hoursB);
                                hoursC = clsFuncs.ConvertHHTOHM(hoursC);
                            }
                            String strCAmout = dtNew.Rows[i][COL_CAMERA_OUT].ToString();
                            string strJOAID = dtNew.Rows[i][COL_JOA_ID].ToString();
                            String strJOBAUTOID = dtNew.Rows[i][COL_JOB_AUTOID].ToString();
                            String strJobState = dtNew.Rows[i][COL_JOB_STATUS].ToString();

                            // New lists for each job row, so no pair from the main row or from the
                            // previous job reaches this job's create or update.
                            field = new List<string>();
                            fieldvalue = new List<string>();
                            field.Add(COL_TIME_IN_1);
                            fieldvalue.Add(time_in_1);

                            field.Add(COL_DATE_IN_1);
                            fieldvalue.Add(date_in_1);

                            field.Add(COL_DATE_OUT_1);
                            fieldvalue.Add(date_out_1);

                            field.Add(COL_ATT_TRANS_IN);
                            fieldvalue.Add(att_trans_in);

                            field.Add(COL_TIME_OUT_1);
                            fieldvalue.Add(time_out_1);

                            field.Add(COL_DATE_OUT_2);
                            fieldvalue.Add(date_out_2);

                            field.Add(COL_DATE_IN_2);
                            fieldvalue.Add(date_in_2);

                            field.Add(COL_ATT_TRANS_OUT);
                            fieldvalue.Add(att_trans_out);

                            field.Add(COL_TIME_OUT_2);
                            fieldvalue.Add(time_out_2);

                            field.Add(COL_TIME_IN_2);
                            fieldvalue.Add(time_in_2);

                            field.Add(COL_ADD);
                            fieldvalue.Add(hoursA);

                            field.Add(COL_AND);
                            fieldvalue.Add(codeA);

                            field.Add(COL_API);
                            fieldvalue.Add(hoursB);

                            field.Add(COL_ARG);
                            fieldvalue.Add(codeB);

                            field.Add(COL_BTN);
                            fieldvalue.Add(hoursC);

                            field.Add(COL_CAMERA_IN);
                            fieldvalue.Add(sCamIn);

                            field.Add(COL_JOA_ID);
                            fieldvalue.Add(strJOAID);

                            field.Add(COL_JOB_AUTOID);
                            fieldvalue.Add(strJOBAUTOID);

                            field.Add(COL_JOB_STATUS);
                            fieldvalue.Add(strJobState);
                            // The job row's own COL_ADD flag decides between creating a new job
                            // and updating or removing an existing one.
                            if (dtNew.Rows[i][COL_ADD].ToString() == FLAG_ADD)
                            {
                                // A new job row is created unless it is a blank placeholder: every
                                // listed time, date, hour and code value empty, no camera-out
                                // value, JOA id "-2" or "-1" and job status "0". Within this
                                // branch a non-empty camera-out value always leads to creation.
                                if ( !(time_in_1==string.Empty && 
                                    date_in_1==string.Empty && 
                                    date_out_1==string.Empty &&
                                    time_out_1==string.Empty && 
                                    date_out_2==string.Empty && 
                                    date_in_2==string.Empty && 
                                    time_out_2 == string.Empty && 
                                    time_in_2==string.Empty &&
                                    hoursA==string.Empty &&
                                    codeA==string.Empty &&
                                    hoursB==string.Empty &&
                                    codeB == string.Empty &&
                                    hoursC ==string.Empty&&
                                    strCAmout==string.Empty&&
                                    (strJOAID == "-2" || strJOAID == "-1")&&
                                    strJobState == "0") || strCAmout!=string.Empty)
                                    {
                                    // The value returned by Attn_Sheet_Job_Create is appended to
                                    // strTMP with a separator, so the new job counts as kept in
                                    // the removal after the loop.
                                    strTMP += (clsSQL.Attn_Sheet_Job_Create(no, curDate, shiftNo, 
                                        time_in_1, date_in_1, date_out_1, att_trans_in, time_out_1, date_out_2, date_in_2, att_trans_out, time_out_2, time_in_2, 
                                        hoursA, codeA, hoursB, codeB, hoursC, sCamIn, strCAmout, strJOAID, strJOBAUTOID, strJobState) + SEPARATOR.ToString());
                                }
                            }
                            else
                            {
                                // An existing job whose raw in-time, in-date and trans-in cells
                                // and processed in and out times are empty, with JOA id "-2" and
                                // status "0", is deleted by its auto id; any other existing job is
                                // updated with the pairs built above.
                                if (dtNew.Rows[i][COL_TIME_IN_1].ToString() == string.Empty &&
                                    dtNew.Rows[i][COL_DATE_IN_1].ToString() == string.Empty &&
                                    dtNew.Rows[i][COL_ATT_TRANS_IN].ToString() == string.Empty &&
                                    time_in_1 == string.Empty &&
                                    time_out_1 == string.Empty &&
                                    strJOAID == "-2"&&
                                    strJobState == "0")
                                {
                                    clsSQL.Attn_Sheet_Job_Remove(dtNew.Rows[i][COL_JOB_AUTOID].ToString());
                                }
                                else
                                {
                                    clsSQL.Attn_Sheet_Job_UpdateMultiRecord(dtNew.Rows[i][COL_JOB_AUTOID].ToString(), field, fieldvalue);
                                }
                                // The auto id is appended to strTMP on both branches, including
                                // for a job just removed.
                                strTMP += (dtNew.Rows[i][COL_JOB_AUTOID].ToString() + SEPARATOR.ToString());
                            }
                        }
                        // An empty strTMP means no job was created or kept in the loop, so the
                        // else branch deletes every job for this staff, date and shift.
                        if (strTMP != string.Empty)
                        {
                            // Remove drops only the final character, which strips the trailing
                            // separator when SEPARATOR is one character long: with ids 12 and 15
                            // and separator S, "12S15S" becomes "12S15".
                            strTMP = strTMP.Remove(strTMP.Length - 1);
                             // Remove all jobs other than selected jobs.
                            clsSQL.Attn_Sheet_Job_Remove(no, curDate, shiftNo, strTMP);
                        }
                        else
                        {
                            // Remove all jobs.
                            clsSQL.Attn_Sheet_Job_Remove(no, curDate, shiftNo);
                        }
                    }
                }

                // Check 7th day OT
                ObjRoster objRoster = new ObjRoster();
                // GetCurrentRoster fills objRoster in place for staff number no; its overtime
                // settings control everything that follows.
                AttendanceAlgorithm.GetCurrentRoster(objRoster,no);
                // Both overtime settings must be non-zero; the seventh-day check further down sits
                // inside this block, so it is skipped whenever either of them is zero.
                if (objRoster.OT_Only_After_If != 0 && objRoster.OT_Only_After != 0)
                {
                    DateTime dtPayrollDateFrom = new DateTime();
                    DateTime dtPayrollDateTo = new DateTime();

                    System.DayOfWeek fDayOfWeek = SystemSettings.FirstDayOfWeek;

                    if (objRoster.OT_Only_After_If != 0 && objRoster.OT_Only_After != 0)
                    {
                        // The period start and end come back through the ref parameters, computed
                        // from the payroll date, the edited date and the frequency that
                        // clsFuncs.ReturnCurrentSelectionDate returns for OT_Only_After_If.
                        AttendanceAlgorithm.GetNextAndLastPaymentDate(SystemSettings.PayrollDate, curDate,
                            clsFuncs.ReturnCurrentSelectionDate(objRoster.OT_Only_After_If), fDayOfWeek,
                            ref dtPayrollDateFrom, ref dtPayrollDateTo);

                        // The first four DayType rows become flags, true when COL_DAY_TYPE_STATUS
                        // is 1; a table with fewer than four rows throws and ends the save in the
                        // catch.
                        bool[] bAryDayType = new bool[4];
                        using (DataTable dt = clsSQL.DayType_Get())
                        {
                            for (int i = 0; i <= 3; i++)
                            {
                                bAryDayType[i] = clsCommon.ToInt(dt.Rows[i][COL_DAY_TYPE_STATUS]) == 1 ? true : false;
                            }
                        }

                        // Totals for the period are summed for this staff and shift and passed,
                        // with the roster and day-type flags, to InsertAttendanceTotalsSum; a null
                        // or empty result skips that call.
                        using (DataTable dt = clsSQL.Attn_Sheet_GetTotalSum(no, dtPayrollDateFrom, dtPayrollDateTo, shiftNo))
                        {
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                AttendanceAlgorithm.InsertAttendanceTotalsSum(objRoster, dt, bAryDayType);
                            }
                        }
                    }

                    if (objRoster.Seventh_Day_OT != 0)
                    {
                        // The weekly window reuses the same ref variables, overwriting the payroll
                        // period computed above.
                        AttendanceAlgorithm.GetNextAndLastPaymentDate(SystemSettings.PayrollDate, curDate, PaymentFrequency.Weekly, fDayOfWeek,
                            ref dtPayrollDateFrom, ref dtPayrollDateTo);

                        // Seventh-day overtime is computed only when the edited date is the last
                        // day of that weekly window.
                        if (curDate == dtPayrollDateTo)
                        {
                            // Attn_Sheet_Get7thDaysOT returns the window's rows for this staff and
                            // shift; a null or empty result writes nothing.
                            using (DataTable dt = clsSQL.Attn_Sheet_Get7thDaysOT(no, dtPayrollDateFrom, dtPayrollDateTo, shiftNo))
                            {
                                if (dt != null && dt.Rows.Count > 0)
                                {
                                    // A day whose COL_TOTAL converts to zero minutes counts as
                                    // absent, and a single absence cancels the seventh-day update.
                                    bool bAbsentFound = false;
                                    foreach (DataRow r in dt.Rows)
                                    {
                                        if (clsFuncs.GetTotalMinuteByHour(r[COL_TOTAL].ToString()) == 0)
                                        {
                                            bAbsentFound = true;
                                            break;
                                        }
                                    }

                                    if (!bAbsentFound)
                                    {
                                        // The last result row's total and mass minutes are added,
                                        // e.g. 480 and 120 give 600, and GetWOSHour turns the sum
                                        // into the hour string stored for the window's last date.
                                        string strOTExt = clsFuncs.GetWOSHour(clsFuncs.GetTotalMinuteByHour(dt.Rows[dt.Rows.Count - 1][COL_TOTAL].ToString()) +
                                            clsFuncs.GetTotalMinuteByHour(dt.Rows[dt.Rows.Count - 1][COL_MASS].ToString()), true);
                                        clsSQL.Attn_Sheet_7thDaysOT_Update(no, dtPayrollDateTo, shiftNo, 
                                            strOTExt);
                                    }
                                }
                            }
                        }
                    }
                }                
			}
            catch (Exception ex)
            {                
                // Any exception is logged with the module name and full exception text and is not
                // rethrown, so the caller cannot tell that the save failed; database calls made
                // before the failure are not undone by this method.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Save (Grid Row) MethodImplOptions.NoInlining" + ex.ToString(), SystemSettings.SourcePath, string.Empty);
            }
        }
        #endregion
    }
}
