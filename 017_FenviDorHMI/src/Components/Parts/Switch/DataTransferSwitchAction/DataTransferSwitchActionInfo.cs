/*
 * Holds the editable state of a switch action that copies data from a source address to a target
 * address. Load builds it from a DataTransferSwitchActionData record, and Reload rebuilds it with
 * the current project's services. Load must run before GetContent or the business rule, because
 * both read the device and address-label services that Load stores. GetContent renders a one-line
 * summary of the transfer type, both addresses and the count. For recipe addresses it calls
 * LoadRecipeInfo, which rebuilds the recipe entry list in shared private properties that
 * GetContent then searches. A CSLA property rule replaces both addresses with fresh defaults
 * whenever the transfer data type changes.
 */
using Torvoto.Annotations;
using Torvoto.Collection;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.DataTransferSwitchActions;
using FenviDor.Hmi.Services;
using FenviDor.HMI.Formula;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.Services.Fs;
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Csla.Rules;

namespace FenviDor.Hmi.Components.Parts.Switch.DataTransferSwitchAction
{
    /// <summary>
    /// Properties registered through CSLA's RegisterProperty are read and written with GetProperty
    /// and SetProperty, so an assignment outside BypassPropertyChecks runs the registered business
    /// rules and raises change notifications.
    /// </summary>
    public class DataTransferSwitchActionInfo : SwitchActionBaseInfo<DataTransferSwitchActionInfo, DataTransferSwitchActionData>
    {
        /// <summary>
        /// Creates the child VariableInfo and NewAddressInfo objects in Load and in
        /// TranferDataTypeRule, which reaches this private field through its target.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Set only by Load and null until then, while GetContent and the rule both dereference it.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }

        public static readonly PropertyInfo<SwitchExecutionConditionType> ExecutionConditionProperty =
            RegisterProperty<SwitchExecutionConditionType>(c => c.ExecutionCondition);
        public override SwitchExecutionConditionType ExecutionCondition
        {
            get { return GetProperty(ExecutionConditionProperty); }
            set { SetProperty(ExecutionConditionProperty, value); }
        }

        /// <summary>
        /// Set only by Load; GetContent uses it to resolve label addresses and abbreviations.
        /// </summary>
        public IAddressLabelService AddressLabelService { get; private set; }

        public static readonly PropertyInfo<SwitchActionType> ActionProperty =
            RegisterProperty<SwitchActionType>(c => c.Action);
        public override SwitchActionType Action
        {
            get { return GetProperty(ActionProperty); }
            set { SetProperty(ActionProperty, value); }
        }

        public static readonly PropertyInfo<SwitchFunctionType> FunctionProperty =
            RegisterProperty<SwitchFunctionType>(c => c.Function);
        public override SwitchFunctionType Function
        {
            get { return GetProperty(FunctionProperty); }
            set { SetProperty(FunctionProperty, value); }
        }

        public static readonly PropertyInfo<SwitchDataTransferDataType> TransferDataTypeProperty =
            RegisterProperty<SwitchDataTransferDataType>(c => c.TransferDataType);
        public SwitchDataTransferDataType TransferDataType
        {
            get { return GetProperty(TransferDataTypeProperty); }
            set { SetProperty(TransferDataTypeProperty, value); }
        }

        /// <summary>
        /// Loaded as a word-sized variable or constant; GetContent shows the variable's
        /// abbreviation or the constant as the count.
        /// </summary>
        public static readonly PropertyInfo<VariableInfo> TransferCapacityProperty =
            RegisterProperty<VariableInfo>(c => c.TransferCapacity);
        public VariableInfo TransferCapacity
        {
            get { return GetProperty(TransferCapacityProperty); }
            set { SetProperty(TransferCapacityProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsTransferByTwoWayProperty =
          RegisterProperty<bool>(c => c.IsTransferByTwoWay);
        public bool IsTransferByTwoWay
        {
            get { return GetProperty(IsTransferByTwoWayProperty); }
            set { SetProperty(IsTransferByTwoWayProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsUseTransportDatatypeProperty =
          RegisterProperty<bool>(c => c.IsUseTransportDatatype);
        public bool IsUseTransportDatatype
        {
            get { return GetProperty(IsUseTransportDatatypeProperty); }
            set { SetProperty(IsUseTransportDatatypeProperty, value); }
        }

        public static readonly PropertyInfo<TransferDataType> TransportDataTypeProperty =
          RegisterProperty<TransferDataType>(c => c.TransportDataType);
        public TransferDataType TransportDataType
        {
            get { return GetProperty(TransportDataTypeProperty); }
            set { SetProperty(TransportDataTypeProperty, value); }
        }

        /// <summary>
        /// Registered as a CSLA child, so the parent's validity and dirty state include this
        /// address object.
        /// </summary>
        public static readonly PropertyInfo<NewAddressInfo> SourceAddressProperty =
            RegisterProperty<NewAddressInfo>(c => c.SourceAddress, RelationshipTypes.Child);
        [NotNull]
        public NewAddressInfo SourceAddress
        {
            get { return GetProperty(SourceAddressProperty); }
            set { SetProperty(SourceAddressProperty, value); }
        }

        public static readonly PropertyInfo<NewAddressInfo> TargetAddressProperty =
            RegisterProperty<NewAddressInfo>(c => c.TargetAddress, RelationshipTypes.Child);
        [NotNull]
        public NewAddressInfo TargetAddress
        {
            get { return GetProperty(TargetAddressProperty); }
            set { SetProperty(TargetAddressProperty, value); }
        }

        /// <summary>
        /// Only stores the resolver; the services and property values stay unset until Load is
        /// called.
        /// </summary>
        public DataTransferSwitchActionInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>
        /// Re-reads the same Data object with the current project's services, then raises a change
        /// notification with no property name so bound views refresh every property at once.
        /// </summary>
        public void Reload()
        {
            Load(Data, HmiServices.ProjectService.CurrentProject.Services.DeviceService,
                HmiServices.ProjectService.CurrentProject.Services.AddressLabelService);
            OnUnknownPropertyChanged();
        }
        public DataTransferSwitchActionInfo Load([NotNull] DataTransferSwitchActionData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            // The services are stored first because GetContent, called at the end of the bypass
            // block, reads them.
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));

            Data = data ?? throw new ArgumentNullException(nameof(data));
            // Assignments in this block skip rule checking, so setting TransferDataType here does
            // not trigger TranferDataTypeRule and overwrite the addresses loaded just after it.
            using (BypassPropertyChecks)
            {
                Action = data.Action;
                Function = data.Function;
                TransferDataType = data.TransferDataType;
                // When the stored capacity has no variable, data type 0 is passed in its place.
                TransferCapacity = _resolver.Resolve<VariableInfo>().Load(data.TransferCapacity, data.TransferCapacity.Variable?.DataType ?? 0, deviceService, addressLabelService, null, null, DataTypeCase.Word, true, "");
                IsTransferByTwoWay = data.IsTransferByTwoWay;
                IsUseTransportDatatype = data.IsUseTransportDatatype;
                TransportDataType = data.TransportDataType;
                SourceAddress = _resolver.Resolve<NewAddressInfo>().Load(data.SourceAddress, deviceService, addressLabelService, DataTypeCase.Bit, true, true);
                TargetAddress = _resolver.Resolve<NewAddressInfo>().Load(data.TargetAddress, deviceService, addressLabelService, DataTypeCase.Bit, true, true);
                // Computed last, once both addresses and the capacity exist, because GetContent
                // reads all three.
                Content = GetContent();
            }

            // Sets the allowed capacity range to 1 through 30000 after the loaded value is in
            // place.
            TransferCapacity.SetMinMaxValue(1, 30000);
            return this;
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Adds the rule that resets both addresses when the transfer data type changes.
            BusinessRules.AddRule(new TranferDataTypeRule());
        }

        /// <summary>
        /// Builds "{type label} {source} {target} {count}". A plain address appears as a device
        /// name, a colon and its abbreviation, and a recipe address as a recipe label with the
        /// recipe name and entry name. For example, a word transfer from D1 address A to D1 address
        /// B with constant 10 gives the word label, "D1:A", "D1:B" and 10, separated by spaces.
        /// </summary>
        public string GetContent()
        {
            object sourceAddress = "";
            object targetAddress = "";
            string content = string.Empty;
            Guid? sourceDeviceId = null;
            // A label address takes its device from the label service, but only while that label
            // still exists; otherwise the device comes from the raw address and may be null.
            if (SourceAddress.IsLabelAddress && SourceAddress.AddressLabelId != null && AddressLabelService.Labels.Contains(SourceAddress.AddressLabelId.Value))
            {
                sourceDeviceId = AddressLabelService.GetAddressLabelIdByLableId(SourceAddress.AddressLabelId.Value).DeviceId;
            }
            else
            {
                sourceDeviceId = SourceAddress.Raw?.Device?.Id;
            }
            // Writes RecipeId as a side effect so that LoadRecipeInfo builds the entry list for
            // this address's recipe.
            if (SourceAddress.IsFormula)
            {
                RecipeId = SourceAddress.RecipeId;
                LoadRecipeInfo();
                // Falls back to a fixed recipe-group label when the recipe is missing or unnamed.
                string recipeName = RecipeInfos?.FirstOrDefault(x => x.Id == RecipeId)?.NormalInfo?.Name;
                if (string.IsNullOrEmpty(recipeName)) { recipeName = "配方组"; }
                // Matches on UnionKey, which LoadRecipeInfo derives from the entry id and a
                // running serial number, so a stored key matches only while the recipe's entry
                // order stays the same.
                string dataName = FormulaDataInfos?.FirstOrDefault(x => x.UnionKey == SourceAddress.UnionKey)?.Name;
                if (string.IsNullOrEmpty(recipeName)) { dataName = ""; }
                sourceAddress = "配方组：" + recipeName + "， " + dataName;
            }
            else 
            {
                // If no device matches, the null name concatenates as empty text and the result
                // starts with the colon.
                sourceAddress = DeviceService.GetDeviceCoreInfos().FirstOrDefault(p => p.Id == sourceDeviceId)?.Name + ":" + SourceAddress.GetAbbreviation(DeviceService, AddressLabelService);
            }
            // Runs the same device lookup for the target, storing the result in the sourceDeviceId
            // variable.
            if (TargetAddress.IsLabelAddress && TargetAddress.AddressLabelId != null && AddressLabelService.Labels.Contains(TargetAddress.AddressLabelId.Value))
            {
                sourceDeviceId = AddressLabelService.GetAddressLabelIdByLableId(TargetAddress.AddressLabelId.Value).DeviceId;
            }
            else
            {
                sourceDeviceId = TargetAddress.Raw?.Device?.Id;
            }
            // Reloads recipe info for the target's recipe, which overwrites the RecipeId and
            // FormulaDataInfos set while handling the source.
            if (TargetAddress.IsFormula)
            {
                RecipeId = TargetAddress.RecipeId;
                LoadRecipeInfo();
                string recipeName = RecipeInfos?.FirstOrDefault(x => x.Id == RecipeId)?.NormalInfo?.Name;
                if (string.IsNullOrEmpty(recipeName)) { recipeName = "配方组"; }
                string dataName = FormulaDataInfos?.FirstOrDefault(x => x.UnionKey == TargetAddress.UnionKey)?.Name;
                if (string.IsNullOrEmpty(recipeName)) { dataName = ""; }
                targetAddress = "配方组：" + recipeName + "， " + dataName;
            }
            else
            {
                targetAddress = DeviceService.GetDeviceCoreInfos().FirstOrDefault(p => p.Id == sourceDeviceId)?.Name + ":" + TargetAddress.GetAbbreviation(DeviceService, AddressLabelService);
            }

            // A non-constant capacity is shown by its variable's abbreviation, which is null when
            // no variable is set.
            var count = TransferCapacity.VariableType != VariableType.Constant
                ? TransferCapacity.Variable?.GetAbbreviation(DeviceService, AddressLabelService)
                : TransferCapacity.Constant;

            // Any other enum value leaves the type label empty.
            switch (TransferDataType)
            {
                //转存类型为：字
                case SwitchDataTransferDataType.Word:
                    content = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchDataTransferInfo.SwitchDataTransferDataTypee_Word}");
                    break;
                // 转存类型为：位
                case SwitchDataTransferDataType.Bit:
                    content = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchDataTransferInfo.SwitchDataTransferDataTypee_Bit}");
                    break;
            }
            return string.Format("{0} {1} {2} {3}", content, sourceAddress, targetAddress,count);
        }

        #region 配方名称
        /// <summary>
        /// State shared between GetContent and LoadRecipeInfo: GetContent sets RecipeId,
        /// LoadRecipeInfo fills the two lists, and GetContent then searches them.
        /// </summary>
        private FormulaCollection RecipeInfos { get; set; }
        private List<FormulaDataInfo> FormulaDataInfos { get; set; }
        private Guid RecipeId { get; set; }

        /// <summary>
        /// Rebuilds FormulaDataInfos as a flat list of the recipe's entries, expanding each data
        /// group into one entry per element, each with a display name and a register address.
        /// </summary>
        private void LoadRecipeInfo()
        {
            IFormulaService service = HmiServices.ProjectService.CurrentProject.Services.FormulaService;
            // The recipe list comes from the file-system project service, while the formula itself
            // is fetched from the HMI project's formula service.
            RecipeInfos = FsProjectService.CurrentProject.FormulaLib.Formulas;
            // 如果RecipeId不为空，则表示是编辑，根据RecipeId找到当前选中的配方组 
            // 不为空加载当前配方组的数据
            if (RecipeId.Equals(Guid.Empty) && RecipeInfos.Count > 0)
            {
                // With no recipe selected, the first recipe in the list is chosen.
                RecipeId = RecipeInfos.FirstOrDefault().Id;
            }
            // Parsing the Guid's string form yields the same Guid.
            IFormulaInfo fina = service.GetFormula(Guid.Parse(RecipeId.ToString()));
            // If the formula is not found, FormulaDataInfos keeps the list from the previous call.
            if (fina is not null && fina.DataProperty.FormulaDataInfos is FormulaDataInfoCollection)
            {
                FormulaDataInfos = new List<FormulaDataInfo>();
                // With 0, each entry uses its own address. Any nonzero value takes the offset
                // branch below, but only 1 replaces this blank startCommand with the command
                // operation address.
                int disContinNumber = 0;//不连续计数数量，这两个必须同时使用；
                AddressInfo startCommand = AddressInfo.CreateAsChild();
                if (fina.DataProperty is FormulaDataPropertyInfo)
                {
                    var dataProperty = fina.DataProperty as FormulaDataPropertyInfo;
                    disContinNumber = dataProperty.DisContinNumber;
                    if (disContinNumber == 1)
                    {
                        startCommand = dataProperty.CommandOperationAddress;
                    }
                }
                // Counts every generated entry across the whole recipe, group elements included,
                // and feeds each UnionKey.
                int serialNumber = 0;
                foreach (var item in fina.DataProperty.FormulaDataInfos)
                {
                    // 如果当前配方数据是数据组，则添加数据组数据
                    if (item is FormulaDataInfo formulaInfoItem)
                    {
                        if (formulaInfoItem.IsDataGroup == true)
                        {
                            // One entry per group element; for example, item id X, element 2 and
                            // serial 5 give key "X_2_5" and name "Name[2]".
                            for (int dataIndex = 0; dataIndex < item.GroupLength; dataIndex++)
                            {
                                serialNumber++;
                                FormulaDataInfo formulaData = FormulaDataInfo.CreateAsChild();
                                formulaData.UnionKey = (formulaInfoItem.Id.ToString() + "_" + dataIndex.ToString()+"_"+ serialNumber.ToString()).ToString();
                                formulaData.AdressNum = formulaInfoItem.AdressNum;
                                formulaData.SerialNumber = serialNumber;
                                formulaData.Name = formulaInfoItem.Name + string.Format("[{0}]", dataIndex); ;
                                formulaData.DisContinNumber = formulaInfoItem.DisContinNumber;
                                formulaData.IndexAddress = formulaInfoItem.IndexAddress;
                                formulaData.IsDataGroup = true;
                                if (disContinNumber == 0)
                                {
                                    // Offset in words from the item's own address: with a 2-word
                                    // data type, element 3 sits 6 words past it.
                                    uint groupFill = Convert.ToUInt32(formulaInfoItem.DataType.GetWordCount() * dataIndex);
                                    formulaData.AddressName = formulaInfoItem.Address.GetRegAbbreviation(groupFill);
                                }
                                else
                                {
                                    // Offset from the command address: with AdressNum 10 and a
                                    // 2-word type, element 3 lands at 10 + 6 = 16.
                                    formulaData.AddressName = startCommand.GetRegAbbreviation(Convert.ToUInt32(formulaInfoItem.AdressNum + formulaInfoItem.DataType.GetWordCount() * dataIndex));
                                }
                                formulaData.DataType = formulaInfoItem.DataType;
                                FormulaDataInfos.Add(formulaData);
                            }
                        }
                        else
                        {
                            serialNumber++;
                            FormulaDataInfo formulaData = FormulaDataInfo.CreateAsChild();
                            formulaData.SerialNumber = serialNumber;
                            // The key has no element index, so serial 4 gives "Id_4".
                            formulaData.UnionKey = (formulaInfoItem.Id.ToString() + "_" + serialNumber.ToString()).ToString();
                            formulaData.AdressNum = formulaInfoItem.AdressNum;
                            formulaData.Name = formulaInfoItem.Name;
                            formulaData.DisContinNumber = formulaInfoItem.DisContinNumber;
                            formulaData.IndexAddress = formulaInfoItem.IndexAddress;
                            formulaData.DataType = formulaInfoItem.DataType;
                            formulaData.IsDataGroup = false;
                            if (disContinNumber == 0)
                            {
                                formulaData.AddressName = formulaInfoItem.Address.GetRegAbbreviation(0);
                            }
                            else
                            {
                                // In offset mode a single entry reuses the item's stored
                                // AddressName as is.
                                formulaData.AddressName = formulaInfoItem.AddressName;
                            }
                            FormulaDataInfos.Add(formulaData);
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Runs only when TransferDataType itself is set. It is neither rerun as an affected
        /// property nor run during a full CheckRules pass, so loading or revalidating does not
        /// reset the addresses.
        /// </summary>
        private class TranferDataTypeRule : PropertyRule
        {
            public TranferDataTypeRule()
               : base(TransferDataTypeProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                AffectedProperties.Add(SourceAddressProperty);
                AffectedProperties.Add(TargetAddressProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (DataTransferSwitchActionInfo)context.Target;
                // A Bit transfer resets both addresses to new default bit addresses, and any other
                // type resets them to new default word addresses. Each address is created through
                // the target's resolver and services and passed out through
                // AddOutValueAndSyncData.
                if (target.TransferDataType == SwitchDataTransferDataType.Bit)
                {
                    target.AddOutValueAndSyncData(context, SourceAddressProperty,
                        target._resolver.Resolve<NewAddressInfo>().Load(AddressData.CreateBit(target.DeviceService), target.DeviceService, target.AddressLabelService, DataTypeCase.Bit, true, true));
                    target.AddOutValueAndSyncData(context, TargetAddressProperty,
                        target._resolver.Resolve<NewAddressInfo>().Load(AddressData.CreateBit(target.DeviceService), target.DeviceService, target.AddressLabelService, DataTypeCase.Bit, true, true));
                }
                else
                {
                    target.AddOutValueAndSyncData(context, SourceAddressProperty,
                        target._resolver.Resolve<NewAddressInfo>().Load(AddressData.CreateWord(target.DeviceService, DataType.Word), target.DeviceService, target.AddressLabelService, DataTypeCase.Bit, true, true));
                    target.AddOutValueAndSyncData(context, TargetAddressProperty,
                        target._resolver.Resolve<NewAddressInfo>().Load(AddressData.CreateWord(target.DeviceService, DataType.Word), target.DeviceService, target.AddressLabelService, DataTypeCase.Bit, true, true));
                }
            }
        }

    }
}
