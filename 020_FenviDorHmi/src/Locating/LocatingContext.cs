/*
 * Walks the frames of a Location in order, like a read-only queue, for an HMI project. A single
 * cursor is shared by every member: peeking reads the next unread frame without moving it, and
 * dequeuing also advances it.
 */
using Torvoto.Annotations;
using System;
using FenviDor.Hmi.Project;
using FenviDor.Locating;

namespace FenviDor.Hmi.Locating
{
    public class LocatingContext
    {
        public LocatingContext([NotNull] Location location, [NotNull] IHmiProject project)
        {
            if (location == null)
            {
                throw new ArgumentNullException("location");
            }
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }
            Location = location;
            Project = project;
        }

        [NotNull]
        public Location Location { get; }

        public IHmiProject Project { get; }

        /// <summary>
        /// Index of the last consumed frame; -1 means none, so the next frame is index 0. With
        /// three frames and two Dequeue calls it is 1, HasFrame is true (2 &lt; 3), and the third
        /// Dequeue returns frame 2.
        /// </summary>
        private int _currentIndex = -1;

        public bool HasFrame => (_currentIndex + 1) < Location.Frames.Count;

        [CanBeNull]
        public LocationFrame CurrentFrame
        {
            get
            {
                int nextFrameIndex = _currentIndex + 1;
                var frames = Location.Frames;
                // Returns null instead of throwing once every frame has been read.
                return frames.Count > 0 && frames.Count > nextFrameIndex ? frames[nextFrameIndex] : null;
            }
        }

        [NotNull]
        public LocationFrame Dequeue()
        {
            int nextFrameIndex = _currentIndex + 1;
            if (nextFrameIndex >= Location.Frames.Count)
            {
                throw new InvalidOperationException("has not frame.");
            }
            var frame = Location.Frames[nextFrameIndex];
            _currentIndex++;
            return frame;
        }

        [NotNull]
        public LocationFrame Peek()
        {
            int nextFrameIndex = _currentIndex + 1;
            if (nextFrameIndex >= Location.Frames.Count)
            {
                throw new InvalidOperationException("has not frame.");
            }
            return Location.Frames[nextFrameIndex];
        }

        /// <summary>
        /// Dequeue for a frame of a known kind; a frame of another kind is left in place and
        /// reported as not recognized.
        /// </summary>
        [NotNull]
        public T Dequeue<T>()
            where T : LocationFrame
        {
            // Peek<T> throws before the cursor moves, so a frame of the wrong kind stays available
            // to be read again.
            var frame = Peek<T>();
            _currentIndex++;
            return frame;
        }

        [NotNull]
        public T Peek<T>()
            where T : LocationFrame
        {
            var frame = Peek();
            var typed = frame as T;
            if (typed == null)
            {
                throw new NotRecognizedLocationFrameException(frame);
            }
            return typed;
        }

        /// <summary>
        /// Only the frame's kind is checked; when no frame remains, Peek throws
        /// InvalidOperationException rather than this returning false.
        /// </summary>
        public bool TryPeek<T>()
            where T : LocationFrame
        {
            return Peek() is T;
        }
    }
}
