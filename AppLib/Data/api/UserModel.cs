namespace AppLib.Data.api
{
    /// <summary>A user as the time-attendance cloud takes and returns it.</summary>
    public class UserModel
    {
        public string userID { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string expiryDate { get; set; }
    }
}
