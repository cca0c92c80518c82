namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Where popups should be located on the screen.
    /// </summary>
    public enum Gravity
    {
        /// <summary>
        /// Popup should be placed at top of the screen.
        /// </summary>
        TOP = 48,

        /// <summary>
        /// Popup should be placed at bottom of the screen.
        /// </summary>
        BOTTOM = 80,

        /// <summary>
        /// Popup should be placed on the left of the screen.
        /// </summary>
        LEFT = 3,

        /// <summary>
        /// Popup should be placed on the right of the screen.
        /// </summary>
        RIGHT = 5,

        /// <summary>
        /// Popup should be place center horizontally in the parent.
        /// </summary>
        CENTER_HORIZONTAL = 1,
    }
}
