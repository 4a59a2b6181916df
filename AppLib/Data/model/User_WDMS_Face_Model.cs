/*
 * A plain record of one face template: PIN, FID, SIZE, VALID, TMP, and the template ID, data and
 * length, with the length held as text. It has no logic.
 */
namespace AppLib.Data.model
{
    public class User_WDMS_Face_Model
    {
        public int FID { get; set; }
        public string iTmpLength { get; set; }
        public string PIN { get; set; }
        public int SIZE { get; set; }
        public string sTemplateData { get; set; }
        public string sTemplateId { get; set; }
        public string TMP { get; set; }
        public int VALID { get; set; }
    }
}
