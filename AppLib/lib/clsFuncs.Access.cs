namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The text of a numbered key in the chosen language; the number as text when no language has it.</summary>
        public static string PopulateMultilangual(int iKey)
        {
            return PopulateMultilangual(iKey.ToString());
        }
    }
}
