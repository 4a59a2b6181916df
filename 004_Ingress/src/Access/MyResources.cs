namespace Ingress.Access
{
    /// <summary>The icon names of the access tree's nodes.</summary>
    public static class MyResources
    {
        public const string TimesetIcon_Image_Path = "Time.ico";
    }
}
