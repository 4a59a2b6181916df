using VideoOS.ExportClient;
namespace VideoOS.AVIExporterClient
{
    /// <summary>
    /// Defines the error codes reported by an export.
    /// </summary>

    public enum ErrorCode
    {
        /// <summary>
        /// Later members count up from this zero, so UNKNOWN_ERROR is 10; inserting a member shifts
        /// every value after it.
        /// </summary>
        NO_ERROR_OCCURRED = 0,
        ERROR_OPENING_VIDEO_STREAM,
        ERROR_OPENING_AUDIO_STREAM,
        ERROR_INITIALIZING_EXPORT,
        ERROR_STARTING_AVI_ENCODER,
        ERROR_GETTING_NEXT_IMAGE_FROM_STREAM,
        ERROR_GETTING_AUDIO_FROM_STREAM,
        ERROR_ADDING_IMAGE_TO_AVI_ENCODER,
        ERROR_ADDING_AUDIO_TO_AVI_ENCODER,
        EXPORT_CANCELLED,
        UNKNOWN_ERROR
    };

    /// <summary>
    /// Defines the identifiers to decide horizontal overlay position for a text.
    /// </summary>
    public enum HorizontalOverlayPosition
    {
        LEFT_ALIGNED,
        HORIZONTALLY_CENTERED,
        RIGHT_ALIGNED
    };

    /// <summary>
    /// Defines the identifiers to decide vertical overlay position for a text.
    /// </summary>
    public enum VerticalOverlayPosition
    {
        TOP_ALIGNED,
        VERTICALLY_CENTERED,
        BOTTOM_ALIGNED
    };

    /// <summary>
    /// Defines how (and if) a client requests COM initialization
    /// </summary>
    public enum ExportCOMInitializationModel
    {
        /// <summary>
        /// A separate type from the same-named enum in VideoOS.ExportClient. The members match in
        /// order, so each name has the same value, 0 to 2.
        /// </summary>
        NO_COM_INITIALIZATION,
        COM_INIT_APARTMENTTHREADED,
        COM_INIT_MULTITHREADED
    };
}
