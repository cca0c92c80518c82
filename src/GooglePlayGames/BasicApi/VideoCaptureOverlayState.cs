namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Capture state describes current lifecycle stage of video capture overlay.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        /// <summary>
        /// Default state value that means capture overlay was not properly initialized.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// This state is set when video capture overlay appered on screen.
        /// </summary>
        Shown = 1,

        /// <summary>
        /// This state was set when capture has started.
        /// </summary>
        Started = 2,

        /// <summary>
        /// This state is set when video capture stopped but still alive.
        /// </summary>
        Stopped = 3,

        /// <summary>
        /// This state set when video capture overlay was hidden/destroyed, thus capture session was finished.
        /// </summary>
        Dismissed = 4
    }
}
