namespace AppLib.Data.model
{
    /// <summary>The leave types shown beside an attendance report's detail.</summary>
    public class RptETC_objLeaveType
    {
    }
}
