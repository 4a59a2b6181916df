namespace AppLib.Data.api
{
    public class AdmsAttTransaction
    {
    }
}
