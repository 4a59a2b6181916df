/*
 * Pairs a device's ID and name with an enabled flag.
 */
namespace AppLib.model
{
    public class FullAccessDevice
    {
        public bool isEnabled { get; set; }
        public string sID { get; set; }
        public string sName { get; set; }
    }
}
