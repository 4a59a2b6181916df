using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AppLib.model;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>True when the schedule's fields differ from the pay class's in any value (device lists item by item).</summary>
        public static bool objSche_Change(ObjSche schedule, ObjSche payClass)
        {
            return ValuesDiffer(schedule, payClass);
        }

        /// <summary>True when the schedule's settings differ from the pay class's in any value.</summary>
        public static bool objScheSettings_Change(ObjScheSettings settings, ObjScheSettings payClassSettings)
        {
            return ValuesDiffer(settings, payClassSettings);
        }

        private static bool ValuesDiffer<T>(T a, T b) where T : class
        {
            if (a == null || b == null) return !ReferenceEquals(a, b);
            foreach (PropertyInfo p in typeof(T).GetProperties())
            {
                object x = p.GetValue(a), y = p.GetValue(b);
                if (x is IEnumerable<string> lx && y is IEnumerable<string> ly)
                {
                    if (!lx.SequenceEqual(ly)) return true;
                }
                else if (!Equals(x, y)) return true;
            }
            return false;
        }
    }
}
