namespace IngressCheckUpdates
{
    /// <summary>
    /// One package to download and install: where it comes from, where it is saved and where it is
    /// unpacked.
    /// </summary>
    public class objDownload
    {
        public int ID { get; set; }
        public string FileName { get; set; }
        public string SavePath { get; set; }
        public string URL { get; set; }
        public string Size { get; set; }
        public string Version { get; set; }
        public string InstalledPath { get; set; }
    }
}
