/*
 * Holds the editable state of a recipe-linked word indicator as registered CSLA properties: an
 * address, word and bit status lists, invalid-input settings, recipe identifiers, a data type, and
 * negative-logic and blink options. Instances are built either from a device service, which
 * creates a fresh word address and default values, or from a RecipeIndicatorDto, and SaveTo copies
 * the same fields back into a new DTO. The device service is kept only by the first constructor,
 * and SaveTo relies on it to build a fallback address when Address is null. Address counts as
 * effective only when the indicator does not share the switch address, and it is registered as a
 * NewAddress reference relation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Parts.Indicator;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.InvalidInput;
using FenviDor.Hmi.Models.Components.Parts.Indicator.BitStatus;
using FenviDor.Hmi.Reference;
using FenviDor.Reference;
using Csla;

namespace FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord
{
    [Serializable]
    public class RecipeIndicatorData : ReversableBusinessBase<RecipeIndicatorData>, IIndicatorWord
    {
        #region Fields

        /// <summary>
        /// Only the device-service constructor sets this field, and it is not serialized, so after
        /// DTO construction or deserialization it is null and GetDefaultWordAddress returns an
        /// address with no device or register.
        /// </summary>
        [NonSerialized]
        private readonly IDeviceService _deviceService;

        #region Properties

        /// <summary>
        /// A child relationship, so the address object takes part in the parent's edit and dirty
        /// tracking; it may be null, and SaveTo substitutes a default address in that case.
        /// </summary>
        public static readonly PropertyInfo<AddressData> AddressProperty =
            RegisterProperty<AddressData>(c => c.Address, RelationshipTypes.Child);

        [CanBeNull]
        public AddressData Address
        {
            get { return GetProperty(AddressProperty); }
            set { SetProperty(AddressProperty, value); }
        }

        /// <summary>
        /// Drives IsPropertyEffective: while true, Address is reported as not effective. The
        /// device-service constructor never assigns it, so it keeps the registered default of
        /// false.
        /// </summary>
        public static readonly PropertyInfo<bool> IsSameAsSwitchAddressProperty = RegisterProperty<bool>(c => c.IsSameAsSwitchAddress);

        public bool IsSameAsSwitchAddress
        {
            get { return GetProperty(IsSameAsSwitchAddressProperty); }
            set { SetProperty(IsSameAsSwitchAddressProperty, value); }
        }

        /// <summary>
        /// The registered field is named StatusesProperty although the property is WordStatusList;
        /// the setter is private and used only by the constructors, so the list is never replaced
        /// afterwards.
        /// </summary>
        public static readonly PropertyInfo<WordStatusDataList> StatusesProperty = RegisterProperty<WordStatusDataList>(c => c.WordStatusList, RelationshipTypes.Child);

        [NotNull]
        public WordStatusDataList WordStatusList
        {
            get { return GetProperty(StatusesProperty); }
            private set { SetProperty(StatusesProperty, value); }
        }

        public static readonly PropertyInfo<InvalidInputData> InvalidInputProperty = RegisterProperty<InvalidInputData>(c => c.InvalidInput, RelationshipTypes.Child);

        public InvalidInputData InvalidInput
        {
            get { return GetProperty(InvalidInputProperty); }
            private set { SetProperty(InvalidInputProperty, value); }
        }
        
        public static readonly PropertyInfo<string> RecipeAddressProperty = RegisterProperty<string>(c => c.RecipeAddress);

        public string RecipeAddress
        {
            get { return GetProperty(RecipeAddressProperty); }
            set { SetProperty(RecipeAddressProperty, value); }
        }

        public static readonly PropertyInfo<Guid> RecipeIdProperty = RegisterProperty<Guid>(c => c.RecipeId);

        public Guid RecipeId
        {
            get { return GetProperty(RecipeIdProperty); }
            set { SetProperty(RecipeIdProperty, value); }
        }

        public static readonly PropertyInfo<Guid> RecipeIdDataIdProperty = RegisterProperty<Guid>(c => c.RecipeIdDataId);

        public Guid RecipeIdDataId
        {
            get { return GetProperty(RecipeIdDataIdProperty); }
            set { SetProperty(RecipeIdDataIdProperty, value); }
        }

        public static readonly PropertyInfo<DataType> DataTypeProperty = RegisterProperty<DataType>(c => c.DataType);

        public DataType DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        /// <summary>
        /// These explicit interface members expose the concrete child objects through the
        /// IIndicatorWord abstractions; Statuses returns the list itself, not a copy.
        /// </summary>
        INewAddress IIndicatorWord.Address { get { return Address; } }

        IEnumerable<IWordStatus> IIndicatorWord.Statuses { get { return WordStatusList; } }

        IInvalidInput IIndicatorWord.InvalidInput { get { return InvalidInput; } }

        #endregion

        #region ISwitchPartTwoStateCommon

        public static readonly PropertyInfo<bool> IsNegativeLogicProperty = RegisterProperty<bool>(c => c.IsNegativeLogic);

        public bool IsNegativeLogic { get { return GetProperty(IsNegativeLogicProperty); } set { SetProperty(IsNegativeLogicProperty, value); } }

        public static readonly PropertyInfo<BlinkType> BlinkTypeProperty = RegisterProperty<BlinkType>(c => c.BlinkType);

        public BlinkType BlinkType { get { return GetProperty(BlinkTypeProperty); } set { SetProperty(BlinkTypeProperty, value); } }

        public static readonly PropertyInfo<int> BlinkRateProperty = RegisterProperty<int>(c => c.BlinkRate);

        public int BlinkRate { get { return GetProperty(BlinkRateProperty); } set { SetProperty(BlinkRateProperty, value); } }

        #endregion


        public static readonly PropertyInfo<BitStatusDataList> BitStatusListProperty = RegisterProperty<BitStatusDataList>(c => c.BitStatusList, RelationshipTypes.Child);

        [NotNull]
        public BitStatusDataList BitStatusList
        {
            get { return GetProperty(BitStatusListProperty); }
            private set { SetProperty(BitStatusListProperty, value); }
        }

        #endregion

        #region Constructors

        public RecipeIndicatorData([NotNull] IDeviceService deviceService, DataType dataType)
        {
            if (deviceService == null) throw new ArgumentNullException("deviceService");

            _deviceService = deviceService;

            // BypassPropertyChecks lets the initial values be stored without running business
            // rules, authorization or change notification, so a new object does not start with
            // rule results from half-set state.
            using (BypassPropertyChecks)
            {
                Address =AddressData.CreateWord(deviceService, dataType, true);
                // Set after CreateWord returns, so the freshly built address shows its data type
                // setting.
                Address.IsDataTypeVisibility = true;
                WordStatusList = new WordStatusDataList();
                InvalidInput = new InvalidInputData();
                RecipeAddress = "";
                RecipeId = Guid.Empty;
                RecipeIdDataId = Guid.Empty;
                // The dataType argument only shapes the address; the indicator's own DataType
                // always starts as Hex16.
                DataType = DataType.Hex16;
                IsNegativeLogic = false;
                BlinkType = BlinkType.None;
                BlinkRate = 0;
                BitStatusList = new BitStatusDataList();
            }
        }

        public RecipeIndicatorData([NotNull]RecipeIndicatorDto dto)
        {
            if (dto == null) throw new ArgumentNullException("dto");

            using (BypassPropertyChecks)
            {
                Address = new AddressData(dto.Address);
                IsSameAsSwitchAddress = dto.IsSameAsSwitchAddress;
                // A missing list is replaced on the incoming DTO itself, so the caller's object is
                // changed before the child list is built from it.
                if (dto.WordStatusList == null)
                    dto.WordStatusList = new List<WordStatusDto>();
                WordStatusList = new WordStatusDataList(dto.WordStatusList);
                InvalidInput = new InvalidInputData(dto.InvalidInput);
                RecipeAddress = dto.RecipeAddress;
                RecipeId = dto.RecipeId;
                RecipeIdDataId = dto.RecipeIdDataId;
                // Enum-like values arrive in DTO form and are converted with FromDto; SaveTo
                // reverses this with ToDto.
                DataType = dto.DataType.FromDto(); 
                IsNegativeLogic = dto.IsNegativeLogic;
                BlinkType = dto.BlinkType.FromDto();
                BlinkRate = dto.BlinkRate;
                if (dto.BitStatusList == null)
                    dto.BitStatusList = new List<BitStatusDto>();
                BitStatusList = new BitStatusDataList(dto.BitStatusList);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds a new DTO on every call; each child object and list writes its own DTO through
        /// its SaveTo, and a null Address is replaced by GetDefaultWordAddress using the stored
        /// device service.
        /// </summary>
        [NotNull]public RecipeIndicatorDto SaveTo()
        {
            return new RecipeIndicatorDto
            {
                IsSameAsSwitchAddress = IsSameAsSwitchAddress,
                WordStatusList = WordStatusList.SaveTo(),
                InvalidInput = InvalidInput.SaveTo(),
                Address = Address?.SaveTo() ?? GetDefaultWordAddress(_deviceService),
                RecipeAddress = RecipeAddress,
                RecipeId = RecipeId,
                RecipeIdDataId = RecipeIdDataId,
                DataType = DataType.ToDto(),
                IsNegativeLogic = IsNegativeLogic,
                BlinkType = BlinkType.ToDto(),
                BlinkRate = BlinkRate,
                BitStatusList = BitStatusList.SaveTo()
            };
        }

        /// <summary>
        /// Builds a Hex16 word address on the local device, pointing at that
        /// device's first Word register. RegisterId stays null when the device configuration does
        /// not implement IHasRegisters or has no Word registers.
        /// </summary>
        private AddressDto GetDefaultWordAddress(IDeviceService deviceService)
        {
            var address =
                new AddressDto
                {
                    AddressType = FenviDor.Models.HMI.AddressTypeDto.Word,
                    DataType = FenviDor.Models.HMI.DataTypeDto.Hex16,
                    Raw = new AddressRawDto()
                };

            // With no device service the address keeps an empty Raw part with neither DeviceId nor
            // RegisterId set.
            if (deviceService == null)
            {
                return address;
            }
            var localDeviceId = deviceService.GetLocalDeviceId();

            if (address.Raw != null)
            {
                address.Raw.DeviceId = localDeviceId;
                // If the local device's configuration is not IHasRegisters the cast yields null
                // and the chain stops; otherwise the first Word register is taken, or null when
                // the device has none. Note the GetValue result is used directly, so the local
                // device id must be present in Devices.
                var registerToComponentId = (deviceService.Devices.GetValue(localDeviceId).GetConfiguration() as IHasRegisters)
                                                          ?.GetRegisters(Hmi.Address.AddressType.Word)
                                                          .FirstOrDefault();
                // Only the register's RegisterId is copied into the raw address, not the register
                // object.
                address.Raw.RegisterId = registerToComponentId == null ? null : registerToComponentId.RegisterId;
            }

            return address;
        }

        /// <summary>
        /// Adds Address as a NewAddress reference after the base relations, so whatever reads
        /// reference relations sees this indicator's address alongside those of the base class.
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(new ReferenceRelationInfo(AddressProperty, ReferenceTypes.NewAddress));
        }

        /// <summary>
        /// For example, with IsSameAsSwitchAddress true a query for AddressProperty returns false,
        /// while any other property, such as BlinkRateProperty, gets the base class answer.
        /// </summary>
        public override bool IsPropertyEffective(Csla.Core.IPropertyInfo property)
        {
            if (property == AddressProperty)
            {
                return !IsSameAsSwitchAddress;
            }

            return base.IsPropertyEffective(property);
        }
        #endregion
    }
}
