/*
 * Models one bit condition of an indicator state: the register to read (RegIndex), the bit in it
 * (Bit), the expected state (BitState) and a child BitAddress kept in step with them. The host
 * address is not stored but found through the parent chain StateInfo, StateInfoCollection,
 * IndicatorPropertyInfo. When that address is swapped or one of its watched properties changes,
 * CheckAddressRule recomputes MaxBit, remaps Bit across Word and DWord widths, clamps RegIndex
 * into the address's register range and copies device and register ids into BitAddress. A
 * CheckAddressRuleKey snapshot makes that work run only when the compared address fields differ.
 * Instances come from CSLA child creation or from a DTO fetch, Init guarantees a BitAddress
 * afterwards, and Save writes the state back to a DTO stamped as version 1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Core;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Reference;
using FenviDor.Models.HMI;
using FenviDor.Model;
using FenviDor.Reference;
using ICSharpCode.Core;
using IRegister = FenviDor.Hmi.Device.Configuration.IRegister;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// CSLA child business object with XML model support; Bit, BitState and RegIndex are the
    /// persisted values, while MaxBit and the Last* values are derived from the host address.
    /// </summary>
    [Serializable]
    public class IndicatorBitConditionInfo : XmlModelBase<global::FenviDor.Components.Parts.SwitchPart.IndicatorBitConditionInfo>
    {
        #region constructor
        private IndicatorBitConditionInfo()
        { /* Require use of factory method */ }
        #endregion

        #region Property


        /// <summary>
        /// Bit property.
        /// </summary>
        public static readonly PropertyInfo<Int32> BitProperty = RegisterProperty<Int32>(c => c.Bit);
        /// <summary>
        /// Should Comparison the state of the bit
        /// </summary>
        /// <value>The bit.</value>
        public Int32 Bit
        {
            get { return GetProperty(BitProperty); }
            // Setting Bit raises a change that OnPropertyChanged turns into BitAddress.SubAddress,
            // with negative values stored as 0.
            set { SetProperty(BitProperty, value); }
        }

        /// <summary>
        /// BitState property.
        /// </summary>
        public static readonly PropertyInfo<Boolean> BitStateProperty = RegisterProperty<Boolean>(c => c.BitState);
        /// <summary>
        /// Gets or sets the BitState
        /// </summary>
        /// <value>The bit state.</value>
        public Boolean BitState
        {
            get { return GetProperty(BitStateProperty); }
            set { SetProperty(BitStateProperty, value); }
        }


        /// <summary>
        /// RegIndex property.
        /// </summary>
        public static readonly PropertyInfo<Int32> RegIndexProperty = RegisterProperty<Int32>(c => c.RegIndex);
        /// <summary>
        /// Status value of the register
        /// </summary>
        /// <value>Index of the reg.</value>
        public Int32 RegIndex
        {
            get { return GetProperty(RegIndexProperty); }
            // Setting RegIndex raises a change that OnPropertyChanged copies into LastRegIndex and
            // into BitAddress.MainAddress, with negative values stored as 0.
            set { SetProperty(RegIndexProperty, value); }
        }

        /// <summary>
        /// Host address from the last read of Address. It is left out of serialization and CSLA
        /// undo; NotifyAddressChanged compares it with a fresh lookup to notice that the parent
        /// chain now yields a different address.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        private AddressInfo _address;
        /// <summary>
        /// Consecutive register numbers covering the host address, rebuilt by CheckAddressRule each
        /// time the key changes.
        /// </summary>
        private int[] _regIndexCollection;
        /// <summary>
        /// Register width seen at the last address check; CheckAddressRule compares it with the
        /// current width to detect a Word to DWord switch or the reverse.
        /// </summary>
        private AddressWidthType _lastRegInfoWidth;

        /// <summary>
        /// Returns null as soon as any link in the parent chain is missing or of another type, for
        /// example while this object is not yet attached to an indicator.
        /// </summary>
        private AddressInfo GetAddress()
        {
            var stateInfo = Parent as StateInfo;
            if (stateInfo == null) { return null; }
            var registerIndexCollection = stateInfo.Parent as StateInfoCollection;
            if (registerIndexCollection == null) { return null; }
            var indicator = registerIndexCollection.Parent as IndicatorPropertyInfo;
            if (indicator == null) { return null; }
            return indicator.CurrentAddress;
        }

        /// <summary>
        /// Address
        /// </summary>
        /// <value>The address.</value>
        public AddressInfo Address
        {
            // Each read walks the parent chain again and overwrites the cache, so the value
            // follows reparenting and the cache only serves NotifyAddressChanged.
            get { return _address = GetAddress(); }
        }




        /// <summary>
        /// MaxBit property.
        /// </summary>
        public static readonly PropertyInfo<Int32> MaxBitProperty =
            RegisterProperty<Int32>(c => c.MaxBit, RelationshipTypes.Child);
        /// <summary>
        /// Gets or sets the MaxBit
        /// </summary>
        /// <value>The max bit.</value>
        public Int32 MaxBit
        {
            get { return GetProperty(MaxBitProperty); }
            // Only CheckAddressRule sets this, from the host register width: 15 for Word, 31 for
            // DWord, otherwise 0.
            private set { SetProperty(MaxBitProperty, value); }
        }

        /// <summary>
        /// BitAddress property.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> BitAddressProperty =
            RegisterProperty<AddressInfo>(c => c.BitAddress, RelationshipTypes.Child);
        /// <summary>
        /// Gets or sets the BitAddress
        /// </summary>
        /// <value>The bit address.</value>
        public AddressInfo BitAddress
        {
            // OnPropertyChanged writes MainAddress and SubAddress into this object when RegIndex
            // or Bit change, and Init creates it when absent.
            get { return GetProperty(BitAddressProperty); }
            private set { SetProperty(BitAddressProperty, value); }
        }


        /// <summary>
        /// Gets or sets the index of the reg.
        /// </summary>
        /// <value>The index of the reg.</value>
        public int[] RegIndexCollection
        {
            get { return _regIndexCollection; }

            set
            {
                _regIndexCollection = value;
                // RegIndexCollection is a plain field rather than a registered property, so the
                // change notification is raised by hand for bound views.
                OnPropertyChanged(@"RegIndexCollection");
            }
        }

        /// <summary>
        /// Gets or sets the last width of the reg information.
        /// </summary>
        /// <value>The last width of the reg information.</value>
        public AddressWidthType LastRegInfoWidth
        {
            get { return _lastRegInfoWidth; }
            set { _lastRegInfoWidth = value; }
        }

        private int _lastMA;

        /// <summary>
        /// Gets or sets the last ma.
        /// </summary>
        /// <value>The last ma.</value>
        public int LastMA
        {
            // First register of the host address range at the last check; together with
            // LastMACeiling and LastRegIndex it decides the Word to DWord bit shift.
            get { return _lastMA; }
            set { _lastMA = value; }
        }

        private int _lastMACeiling;

        /// <summary>
        /// Gets or sets the last ma ceiling.
        /// </summary>
        /// <value>The last ma ceiling.</value>
        public int LastMACeiling
        {
            // Last register of the host address range at the last check, MainAddress +
            // RegCountOutput - 1.
            get { return _lastMACeiling; }
            set { _lastMACeiling = value; }
        }

        private int _lastRegIndex;

        /// <summary>
        /// Gets or sets the last reg index.
        /// </summary>
        /// <value>The last reg index.</value>
        public int LastRegIndex
        {
            // Updated on every RegIndex change, so it holds the register that was selected before
            // a width change.
            get { return _lastRegIndex; }
            set { _lastRegIndex = value; }
        }

        #endregion

        #region factory methods

        /// <summary>
        /// Factory method. Creates a new <see cref="FenviDor.Components.Parts.SwitchPart.IndicatorBitConditionInfo"/> instance.
        /// </summary>
        /// <returns>A reference to the created <see cref="FenviDor.Components.Parts.SwitchPart.IndicatorBitConditionInfo"/>.</returns>
        public static IndicatorBitConditionInfo CreateAsChild()
        {
            // DataPortal.CreateChild runs Child_Create, which calls Init, so the new object
            // already has a Bit-type BitAddress.
            return DataPortal.CreateChild<IndicatorBitConditionInfo>();
        }

        #endregion

        /// <summary>
        /// Gets the index of the reg.
        /// </summary>
        /// <returns></returns>
        private int[] GetRegIndexCollection(int addrRegCountOutput, uint addrMainAddress)
        {
            // Builds count entries starting at the main address and stepping by one: count 3 and
            // main address 100 give [100, 101, 102], and count 0 gives an empty array. A main
            // address above int.MaxValue makes Convert.ToInt32 throw, and a negative count makes
            // the array allocation throw.
            var count = Convert.ToInt32(addrRegCountOutput);
            var regIndex = Convert.ToInt32(addrMainAddress);
            var k = 1;
            var regIndexCollectionBind = new int[count];
            var currentRegIndex = regIndex;
            for (var i = 0; i < count; i++)
            {
                regIndexCollectionBind[i] = currentRegIndex;
                currentRegIndex = currentRegIndex + k;
            }
            return regIndexCollectionBind;
        }

        /// <summary>
        /// Maps the register width to the highest valid bit index: DWord 31, Word 15; Byte, any
        /// other width, or a null address or RegInfo yield 0.
        /// </summary>
        private static int GetMaxBitForWordRegister(AddressInfo address)
        {
            var maxBitForWordRegister = 0;
            if (null != address && null != address.RegInfo)
            {
                switch (address.RegInfo.AddressWidth)
                {
                    case AddressWidthType.Byte:
                        break;
                    case AddressWidthType.DWord:
                        maxBitForWordRegister = 31;
                        break;
                    case AddressWidthType.Word:
                        maxBitForWordRegister = 15;
                        break;
                }
            }
            return maxBitForWordRegister;
        }

        /// <summary>
        /// Only the Bit range rule is registered here.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            AddBitRule();
        }

        private void AddRegIndexRules()
        {
            var regIndexLambdaRule = new Lambda(RegIndexProperty, c =>
                {
                    var indicatorBitCondition = (IndicatorBitConditionInfo)c.Target;
                    if (indicatorBitCondition.Address == null)
                        return;
                    var addressMainAddress = indicatorBitCondition.Address.MainAddress;
                    var addressRegCountOutput = indicatorBitCondition.Address.MainAddress + indicatorBitCondition.Address.RegCountOutput - 1;
                    if (indicatorBitCondition.RegIndex < addressMainAddress)
                    {
                        indicatorBitCondition.RegIndex = (int)addressMainAddress;
                    }
                    if (indicatorBitCondition.RegIndex > addressRegCountOutput)
                    {
                        indicatorBitCondition.RegIndex = (int)addressRegCountOutput;
                    }
                });
            BusinessRules.AddRule(regIndexLambdaRule);
        }



        private void AddBitRule()
        {
            // Adds a localized error when Bit exceeds MaxBit: with MaxBit 15, Bit 16 is flagged.
            // With MaxBit 0 (Byte width or no address) every Bit above 0 is flagged; there is no
            // lower bound check in this rule.
            var bitLambdaRule = new Lambda(BitProperty, c =>
                {
                    var indicatorBitCondition = (IndicatorBitConditionInfo)c.Target;
                    if (indicatorBitCondition.Bit > indicatorBitCondition.MaxBit)
                    {
                        c.AddErrorResult(BitProperty,

												StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.IndicatorBitConditionInfo.BitValueOutOfRange}"));
                    }
                });
            BusinessRules.AddRule(bitLambdaRule);
        }

        protected override void OnPropertyChanging(IPropertyInfo propertyInfo)
        {
            base.OnPropertyChanging(propertyInfo);
        }

        /// <summary>
        /// Calls the OnPropertyChanging method before a property is changed.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        protected override void OnPropertyChanging(string propertyName)
        {
            base.OnPropertyChanging(propertyName);
            // Detaches the handler from the current host address before it is replaced, pairing
            // with the subscription in OnPropertyChanged.
            if (propertyName == @"Address" && null != Address)
            {
                Address.PropertyChanged -= Address_PropertyChanged;
            }
        }

        /// <summary>
        /// Calls the OnPropertyChanged method after a property is changed.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == RegIndexProperty.Name)
            {
                LastRegIndex = RegIndex;
                // MainAddress is unsigned, so a negative RegIndex is stored as 0 instead of being
                // passed to Convert.ToUInt32.
                BitAddress.MainAddress = Convert.ToUInt32(RegIndex < 0 ? 0 : RegIndex);
            }
            else if (propertyName == BitProperty.Name)
            {
                BitAddress.SubAddress = Convert.ToUInt32(Bit < 0 ? 0 : Bit);
            }
            else if (propertyName == @"Address")
            {
                // A new host address is rechecked first, then subscribed so later edits to it
                // reach Address_PropertyChanged.
                CheckAddressRule();
                if (null != Address)
                {
                    Address.PropertyChanged += Address_PropertyChanged;
                }
            }
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // MaxBit is derived from the address, so if the object was not self-dirty before, a
            // MaxBit change alone is undone with MarkClean. That call resolves to this class's
            // MarkClean, which also cleans BitAddress and the host address.
            var oldIsSelfDirty = IsSelfDirty;
            base.PropertyHasChanged(property);
            if (!oldIsSelfDirty && MaxBitProperty == property)
            {
                MarkClean();
            }
        }

        void Address_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these host address properties can change the key fields; when CheckAddressRule
            // reports a change, change notifications are raised for Bit and MaxBit so bound views
            // refresh.
            if (e.PropertyName == AddressInfo.DeviceIdProperty.Name
                || e.PropertyName == AddressInfo.RegisterIdProperty.Name
                || e.PropertyName == AddressInfo.AddressTypeProperty.Name
                || e.PropertyName == AddressInfo.UseByteReferenceProperty.Name
                || e.PropertyName == AddressInfo.MainAddressProperty.Name
                || e.PropertyName == @"RegCountOutput")
            {
                if (CheckAddressRule())
                {
                    OnPropertyChanged(BitProperty);
                    OnPropertyChanged(MaxBitProperty);
                }
            }
        }


        /// <summary>
        /// Snapshot of the address last processed; it starts null, and a fresh key never equals
        /// null, so the first check always runs.
        /// </summary>
        private CheckAddressRuleKey _checkAddressRule_key;
        /// <summary>
        /// Check the rule Register> Address
        /// </summary>
        private bool CheckAddressRule()
        {
            // Returns true only when a host address exists and its key differs from the stored
            // snapshot; otherwise nothing is touched.
            bool changed = false;
            var myIndicatorBitCondition = this;
            if (null != myIndicatorBitCondition.Address)
            {
                var key = new CheckAddressRuleKey();
                key.DeviceId = myIndicatorBitCondition.Address.DeviceId;
                key.RegisterId = myIndicatorBitCondition.Address.RegisterId;
                key.IsRecipeDeviceId = myIndicatorBitCondition.Address.IsRecipeDevice;
                key.FormulaRegisterId = myIndicatorBitCondition.Address.FormulaRegisterId;
                key.AddressType = myIndicatorBitCondition.Address.AddressType;
                key.UseByteReference = myIndicatorBitCondition.Address.UseByteReference;
                key.MainAddress = myIndicatorBitCondition.Address.MainAddress;
                key.RegCountOutput = myIndicatorBitCondition.Address.RegCountOutput;
                if (key != _checkAddressRule_key)
                {
                    changed = true;
                    // MaxBit is reset from the new width before Bit is remapped.
                    myIndicatorBitCondition.MaxBit = GetMaxBitForWordRegister(myIndicatorBitCondition.Address);
                    // -1 marks that no register offset came from a DWord to Word split.
                    var bitTemp = -1;
                    if ((null != myIndicatorBitCondition.Address.RegInfo))
                    {
                        if (myIndicatorBitCondition.LastRegInfoWidth == AddressWidthType.Word &&
                                               myIndicatorBitCondition.Address.RegInfo.AddressWidth == AddressWidthType.DWord)
                        {
                            // Word to DWord: when the old range spanned more than one register and
                            // the last one was selected, the bit moves into the upper half.
                            // Example: LastMA 100, LastMACeiling 101, LastRegIndex 101, Bit 3
                            // becomes Bit 19.
                            if (myIndicatorBitCondition.LastMA != myIndicatorBitCondition.LastMACeiling && myIndicatorBitCondition.LastRegIndex == myIndicatorBitCondition.LastMACeiling)
                            {
                                myIndicatorBitCondition.Bit = 16 + myIndicatorBitCondition.Bit;
                            }
                        }
                        else if (myIndicatorBitCondition.LastRegInfoWidth == AddressWidthType.DWord &&
                                                  myIndicatorBitCondition.Address.RegInfo.AddressWidth == AddressWidthType.Word)
                        {
                            // DWord to Word splits the bit into a register offset and a bit within
                            // the word: Bit 19 gives bitTemp 1 and Bit 3.
                            bitTemp = myIndicatorBitCondition.Bit / 16;
                            myIndicatorBitCondition.Bit = myIndicatorBitCondition.Bit % 16;
                        }
                        else if (myIndicatorBitCondition.LastRegInfoWidth != AddressWidthType.Word ||
                                                  myIndicatorBitCondition.Address.RegInfo.AddressWidth != AddressWidthType.Word)
                        {
                            if (myIndicatorBitCondition.LastRegInfoWidth == AddressWidthType.DWord)
                            {
                                var tmp = myIndicatorBitCondition.Address.RegInfo.AddressWidth;
                            }
                        }
                        // Remembers the width so the next check can detect another width switch.
                        myIndicatorBitCondition.LastRegInfoWidth = myIndicatorBitCondition.Address.RegInfo.AddressWidth;
                    }

                    // The valid register range is MainAddress through MainAddress + RegCountOutput
                    // - 1; main address 100 with count 2 gives 100..101.
                    var tempMinIndex = Convert.ToInt32(myIndicatorBitCondition.Address.MainAddress);
                    var tempMaxIndex = tempMinIndex + myIndicatorBitCondition.Address.RegCountOutput - 1;
                    myIndicatorBitCondition.LastMA = tempMinIndex;
                    myIndicatorBitCondition.LastMACeiling = tempMaxIndex;
                    myIndicatorBitCondition.RegIndexCollection = GetRegIndexCollection(myIndicatorBitCondition.Address.RegCountOutput, myIndicatorBitCondition.Address.MainAddress);
                    // Clamping into the range comes first; the bitTemp offset is only applied when
                    // RegIndex was already inside it. Example: RegIndex 100, main address 100,
                    // bitTemp 1 gives RegIndex 101. Each assignment also updates LastRegIndex and
                    // BitAddress.MainAddress through OnPropertyChanged.
                    if (myIndicatorBitCondition.RegIndex < tempMinIndex)
                    {
                        myIndicatorBitCondition.RegIndex = tempMinIndex;
                    }
                    else if (myIndicatorBitCondition.RegIndex > tempMaxIndex)
                    {
                        myIndicatorBitCondition.RegIndex = tempMaxIndex;
                    }
                    else if (bitTemp != -1)
                    {
                        myIndicatorBitCondition.RegIndex = tempMinIndex + bitTemp;
                    }
                    // Keeps BitAddress on the same device and register as the host address,
                    // assigning only when the values differ.
                    if (myIndicatorBitCondition.BitAddress.DeviceId != myIndicatorBitCondition.Address.DeviceId)
                    {
                        myIndicatorBitCondition.BitAddress.DeviceId = myIndicatorBitCondition.Address.DeviceId;
                    }
                    if (myIndicatorBitCondition.BitAddress.RegisterId != myIndicatorBitCondition.Address.RegisterId)
                    {
                        myIndicatorBitCondition.BitAddress.RegisterId = myIndicatorBitCondition.Address.RegisterId;
                    }
                    // The snapshot is stored only after every update above, so the next call
                    // compares against the fully processed address.
                    _checkAddressRule_key = key;
                }

            }
            return changed;
        }


        protected override void Child_Create()
        {
            // Init runs with property checks bypassed so that creating the default BitAddress
            // skips rule and authorization checks.
            using (BypassPropertyChecks)
            {
                Init();
            }
            base.Child_Create();
        }

        protected override void OnFetched()
        {
            base.OnFetched();
            // Child_Fetch calls this after loading, so a DTO without a BitAddress still ends with
            // a default one.
            Init();
        }

        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            // Runs Init after deserialization too; the host address cache is not serialized and is
            // derived again on the next read of Address.
            Init();
        }

        private void Init()
        {
            if (null == BitAddress)
            {
                // Only creates BitAddress when none exists, so a fetched or deserialized one is
                // kept as is.
                BitAddress = AddressInfo.CreateAsChild();
                BitAddress.AddressType = AddressType.Bit;
                // A new BitAddress defaults to a bit address with byte referencing.
                BitAddress.UseByteReference = true;
            }
        }


        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Adds BitAddress to the base relations as an address-type reference.
            referenceRelations.Add(new ReferenceRelationInfo(BitAddressProperty, ReferenceTypes.Address));
        }


        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // BitAddress counts as effective only when the parent is a StateInfo whose
            // RegisterType is WordRegister; every other property is decided by the base class.
            if (property == BitAddressProperty)
            {
                if (!(Parent is StateInfo stateInfo)) { return false; }
                if (stateInfo.RegisterType != RegisterControlType.WordRegister) { return false; }
                return true;
            }
            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// Cleans BitAddress, then the host address found through the parent chain (if any), then
        /// this object.
        /// </summary>
        internal void MarkClean()
        {
            BitAddress.MarkClean();
            if (Address != null)
            {
                Address.MarkClean();
            }
            base.MarkClean();
        }

        public void NotifyAddressChanged()
        {
            // Raising "Address" runs CheckAddressRule and subscribes to the newly found host
            // address through OnPropertyChanged.
            if (GetAddress() != _address)
            {
                OnPropertyChanged("Address");
            }
        }
        #region Fetch
        /// <summary>
        /// DataPortal.FetchChild routes the DTO to Child_Fetch.
        /// </summary>
        public static IndicatorBitConditionInfo FetchAsChild(IndicatorBitConditionInfoDto indicatorBitConditionInfoDto)
        {
            return DataPortal.FetchChild<IndicatorBitConditionInfo>(indicatorBitConditionInfoDto);
        }

        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(IndicatorBitConditionInfoDto indicatorBitConditionInfoDto)
        {
            if (indicatorBitConditionInfoDto == null) { throw new ArgumentNullException(nameof(indicatorBitConditionInfoDto)); }

            // DTOs with a Version below 1 that carry a BitAddress get its type forced to Bit
            // before loading; Save always stamps Version 1, so saved data skips this step.
            if (indicatorBitConditionInfoDto.Version < 1 && indicatorBitConditionInfoDto.BitAddress != null)
            {
                indicatorBitConditionInfoDto.BitAddress.AddressType = FenviDor.Models.HMI.AddressTypeDto.Bit;
            }

            // Values are loaded with property checks bypassed, so the Bit range rule is not run
            // against them during loading.
            using (BypassPropertyChecks)
            {
                Bit = indicatorBitConditionInfoDto.Bit;
                BitState = indicatorBitConditionInfoDto.BitState;
                RegIndex = indicatorBitConditionInfoDto.RegIndex;
                // BitAddress is replaced only when the DTO has one; otherwise Init, called from
                // OnFetched, creates the default.
                if (indicatorBitConditionInfoDto.BitAddress != null) { BitAddress = AddressInfo.FetchAsChild(indicatorBitConditionInfoDto.BitAddress); }
            }
            OnFetched();
        }
        #endregion
        #region Save
        public void Save(IndicatorBitConditionInfoDto indicatorBitConditionInfoDto)
        {
            if (indicatorBitConditionInfoDto == null) { throw new ArgumentNullException(nameof(indicatorBitConditionInfoDto)); }

            indicatorBitConditionInfoDto.Bit = Bit;
            indicatorBitConditionInfoDto.BitState = BitState;
            indicatorBitConditionInfoDto.RegIndex = RegIndex;
            if (BitAddress != null)
            {
                // Creates the DTO's address object on demand so BitAddress.Save has a target.
                if (indicatorBitConditionInfoDto.BitAddress == null) { indicatorBitConditionInfoDto.BitAddress = new AddressInfoDto(); }
                BitAddress.Save(indicatorBitConditionInfoDto.BitAddress);
            }
            // Version 1 marks the DTO as already carrying a Bit-typed BitAddress, matching the
            // check in Child_Fetch.
            indicatorBitConditionInfoDto.Version = 1;
        }
        #endregion
    }


    /// <summary>
    /// Value snapshot of the host address fields that CheckAddressRule depends on, compared field
    /// by field rather than by reference.
    /// </summary>
    [Serializable]
    public class CheckAddressRuleKey : IEquatable<CheckAddressRuleKey>
    {

        public CheckAddressRuleKey()
        {

        }

        public Guid DeviceId { get; set; }

        public uint RegisterId { get; set; }

        public bool IsRecipeDeviceId { get; set; }

        public FormulaRegisterKey FormulaRegisterId { get; set; }
        public AddressType AddressType { get; set; }
        public bool UseByteReference { get; set; }
        public uint MainAddress { get; set; }
        public int RegCountOutput { get; set; }


        public override bool Equals(Object obj)
        {
            return Equals(obj as CheckAddressRuleKey);
        }

        /// <summary>
        /// Which id is compared depends on the receiver's IsRecipeDeviceId: FormulaRegisterId when
        /// true, RegisterId otherwise. The flag itself is not compared.
        /// </summary>
        public bool Equals(CheckAddressRuleKey p)
        {
            // If parameter is null, return false.
            if (Object.ReferenceEquals(p, null))
            {
                return false;
            }

            // Optimization for a common success case.
            if (Object.ReferenceEquals(this, p))
            {
                return true;
            }

            // If run-time types are not exactly the same, return false.
            if (this.GetType() != p.GetType())
                return false;

            // Return true if the fields match.
            // Note that the base class is not invoked because it is
            // System.Object, which defines Equals as reference equality
            return (this.DeviceId == p.DeviceId) &&
                   (this.IsRecipeDeviceId ? this.FormulaRegisterId == p.FormulaRegisterId : this.RegisterId == p.RegisterId) &&
                   (this.AddressType == p.AddressType) &&
                   (this.UseByteReference == p.UseByteReference) &&
                   (this.MainAddress == p.MainAddress) &&
                   (this.RegCountOutput == p.RegCountOutput);
        }


        /// <summary>
        /// XORs the same fields Equals compares and picks the id by the same flag, so keys that are
        /// equal under Equals hash equally.
        /// </summary>
        public override int GetHashCode()
        {
            return this.DeviceId.GetHashCode() ^
                   (this.IsRecipeDeviceId ? this.FormulaRegisterId.GetHashCode() : this.RegisterId.GetHashCode()) ^
                   this.AddressType.GetHashCode() ^ this.UseByteReference.GetHashCode() ^
                   this.MainAddress.GetHashCode() ^ this.RegCountOutput.GetHashCode();
        }


        /// <summary>
        /// Null-aware equality; CheckAddressRule relies on it when comparing a fresh key with the
        /// null initial snapshot, which yields unequal.
        /// </summary>
        public static bool operator ==(CheckAddressRuleKey lhs, CheckAddressRuleKey rhs)
        {
            // Check for null on left side.
            if (Object.ReferenceEquals(lhs, null))
            {
                if (Object.ReferenceEquals(rhs, null))
                {
                    // null == null = true.
                    return true;
                }

                // Only the left side is null.
                return false;
            }
            // Equals handles case of null on right side.
            return lhs.Equals(rhs);
        }


        public static bool operator !=(CheckAddressRuleKey lhs, CheckAddressRuleKey rhs)
        {
            // Defined as the negation of ==, so the null rules are the same.
            return !(lhs == rhs);
        }


    }
}
