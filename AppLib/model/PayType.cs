namespace AppLib.model
{
    /// <summary>A pay type as the pay type combo boxes list it, under the names
    /// each screen binds.</summary>
    public class PayType
    {
        public int Pkey { get; set; }
        public string Name { get; set; }
        public int PayTypeID { get { return Pkey; } }
        public int payLic { get { return Pkey; } }
        public string PayTypeName { get { return Name; } }
        public string payDescr { get { return Name; } }
    }
}
