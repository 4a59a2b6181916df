/*
 * Holds one HeaderSelection per importable user field, each named "is" plus the field. Every
 * property starts with its own new instance, so no two share one, and a caller can read or set any
 * of them without a null check. The field names loosely follow the members of ReadUserRecord and
 * ReadUserAccess, but some differ, as the notes below show.
 */
namespace Ingress.User
{
    public class UserImportList
    {
        public HeaderSelection isName { get; set; } = new HeaderSelection();    
        public HeaderSelection isLastName { get; set; } = new HeaderSelection();    
        /// <summary>
        /// EmployeeID's counterpart is in ReadUserAccess, not ReadUserRecord.
        /// </summary>
        public HeaderSelection isEmployeeID { get; set; } = new HeaderSelection();
        public HeaderSelection isID { get; set; } = new HeaderSelection();
        public HeaderSelection isGender { get; set; } = new HeaderSelection();
        public HeaderSelection isDOB { get; set; } = new HeaderSelection();
        public HeaderSelection isEmail { get; set; } = new HeaderSelection();               
        /// <summary>
        /// Neither ReadUserRecord nor ReadUserAccess has a department member that matches this one.
        /// </summary>
        public HeaderSelection isDepartment { get; set; } = new HeaderSelection();             
        public HeaderSelection isPhone { get; set; } = new HeaderSelection();
        public HeaderSelection isAddress { get; set; } = new HeaderSelection();
        public HeaderSelection isDesignation { get; set; } = new HeaderSelection();              
        public HeaderSelection isPrivilege { get; set; } = new HeaderSelection();                 
        public HeaderSelection isPassword { get; set; } = new HeaderSelection();
        /// <summary>
        /// Named CardNo here but CardNumber in ReadUserAccess.
        /// </summary>
        public HeaderSelection isCardNo { get; set; } = new HeaderSelection();
        public HeaderSelection isIssueDate { get; set; } = new HeaderSelection();
        public HeaderSelection isExpiryDate { get; set; } = new HeaderSelection();       
        /// <summary>
        /// isSuspended and isEnabled are separate selections: ReadUserRecord keeps a SuspendedDate,
        /// while ReadUserAccess keeps an Enabled flag.
        /// </summary>
        public HeaderSelection isSuspended { get; set; } = new HeaderSelection();
        public HeaderSelection isEnabled { get; set; } = new HeaderSelection();
        /// <summary>
        /// ReadUserAccess names its member AccessGroup, not AccessLevel.
        /// </summary>
        public HeaderSelection isAccessLevel { get; set; } = new HeaderSelection();
        public HeaderSelection isGroupRoster { get; set; } = new HeaderSelection();
        public HeaderSelection isPayType { get; set; } = new HeaderSelection();
        public HeaderSelection isPayRate { get; set; } = new HeaderSelection();
        public HeaderSelection isPayClass { get; set; } = new HeaderSelection();
        public HeaderSelection isRemark { get; set; } = new HeaderSelection();
        public HeaderSelection isUserVerifyType { get; set; } = new HeaderSelection();
        public HeaderSelection isNationality { get; set; } = new HeaderSelection();
        public HeaderSelection isMaritalStatus { get; set; } = new HeaderSelection();
        public HeaderSelection isReligion { get; set; } = new HeaderSelection();
        public HeaderSelection isRace { get; set; } = new HeaderSelection();
        public HeaderSelection isEmergencyName { get; set; } = new HeaderSelection();
        public HeaderSelection isEmergencyContact { get; set; } = new HeaderSelection();
        public HeaderSelection isEmergencyRelation { get; set; } = new HeaderSelection();
    }
}
