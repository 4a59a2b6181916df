namespace Ingress.Access
{
    /// <summary>How an access panel was opened (its status): from the tree, as ShowPanel sets it.</summary>
    public static class Transactions
    {
        public static readonly string Messag_RecordAdd = StringTable.Get(1871276);
    }
}
