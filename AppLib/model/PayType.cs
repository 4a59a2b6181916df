namespace AppLib.model
{
    /// <summary>A pay type as the pay type combo boxes list it.</summary>
    public class PayType
    {
        public int Pkey { get; set; }
        public string Name { get; set; }
    }
}
