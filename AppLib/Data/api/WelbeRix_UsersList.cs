using System.Collections.Generic;

namespace AppLib.Data.api
{
    /// <summary>The IDs of the company's active and deleted users in the cloud.</summary>
    public class WelbeRix_UsersList
    {
        public List<string> ActiveUsers { get; set; } = new List<string>();
        public List<string> DeletedUsers { get; set; } = new List<string>();
    }
}
