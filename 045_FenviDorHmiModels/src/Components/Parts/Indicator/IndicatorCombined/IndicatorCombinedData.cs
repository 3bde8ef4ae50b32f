/*
 * Editable model of a combined indicator. It holds a first bit address, a bit count and a
 * MultiBitCombineDataType that together describe the indicated value, plus a child list of
 * combined statuses and an invalid-input state. Like the bit indicator, it can follow the switch
 * address instead, and then IsPropertyEffective marks its own address as inactive. It is built
 * either from a device service or from an IndicatorCombinedDto. SaveTo writes everything back, and
 * when Address is null it substitutes a default bit address built from the device service kept at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Csla.Core;
using Torvoto;
using FenviDor;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.InvalidInput;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using FenviDor.Hmi.Reference;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorCombined
{
    /// <summary>
    /// 合并的指示器构件
    /// </summary>
    [Serializable]
    public class IndicatorCombinedData : ReversableBusinessBase<IndicatorCombinedData>, IIndicatorCombined
    {
        /// <summary>
        /// Only the device-service constructor sets this field. A model built from a Dto, or one
        /// that has been deserialized, holds null here, and SaveTo's fallback address then carries
        /// no device or register.
        /// </summary>
        [NonSerialized]
        private readonly IDeviceService _deviceService;

        /// <summary>
        /// 指示的开始地址所在字的具体指示的位数
        /// </summary>
        public int BitCount
        {
            // This defaults to 2 through its property registration until a Dto or a caller sets
            // it, and nothing here checks it against DataType.
            get { return GetProperty(BitCountProperty); }
            set { SetProperty(BitCountProperty, value); }
        }

        /// <summary>
        /// 指示的开始地址所在字以及BitCount表示的转化类型
        /// </summary>
        public MultiBitCombineDataType DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        /// <summary>
        /// 所要指示的首bit位的地址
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
        /// 是否同步写入开关地址
        /// </summary>
        public bool IsSameAsSwitchAddressShow
        {
            get { return GetProperty(IsSameAsSwitchAddressShowProperty); }
            set { SetProperty(IsSameAsSwitchAddressShowProperty, value); }
        }

        /// <summary>
        /// 所指示的合并状态的集合
        /// </summary>
        [NotNull]
        public CombinedStatusDataList Statuses
        {
            get { return GetProperty(StatusesProperty); }
            // The setter is private, so the list is created once per constructor and then edited
            // in place.
            private set { SetProperty(StatusesProperty, value); }
        }

        /// <summary>
        /// 无效输入状态
        /// </summary>
        public InvalidInputData InvalidInput
        {
            get { return GetProperty(InvalidInputProperty); }
            // Like Statuses, this is assigned only in the constructors, so it is not null after
            // either constructor runs.
            private set { SetProperty(InvalidInputProperty, value); }
        }

        /// <summary>
        /// 指示的地址
        /// </summary>
        INewAddress IIndicatorCombined.Address
        {
            get { return Address; }
        }

        /// <summary>
        /// 无效输入状态
        /// </summary>
        IInvalidInput IIndicatorCombined.InvalidInput
        {
            get { return InvalidInput; }
        }

        /// <summary>
        /// 所指示的合并状态的集合
        /// </summary>
        IEnumerable<ICombinedStatus> IIndicatorCombined.Statuses
        {
            // The concrete list is returned through the interface as a sequence of
            // ICombinedStatus, and the location manager indexes that sequence by position.
            get { return Statuses; }
        }

        /// <summary>
        /// 新建构件模型
        /// </summary>
        /// <param name="deviceService"></param>
        public IndicatorCombinedData([NotNull]IDeviceService deviceService)
        {
            if (deviceService == null)
            {
                throw new ArgumentNullException("deviceService");
            }

            // Kept for SaveTo's default address; the constructor itself only uses the service
            // through CreateBit below.
            _deviceService = deviceService;

            using (BypassPropertyChecks)
            {
                // A new model starts with a bit address from the device service, an empty status
                // list and a fresh invalid-input state.
                Address = AddressData.CreateBit(deviceService);
                Statuses = new CombinedStatusDataList();
                InvalidInput = new InvalidInputData();
            }
        }

        /// <summary>
        /// 由Dto构建
        /// </summary>
        /// <param name="dto"></param>
        public IndicatorCombinedData([NotNull] IndicatorCombinedDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            using (BypassPropertyChecks)
            {
                // This constructor leaves _deviceService unset and does not load
                // IsSameAsSwitchAddressShow.
                Address = new AddressData(dto.Address);
                IsSameAsSwitchAddress = dto.IsSameAsSwitchAddress;
                BitCount = dto.BitCount;
                DataType = dto.DataType.FromDto();
                Statuses = new CombinedStatusDataList(dto.Statuses);
                InvalidInput = new InvalidInputData(dto.InvalidInput);
            }
        }

        /// <summary>
        /// 导出Dto
        /// </summary>
        /// <returns></returns>
        [NotNull]
        public IndicatorCombinedDto SaveTo()
        {
            // For example, if a model built from a device service later has Address set to null,
            // SaveTo writes a default that points at the local device. If the model came from a
            // Dto, the same case writes a default whose raw part has no device or register.
            return new IndicatorCombinedDto
            {
                Address = Address?.SaveTo() ?? GetDefaultBitAddress(_deviceService),
                IsSameAsSwitchAddress = IsSameAsSwitchAddress,
                BitCount = BitCount,
                DataType = DataType.ToDto(),
                Statuses = Statuses.SaveTo(),
                InvalidInput = InvalidInput.SaveTo()
            };
        }

        /// <summary>
        /// 获得设备的默认地址
        /// </summary>
        /// <param name="deviceService">设备服务</param>
        /// <returns>地址Dto</returns>
        private AddressDto GetDefaultBitAddress(IDeviceService deviceService)
        {
            // The default starts as a Bit address with Bit data type and an empty AddressRawDto.
            var ret = new AddressDto {AddressType = AddressTypeDto.Bit, DataType = DataTypeDto.Bit, Raw = new AddressRawDto()};
            // With a device service, the default address points at the local device and its first
            // bit register; if the device is not IHasRegisters or has no bit registers, RegisterId
            // stays null. Without one, the raw address is left unset.
            if (deviceService == null)
            {
                return ret;
            }
            // GetLocalDeviceId chooses the device, and its configuration is then looked up in
            // Devices by that id.
            var deviceId = deviceService.GetLocalDeviceId();
            if (ret.Raw != null)
            {
                ret.Raw.DeviceId = deviceId;
                var device = deviceService.Devices.GetValue(deviceId).GetConfiguration() as IHasRegisters;
                // The register used is the first one in the order that GetRegisters returns them.
                var register = device?.GetRegisters(AddressType.Bit).FirstOrDefault();
                ret.Raw.RegisterId = register?.RegisterId;
            }
            return ret;
        }

        /// <summary>
        /// Csla回调
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Only the address is added as a reference, tagged NewAddress; the statuses and the
            // invalid-input state add none here.
            referenceRelations.Add(new ReferenceRelationInfo(AddressProperty, ReferenceTypes.NewAddress));
        }
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == AddressProperty)
            {
                // When IsSameAsSwitchAddress is true, the model's own address is not effective,
                // and other properties fall through to the base class.
                return !IsSameAsSwitchAddress;
            }
            return base.IsPropertyEffective(property);
        }
        #region Property Definitions

        /// <summary>
        /// 指示的开始地址所在字的具体指示的位数
        /// </summary>
        public static readonly PropertyInfo<int> BitCountProperty = RegisterProperty<int>(c => c.BitCount, "BitCount", 2);

        /// <summary>
        /// 指示的开始地址所在字以及BitCount表示的转化类型
        /// </summary>
        public static readonly PropertyInfo<MultiBitCombineDataType> DataTypeProperty = RegisterProperty<MultiBitCombineDataType>(c => c.DataType);

        /// <summary>
        /// 所要指示的首bit位的地址
        /// </summary>
        public static readonly PropertyInfo<AddressData> AddressProperty = RegisterProperty<AddressData>(c => c.Address, RelationshipTypes.Child);

        /// <summary>
        /// 是否与开关地址相同
        /// </summary>
        public static readonly PropertyInfo<bool> IsSameAsSwitchAddressProperty = RegisterProperty<bool>(c => c.IsSameAsSwitchAddress);

        /// <summary>
        /// 是否同步写入开关地址
        /// </summary>
        public static readonly PropertyInfo<bool> IsSameAsSwitchAddressShowProperty = RegisterProperty<bool>(c => c.IsSameAsSwitchAddressShow);

        /// <summary>
        /// 所指示的合并状态的集合
        /// </summary>
        public static readonly PropertyInfo<CombinedStatusDataList> StatusesProperty = RegisterProperty<CombinedStatusDataList>(c => c.Statuses, RelationshipTypes.Child);

        /// <summary>
        /// 无效输入状态
        /// </summary>
        public static readonly PropertyInfo<InvalidInputData> InvalidInputProperty = RegisterProperty<InvalidInputData>(c => c.InvalidInput, RelationshipTypes.Child);

        #endregion
    }
}
