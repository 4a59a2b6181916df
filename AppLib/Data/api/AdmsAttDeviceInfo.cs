/*
 * The list item of GetAttDeviceInfo. Counts, address and time zone all arrive as text, so
 * personCount and recordCount must be parsed before any arithmetic.
 */
using System.Collections.Generic;

namespace AppLib.Data.api
{
    public class AdmsAttDeviceInfo
    {
        public string devModel { get; set; }
        public string devName { get; set; }
        public string devSn { get; set; }
        public string fwVersion { get; set; }
        public string id { get; set; }
        public string ipAddress { get; set; }
        public string personCount { get; set; }
        public string recordCount { get; set; }
        public string timeZone { get; set; }
    }
}
