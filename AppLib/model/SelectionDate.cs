/*
 * Pairs a display string with the value string it selects.
 */
namespace AppLib.model
{
    public class SelectionDate
    {
        public string sSelection { get; set; }
        public string sValueSelection { get; set; }
    }
}
