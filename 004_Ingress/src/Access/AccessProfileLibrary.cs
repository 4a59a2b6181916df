namespace Ingress.Access
{
    /// <summary>The users' access to doors (their memberships of the access controls that open them).</summary>
    internal static class AccessProfileLibrary
    {
        /// <summary>Takes the users out of the access controls of the doors; the number removed (-1 when it fails).</summary>
        public static int DeleteAccessProfile(string sDoorList, string sUserList)
        {
            return AppLib.lib.clsSQL.Access_DeleteAccessProfile(sDoorList, sUserList);
        }
    }
}
