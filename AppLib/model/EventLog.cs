using System;

namespace AppLib.model
{
    public class EventLog
    {
        public string accamera { get; set; }
        public string Area { get; set; }
        public string bit6 { get; set; }
        public string CameraID { get; set; }
        public string CardHolder { get; set; }
        public string cardnum { get; set; }
        public string CardNumber { get; set; }
        public int controllerflag { get; set; }
        public string description { get; set; }
        public string devicename { get; set; }
        public string DoorIconPath { get; set; }
        public string DoorId { get; set; }
        public string doorname { get; set; }
        public string DoorName { get; set; }
        public string doorno { get; set; }
        public string eventtime { get; set; }
        public string eventType { get; set; }
        public string Flag { get; set; }
        public string ID { get; set; }
        public string iddoor { get; set; }
        public string Index { get; set; }
        public string inoutstate { get; set; }
        public string langCode { get; set; }
        public string Location { get; set; }
        public string Name { get; set; }
        public DateTime ori_eventtime { get; set; }
        public string PersonDepartment { get; set; }
        public string PersonFullName { get; set; }
        public string PersonIdentifier { get; set; }
        public string PersonImagePath { get; set; }
        public string serialno { get; set; }
        public string SerialNo { get; set; }
        public string Time { get; set; }
        public string Type { get; set; }
        public string TypeId { get; set; }
        public string userid { get; set; }
        public string username { get; set; }
        public string verifycode { get; set; }
        public int VerifyCode { get; set; }
    }
}
