namespace AppLib.IngressLib
{
    /// <summary>Fixed values the access screens compare with: a door's access mode, a terminal's state and time zone version.</summary>
    public static class SystemObject
    {
        /// <summary>The access mode of an entry door.</summary>
        public const string Access_IN = "IN";

        /// <summary>The state shown for a terminal that is online.</summary>
        public const string IniStates = "Online";

        /// <summary>The time zone version of terminals that take a week's time zones.</summary>
        public const string SDK_VERSION_6 = "6";
    }
}
