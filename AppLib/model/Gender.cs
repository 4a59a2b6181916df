namespace AppLib.model
{
    /// <summary>
    /// A gender the user screens offer: its stored code (M or F) under the names the screens
    /// bind (id, GenderID, Value) and its caption (GenderName, Name).
    /// </summary>
    public class Gender
    {
        public string id { get; set; }
        public string GenderID { get { return id; } }
        public string Value { get { return id; } }
        public string GenderName { get; set; }
        public string Name { get { return GenderName; } }
    }
}
