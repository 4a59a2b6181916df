namespace AppLib.Data.model
{
    /// <summary>An access group as the user screen's access group combo lists it.</summary>
    public class AccessGroupSelection
    {
        public int accessLic { get; set; }
        public string accessName { get; set; }
    }
}
