using System;
using Csla;
using Csla.Core;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.Recipe.Query;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.GuiExport;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Components.Common.GuiExport
{
    /// <summary>
    /// The CSV export settings of a database or recipe-query part: a trigger bit starts the export to the
    /// chosen target, with an optional position, sub-folder, progress and file-name address. An address is
    /// shown only while its option is on; turning the option off keeps it to bring it back.
    /// </summary>
    public class GuiExportInfo : DataModelBase<GuiExportInfo, GuiExportData>, IGuiExport
    {
        public static readonly PropertyInfo<bool> UseExportProperty = RegisterProperty<bool>(c => c.UseExport);
        public static readonly PropertyInfo<NewAddressInfo> TriggerAddressProperty = RegisterProperty<NewAddressInfo>(c => c.TriggerAddress, RelationshipTypes.Child);
        public static readonly PropertyInfo<CSVExportLocationType> LocationTypeProperty = RegisterProperty<CSVExportLocationType>(c => c.LocationType);
        public static readonly PropertyInfo<CSVSaveTargetType> SaveTargetTypeProperty = RegisterProperty<CSVSaveTargetType>(c => c.SaveTargetType);
        public static readonly PropertyInfo<NewAddressInfo> PositionAddressProperty = RegisterProperty<NewAddressInfo>(c => c.PositionAddress, RelationshipTypes.Child);
        public static readonly PropertyInfo<bool> UseRegSubDirProperty = RegisterProperty<bool>(c => c.UseRegSubDir);
        public static readonly PropertyInfo<string> SubDirProperty = RegisterProperty<string>(c => c.SubDir);
        public static readonly PropertyInfo<NewAddressInfo> SubDirAddressProperty = RegisterProperty<NewAddressInfo>(c => c.SubDirAddress, RelationshipTypes.Child);
        public static readonly PropertyInfo<bool> UseProgressProperty = RegisterProperty<bool>(c => c.UseProgress);
        public static readonly PropertyInfo<NewAddressInfo> ProgressAddressProperty = RegisterProperty<NewAddressInfo>(c => c.ProgressAddress, RelationshipTypes.Child);
        public static readonly PropertyInfo<HistoryDataSaveMethod> SaveMethodProperty = RegisterProperty<HistoryDataSaveMethod>(c => c.SaveMethod);
        public static readonly PropertyInfo<bool> UseCustomFileNameProperty = RegisterProperty<bool>(c => c.UseCustomFileName);
        public static readonly PropertyInfo<NewAddressInfo> CustomFileNameAddressProperty = RegisterProperty<NewAddressInfo>(c => c.CustomFileNameAddress, RelationshipTypes.Child);
        public static readonly PropertyInfo<bool> UsePasswordProperty = RegisterProperty<bool>(c => c.UsePassword);
        public static readonly PropertyInfo<string> PasswordProperty = RegisterProperty<string>(c => c.Password);
        public static readonly PropertyInfo<string> DisplayExportNameProperty = RegisterProperty<string>(c => c.DisplayExportName);

        private readonly IDependencyResolver _resolver;
        private NewAddressInfo _preTriggerAddress;
        private NewAddressInfo _prePositionAddress;
        private NewAddressInfo _preSubDirAddress;
        private NewAddressInfo _preProgressAddress;
        private NewAddressInfo _preCustomFileNameAddress;

        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        public bool UseExport { get { return GetProperty(UseExportProperty); } set { SetProperty(UseExportProperty, value); } }
        public NewAddressInfo TriggerAddress { get { return GetProperty(TriggerAddressProperty); } set { SetProperty(TriggerAddressProperty, value); } }
        public CSVExportLocationType LocationType { get { return GetProperty(LocationTypeProperty); } set { SetProperty(LocationTypeProperty, value); } }
        public CSVSaveTargetType SaveTargetType { get { return GetProperty(SaveTargetTypeProperty); } set { SetProperty(SaveTargetTypeProperty, value); } }
        public NewAddressInfo PositionAddress { get { return GetProperty(PositionAddressProperty); } set { SetProperty(PositionAddressProperty, value); } }
        public bool UseRegSubDir { get { return GetProperty(UseRegSubDirProperty); } set { SetProperty(UseRegSubDirProperty, value); } }
        public string SubDir { get { return GetProperty(SubDirProperty); } set { SetProperty(SubDirProperty, value); } }
        public NewAddressInfo SubDirAddress { get { return GetProperty(SubDirAddressProperty); } set { SetProperty(SubDirAddressProperty, value); } }
        public bool UseProgress { get { return GetProperty(UseProgressProperty); } set { SetProperty(UseProgressProperty, value); } }
        public NewAddressInfo ProgressAddress { get { return GetProperty(ProgressAddressProperty); } set { SetProperty(ProgressAddressProperty, value); } }
        public HistoryDataSaveMethod SaveMethod { get { return GetProperty(SaveMethodProperty); } set { SetProperty(SaveMethodProperty, value); } }
        public bool UseCustomFileName { get { return GetProperty(UseCustomFileNameProperty); } set { SetProperty(UseCustomFileNameProperty, value); } }
        public NewAddressInfo CustomFileNameAddress { get { return GetProperty(CustomFileNameAddressProperty); } set { SetProperty(CustomFileNameAddressProperty, value); } }
        public bool UsePassword { get { return GetProperty(UsePasswordProperty); } set { SetProperty(UsePasswordProperty, value); } }
        public string Password { get { return GetProperty(PasswordProperty); } set { SetProperty(PasswordProperty, value); } }
        public string DisplayExportName { get { return GetProperty(DisplayExportNameProperty); } set { SetProperty(DisplayExportNameProperty, value); } }

        INewAddress IGuiExport.TriggerAddress { get { return TriggerAddress; } }
        INewAddress IGuiExport.PositionAddress { get { return PositionAddress; } }
        INewAddress IGuiExport.SubDirAddress { get { return SubDirAddress; } }
        INewAddress IGuiExport.ProgressAddress { get { return ProgressAddress; } }
        INewAddress IGuiExport.CustomFileNameAddress { get { return CustomFileNameAddress; } }

        public GuiExportInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public GuiExportInfo Load([NotNull] GuiExportData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));

            // Loaded without the rules, which would put default addresses over the stored ones.
            using (BypassPropertyChecks)
            {
                UseExport = data.UseExport;
                LocationType = data.LocationType;
                SaveTargetType = data.SaveTargetType;
                UseRegSubDir = data.UseRegSubDir;
                SubDir = data.SubDir;
                UseProgress = data.UseProgress;
                SaveMethod = data.SaveMethod;
                UseCustomFileName = data.UseCustomFileName;
                UsePassword = data.UsePassword;
                Password = data.Password;
                DisplayExportName = data.DisplayExportName;
                if (data.UseExport)
                {
                    TriggerAddress = LoadAddress(data.TriggerAddress, DataTypeCase.LocalBit);
                    if (data.PositionAddress != null)
                        PositionAddress = LoadAddress(data.PositionAddress, DataTypeCase.LocalWord);
                    if (data.SubDirAddress != null)
                        SubDirAddress = LoadAddress(data.SubDirAddress, DataTypeCase.LocalString);
                    if (data.ProgressAddress != null)
                        ProgressAddress = LoadAddress(data.ProgressAddress, DataTypeCase.LocalWord);
                    if (data.CustomFileNameAddress != null)
                        CustomFileNameAddress = LoadAddress(data.CustomFileNameAddress, DataTypeCase.LocalString);
                }
            }

            return this;
        }

        private NewAddressInfo LoadAddress(AddressData data, DataTypeCase dataTypeCase)
        {
            return _resolver.Resolve<NewAddressInfo>().Load(data, DeviceService, AddressLabelService, dataTypeCase, true, true);
        }

        private NewAddressInfo NewBit()
        {
            return LoadAddress(AddressData.CreateBit(DeviceService), DataTypeCase.LocalBit);
        }

        private NewAddressInfo NewWord(DataTypeCase dataTypeCase)
        {
            return LoadAddress(AddressData.CreateWord(DeviceService, Hmi.DataType.Word, true), dataTypeCase);
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new AddressesRule(UseExportProperty));
            BusinessRules.AddRule(new AddressesRule(LocationTypeProperty));
            BusinessRules.AddRule(new AddressesRule(UseRegSubDirProperty));
            BusinessRules.AddRule(new AddressesRule(UseProgressProperty));
            BusinessRules.AddRule(new AddressesRule(SaveMethodProperty));
            BusinessRules.AddRule(new AddressesRule(UseCustomFileNameProperty));
        }

        /// <summary>
        /// Shows each address whose option is on (a kept one first, else a new one) and keeps and clears the others.
        /// </summary>
        private class AddressesRule : PropertyRule
        {
            public AddressesRule(IPropertyInfo property) : base(property)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = true;
                AffectedProperties.Add(TriggerAddressProperty);
                AffectedProperties.Add(PositionAddressProperty);
                AffectedProperties.Add(SubDirAddressProperty);
                AffectedProperties.Add(ProgressAddressProperty);
                AffectedProperties.Add(CustomFileNameAddressProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var t = (GuiExportInfo)context.Target;
                var on = t.UseExport;
                t.Show(context, TriggerAddressProperty, on, ref t._preTriggerAddress, t.NewBit);
                t.Show(context, PositionAddressProperty, on && t.LocationType == CSVExportLocationType.RegisterLocation,
                    ref t._prePositionAddress, () => t.NewWord(DataTypeCase.LocalWord));
                t.Show(context, SubDirAddressProperty, on && t.UseRegSubDir, ref t._preSubDirAddress, () => t.NewWord(DataTypeCase.LocalString));
                t.Show(context, ProgressAddressProperty, on && t.UseProgress, ref t._preProgressAddress, () => t.NewWord(DataTypeCase.LocalWord));
                t.Show(context, CustomFileNameAddressProperty, on && t.UseCustomFileName,
                    ref t._preCustomFileNameAddress, () => t.NewWord(DataTypeCase.LocalString));
            }
        }

        private void Show(RuleContext context, PropertyInfo<NewAddressInfo> property, bool show, ref NewAddressInfo kept, Func<NewAddressInfo> create)
        {
            var current = ReadProperty(property);
            if (show)
            {
                if (current == null)
                    AddOutValueAndSyncData(context, property, kept ?? create());
            }
            else if (current != null)
            {
                kept = current;
                AddOutValueAndSyncData(context, property, null);
            }
        }
    }
}
