/*
 * Groups the keys for the zone audit trail, labels, operations and results into nested static
 * classes. Each value is its own name, so the nesting only groups the names and never appears in a
 * value.
 */
namespace Ingress
{
    /// <summary>
    /// Texts of the zone audit trail and results, each named by itself.
    /// </summary>
    public static class clsMessage
    {
        public static class AuditTrailRemark
        {
            public const string DeleteRecordData = "DeleteRecordData";
        }

        public static class CommonZoneLabel
        {
            public const string Object_Name = "Object_Name";
            public const string Personnel = "Personnel";
            public const string Device = "Device";
            public const string Door = "Door";
        }

        public static class Operation
        {
            public const string Delete = "Delete";
        }

        public static class OperationResult
        {
            public const string OperationSuccess = "OperationSuccess";
            public const string OperationFail = "OperationFail";
        }
    }
}
