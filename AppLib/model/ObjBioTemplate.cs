/*
 * Holds one biometric template for userId, with its format, type, index and number as ints and the
 * template data as a string.
 */
namespace AppLib.model
{
    public class ObjBioTemplate
    {
        public int bio_format { get; set; }
        public int bio_index { get; set; }
        public int bio_no { get; set; }
        public int bio_type { get; set; }
        public int del_tag { get; set; }
        public int duress { get; set; }
        /// <summary>
        /// majorver and minorver are strings, so versions are kept as text, not as numbers.
        /// </summary>
        public string majorver { get; set; }
        public string minorver { get; set; }
        public string template { get; set; }
        public string userId { get; set; }
        public int valid { get; set; }
    }
}
