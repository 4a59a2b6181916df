using System.Configuration;

namespace BRASARIX.Properties
{
    /// <summary>
    /// The user's settings of the terminal: the chosen language (index of the language list) and
    /// the remembered login name.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int Language
        {
            get { return (int)this["Language"]; }
            set { this["Language"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string RememberMe
        {
            get { return (string)this["RememberMe"]; }
            set { this["RememberMe"] = value; }
        }
    }
}
