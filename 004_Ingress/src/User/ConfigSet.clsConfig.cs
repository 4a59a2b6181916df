namespace ConfigSet
{
    /// <summary>The user fields and values that the WDMS upload of a user's prints and face reads.</summary>
    public static class clsConfig
    {
        public const string USER_ID = AppLib.Data.FieldName.USER_ID;
        public const string NONE_CARD = "NONE_CARD";
    }
}
