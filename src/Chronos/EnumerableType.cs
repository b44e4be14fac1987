namespace Chronos
{
    /// <summary>
    /// The different transformation modes a timeline can have.
    /// </summary>
    public enum TimelineMode
    {
        /// <summary>
        /// Make the object behave as if it belonged to a local timeline (no effect).
        /// </summary>
        Local,
        /// <summary>
        /// The object will behave as if it belonged to the global timeline, ignoring the parent clock.
        /// </summary>
        Global
    }
    /// <summary>
    /// Represents an area clock transfer mode.
    /// </summary>
    public enum AreaClockMode
    {
        /// <summary>
        /// The timeline will adjust its time scale instantly.
        /// </summary>
        Instant,
        /// <summary>
        /// The timeline will adjust its time scale proportionally to the distance between itself and the closest edge of the area.
        /// </summary>
        PointToEdge,
        /// <summary>
        /// The timeline will adjust its time scale proportionally to the distance between itself and the area entry point.
        /// </summary>
        DistanceFromEntry
    }
    /// <summary>
    ///Represents a clock speed state.
    /// </summary>
    public enum TimeState
    {
        /// <summary>
        /// Accelerated is value zero, so an unset TimeState defaults to it, not Normal.
        /// </summary>
        Accelerated,
        Normal,
        Slowed,
        Paused,
        /// <summary>
        /// Reversed is value 4, and reordering members changes any integer values already stored.
        /// </summary>
        Reversed
    }
    /// <summary>
    /// Represents a clock blending mode.
    /// </summary>
    public enum ClockBlend
    {
        /// <summary>
        /// Multiplicative is value zero, so an unset ClockBlend defaults to it.
        /// </summary>
        Multiplicative,
        Additive
    }
}
