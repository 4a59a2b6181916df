namespace AppLib.IngressLib
{
    public static partial class UserPrivilege
    {
        /// <summary>True when the current role is an administrator role (which holds every privilege).</summary>
        public static bool IsAdministrator
        {
            get
            {
                Has(string.Empty);
                return isAdministrator;
            }
        }
    }
}
