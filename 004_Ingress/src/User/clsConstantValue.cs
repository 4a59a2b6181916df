namespace Ingress.User
{
    /// <summary>Values of the terminals' settings that the user upload compares with.</summary>
    internal static class clsConstantValue
    {
        /// <summary>
        /// Communication modes of a terminal (DeviceInfo.CommunicationMode): terminals reached
        /// through the multicast server take no batch updates.
        /// </summary>
        public enum CommMode
        {
            TCPIP = 0,
            TCPIP_THROUGH_M_CAST_SERVER = 10,
            ADMS = 12
        }
    }
}
