/*
 * The answer of GetAreaPersonPinsByCode; pins stays null when the answer lacks it.
 */
namespace AppLib.Data.api
{
    public class AdmsAreaPersonPins
    {
        public string[] pins { get; set; }
    }
}
