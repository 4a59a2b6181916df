namespace Ingress.Attendance
{
    /// <summary>A parameter of a stored procedure call (clsAppDBHandler): name, value and kind.</summary>
    public class AppParameter
    {
        public enum ParameterType
        {
            TInteger,
            TString,
            TDateTime,
            TReturnValue
        }

        public string Name { get; }
        public object Value { get; }
        public ParameterType Type { get; }

        public AppParameter(string name, object value, ParameterType type)
        {
            Name = name;
            Value = value;
            Type = type;
        }
    }
}
