/*
 * An immutable location frame that identifies a window by id, type and name, so that a path can be
 * rebuilt and compared later.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Window;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Window
{
    public class WindowLocationFrame : LocationFrame,IEquatable<WindowLocationFrame>
    {
        public WindowLocationFrame(System.Guid windowId, WindowType windowType, [NotNull]string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            // The window id is validated by IdentifierConstraint.Windows before any field is set.
            IdentifierConstraint.Windows.CheckIdArgument(windowId, "windowId");
            WindowId = windowId;
            WindowType = windowType;
            Name = name;
        }

        public Guid WindowId { get; private set; }

        public WindowType WindowType { get; private set; }

        public String Name { get; private set; }

        public override LocationFrame Clone()
        {
            return new WindowLocationFrame(WindowId,WindowType,Name);
        }

        public override string GetDescription()
        {
            return Name;
        }

        public override string ToString()
        {
            // Shows the id and type only; GetDescription is the place where the name is used.
            return GetType().Name + ":" + WindowId + ":" + WindowType;
        }

        public bool Equals(WindowLocationFrame other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Frames are equal only when id, window type and name all match; the name comparison
            // is ordinal and case-sensitive.
            return WindowId.Equals(other.WindowId) && WindowType == other.WindowType && string.Equals(Name, other.Name);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // A subclass instance never equals a base WindowLocationFrame, even with the same
            // fields.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((WindowLocationFrame) obj);
        }

        /// <summary>
        /// Mixes the same three fields as Equals with multiplier 397 and unchecked overflow; the
        /// non-null Name guaranteed by the constructor keeps this from throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = WindowId.GetHashCode();
                hashCode = (hashCode*397) ^ (int) WindowType;
                hashCode = (hashCode*397) ^ Name.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Static object.Equals treats two nulls as equal and one null as unequal, then calls the
        /// Equals override.
        /// </summary>
        public static bool operator ==(WindowLocationFrame left, WindowLocationFrame right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(WindowLocationFrame left, WindowLocationFrame right)
        {
            return !Equals(left, right);
        }
    }
}
