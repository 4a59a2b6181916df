namespace AppLib.model
{
    public class Combo
    {
        public int iValue { get; set; }
        public string sDisplay { get; set; }
    }
}
