namespace AppLib.model
{
    /// <summary>A year of the roster screens' year list: its number and the text shown for it.</summary>
    public class RosterYear
    {
        public int YearNo { get; set; }
        public string YearText { get; set; }
    }
}
