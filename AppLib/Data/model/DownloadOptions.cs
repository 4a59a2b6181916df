using System.Collections.Generic;

namespace AppLib.Data.model
{
    public class DownloadOptions
    {
        public string isCreateNewUser { get; set; }
        public bool isDeleteAttnPhotos { get; set; }
        public List<string> isDeleteLogs { get; set; }
        public bool isDownloadAll { get; set; }
        public bool isDownloadAttnPhotos { get; set; }
    }
}
