namespace Ingress.Access
{
    /// <summary>The detail box beside the access screens.</summary>
    public static class FormNavigation
    {
        /// <summary>Hides the detail box (there is none in this program's layout, so nothing shows).</summary>
        public static void DetailBoxHide()
        {
        }
    }
}
