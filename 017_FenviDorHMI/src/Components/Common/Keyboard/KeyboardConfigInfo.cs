/*
 * Holds a keyboard configuration: a key mode with an optional bit control address, and a yes/no
 * choice of pop-up keyboard with its KeyBoardSettingInfo child. Load builds each child only for
 * the mode that needs it, creating objects through the dependency resolver. Two rules keep the
 * children in step afterwards. Moving KeyMode away from BitControl clears the address, and moving
 * it to BitControl creates a default bit address if none exists. Turning the pop-up keyboard off
 * clears the setting but keeps it in _preKeyBoardSetting, so turning it back on reloads from that
 * earlier data.
 */
using System;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.NumericChar.KeyBoard;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.Keyboard;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using DataTypeCase = FenviDor.Models.HMI.DataTypeCase;

namespace FenviDor.Hmi.Components.Common.Keyboard
{
    public class KeyboardConfigInfo : DataModelBase<KeyboardConfigInfo, KeyboardConfigData>, IKeyBoradConfig
    {
        /// <summary>
        /// Creates the NewAddressInfo and KeyBoardSettingInfo children, both in Load and in the
        /// rules.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Null until the pop-up keyboard is first turned on or off in a rule. It then holds the
        /// setting to restore, so a toggle from Yes to No and back to Yes keeps the earlier values.
        /// </summary>
        private KeyBoardSettingInfo _preKeyBoardSetting;

        /// <summary>
        /// Set by Load. KeyModeRule needs this and AddressLabelService to build a default address,
        /// so Load must run before KeyMode is changed.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        public KeyMode KeyMode
        {
            get { return GetProperty(KeyModeProperty); }
            set { SetProperty(KeyModeProperty, value); }
        }

        public static readonly PropertyInfo<KeyMode> KeyModeProperty =
            RegisterProperty<KeyMode>(c => c.KeyMode, RelationshipTypes.LazyLoad);

        public NewAddressInfo BitControlAddress
        {
            get { return GetProperty(BitControlAddressProperty); }
            set { SetProperty(BitControlAddressProperty, value); }
        }

        public static readonly PropertyInfo<NewAddressInfo> BitControlAddressProperty =
            RegisterProperty<NewAddressInfo>(c => c.BitControlAddress, RelationshipTypes.LazyLoad);

        public SettingPopKey UsePopKeyBoard
        {
            get { return GetProperty(UsePopKeyBoardProperty); }
            set { SetProperty(UsePopKeyBoardProperty, value); }
        }

        public static readonly PropertyInfo<SettingPopKey> UsePopKeyBoardProperty =
            RegisterProperty<SettingPopKey>(c => c.UsePopKeyBoard);

        public KeyBoardSettingInfo KeyBoardSetting
        {
            get { return GetProperty(KeyBoardSettingProperty); }
            set { SetProperty(KeyBoardSettingProperty, value); }
        }

        public static readonly PropertyInfo<KeyBoardSettingInfo> KeyBoardSettingProperty =
            RegisterProperty<KeyBoardSettingInfo>(c => c.KeyBoardSetting, RelationshipTypes.LazyLoad);

        /// <summary>
        /// Any child change, including one inside KeyBoardSetting, is raised as a change of
        /// BitControlAddress before the base handling runs.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            PropertyHasChanged(BitControlAddressProperty);

            base.OnChildChanged(e);
        }

        /// <summary>
        /// Explicit interface members expose the children through their interface types.
        /// </summary>
        IKeyBoardSetting IKeyBoradConfig.KeyBoardSetting => KeyBoardSetting;

        INewAddress IKeyBoradConfig.BitControlAddress => BitControlAddress;

        public KeyboardConfigInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public KeyboardConfigInfo Load([NotNull] KeyboardConfigData data, [NotNull] IDeviceService deviceService,
            [NotNull] IAddressLabelService addressLabelService)
        {
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));
            Data = data ?? throw new ArgumentNullException(nameof(data));

            // Properties are set with checks bypassed, so KeyModeRule and UsePopKeyBoardRule do
            // not run and rebuild children during loading.
            using (BypassPropertyChecks)
            {
                KeyMode = data.KeyMode;
                // Only BitControl mode loads an address; in other modes BitControlAddress stays
                // null.
                if (KeyMode == KeyMode.BitControl)
                {
                    BitControlAddress =
                      _resolver.Resolve<NewAddressInfo>().Load(data.BitControlAddress, deviceService, addressLabelService);
                }

                UsePopKeyBoard = data.UsePopKeyBoard;
                if (UsePopKeyBoard == SettingPopKey.Yes)
                {
                    // Load passes false for isGCode, so no default G-code keyboard is filled in
                    // here. UsePopKeyBoardRule passes the real flag when the option is switched
                    // on.
                    KeyBoardSetting = _resolver.Resolve<KeyBoardSettingInfo>().Load(data.KeyBoardSetting, false);
                }
            }

            return this;
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // When UsePopKeyBoard changes, rules for KeyBoardSetting run too; the same holds below
            // for KeyMode and BitControlAddress.
            BusinessRules.AddRule(new Dependency(UsePopKeyBoardProperty, KeyBoardSettingProperty));
            BusinessRules.AddRule(new UsePopKeyBoardRule());

            BusinessRules.AddRule(new Dependency(KeyModeProperty, BitControlAddressProperty));
            BusinessRules.AddRule(new KeyModeRule());
        }

        private class KeyModeRule : PropertyRule
        {
            public KeyModeRule() : base(KeyModeProperty)
            {
                CanRunAsAffectedProperty = false;
                // Both rules here run only on a real change of their property, never in
                // CheckRules, so a validation pass does not replace child objects.
                CanRunInCheckRules = false;

                // The rule must list BitControlAddress as affected to write its out value.
                AffectedProperties.Add(BitControlAddressProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (KeyboardConfigInfo)context.Target;

                if (target.KeyMode != KeyMode.BitControl)
                {
                    // Outside BitControl mode the address is dropped, with no copy kept.
                    target.AddOutValueAndSyncData(context, BitControlAddressProperty, null);
                    return;
                }

                // An existing address is kept. Otherwise a new bit address is built from
                // AddressData.CreateBit for the current device service.
                target.AddOutValueAndSyncData(context, BitControlAddressProperty,
                    target.BitControlAddress ??
                    target._resolver.Resolve<NewAddressInfo>()
                        .Load(AddressData.CreateBit(target.DeviceService), target.DeviceService,
                            target.AddressLabelService, default(DataTypeCase), true, true));
            }
        }

        private class UsePopKeyBoardRule : PropertyRule
        {
            public UsePopKeyBoardRule() : base(UsePopKeyBoardProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;

                AffectedProperties.Add(KeyBoardSettingProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (KeyboardConfigInfo)context.Target;

                if (target.UsePopKeyBoard != SettingPopKey.Yes)
                {
                    // The current setting is saved before it is cleared, so its Data can be
                    // reloaded when the option is turned back on.
                    target._preKeyBoardSetting = target.KeyBoardSetting;
                    target.AddOutValueAndSyncData(context, KeyBoardSettingProperty, null);
                    return;
                }

                var isGCode = false;

                // A G-code editor parent makes Load fill in the default G-code keyboard when no
                // character id is stored.
                if ((target.Parent as NumericCharKeyBoardInfo)?.Data?.Parent is FenviDor.Components.Parts.GCodeEditor.GCodeEditorInfo)
                {
                    isGCode = true;
                }

                // A new KeyBoardSettingInfo is loaded from the saved setting's Data, not the saved
                // object itself.
                if (target._preKeyBoardSetting != null)
                {
                    target.AddOutValueAndSyncData(context, KeyBoardSettingProperty,
                        target._resolver.Resolve<KeyBoardSettingInfo>().Load(target._preKeyBoardSetting.Data, isGCode));
                }
                else
                {
                    // On the first switch to Yes there is nothing saved, so the setting is built
                    // from KeyBoardSettingDto.Default().
                    target.AddOutValueAndSyncData(context, KeyBoardSettingProperty,
                        target._resolver.Resolve<KeyBoardSettingInfo>()
                            .Load(new KeyBoardSettingData(FenviDor.Components.Common.KeyBoardSetting.KeyBoardSettingDto.Default()), isGCode));
                    // The new default setting is saved here, so later toggles restore it.
                    target._preKeyBoardSetting = target.KeyBoardSetting;
                }
            }
        }
    }
}
