namespace AppLib.lib
{
    /// <summary>The words of the screens kept by name; their text in the user's language comes from clsFuncs.PopulateMultilangual.</summary>
    public static class clsXMLIni
    {
        public static class MultiLangualWord
        {
            /// <summary>The language key of a word: the word's own name.</summary>
            public static string GetValue(string sName)
            {
                return sName;
            }
        }
    }
}
