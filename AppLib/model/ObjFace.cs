/*
 * Holds face template data as a string, with its length as an int.
 */
namespace AppLib.model
{
    public class ObjFace
    {
        public int iTmpLength { get; set; }
        public string sTmpData { get; set; }
    }
}
