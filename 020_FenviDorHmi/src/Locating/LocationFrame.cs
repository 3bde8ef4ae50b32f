using System;

namespace FenviDor.Locating
{
    /// <summary>
    /// One step of a <see cref="Location"/>: a tab, a named part, an index or an object id. Frames are
    /// immutable and compare by value, so a frame from a location table matches a frame rebuilt
    /// from a search or check result.
    /// </summary>
    [Serializable]
    public abstract class LocationFrame
    {
        public abstract LocationFrame Clone();

        /// <summary>
        /// The text shown for this step, joined with the other steps by Location.GetDescription.
        /// </summary>
        public virtual string GetDescription()
        {
            return ToString();
        }

        /// <summary>
        /// Static object.Equals handles null on either side before calling the virtual Equals.
        /// </summary>
        public static bool operator ==(LocationFrame left, LocationFrame right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(LocationFrame left, LocationFrame right)
        {
            return !Equals(left, right);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
