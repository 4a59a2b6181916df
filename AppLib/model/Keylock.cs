/*
 * Holds a key lock's manufacturer and serial number as plain strings.
 */
namespace AppLib.model
{
    public class Keylock
    {
        public string Manufacturer { get; set; }
        public string SerialNo { get; set; }
    }
}
