namespace AppLib.Data.api
{
    /// <summary>The time-attendance cloud's list of the company's user IDs.</summary>
    public class WelbeRix_Result
    {
        public WelbeRix_UsersList result { get; set; } = new WelbeRix_UsersList();
    }
}
