namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Capture mode describes target location for video capture buffer.
    /// </summary>
    public enum VideoCaptureMode
    {
        /// <summary>
        ///  Default value for invalid capture mode.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Capture mode that specifies writing buffers into file.
        /// </summary>
        File = 0,

        /// <summary>
        /// Capture mode that specifies streaming buffer to custom protocol.
        /// </summary>
        Stream = 1
    }
}
