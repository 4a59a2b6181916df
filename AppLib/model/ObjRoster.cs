/*
 * Holds six roster overtime and daily-totals options, all stored as ints.
 */
namespace AppLib.model
{
    public class ObjRoster
    {
        public int Auto_Calc_OT { get; set; }
        public int Daily_Totals { get; set; }
        public int DiffOT_Only_After { get; set; }
        public int OT_Only_After { get; set; }
        public int OT_Only_After_If { get; set; }
        public int Seventh_Day_OT { get; set; }
    }
}
