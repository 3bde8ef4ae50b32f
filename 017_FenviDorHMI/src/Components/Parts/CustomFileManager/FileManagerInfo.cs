/*
 * Models the on/off switch for a part's custom file manager and the settings child that exists
 * only while the switch is on. Load fills the object from stored FileManagerData without running
 * rules. After that, each direct set of UseFileManager runs FileManagerRule: enabling creates or
 * restores the settings child, and disabling stashes it and then clears it. The rule builds a
 * default child with the device and address-label services that Load stores, so it depends on Load
 * having run first.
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
    public class FileManagerInfo : DataModelBase<FileManagerInfo, FileManagerData>
    {
        public static readonly PropertyInfo<bool> UseFileManagerProperty =
            RegisterProperty<bool>(c => c.UseFileManager);

        public bool UseFileManager
        {
            get { return GetProperty(UseFileManagerProperty); }
            set { SetProperty(UseFileManagerProperty, value); }
        }

        public static readonly PropertyInfo<FileManagerSettingInfo> FileManagerSettingProperty =
            RegisterProperty<FileManagerSettingInfo>(c => c.FileManagerSetting, RelationshipTypes.Child);

        public FileManagerSettingInfo FileManagerSetting
        {
            get { return GetProperty(FileManagerSettingProperty); }
            set { SetProperty(FileManagerSettingProperty, value); }
        }

        public IDeviceService DeviceService { get; private set; }
        public IAddressLabelService AddressLabelService { get; private set; }

        /// <summary>
        /// Holds the settings child removed when the flag was last turned off, so turning it back
        /// on restores that same object with its edits instead of a fresh default; it lives only in
        /// this instance's memory, not in Data.
        /// </summary>
        private FileManagerSettingInfo _preFileManagerSetting;

        #region Constructors

        private readonly IDependencyResolver _resolver;

        public FileManagerInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #endregion

        /// <summary>
        /// Returns this so resolving and loading chain in one expression; the services stored here
        /// are the ones FileManagerRule later passes to a new default child.
        /// </summary>
        public FileManagerInfo Load([NotNull] FileManagerData data, [NotNull] IDeviceService deviceService,
            [NotNull] IAddressLabelService addressLabelService)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));

            // Assignments run with checks bypassed so FileManagerRule does not fire while loading;
            // when the data says disabled, FileManagerSetting is not loaded at all.
            using (BypassPropertyChecks)
            {
                UseFileManager = data.UseFileManager;

                if (UseFileManager)
                {
                    FileManagerSetting = _resolver.Resolve<FileManagerSettingInfo>()
                        .Load(data.FileManagerSetting, DeviceService, AddressLabelService);
                }
            }

            return this;
        }


        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new FileManagerRule());
        }

        /// <summary>
        /// The flags make it run only when UseFileManager itself is set, never during CheckRules
        /// nor as an affected property, and it declares FileManagerSetting as the property it
        /// writes.
        /// </summary>
        private class FileManagerRule : PropertyRule
        {
            /// <summary>
            /// Constructor.
            /// </summary>
            public FileManagerRule()
                : base(UseFileManagerProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                AffectedProperties.Add(FileManagerSettingProperty);
            }

            /// <summary>
            /// Method to execute this rule on the target as part of a run.
            /// </summary>
            /// <param name="context">
            /// Rule execution context.
            /// </param>
            protected override void Execute(RuleContext context)
            {
                var target = (FileManagerInfo) context.Target;

                // When nothing is stashed, the default child gets a newly created bit trigger
                // address, an OFF -> ON trigger and no variable file name.
                if (target.UseFileManager)
                {
                    target
                        .AddOutValueAndSyncData(context, FileManagerSettingProperty,
                            target._preFileManagerSetting ?? target._resolver.Resolve<FileManagerSettingInfo>().Load(
                                new FileManagerSettingData()
                                {
                                    TriggerAddress = AddressData.CreateBit(target.DeviceService),
                                    TriggerType = TriggerType.OffOn,
                                    UseVariableFileName = false,
                                },
                                target.DeviceService, target.AddressLabelService));
                }
                else
                {
                    // Stashing before clearing lets a later re-enable hand back the same object
                    // rather than building a new default.
                    target._preFileManagerSetting = target.FileManagerSetting;
                    target.AddOutValueAndSyncData(context, FileManagerSettingProperty, null);
                }
            }
        }
    }
}
