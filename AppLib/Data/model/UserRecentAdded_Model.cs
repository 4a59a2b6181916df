/*
 * Pairs a selection text with an integer time.
 */
namespace AppLib.Data.model
{
    public class UserRecentAdded_Model
    {
        public string Selection { get; set; }
        public int Time { get; set; }
        /// <summary>
        /// TimeValue and TimeKey only read back Selection and Time.
        /// </summary>
        public string TimeValue { get { return Selection; } }
        public int TimeKey { get { return Time; } }
    }
}
