/*
 * Holds five independent boolean switches for a download, all false when constructed; nothing here
 * ties one to another or checks their combinations.
 */
using System.Collections.Generic;

namespace AppLib.Data.model
{
    public class DownloadOptions
    {
        public bool isCreateNewUser { get; set; }
        public bool isDeleteAttnPhotos { get; set; }
        public bool isDeleteLogs { get; set; }
        public bool isDownloadAll { get; set; }
        public bool isDownloadAttnPhotos { get; set; }
    }
}
