namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>How a holiday flag is shown: 1 (holidays apply) as "Yes", anything else as "No", in the chosen language.</summary>
        public static string ReturnStringHolidayFlag(int iFlag)
        {
            return PopulateMultilangual(iFlag == 1 ? "Yes" : "No");
        }
    }
}
