using System;

namespace AppLib.Data.model
{
    /// <summary>One health screening of a visitor, as the visitor health screening report lists it.</summary>
    public class RptHealthScreenVisitor_obj
    {
        public string VisitorID { get; set; }
        public DateTime LogDate { get; set; }
        public string Time { get; set; }
        public string Temperature { get; set; }
        public string Mask { get; set; }
        public string Door { get; set; }
        public string Remark { get; set; }
    }
}
