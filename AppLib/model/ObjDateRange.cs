using System;

namespace AppLib.model
{
    /// <summary>A range of days (first and last) and whether it runs past the end of a pay period.</summary>
    public class ObjDateRange
    {
        public DateTime dSDate { get; set; }
        public DateTime dEDate { get; set; }
        public bool blCTEPP { get; set; }
    }
}
