namespace AppLib.Data.model
{
    /// <summary>One date preset of a date combo box: its text and the value it stands for.</summary>
    public class SelectionDateClass
    {
        public string sSelection { get; set; }
        public string sValueSelection { get; set; }
    }
}
