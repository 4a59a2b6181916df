namespace AppLib.Data.api
{
    public class AdmsAccTransaction
    {
    }
}
