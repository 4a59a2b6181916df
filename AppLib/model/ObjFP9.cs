/*
 * Pairs a finger index with template data as a string, in the same shape as ObjFP10.
 */
namespace AppLib.model
{
    public class ObjFP9
    {
        public int idwFingerIndex { get; set; }
        public string sTmpData { get; set; }
    }
}
