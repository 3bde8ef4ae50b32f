/*
 * Holds the settings of a data-transfer switch action as registered managed properties that are
 * read and written only through GetProperty and SetProperty. It maps the settings to and from
 * DataTransferSwitchActionDto and declares which properties refer to addresses. The DTO
 * constructor and SaveTo carry the same nine values, and ExecutionCondition is neither read from
 * nor written to the DTO here. An explicit implementation of IDataTransferSwitchActionData exposes
 * the capacity and the two addresses through narrower types. The address provider, checker and
 * location manager in this namespace consume the action through that interface.
 */
using System;
using System.Collections.Generic;
using Csla;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Reference;
using FenviDor.Reference;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions
{
    /// <summary>
    /// 数据传送开关动作
    /// </summary>
    [Serializable]
    public sealed class DataTransferSwitchActionData : SwitchActionBaseData<DataTransferSwitchActionData>, IDataTransferSwitchActionData
    {
        /// <summary>
        /// 执行条件属性
        /// </summary>
        public static readonly PropertyInfo<SwitchExecutionConditionType> ExecutionConditionProperty = RegisterProperty<SwitchExecutionConditionType>(c => c.ExecutionCondition);

        /// <summary>
        /// 动作属性
        /// </summary>
        public static readonly PropertyInfo<SwitchActionType> ActionProperty = RegisterProperty<SwitchActionType>(c => c.Action);

        /// <summary>
        /// 功能属性
        /// </summary>
        public static readonly PropertyInfo<SwitchFunctionType> FunctionProperty = RegisterProperty<SwitchFunctionType>(c => c.Function);

        /// <summary>
        /// 传送数据类型属性
        /// </summary>
        public static readonly PropertyInfo<SwitchDataTransferDataType> TransferDataTypeProperty = RegisterProperty<SwitchDataTransferDataType>(c => c.TransferDataType);

        /// <summary>
        /// 传送容量属性
        /// </summary>
        public static readonly PropertyInfo<VariableData> TransferCapacityProperty = RegisterProperty<VariableData>(c => c.TransferCapacity);

        /// <summary>
        /// 使用双向传送属性
        /// </summary>
        public static readonly PropertyInfo<bool> IsTransferByTwoWayProperty = RegisterProperty<bool>(c => c.IsTransferByTwoWay);

        /// <summary>
        /// 使用传送数据类型属性
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseTransportDatatypeProperty = RegisterProperty<bool>(c => c.IsUseTransportDatatype);

        /// <summary>
        /// 传送数据类型属性
        /// </summary>
        public static readonly PropertyInfo<TransferDataType> TransportDataTypeProperty = RegisterProperty<TransferDataType>(c => c.TransportDataType);

        /// <summary>
        /// 源地址属性
        /// </summary>
        public static readonly PropertyInfo<AddressData> SourceAddressProperty = RegisterProperty<AddressData>(c => c.SourceAddress, RelationshipTypes.Child);

        /// <summary>
        /// 目标地址属性
        /// </summary>
        public static readonly PropertyInfo<AddressData> TargetAddressProperty = RegisterProperty<AddressData>(c => c.TargetAddress, RelationshipTypes.Child);

        /// <summary>
        /// 执行条件
        /// </summary>         
        public override SwitchExecutionConditionType ExecutionCondition
        {
            // The value lives in the registered managed property, not in a field, so this
            // accessor, the DTO mapping and the interface view all see one stored value.
            get { return GetProperty(ExecutionConditionProperty); }
            // Every setter goes through SetProperty with its registered PropertyInfo, so each
            // write reaches the same managed storage that GetProperty reads.
            set { SetProperty(ExecutionConditionProperty, value); }
        }

        /// <summary>
        /// 动作
        /// </summary>
        public override SwitchActionType Action
        {
            get { return GetProperty(ActionProperty); }
            set { SetProperty(ActionProperty, value); }
        }

        /// <summary>
        /// 功能
        /// </summary>
        public override SwitchFunctionType Function
        {
            get { return GetProperty(FunctionProperty); }
            set { SetProperty(FunctionProperty, value); }
        }

        /// <summary>
        /// 传送数据类型
        /// </summary>         
        public SwitchDataTransferDataType TransferDataType
        {
            // This selects between transfer kinds; the checker's even-count rule applies only when
            // it equals SwitchDataTransferDataType.Word.
            get { return GetProperty(TransferDataTypeProperty); }
            set { SetProperty(TransferDataTypeProperty, value); }
        }

        /// <summary>
        /// 传送容量
        /// </summary>         
        public VariableData TransferCapacity
        {
            // The checker reads VariableType and Constant from this object. A constant must lie
            // between 1 and 30000, and under word transfer with a non-Int transport type it must
            // also be even.
            get { return GetProperty(TransferCapacityProperty); }
            set { SetProperty(TransferCapacityProperty, value); }
        }

        /// <summary>
        /// 是否使用双向传送标识
        ///（目标为输入地址，源地址为输出地址类型）
        /// </summary>
        public bool IsTransferByTwoWay
        {
            // This is only stored and round-tripped through the DTO; nothing in these files reads
            // it.
            get { return GetProperty(IsTransferByTwoWayProperty); }
            set { SetProperty(IsTransferByTwoWayProperty, value); }
        }

        /// <summary>
        /// 是否启用传送数据类型
        /// </summary>
        public bool IsUseTransportDatatype
        {
            // When this is false, the checker skips the even-count rule, but TransportDataType is
            // still stored and saved.
            get { return GetProperty(IsUseTransportDatatypeProperty); }
            set { SetProperty(IsUseTransportDatatypeProperty, value); }
        }

        /// <summary>
        /// 传送数据类型
        /// </summary>
        public TransferDataType TransportDataType
        {
            get { return GetProperty(TransportDataTypeProperty); }
            set { SetProperty(TransportDataTypeProperty, value); }
        }

        /// <summary>
        /// 源地址
        /// </summary>
        [NotNull]
        public AddressData SourceAddress
        {
            // The DTO constructor always assigns a new AddressData here, while the parameterless
            // constructor assigns none.
            get { return GetProperty(SourceAddressProperty); }
            // The property is registered with RelationshipTypes.Child, so the assigned AddressData
            // is held as a child object of this action.
            set { SetProperty(SourceAddressProperty, value); }
        }

        /// <summary>
        /// 目标地址
        /// </summary>
        [NotNull]
        public AddressData TargetAddress
        {
            get { return GetProperty(TargetAddressProperty); }
            set { SetProperty(TargetAddressProperty, value); }
        }

        /// <summary>
        /// 传送容量
        /// </summary>         
        IVariable IDataTransferSwitchActionData.TransferCapacity
        {
            // This returns the same VariableData instance as the public property, typed as
            // IVariable, so interface consumers read the live value and not a snapshot.
            get { return TransferCapacity; }
        }

        /// <summary>
        /// 源地址
        /// </summary>
        INewAddress IDataTransferSwitchActionData.SourceAddress
        {
            // The AddressData is exposed as INewAddress, and the provider and location manager
            // wrap it in NewAddressToWriteableAddressAdapter on each use.
            get { return SourceAddress; }
        }

        /// <summary>
        /// 目标地址
        /// </summary>
        INewAddress IDataTransferSwitchActionData.TargetAddress
        {
            // Like the source address, this is the same instance as the public TargetAddress, seen
            // through the narrower interface.
            get { return TargetAddress; }
        }

        /// <summary>
        /// 实例化一个数据传送开关动作
        /// </summary>
        public DataTransferSwitchActionData()
        {
        }

        /// <summary>
        /// 实例化一个数据传送开关动作
        /// </summary>
        /// <param name="dto">传送开关动作Dto</param>
        public DataTransferSwitchActionData(DataTransferSwitchActionDto dto)
        {
            // ExecutionCondition has no counterpart in this mapping, so it keeps whatever value
            // the property holds before any assignment.
            Action = dto.Action.FromDto();
            Function = dto.Function.FromDto();
            TransferDataType = dto.TransferDataType.FromDto();
            // A new VariableData is built from the nested DTO, so this action owns its own
            // capacity object and does not share it with the DTO.
            TransferCapacity = new VariableData(dto.TransferCapacity);
            IsTransferByTwoWay = dto.IsTransferByTwoWay;
            IsUseTransportDatatype = dto.IsUseTransportDatatype;
            TransportDataType = dto.TransportDataType.FromDto();
            // Both addresses are likewise rebuilt from their nested DTOs and assigned through the
            // child-registered properties.
            SourceAddress = new AddressData(dto.SourceAddress);
            TargetAddress = new AddressData(dto.TargetAddress);
        }

        /// <summary>
        /// 保存到Dto
        /// </summary>
        /// <returns>传送开关动作Dto</returns>
        public DataTransferSwitchActionDto SaveTo()
        {
            // The same nine values as the DTO constructor are written here. They appear in a
            // different order, but no assignment depends on another, so the order is irrelevant.
            return new DataTransferSwitchActionDto
                   {
                       Action = Action.ToDto(),
                       Function = Function.ToDto(),
                       TransportDataType = TransportDataType.ToDto(),
                       TransferCapacity = TransferCapacity.SaveTo(),
                       IsTransferByTwoWay = IsTransferByTwoWay,
                       IsUseTransportDatatype = IsUseTransportDatatype,
                       TransferDataType = TransferDataType.ToDto(),
                       SourceAddress = SourceAddress.SaveTo(),
                       TargetAddress = TargetAddress.SaveTo(),
                   };
        }

        /// <summary>
        /// 初始化引用关系
        /// </summary>
        /// <param name="referenceRelations">引用关系</param>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            // Relations from the base type are added first, then one NewAddress entry for each
            // address property; the transfer capacity gets no entry here.
            base.InitializeReferenceRelations(referenceRelations);
            // Registering both the source and target properties with ReferenceTypes.NewAddress
            // ties the two child addresses into the reference-relation list.
            referenceRelations.Add(new ReferenceRelationInfo(SourceAddressProperty, ReferenceTypes.NewAddress));
            referenceRelations.Add(new ReferenceRelationInfo(TargetAddressProperty, ReferenceTypes.NewAddress));
        }
    }
}
