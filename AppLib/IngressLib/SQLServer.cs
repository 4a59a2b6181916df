namespace AppLib.IngressLib
{
    /// <summary>Orderings that the SQL Server lists of the user screens use.</summary>
    public static class SQLServer
    {
        /// <summary>Compares two texts as numbers when both are numbers (so "10" comes after "9"), else as text.</summary>
        public static int StringComparer_Number(string value1, string value2)
        {
            if (decimal.TryParse(value1, out decimal number1) && decimal.TryParse(value2, out decimal number2))
                return number1.CompareTo(number2);
            return string.CompareOrdinal(value1, value2);
        }
    }
}
