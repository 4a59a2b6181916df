/*
 * Holds the reply for the camera list and camera lookup calls: a message plus a list of camera
 * records whose fields are mostly kept as JSON strings.
 */
using System.Collections.Generic;

namespace Ingress
{
    public class EpicListCamera
    {
        /// <summary>
        /// Null when the reply carries no data or the request failed.
        /// </summary>
        public List<EpicCameraInfo> data { get; set; }
        public string message { get; set; }
    }



    public class EpicCameraInfo
    {
        public string camid { get; set; }
        public string companyid { get; set; }
        public string name { get; set; }
        public string desc { get; set; }
        public string path { get; set; }
        public string brand { get; set; }
        public string model { get; set; }
        public string timezone { get; set; }
        // 通告
        public string sendemail { get; set; }
        // 活動
        public string status { get; set; }
        public string modifiedtime { get; set; }
        /// <summary>
        /// Typed as object so that any JSON value the service sends, including null, deserializes.
        /// </summary>
        public object deletedtime { get; set; }
        public string createdtime { get; set; }
        public string ddns { get; set; }
        public string videourl { get; set; }
        public string snapshoturl { get; set; }
        public string lanvideourl { get; set; }
        public string lansnapshoturl { get; set; }
        public string cameralogin { get; set; }
        public string camerapassword { get; set; }
    }
}
