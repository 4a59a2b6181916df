using System;
using System.Collections.Generic;

namespace AppLib.lib
{
    public static partial class clsCommon
    {
        /// <summary>Two messages, each with its line breaks written out, one under the other.</summary>
        public static string ReplaceStringMessageSlash(string value, string value2)
        {
            return ReplaceStringMessageSlash(value) + Environment.NewLine + ReplaceStringMessageSlash(value2);
        }
    
        /// <summary>The keys of the list (IDs and their names), joined with commas (for an IN list).</summary>
        public static string GetQueryString(Dictionary<string, string> list)
        {
            return string.Join(",", list.Keys);
        }
    }
}
