/*
 * Describes one user with identity, card, access, password and biometric data, several of them
 * held in more than one overlapping form.
 */
using System.Collections.Generic;

namespace AppLib.model
{
    public class ObjUserInfo
    {
        public int AccessGroup { get; set; }
        public string Card { get; set; }
        public string EmployeeID { get; set; }
        public int Enabled { get; set; }
        /// <summary>
        /// FaceData, FP and the other biometric lists have no initializer and are null until
        /// assigned.
        /// </summary>
        public List<ObjTemplateData> FaceData { get; set; }
        public int Finger { get; set; }
        public List<ObjTemplateData> FP { get; set; }
        public string Gender { get; set; }
        public int iPrivilege { get; set; }
        /// <summary>
        /// isEnabled (bool) and Enabled (int) are stored separately, as are iUserGroup and
        /// UserGroup.
        /// </summary>
        public bool isEnabled { get; set; }
        public int iUserGroup { get; set; }
        public string lastName { get; set; }
        public string Memo { get; set; }
        /// <summary>
        /// name and Name are two separate properties, as are UserId, UserID and sUserID; C# is
        /// case-sensitive, so setting one leaves the others unchanged.
        /// </summary>
        public string name { get; set; }
        public string Name { get; set; }
        public List<ObjBioTemplate> objBio { get; set; }
        public string ObjectType { get; set; }
        public List<ObjFace> objFace { get; set; }
        public List<ObjFP10> objFP10 { get; set; }
        public List<ObjFP9> objFP9 { get; set; }
        /// <summary>
        /// Password and sPassword are separate strings, as are Card and sCardNo.
        /// </summary>
        public string Password { get; set; }
        public string sAccGroup { get; set; }
        public string sCardNo { get; set; }
        public string sFacePhoto { get; set; }
        public string sFingerPrint { get; set; }
        public string sIdAdms { get; set; }
        public string sPassword { get; set; }
        public string sPhoto { get; set; }
        public string sUserID { get; set; }
        public string sUsername { get; set; }
        public string TimeZone { get; set; }
        public string UserGroup { get; set; }
        public string UserId { get; set; }
        public string UserID { get; set; }
        public int UserVerifyType { get; set; }
    }
}
