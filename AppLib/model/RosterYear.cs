namespace AppLib.model
{
    /// <summary>A year of the roster screens' year list: its number and the text shown for it,
    /// under the names each screen binds.</summary>
    public class RosterYear
    {
        public int YearNo { get; set; }
        public string YearText { get; set; }
        public int Year { get { return YearNo; } }
        public int Value { get { return YearNo; } }
        public string YearList { get { return YearText; } }
        public string Text { get { return YearText; } }
    }
}
