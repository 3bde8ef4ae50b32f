/*
 * An editable model of a recipe-transfer switch action: its action, function, formula transfer
 * type and recipe id, a required target address, and an optional notify address that a flag turns
 * on. It is loaded from a DTO by a constructor and written back with SaveTo. Both addresses are
 * registered as CSLA child properties and as NewAddress reference relations. The explicit
 * interface members expose them as INewAddress. IsPropertyEffective ties NotifyAddress to
 * IsNotifyAddress, which is the same flag the DTO constructor uses.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Reference;
using FenviDor.Reference;
using Csla;
using Csla.Core;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions {
    [Serializable]
    public sealed class RecipeTransferSwitchActionData
        : SwitchActionBaseData<RecipeTransferSwitchActionData>,
          IRecipeTransferSwitchActionData {
        #region Constructing

        /// <summary>
        /// Assigns no property, so each one keeps its registered default until a caller sets it.
        /// </summary>
        public RecipeTransferSwitchActionData() {
        }

        /// <summary>
        /// A null dto throws on the first member read. Enum fields are converted with FromDto, and
        /// each address DTO is wrapped in a new AddressData.
        /// </summary>
        public RecipeTransferSwitchActionData(RecipeTransferSwitchActionDto dto) {
            this.Action = dto.Action.FromDto();
            this.Function = dto.Function.FromDto();
            this.FormulaTransfer = dto.FormulaTransfer.FromDto();
            this.RecipeId = dto.RecipeId;
            this.Address = new AddressData(dto.Address);
            this.IsNotifyAddress = dto.IsNotifyAddress;
            // NotifyAddress is built only when the flag is set. For example, a dto with
            // IsNotifyAddress false and a NotifyAddress value drops that value, and SaveTo later
            // writes null for it.
            if (dto.IsNotifyAddress) {
                this.NotifyAddress = new AddressData(dto.NotifyAddress);
            }
        }

        /// <summary>
        /// Address.SaveTo is called directly, while NotifyAddress uses the null-conditional form,
        /// so an unset notify address is saved as null.
        /// </summary>
        public RecipeTransferSwitchActionDto SaveTo() {
            return new RecipeTransferSwitchActionDto {
                Action = this.Action.ToDto(),
                Function = this.Function.ToDto(),
                FormulaTransfer = this.FormulaTransfer.ToDto(),
                RecipeId = this.RecipeId,
                Address = Address.SaveTo(),
                IsNotifyAddress = this.IsNotifyAddress,
                NotifyAddress = NotifyAddress?.SaveTo(),
            };
        }

        #endregion

        #region Designer Properties

        /// <summary>
        /// ExecutionCondition, Action and Function override members of SwitchActionBaseData and
        /// give each one CSLA-backed storage in this class.
        /// </summary>
        public static readonly PropertyInfo<SwitchExecutionConditionType> ExecutionConditionProperty =
            RegisterProperty<SwitchExecutionConditionType>(c => c.ExecutionCondition);

        public override SwitchExecutionConditionType ExecutionCondition {
            get => this.GetProperty(ExecutionConditionProperty);
            set => this.SetProperty(ExecutionConditionProperty, value);
        }

        public static readonly PropertyInfo<SwitchActionType> ActionProperty = RegisterProperty<SwitchActionType>(c => c.Action);

        public override SwitchActionType Action {
            get => this.GetProperty(ActionProperty);
            set => this.SetProperty(ActionProperty, value);
        }

        public static readonly PropertyInfo<SwitchFunctionType> FunctionProperty = RegisterProperty<SwitchFunctionType>(c => c.Function);

        public override SwitchFunctionType Function {
            get => this.GetProperty(FunctionProperty);
            set => this.SetProperty(FunctionProperty, value);
        }

        public static readonly PropertyInfo<SwitchFormulaTransferType> FormulaTransferProperty =
            RegisterProperty<SwitchFormulaTransferType>(c => c.FormulaTransfer);

        public SwitchFormulaTransferType FormulaTransfer {
            get => GetProperty(FormulaTransferProperty);
            set => SetProperty(FormulaTransferProperty, value);
        }

        public static readonly PropertyInfo<Guid> RecipeIdProperty = RegisterProperty<Guid>(c => c.RecipeId);

        public Guid RecipeId {
            get => GetProperty(RecipeIdProperty);
            set => SetProperty(RecipeIdProperty, value);
        }

        /// <summary>
        /// RelationshipTypes.Child makes CSLA treat the AddressData as a child object of this
        /// action.
        /// </summary>
        public static readonly PropertyInfo<AddressData> AddressProperty =
            RegisterProperty<AddressData>(c => c.Address, RelationshipTypes.Child);

        [NotNull] public AddressData Address {
            get => GetProperty(AddressProperty);
            set => SetProperty(AddressProperty, value);
        }

        /// <summary>
        /// This flag gates NotifyAddress in three places: the DTO constructor, IsPropertyEffective
        /// and the location manager.
        /// </summary>
        public static readonly PropertyInfo<bool> IsNotifyAddressProperty =
            RegisterProperty<bool>(c => c.IsNotifyAddress);

        public bool IsNotifyAddress {
            get => GetProperty(IsNotifyAddressProperty);
            set => SetProperty(IsNotifyAddressProperty, value);
        }

        public static readonly PropertyInfo<AddressData?> NotifyAddressProperty =
            RegisterProperty<AddressData?>(c => c.NotifyAddress, RelationshipTypes.Child);

        [CanBeNull] public AddressData? NotifyAddress {
            get => GetProperty(NotifyAddressProperty);
            set => SetProperty(NotifyAddressProperty, value);
        }

        #endregion
        #region Implement Interface

        /// <summary>
        /// These return the same AddressData objects, typed as INewAddress for users of the
        /// interface.
        /// </summary>
        INewAddress IRecipeTransferSwitchActionData.Address => Address;
        INewAddress? IRecipeTransferSwitchActionData.NotifyAddress => NotifyAddress;

        #endregion

        #region Overrides of ModelBase

        /// <summary>
        /// Adds both address properties after the base class's relations. NotifyAddress is
        /// registered whether or not IsNotifyAddress is set.
        /// </summary>
        protected override void InitializeReferenceRelations(
            IList<ReferenceRelationInfo> referenceRelations) {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(AddressProperty, ReferenceTypes.NewAddress));
            referenceRelations.Add(new ReferenceRelationInfo(NotifyAddressProperty, ReferenceTypes.NewAddress));
        }

        #endregion

        #region Property Effectiveness

        /// <summary>
        /// NotifyAddress counts as effective only while IsNotifyAddress is true. Every other
        /// property is left to the base class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property) {
            if (property == NotifyAddressProperty) {
                return this.IsNotifyAddress;
            }
            return base.IsPropertyEffective(property);
        }

        #endregion
    }
}
