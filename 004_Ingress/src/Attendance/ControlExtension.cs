using System.Collections.Generic;

namespace Ingress.Attendance
{
    /// <summary>Remembered values of a window's controls, kept under the window's name.</summary>
    public static class ControlExtension
    {
        /// <summary>The remembered values of the named controls of a section (window), in order; missing ones are left out.</summary>
        public static List<string> ReadUIControlRememberSection(string section, params string[] controlNames)
        {
            return clsRegistrySetting.GetRegSetting(section, controlNames);
        }
    }
}
