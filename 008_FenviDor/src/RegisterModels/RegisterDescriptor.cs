/*
 * Holds one register address description as plain mutable state, with no validation or cross-field
 * checks. Its values are read through getter methods or auto-properties and written through Set
 * methods. The class is marked serializable, so all its fields, including the nullable struct
 * ones, go with a serialized instance. RegisterDescriptorComparer compares sixteen of these
 * values. The label, hidden, priority and visible values stay outside its equality and hash, so
 * descriptors that differ only there count as equal.
 */
using System;
using IAddressInfo = AddressInfos.IAddressInfo;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;

namespace RegisterModels
{
    [Serializable]
    internal class RegisterDescriptor : IAddressInfo
    {
        private Guid targetId;
        /// <summary>
        /// Null means not set. The comparer treats two unset values as equal, and a null Nullable
        /// hashes to 0.
        /// </summary>
        private RegisterIdentity? registerIdentity;
        private FormulaRegisterKey? formulaRegisterKey;
        private SpeedType? speedType;
        private int bitOffset;
        private bool isBitAddress;
        private bool isReadOnly;
        /// <summary>
        /// This field is a uint, like deviceIndex, index and subIndex. The comparer casts these to
        /// int when hashing, so large values fold in as negative numbers.
        /// </summary>
        private uint wordOffset;
        private int length;
        /// <summary>
        /// Label() returns null until SetDisplayName stores a value, and nothing here substitutes a
        /// default.
        /// </summary>
        private string label;
        private uint deviceIndex;
        private uint index;
        private uint subIndex;
        private int decimals;
        private bool isSigned;
        private bool isHidden;
        private int priority;
        private bool isVisible;

        #region IAddressInfo Members

        /// <summary>
        /// AddressType and DataType are auto-properties rather than method pairs, but the comparer
        /// reads them alongside the method-backed values, and AddressType cast to int seeds the
        /// hash.
        /// </summary>
        public AddressType AddressType { get; set; }

        public Guid TargetId()
        {
            return targetId;
        }

        public void SetTargetId(Guid value)
        {
            targetId = value;
        }

        public RegisterIdentity? RegisterRef()
        {
            return registerIdentity;
        }

        public void SetRegisterIdentity(RegisterIdentity? value)
        {
            registerIdentity = value;
        }

        public FormulaRegisterKey? FormulaKey()
        {
            return formulaRegisterKey;
        }

        public void SetFormulaRegisterKey(FormulaRegisterKey? value)
        {
            formulaRegisterKey = value;
        }

        /// <summary>
        /// In the comparer, a null DataType equals another null through the lifted == operator and
        /// hashes to 0.
        /// </summary>
        public DataType? DataType { get; set; }

        public SpeedType? SpeedKind()
        {
            return speedType;
        }

        public void SetSpeedType(SpeedType? value)
        {
            speedType = value;
        }

        public int BitOffset()
        {
            return bitOffset;
        }

        public void SetPriority(int value)
        {
            bitOffset = value;
        }

        public bool IsBitAddress()
        {
            return isBitAddress;
        }

        public void SetIsEnabled(bool value)
        {
            isBitAddress = value;
        }

        public bool IsReadOnly()
        {
            return isReadOnly;
        }

        public void SetIsVisible(bool value)
        {
            isReadOnly = value;
        }

        public uint WordOffset()
        {
            return wordOffset;
        }

        public void SetOffset(uint value)
        {
            wordOffset = value;
        }

        public int Length()
        {
            return length;
        }

        public void SetLength(int value)
        {
            length = value;
        }

        public string Label()
        {
            return label;
        }

        public void SetDisplayName(string value)
        {
            label = value;
        }

        public uint DeviceIndex()
        {
            return deviceIndex;
        }

        public void SetBaseAddress(uint value)
        {
            deviceIndex = value;
        }

        public uint Index()
        {
            return index;
        }

        public void SetBitOffset(uint value)
        {
            index = value;
        }

        public uint SubIndex()
        {
            return subIndex;
        }

        public void SetScale(uint value)
        {
            subIndex = value;
        }

        public int Decimals()
        {
            return decimals;
        }

        public void SetDecimals(int value)
        {
            decimals = value;
        }

        public bool IsSigned()
        {
            return isSigned;
        }

        public void SetIsReadOnly(bool value)
        {
            isSigned = value;
        }

        public bool IsHidden()
        {
            return isHidden;
        }

        public void SetIsHidden(bool value)
        {
            isHidden = value;
        }

        /// <summary>
        /// Priority reads the value that SetWordCount stores, and IsVisible below reads what
        /// SetIsInverted stores. Neither value takes part in the comparer.
        /// </summary>
        public int Priority()
        {
            return priority;
        }

        public void SetWordCount(int value)
        {
            priority = value;
        }

        public bool IsVisible()
        {
            return isVisible;
        }

        public void SetIsInverted(bool value)
        {
            isVisible = value;
        }

        #endregion
    }
}
