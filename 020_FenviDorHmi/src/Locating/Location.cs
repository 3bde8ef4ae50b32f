using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torvoto.Annotations;

namespace FenviDor.Locating
{
    /// <summary>
    /// The path to an object of a project, read from its root frame (see RootLocationTable) down to
    /// the object. A location is not changed once made: AppendNew returns a longer copy, so a parent
    /// location can be shared by all its children. A location may instead name a file (fileLocation).
    /// </summary>
    [Serializable]
    public class Location : IEquatable<Location>
    {
        private readonly LocationFrame[] _frames;

        public Location()
            : this(new LocationFrame[0])
        {
        }

        private Location(LocationFrame[] frames)
        {
            _frames = frames;
            Frames = new ReadOnlyCollection<LocationFrame>(_frames);
        }

        /// <summary>
        /// The frames from the root down.
        /// </summary>
        [NotNull]
        public IList<LocationFrame> Frames { get; private set; }

        /// <summary>
        /// True when the location names at least one frame (a file location names none).
        /// </summary>
        public bool HasFrames
        {
            get { return _frames.Length > 0; }
        }

        /// <summary>
        /// A file to show instead of a place in the project (for errors that belong to a file).
        /// </summary>
        public string fileLocation;

        /// <summary>
        /// A new location made of these frames and one more at the end.
        /// </summary>
        [NotNull]
        public Location AppendNew([NotNull] LocationFrame frame)
        {
            if (frame == null)
                throw new ArgumentNullException("frame");
            var frames = new LocationFrame[_frames.Length + 1];
            Array.Copy(_frames, frames, _frames.Length);
            frames[_frames.Length] = frame;
            return new Location(frames) { fileLocation = fileLocation };
        }

        /// <summary>
        /// The text put between the descriptions of two frames.
        /// </summary>
        public static string GetDescriptionHyphen()
        {
            return " - ";
        }

        /// <summary>
        /// The frames' descriptions from the root down, joined by GetDescriptionHyphen; a file
        /// location is described by its path.
        /// </summary>
        public string GetDescription()
        {
            if (_frames.Length == 0 && !string.IsNullOrEmpty(fileLocation))
                return fileLocation;
            return string.Join(GetDescriptionHyphen(), _frames.Select(f => f.GetDescription()));
        }

        public override string ToString()
        {
            return string.Join("/", _frames.Select(f => f.ToString()));
        }

        public bool Equals(Location other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return string.Equals(fileLocation, other.fileLocation) && _frames.SequenceEqual(other._frames);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Location);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = fileLocation == null ? 0 : fileLocation.GetHashCode();
                foreach (var frame in _frames)
                    hash = (hash * 397) ^ frame.GetHashCode();
                return hash;
            }
        }
    }
}
