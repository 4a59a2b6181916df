using System;

namespace AppLib.Data.model
{
    /// <summary>One health screening of a user, as the health screening summary report lists it.</summary>
    public class RptHealthScreenSummary_obj
    {
        public string UserID { get; set; }
        public string Name { get; set; }
        public DateTime LogDate { get; set; }
        public string Time { get; set; }
        public string Temperature { get; set; }
        public string Mask { get; set; }
        public string Door { get; set; }
        public string Remark { get; set; }
    }
}
