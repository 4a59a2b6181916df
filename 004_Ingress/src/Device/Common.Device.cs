namespace Ingress
{
    partial class Common
    {
        /// <summary>Prefix of the "by user" part of a device audit entry; named by itself.</summary>
        public const string ACTION_BY = "ACTION_BY";

        /// <summary>Controller flag of a controller device ('X' marks a stand-alone device).</summary>
        public const string CONTROLLER_FLAG = "Y";

        /// <summary>The module code of the device module; named by itself.</summary>
        public const string DEVICE_MODULE = "DEVICE_MODULE";
    }
}
