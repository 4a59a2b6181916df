/*
 * Holds a roster's ID and name with read-only aliases of each, for lists that bind different
 * member names.
 */
namespace AppLib.model
{
    /// <summary>A roster (duty group) as the roster combo boxes list it, under the names
    /// each screen binds.</summary>
    public class DutyGroup
    {
        public string RosterID { get; set; }
        public string RosterName { get; set; }
        /// <summary>
        /// Each ID alias only reads RosterID, so setting RosterID changes them all.
        /// </summary>
        public string RosterGroupID { get { return RosterID; } }
        public string GroupID { get { return RosterID; } }
        public string iGroupRosterID { get { return RosterID; } }
        public string idRoster { get { return RosterID; } }
        public string hID { get { return RosterID; } }
        public string dpLic { get { return RosterID; } }
        /// <summary>
        /// These name aliases likewise read RosterName, null included.
        /// </summary>
        public string GroupName { get { return RosterName; } }
        public string sName { get { return RosterName; } }
        public string sDescription { get { return RosterName; } }
        public string hName { get { return RosterName; } }
        public string dpName { get { return RosterName; } }
    }
}
