namespace Ingress.Attendance
{
    /// <summary>
    /// One punch of a job-costing day: its time as shown (att) and as stored (att_o), its count,
    /// job code, record ID and direction (1 in, 2 out).
    /// </summary>
    public class JobCosting
    {
        public string att { get; set; }
        public string att_o { get; set; }
        public int att_c { get; set; }
        public int att_code { get; set; }
        public int att_id { get; set; }
        public int att_io { get; set; }
    }
}
