namespace Ingress.User
{
    /// <summary>A user read from a terminal, as the import grid lists it.</summary>
    public class DeviceUser
    {
        public bool Check { get; set; }
        public int No { get; set; }
        public string UserID { get; set; }
        public string Username { get; set; }
        public int LengOfID { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
    }
}
