namespace AppLib.model
{
    /// <summary>A time of day of the overtime lists ("HH:mm:ss").</summary>
    public class OvertimeClock
    {
        public string Clock { get; set; }
    }
}
