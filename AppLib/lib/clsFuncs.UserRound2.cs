namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// The serial number of a PC fingerprint reader that the clock-in terminal program works
        /// with (its product name names that program), kept with each template it enrols;
        /// empty for any other reader.
        /// </summary>
        public static string GetBRASARIXSerialNumber(string sSensorSN, string sProductName)
        {
            if (string.IsNullOrEmpty(sSensorSN) || string.IsNullOrEmpty(sProductName))
                return string.Empty;
            return sProductName.IndexOf("BRASARIX", System.StringComparison.OrdinalIgnoreCase) >= 0 ? sSensorSN : string.Empty;
        }
    }
}
