/*
 * Collects the string constants the ODBC setup window works with. Those whose value is their own
 * name are label keys; the rest are literal names that must match stored setting names, grid
 * columns or ODBC keywords exactly, so changing one of those values changes what is read, written
 * or built. Many values repeat under different constants, and each copy is independent.
 */
namespace Ingress.Attendance
{
    /// <summary>
    /// The texts of the ODBC setup window: its label keys, and the names it reads and stores the
    /// ODBC export settings under (the settings' names, the Name and Value columns that
    /// Function.GetAuditData_ODBC gives, the columns of the data source list) and the parts of
    /// an ODBC connection string.
    /// </summary>
    internal static class Languages
    {
        /// <summary>
        /// Label-key constants like this one carry their own name as value; renaming only the
        /// constant keeps the key, while editing the value changes the text looked up.
        /// </summary>
        public const string Text_0001 = "Text_0001";
        public const string Text_0003 = "Text_0003";
        public const string Text_0005 = "Text_0005";
        public const string Text_0007 = "Text_0007";
        public const string Text_0009 = "Text_0009";
        public const string Text_0011 = "Text_0011";
        public const string Text_0013 = "Text_0013";
        public const string Text_0015 = "Text_0015";
        public const string Text_0017 = "Text_0017";
        /// <summary>
        /// DSNname and DSN are two different names: Text_0019, Text_0135 and Text_0145 hold
        /// DSNname, while Text_0021 and the other DSN constants hold DSN.
        /// </summary>
        public const string Text_0019 = "DSNname";
        public const string Text_0021 = "DSN";
        public const string Text_0023 = "UserName";
        public const string Text_0025 = "Password";
        public const string Text_0027 = "TableName";
        public const string Text_0028 = "DSN";
        public const string Text_0029 = "Name";
        public const string Text_0030 = "DSN";
        /// <summary>
        /// Value recurs under many constants from here to Text_0060; they are separate fields, so a
        /// change has to be made in every copy that should follow it.
        /// </summary>
        public const string Text_0032 = "Value";
        public const string Text_0034 = "Value";
        public const string Text_0036 = "UserName";
        public const string Text_0038 = "Value";
        public const string Text_0040 = "UserName";
        public const string Text_0042 = "Value";
        public const string Text_0044 = "Password";
        public const string Text_0046 = "Value";
        public const string Text_0048 = "Password";
        public const string Text_0050 = "Value";
        public const string Text_0052 = "TableName";
        public const string Text_0054 = "Value";
        public const string Text_0056 = "TableName";
        public const string Text_0058 = "Value";
        public const string Text_0060 = "Value";
        /// <summary>
        /// Text_0061 to Text_0071 are the DSN, UID and PWD keywords with their semicolon
        /// separators; joined with a data source Att, a user U and a password P they give
        /// DSN=Att;UID=U;PWD=P; including the trailing semicolon.
        /// </summary>
        public const string Text_0061 = "DSN=";
        public const string Text_0063 = ";";
        public const string Text_0065 = "UID=";
        public const string Text_0067 = ";";
        public const string Text_0069 = "PWD=";
        public const string Text_0071 = ";";
        public const string Text_0077 = "Text_0077";
        public const string Text_0079 = "Text_0079";
        public const string Text_0081 = "Text_0081";
        public const string Text_0083 = "DSN";
        public const string Text_0085 = "DSN";
        public const string Text_0087 = "Text_0087";
        public const string Text_0089 = "Text_0089";
        public const string Text_0091 = "DSN";
        public const string Text_0093 = "Text_0093";
        public const string Text_0095 = "UserName";
        public const string Text_0097 = "UserName";
        public const string Text_0099 = "Text_0099";
        public const string Text_0101 = "Text_0101";
        public const string Text_0103 = "UserName";
        public const string Text_0105 = "Text_0105";
        public const string Text_0107 = "Password";
        public const string Text_0109 = "Password";
        public const string Text_0111 = "Text_0111";
        public const string Text_0113 = "Text_0113";
        public const string Text_0115 = "Password";
        public const string Text_0117 = "Text_0117";
        public const string Text_0119 = "TableName";
        public const string Text_0121 = "TableName";
        public const string Text_0123 = "Text_0123";
        public const string Text_0125 = "Text_0125";
        public const string Text_0127 = "TableName";
        public const string Text_0129 = "Text_0129";
        public const string Text_0131 = "Text_0131";
        public const string Text_0133 = "Text_0133";
        public const string Text_0135 = "DSNname";
        /// <summary>
        /// Text_0135 to Text_0143 and Text_0145 to Text_0153 are two identical runs of the same
        /// five names: DSNname, Driver, UserName, Password and TableName.
        /// </summary>
        public const string Text_0137 = "Driver";
        public const string Text_0139 = "UserName";
        public const string Text_0141 = "Password";
        public const string Text_0143 = "TableName";
        public const string Text_0145 = "DSNname";
        public const string Text_0147 = "Driver";
        public const string Text_0149 = "UserName";
        public const string Text_0151 = "Password";
        public const string Text_0153 = "TableName";
    }
}
