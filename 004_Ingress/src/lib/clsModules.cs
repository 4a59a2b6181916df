namespace Ingress.lib
{
    /// <summary>
    /// The message key and the error log's module and query names of the attendance sheet's
    /// detail grid (each its own name as text).
    /// </summary>
    public static class clsModules
    {
        public const string EsslErrorPhotoPath = "EsslErrorPhotoPath";
        public const string QVADetailGridModName = "QVADetailGridModName";
        public const string DetailGridQueryName = "DetailGridQueryName";
    }
}
