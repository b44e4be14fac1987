using UnityEngine;

namespace Chronos
{
    /// <summary>
    /// Describes a severity level represented by various colors.
    /// </summary>
    public enum Severity
    {
        /// <summary>
        /// Ignore is value zero and is therefore the default for an unset Severity.
        /// </summary>
        Ignore,
        Warn,
        Error
    }
    /// <summary>
    /// Represents a callback to invoke in forward mode only.
    /// </summary>
    public delegate void ForwardOnlyAction();
    /// <summary>
    /// Represents a forward-mode action returning a result.
    /// </summary>
    /// <typeparam name="T">The type of the action result.</typeparam>
    public delegate T ForwardAction<T>();
    /// <summary>
    /// Represents a backward-mode action handling a transferable result.
    /// </summary>
    /// <typeparam name="T">The type of the transferable.</typeparam>
    public delegate void BackwardAction<T>(T transfer);

    /// <summary>
    /// Describes a component owned by a timeline.
    /// </summary>
    public interface IComponentTimeline
    {

        void Start();

        void Update();

        void FixedUpdate();

        void AdjustProperties();
    }

    /// <summary>
    /// T is constrained to Component, so only Unity components can be cached.
    /// </summary>
    public interface IComponentTimeline<T> : IComponentTimeline where T : Component
    {

        /// <summary>
        /// Only a getter is required here; an implementing class may still add a setter.
        /// </summary>
        T component
        {
            get;
        }

        bool Cache(T source);

    }

    /// <summary>
    /// Describes a state recorder that can be optionally triggered upon starting timeline recording.
    /// </summary>
    public interface IRecorder
    {
        /// <summary>
        /// Reset the state of this state tracker.
        /// </summary>
        void Reset();

        /// <summary>
        /// Returns an estimate of how much memory the state needs.
        /// </summary>
        int EstimateMemoryUsage();
    }
}
