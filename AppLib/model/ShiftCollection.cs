namespace AppLib.model
{
    /// <summary>A number of shifts a day (Id 1 to 3) and its caption.</summary>
    public class ShiftCollection
    {
        public int Id { get; set; }
        public string ShiftType { get; set; }
    }
}
