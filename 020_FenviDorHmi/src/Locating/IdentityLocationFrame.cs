using System;
using Torvoto.Annotations;

namespace FenviDor.Locating
{
    /// <summary>
    /// A step named by a fixed text, such as a property or a table of a model. Two frames are equal
    /// when they are of the same type and have the same Id.
    /// </summary>
    [Serializable]
    public class IdentityLocationFrame : LocationFrame, IEquatable<IdentityLocationFrame>
    {
        public IdentityLocationFrame([NotNull] string id)
        {
            if (id == null)
                throw new ArgumentNullException("id");
            Id = id;
        }

        [NotNull]
        public string Id { get; private set; }

        public override LocationFrame Clone()
        {
            return new IdentityLocationFrame(Id);
        }

        public override string GetDescription()
        {
            return Id;
        }

        /// <summary>
        /// Type name and id, for example "IdentityLocationFrame:Windows".
        /// </summary>
        public override string ToString()
        {
            return GetType().Name + ":" + Id;
        }

        public bool Equals(IdentityLocationFrame other)
        {
            if ((object)other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return other.GetType() == GetType() && string.Equals(Id, other.Id);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IdentityLocationFrame);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (GetType().GetHashCode() * 397) ^ Id.GetHashCode();
            }
        }

        public static bool operator ==(IdentityLocationFrame left, IdentityLocationFrame right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(IdentityLocationFrame left, IdentityLocationFrame right)
        {
            return !Equals(left, right);
        }
    }
}
