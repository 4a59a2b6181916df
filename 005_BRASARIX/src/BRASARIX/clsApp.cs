namespace BRASARIX
{
    /// <summary>
    /// The SQL of the terminal's registration: the serial number, activation key and
    /// registration date of one terminal, the serial number being put between the two parts.
    /// </summary>
    internal static class clsApp
    {
        internal const string SQLStatement_SelectColumns = "SELECT SerialNo, ActivationKey, RegistrationDate FROM registrationinfo WHERE SerialNo = '";

        internal const string Select_RegistrationInfo = "'";
    }
}
