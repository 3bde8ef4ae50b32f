/*
 * Completes the visibility condition with its bit-condition settings, the CSLA creation and fetch
 * paths, validation rules and DTO persistence. CreateAsChild and FetchAsChild go through the CSLA
 * data portal into Child_Create and Child_Fetch, which fill properties inside
 * BypassPropertyChecks; Save writes the object into a caller-supplied DTO stamped as Version 3.
 * The rules added in AddBusinessRules require the active address to have an abbreviation and the
 * bit offset to fit the word's data type. The Dependency rule reruns the address rules when
 * ConditionModel changes. ResetAddressInfoByAddressType, called from OnPropertyChanged in the
 * other part, rebuilds the inactive address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Reference;
using ICSharpCode.Core;

namespace FenviDor.Models.HMI
{
    public partial class GraphicsVisibilityConditionInfo
    {
        #region Properties

        /// <summary>
        /// Condition type saved from Version 3 on. Older data loads as Bit.
        /// </summary>
        public static readonly PropertyInfo<StateConditionType> ConditionTypeProperty
            = RegisterProperty<StateConditionType>(c => c.ConditionType);

        /// <summary>
        /// 条件类型
        /// </summary>
        public StateConditionType ConditionType
        {
            get { return GetProperty<StateConditionType>(ConditionTypeProperty); }
            set { SetProperty(ConditionTypeProperty, value); }
        }

        /// <summary>
        /// Checked only in Word mode against the width from GetBit; see the offset rule in
        /// AddConditionAddressValidation.
        /// </summary>
        public static readonly PropertyInfo<int> BitOffsetProperty
            = RegisterProperty<int>(c => c.BitOffset);

        /// <summary>
        /// 位偏移
        /// </summary>
        public int BitOffset
        {
            get { return GetProperty<int>(BitOffsetProperty); }
            set { SetProperty(BitOffsetProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsNegativeLogicProperty
            = RegisterProperty<bool>(c => c.IsNegativeLogic);

        /// <summary>
        /// 是否取负逻辑
        /// </summary>
        public bool IsNegativeLogic
        {
            get { return GetProperty<bool>(IsNegativeLogicProperty); }
            set { SetProperty(IsNegativeLogicProperty, value); }
        }
        #endregion

        #region Common Code

        #region Factory Methods

        /// <summary>
        /// Private, so instances come only from the factory methods through the data portal.
        /// </summary>
        private GraphicsVisibilityConditionInfo()
        {
        }

        /// <summary>
        /// Factory method. Creates a new <see cref="GraphicsVisibilityConditionInfo"/> child object.
        /// </summary>
        /// <param name="addressType">The Address Type parameter of the GraphicsVisibilityConditionInfo to create.</param>
        /// <returns>A reference to the created <see cref="GraphicsVisibilityConditionInfo"/> object.</returns>
        public static GraphicsVisibilityConditionInfo CreateAsChild(Hmi.Address.AddressType? addressType = null, bool iselectRange = false)
        {
            // Both arguments are forwarded through DataPortal.CreateChild to Child_Create.
            return Csla.DataPortal.CreateChild<GraphicsVisibilityConditionInfo>(addressType, iselectRange);
        }

        /// <summary>
        /// Initializes a new <see cref="GraphicsVisibilityConditionInfo"/> object with default values.
        /// </summary>
        /// <param name="addressType">The Address Type parameter of the GraphicsVisibilityConditionInfo to create.</param>
        private void Child_Create(Hmi.Address.AddressType? addressType = null, bool iselectRange = false)
        {
            // BypassPropertyChecks lets the defaults be set without running rules. A null
            // addressType creates both addresses, and Bit or Word creates only that one, each set
            // to Fast speed with speed visible.
            using (BypassPropertyChecks)
            {
                LogicType = null;
                if (addressType == null || addressType == global::FenviDor.Hmi.Address.AddressType.Bit)
                { 
                    BitAddressInfo = AddressInfo.CreateAsChild();
                    BitAddressInfo.AddressType = global::FenviDor.Hmi.Address.AddressType.Bit;
                    BitAddressInfo.Speed = global::FenviDor.Hmi.Address.SpeedType.Fast;
                    BitAddressInfo.SpeedIsVisible = true;
                }
                if (addressType == null || addressType == global::FenviDor.Hmi.Address.AddressType.Word)
                {
                    WordAddressInfo = AddressInfo.CreateAsChild();
                    WordAddressInfo.AddressType = global::FenviDor.Hmi.Address.AddressType.Word;
                    WordAddressInfo.Speed = global::FenviDor.Hmi.Address.SpeedType.Fast;
                    WordAddressInfo.SpeedIsVisible = true;
                }
                IsConditionOn = true;
                ConditionValue = WordConditionInfo.CreateAsChild();
                // The variable types follow the word address when it was created, otherwise the
                // bit address; for example, CreateAsChild(AddressType.Bit) copies
                // BitAddressInfo.DataType.
                if (addressType == null || addressType == global::FenviDor.Hmi.Address.AddressType.Word)
                {
                    ConditionValue.AValue.Variable.DataType = WordAddressInfo.DataType;
                    ConditionValue.BValue.Variable.DataType = WordAddressInfo.DataType;
                }
                else
                {
                    ConditionValue.AValue.Variable.DataType = BitAddressInfo.DataType;
                    ConditionValue.BValue.Variable.DataType = BitAddressInfo.DataType;
                }
                // Variable data types stay disabled after creation; OnChildChanged re-enables them
                // only while copying a new word type.
                ConditionValue.AValue.Variable.DataTypeIsEnabled = false;
                ConditionValue.BValue.Variable.DataTypeIsEnabled = false;
                ConditionType = global::FenviDor.Hmi.Components.Parts.SwitchPart.StateConditionType.Bit;
                BitOffset = 0;
            }
            // Runs after the bypass block ends, so the rules CSLA checks on child creation see the
            // final defaults.
            base.Child_Create();
        }

        #endregion

        #region Business Rules
        /// <summary>
        /// Checks all rules
        /// </summary>
        public void CheckRules()
        {
            // Public wrappers around BusinessRules, used by OnChildChanged to recheck a single
            // address property.
            base.BusinessRules.CheckRules();
        }

        /// <summary>
        /// Checks rules for specified property
        /// </summary>
        public void CheckRules(Csla.Core.IPropertyInfo property)
        {
            base.BusinessRules.CheckRules(property);
        }

        /// <summary>
        /// Allows the set up of custom rules to be run on this object
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // The lambda rules are added before the Dependency rule, which reruns both address
            // rules whenever ConditionModel changes, so the inactive address stops reporting a
            // missing-address error.
            AddConditionAddressValidation();

            #region 数据关联说明
            //数据关联说明：当修改地址的类型时，两个地址都必须通过IsValid的规则检验，因此需要将两个地址的校验依赖于ConditionModel属性
            //这样，当ConditionModel的为非相关类型的地址时，不为空校验将失效，即可保证要求。
            #endregion
            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(ConditionModelProperty, BitAddressInfoProperty,
                                                                        WordAddressInfoProperty));
        }

        /// <summary>
        /// Registers three lambda rules. Each rule acts only in its own mode, so the rules of the
        /// inactive mode add no error.
        /// </summary>
        private void AddConditionAddressValidation()
        {
            // Besides validating, this rule repairs a missing bit address by creating a fresh Bit
            // child at Fast speed, then reports AddressIsRequired when the Abbreviation is null or
            // empty.
            var addressInfoRule = new Csla.Rules.CommonRules.Lambda(BitAddressInfoProperty, t =>
            {
                var target = t.Target as GraphicsVisibilityConditionInfo;
                if (target.ConditionModel == global::FenviDor.Hmi.Address.AddressType.Bit)
                {
                    if (target.BitAddressInfo == null)
                    {
                        target.BitAddressInfo = AddressInfo.CreateAsChild();
                        target.BitAddressInfo.AddressType = global::FenviDor.Hmi.Address.AddressType.Bit;
                        target.BitAddressInfo.Speed = SpeedType.Fast;
                        target.BitAddressInfo.SpeedIsVisible = true;
                    }
                    if (target.BitAddressInfo != null && 
                        string.IsNullOrEmpty(target.BitAddressInfo.Abbreviation))
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Error.AddressIsRequired}"));
                }
            });
            // Same as the bit rule, applied to the word address in Word mode.
            var wordRule = new Csla.Rules.CommonRules.Lambda(WordAddressInfoProperty, t =>
            {
                var target = t.Target as GraphicsVisibilityConditionInfo;
                if (target.ConditionModel == global::FenviDor.Hmi.Address.AddressType.Word)
                {
                    if (target.WordAddressInfo == null)
                    {
                        target.WordAddressInfo = AddressInfo.CreateAsChild();
                        target.WordAddressInfo.AddressType = global::FenviDor.Hmi.Address.AddressType.Word;
                        target.WordAddressInfo.Speed = SpeedType.Fast;
                        target.WordAddressInfo.SpeedIsVisible = true;
                    }
                    if (target.WordAddressInfo != null &&
                        string.IsNullOrEmpty(target.WordAddressInfo.Abbreviation))
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Error.AddressIsRequired}"));
                }
            });

            // Runs only in Word mode with a word address present. Offsets from 0 up to the width
            // inclusive pass: for an Int16 address GetBit gives 16, so 0 and 16 pass while -1 and
            // 17 fail.
            var rule = new Csla.Rules.CommonRules.Lambda(BitOffsetProperty, t =>
            {
                var target = t.Target as GraphicsVisibilityConditionInfo;
                if (target.ConditionModel != global::FenviDor.Hmi.Address.AddressType.Word || target.WordAddressInfo == null)
                    return;
                // The width is read from WordAddressInfo.DataType.
                var bit = GetBit(target.WordAddressInfo.DataType);
                if (target.BitOffset < 0 || target.BitOffset > bit)
                    t.AddErrorResult(StringParser.Parse("${res:HMI_COMP_BitCondition_InvalidBitOffset}"));
            });


            BusinessRules.AddRule(addressInfoRule);
            BusinessRules.AddRule(wordRule);
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Gives the width used by the offset rule: 16, 32 or 64 by type group, and 2 for BCD and
        /// for any type not listed.
        /// </summary>
        private int GetBit(DataType dataType)
        {
            switch (dataType)
            {
                case DataType.UShort:
                case DataType.SShort:
                case DataType.UDShort:
                case DataType.SDShort:
                case DataType.UInt16:
                case DataType.Int16:
                    return 16;
                case DataType.UInt:
                case DataType.SInt:
                case DataType.Real:
                case DataType.UInt32:
                case DataType.Int32:
                case DataType.Single:
                    return 32;
                case DataType.UDLong:
                case DataType.SDLong:
                case DataType.UInt64:
                case DataType.Int64:
                    return 64;
                case DataType.BCD:
                    return 2;
            }
            return 2;
        }

        /// <summary>
        /// Initializes the reference relations.
        /// </summary>
        /// <param name="referenceRelations">The reference relations.</param>
        protected override void InitializeReferenceRelations(IList<Reference.ReferenceRelationInfo> referenceRelations)
        {
            // After the base relations, links each address property to ConditionModelProperty
            // under ReferenceTypes.Address.
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(BitAddressInfoProperty, ConditionModelProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(WordAddressInfoProperty, ConditionModelProperty, ReferenceTypes.Address));
        }

        /// <summary>
        /// Only the address that matches ConditionModel counts as effective; every other property
        /// defers to the base class.
        /// </summary>
        public override bool IsPropertyEffective(Csla.Core.IPropertyInfo property)
        {
            if (property == BitAddressInfoProperty)
                return ConditionModel == global::FenviDor.Hmi.Address.AddressType.Bit;
            if (property == WordAddressInfoProperty)
                return ConditionModel == global::FenviDor.Hmi.Address.AddressType.Word;
            return base.IsPropertyEffective(property);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Load properties from the dto object.
        /// </summary>
        public static GraphicsVisibilityConditionInfo FetchAsChild(GraphicsVisibilityConditionInfoDto graphicsVisibilityConditionInfoDto)
        {
            // The data portal calls Child_Fetch with this DTO; a null DTO makes Child_Fetch throw
            // ArgumentNullException.
            return Csla.DataPortal.FetchChild<GraphicsVisibilityConditionInfo>(graphicsVisibilityConditionInfoDto);
        }

        /// <summary>
        /// Loads the <see cref="GraphicsVisibilityConditionInfo"/> object from the given GraphicsVisibilityConditionInfoDto.
        /// </summary>
        /// <param name="graphicsVisibilityConditionInfoDto">The GraphicsVisibilityConditionInfoDto to use.</param>
        [System.Reflection.Obfuscation(Exclude = true)]
        private void Child_Fetch(GraphicsVisibilityConditionInfoDto graphicsVisibilityConditionInfoDto)
        {
            if (graphicsVisibilityConditionInfoDto == null)
                throw new ArgumentNullException("graphicsVisibilityConditionInfoDto");
            // For DTOs below Version 2, an address with a tag name and a speed other than Fast is
            // set to Fast in the DTO itself before loading, so the caller's DTO is changed too.
            if (graphicsVisibilityConditionInfoDto.Version < 2)
            {
                if (ConditionModel == global::FenviDor.Hmi.Address.AddressType.Bit)
                {
                    if (graphicsVisibilityConditionInfoDto.BitAddressInfo != null && 
                        !string.IsNullOrEmpty(graphicsVisibilityConditionInfoDto.BitAddressInfo.TagName) &&
                        graphicsVisibilityConditionInfoDto.BitAddressInfo.Speed != SpeedTypeDto.Fast)
                    {
                        graphicsVisibilityConditionInfoDto.BitAddressInfo.Speed = SpeedTypeDto.Fast;
                    }
                }
                if (ConditionModel == global::FenviDor.Hmi.Address.AddressType.Word)
                {
                    if (graphicsVisibilityConditionInfoDto.WordAddressInfo != null &&
                        !string.IsNullOrEmpty(graphicsVisibilityConditionInfoDto.WordAddressInfo.TagName) &&
                        graphicsVisibilityConditionInfoDto.WordAddressInfo.Speed != SpeedTypeDto.Fast)
                    {
                        graphicsVisibilityConditionInfoDto.WordAddressInfo.Speed = SpeedTypeDto.Fast;
                    }
                }
            }
            // Values are set under BypassPropertyChecks, so setting ConditionModel here runs no
            // rules and does not trigger ResetAddressInfoByAddressType.
            using (BypassPropertyChecks)
            {
                LogicType = (graphicsVisibilityConditionInfoDto.LogicType != null)
                                         ? (global::FenviDor.Hmi.LogicTypeExtension.FromDto(graphicsVisibilityConditionInfoDto.LogicType.Value))
                                         : null;
                ConditionModel = global::FenviDor.Hmi.Address.AddressTypeExtension.FromDto(graphicsVisibilityConditionInfoDto.ConditionModel);
                // Only the address for the loaded mode is read from the DTO; the other slot gets a
                // fresh default child even if the DTO holds data for it.
                if (ConditionModel == global::FenviDor.Hmi.Address.AddressType.Bit && graphicsVisibilityConditionInfoDto.BitAddressInfo != null)
                {
                    BitAddressInfo = AddressInfo.FetchAsChild(graphicsVisibilityConditionInfoDto.BitAddressInfo);
                }
                else
                {
                    BitAddressInfo = AddressInfo.CreateAsChild();
                }
                if (ConditionModel == global::FenviDor.Hmi.Address.AddressType.Word && graphicsVisibilityConditionInfoDto.WordAddressInfo != null)
                {
                    WordAddressInfo = AddressInfo.FetchAsChild(graphicsVisibilityConditionInfoDto.WordAddressInfo);
                }
                else
                {
                    WordAddressInfo = AddressInfo.CreateAsChild();
                }
                IsConditionOn = graphicsVisibilityConditionInfoDto.IsConditionOn;
                // When the DTO has no condition value the property is not assigned here, so it
                // keeps its default.
                if (graphicsVisibilityConditionInfoDto.ConditionValue != null)
                {
                    ConditionValue = WordConditionInfo.FetchAsChild(graphicsVisibilityConditionInfoDto.ConditionValue);
                }
                if (graphicsVisibilityConditionInfoDto.Version < 3)
                {
                    ConditionType = global::FenviDor.Hmi.Components.Parts.SwitchPart.StateConditionType.Bit;
                }
                else
                {
                    ConditionType = global::FenviDor.Hmi.Components.Parts.SwitchPart.StateConditionTypeExtension.FromDto(graphicsVisibilityConditionInfoDto.StateConditionTypeDto);
                }
                BitOffset = graphicsVisibilityConditionInfoDto.BitOffset;
                IsNegativeLogic = graphicsVisibilityConditionInfoDto.IsNegativeLogic;
            }
        }

        /// <summary>
        /// Save this instance to the given GraphicsVisibilityConditionInfoDto.
        /// </summary>
        /// <param name="graphicsVisibilityConditionInfoDto">The GraphicsVisibilityConditionInfoDto to save to.</param>
        /// <returns>The GraphicsVisibilityConditionInfoDto that was saved.</returns>
        public GraphicsVisibilityConditionInfoDto Save(GraphicsVisibilityConditionInfoDto graphicsVisibilityConditionInfoDto)
        {
            if (graphicsVisibilityConditionInfoDto == null)
                throw new ArgumentNullException("graphicsVisibilityConditionInfoDto");

            // Every save stamps Version 3, which makes a later Child_Fetch read
            // StateConditionTypeDto on reload.
            graphicsVisibilityConditionInfoDto.Version = 3;
            graphicsVisibilityConditionInfoDto.LogicType = (LogicType != null)
                                                               ? (global::FenviDor.Hmi.LogicTypeExtension.ToDto(LogicType.Value))
                                                               : null;
            graphicsVisibilityConditionInfoDto.ConditionModel = global::FenviDor.Hmi.Address.AddressTypeExtension.ToDto(ConditionModel);
            // Only the active address is written, and the DTO's field for the other address is
            // left as it was. An address with a tag name is forced to Fast on this live object
            // before saving, so Save changes the object as well as the DTO.
            if (ConditionModel == global::FenviDor.Hmi.Address.AddressType.Bit && BitAddressInfo != null)
            {
                if (!string.IsNullOrEmpty(BitAddressInfo.TagName) && 
                    BitAddressInfo.Speed != global::FenviDor.Hmi.Address.SpeedType.Fast)
                {
                    BitAddressInfo.Speed = global::FenviDor.Hmi.Address.SpeedType.Fast;
                }
                // A missing DTO child is created so an empty DTO can be filled; an existing one is
                // written into in place.
                if (graphicsVisibilityConditionInfoDto.BitAddressInfo == null)
                {
                    graphicsVisibilityConditionInfoDto.BitAddressInfo = new AddressInfoDto();
                }
                BitAddressInfo.Save(graphicsVisibilityConditionInfoDto.BitAddressInfo);
            }

            if (ConditionModel == global::FenviDor.Hmi.Address.AddressType.Word && WordAddressInfo != null)
            {
                if (!string.IsNullOrEmpty(WordAddressInfo.TagName) &&
                    WordAddressInfo.Speed != global::FenviDor.Hmi.Address.SpeedType.Fast)
                {
                    WordAddressInfo.Speed = global::FenviDor.Hmi.Address.SpeedType.Fast;
                }
                if (graphicsVisibilityConditionInfoDto.WordAddressInfo == null)
                {
                    graphicsVisibilityConditionInfoDto.WordAddressInfo = new AddressInfoDto();
                }
                WordAddressInfo.Save(graphicsVisibilityConditionInfoDto.WordAddressInfo);
            }
            graphicsVisibilityConditionInfoDto.IsConditionOn = IsConditionOn;
            // With no ConditionValue, the DTO's existing condition value is left untouched.
            if (ConditionValue != null)
            {
                if (graphicsVisibilityConditionInfoDto.ConditionValue == null)
                {
                    graphicsVisibilityConditionInfoDto.ConditionValue = new WordConditionInfoDto();
                }
                ConditionValue.Save(graphicsVisibilityConditionInfoDto.ConditionValue);
            }
            graphicsVisibilityConditionInfoDto.StateConditionTypeDto = Hmi.Components.Parts.SwitchPart.StateConditionTypeExtension.ToDto(ConditionType);
            graphicsVisibilityConditionInfoDto.BitOffset = BitOffset;
            graphicsVisibilityConditionInfoDto.IsNegativeLogic = IsNegativeLogic;
            return graphicsVisibilityConditionInfoDto;
        }

        /// <summary>
        /// Any addressType other than Bit goes into the word slot; going through SetProperty lets
        /// the normal rule checks and change notification run.
        /// </summary>
        public void LoadAddressProperty(global::FenviDor.Hmi.Address.IAddress address, global::FenviDor.Hmi.Address.AddressType addressType)
        {
            SetProperty(addressType == global::FenviDor.Hmi.Address.AddressType.Bit
                            ? BitAddressInfoProperty
                            : WordAddressInfoProperty, address);
        }

        /// <summary>
        /// Keeps the newly active address and replaces the other one with a fresh default child of
        /// its own type. StopTriggerEvent makes OnChildChanged ignore events while the new child is
        /// set up, and the TempAddressType entry is set again to match. Any addressType other than
        /// Bit or Word leaves both addresses as they were.
        /// </summary>
        private void ResetAddressInfoByAddressType(global::FenviDor.Hmi.Address.AddressType addressType)
        {
            using (BypassPropertyChecks)
            {
                StopTriggerEvent = true;
                switch (addressType)
                {
                    case AddressType.Bit:
                        PropertyService.Set("TempAddressType", true);
                        WordAddressInfo = AddressInfo.CreateAsChild();
                        WordAddressInfo.AddressType = global::FenviDor.Hmi.Address.AddressType.Word;
						  WordAddressInfo.Speed = global::FenviDor.Hmi.Address.SpeedType.Fast;
						  WordAddressInfo.SpeedIsVisible = true;
                        break;
						  case AddressType.Word:
                        PropertyService.Set("TempAddressType", false);
                        BitAddressInfo = AddressInfo.CreateAsChild();
                        BitAddressInfo.AddressType = global::FenviDor.Hmi.Address.AddressType.Bit;
						  BitAddressInfo.Speed = global::FenviDor.Hmi.Address.SpeedType.Fast;
						  BitAddressInfo.SpeedIsVisible = true;
                        break;
                }
                StopTriggerEvent = false;
            }
        }

        #endregion

        #endregion
    }
}
