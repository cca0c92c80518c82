namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Specifies from which source data should be fetched.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Indicates that the data should be fetched from cache if available,
        /// or from the server if the data is not cached or the cached data is stale.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Indicates that the data should be fetched from the server.
        /// </summary>
        ReadNetworkOnly = 1,
    }
}
