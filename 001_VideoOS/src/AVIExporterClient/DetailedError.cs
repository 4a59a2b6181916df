// We will provide a more detailed enumeration of the errors here than is provided by hresults
namespace VideoOS.AVIExporterClient
{
    /// <summary>
    /// Enumeration responsible for specifying detailed error codes to be used by the export related classes.
    /// </summary>
    public enum DetailedError
    {
        /// <summary>
        /// Takes the value 0 because no member sets an explicit value, so it is also what
        /// default(DetailedError) and an unassigned field of this type hold.
        /// </summary>
        DETAILED_ERROR_OK,
        DETAILED_ERROR_EXPORT_CANCELLED,
        DETAILED_ERROR_CANNOT_WRITE_FILE,
        DETAILED_ERROR_CANNOT_OVERWRITE_EXISTING_FILE,
        DETAILED_ERROR_CANNOT_CREATE_DESTINATION_FOLDER,
        DETAILED_ERROR_INVALID_FILE_NAME,
        DETAILED_ERROR_GETTING_VIDEO_FROM_SOURCE,
        DETAILED_ERROR_SETTING_VIDEO_FORMAT,
        DETAILED_ERROR_SETTING_VIDEO_DIMENSIONS,
        DETAILED_ERROR_STARTING_VIDEO_ENCODER,
        DETAILED_ERROR_ENCODING_VIDEO,
        /// <summary>
        /// Each member after the first is one more than the one before, so this is 11. Inserting or
        /// reordering members above any entry changes its number, which matters wherever these
        /// values are stored or passed as integers.
        /// </summary>
        DETAILED_ERROR_UNEXPECTED_FAILURE_DURING_VIDEO_EXPORT,
        DETAILED_ERROR_VIDEO_STREAM_ALREADY_OPEN,
        DETAILED_ERROR_CANNOT_CONNECT_TO_VIDEO_SOURCE,
        DETAILED_ERROR_SETTING_AUDIO_FORMAT,
        DETAILED_ERROR_STARTING_AUDIO_ENCODER,
        DETAILED_ERROR_GETTING_AUDIO_FROM_SOURCE,
        DETAILED_ERROR_ENCODING_AUDIO,
        /// <summary>
        /// By the same counting, this is 18.
        /// </summary>
        DETAILED_ERROR_UNEXPECTED_FAILURE_DURING_AUDIO_EXPORT,
        DETAILED_ERROR_AUDIO_STREAM_ALREADY_OPEN,
        DETAILED_ERROR_CANNOT_CONNECT_TO_AUDIO_SOURCE,
        DETAILED_ERROR_INVALID_NUMBER_OF_AUDIO_CHANNELS,
        DETAILED_ERROR_INVALID_AUDIO_SAMPLING_RATE,
        DETAILED_ERROR_INVALID_NUMBER_OF_BITS_PER_AUDIO_SAMPLE,
        DETAILED_ERROR_INVALID_NUMBER_OF_AUDIO_SOURCES,
        /// <summary>
        /// By the same counting, this is 25.
        /// </summary>
        DETAILED_ERROR_EXPORT_EXCEEDS_MAXIMUM_AVI_FILE_SIZE,
        DETAILED_ERROR_NO_STREAMS_TO_EXPORT,
        DETAILED_ERROR_ILLEGAL_EXPORT_TIME_INTERVAL,
        DETAILED_ERROR_CANNOT_DETERMINE_VIDEO_FRAME_RATE_AND_DIMENSION,
        DETAILED_ERROR_VIDEO_DIMENSION_NOT_SUPPORTED,
        /// <summary>
        /// As the last member it holds the highest value, 30, so a range check on a raw integer
        /// would accept 0 through 30. The trailing comma after it is allowed and adds no member.
        /// </summary>
        DETAILED_ERROR_UNEXPECTED_FAILURE,

    };
}
