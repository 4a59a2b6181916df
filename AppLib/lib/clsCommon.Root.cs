using System;

namespace AppLib.lib
{
    public static partial class clsCommon
    {
        /// <summary>Two messages, each with its line breaks written out, one under the other.</summary>
        public static string ReplaceStringMessageSlash(string value, string value2)
        {
            return ReplaceStringMessageSlash(value) + Environment.NewLine + ReplaceStringMessageSlash(value2);
        }
    }
}
