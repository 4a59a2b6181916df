// Stand-in for the native export engine (CmDBExportClient) that VideoOS.DBExporterClient wraps.
// The real engine is native code that is not available; this keeps the state that the wrapper's
// calls set and read, and exports nothing.
using System.Runtime.InteropServices;

namespace VideoOS.DBExporterClient
{
    /// <summary>
    /// Keeps the error, progress, warning bits and option flags that its methods set and read in
    /// plain fields; it exports nothing, and only Cancel changes the error.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 296)]
    public unsafe struct CmDBExportClient
    {
        public enum error_t
        {
            NO_ERROR_OCCURRED,
            EXPORT_HAS_BEEN_CANCELED,
            COPYING_SOURCE_FILES_FAILED,
            CONNECTING_TO_IMAGE_SERVER_FAILED,
            ERROR_GETTING_IPIX_PARAMETERS,
            ERROR_GETTING_MEDIA_DATA,
            ERROR_ADDING_RECORD,
            CREATING_OUTPUT_DATABASE_FAILED,
            ERROR_ZIPPING_OR_ENCRYPTING_MEDIA_DATA,
            ERROR_WRITING_SURVPRO2INI_FILE,
            ERROR_WRITING_BROWSERINI_FILE,
            ERROR_WRITING_AUTORUNINF_FILE,
            ERROR_UNSPECIFIED
        }

        public enum warning_t
        {
            WARNING_VIDEO_TRANSCODING,
            WARNING_INCOMPLETE_EXPORT
        }

        public error_t error;
        public int progress;
        public int warnings;
        public byte bestEffortMode;
        public byte createConfigFiles;
        public byte useDeviceNameInPath;

        public static CmDBExportClient* Construct(CmDBExportClient* memory)
        {
            *memory = default(CmDBExportClient);
            return memory;
        }

        public error_t GetErrorCode() => error;

        public bool WarningRaised(warning_t warning) => (warnings & (1 << (int)warning)) != 0;

        public int QueryProgress() => progress < 0 ? 0 : progress > 100 ? 100 : progress;

        public void SetBestEffortMode(bool enable) => bestEffortMode = (byte)(enable ? 1 : 0);

        public void SetCreateConfigFiles(bool create) => createConfigFiles = (byte)(create ? 1 : 0);

        public void SetUseDeviceNameInPath(bool use) => useDeviceNameInPath = (byte)(use ? 1 : 0);

        public void Cancel() => error = error_t.EXPORT_HAS_BEEN_CANCELED;
    }
}
