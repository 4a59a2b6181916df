/*
 * Photo settings read by AccDeviceGetPhotoParam and posted in the same shape by
 * AccDeviceSetPhotoParam, all as text.
 */
namespace AppLib.Data.api
{
    public class AdmsAccDevicePhotoParam
    {
        public string accessPhotosPeriodicDeletion { get; set; }
        public string cameraMode { get; set; }
        public string periodicDeletionOfStrangerPhoto { get; set; }
    }
}
