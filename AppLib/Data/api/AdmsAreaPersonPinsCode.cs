namespace AppLib.Data.api
{
    /// <summary>The person pins of a cloud (ADMS) area, with the area's code.</summary>
    public class AdmsAreaPersonPinsCode
    {
        public string code { get; set; }
        public AdmsAreaPersonPins areaPersonPins { get; set; }
    }
}
