/*
 * Wraps a list of ObjDateRange that starts empty rather than null.
 */
using System.Collections.Generic;

namespace AppLib.model
{
    public class ObjCustomDateRange_v3
    {
        public List<ObjDateRange> objDataRange { get; set; } = new List<ObjDateRange>();
    }
}
