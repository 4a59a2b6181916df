/*
 * Holds one biometric template record as plain settable properties with no logic of its own. Some
 * values appear twice under different names and types, such as duress as a bool beside DurressFlag
 * as an int.
 */
namespace AppLib.Data.api
{
    public class AdmsTemplateInfo
    {
        public bool AlgVer { get; set; }
        public string bio_no { get; set; }
        public string bio_type { get; set; }
        public int BiometricType { get; set; }
        public bool duress { get; set; }
        public int DurressFlag { get; set; }
        public bool HasBackup { get; set; }
        public string id { get; set; }
        public int MajorVer { get; set; }
        public int MinorVer { get; set; }
        public int PackageFlag { get; set; }
        public string template { get; set; }
        public string TemplateID { get; set; }
        public int templateNo { get; set; }
        /// <summary>
        /// templateNo (int) and TemplateNo (string) are separate properties that differ only in
        /// case and type; setting one leaves the other unchanged.
        /// </summary>
        public string TemplateNo { get; set; }
        public int templateNoIndex { get; set; }
        public int TemplateValue { get; set; }
        public string version { get; set; }
    }
}
