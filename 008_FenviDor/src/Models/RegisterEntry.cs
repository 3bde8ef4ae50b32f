/*
 * Holds the data of one register entry in private fields, each exposed through a getter and setter
 * pair, with AddressType and DataType as properties, and implements AddressHandle so
 * RegisterEntryComparer can read it. Setters store values exactly as given, with no range checks,
 * null checks or change notification, so any int, uint or null is accepted. Sixteen members take
 * part in the comparer's equality and hash, while label, isDefault, priority and isVisible do not,
 * so two entries differing only in those count as equal. Changing a compared member while the
 * entry sits in a hash collection keyed by that comparer changes its hash and can make it
 * unfindable. Serializable lets formatters that honor it persist all of these fields.
 */
namespace Models
{
    using System;
    using System.Runtime.CompilerServices;

    [Serializable]
    internal class RegisterEntry : ItemSources.AddressHandle
    {
        /// <summary>
        /// The first member the comparer checks; its int value seeds the hash.
        /// </summary>
        private FenviDor.Hmi.Address.AddressType addressType;

        /// <summary>
        /// Compared and hashed by the comparer; reached only through the GetIdentifier and
        /// SetIdentifier methods, not a property.
        /// </summary>
        private Guid identifier;

        public FenviDor.Hmi.Address.AddressType AddressType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return addressType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                addressType = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Guid GetIdentifier()
        {
            return identifier;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetIdentifier(Guid a)
        {
            identifier = a;
        }

        /// <summary>
        /// Null means no register identity; two entries both null here are equal on this member and
        /// it hashes to 0.
        /// </summary>
        private FenviDor.Hmi.Device.Configuration.RegisterIdentity? registerIdentity;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FenviDor.Hmi.Device.Configuration.RegisterIdentity? GetRegisterIdentity()
        {
            return registerIdentity;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetRegisterIdentity(FenviDor.Hmi.Device.Configuration.RegisterIdentity? a)
        {
            registerIdentity = a;
        }

        /// <summary>
        /// Follows the same null rule as the register identity: null on both sides matches, and
        /// null hashes to 0.
        /// </summary>
        private FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey? formulaKey;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey? GetFormulaKey()
        {
            return formulaKey;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetFormulaKey(FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey? a)
        {
            formulaKey = a;
        }

        /// <summary>
        /// Backing field of the nullable DataType property, which the comparer compares with the
        /// lifted != operator.
        /// </summary>
        private FenviDor.Hmi.DataType? dataType;

        public FenviDor.Hmi.DataType? DataType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return dataType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                dataType = value;
            }
        }

        /// <summary>
        /// Nullable; null against a set speed type makes two entries unequal.
        /// </summary>
        private FenviDor.Hmi.Address.SpeedType? speedType;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FenviDor.Hmi.Address.SpeedType? GetSpeedType()
        {
            return speedType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSpeedType(FenviDor.Hmi.Address.SpeedType? a)
        {
            speedType = a;
        }

        /// <summary>
        /// Compared and hashed, so two entries differing only in sort order are not equal.
        /// </summary>
        private int sortOrder;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetSortOrder()
        {
            return sortOrder;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSortOrder(int a)
        {
            sortOrder = a;
        }

        /// <summary>
        /// Compared and hashed by the comparer.
        /// </summary>
        private bool isReadOnly;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetIsReadOnly()
        {
            return isReadOnly;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetIsReadOnly(bool a)
        {
            isReadOnly = a;
        }

        /// <summary>
        /// Compared and hashed by the comparer, unlike isVisible further down.
        /// </summary>
        private bool isHidden;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetIsHidden()
        {
            return isHidden;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetIsHidden(bool a)
        {
            isHidden = a;
        }

        /// <summary>
        /// Cast to int in the hash, so values above int.MaxValue contribute negative numbers.
        /// </summary>
        private uint flags;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetFlags()
        {
            return flags;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetFlags(uint a)
        {
            flags = a;
        }

        /// <summary>
        /// Signed, and the setter accepts negative values; compared and hashed as given.
        /// </summary>
        private int offset;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetOffset()
        {
            return offset;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetOffset(int a)
        {
            offset = a;
        }

        /// <summary>
        /// Not read by the comparer, so entries with different labels can still be equal; null
        /// until set.
        /// </summary>
        private string label;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetLabel()
        {
            return label;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetLabel(string a)
        {
            label = a;
        }

        /// <summary>
        /// Compared, and cast to int in the hash like the other uint members.
        /// </summary>
        private uint size;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetSize()
        {
            return size;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetSize(uint a)
        {
            size = a;
        }

        /// <summary>
        /// Compared, and cast to int in the hash.
        /// </summary>
        private uint stride;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetStride()
        {
            return stride;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetStride(uint a)
        {
            stride = a;
        }

        /// <summary>
        /// Compared, and cast to int in the hash.
        /// </summary>
        private uint ordinal;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint GetOrdinal()
        {
            return ordinal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetOrdinal(uint a)
        {
            ordinal = a;
        }

        /// <summary>
        /// Signed; mixed into the hash without a cast.
        /// </summary>
        private int channel;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetChannel()
        {
            return channel;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetChannel(int a)
        {
            channel = a;
        }

        /// <summary>
        /// The last member the comparer checks and hashes.
        /// </summary>
        private bool isLocked;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetIsLocked()
        {
            return isLocked;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetIsLocked(bool a)
        {
            isLocked = a;
        }

        /// <summary>
        /// Not read by the comparer.
        /// </summary>
        private bool isDefault;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetIsDefault()
        {
            return isDefault;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetIsDefault(bool a)
        {
            isDefault = a;
        }

        /// <summary>
        /// Not read by the comparer, so entries differing only in priority compare equal.
        /// </summary>
        private int priority;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetPriority()
        {
            return priority;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetPriority(int a)
        {
            priority = a;
        }

        /// <summary>
        /// Not read by the comparer.
        /// </summary>
        private bool isVisible;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetIsVisible()
        {
            return isVisible;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetIsVisible(bool a)
        {
            isVisible = a;
        }
    }
}
