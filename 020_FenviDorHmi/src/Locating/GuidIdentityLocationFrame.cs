using System;

namespace FenviDor.Locating
{
    /// <summary>
    /// A step that names one object by its Guid, such as a macro or an alarm item. Two frames are
    /// equal when they are of the same type and have the same Id.
    /// </summary>
    [Serializable]
    public class GuidIdentityLocationFrame : LocationFrame, IEquatable<GuidIdentityLocationFrame>
    {
        public GuidIdentityLocationFrame(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; private set; }

        public override LocationFrame Clone()
        {
            return new GuidIdentityLocationFrame(Id);
        }

        public override string ToString()
        {
            return GetType().Name + ":" + Id;
        }

        public bool Equals(GuidIdentityLocationFrame other)
        {
            if ((object)other == null)
                return false;
            return other.GetType() == GetType() && Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as GuidIdentityLocationFrame);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (GetType().GetHashCode() * 397) ^ Id.GetHashCode();
            }
        }

        public static bool operator ==(GuidIdentityLocationFrame left, GuidIdentityLocationFrame right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(GuidIdentityLocationFrame left, GuidIdentityLocationFrame right)
        {
            return !Equals(left, right);
        }
    }

    /// <summary>
    /// A Guid step that keeps the object's name for display; the name takes no part in equality.
    /// </summary>
    [Serializable]
    public class GuidWithNameIdentityLocationFrame : GuidIdentityLocationFrame
    {
        public GuidWithNameIdentityLocationFrame(Guid id, string name)
            : base(id)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            Name = name;
        }

        public string Name { get; private set; }

        public override LocationFrame Clone()
        {
            return new GuidWithNameIdentityLocationFrame(Id, Name);
        }

        public override string GetDescription()
        {
            return Name;
        }
    }
}
