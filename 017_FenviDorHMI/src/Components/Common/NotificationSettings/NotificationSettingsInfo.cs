/*
 * Holds notification settings as a CSLA business object: a bit notification, a word notification
 * and a macro, each with its own on/off flag. Load copies stored data in with rule checks
 * bypassed. It builds a child notification only when that child's flag is set and stored data for
 * it exists. After loading, business rules keep each child in step with its flag. Switching a flag
 * on supplies a child, either the one kept from the last time it was switched off or a new
 * default; switching it off stashes the current child and clears the property. A separate rule
 * checks the macro selection against the current project's macro service.
 */
using Torvoto.Annotations;
using Torvoto.Infrastructure;

using FenviDor.Hmi;
using FenviDor.Hmi.Models.Components.Common.NotificationSettings;
using System;


using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Components.Common.NotificationSettings;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;

using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Services;
using FenviDor.Services.Fs;
namespace FenviDor.Hmi.Components.Common.NotificationSettings
{
    public class NotificationSettingsInfo : DataModelBase<NotificationSettingsInfo, NotificationSettingsData>, INotificationSettingsData
    {
        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        public static readonly PropertyInfo<bool> IsTriggerBitProperty =
            RegisterProperty<bool>(c => c.IsTriggerBit);

        public bool IsTriggerBit
        {
            get => GetProperty(IsTriggerBitProperty);
            set => SetProperty(IsTriggerBitProperty, value);
        }

        public static readonly PropertyInfo<BitNotificationInfo> BitNotificationProperty =
          RegisterProperty<BitNotificationInfo>(c => c.BitNotification, RelationshipTypes.Child);

        /// <summary>
        /// Load leaves this null when bit triggering is off or no stored bit data exists, and the
        /// bit rule clears it when the flag is switched off.
        /// </summary>
        [CanBeNull]
        public BitNotificationInfo BitNotification
        {
            get => GetProperty(BitNotificationProperty);
            set => SetProperty(BitNotificationProperty, value);
        }
        public static readonly PropertyInfo<bool> IsTriggerWordProperty =
    RegisterProperty<bool>(c => c.IsTriggerWord);

        public bool IsTriggerWord
        {
            get => GetProperty(IsTriggerWordProperty);
            set => SetProperty(IsTriggerWordProperty, value);
        }

        public static readonly PropertyInfo<WordNotificationInfo> WordNotificationProperty =
             RegisterProperty<WordNotificationInfo>(c => c.WordNotification, RelationshipTypes.Child);

        /// <summary>
        /// Null under the same conditions as BitNotification, but driven by IsTriggerWord.
        /// </summary>
        [CanBeNull]
        public WordNotificationInfo WordNotification
        {
            get => GetProperty(WordNotificationProperty);
            set => SetProperty(WordNotificationProperty, value);
        }
        public static readonly PropertyInfo<bool> IsTriggerMacroProperty =
    RegisterProperty<bool>(c => c.IsTriggerMacro);

        public bool IsTriggerMacro
        {
            get => GetProperty(IsTriggerMacroProperty);
            set => SetProperty(IsTriggerMacroProperty, value);
        }

        public static readonly PropertyInfo<Guid?> MacroIdProperty =
               RegisterProperty<Guid?>(c => c.MacroId);

        /// <summary>
        /// Checked only while IsTriggerMacro is set; an unset id, or one the project's macro
        /// service cannot find, produces an error.
        /// </summary>
        [CanBeNull]
        public Guid? MacroId
        {
            get => GetProperty(MacroIdProperty);
            set => SetProperty(MacroIdProperty, value);
        }

        /// <summary>
        /// These explicit interface members expose the children under their data interfaces, so
        /// null passes through when a child is absent.
        /// </summary>
        IBitNotificationData INotificationSettingsData.BitNotification
        {
            get { return this.BitNotification; }
        }

        IWordNotificationData INotificationSettingsData.WordNotification
        {
            get { return this.WordNotification; }
        }
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// These hold the last child removed by switching a flag off, so switching it back on
        /// restores the earlier edits instead of creating a default.
        /// </summary>
        private BitNotificationInfo _preBitNotification;
        private WordNotificationInfo _preWordNotification;
        public NotificationSettingsInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>
        /// Called right after an instance is resolved; it returns this so that resolving and
        /// loading chain in one expression.
        /// </summary>
        public NotificationSettingsInfo Load([NotNull] NotificationSettingsData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));

            Data = data ?? throw new ArgumentNullException(nameof(data));

            // Bypassing checks keeps the flag rules from firing while values are copied in, so the
            // rules do not replace the loaded children with stashed or default ones.
            using (BypassPropertyChecks)
            {
                IsTriggerBit = data.IsTriggerBit;
                // Example: a stored IsTriggerBit of true with a null BitNotification leaves the
                // property null, and an IsTriggerBit of false skips the child even when stored
                // data exists.
                if (IsTriggerBit && data.BitNotification != null)
                {
                    BitNotification = _resolver.Resolve<BitNotificationInfo>().Load(data.BitNotification, DeviceService, addressLabelService);
                }

                IsTriggerWord = data.IsTriggerWord;

                if (IsTriggerWord && data.WordNotification != null)
                {
                    WordNotification = _resolver.Resolve<WordNotificationInfo>().Load(data.WordNotification, DeviceService, addressLabelService);

                }

                IsTriggerMacro = data.IsTriggerMacro;
                // MacroId is copied whatever the macro flag says, so a selection is kept while
                // macro triggering is off.
                MacroId = data.MacroId;
            }


            return this;
        }

        /// <summary>
        /// Reruns only the MacroId rules, so callers can refresh macro validation without touching
        /// other properties.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules(MacroIdProperty);
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new IsTriggerBitRule());
            BusinessRules.AddRule(new IsTriggerWordRule());
            BusinessRules.AddRule(new MacroIdRule());
            // Changing IsTriggerMacro reruns the MacroId rules, so switching macro triggering on
            // or off adds or drops the macro error.
            BusinessRules.AddRule(new Dependency(IsTriggerMacroProperty, MacroIdProperty));
        }

        private class IsTriggerBitRule : PropertyRule
        {
            public IsTriggerBitRule() : base(IsTriggerBitProperty)
            {
                // Declaring BitNotification as affected lets this rule set that property through
                // its output.
                AffectedProperties.Add(BitNotificationProperty);
            }

            protected override void Execute(RuleContext context)
            {
               
                var target = (NotificationSettingsInfo)context.Target;
                if (target.IsTriggerBit)
                {
                    // Without an open project no default address can be built, so the rule leaves
                    // BitNotification unchanged.
                    var project = HmiServices.ProjectService.CurrentProject;
                    if (project == null) return;
                    // Example: turning the flag on for the first time builds a new child with a
                    // fresh bit address and a PulseInterval of 2. Turning it off and on again
                    // returns the same child with the user's edits.
                    target.AddOutValueAndSyncData(context, BitNotificationProperty, target._preBitNotification ?? target._resolver.Resolve<BitNotificationInfo>().Load(
                                    new BitNotificationData(new BitNotificationDto() { Address = AddressData.CreateBit(project.Services.DeviceService).SaveTo(), PulseInterval = 2 }), target.DeviceService, target.AddressLabelService));
                 
                }
                else
                {
                    // The current child is stashed before it is cleared, so it can be restored
                    // later.
                    target._preBitNotification = target.BitNotification;
                    target.AddOutValueAndSyncData(context, BitNotificationProperty, null);
                    
                }
            }
        }

        private class IsTriggerWordRule : PropertyRule
        {
            public IsTriggerWordRule() : base(IsTriggerWordProperty)
            {
                AffectedProperties.Add(WordNotificationProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (NotificationSettingsInfo)context.Target;

                if (target.IsTriggerWord)
                {
                    var project = HmiServices.ProjectService.CurrentProject;
                    if (project == null) return;
                    // A new word child gets an Int word address and a WordValue of 0; a stashed
                    // child takes precedence over it.
                    target.AddOutValueAndSyncData(context, WordNotificationProperty, target._preWordNotification ?? target._resolver.Resolve<WordNotificationInfo>().Load(
                                   new WordNotificationData(new WordNotificationDto() { Address = AddressData.CreateWord(project.Services.DeviceService, DataType.Int, true).SaveTo(), WordValue = 0 }), target.DeviceService, target.AddressLabelService));
                    
                }
                else
                {
                    target._preWordNotification = target.WordNotification;
                    target.AddOutValueAndSyncData(context, WordNotificationProperty, null);
                   
                }
            }
        }

        private class MacroIdRule : PropertyRule
        {
            public MacroIdRule() : base(MacroIdProperty)
            {

            }

            protected override void Execute(RuleContext context)
            {
                var target = (NotificationSettingsInfo)context.Target;
                // With macro triggering off no result is added, so any earlier macro error
                // disappears when the rule reruns.
                if (target.IsTriggerMacro)
                {
                    var project = HmiServices.ProjectService.CurrentProject;
                    if (project == null) return;
                    if (!target.IsTriggerMacro) return;
                    if (target.MacroId == null || target.MacroId == Guid.Empty)
                    {
                        // The message text comes from a resource key that StringParser resolves.
                        context.AddErrorResult(StringParser.Parse("${res:MacroSelector_SelectMacro}"));
                    }
                    else if (!project.Services.MacroService.Exists(target.MacroId.Value))
                    {
                        // An id that the project's macro service does not find gets a separate
                        // not-exists message.
                        context.AddErrorResult(StringParser.Parse("${res:MacroSelector_MacroNotExsist}"));
                    }
                }
            }
        }
    }
}
