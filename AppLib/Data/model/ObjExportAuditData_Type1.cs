/*
 * Eleven on/off flags, named isFirst to isEleventh, held as a plain settable record; each starts
 * false and the class has no logic.
 */
namespace AppLib.Data.model
{
    public class ObjExportAuditData_Type1
    {
        public bool isEighth { get; set; }
        public bool isEleventh { get; set; }
        public bool isFifth { get; set; }
        public bool isFirst { get; set; }
        public bool isFourth { get; set; }
        public bool isNinth { get; set; }
        public bool isSecond { get; set; }
        public bool isSeventh { get; set; }
        public bool isSixth { get; set; }
        public bool isTenth { get; set; }
        public bool isThird { get; set; }
    }
}
