/*
 * Wraps a stored word switch action (WordSwitchActionData) as an editable CSLA business object and
 * builds a one-line summary of it. Load must run first: it stores the device and address label
 * services, copies the data into registered properties under BypassPropertyChecks, creates the
 * Usage, Address and trigger child objects through the resolver, and then sets Content from
 * GetContent. GetContent reads those services and children to build the destination address text,
 * which is a recipe register description when the address is a formula. It then adds operands
 * chosen by the usage's function type. LoadRecipeInfo is called only from GetContent. It fills the
 * recipe fields from the current project's formula library.
 */
using System;
using System.Collections.Generic;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Collection;
using Torvoto.Infrastructure;
using FenviDor.Components;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Components.Parts.Switch;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Services;
using FenviDor.HMI.Formula;
using FenviDor.Hmi;
using FenviDor.Models.HMI;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Services.Fs;
using FenviDor.Project;
using System.Linq;
using FenviDor.Hmi.Components.Parts;
namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
    /// <summary>
    /// 设置数据操作。
    /// </summary>
    public class WordSwitchActionInfo : SwitchActionBaseInfo<WordSwitchActionInfo, WordSwitchActionData>
    {
        /// <summary>
        /// Creates the child info objects (usage, address, trigger settings) in Load, so each of
        /// them gets its dependencies from the same resolver.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        #region Properties

        /// <summary>
        /// 执行条件属性。
        /// </summary>
        public static readonly PropertyInfo<SwitchExecutionConditionType> ExecutionConditionProperty =
            RegisterProperty<SwitchExecutionConditionType>(c => c.ExecutionCondition);

        /// <summary>
        /// 执行条件的设定。
        /// </summary>
        public override SwitchExecutionConditionType ExecutionCondition
        {
            get { return GetProperty(ExecutionConditionProperty); }
            set { SetProperty(ExecutionConditionProperty, value); }
        }

        /// <summary>
        /// 地址标签服务。
        /// </summary>
        [NotNull]
        public IAddressLabelService AddressLabelService { get; private set; }
        /// <summary>
        /// 动作的设定。
        /// </summary>
        public static readonly PropertyInfo<SwitchActionType> ActionProperty =
            RegisterProperty<SwitchActionType>(c => c.Action);

        /// <summary>
        /// 动作的设定。
        /// </summary>
        public override SwitchActionType Action
        {
            get { return GetProperty(ActionProperty); }
            set { SetProperty(ActionProperty, value); }
        }

        /// <summary>
        /// 功能属性。
        /// </summary>
        public static readonly PropertyInfo<SwitchFunctionType> FunctionProperty =
            RegisterProperty<SwitchFunctionType>(c => c.Function);

        /// <summary>
        /// 功能属性。
        /// </summary>
        public override SwitchFunctionType Function
        {
            get { return GetProperty(FunctionProperty); }
            set { SetProperty(FunctionProperty, value); }
        }

        /// <summary>
        /// 功能类型属性。
        /// </summary>
        public static readonly PropertyInfo<WordSwitchActionUsageInfo> UsageProperty =
            RegisterProperty<WordSwitchActionUsageInfo>(c => c.Usage, RelationshipTypes.IsChild);

        /// <summary>
        /// 动作用法的设定。
        /// </summary>
        [NotNull]
        public WordSwitchActionUsageInfo Usage
        {
            get { return GetProperty(UsageProperty); }
            set { SetProperty(UsageProperty, value); }
        }

        /// <summary>
        /// 目的地址属性。
        /// </summary>
        public static readonly PropertyInfo<NewAddressInfo> AddressProperty =
            RegisterProperty<NewAddressInfo>(c => c.Address, RelationshipTypes.IsChild);

        /// <summary>
        /// 目的地址的设定。
        /// </summary>
        [NotNull]
        public NewAddressInfo Address
        {
            get { return GetProperty(AddressProperty); }
            set { SetProperty(AddressProperty, value); }
        }

        /// <summary>
        /// 动作操作目的地址的触发属性。
        /// </summary>
        public static readonly PropertyInfo<SwitchTriggerConditionInfo> RegisterTriggerSettingsProperty =
            RegisterProperty<SwitchTriggerConditionInfo>(c => c.RegisterTriggerSettings, RelationshipTypes.IsChild);

        /// <summary>
        /// 获取或设置动作操作目的地址的触发属性。
        /// </summary>
        [NotNull]
        public SwitchTriggerConditionInfo RegisterTriggerSettings
        {
            get { return GetProperty(RegisterTriggerSettingsProperty); }
            set { SetProperty(RegisterTriggerSettingsProperty, value); }
        }

        /// <summary>
        /// 获取设备服务。
        /// </summary>
        public IDeviceService DeviceService { get; private set; }

        #endregion Properties

        /// <summary>
        /// 初始化一个 <see cref="WordSwitchActionInfo"/> 类型的新实例。
        /// </summary>
        /// <param name="resolver">依赖关系解决程序。</param>
        public WordSwitchActionInfo([NotNull]
                                    IDependencyResolver resolver)
        {
            // The resolver is checked at once because Load calls it and fails only later, with no
            // clear cause, if it is missing.
            if (resolver == null)
                throw new ArgumentNullException(nameof(resolver));
            this._resolver = resolver;
        }

        /// <summary>
        /// Runs Load again on the Data kept from the last Load, but with the current project's
        /// device and address label services. This rebuilds the children and Content, then raises a
        /// change notification for all properties so every binding refreshes. Data must already be
        /// set by an earlier Load.
        /// </summary>
        public void Reload()
        {
            Load(Data, HmiServices.ProjectService.CurrentProject.Services.DeviceService,
                HmiServices.ProjectService.CurrentProject.Services.AddressLabelService);
            OnUnknownPropertyChanged();
        }

        /// <summary>
        /// Edits inside the trigger settings child would otherwise not show as a change of this
        /// object's RegisterTriggerSettings property. ReferenceEquals limits the extra notification
        /// to that one child instance, and the base call still runs for all children.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            if (ReferenceEquals(e.ChildObject, RegisterTriggerSettings))
            {
                PropertyHasChanged(RegisterTriggerSettingsProperty);
            }
            base.OnChildChanged(e);
        }

        /// <summary>
        /// 加载数据。
        /// </summary>
        /// <param name="data">动作数据。</param>
        /// <param name="deviceService">设备服务。</param>
        /// <param name="addressLabelService">地址标签服务。</param>
        /// <returns>设置数据操作。</returns>
        public WordSwitchActionInfo Load(
            [NotNull] WordSwitchActionData data,
            [NotNull] IDeviceService deviceService,
            [NotNull] IAddressLabelService addressLabelService)
        {
            // The services are stored before any property is loaded because GetContent, called at
            // the end of Load, reads DeviceService and AddressLabelService.
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));

            // Data is assigned before the properties, so Reload can later rebuild from the same
            // data object.
            Data = data
                ?? throw new ArgumentNullException(nameof(data));
            // Inside this block CSLA skips authorization, rules and change notifications, so the
            // bulk copy does not fire one event per property.
            using (BypassPropertyChecks)
            {
                Action = data.Action;
                Function = data.Function;

                // The usage is loaded with the destination address's data type, so the usage
                // settings are read in the context of the type they will write.
                Usage = _resolver.Resolve<WordSwitchActionUsageInfo>()
                    .Load(data.Usage, data.Address.DataType, deviceService, addressLabelService);

                // The address child is restricted to bit or word data types, and the two boolean
                // flags are passed through to NewAddressInfo.Load as they stand.
                Address = _resolver.Resolve<NewAddressInfo>()
              .Load(data.Address, deviceService, addressLabelService, DataTypeCase.BitOrWord, true, true);
                // Set after the address is loaded so the formula option is visible on this
                // address.
                Address.IsFormulaIsVisibilit = true;
                ExecutionCondition = data.ExecutionCondition;
                // Trigger settings are replaced only for register-triggered actions that have
                // stored settings. In any other case the property keeps its existing value.
                if (data.ExecutionCondition == SwitchExecutionConditionType.RegisterTrigger && data.RegisterTriggerSettings != null)
                {
                    RegisterTriggerSettings = _resolver.Resolve<SwitchTriggerConditionInfo>()
                        .Load(data.RegisterTriggerSettings, deviceService, addressLabelService);
                }
            }

            // Computed after the bypass block, so the summary sees fully loaded children and
            // services.
            Content = GetContent();

            return this;
        }


        #region Methods
        /// <summary>
        /// 获取文本。
        /// </summary>
        /// <returns>设置数据操作的文本。</returns>
        public string GetContent()
        {
            // Stays empty when the function type matches none of the cases below, or for Logic
            // when LogicCaculate is null.
            var content = string.Empty;

            // 目的地址。
            var address = string.Empty;
            // The label path needs all three checks: the address is a label address, it has an id,
            // and the service still lists that id. If any check fails, the raw device address path
            // is used.
            if (Address.IsLabelAddress && Address.AddressLabelId.HasValue && AddressLabelService.Labels.Contains(Address.AddressLabelId.Value))
            {
                var addressLabel = AddressLabelService.GetAddressLabelIdByLableId(Address.AddressLabelId.Value);
                Guid? deviceId = addressLabel.DeviceId;
                // The device is found by the label's device id. If no device matches, the name is
                // empty and the text starts with a bare colon before the abbreviation.
                address = $@"{DeviceService.GetDeviceCoreInfos().FirstOrDefault(p => p.Id == deviceId)?.Name}:" + AddressHelper.GetAbbreviation(Address, DeviceService, AddressLabelService);
            }
            else
            {
                // Raw and Device are null-checked, so an address without a raw device gives a null
                // id, matches no device and gives the same bare-colon form.
                Guid? deviceId = Address.Raw?.Device?.Id;
                address = $@"{DeviceService.GetDeviceCoreInfos().FirstOrDefault(p => p.Id == deviceId)?.Name}:" + AddressHelper.GetAbbreviation(Address, DeviceService, AddressLabelService);
            }
            // A formula address replaces the device address text completely with the recipe
            // register name and the recipe address.
            if (Address.IsFormula)
            {
                // RecipeId is copied before LoadRecipeInfo because that method reads it and may
                // change Guid.Empty to the first formula's id.
                RecipeId = Address.RecipeId;
                LoadRecipeInfo();
                var name = RecipeInfos?.FirstOrDefault(x => x.Id == RecipeId)?.NormalInfo?.Name;
                // When no recipe is found or it has no name, the label is still shown with an
                // empty name.
                if (string.IsNullOrEmpty(name))
                {
                    name = "";
                }
                address = "配方寄存器：" + name + "，" + Address.RecipeAddress;
            }
            // This is the display name of the function type, looked up by key. It is null when the
            // key is missing, and a null interpolates as nothing.
            var caculateMode = SwitchWordFuncTypeCollection.Fetch().FirstOrDefault(p => p.Key == Usage.FuncType)?.Value;
            switch (Usage.FuncType)
            {
                // Operand order is the step, the upper limit, then the lower limit. The lower
                // limit appears only when a loop direction is set. For example, step 1, limits 100
                // and 0 with looping give "mode addr 1 100 0". Without looping the text is "mode
                // addr 1 100 " with a trailing space.
                case SwitchWordFuncType.Increase:
                case SwitchWordFuncType.Add:
                    content = caculateMode + $@" {address} " +
                              $@"{(Usage.ManualCaculate?.PluseWith.VariableType == VariableType.Constant ? Usage.ManualCaculate.PluseWith.Constant.ToString() : GetVariableAbbreviation(Usage.ManualCaculate?.PluseWith.Variable))} " +
                              $@"{(Usage.ManualCaculate?.UpperLimit?.VariableType == VariableType.Constant ? Usage.ManualCaculate.UpperLimit.Constant.ToString() : GetVariableAbbreviation(Usage.ManualCaculate?.UpperLimit?.Variable))} " +
                              $@"{(Usage.ManualCaculate?.LoopDirection == LoopDirectionType.None ? string.Empty : (Usage.ManualCaculate?.LowerLimit?.VariableType == VariableType.Constant ? Usage.ManualCaculate.LowerLimit.Constant.ToString() : GetVariableAbbreviation(Usage.ManualCaculate?.LowerLimit?.Variable)))}";
                    break;
                // This mirrors the increase case with the limits swapped: the lower limit is the
                // bound and the upper limit is added only when looping.
                case SwitchWordFuncType.Decrease:
                case SwitchWordFuncType.Subtract:
                    content = caculateMode + $@" {address} " +
                              $@"{(Usage.ManualCaculate?.PluseWith.VariableType == VariableType.Constant ? Usage.ManualCaculate.PluseWith.Constant.ToString() : GetVariableAbbreviation(Usage.ManualCaculate?.PluseWith.Variable))} " +
                              $@"{(Usage.ManualCaculate?.LowerLimit?.VariableType == VariableType.Constant ? Usage.ManualCaculate.LowerLimit.Constant.ToString() : GetVariableAbbreviation(Usage.ManualCaculate?.LowerLimit?.Variable))} " +
                              $@"{(Usage.ManualCaculate?.LoopDirection == LoopDirectionType.None ? string.Empty : (Usage.ManualCaculate?.UpperLimit?.VariableType == VariableType.Constant ? Usage.ManualCaculate.UpperLimit.Constant.ToString() : GetVariableAbbreviation(Usage.ManualCaculate?.UpperLimit?.Variable)))}";
                    break;
                // Both types show one operand: the constant itself, or the abbreviation of the
                // variable address.
                case SwitchWordFuncType.Constant:
                case SwitchWordFuncType.ASCII:
                    content = $@"{caculateMode} {address} {(Usage.ConstSet?.ConstSet.VariableType == VariableType.Constant ? Usage.ConstSet.ConstSet.Constant.ToString() : GetVariableAbbreviation(Usage.ConstSet?.ConstSet.Variable))}";
                    break;
                // Any bitwise mode other than Add shows the Subtract resource text. The bit digit
                // follows the address.
                case SwitchWordFuncType.Bitwise:
                    content = $@"{caculateMode} {(Usage.BitCaculate?.BitwiseMode ==
                                                           SwitchBitwiseMode.Add
                        ? StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFunctionView.Add.RadioButton}")
                        : StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFunctionView.Subtract.RadioButton}"))} {address} {Usage.BitCaculate?.BitwiseDigit}";
                    break;
                case SwitchWordFuncType.Logic:
                    string logicMode = string.Empty;
                    // With no logic settings, content stays empty for this function type.
                    if (Usage.LogicCaculate != null)
                    {
                        switch (Usage.LogicCaculate.LogicMode)
                        {
                            case SwitchLogicMode.AND:
                                logicMode = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFunctionView.AND.RadioButton}");
                                break;

                            case SwitchLogicMode.OR:
                                logicMode = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFunctionView.OR.RadioButton}");
                                break;

                            case SwitchLogicMode.XOR:
                                logicMode = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFunctionView.XOR.RadioButton}");
                                break;

                            case SwitchLogicMode.NOT:
                                logicMode = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchWordFunctionView.NOT.RadioButton}");
                                break;
                        }
                        // NOT takes no operand. A constant is shown as uppercase hex of its low 32
                        // bits, so -1 becomes FFFFFFFF and 255 becomes FF.
                        content = $@"{caculateMode} {logicMode} {address} {(Usage.LogicCaculate.LogicMode == SwitchLogicMode.NOT ? string.Empty : (Usage.LogicCaculate.LogicData.VariableType == VariableType.Constant ? Convert.ToString(Convert.ToInt64(Usage.LogicCaculate.LogicData.Constant) & 0xFFFFFFFF, 16).ToUpper() : GetVariableAbbreviation(Usage.LogicCaculate.LogicData.Variable)))}";
                    }
                    break;
            }
            return content;
        }

        /// <summary>
        /// 获取变量地址的简称。
        /// </summary>
        /// <param name="variable">变量地址。</param>
        /// <returns>地址简称；变量地址为空时返回 <c>null</c>。</returns>
        private string GetVariableAbbreviation(NewAddressInfo variable)
        {
            // A null variable returns null, which the interpolations above render as an empty
            // operand.
            return variable == null ? null : AddressHelper.GetAbbreviation(variable, DeviceService, AddressLabelService);
        }

        /// <summary>
        /// Set by LoadRecipeInfo. RecipeInfos is the formula list that GetContent searches by
        /// RecipeId for the recipe name.
        /// </summary>
        private FormulaCollection RecipeInfos { get; set; }
        /// <summary>
        /// Rebuilt only when the selected formula and its data collection are both found. Otherwise
        /// it keeps its previous value.
        /// </summary>
        private List<RecipeDataInfo> FormulaDataInfos { get; set; }
        private Guid RecipeId { get; set; }
        /// <summary>
        /// Selects a formula and expands its data items into one RecipeDataInfo entry each. A data
        /// group adds one entry per group member.
        /// </summary>
        private void LoadRecipeInfo()
        {
            var projectFormulaService = HmiServices.ProjectService.CurrentProject.Services.FormulaService;
            // The name list comes from the file project's formula library, while the template
            // below is fetched from the HMI project's formula service.
            RecipeInfos = FsProjectService.CurrentProject.FormulaLib.Formulas;
            // With no recipe selected and a non-empty library, the first formula becomes the
            // selected recipe, and that is the id GetContent then matches.
            if (RecipeId == Guid.Empty && RecipeInfos != null && RecipeInfos.Count > 0)
            {
                RecipeId = RecipeInfos.FirstOrDefault().Id;
            }
            var curTemplate = projectFormulaService.GetFormula(Guid.Parse(RecipeId.ToString()));
            // An unknown formula id ends the method before the list is built.
            if (curTemplate == null)
            {
                return;
            }
            var formulaDataInfos = curTemplate.DataProperty.FormulaDataInfos;
            if (formulaDataInfos == null || !(formulaDataInfos is FormulaDataInfoCollection))
            {
                return;
            }
            // A new list is made each time, so entries never add up across calls.
            FormulaDataInfos = new List<RecipeDataInfo>();
            int disContinNumber = 0;
            // The child address is used only as a default. A discontinuous formula replaces it
            // with its command operation address, which then bases every group member's address.
            AddressInfo addressInfo = AddressInfo.CreateAsChild();
            if (curTemplate.DataProperty is FormulaDataPropertyInfo)
            {
                var propertyInfo = curTemplate.DataProperty as FormulaDataPropertyInfo;
                disContinNumber = propertyInfo.DisContinNumber;
                if (disContinNumber == (int)DisContinNumber.DisContinuous)
                {
                    addressInfo = propertyInfo.CommandOperationAddress;
                }
            }
            // serialNum is a 1-based counter over all entries. row and lenNum carry the previous
            // entry's raw offset and length. Example: a single item of length 2 gets raw 0. A
            // following group with StringLength 3 and GroupLength 2 gets raw 2, then 5.
            int serialNum = 0;
            int row = 0;
            int lenNum = 0;
            foreach (var child in curTemplate.DataProperty.FormulaDataInfos)
            {
                var dataInfo = child as FormulaDataInfo;
                if (dataInfo != null)
                {
                    if (dataInfo.IsDataGroup)
                    {
                        // Dividing by GroupLength below gives back StringLength, so each group
                        // member advances the offset by one member's length.
                        var len = dataInfo.StringLength * dataInfo.GroupLength;
                        for (var i = 0; i < child.GroupLength; i++)
                        {
                            serialNum++;
                            var recipeDataInfo = new RecipeDataInfo();
                            // The key combines the item id, the member index and the running
                            // serial number, so members of one group get distinct keys.
                            recipeDataInfo.UnionKey = dataInfo.Id.ToString() + "_" + i.ToString() + "_" + serialNum.ToString();
                            recipeDataInfo.AdressNum = dataInfo.AdressNum;
                            recipeDataInfo.SerialNumber = serialNum;
                            recipeDataInfo.Name = dataInfo.Name + string.Format("[{0}]", i);
                            recipeDataInfo.DisContinNumber = dataInfo.DisContinNumber;
                            recipeDataInfo.IndexAddress = string.Format("{0}_{1}_{2}", dataInfo.IndexAddress, i.ToString(), (lenNum + row).ToString());
                            recipeDataInfo.IsDataGroup = true;
                            recipeDataInfo.AddressRawNumber = lenNum + row;
                            lenNum = len / dataInfo.GroupLength;
                            row = recipeDataInfo.AddressRawNumber;
                            if (disContinNumber == (int)DisContinNumber.Continuous)
                            {
                                // In continuous mode a member's register is the item's own address
                                // offset by its index.
                                recipeDataInfo.AddressName = dataInfo.Address.GetRegAbbreviation(Convert.ToUInt32(i));
                            }
                            else
                            {
                                // In discontinuous mode the offset is AdressNum plus the data
                                // type's word count per member. For example, AdressNum 10 with a
                                // two-word type gives 16 for member 3.
                                recipeDataInfo.AddressName = addressInfo.GetRegAbbreviation(Convert.ToUInt32(dataInfo.AdressNum + dataInfo.DataType.GetWordCount() * i));
                            }
                            recipeDataInfo.DataType = dataInfo.DataType;
                            FormulaDataInfos.Add(recipeDataInfo);
                        }
                    }
                    else
                    {
                        // Single items use the same counters as group members, so serial numbers
                        // and raw offsets run on across both kinds.
                        serialNum++;
                        var recipeDataInfo = new RecipeDataInfo();
                        recipeDataInfo.SerialNumber = serialNum;
                        recipeDataInfo.UnionKey = dataInfo.Id.ToString() + "_" + serialNum.ToString();
                        recipeDataInfo.AdressNum = dataInfo.AdressNum;
                        recipeDataInfo.Name = dataInfo.Name;
                        recipeDataInfo.DisContinNumber = dataInfo.DisContinNumber;
                        recipeDataInfo.IndexAddress = string.Format("{0}_{1}", dataInfo.IndexAddress, (lenNum + row).ToString());
                        recipeDataInfo.DataType = dataInfo.DataType;
                        recipeDataInfo.IsDataGroup = false;
                        recipeDataInfo.AddressRawNumber = lenNum + row;
                        lenNum = dataInfo.StringLength;
                        row = recipeDataInfo.AddressRawNumber;
                        if (disContinNumber == (int)DisContinNumber.Continuous)
                        {
                            // In continuous mode the register is the item address at offset zero.
                            // In discontinuous mode the item's stored address name is used
                            // instead.
                            recipeDataInfo.AddressName = dataInfo.Address.GetRegAbbreviation(0);
                        }
                        else
                        {
                            recipeDataInfo.AddressName = dataInfo.AddressName;
                        }
                        FormulaDataInfos.Add(recipeDataInfo);
                    }
                }
            }
        }
        #endregion Methods
    }
}
