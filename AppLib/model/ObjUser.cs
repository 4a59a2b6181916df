/*
 * Holds a user's profile: identity, contact, employment and pay details. Almost everything is a
 * string, including birth, issue, expiry and suspension dates, so no date or number checks happen
 * here.
 */
namespace AppLib.model
{
    public class ObjUser
    {
        /// <summary>
        /// Only department, marital status and religion have int codes; iDepartment and sDepartment
        /// are separate values, and nothing keeps them in step.
        /// </summary>
        public int iDepartment { get; set; }
        public int iMaritalStatus { get; set; }
        public int iReligion { get; set; }
        public string sAccess { get; set; }
        public string sAddress { get; set; }
        public string sDepartment { get; set; }
        public string sDesignation { get; set; }
        public string sDOB { get; set; }
        public string sEmail { get; set; }
        public string sEmergencyContact { get; set; }
        public string sEmergencyName { get; set; }
        public string sEmergencyRelation { get; set; }
        public string sEmployeeNo { get; set; }
        public string sExpiryDate { get; set; }
        public string sFirstName { get; set; }
        public string sGender { get; set; }
        public string sIC { get; set; }
        public string sIssueDate { get; set; }
        public string sLastName { get; set; }
        public string sNationality { get; set; }
        public string sPayClass { get; set; }
        /// <summary>
        /// sPayRate is text, so a rate must be parsed before any arithmetic.
        /// </summary>
        public string sPayRate { get; set; }
        public string sPayType { get; set; }
        public string sPhoneNo { get; set; }
        public string sRace { get; set; }
        public string sRoster { get; set; }
        public string sSuspendedDate { get; set; }
        public string sUserID { get; set; }
        public string sUsername { get; set; }
    }
}
