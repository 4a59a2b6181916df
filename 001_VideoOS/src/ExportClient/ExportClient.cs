using System.Drawing.Imaging;
using VideoOS.AVIExporterClient;

namespace VideoOS.ExportClient
{
    /// <summary>
    /// Defines how (and if) an export client requests COM initialization
    /// </summary>
    public enum ExportCOMInitializationModel
    {
        NO_COM_INITIALIZATION,
        COM_INIT_APARTMENTTHREADED,
        COM_INIT_MULTITHREADED
    };

    /// <summary>
    /// Defines what happened when moving to the next image
    /// </summary>
    public enum MoveReturnValue
    {
        ERROR_NO_SOURCE_SET,
        ERROR_GETTING_DATA,
        ERROR_UNEXPECTED_CONTENT,
        WARNING_DECODING_FAILED,
        /// <summary>
        /// SUCCESS is the last member (value 4), so the default value of this enum is
        /// ERROR_NO_SOURCE_SET, not success.
        /// </summary>
        SUCCESS
    };

}
