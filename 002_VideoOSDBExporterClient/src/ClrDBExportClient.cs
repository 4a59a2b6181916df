using System;
using System.Runtime.InteropServices;

namespace VideoOS.DBExporterClient
{
    /// <summary>
    /// The status code. Use this to determine the exact cause of a failure in 
    /// ring to Client DBExport.
    /// </summary>
    public enum ErrorCode
    {
        ERROR_UNSPECIFIED             = (int) CmDBExportClient.error_t.ERROR_UNSPECIFIED,           // Unspecified error
        ERROR_WRITING_AUTORUNINF_FILE = (int) CmDBExportClient.error_t.ERROR_WRITING_AUTORUNINF_FILE,       // Autorun.inf file could not be created
        ERROR_WRITING_BROWSERINI_FILE = (int) CmDBExportClient.error_t.ERROR_WRITING_BROWSERINI_FILE,       // Browser.ini file could not be created
        ERROR_WRITING_SURVPRO2INI_FILE= (int) CmDBExportClient.error_t.ERROR_WRITING_SURVPRO2INI_FILE,       // Survpro2.ini file could not be created
        ERROR_ZIPPING_OR_ENCRYPTING_MEDIA_DATA= (int) CmDBExportClient.error_t.ERROR_ZIPPING_OR_ENCRYPTING_MEDIA_DATA,  // Storing the media data failed due to an error in zipping or encrypting media data
        CREATING_OUTPUT_DATABASE_FAILED = (int) CmDBExportClient.error_t.CREATING_OUTPUT_DATABASE_FAILED,      // Creating the output database has failed
        ERROR_ADDING_RECORD           = (int) CmDBExportClient.error_t.ERROR_ADDING_RECORD,                 // Adding a database record failed
        ERROR_GETTING_MEDIA_DATA      = (int) CmDBExportClient.error_t.ERROR_GETTING_MEDIA_DATA,            // Error getting media data from database
        ERROR_GETTING_IPIX_PARAMETERS = (int) CmDBExportClient.error_t.ERROR_GETTING_IPIX_PARAMETERS,       // Error getting IPIX parameters from database
        COPYING_SOURCE_FILES_FAILED   = (int) CmDBExportClient.error_t.COPYING_SOURCE_FILES_FAILED,         // Copying one or more source files failed
        EXPORT_HAS_BEEN_CANCELED      = (int) CmDBExportClient.error_t.EXPORT_HAS_BEEN_CANCELED,            // The export has been canceled by the user
        NO_ERROR_OCCURRED             = (int) CmDBExportClient.error_t.NO_ERROR_OCCURRED,                   // No error occurred
        /// <summary>
        /// One above ERROR_UNSPECIFIED so it does not share that value. It is returned for native
        /// codes that GetErrorCode does not list.
        /// </summary>
        UNKNOWN_ERROR                 = (int) CmDBExportClient.error_t.ERROR_UNSPECIFIED+1,                 // The error cannot be translated
        CONNECTING_TO_IMAGE_SERVER_FAILED = (int) CmDBExportClient.error_t.CONNECTING_TO_IMAGE_SERVER_FAILED // Connecting to a recording server failed
    }

    /// <summary>
    /// The warning code.
    /// </summary>
    public enum WarningCode
    {
        WARNING_VIDEO_TRANSCODING = (int) CmDBExportClient.warning_t.WARNING_VIDEO_TRANSCODING,                      // Video needed to be transcoded for some devices
        WARNING_INCOMPLETE_EXPORT = (int) CmDBExportClient.warning_t.WARNING_INCOMPLETE_EXPORT                       // Exported persons are missing their children
    }

    public unsafe partial class DBExportClient : IDisposable
    {
        /// <summary>
        /// Native object owned by this instance and created in the constructor.
        /// </summary>
        private CmDBExportClient* m_DBExportClient;

        /// <summary>
        /// Constructor for DBExportClient.
        /// </summary>
        public DBExportClient()
        {
            // Raw native memory is allocated first and the native object is built in it
            // separately, so a failed build can still release this block.
            CmDBExportClient* memory = (CmDBExportClient*)NativeModule.OperatorNew(296u);
            bool constructed = false;
            CmDBExportClient* client;
            try
            {
                // A null block skips Construct and leaves the client null.
                client = memory != null ? CmDBExportClient.Construct(memory) : null;
                constructed = true;
            }
            finally
            {
                // Construct threw before the flag was set, so the block is freed here and the
                // exception still propagates, which avoids leaking the allocation.
                if (!constructed)
                {
                    NativeModule.OperatorDelete(memory);
                }
            }
            // Assigned only after construction succeeded, so the field never holds a half-built
            // object.
            m_DBExportClient = client;
        }

        /// <summary>
        /// Retrieves the last error condition in ring to Client DBExport.
        /// Invokation of GetErrorCode when no error has occurred will return ErrorCode.NO_ERROR_OCCURRED.
        /// </summary>
        /// <returns>The code for the last status condition. </returns>
        public ErrorCode GetErrorCode()
        {
            // Every native code is translated case by case rather than cast. A native code added
            // later falls through to UNKNOWN_ERROR until a case is added here.
            switch (m_DBExportClient->GetErrorCode())
            {
                case CmDBExportClient.error_t.NO_ERROR_OCCURRED:
                    return ErrorCode.NO_ERROR_OCCURRED;
                case CmDBExportClient.error_t.EXPORT_HAS_BEEN_CANCELED:
                    return ErrorCode.EXPORT_HAS_BEEN_CANCELED;
                case CmDBExportClient.error_t.COPYING_SOURCE_FILES_FAILED:
                    return ErrorCode.COPYING_SOURCE_FILES_FAILED;
                case CmDBExportClient.error_t.CONNECTING_TO_IMAGE_SERVER_FAILED:
                    return ErrorCode.CONNECTING_TO_IMAGE_SERVER_FAILED;
                case CmDBExportClient.error_t.ERROR_GETTING_IPIX_PARAMETERS:
                    return ErrorCode.ERROR_GETTING_IPIX_PARAMETERS;
                case CmDBExportClient.error_t.ERROR_GETTING_MEDIA_DATA:
                    return ErrorCode.ERROR_GETTING_MEDIA_DATA;
                case CmDBExportClient.error_t.ERROR_ADDING_RECORD:
                    return ErrorCode.ERROR_ADDING_RECORD;
                case CmDBExportClient.error_t.CREATING_OUTPUT_DATABASE_FAILED:
                    return ErrorCode.CREATING_OUTPUT_DATABASE_FAILED;
                case CmDBExportClient.error_t.ERROR_ZIPPING_OR_ENCRYPTING_MEDIA_DATA:
                    return ErrorCode.ERROR_ZIPPING_OR_ENCRYPTING_MEDIA_DATA;
                case CmDBExportClient.error_t.ERROR_WRITING_SURVPRO2INI_FILE:
                    return ErrorCode.ERROR_WRITING_SURVPRO2INI_FILE;
                case CmDBExportClient.error_t.ERROR_WRITING_BROWSERINI_FILE:
                    return ErrorCode.ERROR_WRITING_BROWSERINI_FILE;
                case CmDBExportClient.error_t.ERROR_WRITING_AUTORUNINF_FILE:
                    return ErrorCode.ERROR_WRITING_AUTORUNINF_FILE;
                case CmDBExportClient.error_t.ERROR_UNSPECIFIED:
                    return ErrorCode.ERROR_UNSPECIFIED;
                default:
                    return ErrorCode.UNKNOWN_ERROR;
            }
        }

        /// <summary>
        /// Answers true if the export is successful but the given warning occurred.
        /// </summary>
        /// <param name="warningId"> Either WarningCode.WARNING_VIDEO_TRANSCODING or WarningCode.WARNING_INCOMPLETE_EXPORT</param>
        /// <returns> true if the warning was raised</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool WarningRaised(WarningCode warningId)
        {

            // Only the two known warnings reach the native side. Any other value, such as an
            // integer cast to WarningCode, returns false without a native call.
            switch (warningId)
            {
                case WarningCode.WARNING_VIDEO_TRANSCODING:
                    return m_DBExportClient->WarningRaised(CmDBExportClient.warning_t.WARNING_VIDEO_TRANSCODING);
                case WarningCode.WARNING_INCOMPLETE_EXPORT:
                    return m_DBExportClient->WarningRaised(CmDBExportClient.warning_t.WARNING_INCOMPLETE_EXPORT);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Either not started (0), started (1-99), or completed (100).
        /// </summary>
        /// <returns> The percent completed. </returns>
        public int QueryProgress() { return m_DBExportClient->QueryProgress(); }

        /// <summary>
        /// Set BestEffortMode.
        /// If BestEffortMode is active, the export tries to export as much as possible.
        /// </summary>
        public void SetBestEffortMode([MarshalAs(UnmanagedType.U1)] bool enableBestEffortMode) { m_DBExportClient->SetBestEffortMode(enableBestEffortMode); }

        /// <summary> Set the flag for this too create *.ini files and autorun.inf
        /// </summary>
        public void SetCreateConfigFiles([MarshalAs(UnmanagedType.U1)] bool createConfigFiles) { m_DBExportClient->SetCreateConfigFiles(createConfigFiles); }

        /// <summary> Set the flag for if to use device name in path?
        /// (devicename is always used in the filename itself)
        /// </summary>
        public void SetUseDeviceNameInPath([MarshalAs(UnmanagedType.U1)] bool useDeviceNameInPath) { m_DBExportClient->SetUseDeviceNameInPath(useDeviceNameInPath); }

        /// <summary>
        /// Cancels the current export.
        /// It may takes seconds before all processing has been stopped.
        /// </summary>
        public void Cancel() { m_DBExportClient->Cancel(); }

        public void Dispose()
        {
            // Finalization is suppressed only after Dispose(true) returns. If that call throws,
            // the finalizer is still scheduled.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class ManagedWrapper
    {
        /// <summary>
        /// Returns 0 when native runtime termination completes and 1 if it throws. The exception is
        /// written to the console and not rethrown, so callers must check the result.
        /// </summary>
        public static int mterminate()
        {
            int retval = 0;
            try
            {
                NativeModule.__crt_dll_terminate();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                retval = 1;
            }
            return retval;
        }
    }
}
