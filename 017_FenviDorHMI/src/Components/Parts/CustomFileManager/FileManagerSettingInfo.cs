/*
 * Holds the custom file manager settings: a bit trigger address, which edge triggers, an
 * auto-reset flag and an optional word address for the file name. Load builds the address children
 * from FileManagerSettingData with rules bypassed. FileNameAddressRule then adds or removes the
 * file-name address whenever UseVariableFileName is set directly, remembering the one it removed.
 * Reload replays Load over the same Data so an edit can be abandoned; FileManagerSettingViewModel
 * calls it when its dialog closes without confirmation.
 */
using System;
using Csla;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.CustomFileManager;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Components.Parts.CustomFileManager
{
    public class FileManagerSettingInfo : DataModelBase<FileManagerSettingInfo, FileManagerSettingData>
    {
        #region Fields

        public static readonly PropertyInfo<NewAddressInfo> TriggerAddressProperty =
            RegisterProperty<NewAddressInfo>(c => c.TriggerAddress, RelationshipTypes.Child);

        public NewAddressInfo TriggerAddress
        {
            get { return GetProperty(TriggerAddressProperty); }
            set { SetProperty(TriggerAddressProperty, value); }
        }

        public static readonly PropertyInfo<TriggerType> TriggerTypeProperty =
            RegisterProperty<TriggerType>(c => c.TriggerType);

        public TriggerType TriggerType
        {
            get { return GetProperty(TriggerTypeProperty); }
            set { SetProperty(TriggerTypeProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsAutoResetProperty = RegisterProperty<bool>(c => c.IsAutoReset);

        public bool IsAutoReset
        {
            get { return GetProperty(IsAutoResetProperty); }
            set { SetProperty(IsAutoResetProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseVariableFileNameProperty =
            RegisterProperty<bool>(c => c.UseVariableFileName);

        public bool UseVariableFileName
        {
            get { return GetProperty(UseVariableFileNameProperty); }
            set { SetProperty(UseVariableFileNameProperty, value); }
        }

        public static readonly PropertyInfo<NewAddressInfo> FileNameAddressProperty =
            RegisterProperty<NewAddressInfo>(c => c.FileNameAddress, RelationshipTypes.Child);

        public NewAddressInfo FileNameAddress
        {
            get { return GetProperty(FileNameAddressProperty); }
            set { SetProperty(FileNameAddressProperty, value); }
        }

        public IDeviceService DeviceService { get; private set; }
        public IAddressLabelService AddressLabelService { get; private set; }

        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Address removed when UseVariableFileName was last turned off; the rule hands it back on
        /// the next turn-on, and it is kept in memory only.
        /// </summary>
        private NewAddressInfo _preFileNameAddress;
        #endregion

        /// <summary>
        /// Re-reads every property from the current Data with the services Load stored, so it needs
        /// Load to have run; the single unknown-property change then asks bound views to re-read
        /// all properties.
        /// </summary>
        public void Reload()
        {
            Load(Data, DeviceService, AddressLabelService);
            OnUnknownPropertyChanged();
        }

        #region Constructors

        public FileManagerSettingInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #endregion

        /// <summary>
        /// Returns this so resolve and load chain; DeviceService and AddressLabelService stored
        /// here are reused by FileNameAddressRule and by Reload.
        /// </summary>
        public FileManagerSettingInfo Load([NotNull] FileManagerSettingData data, [NotNull] IDeviceService deviceService,
            [NotNull] IAddressLabelService addressLabelService)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));


            using (BypassPropertyChecks)
            {
                // The trigger address is rebuilt as a bit-case address on every load, unlike the
                // file-name address, which depends on the flag.
                TriggerAddress =
                    _resolver.Resolve<NewAddressInfo>().Load(data.TriggerAddress, DeviceService, AddressLabelService,
                        DataTypeCase.Bit, true, true);

                TriggerType = data.TriggerType;


                IsAutoReset = data.IsAutoReset;

                UseVariableFileName = data.UseVariableFileName;
                // With the flag off the file-name address is not loaded, so FileNameAddress keeps
                // whatever it already held; when on, it is loaded as a word-case address.
                if (UseVariableFileName)
                {
                    FileNameAddress = _resolver.Resolve<NewAddressInfo>().Load(data.FileNameAddress, DeviceService,
                        AddressLabelService, DataTypeCase.Word, false, true);
                }
            }

            return this;
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new FileNameAddressRule());
        }

        /// <summary>
        /// Runs only on a direct set of UseVariableFileName, never from CheckRules or as an
        /// affected property, and writes FileNameAddress through AddOutValueAndSyncData.
        /// </summary>
        private class FileNameAddressRule : PropertyRule
        {
            /// <summary>
            /// Constructor.
            /// </summary>
            public FileNameAddressRule()
                : base(UseVariableFileNameProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                AffectedProperties.Add(FileNameAddressProperty);
            }

            /// <summary>
            /// Method to execute this rule on the target as part of a run.
            /// </summary>
            /// <param name="context">
            /// Rule execution context.
            /// </param>
            protected override void Execute(RuleContext context)
            {
                var target = (FileManagerSettingInfo) context.Target;

                if (target.UseVariableFileName)
                {
                    // Turning the flag on again restores the address kept when it was turned off;
                    // on first use a new string word address is created, as every other file-name
                    // address is, since the panel reads the name as text.
                    target.AddOutValueAndSyncData(context, FileNameAddressProperty,
                        target._preFileNameAddress ??
                        target._resolver.Resolve<NewAddressInfo>().Load(
                            AddressData.CreateWord(target.DeviceService, DataType.String, false),
                            target.DeviceService, target.AddressLabelService,
                            DataTypeCase.Word, true, true));
                }
                else
                {
                    // Stashing before clearing lets a later turn-on restore the same address with
                    // its edits instead of a new default.
                    target._preFileNameAddress = target.FileNameAddress;
                    target.AddOutValueAndSyncData(context, FileNameAddressProperty, null);
                }
            }
        }
    }
}
