namespace AppLib.lib
{
    public static partial class clsConst
    {
        /// <summary>Actions written to the client user log by the user screens.</summary>
        public static class ClientUseraction
        {
            public const string USER_UPDATE_USER = "USER_UPDATE_USER";
        }
    }
}
