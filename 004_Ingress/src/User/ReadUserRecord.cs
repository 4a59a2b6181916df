/*
 * Holds a user's personal and pay details as settable properties that an import fills one by one;
 * strings start empty rather than null, so readers need no null checks.
 */
using System;

namespace Ingress.User
{
    /// <summary>The personal and employment details of a user read from an import file.</summary>
    public class ReadUserRecord
    {
        public string UserID { get; set; } = string.Empty;
        public string Username { get; set; } = string.Empty;
        public string FirstName { get; set; } = string.Empty;
        public string LastName { get; set; } = string.Empty;
        public string IC { get; set; } = string.Empty;
        public string Address { get; set; } = string.Empty;
        public string Phone { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public string Designation { get; set; } = string.Empty;
        public string Gender { get; set; } = string.Empty;
        /// <summary>
        /// DOB is kept as text, unlike the three dates below.
        /// </summary>
        public string DOB { get; set; } = string.Empty;
        /// <summary>
        /// The three DateTime fields hold DateTime.MinValue when an import leaves them unset, so
        /// test for that value, not for null.
        /// </summary>
        public DateTime IssueDate { get; set; }
        public DateTime ExpiryDate { get; set; }
        public DateTime SuspendedDate { get; set; }
        public int PayType { get; set; }
        /// <summary>
        /// A decimal keeps the pay rate exact; it is 0 until set.
        /// </summary>
        public decimal PayRate { get; set; }
        public int User_Group { get; set; }
        public int MaritalStatus { get; set; }
        public int Religion { get; set; }
        public string Nationality { get; set; } = string.Empty;
        public string Race { get; set; } = string.Empty;
        public string EmergencyName { get; set; } = string.Empty;
        public string EmergencyContact { get; set; } = string.Empty;
        public string EmergencyRelation { get; set; } = string.Empty;
        public string Remark { get; set; } = string.Empty;
    }
}
