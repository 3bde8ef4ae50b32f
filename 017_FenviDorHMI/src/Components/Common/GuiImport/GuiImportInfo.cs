using System;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.Recipe.Query;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.GuiImport;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Components.Common.GuiImport
{
    /// <summary>
    /// The import settings of a database or recipe-query part: a trigger bit and a path string start an
    /// import, and a progress word reports it. Turning an option off keeps its addresses to bring them back.
    /// </summary>
    public class GuiImportInfo : DataModelBase<GuiImportInfo, GuiImportData>, IGuiImport
    {
        public static readonly PropertyInfo<bool> UseImportProperty = RegisterProperty<bool>(c => c.UseImport);
        public static readonly PropertyInfo<NewAddressInfo> TriggerAddressProperty = RegisterProperty<NewAddressInfo>(c => c.TriggerAddress, RelationshipTypes.Child);
        public static readonly PropertyInfo<NewAddressInfo> PathAddressProperty = RegisterProperty<NewAddressInfo>(c => c.PathAddress, RelationshipTypes.Child);
        public static readonly PropertyInfo<bool> UseProgressProperty = RegisterProperty<bool>(c => c.UseProgress);
        public static readonly PropertyInfo<NewAddressInfo> ProgressAddressProperty = RegisterProperty<NewAddressInfo>(c => c.ProgressAddress, RelationshipTypes.Child);

        private readonly IDependencyResolver _resolver;
        private NewAddressInfo _preTriggerAddress;
        private NewAddressInfo _prePathAddress;
        private NewAddressInfo _preProgressAddress;

        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        public bool UseImport
        {
            get { return GetProperty(UseImportProperty); }
            set { SetProperty(UseImportProperty, value); }
        }

        public NewAddressInfo TriggerAddress
        {
            get { return GetProperty(TriggerAddressProperty); }
            set { SetProperty(TriggerAddressProperty, value); }
        }

        public NewAddressInfo PathAddress
        {
            get { return GetProperty(PathAddressProperty); }
            set { SetProperty(PathAddressProperty, value); }
        }

        public bool UseProgress
        {
            get { return GetProperty(UseProgressProperty); }
            set { SetProperty(UseProgressProperty, value); }
        }

        public NewAddressInfo ProgressAddress
        {
            get { return GetProperty(ProgressAddressProperty); }
            set { SetProperty(ProgressAddressProperty, value); }
        }

        INewAddress IGuiImport.TriggerAddress
        {
            get { return TriggerAddress; }
        }

        INewAddress IGuiImport.PathAddress
        {
            get { return PathAddress; }
        }

        INewAddress IGuiImport.ProgressAddress
        {
            get { return ProgressAddress; }
        }

        public GuiImportInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public GuiImportInfo Load([NotNull] GuiImportData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));

            // Loaded without the rules, which would put default addresses over the stored ones.
            using (BypassPropertyChecks)
            {
                UseImport = data.UseImport;
                UseProgress = data.UseProgress;
                if (data.UseImport)
                {
                    TriggerAddress = LoadAddress(data.TriggerAddress, DataTypeCase.LocalBit);
                    PathAddress = LoadAddress(data.PathAddress, DataTypeCase.LocalString);
                }
                if (data.UseProgress)
                    ProgressAddress = LoadAddress(data.ProgressAddress, DataTypeCase.LocalWord);
            }

            return this;
        }

        private NewAddressInfo LoadAddress(AddressData data, DataTypeCase dataTypeCase)
        {
            return _resolver.Resolve<NewAddressInfo>().Load(data, DeviceService, AddressLabelService, dataTypeCase, true, true);
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new UseImportRule());
            BusinessRules.AddRule(new UseProgressRule());
        }

        private class UseImportRule : PropertyRule
        {
            public UseImportRule() : base(UseImportProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = true;
                AffectedProperties.Add(TriggerAddressProperty);
                AffectedProperties.Add(PathAddressProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (GuiImportInfo)context.Target;
                if (target.UseImport)
                {
                    target.AddOutValueAndSyncData(context, TriggerAddressProperty, target._preTriggerAddress ??
                        target.LoadAddress(AddressData.CreateBit(target.DeviceService), DataTypeCase.LocalBit));
                    target.AddOutValueAndSyncData(context, PathAddressProperty, target._prePathAddress ??
                        target.LoadAddress(AddressData.CreateWord(target.DeviceService, Hmi.DataType.Word, true), DataTypeCase.LocalString));
                }
                else
                {
                    target._preTriggerAddress = target.TriggerAddress;
                    target.AddOutValueAndSyncData(context, TriggerAddressProperty, null);
                    target._prePathAddress = target.PathAddress;
                    target.AddOutValueAndSyncData(context, PathAddressProperty, null);
                }
            }
        }

        private class UseProgressRule : PropertyRule
        {
            public UseProgressRule() : base(UseProgressProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = true;
                AffectedProperties.Add(ProgressAddressProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (GuiImportInfo)context.Target;
                if (target.UseProgress)
                {
                    target.AddOutValueAndSyncData(context, ProgressAddressProperty, target._preProgressAddress ??
                        target.LoadAddress(AddressData.CreateWord(target.DeviceService, Hmi.DataType.Word, true), DataTypeCase.LocalWord));
                }
                else
                {
                    target._preProgressAddress = target.ProgressAddress;
                    target.AddOutValueAndSyncData(context, ProgressAddressProperty, null);
                }
            }
        }
    }
}
