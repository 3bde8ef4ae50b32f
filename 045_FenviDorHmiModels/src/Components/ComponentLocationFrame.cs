/*
 * Identifies a component within a location path by its GUID id and its name. Equality, hashing and
 * the == and != operators compare both fields. ToString shows only the type and the id, and
 * GetDescription shows only the name.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;


namespace FenviDor.Hmi.Models.Components
{
    public class ComponentLocationFrame : LocationFrame, IEquatable<ComponentLocationFrame>
    {
        /// <summary>
        /// The name is checked for null before IdentifierConstraint.Component checks the id, so
        /// when both are bad, the name is the one reported.
        /// </summary>
        public ComponentLocationFrame(Guid componentId, [NotNull]string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            IdentifierConstraint.Component.CheckIdArgument(componentId, "componentId");

            ComponentId = componentId;
            Name = name;
        }
        
        public Guid ComponentId { get; }

        [NotNull]
        public string Name { get; }

        public override LocationFrame Clone()
        {
            return new ComponentLocationFrame(ComponentId, Name);
        }

        public override string GetDescription()
        {
            return Name;
        }

        public override string ToString()
        {
            return GetType().Name + ":" + ComponentId;
        }

        #region IEquatable<ComponentLocationFrame>

        public bool Equals(ComponentLocationFrame other)
        {
            if ((object)other == null)
                return false;
            if ((object)this == (object)other)
                return true;

            return ComponentId.Equals(other.ComponentId) && string.Equals(Name, other.Name);
        }

        /// <summary>
        /// Since obj is typed object, this == obj compares references. The exact runtime-type test
        /// makes an instance unequal to any subclass instance, even one with the same id and name.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (this == obj)
                return true;
            if (obj.GetType() != GetType())
                return false;

            return Equals((ComponentLocationFrame) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Name cannot be null here because the constructor rejects null. The unchecked
                // block lets the multiplication by 397 wrap around instead of throwing.
                return (ComponentId.GetHashCode()*397) ^ Name.GetHashCode();
            }
        }

        /// <summary>
        /// Equals(left, right) is the static object.Equals, which handles null on either side and
        /// then calls the virtual Equals(object).
        /// </summary>
        public static bool operator ==(ComponentLocationFrame left, ComponentLocationFrame right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ComponentLocationFrame left, ComponentLocationFrame right)
        {
            return !Equals(left, right);
        }

        #endregion IEquatable<ComponentLocationFrame>
    }
}
