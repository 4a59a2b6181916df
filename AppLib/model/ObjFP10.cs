/*
 * Holds one fingerprint template string with the finger index it belongs to.
 */
namespace AppLib.model
{
    public class ObjFP10
    {
        public int idwFingerIndex { get; set; }
        public string sTmpData { get; set; }
    }
}
