/*
 * Holds the program's typed settings in one shared instance built on the .NET application settings
 * system. Each property reads or writes an entry in the base class indexer under a key equal to
 * its own name. The value comes from the config file or, when that has none, from the
 * DefaultSettingValue text converted to the property's type. User-scoped entries can be changed at
 * run time but reach disk only when a caller invokes Save on Default. Application-scoped entries
 * have getters only and come from the application's config. All callers share the object returned
 * by Default, so a value set in one place is seen everywhere, even before it is saved.
 */
using System.Configuration;

namespace Ingress.Properties
{
    /// <summary>
    /// The program's settings (Ingress.exe.config): the user-scoped ones are written back by
    /// Save (window place and size, theme, language, remembered user, user grid columns).
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the new instance so that access through the indexer is locked, which
        /// lets several threads read and write the same settings. The field is created once, when
        /// the class is first used.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Callers should go through this property so they all share the one synchronized instance.
        /// A separately created Settings would hold its own unsaved values apart from these.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The string passed to the indexer must match the property name exactly, because the base
        /// class finds settings by property name. Renaming one without the other makes the lookup
        /// throw at run time. Without a saved value this returns en-US unchanged.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("en-US")]
        public string Language
        {
            get { return (string)this["Language"]; }
            set { this["Language"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Theme
        {
            get { return (string)this["Theme"]; }
            set { this["Theme"] = value; }
        }

        /// <summary>
        /// Starts as an empty string, so a caller reading it before anything is saved must handle
        /// the empty case rather than null.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string RememberMe
        {
            get { return (string)this["RememberMe"]; }
            set { this["RememberMe"] = value; }
        }

        /// <summary>
        /// The default text -1 is converted to the double -1.0. A reader therefore gets -1 rather
        /// than a measured size until a setter and Save store a real value. Width behaves the same
        /// way.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("-1")]
        public double Height
        {
            // This is an unboxing cast, so the stored object must be a boxed double. The settings
            // system converts the default text to that type, and the setter keeps it so only when
            // it is given a double.
            get { return (double)this["Height"]; }
            set { this["Height"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("-1")]
        public double Width
        {
            get { return (double)this["Width"]; }
            set { this["Width"] = value; }
        }

        /// <summary>
        /// Left and Top default to 0, while Height and Width default to -1. Code restoring a window
        /// from these values sees a position of 0,0 alongside sizes of -1 until values have been
        /// saved.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double Left
        {
            get { return (double)this["Left"]; }
            set { this["Left"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public double Top
        {
            get { return (double)this["Top"]; }
            set { this["Top"] = value; }
        }

        /// <summary>
        /// The text Maximized is converted to the enum member of that name by the settings system.
        /// The getter's cast then unboxes it as a WindowState.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Maximized")]
        public global::System.Windows.WindowState WindowState
        {
            get { return (global::System.Windows.WindowState)this["WindowState"]; }
            set { this["WindowState"] = value; }
        }

        /// <summary>
        /// Defaults to 250 and, like the other doubles here, returns whatever value was last set,
        /// without range checks.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("250")]
        public double TreeWidth
        {
            get { return (double)this["TreeWidth"]; }
            set { this["TreeWidth"] = value; }
        }

        /// <summary>
        /// The grc flags all default to True, so every column they cover starts visible until the
        /// user changes it. Each flag has its own key, so adding a column needs a new property
        /// whose attribute, property name and indexer key agree.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcAccessGroupVisible
        {
            get { return (bool)this["grcAccessGroupVisible"]; }
            set { this["grcAccessGroupVisible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcCardVisible
        {
            get { return (bool)this["grcCardVisible"]; }
            set { this["grcCardVisible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcDepartmentVisible
        {
            get { return (bool)this["grcDepartmentVisible"]; }
            set { this["grcDepartmentVisible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcEmployeeIDVisible
        {
            get { return (bool)this["grcEmployeeIDVisible"]; }
            set { this["grcEmployeeIDVisible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcFP10Visible
        {
            get { return (bool)this["grcFP10Visible"]; }
            set { this["grcFP10Visible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcFP9Visible
        {
            get { return (bool)this["grcFP9Visible"]; }
            set { this["grcFP9Visible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcFaceCountVisible
        {
            get { return (bool)this["grcFaceCountVisible"]; }
            set { this["grcFaceCountVisible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcGenderVisible
        {
            get { return (bool)this["grcGenderVisible"]; }
            set { this["grcGenderVisible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcGroupDutyRosterVisible
        {
            get { return (bool)this["grcGroupDutyRosterVisible"]; }
            set { this["grcGroupDutyRosterVisible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcGroupIDVisible
        {
            get { return (bool)this["grcGroupIDVisible"]; }
            set { this["grcGroupIDVisible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcLastNameVisible
        {
            get { return (bool)this["grcLastNameVisible"]; }
            set { this["grcLastNameVisible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcNameVisible
        {
            get { return (bool)this["grcNameVisible"]; }
            set { this["grcNameVisible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcNoVisible
        {
            get { return (bool)this["grcNoVisible"]; }
            set { this["grcNoVisible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcPasswordVisible
        {
            get { return (bool)this["grcPasswordVisible"]; }
            set { this["grcPasswordVisible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcPrivilegeVisible
        {
            get { return (bool)this["grcPrivilegeVisible"]; }
            set { this["grcPrivilegeVisible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcStatusVisible
        {
            get { return (bool)this["grcStatusVisible"]; }
            set { this["grcStatusVisible"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcUserIDVisible
        {
            get { return (bool)this["grcUserIDVisible"]; }
            set { this["grcUserIDVisible"] = value; }
        }

        /// <summary>
        /// From here on the names drop the Visible suffix but follow the same pattern. Code reading
        /// them must use the names exactly as written, since those are the keys.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcExpiryDate
        {
            get { return (bool)this["grcExpiryDate"]; }
            set { this["grcExpiryDate"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcIssueDate
        {
            get { return (bool)this["grcIssueDate"]; }
            set { this["grcIssueDate"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcMaritalStatus
        {
            get { return (bool)this["grcMaritalStatus"]; }
            set { this["grcMaritalStatus"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcNationality
        {
            get { return (bool)this["grcNationality"]; }
            set { this["grcNationality"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcPalm
        {
            get { return (bool)this["grcPalm"]; }
            set { this["grcPalm"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcRace
        {
            get { return (bool)this["grcRace"]; }
            set { this["grcRace"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool grcReligion
        {
            get { return (bool)this["grcReligion"]; }
            set { this["grcReligion"] = value; }
        }

        /// <summary>
        /// Application-scoped entries have no setter and are not written by Save. They are read
        /// from the application's config, and the attribute text is used only when the config has
        /// no entry.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("http://127.0.0.1/")]
        public string API_SERVICE_URL
        {
            get { return (string)this["API_SERVICE_URL"]; }
        }

        /// <summary>
        /// With no config entry this getter returns text equal to its own name. Several entries
        /// below do the same, so callers receive that literal string unless the config supplies
        /// another value.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("AUTO_SCHEDULE_START_CHARACTER")]
        public string AUTO_SCHEDULE_START_CHARACTER
        {
            get { return (string)this["AUTO_SCHEDULE_START_CHARACTER"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("DEFAULT_ATTENDANCE_CODE")]
        public string DEFAULT_ATTENDANCE_CODE
        {
            get { return (string)this["DEFAULT_ATTENDANCE_CODE"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("ROSTER_GETSINGLERECORD_ALTERNATE_RESTDAY")]
        public string ROSTER_GETSINGLERECORD_ALTERNATE_RESTDAY
        {
            get { return (string)this["ROSTER_GETSINGLERECORD_ALTERNATE_RESTDAY"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("ROSTER_GETSINGLERECORD_MONTH_HOLIDAY")]
        public string ROSTER_GETSINGLERECORD_MONTH_HOLIDAY
        {
            get { return (string)this["ROSTER_GETSINGLERECORD_MONTH_HOLIDAY"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("ROSTER_GRIDCOLUMN_ID")]
        public string ROSTER_GRIDCOLUMN_ID
        {
            get { return (string)this["ROSTER_GRIDCOLUMN_ID"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("ROSTER_GRIDCOLUMN_NAME")]
        public string ROSTER_GRIDCOLUMN_NAME
        {
            get { return (string)this["ROSTER_GRIDCOLUMN_NAME"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("ROSTER_GRIDCOLUMN_ORDER")]
        public string ROSTER_GRIDCOLUMN_ORDER
        {
            get { return (string)this["ROSTER_GRIDCOLUMN_ORDER"]; }
        }

        /// <summary>
        /// Returned as the string 00:00 and never parsed here. A caller needing a time value must
        /// convert it itself. SYSTEM_TIME_05, by contrast, defaults to its own name.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("00:00")]
        public string SYSTEM_TIME_00
        {
            get { return (string)this["SYSTEM_TIME_00"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("SYSTEM_TIME_05")]
        public string SYSTEM_TIME_05
        {
            get { return (string)this["SYSTEM_TIME_05"]; }
        }

        /// <summary>
        /// The default text 5 is converted to an int when no config entry exists. The unit of this
        /// value is not fixed in this class and depends on the code that reads it.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("5")]
        public int SyncAlertDisplayTimeGap
        {
            get { return (int)this["SyncAlertDisplayTimeGap"]; }
        }
    }
}
