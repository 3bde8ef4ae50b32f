/*
 * Editable model of a bit indicator part. It holds the bit address it watches, a flag that makes
 * it follow the switch's address instead, negative logic and a child list of bit statuses. It is
 * created either from a device service, which gives it a fresh bit address, or from an
 * IndicatorBitDto, and SaveTo writes the stored values back. The address is registered as a CSLA
 * child and as a NewAddress reference. IsPropertyEffective treats the address as inactive while
 * IsSameAsSwitchAddress is true, and IndicatorBitAddressProvider skips it under the same
 * condition.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Csla;
using Csla.Core;
using Torvoto;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Parts.Indicator.BitStatus;
using FenviDor.Hmi.Reference;
using FenviDor.Reference;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorBit
{
    /// <summary>
    /// 位指示构件
    /// </summary>
    [Serializable]
    public class IndicatorBitData : ReversableBusinessBase<IndicatorBitData>, FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty.IIndicatorBit
    {
        /// <summary>
        /// 否是负逻辑
        /// </summary>
        public bool IsNegativeLogic
        {
            get { return GetProperty(IsNegativeLogicProperty); }
            set { SetProperty(IsNegativeLogicProperty, value); }
        }

        /// <summary>
        /// 所指示的地址
        /// </summary>
        [CanBeNull]
        public AddressData Address
        {
            get { return GetProperty(AddressProperty); }
            set { SetProperty(AddressProperty, value); }
        }

        /// <summary>
        /// 是否与开关地址相同
        /// </summary>
        public bool IsSameAsSwitchAddress
        {
            get { return GetProperty(IsSameAsSwitchAddressProperty); }
            set { SetProperty(IsSameAsSwitchAddressProperty, value); }
        }

        /// <summary>
        /// 是否同步发送开关地址
        /// </summary>
        public bool IsSameAsSwitchAddressShow
        {
            // This flag is neither loaded from nor written to the Dto, so after loading it holds
            // its registered default.
            get { return GetProperty(IsSameAsSwitchAddressShowProperty); }
            set { SetProperty(IsSameAsSwitchAddressShowProperty, value); }
        }

        /// <summary>
        /// 所指示的状态集合
        /// </summary>
        [NotNull]
        public BitStatusDataList Statuses
        {
            // The setter is private, so the list is assigned once in each constructor and then
            // edited in place.
            get { return GetProperty(StatusesProperty); }
            private set { SetProperty(StatusesProperty, value); }
        }

        /// <summary>
        /// 所指示的地址
        /// </summary>
        INewAddress FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty.IIndicatorBit.Address
        {
            // This explicit interface member returns the same AddressData as the INewAddress view
            // that the location manager and address provider read.
            get { return Address; }
        }

        /// <summary>
        /// 新建构件模型
        /// </summary>
        public IndicatorBitData([NotNull]IDeviceService deviceService)
        {
            if (deviceService == null)
            {
                throw new ArgumentNullException("deviceService");
            }

            using (BypassPropertyChecks)
            {
                // A new part gets a bit address from the device service, and that address's data
                // type visibility flag is cleared right after.
                Address = AddressData.CreateBit(deviceService);
                Address.IsDataTypeVisibility = false;
                // The status list starts empty, so Statuses is not null for a new part.
                Statuses = new BitStatusDataList();
            }
        }

        /// <summary>
        /// 由Dto构建
        /// </summary>
        /// <param name="dto"></param>
        public IndicatorBitData([NotNull] IndicatorBitDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            using (BypassPropertyChecks)
            {
                // The address is always rebuilt from the Dto, even when IsSameAsSwitchAddress is
                // set.
                Address = new AddressData(dto.Address);
                IsSameAsSwitchAddress = dto.IsSameAsSwitchAddress;
                Statuses = new BitStatusDataList(dto.Statuses);
                IsNegativeLogic = dto.IsNegativeLogic;
            }
        }

        /// <summary>
        /// 导出Dto
        /// </summary>
        /// <returns></returns>
        [NotNull]
        public IndicatorBitDto SaveTo()
        {
            // Version is written as 1 on every save.
            return new IndicatorBitDto
            {
                Address = Address.SaveTo(),
                Statuses = Statuses.SaveTo(),
                IsSameAsSwitchAddress = IsSameAsSwitchAddress,
                IsNegativeLogic = IsNegativeLogic,
                Version = 1
            };
        }

        /// <summary>
        /// Csla回调
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Only the address is added to the reference relations collected by the base class,
            // tagged as NewAddress.
            referenceRelations.Add(new ReferenceRelationInfo(AddressProperty, ReferenceTypes.NewAddress));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == AddressProperty)
            {
                // For example, when IsSameAsSwitchAddress is true the address is reported as not
                // effective. Every other property is decided by the base class.
                return !IsSameAsSwitchAddress;
            }
            return base.IsPropertyEffective(property);
        }

        #region Property Definitions

        /// <summary>
        /// 否是负逻辑
        /// </summary>
        public static readonly PropertyInfo<bool> IsNegativeLogicProperty = RegisterProperty<bool>(c => c.IsNegativeLogic);

        /// <summary>
        /// 所指示的地址
        /// </summary>
        public static readonly PropertyInfo<AddressData> AddressProperty = RegisterProperty<AddressData>(c => c.Address, RelationshipTypes.Child);

        /// <summary>
        /// 是否与开关地址相同
        /// </summary>
        public static readonly PropertyInfo<bool> IsSameAsSwitchAddressProperty = RegisterProperty<bool>(c => c.IsSameAsSwitchAddress);

        /// <summary>
        /// 是否同步发送开关地址
        /// </summary>
        public static readonly PropertyInfo<bool> IsSameAsSwitchAddressShowProperty = RegisterProperty<bool>(c => c.IsSameAsSwitchAddressShow);

        /// <summary>
        /// 所指示的状态集合
        /// </summary>
        public static readonly PropertyInfo<BitStatusDataList> StatusesProperty = RegisterProperty<BitStatusDataList>(c => c.Statuses, RelationshipTypes.Child);

        #endregion
    }
}
