/*
 * Holds the editable control-settings model built from a ControlSettingsData record. Load stores
 * the services and data, builds five child models through the resolver, and copies the keyboard
 * and focus flags, all inside BypassPropertyChecks so no rule runs while loading. Two business
 * rules link UseKeyboard and KeyId. Turning the keyboard off remembers the current KeyId in
 * _preKeyId, and turning it on writes that remembered value back. While the keyboard is in use,
 * KeyId is checked against the current project's device service. CheckRules runs the KeyId check
 * on demand; the view model calls it once its child views are set up.
 */
using System;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common.NotificationSettings;
using FenviDor.Hmi.Components.Common.Sound;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Components.Parts.ControlSettingsNew
{
    public class ControlSettingsInfo : DataModelBase<ControlSettingsInfo, Models.Components.Parts.ControlSettingsNew.ControlSettingsData>
    {
        /// <summary>
        /// Child properties hold whole sub-models. Each one is replaced as a unit by Load rather
        /// than edited field by field here.
        /// </summary>
        public static readonly Csla.PropertyInfo<EnableControlSettingsInfo> EnableControlSettingsProperty =
            RegisterProperty<EnableControlSettingsInfo>(c => c.EnableControlSettings, Csla.RelationshipTypes.Child);

        public static readonly Csla.PropertyInfo<SoundSettingsInfo> SoundSettingsProperty =
            RegisterProperty<SoundSettingsInfo>(c => c.SoundSettings, Csla.RelationshipTypes.Child);

        public static readonly Csla.PropertyInfo<SafetySettingsInfo> SafetySettingsProperty =
            RegisterProperty<SafetySettingsInfo>(c => c.SafetySettings, Csla.RelationshipTypes.Child);

        /// <summary>
        /// WrittenBeforeAction and WrittenAfterAction share the NotificationSettingsInfo type. Load
        /// resolves each one separately and fills it from its own data field.
        /// </summary>
        public static readonly Csla.PropertyInfo<NotificationSettingsInfo> WrittenBeforeActionProperty = RegisterProperty<NotificationSettingsInfo>(c => c.WrittenBeforeAction, Csla.RelationshipTypes.Child);

        public static readonly Csla.PropertyInfo<NotificationSettingsInfo> WrittenAfterActionProperty = RegisterProperty<NotificationSettingsInfo>(c => c.WrittenAfterAction, Csla.RelationshipTypes.Child);

        public static readonly Csla.PropertyInfo<bool> UseKeyboardProperty =
            RegisterProperty<bool>(c => c.UseKeyboard);

        public static readonly Csla.PropertyInfo<int> KeyIdProperty =
            RegisterProperty<int>(c => c.KeyId);

        public static readonly Csla.PropertyInfo<bool> IsFocuseAlawysInvalidProperty =
            RegisterProperty<bool>(c => c.IsFocuseAlawysInvalid);

        public static readonly Csla.PropertyInfo<bool> IsFocuseConditionInvalidProperty =
            RegisterProperty<bool>(c => c.IsFocuseConditionInvalid);

        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// KeyId remembered while the keyboard is off. It starts as the loaded KeyId, is
        /// overwritten by UseKeyboardRule whenever UseKeyboard turns false, and is written back
        /// into KeyId when UseKeyboard turns true.
        /// </summary>
        private int _preKeyId;

        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        [NotNull]
        public EnableControlSettingsInfo EnableControlSettings { get => GetProperty(EnableControlSettingsProperty); set => SetProperty(EnableControlSettingsProperty, value); }

        [NotNull]
        public SoundSettingsInfo SoundSettings { get => GetProperty(SoundSettingsProperty); set => SetProperty(SoundSettingsProperty, value); }

        [NotNull]
        public SafetySettingsInfo SafetySettings { get => GetProperty(SafetySettingsProperty); set => SetProperty(SafetySettingsProperty, value); }

        [NotNull]
        public NotificationSettingsInfo WrittenBeforeAction { get => GetProperty(WrittenBeforeActionProperty); set => SetProperty(WrittenBeforeActionProperty, value); }

        [NotNull]
        public NotificationSettingsInfo WrittenAfterAction { get => GetProperty(WrittenAfterActionProperty); set => SetProperty(WrittenAfterActionProperty, value); }

        public bool UseKeyboard { get => GetProperty(UseKeyboardProperty); set => SetProperty(UseKeyboardProperty, value); }

        public int KeyId { get => GetProperty(KeyIdProperty); set => SetProperty(KeyIdProperty, value); }

        public bool IsFocuseAlawysInvalid { get => GetProperty(IsFocuseAlawysInvalidProperty); set => SetProperty(IsFocuseAlawysInvalidProperty, value); }

        public bool IsFocuseConditionInvalid { get => GetProperty(IsFocuseConditionInvalidProperty); set => SetProperty(IsFocuseConditionInvalidProperty, value); }

        public ControlSettingsInfo([NotNull]IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>
        /// Returns this so a caller can chain Resolve&lt;T&gt;().Load(...), as this method does for
        /// its own children. The services are assigned before the null check on data, so a null
        /// data throws after DeviceService and AddressLabelService are already set.
        /// </summary>
        public ControlSettingsInfo Load([NotNull]Models.Components.Parts.ControlSettingsNew.ControlSettingsData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));

            Data = data ?? throw new ArgumentNullException(nameof(data));
            // Setting properties under BypassPropertyChecks skips the business rules. Without it,
            // assigning UseKeyboard here would run UseKeyboardRule and change KeyId or _preKeyId
            // during loading.
            using (var bypassPropertyChecks = BypassPropertyChecks)
            {
                EnableControlSettings = _resolver.Resolve<EnableControlSettingsInfo>().Load(data.EnableControlSettings, deviceService, addressLabelService);
                SoundSettings = _resolver.Resolve<SoundSettingsInfo>().Load(data.SoundSettings);
                SafetySettings = _resolver.Resolve<SafetySettingsInfo>().Load(data.SafetySettings);
                WrittenBeforeAction = _resolver.Resolve<NotificationSettingsInfo>().Load(data.WrittenBeforeAction, deviceService, addressLabelService);
                WrittenAfterAction = _resolver.Resolve<NotificationSettingsInfo>().Load(data.WrittenAfterAction, deviceService, addressLabelService);

                UseKeyboard = data.UseKeyboard;
                KeyId = data.KeyId;
                _preKeyId = data.KeyId;
                IsFocuseAlawysInvalid = data.IsFocuseAlawysInvalid;
                IsFocuseConditionInvalid = data.IsFocuseConditionInvalid;
            }

            return this;
        }

        /// <summary>
        /// Runs only the rules attached to KeyIdProperty, that is KeyIdRule. Load bypassed the
        /// rules, so a loaded record with UseKeyboard true and an unknown KeyId shows no error
        /// until this is called.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules(KeyIdProperty);
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // UseKeyboardRule lists KeyId as an affected property. Because of that, every
            // UseKeyboard change also rechecks KeyId through KeyIdRule, after KeyId has been
            // restored.
            BusinessRules.AddRule(new UseKeyboardRule());
            BusinessRules.AddRule(new KeyIdRule());
        }

        /// <summary>
        /// Primary property is UseKeyboard, so this runs only when UseKeyboard changes, not when
        /// KeyId does. Example: with the keyboard on and KeyId 7, switching off stores 7 in
        /// _preKeyId. Editing KeyId to 9 while off leaves _preKeyId at 7. Switching back on writes
        /// 7 into KeyId.
        /// </summary>
        private class UseKeyboardRule : PropertyRule
        {
            public UseKeyboardRule() : base(UseKeyboardProperty)
            {
                this.AffectedProperties.Add(KeyIdProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (ControlSettingsInfo)context.Target;
                if (target.UseKeyboard)
                {
                    // On the first switch-on after load the KeyId taken from the loaded data is
                    // written.
                    target.AddOutValueAndSyncData(context, KeyIdProperty, target._preKeyId);
                }
                else
                {
                    target._preKeyId = target.KeyId;
                }
            }
        }

        /// <summary>
        /// Checks KeyId only while UseKeyboard is true. It uses the device service of
        /// HmiServices.ProjectService.CurrentProject, not the DeviceService passed to Load.
        /// </summary>
        private class KeyIdRule : PropertyRule
        {
            public KeyIdRule() : base(KeyIdProperty)
            {
            }

            protected override void Execute(RuleContext context)
            {
                var target = (ControlSettingsInfo)context.Target;

                if (target.UseKeyboard)
                {
                    var deviceService = HmiServices.ProjectService.CurrentProject?.Services.DeviceService;
                    // With no current project, or no device service on it, the rule ends without
                    // adding an error, so KeyId then passes.
                    if (deviceService == null)
                    {
                        return;
                    }

                    if (!deviceService.IsExistKeyboardId(target.KeyId))
                    {
                        // The message comes from the KeyboardNotExist resource key through
                        // StringParser.
                        context.AddErrorResult(StringParser.Parse("${res:KeyboardNotExist}"));
                    }
                }
            }
        }
    }
}
