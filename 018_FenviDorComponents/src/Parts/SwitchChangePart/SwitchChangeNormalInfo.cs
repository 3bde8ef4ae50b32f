/*
 * Holds the normal-mode settings of a switch-change part: whether switching works on a bit or a
 * word, four child addresses (read and write, for bit and for word), and tab-order and key-mapping
 * options. Instances come only from CreateAsChild or FetchAsChild through the CSLA data portal.
 * Both paths fill all four addresses and then call Init, which attaches handlers that keep the
 * DataType of each read/write pair equal. SwitchChangeType and IsReadAndWriteAddressDifferent
 * decide which addresses count, and IsPropertyEffective, InitializeReferenceRelations and IsValid
 * all apply that same rule. Save writes the state back into a SwitchChangeNormalInfoDto in the
 * shape Child_Fetch reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Csla;
using Csla.Core;
using Csla.Rules;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart.Normal;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Reference;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    /// <summary>
    /// Marked serializable. After deserialization, OnDeserialized calls Init again so the restored
    /// address objects carry the DataType handlers.
    /// </summary>
    [Serializable]
    public class SwitchChangeNormalInfo : XmlModelBase<SwitchChangeNormalInfo>, ISwitchChangeNormalModel
    {
        /// <summary>
        /// Identifies the SwitchChangeType property.
        /// </summary>
        public static readonly PropertyInfo<SwitchChangeType> SwitchChangeTypeProperty = RegisterProperty<SwitchChangeType>(c => c.SwitchChangeType);
        /// <summary>
        /// 是否按开关切换方式.
        /// </summary>
        public SwitchChangeType SwitchChangeType
        {
            get { return GetProperty<SwitchChangeType>(SwitchChangeTypeProperty); }
            set { SetProperty(SwitchChangeTypeProperty, value); }
        }
        /// <summary>
        /// Identifies the IsReadAndWriteAddressDifferent property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsReadAndWriteAddressDifferentProperty = RegisterProperty<bool>(c => c.IsReadAndWriteAddressDifferent);
        /// <summary>
        /// 读写地址是否不同.
        /// </summary>
        public bool IsReadAndWriteAddressDifferent
        {
            get { return GetProperty<bool>(IsReadAndWriteAddressDifferentProperty); }
            set { SetProperty(IsReadAndWriteAddressDifferentProperty, value); }
        }

        /// <summary>
        /// Identifies the ReadWordAddress property.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ReadWordAddressProperty = RegisterProperty<AddressInfo>(c => c.ReadWordAddress, RelationshipTypes.Child);
        /// <summary>
        /// 读字地址.
        /// </summary>
        public AddressInfo ReadWordAddress
        {
            get { return GetProperty(ReadWordAddressProperty); }
            // The setter is private, so only creation and fetch replace an address; other code
            // edits the existing AddressInfo in place, which keeps it the instance Init subscribed
            // to.
            private set { SetProperty(ReadWordAddressProperty, value); }
        }

        /// <summary>
        /// Identifies the WriteWordAddress property.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> WriteWordAddressProperty = RegisterProperty<AddressInfo>(c => c.WriteWordAddress, RelationshipTypes.Child);
        /// <summary>
        /// 写字地址.
        /// </summary>
        public AddressInfo WriteWordAddress
        {
            get { return GetProperty(WriteWordAddressProperty); }
            private set { SetProperty(WriteWordAddressProperty, value); }
        }

        /// <summary>
        /// Identifies the ReadBitAddress property.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ReadBitAddressProperty = RegisterProperty<AddressInfo>(c => c.ReadBitAddress, RelationshipTypes.Child);
        /// <summary>
        /// 读位地址.
        /// </summary>
        public AddressInfo ReadBitAddress
        {
            get { return GetProperty(ReadBitAddressProperty); }
            private set { SetProperty(ReadBitAddressProperty, value); }
        }

        /// <summary>
        /// Identifies the WriteBitAddress property.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> WriteBitAddressProperty = RegisterProperty<AddressInfo>(c => c.WriteBitAddress, RelationshipTypes.Child);
        /// <summary>
        /// 写位地址.
        /// </summary>
        public AddressInfo WriteBitAddress
        {
            get { return GetProperty(WriteBitAddressProperty); }
            private set { SetProperty(WriteBitAddressProperty, value); }
        }

        /// <summary>
        /// Identifies the TabOrderIsEnabled property.
        /// </summary>
        public static readonly PropertyInfo<bool> TabOrderIsEnabledProperty = RegisterProperty<bool>(c => c.TabOrderIsEnabled);
        /// <summary>
        /// Tab顺序是否启用
        /// </summary>
        public bool TabOrderIsEnabled
        {
            get { return GetProperty<bool>(TabOrderIsEnabledProperty); }
            set { SetProperty(TabOrderIsEnabledProperty, value); }
        }
        /// <summary>
        /// Identifies the TabOrder property.
        /// </summary>
        public static readonly PropertyInfo<int> TabOrderProperty = RegisterProperty<int>(c => c.TabOrder);
        /// <summary>
        /// TAB顺序（显示的顺序）
        /// </summary>
        public int TabOrder
        {
            get { return GetProperty(TabOrderProperty); }
            set { SetProperty(TabOrderProperty, value); }
        }
        /// <summary>
        /// Identifies the MapkeyIsEnabled property.
        /// </summary>
        public static readonly PropertyInfo<bool> MapkeyIsEnabledProperty = RegisterProperty<bool>(c => c.MapkeyIsEnabled);
        /// <summary>
        /// 映射键是否启用
        /// </summary>
        public bool MapkeyIsEnabled
        {
            get { return GetProperty(MapkeyIsEnabledProperty); }
            set { SetProperty(MapkeyIsEnabledProperty, value); }
        }
        /// <summary>
        /// Identifies the Mapkey property.
        /// </summary>
        public static readonly PropertyInfo<int> MapkeyProperty = RegisterProperty<int>(c => c.Mapkey);
        /// <summary>
        /// 映射键(  映射到H630上的按键)
        /// </summary>
        public int Mapkey
        {
            get { return GetProperty(MapkeyProperty); }
            set { SetProperty(MapkeyProperty, value); }
        }

        /// <summary>
        /// Private, so instances are made only through the data portal via CreateAsChild or
        /// FetchAsChild.
        /// </summary>
        private SwitchChangeNormalInfo()
        { }

        /// <summary>
        /// 创建SwitchChangeNormal对象，作为SwitchChange对象的子对象.
        /// </summary>
        /// <returns>SwitchChangeNormal对象.</returns>
        public static SwitchChangeNormalInfo CreateAsChild()
        {
            // The data portal builds the instance and runs Child_Create on it.
            return DataPortal.CreateChild<SwitchChangeNormalInfo>();
        }

        /// <summary>
        /// 重载基架函数以初始化实例数据
        /// </summary>
        protected override void Child_Create()
        {
            // Values are set with property checks bypassed, so the defaults below go in without
            // rule or authorization checks on each assignment.
            using (BypassPropertyChecks)
            {
                ReadWordAddress = AddressInfo.CreateAsChild();
                // Each address gets its type right after creation: both word addresses are Word
                // and both bit addresses are Bit, matching the defaults Child_Fetch uses for
                // absent addresses.
                ReadWordAddress.AddressType = Hmi.Address.AddressType.Word;
                WriteWordAddress = AddressInfo.CreateAsChild();
                WriteWordAddress.AddressType = Hmi.Address.AddressType.Word;

                ReadBitAddress = AddressInfo.CreateAsChild();
                ReadBitAddress.AddressType = Hmi.Address.AddressType.Bit;
                WriteBitAddress = AddressInfo.CreateAsChild();
                WriteBitAddress.AddressType = Hmi.Address.AddressType.Bit;

                // A new part starts with tab order 1 and map key 1; the two enable flags keep
                // their default of false.
                TabOrder = 1;
                Mapkey = 1;

                // Init must run after all four addresses exist, because it dereferences each of
                // them to attach a handler.
                Init();
            }
            // The base call runs after the using block, once the bypass has ended.
            base.Child_Create();
        }

        /// <summary>
        /// Called after the object has been fetched.
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();
            // Child_Fetch calls this explicitly at its end, so a fetched object gets its handlers
            // only after every address is loaded.
            Init();
        }

        /// <summary>
        /// Called by the server-side DataPortal after the object has been 
        /// deserialized.
        /// </summary>
        /// <param name="context">Serialization context object.</param>
        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            // Deserialization yields new address instances, so the DataType handlers are attached
            // to them here.
            Init();
        }

        private void Init()
        {
            // Each address gets its own handler, and each handler mirrors its address's DataType
            // onto the partner in the same read/write pair.
            ReadWordAddress.PropertyChanged += ReadWordAddress_PropertyChanged;
            WriteWordAddress.PropertyChanged += WriteWordAddress_PropertyChanged;
            ReadBitAddress.PropertyChanged += ReadBitAddress_PropertyChanged;
            WriteBitAddress.PropertyChanged += WriteBitAddress_PropertyChanged;
        }

        private void ReadWordAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only DataType changes are mirrored; other address edits such as the address value
            // itself leave the partner untouched.
            if (e.PropertyName == AddressInfo.DataTypeProperty.Name)
            {
                // For example, if ReadWordAddress.DataType changes, the write word address is
                // given the same value. Listeners of this object are then told WriteWordAddress
                // changed, even though the property still holds the same AddressInfo reference.
                WriteWordAddress.DataType = ReadWordAddress.DataType;
                OnPropertyChanged(WriteWordAddressProperty);
            }
        }

        private void WriteWordAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == AddressInfo.DataTypeProperty.Name)
            {
                // The mirror of the handler above: a DataType change on the write word address is
                // copied to the read word address.
                ReadWordAddress.DataType = WriteWordAddress.DataType;
                OnPropertyChanged(ReadWordAddressProperty);
            }
        }

        private void ReadBitAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == AddressInfo.DataTypeProperty.Name)
            {
                // Same pairing for bit addresses, read to write.
                WriteBitAddress.DataType = ReadBitAddress.DataType;
                OnPropertyChanged(WriteBitAddressProperty);
            }
        }

        private void WriteBitAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == AddressInfo.DataTypeProperty.Name)
            {
                // Same pairing for bit addresses, write to read.
                ReadBitAddress.DataType = WriteBitAddress.DataType;
                OnPropertyChanged(ReadBitAddressProperty);
            }
        }

        /// <summary> 
        /// Gets a value indicating whether this object's data is valid
        /// and can be saved.
        /// </summary> 
        public override bool IsValid
        {
            get
            {
                // Only the addresses in use are checked; a SwitchChangeType matching neither case
                // below leaves the address part true.
                var isValid = true;
                switch (SwitchChangeType)
                {
                    case Hmi.Components.Parts.SwitchChangePart.SwitchChangeType.Bit:
                        // Example: with Bit mode and IsReadAndWriteAddressDifferent false, only
                        // ReadBitAddress is checked, so an invalid WriteBitAddress or word address
                        // does not make the object invalid.
                        isValid = ReadBitAddress.IsValid;
                        if (IsReadAndWriteAddressDifferent)
                        {
                            isValid = isValid && WriteBitAddress.IsValid;
                        }
                        break;
                    case Hmi.Components.Parts.SwitchChangePart.SwitchChangeType.Word:
                        isValid = ReadWordAddress.IsValid;
                        if (IsReadAndWriteAddressDifferent)
                        {
                            isValid = isValid && WriteWordAddress.IsValid;
                        }
                        break;
                }

                // The four address properties are skipped here because the switch above already
                // decided which of them count; all other registered properties must be valid.
                foreach (var info in FieldManager.GetRegisteredProperties())
                {
                    if (info.Name != ReadBitAddressProperty.Name
                        && info.Name != WriteBitAddressProperty.Name
                        && info.Name != ReadWordAddressProperty.Name
                        && info.Name != WriteWordAddressProperty.Name)
                    {
                        var fieldData = FieldManager.GetFieldData(info);
                        // A field with no data has not been loaded or set, so it is skipped rather
                        // than counted as invalid.
                        if (fieldData != null)
                        {
                            isValid = isValid && ((ITrackStatus)fieldData).IsValid;
                        }
                    }
                }

                // The non-short-circuit & evaluates IsSelfValid even when isValid is already
                // false; the object's own rules and the child checks must both pass.
                return IsSelfValid & isValid;
            }
        }

        /// <summary>
        /// The four explicit interface members expose the addresses as IWritableAddress without
        /// letting the interface replace them.
        /// </summary>
        IWritableAddress ISwitchChangeNormalModel.ReadWordAddress
        {
            get { return ReadWordAddress; }
        }

        IWritableAddress ISwitchChangeNormalModel.WriteWordAddress
        {
            get { return WriteWordAddress; }
        }

        IWritableAddress ISwitchChangeNormalModel.ReadBitAddress
        {
            get { return ReadBitAddress; }
        }

        IWritableAddress ISwitchChangeNormalModel.WriteBitAddress
        {
            get { return WriteBitAddress; }
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // The read addresses depend only on SwitchChangeType, and the write addresses also
            // depend on IsReadAndWriteAddressDifferent. These are the same controlling properties
            // IsPropertyEffective tests for each address.
            referenceRelations.Add(new ReferenceRelationInfo(
                ReadBitAddressProperty,
                SwitchChangeTypeProperty,
                ReferenceTypes.Address));


            referenceRelations.Add(new ReferenceRelationInfo(
                ReadWordAddressProperty,
                SwitchChangeTypeProperty,
                ReferenceTypes.Address));


            referenceRelations.Add(new ReferenceRelationInfo(
                WriteBitAddressProperty,
                new IPropertyInfo[] { SwitchChangeTypeProperty, IsReadAndWriteAddressDifferentProperty },
                ReferenceTypes.Address));


            referenceRelations.Add(new ReferenceRelationInfo(
                WriteWordAddressProperty,
                new IPropertyInfo[] { SwitchChangeTypeProperty, IsReadAndWriteAddressDifferentProperty },
                ReferenceTypes.Address));
        }

        /// <summary>
        /// Determine property's validity considering other state, e.g. PropA.Visibility property may depend on
        /// a state of PropB, so we could not show or validate PropA until PropB is changed to specified state.
        /// </summary>
        /// <param name="property">The property of this object.</param>
        /// <returns>True if property is valid, False if not.</returns>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Truth table for the address properties. The read bit address counts in Bit mode and
            // the read word address in Word mode. A write address counts only in its own mode when
            // read and write addresses are different.
            if (property == ReadBitAddressProperty)
            {
                return SwitchChangeType == Hmi.Components.Parts.SwitchChangePart.SwitchChangeType.Bit;
            }
            if (property == ReadWordAddressProperty)
            {
                return SwitchChangeType == Hmi.Components.Parts.SwitchChangePart.SwitchChangeType.Word;
            }
            if (WriteBitAddressProperty == property)
            {
                return SwitchChangeType == Hmi.Components.Parts.SwitchChangePart.SwitchChangeType.Bit && IsReadAndWriteAddressDifferent;
            }
            if (WriteWordAddressProperty == property)
            {
                return SwitchChangeType == Hmi.Components.Parts.SwitchChangePart.SwitchChangeType.Word && IsReadAndWriteAddressDifferent;
            }
            // Every non-address property is left to the base class rule.
            return base.IsPropertyEffective(property);
        }

        #region [Data access]
        /// <summary>
        /// Factory method. Loads a <see cref="SwitchChangeNormalInfo"/> object from the given data.
        /// </summary>
        public static SwitchChangeNormalInfo FetchAsChild(SwitchChangeNormalInfoDto switchChangeNormalInfoDto)
        {
            // The data portal creates the instance and passes the DTO to Child_Fetch.
            return DataPortal.FetchChild<SwitchChangeNormalInfo>(switchChangeNormalInfoDto);
        }

        /// <summary>
        /// Loads a <see cref="SwitchChangeNormalInfo"/> object from the given data.
        /// </summary>
        /// <param name="switchChangeNormalInfoDto">The switch change data to be loaded.</param>
        [Obfuscation]
        private void Child_Fetch(SwitchChangeNormalInfoDto switchChangeNormalInfoDto)
        {
            // A null DTO throws at once, before any property is touched.
            if (switchChangeNormalInfoDto == null)
            {
                throw new ArgumentNullException("switchChangeNormalInfoDto");
            }
            using (BypassPropertyChecks)
            {
                // The stored switch type is converted with FromDto; Save uses ToDto for the
                // reverse.
                SwitchChangeType = switchChangeNormalInfoDto.SwitchChangeType.FromDto();
                IsReadAndWriteAddressDifferent = switchChangeNormalInfoDto.IsReadAndWriteAddressDifferent;

                // An address that is absent in the stored data is created with its default
                // type, as in Child_Create, so every address property is set.
                if (switchChangeNormalInfoDto.ReadWordAddress != null)
                {
                    ReadWordAddress = AddressInfo.FetchAsChild(switchChangeNormalInfoDto.ReadWordAddress);
                }
                else
                {
                    ReadWordAddress = AddressInfo.CreateAsChild();
                    ReadWordAddress.AddressType = Hmi.Address.AddressType.Word;
                }
                if (switchChangeNormalInfoDto.WriteWordAddress != null)
                {
                    WriteWordAddress = AddressInfo.FetchAsChild(switchChangeNormalInfoDto.WriteWordAddress);
                }
                else
                {
                    WriteWordAddress = AddressInfo.CreateAsChild();
                    WriteWordAddress.AddressType = Hmi.Address.AddressType.Word;
                }
                if (switchChangeNormalInfoDto.ReadBitAddress != null)
                {
                    ReadBitAddress = AddressInfo.FetchAsChild(switchChangeNormalInfoDto.ReadBitAddress);
                }
                else
                {
                    ReadBitAddress = AddressInfo.CreateAsChild();
                    ReadBitAddress.AddressType = Hmi.Address.AddressType.Bit;
                }
                if (switchChangeNormalInfoDto.WriteBitAddress != null)
                {
                    WriteBitAddress = AddressInfo.FetchAsChild(switchChangeNormalInfoDto.WriteBitAddress);
                }
                else
                {
                    WriteBitAddress = AddressInfo.CreateAsChild();
                    WriteBitAddress.AddressType = Hmi.Address.AddressType.Bit;
                }
                TabOrderIsEnabled = switchChangeNormalInfoDto.TabOrderIsEnabled;
                TabOrder = switchChangeNormalInfoDto.TabOrder;
                MapkeyIsEnabled = switchChangeNormalInfoDto.MapkeyIsEnabled;
                Mapkey = switchChangeNormalInfoDto.Mapkey;
            }

            // Called after the bypass block, so Init attaches handlers to the address instances
            // just loaded or created above.
            OnFetched();
        }

        /// <summary>
        /// Saves data to the given dto.
        /// </summary>
        /// <param name="switchChangeNormalInfoDto">The switch change data to be updated.</param>
        public void Save(SwitchChangeNormalInfoDto switchChangeNormalInfoDto)
        {
            // Unlike Child_Fetch, Save fills a DTO the caller supplies, so that DTO must not be
            // null.
            if (switchChangeNormalInfoDto == null)
            {
                throw new ArgumentNullException("switchChangeNormalInfoDto");
            }
            switchChangeNormalInfoDto.SwitchChangeType = SwitchChangeType.ToDto();
            switchChangeNormalInfoDto.IsReadAndWriteAddressDifferent = IsReadAndWriteAddressDifferent;
            #region Child
            // A null address is skipped, which leaves whatever that DTO entry already held.
            if (ReadWordAddress != null)
            {
                if (switchChangeNormalInfoDto.ReadWordAddress == null)
                {
                    // The DTO entry is created only when missing; an existing AddressInfoDto is
                    // updated in place by the address's own Save.
                    switchChangeNormalInfoDto.ReadWordAddress = new AddressInfoDto();
                }
                ReadWordAddress.Save(switchChangeNormalInfoDto.ReadWordAddress);
            }
            if (WriteWordAddress != null)
            {
                if (switchChangeNormalInfoDto.WriteWordAddress == null)
                {
                    switchChangeNormalInfoDto.WriteWordAddress = new AddressInfoDto();
                }
                WriteWordAddress.Save(switchChangeNormalInfoDto.WriteWordAddress);
            }
            if (ReadBitAddress != null)
            {
                if (switchChangeNormalInfoDto.ReadBitAddress == null)
                {
                    switchChangeNormalInfoDto.ReadBitAddress = new AddressInfoDto();
                }
                ReadBitAddress.Save(switchChangeNormalInfoDto.ReadBitAddress);
            }
            if (WriteBitAddress != null)
            {
                if (switchChangeNormalInfoDto.WriteBitAddress == null)
                {
                    switchChangeNormalInfoDto.WriteBitAddress = new AddressInfoDto();
                }
                WriteBitAddress.Save(switchChangeNormalInfoDto.WriteBitAddress);
            }
            #endregion

            // The scalar options are copied last, mirroring the order Child_Fetch reads them.
            switchChangeNormalInfoDto.TabOrderIsEnabled = TabOrderIsEnabled;
            switchChangeNormalInfoDto.TabOrder = TabOrder;
            switchChangeNormalInfoDto.MapkeyIsEnabled = MapkeyIsEnabled;
            switchChangeNormalInfoDto.Mapkey = Mapkey;
        }

        #endregion [Data access]
    }
}
