using System.Collections.Generic;

namespace Ingress.Attendance
{
    /// <summary>Values kept in the current user's registry under the program's key.</summary>
    public static class clsRegistrySetting
    {
        /// <summary>The values of the named entries of a section, in order; entries that are not there are left out.</summary>
        public static List<string> GetRegSetting(string section, params string[] names)
        {
            List<string> list = new List<string>();
            try
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Ingress\" + section))
                {
                    if (key == null) return list;
                    foreach (string name in names)
                    {
                        object value = key.GetValue(name);
                        if (value != null) list.Add(value.ToString());
                    }
                }
            }
            catch { }
            return list;
        }
    }
}
