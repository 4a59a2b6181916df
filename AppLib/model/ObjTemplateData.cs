namespace AppLib.model
{
    /// <summary>
    /// A template of a user as the device web upload sends it: read as base64 text into
    /// sTemplateBackUp, which then holds the decoded bytes while sTemplate_base64 keeps the text.
    /// </summary>
    public class ObjTemplateData
    {
        public string sTemplate_base64 { get; set; }
        public dynamic sTemplateBackUp { get; set; }
    }
}
