/*
 * Holds the editable settings of a combined indicator as a CSLA-style business object over
 * IndicatorCombinedData: an address, a bit count, a number format, a list of statuses and invalid
 * input handling. Load fills every property without triggering rules, derives each status
 * condition's data type, value range and address case from DataType and BitCount, and then runs
 * the rules once. Later changes to DataType or BitCount are pushed into every status condition by
 * PropertyHasChanged. The address is either the indicator's own loaded address or the address of
 * the owning switch's first bit action, and the nested validation rule writes whichever applies
 * into Address.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Torvoto.Annotations;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common.InvalidInput;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorCombined;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Components.Parts.Indicator.Combined
{
    /// <summary>
    /// IndicatorCombinedInfo
    /// </summary>
    public class IndicatorCombinedInfo : DataModelBase<IndicatorCombinedInfo, IndicatorCombinedData>,IIndicatorCombined
    {
        /// <summary>
        /// Registered as a child relationship, as are Statuses and InvalidInput, so CSLA treats
        /// these objects as part of this object's graph rather than as plain values.
        /// </summary>
        public static readonly PropertyInfo<NewAddressInfo> AddressProperty =
            RegisterProperty(c => c.Address, RelationshipTypes.Child);

        /// <summary>
        /// 与开关作为同一地址
        /// </summary>
        public static readonly PropertyInfo<bool> IsSameAsSwitchAddressProperty =
            RegisterProperty(c => c.IsSameAsSwitchAddress);

        /// <summary>
        /// 显示与开关作为同一地址的选项
        /// </summary>
        public static readonly PropertyInfo<bool> IsSameAsSwitchAddressShowProperty =
            RegisterProperty(c => c.IsSameAsSwitchAddressShow);

        /// <summary>
        /// The number of bits combined; GetMinimum and GetMaximun derive every status range from
        /// it.
        /// </summary>
        public static readonly PropertyInfo<int> BitCountProperty =
            RegisterProperty(c => c.BitCount);

        public static readonly PropertyInfo<MultiBitCombineDataType> DataTypeProperty =
            RegisterProperty(c => c.DataType);

        public static readonly PropertyInfo<CombinedStatusList> StatusesProperty =
            RegisterProperty(c => c.Statuses, RelationshipTypes.Child);

        public static readonly PropertyInfo<InvalidInputInfo> InvalidInputProperty =
            RegisterProperty(c => c.InvalidInput, RelationshipTypes.Child);

        /// <summary>
        /// Resolves the child objects in Load and is also used by the nested rule to build the
        /// switch-linked address.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Initializes a new instance of the <see cref="IndicatorCombinedInfo"/> class.
        /// </summary>
        public IndicatorCombinedInfo([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException("resolver");
            }

            _resolver = resolver;
        }

        /// <summary>
        /// Kept from the last Load call; null until Load has run.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }

        public AddressLabel.IAddressLabelService AddressLabelService { get; private set; }

        [CanBeNull]
        public NewAddressInfo Address
        {
            get { return GetProperty(AddressProperty); }
            private set { SetProperty(AddressProperty, value); }
        }

        /// <summary>
        /// 与开关作为同一地址
        /// </summary>
        public bool IsSameAsSwitchAddress
        {
            get { return GetProperty(IsSameAsSwitchAddressProperty); }
            set { SetProperty(IsSameAsSwitchAddressProperty, value); }
        }
        /// <summary>
        /// 显示与开关作为同一地址的选项
        /// </summary>
        public bool IsSameAsSwitchAddressShow
        {
            get { return GetProperty(IsSameAsSwitchAddressShowProperty); }
            set { SetProperty(IsSameAsSwitchAddressShowProperty, value); }
        }

        /// <summary>
        /// Gets or sets the bit count.
        /// </summary>
        /// <value>The bit count.</value>
        public int BitCount
        {
            get { return GetProperty(BitCountProperty); }
            set { SetProperty(BitCountProperty, value); }
        }

        public MultiBitCombineDataType DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        [NotNull]
        public CombinedStatusList Statuses
        {
            get { return GetProperty(StatusesProperty); }
            private set { SetProperty(StatusesProperty, value); }
        }

        public InvalidInputInfo InvalidInput
        {
            get { return GetProperty(InvalidInputProperty); }
            private set { SetProperty(InvalidInputProperty, value); }
        }

        /// <summary>
        /// These interface members expose the same child objects through their interface types.
        /// </summary>
        INewAddress IIndicatorCombined.Address
        {
            get { return Address; }
        }

        IInvalidInput IIndicatorCombined.InvalidInput
        {
            get { return InvalidInput; }
        }

        IEnumerable<ICombinedStatus> IIndicatorCombined.Statuses
        {
            get { return Statuses; }
        }

        [NotNull]
        public IndicatorCombinedInfo Load(
            [NotNull] IndicatorCombinedData data,
            [NotNull] IDeviceService deviceService,
            [NotNull] AddressLabel.IAddressLabelService addressLabelService,
            [NotNull] IEventAggregator eventAggregator,
            bool isSameAsSwitchAddressShow = false)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            if (deviceService == null)
            {
                throw new ArgumentNullException("deviceService");
            }

            if (addressLabelService == null)
            {
                throw new ArgumentNullException("addressLabelService");
            }

            Data = data;
            DeviceService = deviceService;
            AddressLabelService = addressLabelService;
            // In CSLA, setters inside BypassPropertyChecks store values without running rules or
            // the PropertyHasChanged override, so status conditions are not rewritten while fields
            // are filled one by one.
            using (BypassPropertyChecks)
            {
                Address = _resolver.Resolve<NewAddressInfo>().Load(data.Address.Clone(), deviceService, addressLabelService, DataTypeCase.Bit, true, true);
                IsSameAsSwitchAddress = data.IsSameAsSwitchAddress;
                // BitCount and DataType must be set before Statuses, because GetDataType,
                // GetMinimum, GetMaximun and GetAddressDataTypeCase read them to configure every
                // loaded status.
                BitCount = data.BitCount;
                DataType = data.DataType;
                Statuses = _resolver.Resolve<CombinedStatusList>().Load(
                    data.Statuses,
                    GetDataType(),
                    GetMinimum(),
                    GetMaximun(),
                    deviceService,
                    addressLabelService,
                    GetAddressDataTypeCase());
                InvalidInput = _resolver.Resolve<InvalidInputInfo>().Load(data.InvalidInput, deviceService, addressLabelService);
                IsSameAsSwitchAddressShow = isSameAsSwitchAddressShow;
            }
            // A snapshot of the indicator's own address; the validation rule puts it back into
            // Address whenever IsSameAsSwitchAddress is false.
            _preAddressInfo = Address;
            // The linked address is taken from the switch before the rules run; the parents of
            // this model are not attached yet, so the switch is reached through the data's parents.
            SetExternalAddressFromSwitch(data.Parent?.Parent?.Parent?.Parent as SwitchInfo);
            // Rules run once here, after both _preAddressInfo and the switch address are known,
            // and they may replace Address.
            BusinessRules.CheckRules();
            return this;
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // A format change alters the data type, the range and the address case, so all four
            // condition values of every status are rewritten.
            if (property == DataTypeProperty)
            {
                foreach (var item in Statuses)
                {
                    item.Condition.DataTypeCase = GetAddressDataTypeCase();
                    item.Condition.DataType = GetDataType();
                    item.Condition.Minimum = GetMinimum();
                    item.Condition.Maximum = GetMaximun();
                }

                
            }
            // A bit count change affects only the range, because the type and the address case
            // depend on DataType alone.
            if (property == BitCountProperty)
            {
                foreach (var item in Statuses)
                {
                    
                    item.Condition.Minimum = GetMinimum();
                    item.Condition.Maximum = GetMaximun();
                }
            }
            if (property == IsSameAsSwitchAddressProperty)
            {
                // Reaches the switch through the attached parent chain. If any parent is missing
                // or of another type, the cast yields null and the switch address becomes null,
                // which the rule reports when IsSameAsSwitchAddress is true. This runs before
                // base.PropertyHasChanged, which in CSLA checks the property's rules, so the rule
                // sees the fresh address.
                SetExternalAddressFromSwitch((((Parent as IndicatorRegisterControlInfo)?.Parent as IndicatorUsageInfo)?.Parent as IndicatorInfo)?.Data.Parent as SwitchInfo);
            }
            base.PropertyHasChanged(property);
        }


        /// <summary>
        /// The lowest value a status condition may use: 0 as uint for BCD and unsigned. For signed
        /// it is the two's complement minimum; for example, BitCount 4 gives -(16 / 2) = -8 as int.
        /// </summary>
        public object GetMinimum()
        {
            switch (DataType)
            {
                case MultiBitCombineDataType.Bcd:
                case MultiBitCombineDataType.UnsignedNum:
                {
                    return (uint)0;
                }
                case MultiBitCombineDataType.SignedNum:
                {
                    return (int)-(Math.Pow(2, BitCount) / 2);
                }
                // Any enum value not handled above throws here, as in the three sibling methods,
                // so an unknown format makes Load or PropertyHasChanged throw rather than produce
                // a range.
                default:
                {
                    throw new InvalidEnumArgumentException(nameof(DataType), (int)DataType, typeof(MultiBitCombineDataType));
                }
            }
        }



        /// <summary>
        /// The highest condition value. For BitCount 4, BCD and unsigned give 2^4 - 1 = 15 as uint,
        /// and signed gives 16 / 2 - 1 = 7 as int. Math.Pow works in double and the result is then
        /// cast.
        /// </summary>
        public object GetMaximun()
        {
            switch (DataType)
            {
                case MultiBitCombineDataType.Bcd:
                case MultiBitCombineDataType.UnsignedNum:
                {
                    //无符号数 从0开始计数
                    return (uint)(Math.Pow(2, BitCount) - 1);
                }
                case MultiBitCombineDataType.SignedNum:
                {
                    return (int)((Math.Pow(2, BitCount) / 2) - 1);
                }
                default:
                {
                    throw new InvalidEnumArgumentException(nameof(DataType), (int)DataType, typeof(MultiBitCombineDataType));
                }
            }
        }


        /// <summary>
        /// Picks the data type that matches the boxed types GetMinimum and GetMaximun return: UInt
        /// for BCD and unsigned, Int for signed.
        /// </summary>
        public DataType GetDataType()
        {
            switch (DataType)
            {
                case MultiBitCombineDataType.Bcd:
                case MultiBitCombineDataType.UnsignedNum:
                {
                    return FenviDor.Hmi.DataType.UInt;
                }
                case MultiBitCombineDataType.SignedNum:
                {
                    return FenviDor.Hmi.DataType.Int;
                }
                default:
                {
                    throw new InvalidEnumArgumentException(nameof(DataType), (int)DataType, typeof(MultiBitCombineDataType));
                } 
            }
        }


        /// <summary>
        /// BCD and hex conditions both address a word.
        /// </summary>
        public DataTypeCase GetAddressDataTypeCase()
        {
            // Every handled format yields Word; the switch still rejects unknown values.
            switch (DataType)
            {
                case MultiBitCombineDataType.Bcd:
                case MultiBitCombineDataType.UnsignedNum:
                {
                    return DataTypeCase.Word;
                }
                case MultiBitCombineDataType.SignedNum:
                {
                    return DataTypeCase.Word;
                }
                default:
                {
                    throw new InvalidEnumArgumentException(nameof(DataType), (int)DataType, typeof(MultiBitCombineDataType));
                }
            }
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // The rule is keyed on IsSameAsSwitchAddress but lists Address as affected, and the
            // dependency below reruns it whenever Address changes.
            BusinessRules.AddRule(new IsSameAsSwitchAddressValidateRule());
            BusinessRules.AddRule(new Dependency(AddressProperty, IsSameAsSwitchAddressProperty)); //将地址验证加入协同效果 让其重新检查
        }


        /// <summary>
        /// Takes the switch's actions from the message, then goes through the same change path as
        /// toggling IsSameAsSwitchAddress. That path re-reads the switch from the parent chain and
        /// reruns the rule.
        /// </summary>
        public void Handle(SwitchActionsChangedMessage message)
        {
            SetExternalAddress(message);
            this.PropertyHasChanged(IsSameAsSwitchAddressProperty);
        }

        private void SetExternalAddressFromSwitch(SwitchInfo switchInfo)
        {
            // A null switch, or one with UseSwitch false, produces a message with no actions,
            // which clears the switch address.
            SetExternalAddress(new SwitchActionsChangedMessage()
            {
                Actions = switchInfo != null && switchInfo.SwitchSettings.UseSwitch ? switchInfo.SwitchSettings.ActionList : null,
            });
        }

        private void SetExternalAddress(SwitchActionsChangedMessage message)
        {
            // Only the first bit action counts. Other action types are skipped, and a list without
            // a bit action leaves the address null.
            var first = message.Actions?.FirstOrDefault(t => t is BitSwitchActionData);
            var switchActionData = first as BitSwitchActionData;
            _externalAddress = switchActionData?.Address;
        }

        /// <summary>
        /// Chooses the source of Address from IsSameAsSwitchAddress and reports an error when the
        /// chosen source is missing.
        /// </summary>
        private class IsSameAsSwitchAddressValidateRule : PropertyRule
        {
            public IsSameAsSwitchAddressValidateRule()
                : base(IsSameAsSwitchAddressProperty)
            {
                AffectedProperties.Add(AddressProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (IndicatorCombinedInfo)context.Target;
                if (target.IsSameAsSwitchAddress == false)
                {
                    // Without an own address the rule fails with the add-bit-address message and
                    // leaves Address unchanged.
                    if (target._preAddressInfo == null)
                    {
                        context.AddErrorResult(StringParser.Parse("${res:NewIndicator_AddBitAddress}"));
                        return;
                    }

                    // Restores the snapshot taken in Load as the rule's output for Address.
                    target.AddOutValueAndSyncData(context, AddressProperty, target._preAddressInfo);
                }

                if (target.IsSameAsSwitchAddress)
                {
                    // With the flag set but no bit action on the switch, the rule fails with the
                    // add-switch-address message.
                    if (target._externalAddress == null)
                    {
                        context.AddErrorResult(StringParser.Parse("${res:NewIndicator_AddSwitchAddress}"));
                        return;
                    }

                    var currentPojectService = HmiServices.ProjectService.CurrentProject?.Services;
                    // With no open project the rule ends without an error and without changing
                    // Address.
                    if (currentPojectService == null)
                    {
                        return;
                    }

                    // A new NewAddressInfo is built from the switch's address on every run, loaded
                    // with the Bit address case like the indicator's own address.
                    target.AddOutValueAndSyncData(
                        context,
                        AddressProperty,
                        target._resolver.Resolve<NewAddressInfo>().Load(
                            target._externalAddress,
                            currentPojectService.DeviceService,
                            currentPojectService.AddressLabelService,
                            DataTypeCase.Bit,
                            true, 
                            true));
                }
            }
        }

        /// <summary>
        /// Set only in Load, so when the rule writes Address this snapshot stays unchanged.
        /// </summary>
        private NewAddressInfo _preAddressInfo;

        /// <summary>
        /// The address of the switch's bit action; it is replaced on every SetExternalAddress call
        /// and is null when there is none.
        /// </summary>
        private AddressData _externalAddress;
    }
}
