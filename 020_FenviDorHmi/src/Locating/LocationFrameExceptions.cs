using System;
using Torvoto.Annotations;

namespace FenviDor.Locating
{
    /// <summary>
    /// Thrown by a locator that meets a frame it does not know at its place in the location.
    /// </summary>
    [Serializable]
    public class NotRecognizedLocationFrameException : Exception
    {
        public NotRecognizedLocationFrameException([CanBeNull] LocationFrame frame)
            : base(string.Format("The location frame '{0}' is not recognized.", frame))
        {
            Frame = frame;
        }

        [CanBeNull]
        public LocationFrame Frame { get; private set; }
    }

    /// <summary>
    /// Thrown by a locator when the location ends, or goes on, where the model does not allow it.
    /// </summary>
    [Serializable]
    public class NotExpectedLocationFrameException : Exception
    {
        public NotExpectedLocationFrameException(string message)
            : base(message)
        {
        }

        public NotExpectedLocationFrameException(Type expectedFrameType, object expectedFrame)
            : base(string.Format("A {0} '{1}' was expected here.", expectedFrameType.Name, expectedFrame))
        {
        }
    }

    /// <summary>
    /// Thrown when a location no longer leads to an object of the project (the object was removed or moved).
    /// </summary>
    [Serializable]
    public class LoactionInvalidException : Exception
    {
        public LoactionInvalidException([CanBeNull] Location location)
            : base(string.Format("The location '{0}' is not valid.", location))
        {
            Location = location;
        }

        [CanBeNull]
        public Location Location { get; private set; }
    }
}
