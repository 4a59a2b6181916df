using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using AppLib.IngressLib;
using AppLib.lib;

namespace AppLib.core
{
    /// <summary>
    /// Works the attendance records not yet processed into the attendance sheet, a user at a
    /// time over the days of his records, on a thread of its own; the caller polls IsProcessing
    /// and shows ProgressBarValue (which runs from the start to the end value Init was given).
    /// </summary>
    public class ProcessAuditDataManagement
    {
        private readonly List<string> recordIDs = new List<string>();
        private DataTable users;
        private Thread worker;
        private int progressStart, progressEnd;

        public bool IsWindowService { get; set; }
        public bool IsProcessing { get; private set; }
        public int ProgressBarValue { get; private set; }

        /// <summary>Reads what waits to be processed; false when nothing does.</summary>
        public bool Init(int progressStart, int progressEnd)
        {
            this.progressStart = progressStart;
            this.progressEnd = progressEnd;
            ProgressBarValue = progressStart;
            recordIDs.Clear();
            using (DataTable records = clsSQL.AuditData_Get_WithoutProcess())
                foreach (DataRow row in records.Rows)
                    recordIDs.Add(row["ID"].ToString());
            users = clsSQL.AuditData_User_Get_WithoutProcess();
            return users.Rows.Count > 0;
        }

        public void Start()
        {
            if (users == null || users.Rows.Count == 0)
            {
                ProgressBarValue = progressEnd;
                return;
            }
            IsProcessing = true;
            worker = new Thread(Process) { IsBackground = true };
            worker.Start();
        }

        private void Process()
        {
            try
            {
                for (int i = 0; i < users.Rows.Count; i++)
                {
                    DataRow row = users.Rows[i];
                    DateTime from = clsCommon.ToDateTime(row["dateStart"]).Date;
                    DateTime to = clsCommon.ToDateTime(row["dateEnd"]).Date;
                    if (SystemSettings.IsEnableNewAutoGen)
                        clsFuncs.ProcessAutoGeneratev3(row["userid"].ToString(), from, to);
                    else
                        clsFuncs.ProcessAutoGeneratev2(row["userid"].ToString(), from, to);
                    ProgressBarValue = progressStart + (progressEnd - progressStart) * (i + 1) / users.Rows.Count;
                }
                clsSQL.AuditData_UpdateFlag(string.Join(",", recordIDs));
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("ProcessAuditDataManagement", "Process", "", ex.Message);
            }
            finally
            {
                ProgressBarValue = progressEnd;
                IsProcessing = false;
            }
        }

        public void DisposeObject()
        {
            users?.Dispose();
            users = null;
            recordIDs.Clear();
        }
    }
}
