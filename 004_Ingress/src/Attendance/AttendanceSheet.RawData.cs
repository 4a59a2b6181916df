/*
 * Turns unprocessed punch records into attendance rows and recalculates the affected days.
 * ProcessRawDataAttendance() loads unprocessed audit data and groups it per user with a date span.
 * It then hands each entry to an auto-generate routine on a BackgroundWorker that spreads users
 * across threads. ProcessRawDataAttendance_v2 converts selected punch rows into a shared buffer
 * table, writes the buffer and the flagged punches in batches, then recalculates each user-day the
 * batch update reports. The per-user overload regenerates rows over a date range and then computes
 * overtime totals, while ProcessRawDataAttendance_AutoGenerate runs the audit processing engine
 * and waits while pumping UI messages.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Threading;
using System.Data;
using DevExpress.Xpf.Grid;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Diagnostics;
using AppLib.lib;
using AppLib.model;
using AppLib.core;
using Microsoft.Win32;
using CheckEdit = DevExpress.Xpf.Editors.CheckEdit;
using ProgressBarEdit = DevExpress.Xpf.Editors.ProgressBarEdit;
using AppLib.Data;
using System.Windows.Threading;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for AttendanceSheet.xaml
    /// </summary>
    public partial class AttendanceSheet : System.Windows.Controls.UserControl

    {
        #region Methods

        /// <summary>
        /// Starts auto-generation for each user on a BackgroundWorker and returns as soon as the
        /// worker is started; progress and completion go to worker_ProgressChanged and
        /// worker_WorkComplete.
        /// </summary>
        private void ProcessRawDataAttendance()
        {
            try
            {
                int iCount = 0;
                bool isRowExisted = false;

                DateTime dTimeStart = DateTime.Now;
                DateTime dTimeEnd = DateTime.Now;

                // ConvertTableUserFromDataTableToClass_v2 receives dTimeStart and dTimeEnd by ref,
                // so it can overwrite the span that both start at the current time.
                using (DataTable dtAttn = clsSQL.AuditData_User_Get_WithoutProcess())
                using (var dTableUser = ConvertTableUserFromDataTableToClass_v2(dtAttn, ref dTimeStart, ref dTimeEnd))
                {
                    Action updatePbDelegate = null;
                    InitProgressBar(updatePbDelegate, 0);

                    // The busy state is set here, on the calling thread, before any work is
                    // queued.
                    chkTotal.IsEnabled = false;
                    barProgress.Visibility = System.Windows.Visibility.Visible;


                    List<System.Threading.Tasks.Task> _task = new List<System.Threading.Tasks.Task>();
                    using (BackgroundWorker worker = new BackgroundWorker())
                    {
                        worker.DoWork += (sender, args) =>
                        {
                            // Leaves one core free: 8 processors give 7 users in parallel, and a
                            // single processor still gives 1 because of Math.Max.
                            var options = new ParallelOptions() { MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - 1) };
                            Parallel.ForEach(dTableUser,
                                            options,
                                            item =>
                                            {
                                                // The setting is read for every item, so the v3 or
                                                // v2 generator is chosen per user, each called with
                                                // that user's own start and end dates.
                                                if (AppLib.IngressLib.SystemSettings.IsEnableNewAutoGen)
                                                    AppLib.lib.clsFuncs.ProcessAutoGeneratev3(item.userid, item.dateStart, item.dateEnd);
                                                else
                                                    AppLib.lib.clsFuncs.ProcessAutoGeneratev2(item.userid, item.dateStart, item.dateEnd);
                                            });
                        };


                        worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
                        worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_WorkComplete);
                        // Progress reporting must be enabled before RunWorkerAsync; with it off,
                        // any ReportProgress call on this worker would throw.
                        worker.WorkerReportsProgress = true;

                        worker.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {

                // Only failures on the calling thread land here; an exception inside DoWork,
                // including the AggregateException from Parallel.ForEach, is delivered to the
                // RunWorkerCompleted handler instead.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "ProcessRawDataAttendance()", ex.ToString());
            }
        }




        /// <summary>
        /// Runs ProcessAuditDataManagement in its Windows-service mode and waits for it to finish
        /// without freezing the window.
        /// </summary>
        protected void ProcessRawDataAttendance_AutoGenerate()
        {
            ProcessAuditDataManagement p = null;
            try
            {
                p = new ProcessAuditDataManagement();


                p.IsWindowService = true;



                // Start is called only when Init(0, 0) returns true; a false result goes straight
                // to cleanup.
                if (p.Init(0, 0))
                {
                    p.Start();
                    // Polls every 500 ms, and DoEvents pumps pending window messages between
                    // sleeps so the UI keeps repainting; the loop ends only when IsProcessing
                    // turns false.
                    while (p.IsProcessing == true)
                    {
                        DoEvents();
                        Thread.Sleep(500);
                    }
                }

            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "ProcessRawDataAttendance_AutoGenerate()", ex.ToString());
            }
            finally
            {
                // DisposeObject runs whether Init fails, Start throws or processing completes, as
                // long as construction succeeded.
                if (p != null) p.DisposeObject();
            }
        }


        /// <summary>
        /// isKeep is copied onto every converted punch, and the five tables feed both the
        /// conversion and the recalculation.
        /// </summary>
        private void ProcessRawDataAttendance_v2(DataRow[] drUserSelected, bool isKeep, DataTable dtRosterTotalShift, DataTable dtWorkCode, DataTable dtLeaveType, DataTable dtLeave, DataTable dtHoliday)
        {

            DataTable rawAttnTable = new DataTable();
            // TableBuffer_Init supplies the buffer that ConvertAuditData fills and
            // Attendance_BatchUpdateBuffer writes.
            rawAttnTable = AppLib.lib.clsFuncs.TableBuffer_Init();

            List<AppLib.model.AuditData> rawAuditData = new List<AppLib.model.AuditData>();

            // arrPrevious and blAllowNDL are created once and passed to every ConvertAuditData
            // call, so state left by one punch carries into the next; row order in drUserSelected
            // therefore matters.
            int[] arrPrevious = new int[] { -1, -1, -1 };

            bool[] blAllowNDL = new bool[3] { false, false, false };
            // The locale is set before any date string is parsed by clsCommon.ToDateTime.
            AppLib.lib.clsCommon.SetLocale();
            try
            {
                foreach (DataRow row in drUserSelected)
                {
                    var attn = new AppLib.model.AuditData();
                    var cUserdate = AppLib.lib.clsCommon.ToDateTime(row["cUserDate"].ToString());

                    // validate checksum 
                    if (!AppLib.core.AttendanceAlgorithm.AuditData_IsValidCheckSum(cUserdate, row["userid"].ToString(), row["checktype"].ToString(), row["workcode"].ToString(), row["serialNo"].ToString()))
                    {
                        // A punch that fails the checksum is still flagged and saved, marked
                        // invalid, so it is not picked up again. Apart from its id, its other
                        // fields stay at their defaults.
                        attn.id = row["id"].ToString();
                        attn.isValid = 0;
                        attn.flag = 1;
                        rawAuditData.Add(attn);
                        continue;
                    }

                    // Punches outside the row's window are skipped without being added to
                    // rawAuditData, so they stay unflagged. The window opens one day early: with
                    // dateStart at day 10, 00:00, a punch at day 9, 08:00 is kept, while one at
                    // day 8, 23:00 is dropped.
                    if (AppLib.lib.clsCommon.ToDateTime(row["dateStart"].ToString()).AddDays(-1) > cUserdate || AppLib.lib.clsCommon.ToDateTime(row["dateEnd"].ToString()) < cUserdate) continue;

                    attn.id = row["id"].ToString();
                    attn.cDate = cUserdate;
                    attn.isKeep = isKeep;
                    attn.workcode = row["workcode"].ToString();

                    attn.userid = row["userid"].ToString();
                    attn.checktype = row["checktype"].ToString();
                    attn.serialno = row["serialNo"].ToString();


                    // ConvertAuditData appends to rawAttnTable and updates arrPrevious and
                    // blAllowNDL for later punches.
                    AppLib.core.AttendanceAlgorithm.ConvertAuditData(attn, dtRosterTotalShift, dtWorkCode, dtLeaveType, dtLeave, dtHoliday, rawAttnTable, arrPrevious, blAllowNDL, true);

                    // flag is set only after a successful conversion; if ConvertAuditData throws,
                    // the catch ends the whole loop and neither batch update runs.
                    attn.flag = 1;
                    rawAuditData.Add(attn);



                }

                // Only the userid and dDate columns are read in the loop below; dtResult is passed
                // by ref so the attendance batch update can fill it.
                DataTable dtResult = new DataTable();
                dtResult.Columns.Add("userid");
                dtResult.Columns.Add("dDate");
                AppLib.lib.clsFuncs.Attendance_BatchUpdateBuffer(rawAttnTable, ref dtResult);
                // Buffer rows and audit flags are both written before any recalculation reads
                // attendance back.
                AppLib.lib.clsFuncs.AuditData_BatchUpdateBuffer(rawAuditData);

                foreach (DataRow row in dtResult.Rows)
                {
                    
                    // With the new auto-generation setting, each user-day is recalculated from its
                    // shifts through ReCalculateAttendance_v3 and the legacy path below is
                    // skipped.
                    if (AppLib.IngressLib.SystemSettings.IsEnableNewAutoGen)
                    {
                        using (DataTable dtshift = clsSQL.Attn_GetV3(row["userid"].ToString(), clsCommon.ToDateTime(row["dDate"].ToString()),false))
                        {
                            // Columns.Add with only a name creates string columns, so the hour and
                            // minute values below are stored as text.
                            dtshift.Columns.Add("iHour");
                            dtshift.Columns.Add("iMinute");

                            for (int z = 0; z < dtshift.Rows.Count; z++)
                            {
                                //startTime and EndTime
                                var ObjSchTime = AppLib.lib.clsFuncs.GenerateScheduleTimeInfo(dtshift.Rows[z]);
                                // Shifts without valid schedule times keep iHour and iMinute
                                // empty.
                                if (!ObjSchTime.IsValid)
                                    continue;


                                // GetTotalHour's result is split into whole hours and leftover
                                // minutes, so it is handled as minutes: 530 gives 8 and 50. It is
                                // computed twice with the same arguments.
                                var maxHour = AppLib.core.AttendanceAlgorithm.GetTotalHour(ObjSchTime.dtStartTime, ObjSchTime.dtEndTime) / 60;
                                var maxMinute = AppLib.core.AttendanceAlgorithm.GetTotalHour(ObjSchTime.dtStartTime, ObjSchTime.dtEndTime) % 60;

                                dtshift.Rows[z]["iHour"] = maxHour;
                                dtshift.Rows[z]["iMinute"] = maxMinute;
                            }

                            AppLib.lib.clsFuncs.ReCalculateAttendance_v3(dtWorkCode, dtLeaveType, dtLeave, dtshift, dtHoliday, row["userid"].ToString(), clsCommon.ToDateTime(row["dDate"].ToString()));
                        }

                        continue;
                    }
                    

                    // The legacy path loads that single day (start and end both dDate) and
                    // recalculates it against rawAttnTable with the same arrPrevious and
                    // blAllowNDL used during conversion.
                    using (DataTable dtAttnList = AppLib.lib.clsSQL.Attn_Get(row["userid"].ToString(), clsCommon.ToDateTime(row["dDate"].ToString()), clsCommon.ToDateTime(row["dDate"].ToString())))
                    {
                        AppLib.lib.clsFuncs.ReCalculateAttendanceSheet(rawAttnTable, dtRosterTotalShift, dtWorkCode, dtAttnList, dtHoliday, row["userid"].ToString(), clsCommon.ToDateTime(row["dDate"].ToString()), arrPrevious, blAllowNDL);
                    }
                }


            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "ProcessRawDataAttendance_v2()", ex.ToString());
            }
        }


        /// <summary>
        /// isAllowRegen gates regeneration from existing sheet data, while isAllowRegen or
        /// isMissingOnly triggers the day-by-day recalculation; overtime totals follow only when
        /// the roster enables them.
        /// </summary>
        private void ProcessRawDataAttendance(string user, DateTime dateStart, DateTime dateEnd, DataTable rawAttnTable, DataTable dtRosterTotalShift, DataTable dtWorkCode, DataTable dtLeaveType, DataTable dtLeave, DataTable dtHoliday, bool isAllowRegen, bool isMissingOnly)
        {
            bool[] blAllowNDL = new bool[3];
            int[] arrPrevious = new int[] { -1, -1, -1 };
            int iTotalShift = 0;
            AppLib.model.ObjRoster objRoster = new AppLib.model.ObjRoster();

            string sUser = string.Empty;
            string sStart = string.Empty;
            string sEnd = string.Empty;

            AppLib.lib.clsCommon.SetLocale();
            try
            {
                sUser = user;
                // For SQL Server the bounds become date-only yyyy-MM-dd strings, dropping the
                // time; other databases get DateTime.ToString in the current culture.
                if (AppLib.IngressLib.SystemSettings.Database == AppLib.DatabaseType.MSSQLServer)
                {
                    var dt1 = AppLib.lib.clsCommon.ToDateTime(dateStart.ToString());
                    var dt2 = AppLib.lib.clsCommon.ToDateTime(dateEnd.ToString());

                    sStart = dt1.ToString("yyyy-MM-dd");
                    sEnd = dt2.ToString("yyyy-MM-dd");
                }
                else
                {
                    sStart = dateStart.ToString();
                    sEnd = dateEnd.ToString();
                }

                if (user != null)
                {
                    // When no roster row matches the user, iTotalShift stays 0 and the switch
                    // below changes nothing.
                    DataRow[] result = dtRosterTotalShift.Select("userid=" + user);
                    if (result.Length > 0) iTotalShift = AppLib.lib.clsCommon.ToInt(result[0]["iTotalShift"].ToString());
                }
                else iTotalShift = AppLib.core.AttendanceAlgorithm.GetCurrentRosterTotalShift(user);

                // disable 2 next shift processing if total shift 1 or 2
                switch (iTotalShift)
                {
                    // A one-shift roster clears slots 1 and 2, a two-shift roster clears slot 2
                    // only; any other count leaves arrPrevious as it is.
                    case 1:
                        arrPrevious[1] = arrPrevious[2] = -1; break;
                    case 2:
                        arrPrevious[2] = -1; break;
                    default: break;
                }

                // Both generators run in sequence with identical arguments and write into the same
                // rawAttnTable.
                AppLib.lib.clsFuncs.GenerateAttendanceRow(rawAttnTable, dtLeave, dtWorkCode, dtLeaveType, sUser, dateStart, dateEnd, sStart, sEnd, arrPrevious, isMissingOnly);

                AppLib.lib.clsFuncs.GenerateAttendanceRow_v2(rawAttnTable, dtLeave, dtWorkCode, dtLeaveType, sUser, dateStart, dateEnd, sStart, sEnd, arrPrevious, isMissingOnly);


                // The attendance read spans one day before dateStart to one day after dateEnd. The
                // nested usings have no braces, so both tables live only for the single if that
                // follows, and regeneration needs isAllowRegen plus at least one existing sheet
                // row.
                using (DataTable dt = AppLib.lib.clsSQL.Attn_Get(sUser, dateStart.AddDays(-1), dateEnd.AddDays(1)))
                using (DataTable sheet = AppLib.lib.clsSQL.AttnSheet_GetAuditData(sUser, dateStart, dateEnd))
                    if (isAllowRegen && sheet.Rows.Count > 0) AppLib.lib.clsFuncs.RegenerateAttendanceSheet(rawAttnTable, dtRosterTotalShift, dtWorkCode, dt, dtLeaveType, sheet, user, dateStart, dateEnd, arrPrevious, isMissingOnly);

                // If Umum or Manual Process
                if (isAllowRegen || isMissingOnly)
                    // Generate Attendance Sheet from blank and overwrite data
                    using (DataTable dt = AppLib.lib.clsSQL.Attn_Get(sUser, dateStart, dateEnd))
                        foreach (DateTime dDate in AppLib.lib.clsFuncs.EachDay(dateStart, dateEnd))
                        {
                            // Each day from EachDay is also checked against sStart and sEnd parsed
                            // back to dates, the same strings given to the generators.
                            if (clsCommon.ToDateTime(sStart) > dDate || clsCommon.ToDateTime(sEnd) < dDate) continue;
                            AppLib.lib.clsFuncs.ReCalculateAttendanceSheet(rawAttnTable, dtRosterTotalShift, dtWorkCode, dt, dtLeaveType, sUser, dDate, arrPrevious, isMissingOnly);
                        }


                // Calculate Totals Data
                AppLib.core.AttendanceAlgorithm.GetCurrentRoster(objRoster, sUser, dtRosterTotalShift, dtWorkCode);



                // && binds tighter than ||, so the block runs when both OT_Only_After_If and
                // OT_Only_After are non-zero, or when Seventh_Day_OT alone is non-zero.
                if (objRoster.OT_Only_After_If != 0 &&
                    objRoster.OT_Only_After != 0 ||
                    objRoster.Seventh_Day_OT != 0)
                {

                    // Payslip parameters start from fixed values: zeros, false flags, "W" for
                    // PERTIND and Approve as the root status; only PAYWORKCODE, weekMandatory and
                    // blCTEPP are set afterwards.
                    AppLib.SetupData.PaysliparamSet ObjPaysliparam = new AppLib.SetupData.PaysliparamSet()
                    {
                        PUNCHEDOTM = 0,
                        INSUFHRSOTM = 0,
                        FICALOTM = 0,
                        PUNCHEDMUSTERM = 0,
                        shiftrostergap = 0,
                        SHIFTROSTERGAPVL = false,
                        SHIFTROSTEROTM = false,
                        SIXTHOTIND = false,
                        SIXTHOTM = 0,
                        HOLOTIND = false,
                        NWOHOLS = false,
                        NWOHOLSM = 0,
                        bolHolsOTP = false,
                        OTEXCEEDIND = false,
                        OTEXCEEDM = 0,
                        NORMHOURSIND = false,
                        OTHRSIND = false,
                        PERTIND = "W",
                        DAILYWRK = false,
                        ROOTAPPROVALSTATUS = AppLib.DisplayAttendanceApproval.Approve
                    };

                    // Each pass assigns the same joined string, so the result equals one
                    // assignment: codes A and B give 'A','B'. An empty list skips the loop and
                    // leaves PAYWORKCODE unassigned here.
                    foreach (String sCode in AppLib.core.AttendanceAlgorithm.WorkCodeSollevia)
                        ObjPaysliparam.PAYWORKCODE = "'" + String.Join("','", AppLib.core.AttendanceAlgorithm.WorkCodeSollevia.ToArray()) + "'";



                    using (DataTable dtDayType = AppLib.lib.clsSQL.DayType_Get())
                    {
                        // Reads column X of the first four DayType rows into weekMandatory[0] to
                        // [3], true only where X is 1; fewer than four rows throws, and the outer
                        // catch logs it and skips all overtime steps.
                        for (int y = 0; y <= 3; y++)
                        {
                            ObjPaysliparam.weekMandatory[y] = clsCommon.ToInt(dtDayType.Rows[y]["X"]) == 1 ? true : false;
                        }

                    }



                    #region OT More Than 
                    // Threshold overtime needs both roster values; a roster with only
                    // Seventh_Day_OT set goes straight to the non-working-day section.
                    if (objRoster.OT_Only_After_If != 0 &&
                   objRoster.OT_Only_After != 0)
                    {

                        AppLib.model.AttendancePayrollCalendar ObjApc = AppLib.lib.clsFuncs.ReturnCurrentSelectionDate_v2(objRoster.OT_Only_After_If);

                        // The custom ranges run from dateStart to the date GetEndDatePayPeriod
                        // returns for it, not to dateEnd.
                        DateTime dtApplyTo = AppLib.lib.clsFuncs.GetEndDatePayPeriod(dateStart);

                        AppLib.model.ObjCustomDateRange_v3 objCustomDate = new AppLib.model.ObjCustomDateRange_v3();

                        objCustomDate = AppLib.core.AttendanceAlgorithm.GetListOfCustomDateRange(user, dateStart, dtApplyTo, ApprovalPageMode.Attendance);

                        for (int i = 0; i < objCustomDate.objDataRange.Count; i++)
                        {

                            // blCTEPP is taken from each range before the sum query, so it both
                            // shapes the query and reaches InsertAttendanceTotalsSum inside
                            // ObjPaysliparam.
                            ObjPaysliparam.blCTEPP = objCustomDate.objDataRange[i].blCTEPP;

                            using (DataTable dtOTMoreThan = AppLib.lib.clsSQL.Attn_Sheet_GetTotalSum(user,
                                objCustomDate.objDataRange[i].dSDate.Date,
                                objCustomDate.objDataRange[i].dEDate.Date,
                                false,
                                ObjPaysliparam.blCTEPP))
                            {

                                // Ranges that return no totals rows are skipped.
                                if (dtOTMoreThan != null && dtOTMoreThan.Rows.Count > 0)
                                {
                                    AppLib.core.AttendanceAlgorithm.InsertAttendanceTotalsSum(objRoster, dtOTMoreThan, ObjPaysliparam);
                                }
                            }
                        }
                    }
                    #endregion

                    #region Non-Working Day and 7th Day OT processing

                    // Non-Working Day OT
                    using (DataTable dtSixDayOTM = AppLib.lib.clsSQL.Attn_Sheet_GetSixDayOTM(user, dateStart, dateEnd, AppLib.IngressLib.SystemSettings.PayrollDate))
                    {
                        // The non-working-day and 7th-day sections run whenever the outer
                        // condition holds; each passes its own table, queried with
                        // SystemSettings.PayrollDate, to the same ProcessNonWorkingDayOT call.
                        if (dtSixDayOTM != null && dtSixDayOTM.Rows.Count > 0)
                        {
                            AppLib.core.DistributeWorkingHour.ProcessNonWorkingDayOT(dtRosterTotalShift, dtLeaveType, dtLeave, dtSixDayOTM, dtHoliday, user, false, false, ObjPaysliparam);
                        }
                    }


                    // 7th Day OT
                    using (DataTable dtSevenDayOTM = AppLib.lib.clsSQL.Attn_Sheet_Get7thDaysOT(user, dateStart, dateEnd, AppLib.IngressLib.SystemSettings.PayrollDate))
                    {
                        if (dtSevenDayOTM != null && dtSevenDayOTM.Rows.Count > 0)
                        {
                            AppLib.core.DistributeWorkingHour.ProcessNonWorkingDayOT(dtRosterTotalShift, dtLeaveType, dtLeave, dtSevenDayOTM, dtHoliday, user, false, false, ObjPaysliparam);
                        }
                    }


                    #endregion


                }
            }
            catch (Exception ex)
            {
                // A failure ends processing for this user at that step; nothing here reverses the
                // rows already generated or written.
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Attendance", "ProcessRawDataAttendance(user)", ex.ToString());
            }
        }
        #endregion
    }
}
