namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Video quality level allows to specify target quality of captured video.
    /// </summary>
    public enum VideoQualityLevel
    {
        /// <summary>
        /// Default value for unknown/invalid quality level.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Quality level for SD recordings.
        /// </summary>
        SD = 0,

        /// <summary>
        /// Quality level for HD recordings.
        /// </summary>
        HD = 1,

        /// <summary>
        /// Quality level for XHD recordings.
        /// </summary>
        XHD = 2,

        /// <summary>
        /// Quality level for FullHD recordings.
        /// </summary>
        FullHD = 3
    }
}
