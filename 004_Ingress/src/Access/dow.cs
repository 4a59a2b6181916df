namespace Ingress.Access
{
    /// <summary>
    /// One day of the week for the weekday picker of pnlVerify: its number (idow, the ValueMember)
    /// and its translated name (sdow, the DisplayMember).
    /// </summary>
    public class dow
    {
        public int idow { get; set; }
        public string sdow { get; set; }
    }
}
