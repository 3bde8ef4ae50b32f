/*
 * Wraps a non-null name string as a value object identifying a kind of graphic. Two instances
 * built from the same text compare equal and hash alike, so they work as dictionary keys. The
 * comparison is ordinal and case-sensitive. The operators go through object.Equals, so null on
 * either side gives a result without throwing. ToString returns the name.
 */
using System;
using Torvoto.Annotations;

namespace FenviDor.Hmi
{
    [Serializable]
    public class GraphicType : IEquatable<GraphicType>
    {
        [NotNull]
        public string Type { get; }
        
        /// <summary>
        /// A null name is rejected; an empty string is accepted and behaves like any other name.
        /// </summary>
        public GraphicType([NotNull] string type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            Type = type;
        }

        public bool Equals(GraphicType other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return string.Equals(Type, other.Type);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // This overload requires the exact same runtime type, so an instance of a derived
            // class never equals a GraphicType here, even with the same name.
            if (obj.GetType() != this.GetType())
                return false;

            return Equals((GraphicType)obj);
        }

        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }

        /// <summary>
        /// object.Equals returns true for the same reference or two nulls and false if only one
        /// side is null. Otherwise it calls the virtual Equals(object) above.
        /// </summary>
        public static bool operator ==(GraphicType left, GraphicType right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(GraphicType left, GraphicType right)
        {
            return !Equals(left, right);
        }

        public override string ToString()
        {
            return Type;
        }
    }
}
