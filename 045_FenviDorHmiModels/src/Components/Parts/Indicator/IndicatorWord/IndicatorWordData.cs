/*
 * Keeps the word-address settings of an indicator as a CSLA business object: the address it reads,
 * whether it shares the switch's address, its word statuses, and invalid-input handling. An
 * instance is built either from a device service, which creates a fresh word address, or from a
 * saved IndicatorWordDto. SaveTo writes the object back to a DTO, substituting a default word
 * address when Address is null. Address counts as effective only while IsSameAsSwitchAddress is
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.InvalidInput;
using FenviDor.Hmi.Reference;
using FenviDor.Models.HMI;
using FenviDor.Reference;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord
{
    [Serializable]
    public class IndicatorWordData : ReversableBusinessBase<IndicatorWordData>, IIndicatorWord
    {
        /// <summary>
        /// Marked NonSerialized, so a deserialized copy has it null, just like an instance built
        /// from a DTO.
        /// </summary>
        [NonSerialized] private readonly IDeviceService _deviceService;

        public static readonly PropertyInfo<AddressData> AddressProperty =
            RegisterProperty<AddressData>(c => c.Address, RelationshipTypes.PrivateField);

        public static readonly PropertyInfo<bool> IsSameAsSwitchAddressProperty =
            RegisterProperty<bool>(c => c.IsSameAsSwitchAddress);

        public static readonly PropertyInfo<bool> IsSameAsSwitchAddressShowProperty =
            RegisterProperty<bool>(c => c.IsSameAsSwitchAddressShow);

        public static readonly PropertyInfo<WordStatusDataList> StatusesProperty =
            RegisterProperty<WordStatusDataList>(c => c.Statuses, RelationshipTypes.PrivateField);

        public static readonly PropertyInfo<InvalidInputData> InvalidInputProperty =
            RegisterProperty<InvalidInputData>(c => c.InvalidInput, RelationshipTypes.PrivateField);

        [CanBeNull]
        public AddressData Address
        {
            get { return GetProperty(AddressProperty); }
            set { SetProperty(AddressProperty, value); }
        }

        /// <summary>
        /// These explicit interface members expose Address, Statuses and InvalidInput through the
        /// IIndicatorWord types, which is all the location and address managers use.
        /// </summary>
        INewAddress IIndicatorWord.Address => Address;

        public bool IsSameAsSwitchAddress
        {
            get { return GetProperty(IsSameAsSwitchAddressProperty); }
            set { SetProperty(IsSameAsSwitchAddressProperty, value); }
        }

        /// <summary>
        /// IsSameAsSwitchAddressShow is neither restored by the DTO constructor nor written by
        /// SaveTo, so after loading it is false until someone sets it.
        /// </summary>
        public bool IsSameAsSwitchAddressShow
        {
            get { return GetProperty(IsSameAsSwitchAddressShowProperty); }
            set { SetProperty(IsSameAsSwitchAddressShowProperty, value); }
        }

        [NotNull]
        public WordStatusDataList Statuses
        {
            get { return GetProperty(StatusesProperty); }
            private set { SetProperty(StatusesProperty, value); }
        }

        IEnumerable<IWordStatus> IIndicatorWord.Statuses => Statuses;

        public InvalidInputData InvalidInput
        {
            get { return GetProperty(InvalidInputProperty); }
            private set { SetProperty(InvalidInputProperty, value); }
        }

        IInvalidInput IIndicatorWord.InvalidInput => InvalidInput;

        public IndicatorWordData([NotNull] IDeviceService deviceService, DataType dataType)
        {
            if (deviceService == null)
            {
                throw new ArgumentNullException("deviceService");
            }

            _deviceService = deviceService;

            // Initial values are set inside BypassPropertyChecks so that the CSLA property checks
            // are skipped during construction.
            using (BypassPropertyChecks)
            {
                Address = AddressData.CreateWord(deviceService, dataType, true);
                // Only this constructor turns on IsDataTypeVisibility; the DTO constructor leaves
                // the flag as AddressData sets it.
                Address.IsDataTypeVisibility = true;                
                Statuses = new WordStatusDataList();
                InvalidInput = new InvalidInputData();
            }
        }

        /// <summary>
        /// Rebuilds from a saved DTO. The device service is not set here, so a null Address on such
        /// an instance is saved as a word address with no device or register set.
        /// </summary>
        public IndicatorWordData([NotNull] IndicatorWordDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            using (BypassPropertyChecks)
            {
                // Each child is rebuilt from its own part of the DTO. IsSameAsSwitchAddress is the
                // only flag restored.
                Address = new AddressData(dto.Address);
                IsSameAsSwitchAddress = dto.IsSameAsSwitchAddress;
                Statuses = new WordStatusDataList(dto.Statuses);
                InvalidInput = new InvalidInputData(dto.InvalidInput);
            }
        }

        [NotNull]
        public IndicatorWordDto SaveTo()
        {
            // Statuses and InvalidInput are dereferenced without checks; both constructors set
            // them, and their setters are private. Only a null Address leads to
            // GetDefaultWordAddress.
            return new IndicatorWordDto
            {
                IsSameAsSwitchAddress = IsSameAsSwitchAddress,
                Statuses = Statuses.SaveTo(),
                InvalidInput = InvalidInput.SaveTo(),
                Address = Address?.SaveTo() ?? GetDefaultWordAddress(_deviceService)
            };
        }

        /// <summary>
        /// Builds a word Bool address on the local device, pointed at the first
        /// word register of its configuration.
        /// </summary>
        private AddressDto GetDefaultWordAddress(IDeviceService deviceService)
        {
            var newAddressDto = new AddressDto
            {
                AddressType = AddressTypeDto.Word,
                DataType = DataTypeDto.Bool,
                Raw = new AddressRawDto()
            };

            // Returns early with Raw present but DeviceId and RegisterId left at their defaults.
            if (deviceService == null)
            {
                return newAddressDto;
            }
            var localDeviceId = deviceService.GetLocalDeviceId();
            // Raw was set in the initializer just above, so this check holds here.
            if (newAddressDto.Raw != null)
            {
                newAddressDto.Raw.DeviceId = localDeviceId;

                // The results of GetValue and GetConfiguration are used without null checks, so
                // the local device id must resolve to a device.
                var localDevice = deviceService.Devices.GetValue(localDeviceId);
                // The as-cast yields null when the configuration does not implement IHasRegisters;
                // RegisterId then stays null.
                var localConfig = localDevice.GetConfiguration() as IHasRegisters;
                // Takes the first word register the configuration lists, or null when there is
                // none. With word registers [A, B], the address points at A.
                var systemRegister =
                    localConfig?.GetRegisters(FenviDor.Hmi.Address.AddressType.Word)
                        .FirstOrDefault();
                newAddressDto.Raw.RegisterId = systemRegister?.RegisterId;
            }

            return newAddressDto;
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // Registers Address as a NewAddress reference, added after whatever relations the base
            // class supplies.
            referenceRelations.Add(new ReferenceRelationInfo(AddressProperty, ReferenceTypes.NewAddress));
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == AddressProperty)
            {
                // With IsSameAsSwitchAddress true, Address reports as not effective even though a
                // value is still stored and saved. Every other property uses the base rule.
                return !IsSameAsSwitchAddress;
            }

            return base.IsPropertyEffective(property);
        }
    }
}
