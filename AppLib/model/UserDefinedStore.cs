namespace AppLib.model
{
    /// <summary>Column names of the user-defined field list (clsSQL.User_GetUserDefined).</summary>
    public static class UserDefinedStore
    {
        public const string FIELD_NAME = "XTitle";
        public const string FIELD_TYPE = "XType";
        public const string FIELD_VALUE = "FIELD_VALUE";
    }
}
