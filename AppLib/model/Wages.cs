/*
 * Holds twelve int settings, one each for work, OT and differential OT on four kinds of day, named
 * with the same WD, HD, RD and OD prefixes as the payroll template's stored names.
 */
namespace AppLib.model
{
    public class Wages
    {
        public int HD_DiffOT { get; set; }
        public int HD_OT { get; set; }
        public int HD_Work { get; set; }
        public int OD_DiffOT { get; set; }
        public int OD_OT { get; set; }
        public int OD_Work { get; set; }
        public int RD_DiffOT { get; set; }
        public int RD_OT { get; set; }
        public int RD_Work { get; set; }
        public int WD_DiffOT { get; set; }
        public int WD_OT { get; set; }
        public int WD_Work { get; set; }
    }
}
