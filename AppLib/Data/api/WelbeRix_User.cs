using System.Collections.Generic;

namespace AppLib.Data.api
{
    /// <summary>The users sent to the time-attendance cloud in one request.</summary>
    public class WelbeRix_User
    {
        public List<UserModel> users { get; set; } = new List<UserModel>();
    }
}
