namespace Ingress
{
    /// <summary>
    /// The zone node types of DeviceManagement's tree, each named by itself.
    /// </summary>
    public static class ConstantVariable
    {
        public const string NODETYPEZONE = "NODETYPEZONE";
        public const string FIRSTDOORGRANTGROUP = "FIRSTDOORGRANTGROUP";
        public const string MULTICARDDOORCOMBINATIONZONE = "MULTICARDDOORCOMBINATIONZONE";
        public const string MULTICARDZONEUSERGROUP = "MULTICARDZONEUSERGROUP";
        public const string DOORCONTROLGROUP = "DOORCONTROLGROUP";
        public const string MULTICARDDOORGRANTGROUP = "MULTICARDDOORGRANTGROUP";
        public const string PERSONALVERifyGROUP = "PERSONALVERifyGROUP";
        public const string DEVICE = "DEVICE";
        public const string DEVICEREMOVED = "DEVICEREMOVED";
        public const string ZONENAME_FIREALARM = "ZONENAME_FIREALARM";
        public const string MULTICARDZONEGROUP = "MULTICARDZONEGROUP";
        public const string IMAGEZONE = "IMAGEZONE";
        public const string ZONE = "ZONE";
        public const string ADDMUTLICARDDOORCOMBINATIONZONE = "ADDMUTLICARDDOORCOMBINATIONZONE";
    }
}
