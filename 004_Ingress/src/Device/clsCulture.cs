namespace Ingress
{
    /// <summary>
    /// Column names of the multimedia lists handed to the upload window: the first column of
    /// both lists is the temp file path it reads as "FilePath"; the others are named by themselves.
    /// </summary>
    public static class clsCulture
    {
        public static class Tables
        {
            public const string Message = "FilePath";
            public const string ContentName = "ContentName";
            public const string ImageId = "FilePath";
            public const string ImageDescription = "ImageDescription";
            public const string PublishOnCI = "PublishOnCI";
        }
    }
}
