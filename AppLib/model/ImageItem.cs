namespace AppLib.model
{
    /// <summary>An image that the monitoring screens keep loaded: its file path, kind and content.</summary>
    public class ImageItem
    {
        public string ImagePath { get; set; }
        public ImageType ImageType { get; set; }
        public object ImageStream { get; set; }
    }
}
