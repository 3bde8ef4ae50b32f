/*
 * Holds the settings of one bit switch action as a serializable CSLA business object. Each value
 * is stored through a registered PropertyInfo. The object can be built from a BitSwitchActionDto
 * and written back to one. Its main address and its optional register trigger settings are kept as
 * lazily loaded child fields. The address is also registered as a reference relation of type
 * NewAddress.
 */
namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions
{
    using System;
    using System.Collections.Generic;

    using Torvoto.Annotations;

    using Csla;

    using FenviDor.Components.Parts.SwitchNew;
    using FenviDor.Components.Parts.SwitchPart;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Parts.SwitchNew;
    using FenviDor.Hmi.Components.Parts.SwitchPart;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
    using FenviDor.Hmi.Reference;
    using FenviDor.Locating;
    using FenviDor.Reference;

    [Serializable]
    public sealed class BitSwitchActionData : SwitchActionBaseData<BitSwitchActionData>, IBitSwitchActionData
    {
        public static readonly PropertyInfo<SwitchExecutionConditionType> ExecutionConditionProperty =
            RegisterProperty<SwitchExecutionConditionType>(c => c.ExecutionCondition);

        /// <summary>
        /// Uses RelationshipTypes.LazyLoad, so the field exists only once it has been set. The
        /// getter relies on this to report null.
        /// </summary>
        public static readonly PropertyInfo<SwitchTriggerConditionData> RegisterTriggerSettingsProperty =
            RegisterProperty<SwitchTriggerConditionData>(c => c.RegisterTriggerSettings, RelationshipTypes.LazyLoad);

        public static readonly PropertyInfo<SwitchActionType> ActionProperty =
            RegisterProperty<SwitchActionType>(c => c.Action);

        public static readonly PropertyInfo<SwitchFunctionType> FunctionProperty =
            RegisterProperty<SwitchFunctionType>(c => c.Function);

        public static readonly PropertyInfo<SwitchBitFuncType> FuncTypeProperty =
            RegisterProperty<SwitchBitFuncType>(c => c.FuncType);

        public static readonly PropertyInfo<int> PulseWidthProperty = RegisterProperty<int>(c => c.PulseWidth);

        /// <summary>
        /// Also LazyLoad. The DTO constructor always sets it; the default constructor does not.
        /// </summary>
        public static readonly PropertyInfo<AddressData> AddressProperty =
            RegisterProperty<AddressData>(c => c.Address, RelationshipTypes.LazyLoad);
        

        public override SwitchExecutionConditionType ExecutionCondition
        {
            get { return GetProperty(ExecutionConditionProperty); }
            set { SetProperty(ExecutionConditionProperty, value); }
        }
        [CanBeNull]
        public SwitchTriggerConditionData RegisterTriggerSettings
        {
            // If the field was never set, the getter returns null without reading it, which is why
            // the property is marked CanBeNull.
            get { return FieldManager.FieldExists(RegisterTriggerSettingsProperty) ? GetProperty(RegisterTriggerSettingsProperty) : null; }
            set { SetProperty(RegisterTriggerSettingsProperty, value); }
        }
        public override SwitchActionType Action
        {
            get { return GetProperty(ActionProperty); }
            set { SetProperty(ActionProperty, value); }
        }

        public override SwitchFunctionType Function
        {
            get { return GetProperty(FunctionProperty); }
            set { SetProperty(FunctionProperty, value); }
        }

        public SwitchBitFuncType FuncType
        {
            get { return GetProperty(FuncTypeProperty); }
            set { SetProperty(FuncTypeProperty, value); }
        }

        public int PulseWidth
        {
            get { return GetProperty(PulseWidthProperty); }
            set { SetProperty(PulseWidthProperty, value); }
        }
        [NotNull]
        public AddressData Address
        {
            get { return GetProperty(AddressProperty); }
            set { SetProperty(AddressProperty, value); }
        }
        /// <summary>
        /// An explicit interface implementation, so that consumers of IBitSwitchActionData see the
        /// address as INewAddress.
        /// </summary>
        INewAddress IBitSwitchActionData.Address => Address;
        /// <summary>
        /// Returns the same object as RegisterTriggerSettings, so it is null whenever that property
        /// is unset. The address provider checks for this before using it.
        /// </summary>
        public ISwitchTriggerConditionData SwitchTriggerConditionData => RegisterTriggerSettings;
        #region Serialize
        
        /// <summary>
        /// Leaves every registered field unset, so RegisterTriggerSettings reads as null.
        /// </summary>
        public BitSwitchActionData()
        {
        }

        /// <summary>
        /// Copies each enum through its FromDto conversion and builds a new AddressData from the
        /// DTO's address.
        /// </summary>
        public BitSwitchActionData(BitSwitchActionDto dto)
        {
            Action = dto.Action.FromDto();
            Function = dto.Function.FromDto();
            FuncType = dto.FuncType.FromDto();
            PulseWidth = dto.PulseWidth;
            Address = new AddressData(dto.Address);
            ExecutionCondition = dto.ExecutionCondition.FromDto();
            // Trigger settings are loaded only when the DTO carries them and its condition is
            // RegisterTrigger. For example, a DTO with settings but another condition leaves the
            // field unset, so the getter returns null.
            if (dto.RegisterTriggerSettings != null && dto.ExecutionCondition == SwitchExecutionConditionTypeDto.RegisterTrigger)
            {
                RegisterTriggerSettings = new SwitchTriggerConditionData(dto.RegisterTriggerSettings);
            }
        }

        public BitSwitchActionDto SaveTo()
        {
            // Mirrors the DTO constructor: each enum goes back through ToDto, and the address is
            // saved with AddressData.SaveTo.
            var dto = new BitSwitchActionDto()
                      {
                          Action = Action.ToDto(),
                          Function = Function.ToDto(),
                          FuncType = FuncType.ToDto(),
                          PulseWidth = PulseWidth,
                          Address = Address.SaveTo(),
                          ExecutionCondition = ExecutionCondition.ToDto()
                      };
            // Same rule as loading: trigger settings are written only for RegisterTrigger, so
            // settings kept in the model under another condition are dropped on save.
            if (RegisterTriggerSettings != null && ExecutionCondition == SwitchExecutionConditionType.RegisterTrigger)
            {
                dto.RegisterTriggerSettings = RegisterTriggerSettings.SaveTo();
            }
            // The trigger settings are left unset on the DTO unless the check above passed.
            return dto;
        }

        #endregion
        #region Overrides

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            // The base relations are added first. Then the address is registered as a NewAddress
            // reference, on top of whatever the base adds.
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(AddressProperty, ReferenceTypes.NewAddress));
        }

        #endregion

    }
}
