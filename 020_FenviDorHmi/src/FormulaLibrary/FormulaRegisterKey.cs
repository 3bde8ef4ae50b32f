using Torvoto.Annotations;
using System;
using System.Collections.Generic;
using Torvoto.Core.Extensions;

namespace FenviDor.Hmi.FormulaLibrary
{
    /// <summary>
    /// Value key for a formula register, made of formula id and register type; it is safe to use as a
    /// dictionary key.
    /// </summary>
    [Serializable]
    public struct FormulaRegisterKey : IEquatable<FormulaRegisterKey>
    {
        /// <summary>
        /// NotNull on a Guid or an enum has no effect, because value types can never be null.
        /// </summary>
        [NotNull]
        public Guid Id
        {
            get;
            private set;
        }

        [NotNull]
        public FormulaRegisterType RegisterType
        {
            get;
            private set;
        }

        /// <summary>
        /// Both parts are fixed once built, because the setters are private; this keeps the hash
        /// stable while the key sits in a dictionary.
        /// </summary>
        public FormulaRegisterKey(Guid id, FormulaRegisterType registerType)
        {
            Id = id;
            RegisterType = registerType;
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
            // Both the formula id and the register type must match.
            return Equals(Id, other.Id) && RegisterType == other.RegisterType;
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
            return HashCodeHelper.Concat(Id.GetHashCode(), RegisterType.GetHashCode());
        }

        public static bool operator ==(FormulaRegisterKey left, FormulaRegisterKey right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(FormulaRegisterKey left, FormulaRegisterKey right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// The register's name for a recipe of that name: its kind's prefix before the recipe's name, as the recipe's
        /// registers name themselves (036's MutableFormulaRegister).
        /// </summary>
        public string GetFormulaRegisterName(string formulaName)
        {
            switch (RegisterType)
            {
                case FormulaRegisterType.Bit:
                    return "RPB_" + formulaName;
                case FormulaRegisterType.Word:
                    return "RPW_" + formulaName;
                case FormulaRegisterType.BitIndex:
                    return "RPBI_" + formulaName;
                case FormulaRegisterType.Index:
                    return "RPI_" + formulaName;
                case FormulaRegisterType.WordIndex:
                    return "RPWI_" + formulaName;
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("RegisterType", (int)RegisterType, typeof(FormulaRegisterType));
            }
        }
    }
}
