namespace Ingress
{
    /// <summary>
    /// Why a user's session ends, as MainWindow.UserLogOff passes it on to the server's logout
    /// request: Logoff is the user's own log-off (1, as when the window is closed).
    /// </summary>
    internal enum UserLogOffCondition
    {
        Logoff = 1
    }
}
