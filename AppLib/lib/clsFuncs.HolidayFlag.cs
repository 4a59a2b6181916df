namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>A door's holiday flag (1 = holidays apply, 0 = they don't) as "Yes"/"No" in the chosen language.</summary>
        public static string ReturnStringHolidayFlag(int iFlag)
        {
            return PopulateMultilangual(iFlag == 1 ? "Yes" : "No");
        }
    }
}
