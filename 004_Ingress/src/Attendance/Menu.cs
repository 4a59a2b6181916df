/*
 * Nests string constants under User, Employee and Menu_Setting; each value is its member's own
 * name, so Menu.User.UserID yields the text UserID and the column names are spelled in one place.
 */
namespace Ingress.Attendance
{
    /// <summary>The column names of the pay class's user list (pnlPayClass.LoadPayClassUsers).</summary>
    public static class Menu
    {
        public static class User
        {
            public const string Col_0 = "Col_0";
            public const string Col_2 = "Col_2";
            public const string Payb = "Payb";
            public const string UserID = "UserID";
        }

        public static class Employee
        {
            public const string SubgroupName = "SubgroupName";
        }

        public static class Menu_Setting
        {
            public const string rU81vkoGOg7 = "rU81vkoGOg7";
        }
    }
}
