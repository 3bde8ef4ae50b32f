/*
 * Holds the editable settings of a bit switch action as a CSLA business object and builds the text
 * the editor shows for it. Load copies a BitSwitchActionData into the registered properties
 * without the usual property checks. It creates the child address and, when needed, the
 * register-trigger child through the injected resolver, then sets Content from GetContent.
 * GetContent reads the address and the services that Load stores, so Load must run before it. For
 * a recipe (formula) address, GetContent calls LoadRecipeInfo, which flattens the formula's data
 * items into a list keyed by UnionKey; data groups become one entry per element. Reload repeats
 * Load with the current Data and the current project's services.
 */
using System;
using Torvoto.Infrastructure;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.AddressLabel;
using Csla;
using Csla.Core;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using Torvoto.Annotations;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions;
using FenviDor.Hmi.Services;
using System.Linq;
using FenviDor.HMI.Formula;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.FormulaLibrary;
using System.Collections.Generic;

namespace FenviDor.Hmi.Components.Parts.Switch.BitSwitchAction
{
    /// <summary>
    /// 位元切换动作信息类。
    /// </summary>
    public class BitSwitchActionInfo
        : SwitchActionBaseInfo<BitSwitchActionInfo, BitSwitchActionData>
    {
        /// <summary>
        /// 位元切换动作信息业务对象的构造函数。
        /// </summary>
        /// <param name="resolver">依赖解析器。</param>
        public BitSwitchActionInfo([NotNull] IDependencyResolver resolver)
        {
            // The resolver is kept for Load, which resolves a fresh NewAddressInfo and
            // SwitchTriggerConditionInfo from it on every call.
            Ensure.Argument.NotNull(resolver, nameof(resolver));

            _resolver = resolver;
        }

        /// <summary>
        /// 重新加载。
        /// </summary>
        public void Reload()
        {
            // Takes the device and address-label services from the current project rather than
            // reusing the ones a previous Load stored. Data must already be set by an earlier
            // Load, because Load rejects a null data argument.
            var projectService = HmiServices.ProjectService.CurrentProject.Services;

            Load(Data, projectService.DeviceService, projectService.AddressLabelService);
            // Load assigned every property under BypassPropertyChecks, so one unknown-property
            // notification is raised to make bindings re-read all of them.
            OnUnknownPropertyChanged();
        }
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Both services are assigned only in Load; GetContent dereferences them, so they must be
        /// set before any call to it.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }
        public IAddressLabelService AddressLabelService { get; private set; }

        #region Property

        #region ExecutionCondition 执行条件

        /// <summary>
        /// The <see cref="ExecutionCondition"/> backing property.
        /// </summary>
        public static readonly PropertyInfo<SwitchExecutionConditionType> ExecutionConditionProperty
            = RegisterProperty<SwitchExecutionConditionType>(c => c.ExecutionCondition);
        /// <summary>
        /// 执行条件
        /// </summary>
        /// <value>
        /// The execution condition.
        /// </value>
        public override SwitchExecutionConditionType ExecutionCondition
        {
            get { return GetProperty(ExecutionConditionProperty); }
            set { SetProperty(ExecutionConditionProperty, value); }
        }

        #endregion

        #region Action 动作

        /// <summary>
        /// The <see cref="Action"/> backing property.
        /// </summary>
        public static readonly PropertyInfo<SwitchActionType> ActionProperty
            = RegisterProperty<SwitchActionType>(c => c.Action);
        /// <summary>
        ///  动作
        /// </summary>
        /// <value>
        /// The action.
        /// </value>
        public override SwitchActionType Action
        {
            get { return GetProperty(ActionProperty); }
            set { SetProperty(ActionProperty, value); }
        }

        #endregion

        #region Function 功能

        /// <summary>
        /// The <see cref="Function"/> backing property.
        /// </summary>
        public static readonly PropertyInfo<SwitchFunctionType> FunctionProperty
            = RegisterProperty<SwitchFunctionType>(c => c.Function);
        /// <summary>
        /// 功能
        /// </summary>
        /// <value>
        /// The function.
        /// </value>
        public override SwitchFunctionType Function
        {
            get { return GetProperty(FunctionProperty); }
            set { SetProperty(FunctionProperty, value); }
        }

        #endregion

        #region FuncType 位元类型

        /// <summary>
        /// The <see cref="FuncType"/> backing property.
        /// </summary>
        public static readonly PropertyInfo<SwitchBitFuncType> FuncTypeProperty
            = RegisterProperty<SwitchBitFuncType>(c => c.FuncType);
        /// <summary>
        /// 位元类型
        /// </summary>
        /// <value>
        /// The type of the func.
        /// </value>
        public SwitchBitFuncType FuncType
        {
            get { return GetProperty(FuncTypeProperty); }
            set { SetProperty(FuncTypeProperty, value); }
        }

        #endregion

        #region PulseWidth 脉冲宽度

        /// <summary>
        /// The <see cref="PulseWidth"/> backing property.
        /// </summary>
        public static readonly PropertyInfo<int> PulseWidthProperty
            = RegisterProperty<int>(c => c.PulseWidth);
        /// <summary>
        /// 脉冲宽度
        /// </summary>
        /// <value>
        /// The width of the pulse.
        /// </value>
        public int PulseWidth
        {
            get { return GetProperty(PulseWidthProperty); }
            set { SetProperty(PulseWidthProperty, value); }
        }

        #endregion

        #region Address 位址

        /// <summary>
        /// The <see cref="Address"/> backing property.
        /// </summary>
        public static readonly PropertyInfo<NewAddressInfo> AddressProperty
            = RegisterProperty<NewAddressInfo>(c => c.Address, RelationshipTypes.Child);
        /// <summary>
        /// 位址
        /// </summary>
        [NotNull]
        public NewAddressInfo Address
        {
            // Registered with RelationshipTypes.Child, so edits inside the address object reach
            // this parent as child-changed events rather than as changes of this property.
            get { return GetProperty(AddressProperty); }
            set { SetProperty(AddressProperty, value); }
        }

        #endregion
        #region RegisterTriggerSettings 寄存器触发触发位元条件设置信息。

        /// <summary>
        /// The <see cref="RegisterTriggerSettings"/> backing property.
        /// </summary>
        public static readonly PropertyInfo<SwitchTriggerConditionInfo> RegisterTriggerSettingsProperty
            = RegisterProperty<SwitchTriggerConditionInfo>(c => c.RegisterTriggerSettings, RelationshipTypes.Child);
        /// <summary>
        /// 寄存器触发触发位元条件设置信息。
        /// </summary>
        [NotNull]
        public SwitchTriggerConditionInfo RegisterTriggerSettings
        {
            // Load fills this only when the execution condition is RegisterTrigger and the data
            // carries settings; otherwise Load leaves the current value in place.
            get { return GetProperty(RegisterTriggerSettingsProperty); }
            set { SetProperty(RegisterTriggerSettingsProperty, value); }
        }

        #endregion

        #endregion
        #region Method

        /// <summary>
        /// Child edits do not raise a change for the property that holds the child. Comparing by
        /// reference and calling PropertyHasChanged makes bindings on RegisterTriggerSettings
        /// refresh when the trigger settings object changes. The base call still propagates the
        /// event upward.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            if(e.ChildObject== RegisterTriggerSettings)
            {
                PropertyHasChanged(RegisterTriggerSettingsProperty);
            }
            base.OnChildChanged(e);
        }
        /// <summary>
        /// 加载。 
        /// </summary>
        /// <param name="data">数据项。</param>
        /// <param name="deviceService">设备服务。</param>
        /// <param name="addressLabelService">位址标签服务。</param>
        public BitSwitchActionInfo Load
        (
            [NotNull] BitSwitchActionData data,
            [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService
        )
        {
            Ensure.Argument.NotNull(data, nameof(data));
            Ensure.Argument.NotNull(deviceService, nameof(deviceService));
            Ensure.Argument.NotNull(addressLabelService, nameof(addressLabelService));
            // Stored before the bypass block because GetContent, called inside it, needs both
            // services.
            DeviceService = deviceService;
            AddressLabelService = addressLabelService;
            // 赋值数据
            Data = data;

            // Under BypassPropertyChecks the setters act as plain loads, skipping the rule and
            // notification work that SetProperty normally does while the object is being
            // populated.
            using (BypassPropertyChecks)
            {
                Action = data.Action;
                Function = data.Function;
                FuncType = data.FuncType;
                PulseWidth= data.PulseWidth;
                // Every Load builds a new address object from the data instead of editing the old
                // one, loading it with the Bit data type.
                Address = _resolver.Resolve<NewAddressInfo>()
                    .Load
                    (
                        data.Address, deviceService, addressLabelService,
                        DataTypeCase.Bit,   true
                        ,true
                    );
                // Must follow the Address assignment and the stored services: GetContent reads
                // Address, DeviceService and AddressLabelService, and would fail if moved above
                // them.
                Content = GetContent();
                ExecutionCondition=data.ExecutionCondition;

                // Both conditions must hold; with any other execution condition the stored trigger
                // settings are ignored even if present.
                if (data.ExecutionCondition == SwitchExecutionConditionType.RegisterTrigger)
                {
                    if(data.RegisterTriggerSettings!=null)
                        RegisterTriggerSettings=_resolver.Resolve<SwitchTriggerConditionInfo>()
                            .Load(data.RegisterTriggerSettings,deviceService,addressLabelService);
                }
            }

            // Returning this lets callers chain Load directly on a newly resolved instance.
            return this;
        }
        /// <summary>
        /// 得到显示内容
        /// </summary>
        /// <returns></returns>
        public string GetContent()
        {
            // Display name of FuncType from the shared lookup; if no entry matches it is null, and
            // string concatenation below treats it as empty.
            var funcName = SwitchBitFuncTypeCollection.Fetch().FirstOrDefault(p => p.Key == FuncType)?.Value;
            string formulaGroupName;
            string fomulaDataName;
            if (this.Address.IsFormula)
            {
                // The recipe id comes from the address; LoadRecipeInfo replaces an empty id with
                // the first formula's id when the library has any formulas.
                RecipeId = this.Address.RecipeId;
                LoadRecipeInfo();
                formulaGroupName = this.RecipeInfos?.FirstOrDefault(x => x.Id == RecipeId)?.NormalInfo?.Name;
                if (string.IsNullOrEmpty(formulaGroupName))
                    formulaGroupName = "配方组";
                // Matched against the UnionKey values that LoadRecipeInfo generates, e.g. "id_5"
                // for a single item or "id_2_7" for element 2 of a group.
                fomulaDataName = this.FormulaDataInfos?.FirstOrDefault(x => x.UnionKey == this.Address.UnionKey)?.Name;
                if (string.IsNullOrEmpty(formulaGroupName))
                    fomulaDataName = "";
                // Example: group name "G", data name "T[2]", function name "F" gives "配方组：G，
                // T[2]F".
                return "配方组：" + formulaGroupName + "， " + fomulaDataName + funcName;
            }

            // A label address whose id is found in the label service takes the device of that
            // label. Any other address uses the raw address's device, which can be null.
            Guid? deviceId = this.Address.IsLabelAddress && this.Address.AddressLabelId != null && AddressLabelService.Labels.Contains(this.Address.AddressLabelId.Value)
                       ? AddressLabelService.GetAddressLabelIdByLableId(this.Address.AddressLabelId.Value).DeviceId
                       : this.Address.Raw?.Device?.Id;

            // Result is "DeviceName:Abbreviation FuncName"; if no device matches the id, the name
            // part is null and the text starts with ":".
            return DeviceService.GetDeviceCoreInfos().FirstOrDefault(p => (Guid?)p.Id == deviceId)?.Name + ":" +
                      AddressHelper.GetAbbreviation(
                          this.Address,
                          DeviceService,
                          AddressLabelService)
                           + " " + funcName;
        }
        /// <summary>
        /// Recipe data shared between LoadRecipeInfo and GetContent within a single GetContent
        /// call.
        /// </summary>
        private FormulaCollection RecipeInfos { get; set; }
        private List<FormulaDataInfo> FormulaDataInfos { get; set; }
        private Guid RecipeId { get; set; }
        private void LoadRecipeInfo()
        {
            IFormulaService formulaService = HmiServices.ProjectService.CurrentProject.Services.FormulaService;
            // The formula list comes from the project's formula library, while the detailed
            // formula is looked up through the HMI formula service below.
            RecipeInfos = FenviDor.Project.FsProjectService.CurrentProject.FormulaLib.Formulas;
            // With no recipe chosen on the address, the first formula in the library is used. When
            // the library is empty, RecipeId stays empty.
            if (RecipeId == Guid.Empty && RecipeInfos.Count > 0)
            {
                RecipeId = RecipeInfos.FirstOrDefault().Id;
            }

            IFormulaInfo formulaInfo = formulaService.GetFormula(Guid.Parse(RecipeId.ToString()));

            // The list is rebuilt only when the formula exists and its data items form a
            // FormulaDataInfoCollection; otherwise FormulaDataInfos is left as it was.
            if (formulaInfo != null && formulaInfo.DataProperty.FormulaDataInfos is FormulaDataInfoCollection)
            {
                FormulaDataInfos = new List<FormulaDataInfo>();

                // With the default mode 0 each entry's address name comes from the item's own
                // address. When the data property reports DisContinNumber 1, names are computed as
                // offsets from CommandOperationAddress instead.
                int downloadMode = 0;
                AddressInfo downloadBaseAddress = AddressInfo.CreateAsChild();
                if (formulaInfo.DataProperty is FormulaDataPropertyInfo)
                {
                    FormulaDataPropertyInfo properyInfo = formulaInfo.DataProperty as FormulaDataPropertyInfo;
                    downloadMode = properyInfo.DisContinNumber;
                    if (downloadMode == 1)
                    {
                        downloadBaseAddress = properyInfo.CommandOperationAddress;
                    }
                }

                // One counter, starting at 1, runs across all generated entries, so group elements
                // and single items share a single numbering sequence.
                int serialNumber = 0;
                foreach (IFormulaDataModel model in formulaInfo.DataProperty.FormulaDataInfos)
                {
                    // Models that are not FormulaDataInfo produce no entry and do not advance the
                    // serial number.
                    if (model is FormulaDataInfo info)
                    {
                        if (info.IsDataGroup)
                        {
                            // A group expands into GroupLength entries. Example: item "T" with
                            // GroupLength 3, after 4 earlier entries, yields T[0], T[1], T[2] with
                            // keys "id_0_5", "id_1_6", "id_2_7".
                            for (int i = 0; i < model.GroupLength; i++)
                            {
                                serialNumber++;
                                FormulaDataInfo modelInfo = FormulaDataInfo.CreateAsChild();
                                modelInfo.UnionKey = (info.Id.ToString() + "_" + i.ToString() + "_" + serialNumber.ToString()).ToString();
                                modelInfo.AdressNum = info.AdressNum;
                                modelInfo.SerialNumber = serialNumber;
                                modelInfo.Name = info.Name + string.Format("[{0}]", i);
                                modelInfo.DisContinNumber = info.DisContinNumber;
                                modelInfo.IndexAddress = info.IndexAddress;
                                modelInfo.IsDataGroup = true;
                                if (downloadMode == 0)
                                {
                                    // Element i is addressed i registers past the item's own
                                    // address.
                                    modelInfo.AddressName = info.Address.GetRegAbbreviation(Convert.ToUInt32(i));
                                }
                                else
                                {
                                    // Offset from the base address is AdressNum plus the type's
                                    // word count times i; e.g. AdressNum 10, a 2-word type, i = 3
                                    // gives offset 16.
                                    modelInfo.AddressName = downloadBaseAddress.GetRegAbbreviation(
                                        Convert.ToUInt32(info.AdressNum + (info.DataType.GetWordCount() * i)));
                                }
                                modelInfo.DataType = info.DataType;
                                FormulaDataInfos.Add(modelInfo);
                            }
                        }
                        else
                        {
                            serialNumber++;
                            FormulaDataInfo modelInfo = FormulaDataInfo.CreateAsChild();
                            modelInfo.SerialNumber = serialNumber;
                            // Single items use the key "id_serial", without an element index.
                            modelInfo.UnionKey = (info.Id.ToString() + "_" + serialNumber.ToString()).ToString();
                            modelInfo.AdressNum = info.AdressNum;
                            modelInfo.Name = info.Name;
                            modelInfo.DisContinNumber = info.DisContinNumber;
                            modelInfo.IndexAddress = info.IndexAddress;
                            modelInfo.DataType = info.DataType;
                            modelInfo.IsDataGroup = false;

                            if (downloadMode == 0)
                            {
                                modelInfo.AddressName = info.Address.GetRegAbbreviation(0);
                            }
                            else
                            {
                                // In the offset mode a single item keeps the address name already
                                // stored on it.
                                modelInfo.AddressName = info.AddressName;
                            }


                            FormulaDataInfos.Add(modelInfo);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
