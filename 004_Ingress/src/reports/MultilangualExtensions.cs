namespace Ingress.reports
{
    // A caption written as "text".PopulateMultilangual(): the text in the chosen language.
    internal static class MultilangualExtensions
    {
        public static string PopulateMultilangual(this string text)
        {
            return AppLib.lib.clsFuncs.PopulateMultilangual(text);
        }
    }
}
