/*
 * Holds one camera record as strings: ids, display name, login details, camera type, and snapshot
 * and video URLs. Every field is a separate string, and nothing here converts or checks it.
 */
namespace AppLib.model
{
    public class Camera
    {
        public string cameralogin { get; set; }
        public string camerapassword { get; set; }
        public string cameratype { get; set; }
        public string camid { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public string snapshoturl { get; set; }
        public string videourl { get; set; }
    }
}
