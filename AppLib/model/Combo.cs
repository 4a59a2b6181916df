namespace AppLib.model
{
    /// <summary>
    /// An item of a list combo: its number (iValue) and caption (sDisplay), also under the names the
    /// screens bind (privilege, pay class, marital status, religion and education lists).
    /// </summary>
    public class Combo
    {
        public int iValue { get; set; }
        public string sDisplay { get; set; }
        public int lic { get { return iValue; } }
        public int PrivilegeID { get { return iValue; } }
        public int value { get { return iValue; } }
        public int PayClass { get { return iValue; } }
        public int PayClassID { get { return iValue; } }
        public int ValueMember { get { return iValue; } }
        public int ID { get { return iValue; } }
        public string de { get { return sDisplay; } }
        public string PrivilegeName { get { return sDisplay; } }
        public string UsergroupName { get { return sDisplay; } }
        public string description { get { return sDisplay; } }
        public string PayClassName { get { return sDisplay; } }
        public string DisplayName { get { return sDisplay; } }
        public string NAME { get { return sDisplay; } }
    }
}
