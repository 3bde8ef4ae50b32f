/*
 * Holds the editable settings of a switch action that moves a recipe between the project's formula
 * list and a PLC address, as a CSLA business object mirroring a RecipeTransferSwitchActionData
 * record. Load copies the record into registered properties with checks bypassed, builds the child
 * address objects through the dependency resolver, computes the display Content and then runs the
 * rules; Reload repeats this from the stored Data with the current project's services. GetContent
 * joins the transfer direction, recipe name, main address and optional notify address into one
 * display line, taking the recipe name from FormulaCollection. Three property rules check the
 * recipe and the address and add or remove the notify address when IsNotifyAddress is toggled,
 * keeping the last one in _preNotifyAddress so it returns when the flag is set again.
 */
using Csla;
using Csla.Core;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Collection;
using Torvoto.Infrastructure;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.RecipeTransferSwitchActions;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Address;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using System;
using System.Linq;

namespace FenviDor.Hmi.Components.Parts.Switch.RecipeTransferSwitchAction
{

    /// <summary>
    /// Read-only name/value list keyed by formula id; each value is the formula's name with "RP_"
    /// in front, read from the current project's formula service, so a project must be open when it
    /// is fetched.
    /// </summary>
    public class FormulaCollection : NameValueListBase<Guid, string>
    {
        /// <summary>
        /// Private, so instances come only through Fetch and the data portal.
        /// </summary>
        private FormulaCollection()
        {

        }

        public static FormulaCollection Fetch()
        {
            // The data portal creates the list and calls DataPortal_Fetch to fill it.
            return DataPortal.Fetch<FormulaCollection>();
        }

        private void DataPortal_Fetch()
        {
            foreach (var result in HmiServices.ProjectService.CurrentProject.Services.FormulaService.Formulas)
            {
                var enukey = result.Id;
                // For example, a formula named "Mix" is listed as "RP_Mix" under its Id, and
                // GetContent shows that text as the recipe name.
                string enuvalue = "RP_" + result.Normal.Name;
                Items.Add(new NameValuePair(enukey, enuvalue));
            }
        }
    }

    public class RecipeTransferSwitchActionInfo :
        SwitchActionBaseInfo<RecipeTransferSwitchActionInfo, RecipeTransferSwitchActionData>
    {
        #region Constructors

        /// <summary>
        /// The resolver is required because Load and IsNotifyAddressRule create every
        /// NewAddressInfo child through it.
        /// </summary>
        public RecipeTransferSwitchActionInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }
        #endregion

        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// The notify address that was loaded or last in use before IsNotifyAddress was turned off;
        /// IsNotifyAddressRule hands it back when the flag is turned on again instead of building a
        /// new default bit address.
        /// </summary>
        private NewAddressInfo _preNotifyAddress;

        #region Properties

        /// <summary>
        /// Set only by Load, like AddressLabelService; GetContent and IsNotifyAddressRule read
        /// both, so Load must run before them.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }

        public static readonly PropertyInfo<SwitchExecutionConditionType> ExecutionConditionProperty =
            RegisterProperty<SwitchExecutionConditionType>(c => c.ExecutionCondition);

        public override SwitchExecutionConditionType ExecutionCondition
        {
            get => GetProperty(ExecutionConditionProperty);
            set => SetProperty(ExecutionConditionProperty, value);
        }


        public IAddressLabelService AddressLabelService { get; private set; }
        public static readonly PropertyInfo<SwitchActionType> ActionProperty =
            RegisterProperty<SwitchActionType>(c => c.Action);

        public override SwitchActionType Action
        {
            get => GetProperty(ActionProperty);
            set => SetProperty(ActionProperty, value);
        }


        public static readonly PropertyInfo<SwitchFunctionType> FunctionProperty =
            RegisterProperty<SwitchFunctionType>(c => c.Function);

        public override SwitchFunctionType Function
        {
            get => GetProperty(FunctionProperty);
            set => SetProperty(FunctionProperty, value);
        }



        public static readonly PropertyInfo<SwitchFormulaTransferType> FormulaTransferProperty =
            RegisterProperty<SwitchFormulaTransferType>(c => c.FormulaTransfer);

        public SwitchFormulaTransferType FormulaTransfer
        {
            get => GetProperty(FormulaTransferProperty);
            set => SetProperty(FormulaTransferProperty, value);
        }


        public static readonly PropertyInfo<Guid> RecipeIdProperty =
            RegisterProperty<Guid>(c => c.RecipeId);

        /// <summary>
        /// Guid.Empty means no recipe chosen, which RecipeIdRule reports as an error; GetContent
        /// then finds no formula and leaves the recipe part empty.
        /// </summary>
        public Guid RecipeId
        {
            get => GetProperty(RecipeIdProperty);
            set => SetProperty(RecipeIdProperty, value);
        }


        /// <summary>
        /// Registered as a child so changes inside the address reach OnChildChanged.
        /// </summary>
        public static readonly PropertyInfo<NewAddressInfo> AddressProperty =
            RegisterProperty<NewAddressInfo>(info => info.Address, relationship: RelationshipTypes.Child);

        [NotNull]
        public NewAddressInfo Address
        {
            get => GetProperty(AddressProperty);
            set => SetProperty(AddressProperty, value);
        }


        public static readonly PropertyInfo<bool> IsNotifyAddressProperty =
            RegisterProperty<bool>(c => c.IsNotifyAddress);

        public bool IsNotifyAddress
        {
            get => GetProperty(IsNotifyAddressProperty);
            set => SetProperty(IsNotifyAddressProperty, value);
        }


        public static readonly PropertyInfo<NewAddressInfo> NotifyAddressProperty =
            RegisterProperty<NewAddressInfo>(info => info.NotifyAddress, relationship: RelationshipTypes.Child);

        /// <summary>
        /// Null whenever IsNotifyAddress is off: Load does not create it then, and
        /// IsNotifyAddressRule outputs null when the flag is cleared.
        /// </summary>
        [CanBeNull]
        public NewAddressInfo NotifyAddress
        {
            get => GetProperty(NotifyAddressProperty);
            set => SetProperty(NotifyAddressProperty, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds every property from the stored Data, dropping unsaved edits, then raises a
        /// change for all properties so bindings reread them.
        /// </summary>
        public void Reload()
        {
            var services = HmiServices.ProjectService.CurrentProject.Services;
            Load(Data, services.DeviceService, services.AddressLabelService);
            OnUnknownPropertyChanged();
        }

        public RecipeTransferSwitchActionInfo Load([NotNull] RecipeTransferSwitchActionData data,
            [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            DeviceService = deviceService ??
                            throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ??
                                  throw new ArgumentNullException(nameof(addressLabelService));
            Data = data ??
                   throw new ArgumentNullException(nameof(data));

            // With checks bypassed no rule runs on these assignments; IsNotifyAddressRule is also
            // excluded from CheckRules, so the loaded NotifyAddress is kept as it is.
            using (BypassPropertyChecks)
            {
                Action = data.Action;
                Function = data.Function;
                FormulaTransfer = data.FormulaTransfer;


                RecipeId = data.RecipeId;

                // Both addresses are built as Word addresses; they differ only in the fifth
                // argument, false here and true for the notify address.
                Address = _resolver.Resolve<NewAddressInfo>().Load(data.Address, deviceService,
                     addressLabelService, DataTypeCase.Word, false, true);
                IsNotifyAddress = data.IsNotifyAddress;
                if (data.IsNotifyAddress)
                {
                    NotifyAddress = _resolver.Resolve<NewAddressInfo>().Load(data.NotifyAddress, deviceService,
                        addressLabelService, DataTypeCase.Word, true, true);
                    // Remembered so that clearing and setting IsNotifyAddress again restores this
                    // address.
                    _preNotifyAddress = NotifyAddress;
                }
                // Computed last because GetContent reads FormulaTransfer, RecipeId, Address and
                // NotifyAddress, which must already be set.
                Content = GetContent();
            }
            // Runs AddressRule and RecipeIdRule, plus the base rules, now that all values are in
            // place.
            BusinessRules.CheckRules();
            return this;
        }

        /// <summary>
        /// Changes to the raw device, register or tag name of Address are raised again as a change
        /// of Address itself, which runs AddressRule on the new value; other child changes,
        /// including any inside NotifyAddress, get only the base handling.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            if (e.ChildObject == Address.Raw)
            {
                if (e.PropertyChangedArgs.PropertyName == AddressRawInfo.DeviceIdProperty.Name ||
                    e.PropertyChangedArgs.PropertyName == AddressRawInfo.RegisterIdProperty.Name ||
                    e.PropertyChangedArgs.PropertyName == AddressRawInfo.TagNameProperty.Name)
                {
                    PropertyHasChanged(AddressProperty);
                }
            }
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            BusinessRules.AddRule(new IsNotifyAddressRule());
            BusinessRules.AddRule(new RecipeIdRule());
            BusinessRules.AddRule(new AddressRule());
        }

        /// <summary>
        /// Returns the direction text followed by the parts joined with single spaces: FormulaToPLC
        /// puts the recipe name before the address, PLCToFormula puts the address first, and the
        /// notify address always comes last; any other FormulaTransfer value gives an empty string.
        /// </summary>
        public string GetContent()
        {
            string myaddress = string.Empty;
            string myreadOrcodeSwitch = string.Empty;
            string myaddressvalue = string.Empty;
            string myreadOrcodeSwitchvalue = string.Empty;

            string myrecipeaddress = string.Empty;

            // Filled from a new FormulaCollection fetch on each call; it stays null when RecipeId
            // matches no formula, and null concatenates as empty text.
            string myFormulaName = string.Empty;
            string content=string.Empty;
            string detailAddress=string.Empty;
            //变量
            myFormulaName = Csla.DataPortal.Fetch<FormulaCollection>().FirstOrDefault(p => p.Key == RecipeId)?.Value;

            // A label address is used only while its label still exists; the device then comes
            // from the label, otherwise from the raw address. Either way the text is "<device
            // name>:<abbreviation>", and a device that is not found leaves just ":<abbreviation>".
            if (Address.IsLabelAddress && Address.AddressLabelId != null &&
                AddressLabelService.Labels.Contains(Address.AddressLabelId.Value))
            {
                var labelInfo =
                    AddressLabelService.GetAddressLabelIdByLableId(Address.AddressLabelId
                        .Value);
                var deviceId = labelInfo.DeviceId;
                var result = DeviceService.GetDeviceCoreInfos().FirstOrDefault(
                    p => p.Id == deviceId)?.Name + ":" +
                           AddressHelper.GetAbbreviation(Address, DeviceService,
                             AddressLabelService);
                myaddress = result;
            }
            else
            {
                var deviceaddressInfo = Address.Raw;
                var deviceId = deviceaddressInfo?.Device?.Id;

                var addresscontent =
                    AddressHelper.GetAbbreviation(Address, DeviceService,
                        AddressLabelService);
                var deviceName = DeviceService.GetDeviceCoreInfos()
                    .FirstOrDefault(p => p.Id == deviceId)?.Name;
                detailAddress = deviceName + ":" + addresscontent;
                myaddress = detailAddress;
            }

            // Without the notify flag or address this part stays empty, so the content ends in a
            // trailing space.
            if (IsNotifyAddress && NotifyAddress != null)
            {
                if (NotifyAddress.IsLabelAddress && NotifyAddress.AddressLabelId != null &&
                    AddressLabelService.Labels.Contains(NotifyAddress.AddressLabelId.Value))
                {
                    var labelInfo =
                        AddressLabelService.GetAddressLabelIdByLableId(NotifyAddress.AddressLabelId.Value);
                    var deviceId = labelInfo.DeviceId;
                    var result = DeviceService.GetDeviceCoreInfos().FirstOrDefault(
                                     p => p.Id == deviceId)?.Name + ":" +
                                 AddressHelper.GetAbbreviation(NotifyAddress, DeviceService, AddressLabelService);
                    myreadOrcodeSwitch = result;
                }
                else
                {
                    var deviceaddressInfo = NotifyAddress.Raw;
                    var deviceId = deviceaddressInfo?.Device?.Id;

                    var addresscontent = AddressHelper.GetAbbreviation(NotifyAddress, DeviceService,
                        AddressLabelService);
                    var deviceName = DeviceService.GetDeviceCoreInfos().FirstOrDefault(p => p.Id == deviceId)?.Name;
                    detailAddress = deviceName + ":" + addresscontent;
                    myreadOrcodeSwitch = detailAddress;
                }
            }

            myrecipeaddress = myFormulaName;
            myreadOrcodeSwitchvalue = myreadOrcodeSwitch;
            myaddressvalue = myaddress;


            // Example: FormulaToPLC, recipe "RP_Mix", address "PLC1:D100", no notify address gives
            // "<FormulaToPLC text> RP_Mix PLC1:D100 ".
            switch (FormulaTransfer)
            {
                case SwitchFormulaTransferType.FormulaToPLC:
                    var formulaToPlc = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchFormulaTransferView.FormulaToPLC}");
                    content = formulaToPlc + " " +  myrecipeaddress + " " + myaddressvalue + " " +  myreadOrcodeSwitchvalue;
                    break;
                case SwitchFormulaTransferType.PLCToFormula:
                    var plcToFormula = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchFormulaTransferView.PLCToFormula}");
                    content = plcToFormula + " " + myaddressvalue + " " + myrecipeaddress + " " + myreadOrcodeSwitchvalue;
                    break;
            }
            return content;
        }

        #endregion

        #region BusinessRules

        /// <summary>
        /// Runs only when IsNotifyAddress itself is set, never in CheckRules or as an affected
        /// property, and outputs a value for NotifyAddress through AddOutValueAndSyncData.
        /// </summary>
        private class IsNotifyAddressRule : PropertyRule
        {
            public IsNotifyAddressRule() : base(IsNotifyAddressProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;

                AffectedProperties.Add(NotifyAddressProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (RecipeTransferSwitchActionInfo)context.Target;
                if (target.IsNotifyAddress)
                {
                    // Reuses the remembered address, or else builds a new default bit address on
                    // the current device service.
                    target.AddOutValueAndSyncData(context, NotifyAddressProperty,
                        target._preNotifyAddress ?? target._resolver.Resolve<NewAddressInfo>().Load(
                            AddressData.CreateBit(target.DeviceService),
                            target.DeviceService,
                            target.AddressLabelService, DataTypeCase.Word, true , true
                        )
                    );
                }
                else
                {
                    // Saved before clearing so that setting the flag again restores this address.
                    target._preNotifyAddress = target.NotifyAddress;

                    target.AddOutValueAndSyncData(context, NotifyAddressProperty, null);
                }
            }
        }

        /// <summary>
        /// Adds an error to Address when the device it points at is a tag device according to the
        /// device tag library; with no open project, or no device info matching the raw address's
        /// DeviceId, it does nothing.
        /// </summary>
        private class AddressRule : PropertyRule
        {
            public AddressRule() : base(AddressProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = true;
            }

            protected override void Execute(RuleContext context)
            {
                var info = (RecipeTransferSwitchActionInfo) context.Target;
                var services = HmiServices.ProjectService.CurrentProject?.Services;
                var deviceId = services?.DeviceService.GetDeviceCoreInfos().FirstOrDefault(
                    t => t.Id == info.Address.Raw?.DeviceId)?.DeviceId;
                if (deviceId == null) return;
                if (services.DeviceTagLibraryService.IsTagDevice(deviceId.Value))
                {
                    context.AddErrorResult(ICSharpCode.Core.StringParser.Parse("${res:Hmi.Main.PlcAddress}"));
                }
            }
        }

        /// <summary>
        /// Reports an error for an empty RecipeId and another for an id the formula service does
        /// not know; with no open project nothing is checked.
        /// </summary>
        private class RecipeIdRule : PropertyRule
        {
            public RecipeIdRule() : base(RecipeIdProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = true;
            }


            protected override void Execute(RuleContext context)
            {
                var services = HmiServices.ProjectService.CurrentProject?.Services;
                if (services == null)
                    return;

                var target = (RecipeTransferSwitchActionInfo) context.Target;
                var guid = target.RecipeId;

                if (target.RecipeId == Guid.Empty)
                {
                    context.AddErrorResult(ICSharpCode.Core.StringParser.Parse(
                        "${res:Hmi.Main.RecipeErrorValid.PleaseSelectRecipeSource}"));
                    return;
                }

                if (!services.FormulaService.Exists(target.RecipeId))
                {
                    context.AddErrorResult(ICSharpCode.Core.StringParser.Parse(
                        "${res:Hmi.Main.RecipeErrorValid.RecipeSourceNotExist}"));
                    return;
                }

               
            }
        }
        #endregion

    }
}
