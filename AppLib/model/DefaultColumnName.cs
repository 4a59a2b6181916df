/*
 * Describes a grid column by its field name, a header and an actual header string.
 */
namespace AppLib.model
{
    public class DefaultColumnName
    {
        public string ActualHeader { get; set; }
        public string fieldname { get; set; }
        public string Header { get; set; }
    }
}
