/*
 * Models the bit indicator of a switch part: its negative-logic flag, the bit address it watches,
 * a two-item status list, and whether the address comes from the switch instead. Load fills the
 * fields without checks, remembers the indicator's own address, reads the switch's first
 * bit-action address and then runs the rules. The IsSameAsSwitchAddress rule picks what becomes
 * Address: the remembered own address when the flag is off, or one built from the switch action
 * address when it is on. Changes to the flag or to the switch's actions refresh the switch address
 * before the rules run again.
 */
using System.Linq;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorBit;
using FenviDor.Model;
using Csla;
using Csla.Core;
namespace FenviDor.Hmi.Components.Parts.Indicator.Bit;
public partial class IndicatorBitInfo : DataModelBase<IndicatorBitInfo, IndicatorBitData>, IIndicatorBit
{
    public static readonly PropertyInfo<bool> IsNegativeLogicProperty = RegisterProperty<bool>(c => c.IsNegativeLogic);
    public bool IsNegativeLogic
    {
        get { return GetProperty(IsNegativeLogicProperty); }
        set { SetProperty(IsNegativeLogicProperty, value); }
    }

    public static readonly PropertyInfo<NewAddressInfo?> AddressProperty = RegisterProperty<NewAddressInfo?>(c => c.Address, RelationshipTypes.Child);
    [CanBeNull]
    public NewAddressInfo? Address
    {
        get => GetProperty(AddressProperty);
        set => SetProperty(AddressProperty, value);
    }

    public static readonly PropertyInfo<bool> IsSameAsSwitchAddressProperty = RegisterProperty<bool>(c => c.IsSameAsSwitchAddress);
    public bool IsSameAsSwitchAddress
    {
        get => GetProperty(IsSameAsSwitchAddressProperty);
        set => SetProperty(IsSameAsSwitchAddressProperty, value);
    }

    public static readonly PropertyInfo<bool> IsSameAsSwitchAddressShowProperty = RegisterProperty<bool>(c => c.IsSameAsSwitchAddressShow);
    public bool IsSameAsSwitchAddressShow
    {
        get => GetProperty(IsSameAsSwitchAddressShowProperty);
        set => SetProperty(IsSameAsSwitchAddressShowProperty, value);
    }

    /// <summary>
    /// Both services are set by Load and stay null until it runs.
    /// </summary>
    public IDeviceService? DeviceService { get; private set; }
    public IAddressLabelService? AddressLabelService { get; private set; }

    public static readonly PropertyInfo<BitStatusList> StatusesProperty = RegisterProperty<BitStatusList>(c => c.Statuses, RelationshipTypes.Child);
    public BitStatusList Statuses
    {
        get => GetProperty(StatusesProperty);
        private set => SetProperty(StatusesProperty, value);
    }

    INewAddress? IIndicatorBit.Address => Address;

    public IndicatorBitInfo([NotNull] IDependencyResolver resolver)
    {
        Ensure.Argument.NotNull(resolver, "resolver");

        _resolver = resolver;
    }

    /// <summary>
    /// Must run before the model is used, because it sets the services and the private state that
    /// the rules read.
    /// </summary>
    [NotNull]
    public IndicatorBitInfo Load([NotNull] IndicatorBitData data,
        [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService, [NotNull] IEventAggregator eventAggregator, bool isSameAsSwitchAddressShow = false)
    {
        Ensure.Argument.NotNull(data, "data");
        Ensure.Argument.NotNull(deviceService, "deviceService");
        Ensure.Argument.NotNull(addressLabelService, "addressLabelService");

        Data = data;
        DeviceService = deviceService;
        AddressLabelService = addressLabelService;
        using (BypassPropertyChecks)
        {
            IsSameAsSwitchAddress = data.IsSameAsSwitchAddress;
            // Address is built from a clone of the stored address with the UIntWBits data type
            // case.
            Address = _resolver.Resolve<NewAddressInfo>().Load(data.Address.Clone(), deviceService, addressLabelService, DataTypeCase.UIntWBits, true, true);
            Statuses = _resolver.Resolve<BitStatusList>().Load(data.Statuses);
            IsNegativeLogic = data.IsNegativeLogic;


            IsSameAsSwitchAddressShow = isSameAsSwitchAddressShow;
        }
        // Remembers the indicator's own address; the rule restores it whenever
        // IsSameAsSwitchAddress is off, so turning the flag on and off again brings this address
        // back.
        _preAddressInfo = Address;

        // The linked address is taken from the switch before the rules run. The parents of this
        // model are not attached yet, so the switch is reached through the data's parents.
        SetExternalAddressFromSwitch(data.Parent?.Parent?.Parent?.Parent as SwitchInfo);

        // Rules run only after the external address is set, because the IsSameAsSwitchAddress rule
        // reads it; with the flag on and no bit action found, the rule reports the
        // add-switch-address error.
        BusinessRules.CheckRules();
        return this;
    }

    protected override void AddBusinessRules()
    {
        base.AddBusinessRules();
        // The Dependency makes a change to Address rerun the rules of IsSameAsSwitchAddress,
        // including IsSameAsSwitchAddressValidateRule.
        BusinessRules.AddRule(new IsSameAsSwitchAddressValidateRule());
        BusinessRules.AddRule(new Dependency(AddressProperty, IsSameAsSwitchAddressProperty));
    }

    protected override void PropertyHasChanged(IPropertyInfo property)
    {
        if (property == IsNegativeLogicProperty)
        {
            // Item 0 takes the indicator's flag and item 1 the opposite, so turning the flag on
            // gives true, false. Each assignment also runs BitStatusInfo's pairing handler, which
            // agrees with these values. At least two statuses are needed.
            if (IsNegativeLogic)
            {
                Statuses[0].IsNegativeLogic = true;
                Statuses[1].IsNegativeLogic = false;
            }
            else
            {
                Statuses[0].IsNegativeLogic = false;
                Statuses[1].IsNegativeLogic = true;
            }
        }

        if (property == IsSameAsSwitchAddressProperty)
        {
            // The attached parent chain (register control, usage, indicator) leads to the
            // indicator's data, whose parent is the switch; any missing link gives null and clears
            // the external address. This runs before the base call so the rules it triggers see
            // the fresh address.
            SetExternalAddressFromSwitch((((Parent as IndicatorRegisterControlInfo)?.Parent as IndicatorUsageInfo)?.Parent as IndicatorInfo)?.Data.Parent as SwitchInfo);
        }
        base.PropertyHasChanged(property);
    }
}

public partial class IndicatorBitInfo
{
    /// <summary>
    /// Stores the bit-action address from the message, then re-enters the IsSameAsSwitchAddress
    /// path, which looks the switch up again through the parents and reruns the rules.
    /// </summary>
    public void Handle(SwitchActionsChangedMessage message)
    {
        SetExternalAddress(message);
        PropertyHasChanged(IsSameAsSwitchAddressProperty);
    }

    // A missing or unused switch clears the external address; otherwise its actions supply it.
    private void SetExternalAddressFromSwitch(SwitchInfo switchInfo)
    {
        SetExternalAddress(new SwitchActionsChangedMessage { Actions = switchInfo != null && switchInfo.SwitchSettings.UseSwitch ? switchInfo.SwitchSettings.ActionList : null });
    }

    private void SetExternalAddress(SwitchActionsChangedMessage message)
    {
        // Only the first BitSwitchActionData counts; a null list or a list with no bit action
        // leaves the external address null.
        var switchAction = message.Actions?.FirstOrDefault(t => t is BitSwitchActionData) as BitSwitchActionData;
        _externalAddress = switchAction?.Address;
    }

    private AddressData? _externalAddress;
}

public partial class IndicatorBitInfo
{
    private readonly IDependencyResolver _resolver;
    private NewAddressInfo? _preAddressInfo;
    /// <summary>
    /// Runs for IsSameAsSwitchAddress and may replace Address, which is why Address is listed as
    /// affected.
    /// </summary>
    private class IsSameAsSwitchAddressValidateRule : PropertyRule
    {
        public IsSameAsSwitchAddressValidateRule() : base(IsSameAsSwitchAddressProperty)
        {
            AffectedProperties.Add(AddressProperty);
        }

        protected override void Execute(RuleContext context)
        {
            var target = (IndicatorBitInfo?)context.Target;
            if (!target.IsSameAsSwitchAddress)
            {
                // With the flag off, a missing own address is an error; otherwise the remembered
                // address is written back as Address.
                if (target._preAddressInfo == null)
                {
                    context.AddErrorResult(StringParser.Parse("${res:NewIndicator_AddBitAddress}"));
                    return;
                }

                target.AddOutValueAndSyncData(context, AddressProperty, target._preAddressInfo);
            }

            if (target.IsSameAsSwitchAddress)
            {
                if (target._externalAddress == null)
                {
                    context.AddErrorResult(StringParser.Parse("${res:NewIndicator_AddSwitchAddress}"));
                    return;
                }

                // Without a current project and its services, the rule stops quietly, leaving
                // Address unchanged and reporting no error.
                if (HmiServices.ProjectService.CurrentProject?.Services is not { } services) return;

                // The new address is built from the switch's address data with the current
                // project's services, not the ones passed to Load.
                target.AddOutValueAndSyncData(context, AddressProperty,
                    target._resolver.Resolve<NewAddressInfo>().Load(target._externalAddress, services.DeviceService,
                        services.AddressLabelService, DataTypeCase.UIntWBits, true, true));
            }
        }
    }
}
