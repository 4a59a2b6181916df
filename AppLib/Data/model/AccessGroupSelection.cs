namespace AppLib.Data.model
{
    /// <summary>An access group as the user screens' access group combos list it
    /// (also under the new user window's names).</summary>
    public class AccessGroupSelection
    {
        public int accessLic { get; set; }
        public string accessName { get; set; }
        public string Acc_Timezone_ID { get { return accessLic == 0 ? accessName : accessLic.ToString(); } }
        public string NAME { get { return accessName; } }
    }
}
