/*
 * A plain settable record of tardiness filter choices: seven event kinds, a RadioButtonAll flag,
 * an operator combo index and a total kept as text. It has no logic.
 */
namespace AppLib.Data.model
{
    public class TardinessOptions
    {
        public bool Absent { get; set; }
        public int ComboBoxOperatorIndex { get; set; }
        public bool EarlyOut { get; set; }
        public bool ExtendedBreak { get; set; }
        public bool LateIn { get; set; }
        public bool MissPunch { get; set; }
        public bool OnLeave { get; set; }
        public bool Overtime { get; set; }
        public bool RadioButtonAll { get; set; }
        public string Total { get; set; }
    }
}
