namespace Ingress.systemsetting
{
    /// <summary>An entry of the settings screen's interval lists: its text and its length in minutes.</summary>
    public class SelectionTimeClass
    {
        public string Selection { get; set; }
        public int Minute { get; set; }
    }
}
