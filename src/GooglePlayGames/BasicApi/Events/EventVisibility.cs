namespace GooglePlayGames.BasicApi.Events
{
#pragma warning disable 1591

    /// <summary>
    /// Visibility setting of the event.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// The event should not be shown to the player.
        /// </summary>
        Hidden  = 1,

        /// <summary>
        /// The event should be shown to the player.
        /// </summary>
        Revealed = 2
    }

#pragma warning restore 1591
}
