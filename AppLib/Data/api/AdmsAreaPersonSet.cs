/*
 * The body of SetAreaPersonByPins and DeleteAreaPersonByPins: an area code and its pins.
 */
using System.Collections.Generic;

namespace AppLib.Data.api
{
    public class AdmsAreaPersonSet
    {
        public string code { get; set; }
        public List<string> pins { get; set; }
    }
}
