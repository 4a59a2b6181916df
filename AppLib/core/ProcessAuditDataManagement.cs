using System.Collections.Generic;
using System.Data;
using System.Threading;
using AppLib.lib;
using AppLib.model;

namespace AppLib.core
{
    /// <summary>
    /// Works the attendance records not yet processed into the attendance sheet, on a thread of its
    /// own: each punch goes into its user's sheet day (AttendanceAlgorithm.ConvertAuditData) and is
    /// marked processed. ProgressBarValue runs over the range given to Init.
    /// </summary>
    public class ProcessAuditDataManagement
    {
        private Thread worker;
        private int progressFrom, progressTo;

        /// <summary>Run by the background service (no window shows the progress).</summary>
        public bool IsWindowService { get; set; }

        public bool IsProcessing { get; private set; }

        public int ProgressBarValue { get; private set; }

        /// <summary>Sets the progress range; true when there are records to process.</summary>
        public bool Init(int progressFrom, int progressTo)
        {
            this.progressFrom = progressFrom;
            this.progressTo = progressTo;
            ProgressBarValue = progressFrom;
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM auditdata WHERE processed = 0")) > 0;
        }

        public void Start()
        {
            IsProcessing = true;
            worker = new Thread(Process) { IsBackground = true };
            worker.Start();
        }

        private void Process()
        {
            try
            {
                using (DataTable records = clsSQL.AuditData_Get_WithoutProcess())
                {
                    DataTable buffer = clsFuncs.TableBuffer_Init();
                    List<AuditData> audits = new List<AuditData>();
                    int[] previous = { -1, -1, -1 };
                    for (int i = 0; i < records.Rows.Count; i++)
                    {
                        DataRow row = records.Rows[i];
                        AuditData audit = new AuditData
                        {
                            id = row["ID"].ToString(),
                            cDate = clsCommon.ToDateTime(row["issuetime"]),
                            userid = row["userid"].ToString(),
                            checktype = row["checktype"].ToString(),
                            workcode = row["workcode"].ToString(),
                            serialno = row["deviceserialno"].ToString(),
                            flag = 1
                        };
                        AttendanceAlgorithm.ConvertAuditData(audit, null, null, null, null, null, buffer, previous, true);
                        audits.Add(audit);
                        ProgressBarValue = progressFrom + (progressTo - progressFrom) * (i + 1) / records.Rows.Count;
                    }
                    DataTable touched = new DataTable();
                    touched.Columns.Add("userid");
                    touched.Columns.Add("dDate");
                    clsFuncs.Attendance_BatchUpdateBuffer(buffer, ref touched);
                    clsFuncs.AuditData_BatchUpdateBuffer(audits);
                }
                ProgressBarValue = progressTo;
            }
            finally
            {
                IsProcessing = false;
            }
        }

        /// <summary>Waits for the work to end.</summary>
        public void DisposeObject()
        {
            if (worker != null && worker.IsAlive) worker.Join();
            worker = null;
        }
    }
}
