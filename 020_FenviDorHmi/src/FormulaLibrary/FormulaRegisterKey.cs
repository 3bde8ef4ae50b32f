using Torvoto.Annotations;
using System;
using System.Collections.Generic;
using Torvoto.Core.Extensions;

namespace FenviDor.Hmi.FormulaLibrary
{
    /// <summary>
    /// Value key for a formula register, made of device id and register id; it is safe to use as a
    /// dictionary key.
    /// </summary>
    public class FormulaRegisterKey : IEquatable<FormulaRegisterKey>
    {
        /// <summary>
        /// NotNull on a Guid or uint has no effect, because value types can never be null.
        /// </summary>
        [NotNull]
        public Guid DeviceId
        {
            get;
            private set;
        }

        [NotNull]
        public uint RegisterId
        {
            get;
            private set;
        }

        /// <summary>
        /// Both parts are fixed once built, because the setters are private; this keeps the hash
        /// stable while the key sits in a dictionary.
        /// </summary>
        public FormulaRegisterKey(Guid deviceId, uint registerId)
        {
            DeviceId = deviceId;
            RegisterId = registerId;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Only another FormulaRegisterKey can be equal; the default comparer then calls the
            // typed Equals.
            return obj is FormulaRegisterKey && EqualityComparer<FormulaRegisterKey>.Default.Equals(this, (FormulaRegisterKey)obj);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(FormulaRegisterKey other)
        {
            // Null is never equal; otherwise both ids must match.
            return !ReferenceEquals(other, null) && Equals(DeviceId, other.DeviceId) && RegisterId == other.RegisterId;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses the same two fields as Equals, so equal keys get equal hashes.
            return HashCodeHelper.Concat(DeviceId.GetHashCode(), RegisterId.GetHashCode());
        }
    }
}
