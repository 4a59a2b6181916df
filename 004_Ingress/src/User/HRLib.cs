/*
 * Nested static classes hold the text constants, so a caller writes
 * HRLib.table.SelectionType.Race.
 */
namespace Ingress.User
{
    /// <summary>The HR selection lists' types, as Function.GetAllSelection takes them.</summary>
    public static class HRLib
    {
        public static class table
        {
            public static class SelectionType
            {
                public const string Designation = "Designation";
                public const string Nationality = "Nationality";
                /// <summary>
                /// The name FoS differs from its text, "FieldOfStudy"; each of the other three
                /// constants holds its own name.
                /// </summary>
                public const string FoS = "FieldOfStudy";
                public const string Race = "Race";
            }
        }
    }
}
