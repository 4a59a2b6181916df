namespace Ingress.Access
{
    /// <summary>A time text's minutes of the day, as the time set panel reads its boxes.</summary>
    public static class TimeTextExtensions
    {
        public static int Convert_ProperMinute(this string time)
        {
            return AppLib.lib.clsFuncs.Convert_ProperMinute(time);
        }
    }
}
