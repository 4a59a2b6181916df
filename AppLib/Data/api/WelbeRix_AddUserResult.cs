/*
 * Sorts users by outcome into separate lists, each created empty so callers can add to them or
 * count them without null checks. Nothing here stops the same UserModel from appearing in more
 * than one list.
 */
using System.Collections.Generic;

namespace AppLib.Data.api
{
    /// <summary>The users the cloud added, and those it skipped, by reason.</summary>
    public class WelbeRix_AddUserResult
    {
        public List<UserModel> SuccessUser { get; set; } = new List<UserModel>();
        public List<UserModel> InsufficientLicense { get; set; } = new List<UserModel>();
        public List<UserModel> DuplicateUserIDSameCompany { get; set; } = new List<UserModel>();
        public List<UserModel> DuplicateEmailSameCompany { get; set; } = new List<UserModel>();
        public List<UserModel> EmailExistOtherCompany { get; set; } = new List<UserModel>();
        public List<UserModel> DuplicateUsersInList { get; set; } = new List<UserModel>();
        public List<UserModel> UserIDZero { get; set; } = new List<UserModel>();
    }
}
