namespace AppLib.Data.api
{
    /// <summary>The time-attendance cloud's answer to adding users.</summary>
    public class WelbeRix_AddUserResponse
    {
        public WelbeRix_AddUserResult result { get; set; } = new WelbeRix_AddUserResult();
    }
}
