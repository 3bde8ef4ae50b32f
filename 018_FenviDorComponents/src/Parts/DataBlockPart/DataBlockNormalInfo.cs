/*
 * Holds the settings of a data block part as a CSLA child business object. These are a sample
 * count, a direction, scroll bar and split-screen switches, a mode box, and five addresses, each
 * gated by a boolean switch. Instances come from CreateAsChild, which fills defaults in
 * Child_Create, or from FetchAsChild, which copies a DataBlockNormalInfoDto in Child_Fetch; Save
 * copies the values back into a DTO. Init runs on create and on OnReferenced and attaches handlers
 * to each address, so an edit inside an address reruns this object's rule for that address. The
 * same switch-to-address mapping drives the validation rules, IsPropertyEffective and the
 * reference relations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Csla.Core;
using ICSharpCode.Core;
using Torvoto.Obdetor.Commons;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Project;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using FenviDor.Hmi.ModeBox;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Reference;

namespace FenviDor.Components.Parts.DataBlockPart
{
    /// <summary>
    /// [Serializable] lets instances take part in .NET serialization. The class implements
    /// IDataBlockNormalModel by forwarding that interface's members to the CSLA-managed properties
    /// declared below.
    /// </summary>
    [Serializable]//--这个类型可序列化--类型
    public class DataBlockNormalInfo
        : XmlModelBase<DataBlockNormalInfo>, IDataBlockNormalModel
    {
        /// <summary>
        /// 采样点数
        /// </summary>
        public static readonly PropertyInfo<int> SamplesCountProperty =
            RegisterProperty<int>(c => c.SamplesCount);

        /// <summary>
        /// 获取或设置采样点数
        /// </summary>
        public int SamplesCount
        {
            // Every property here stores its value in the CSLA field manager under its registered
            // PropertyInfo. SetProperty runs rules and raises change notices, except inside a
            // BypassPropertyChecks block as used by Child_Create and Child_Fetch.
            get { return GetProperty(SamplesCountProperty); }
            set { SetProperty(SamplesCountProperty, value); }
        }

        /// <summary>
        /// 方向
        /// </summary>
        public static readonly PropertyInfo<DataBlockDirectionType> DirectionProperty =
            RegisterProperty<DataBlockDirectionType>(c => c.Direction);

        /// <summary>
        /// 获取或设置方向
        /// </summary>
        public DataBlockDirectionType Direction
        {
            // Direction is converted with FromDto when fetched and with ToDto when saved, so the
            // DTO carries its own form of this value rather than DataBlockDirectionType itself.
            get { return GetProperty(DirectionProperty); }
            set { SetProperty(DirectionProperty, value); }
        }

        /// <summary>
        /// 滚动条开关
        /// </summary>
        public static readonly PropertyInfo<bool> IsScrollBarProperty =
            RegisterProperty<bool>(c => c.IsScrollBar);

        /// <summary>
        /// 获取或设置滚动条开关
        /// </summary>
        public bool IsScrollBar
        {
            // IsScrollBar starts as true and ScrollBarWidth as 20 on create; on fetch both come
            // straight from the DTO.
            get { return GetProperty(IsScrollBarProperty); }
            set { SetProperty(IsScrollBarProperty, value); }
        }

        /// <summary>
        /// 滚动条宽度
        /// </summary>
        public static readonly PropertyInfo<int> ScrollBarWidthProperty =
            RegisterProperty<int>(c => c.ScrollBarWidth);

        /// <summary>
        /// 获取或设置滚动条宽度
        /// </summary>
        public int ScrollBarWidth
        {
            get { return GetProperty(ScrollBarWidthProperty); }
            set { SetProperty(ScrollBarWidthProperty, value); }
        }

        /// <summary>
        /// 分屏开关 
        /// </summary>
        public static readonly PropertyInfo<bool> IsDelimitScreenProperty =
            RegisterProperty<bool>(c => c.IsDelimitScreen);

        /// <summary>
        /// 获取或设置分屏开关
        /// </summary>
        public bool IsDelimitScreen
        {
            get { return GetProperty(IsDelimitScreenProperty); }
            set { SetProperty(IsDelimitScreenProperty, value); }
        }

        /// <summary>
        /// 模式设定
        /// </summary>
        public static readonly PropertyInfo<ModeBoxInfo> ModeBoxInfoProperty =
            RegisterProperty<ModeBoxInfo>(t => t.ModeBoxInfo);

        /// <summary>
        /// 获取或设置模式设定
        /// </summary>
        public ModeBoxInfo ModeBoxInfo
        {
            // Unlike the addresses, the mode box has a public setter and no child relationship in
            // its registration. It can also stay null after a fetch, so readers must check it for
            // null, as Save does.
            get { return GetProperty(ModeBoxInfoProperty); }
            set { SetProperty(ModeBoxInfoProperty, value); }
        }

        #region 控制地址开关

        /// <summary>
        /// 停采控制开关
        /// </summary>
        public static readonly PropertyInfo<bool> IsStopControlProperty =
            RegisterProperty<bool>(c => c.IsStopControl);

        /// <summary>
        /// 获取或设置停采控制开关
        /// </summary>
        public bool IsStopControl
        {
            // When IsStopControl is false, the stop-control rule adds no error and
            // IsPropertyEffective reports StopControl as not in effect. The address object still
            // exists and is still written by Save.
            get { return GetProperty(IsStopControlProperty); }
            set { SetProperty(IsStopControlProperty, value); }
        }

        /// <summary>
        /// 停采控制
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> StopControlProperty =
            RegisterProperty<AddressInfo>(c => c.StopControl, RelationshipTypes.Child);

        /// <summary>
        /// 获取或设置停采控制地址
        /// </summary>
        public AddressInfo StopControl
        {
            // The setter is private, so the address object is replaced only in Child_Create and
            // Child_Fetch. Callers change the address by editing the returned AddressInfo, and
            // those edits reach this object through the handler attached in Init.
            get { return GetProperty(StopControlProperty); }
            private set { SetProperty(StopControlProperty, value); }
        }

        /// <summary>
        /// 复位控制开关
        /// </summary>
        public static readonly PropertyInfo<bool> IsClearControlProperty =
            RegisterProperty<bool>(c => c.IsClearControl);

        /// <summary>
        /// 获取或设置复位控制开关
        /// </summary>
        public bool IsClearControl
        {
            get { return GetProperty(IsClearControlProperty); }
            set { SetProperty(IsClearControlProperty, value); }
        }

        /// <summary>
        /// 复位控制
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ClearControlProperty =
            RegisterProperty<AddressInfo>(c => c.ClearControl, RelationshipTypes.Child);

        /// <summary>
        /// 获取或设置复位控制地址
        /// </summary>
        public AddressInfo ClearControl
        {
            get { return GetProperty(ClearControlProperty); }
            private set { SetProperty(ClearControlProperty, value); }
        }

        #endregion

        #region 光标控制

        /// <summary>
        /// 光标开关
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseCursorProperty =
            RegisterProperty<bool>(c => c.IsUseCursor);

        /// <summary>
        /// 获取或设置光标开关
        /// </summary>
        public bool IsUseCursor
        {
            // IsUseCursor gates two addresses at once, CursorVisibility and CursorDataArea, in the
            // rules, the dependency rules, the reference relations and IsPropertyEffective.
            get { return GetProperty(IsUseCursorProperty); }
            set { SetProperty(IsUseCursorProperty, value); }
        }

        /// <summary>
        /// 光标可视控制地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> CursorVisibilityProperty =
            RegisterProperty<AddressInfo>(c => c.CursorVisibility, RelationshipTypes.Child);

        /// <summary>
        /// 获取或设置光标可视控制地址
        /// </summary>
        public AddressInfo CursorVisibility
        {
            // CursorVisibility is a Bit address; Init gives it the local device info resolved from
            // the address device manager.
            get { return GetProperty(CursorVisibilityProperty); }
            private set { SetProperty(CursorVisibilityProperty, value); }
        }

        /// <summary>
        /// 光标颜色
        /// </summary>
        public static readonly PropertyInfo<string> CursorColorProperty =
            RegisterProperty<string>(c => c.CursorColor);

        /// <summary>
        /// 获取或设置光标颜色
        /// </summary>
        public string CursorColor
        {
            // CursorColor is a plain string that defaults to "Red" on create; it has no rule here.
            get { return GetProperty(CursorColorProperty); }
            set { SetProperty(CursorColorProperty, value); }
        }

        /// <summary>
        /// 光标绑定数据区
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> CursorDataAreaProperty =
            RegisterProperty<AddressInfo>(c => c.CursorDataArea, RelationshipTypes.Child);

        /// <summary>
        /// 获取或设置光标绑定数据区
        /// </summary>
        public AddressInfo CursorDataArea
        {
            // CursorDataArea is a Word address. Init fixes it to the register named "LW" and hides
            // its data type, and its rule caps the start address at 65533.
            get { return GetProperty(CursorDataAreaProperty); }
            private set { SetProperty(CursorDataAreaProperty, value); }
        }

        #endregion

        #region 缩放控制

        /// <summary>
        /// 缩放开关
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseZoomProperty =
            RegisterProperty<bool>(c => c.IsUseZoom);

        /// <summary>
        /// 获取或设置缩放开关
        /// </summary>
        public bool IsUseZoom
        {
            get { return GetProperty(IsUseZoomProperty); }
            set { SetProperty(IsUseZoomProperty, value); }
        }

        /// <summary>
        /// 双指缩放开关
        /// </summary>
        public static readonly PropertyInfo<bool> IsTwoTouchZoomProperty =
            RegisterProperty<bool>(c => c.IsTwoTouchZoom);

        /// <summary>
        /// 获取或设置双指缩放开关
        /// </summary>
        public bool IsTwoTouchZoom
        {
            // IsTwoTouchZoom has no rule, reference relation or effective check here; it is only
            // stored and copied to and from the DTO.
            get { return GetProperty(IsTwoTouchZoomProperty); }
            set { SetProperty(IsTwoTouchZoomProperty, value); }
        }

        /// <summary>
        /// 寄存器操作开关
        /// </summary>
        public static readonly PropertyInfo<bool> IsRegisterControlZoomProperty =
            RegisterProperty<bool>(c => c.IsRegisterControlZoom);

        /// <summary>
        /// 获取或设置寄存器操作开关
        /// </summary>
        public bool IsRegisterControlZoom
        {
            // IsRegisterControlZoom matters only together with IsUseZoom: the zoom address is
            // checked and counted as effective only when both are true.
            get { return GetProperty(IsRegisterControlZoomProperty); }
            set { SetProperty(IsRegisterControlZoomProperty, value); }
        }

        /// <summary>
        /// 寄存器操作地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> RegisterControlZoomProperty =
            RegisterProperty<AddressInfo>(c => c.RegisterControlZoom, RelationshipTypes.Child);

        /// <summary>
        /// 获取或设置寄存器操作地址
        /// </summary>
        public AddressInfo RegisterControlZoom
        {
            get { return GetProperty(RegisterControlZoomProperty); }
            private set { SetProperty(RegisterControlZoomProperty, value); }
        }

        /// <summary>
        /// These explicit interface members hand out the same objects typed as the interface. Users
        /// of IDataBlockNormalModel see IModeBoxModel and IWritableAddress, while users of the
        /// class keep the concrete ModeBoxInfo and AddressInfo.
        /// </summary>
        IModeBoxModel IDataBlockNormalModel.ModeBoxInfo
        {
            get { return ModeBoxInfo; }
        }

        IWritableAddress IDataBlockNormalModel.StopControl
        {
            get { return StopControl; }
        }

        IWritableAddress IDataBlockNormalModel.ClearControl
        {
            get { return ClearControl; }
        }

        IWritableAddress IDataBlockNormalModel.CursorVisibility
        {
            get { return CursorVisibility; }
        }

        IWritableAddress IDataBlockNormalModel.CursorDataArea
        {
            get { return CursorDataArea; }
        }

        IWritableAddress IDataBlockNormalModel.RegisterControlZoom
        {
            get { return RegisterControlZoom; }
        }

        #endregion

        /// <summary>
        /// The private constructor leaves CSLA's DataPortal as the way to get an instance, through
        /// CreateAsChild or FetchAsChild.
        /// </summary>
        private DataBlockNormalInfo()
        {
        }

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns></returns>
        public static DataBlockNormalInfo CreateAsChild()
        {
            // DataPortal.CreateChild builds the instance and runs Child_Create on it, so the
            // returned object already has every address created and Init applied.
            return DataPortal.CreateChild<DataBlockNormalInfo>();
        }

        /// <summary>
        /// Creates a new object that is a child of the specified parent object.
        /// 创建子对象时进行数据操作。
        /// </summary>
        protected override void Child_Create()
        {
            // Defaults are set with checks bypassed, so no rule runs and no change notice fires
            // while some addresses are still null.
            using (BypassPropertyChecks)
            {
                //这里添加属性值初始化代码。
                SamplesCount = 10;
                Direction = DataBlockDirectionType.UpToDown;
                IsDelimitScreen = true;
                IsScrollBar = true;
                ScrollBarWidth = 20;
                ModeBoxInfo = ModeBoxInfo.CreateAsChild();
                // The new mode box gets a data sample cycle of 1 on top of whatever
                // ModeBoxInfo.CreateAsChild sets.
                ModeBoxInfo.DataSampleCycle = 1;

                // Stop, clear and cursor-visibility addresses are created as Bit addresses, and
                // cursor data area and register zoom as Word addresses. Child_Fetch uses the same
                // types when the DTO lacks an address.
                StopControl = AddressInfo.CreateAsChild();
                StopControl.AddressType = AddressType.Bit;

                ClearControl = AddressInfo.CreateAsChild();
                ClearControl.AddressType = AddressType.Bit;

                CursorColor = "Red";


                CursorVisibility = AddressInfo.CreateAsChild();
                CursorVisibility.AddressType = AddressType.Bit;

                CursorDataArea = AddressInfo.CreateAsChild();
                CursorDataArea.AddressType = AddressType.Word;

                RegisterControlZoom = AddressInfo.CreateAsChild();
                RegisterControlZoom.AddressType = AddressType.Word;

                // Init has to come after all five addresses exist, because it attaches a handler
                // to each one and writes to the two cursor addresses.
                Init();
            }
            // The base Child_Create runs only after the bypass block has closed.
            base.Child_Create();
        }


        /// <summary>
        /// After the base handling, Init runs again, which reattaches the address handlers and
        /// refreshes the local device info on the cursor addresses.
        /// </summary>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            //添加处理代码。
            Init();
        }

        /// <summary>
        /// Subscribes this object to the PropertyChanged event of each of the five addresses, then
        /// configures the two cursor addresses against the local device. It reads every address
        /// property, so none of them may be null when it runs.
        /// </summary>
        private void Init()
        {
            StopControl.PropertyChanged += StopControl_PropertyChanged;
            ClearControl.PropertyChanged += ClearControl_PropertyChanged;
            CursorVisibility.PropertyChanged += CursorVisibility_PropertyChanged;
            CursorDataArea.PropertyChanged += CursorDataArea_PropertyChanged;
            RegisterControlZoom.PropertyChanged += RegisterControlZoom_PropertyChanged;

            using (BypassPropertyChecks)
            {
                // One local device info object is resolved from the IoC container and shared by
                // the cursor visibility and cursor data area addresses.
                var addressDeviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();
                CursorVisibility.LocalDeviceInfo = addressDeviceInfo;
                // Hides the data type of the cursor data area address.
                CursorDataArea.DataTypeIsVisible = false;
                CursorDataArea.LocalDeviceInfo = addressDeviceInfo;

                // Sets the cursor data area to the Id of the register named "LW" in the local
                // device's register list.
                CursorDataArea.SpecifiedRegisterId = addressDeviceInfo.Registers.FirstOrDefault(t => t.Name == "LW").Id;
            }
        }

        /// <summary>
        /// Forwards any change raised by the stop-control address to CheckRulesAndNotifyChanged
        /// with StopControlProperty, the property that the rule in AddStopControlRules is attached
        /// to. The four handlers below do the same for their own addresses.
        /// </summary>
        void StopControl_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(StopControlProperty);
        }

        void ClearControl_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(ClearControlProperty);
        }

        void CursorVisibility_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(CursorVisibilityProperty);
        }

        void CursorDataArea_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(CursorDataAreaProperty);
        }

        void RegisterControlZoom_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(RegisterControlZoomProperty);
        }

        /// <summary>
        /// Runs every business rule of this object on demand, for example after values were set
        /// with checks bypassed.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// Each Dependency makes a change of a switch rerun the rules of the address it gates.
        /// Turning a switch on shows an address error at once, and turning it off clears it.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(IsStopControlProperty, StopControlProperty));
            AddStopControlRules();

            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(IsClearControlProperty, ClearControlProperty));
            AddClearControlRules();

            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(IsUseCursorProperty, CursorVisibilityProperty));
            AddCursorVisibilityRules();

            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(IsUseCursorProperty, CursorDataAreaProperty));
            AddCursorDataAreaRules();

            // Setting IsUseZoom reruns the rules for both IsRegisterControlZoom and
            // RegisterControlZoom, because the zoom address rule reads both switches.
            BusinessRules.AddRule(
                new Csla.Rules.CommonRules.Dependency(IsUseZoomProperty, IsRegisterControlZoomProperty,
                                                      RegisterControlZoomProperty));
            BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(IsRegisterControlZoomProperty,
                                                                        RegisterControlZoomProperty));
            AddRegisterControlZoomRules();
        }

        private void AddStopControlRules()
        {
            // Adds at most one error per run, because each failing check returns. An invalid
            // address is reported before an empty abbreviation. With IsStopControl false the rule
            // passes, whatever the address holds.
            var rule = new Csla.Rules.CommonRules.Lambda(StopControlProperty, t =>
                {
                    var target = t.Target as DataBlockNormalInfo;
                    if (target.IsStopControl)
                    {
                        if (!target.StopControl.IsValid)
                        {
                            // StringParser.Parse turns the ${res:...} key into the text held under
                            // that resource name.
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockNormalView.AddressError}"));
                            return;
                        }
                        if (string.IsNullOrEmpty(target.StopControl.Abbreviation))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockNormalView.AddressNull}"));
                            return;
                        }
                    }
                });
            BusinessRules.AddRule(rule);
        }

        private void AddClearControlRules()
        {
            // Same checks as the stop-control rule, gated by IsClearControl.
            var rule = new Csla.Rules.CommonRules.Lambda(ClearControlProperty, t =>
                {
                    var target = t.Target as DataBlockNormalInfo;
                    if (target.IsClearControl)
                    {
                        if (!target.ClearControl.IsValid)
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockNormalView.AddressError}"));
                            return;
                        }
                        if (string.IsNullOrEmpty(target.ClearControl.Abbreviation))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockNormalView.AddressNull}"));
                            return;
                        }
                    }
                });
            BusinessRules.AddRule(rule);
        }

        private void AddCursorVisibilityRules()
        {
            // Same checks, gated by IsUseCursor; CursorDataArea has a separate rule under the same
            // switch.
            var rule = new Csla.Rules.CommonRules.Lambda(CursorVisibilityProperty, t =>
                {
                    var target = t.Target as DataBlockNormalInfo;
                    if (target.IsUseCursor)
                    {
                        if (!target.CursorVisibility.IsValid)
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockNormalView.AddressError}"));
                            return;
                        }
                        if (string.IsNullOrEmpty(target.CursorVisibility.Abbreviation))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockNormalView.AddressNull}"));
                            return;
                        }
                    }
                });
            BusinessRules.AddRule(rule);
        }

        private void AddCursorDataAreaRules()
        {
            // Adds a third check after the two address checks, so the range test only sees an
            // address that is valid and has an abbreviation.
            var rule = new Csla.Rules.CommonRules.Lambda(CursorDataAreaProperty, t =>
                {
                    var target = t.Target as DataBlockNormalInfo;
                    if (target.IsUseCursor)
                    {
                        if (!target.CursorDataArea.IsValid)
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockNormalView.AddressError}"));
                            return;
                        }
                        if (string.IsNullOrEmpty(target.CursorDataArea.Abbreviation))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockNormalView.AddressNull}"));
                            return;
                        }

                        // RegAddr is parsed as a decimal integer and compared with 65533. For
                        // example, "65533" passes, while "65534" adds the AddressNoRatherThan65533
                        // error.
                        var number = int.Parse(target.CursorDataArea.RegAddr);//取数据区首地址
                        if (number > 65533)
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockNormalView.AddressNoRatherThan65533}"));
                            return;
                        }
                    }
                });
            BusinessRules.AddRule(rule);
        }

        private void AddRegisterControlZoomRules()
        {
            // Both switches must be on before the zoom address is checked; with IsUseZoom true and
            // IsRegisterControlZoom false, the rule passes.
            var rule = new Csla.Rules.CommonRules.Lambda(RegisterControlZoomProperty, t =>
                {
                    var target = t.Target as DataBlockNormalInfo;
                    if (target.IsUseZoom && target.IsRegisterControlZoom)
                    {
                        if (!target.RegisterControlZoom.IsValid)
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockNormalView.AddressError}"));
                            return;
                        }
                        if (string.IsNullOrEmpty(target.RegisterControlZoom.Abbreviation))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockNormalView.AddressNull}"));
                            return;
                        }
                    }
                });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// 初始化引用关系。
        /// </summary>
        /// <param name="referenceRelations"></param>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            // After the base relations, each address is registered as an Address reference
            // together with the switch or switches that enable it, the same ones its rule checks.
            base.InitializeReferenceRelations(referenceRelations);
            // 光标绑定数据区引用关系
            referenceRelations.Add(new ReferenceRelationInfo(CursorVisibilityProperty, IsUseCursorProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(CursorDataAreaProperty, IsUseCursorProperty, ReferenceTypes.Address));
            // The zoom address lists both of its switches, IsUseZoom and IsRegisterControlZoom.
            referenceRelations.Add(new ReferenceRelationInfo(RegisterControlZoomProperty,
                new[] { IsUseZoomProperty, IsRegisterControlZoomProperty },
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(StopControlProperty, IsStopControlProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(ClearControlProperty, IsClearControlProperty, ReferenceTypes.Address));
        }

        /// <summary>
        /// 属性是否有效y,用于数据校验。
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Maps each address to the switches its rule checks. For example, with IsUseZoom true
            // and IsRegisterControlZoom false, RegisterControlZoom is reported as not effective.
            // Properties not listed here fall back to the base.
            if (property == CursorVisibilityProperty)
            {
                return IsUseCursor;
            }
            if (property == CursorDataAreaProperty)
            {
                return IsUseCursor;
            }
            if (property == RegisterControlZoomProperty)
            {
                return IsRegisterControlZoom && IsUseZoom;
            }
            if (property == StopControlProperty)
            {
                return IsStopControl;
            }
            if (property == ClearControlProperty)
            {
                return IsClearControl;
            }
            return base.IsPropertyEffective(property);
        }


        /// <summary>
        /// DataPortal.FetchChild creates the instance and runs Child_Fetch with the given DTO.
        /// </summary>
        public static DataBlockNormalInfo FetchAsChild(DataBlockNormalInfoDto dataBlockNormalInfoDto)
        {
            return DataPortal.FetchChild<DataBlockNormalInfo>(dataBlockNormalInfoDto);
        }

        /// <summary>
        /// Fetches the specified data transfer object type DataBlockNormalInfoDto.
        /// 从 <see cref="DataBlockNormalInfoDto"/> 中填充业务对象实例。
        /// </summary>
        /// <param name="dataBlockNormalInfoDto">The business object type.</param>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(DataBlockNormalInfoDto dataBlockNormalInfoDto)
        {
            // A null DTO fails here, before any property is touched.
            if (dataBlockNormalInfoDto == null)
            {
                throw new ArgumentNullException("dataBlockNormalInfoDto");
            }

            // All values are copied with checks bypassed, so no rule sees a half-filled object,
            // for instance a switch set before its address is in place.
            using (BypassPropertyChecks)//--声明式--语法糖
            {
                //这里添加从数据传输对象DataBlockNormalInfoDto的属性到当前对象的属性转换的代码。
                SamplesCount = dataBlockNormalInfoDto.SamplesCount;
                Direction = dataBlockNormalInfoDto.Direction.FromDto();
                IsScrollBar = dataBlockNormalInfoDto.IsScrollBar;
                ScrollBarWidth = dataBlockNormalInfoDto.ScrollBarWidth;
                IsDelimitScreen = dataBlockNormalInfoDto.IsDelimitScreen;
                // A null mode box in the transfer object leaves that property unset, because fetching
                // does not run Child_Create. A null address gets a new default one, because the later
                // Init call needs every address to be present.
                if (dataBlockNormalInfoDto.ModeBoxInfo != null)
                {
                    ModeBoxInfo = ModeBoxInfo.FetchAsChild(dataBlockNormalInfoDto.ModeBoxInfo);
                }
                // Each switch is copied just before its address. When an address is missing from
                // the DTO, the replacement has the same type Child_Create would give it.
                IsStopControl = dataBlockNormalInfoDto.IsStopControl;
                if (dataBlockNormalInfoDto.StopControl != null)
                {
                    StopControl = AddressInfo.FetchAsChild(dataBlockNormalInfoDto.StopControl);
                }
                else
                {
                    StopControl = AddressInfo.CreateAsChild();
                    StopControl.AddressType = AddressType.Bit;
                }
                IsClearControl = dataBlockNormalInfoDto.IsClearControl;
                if (dataBlockNormalInfoDto.ClearControl != null)
                {
                    ClearControl = AddressInfo.FetchAsChild(dataBlockNormalInfoDto.ClearControl);
                }
                else
                {
                    ClearControl = AddressInfo.CreateAsChild();
                    ClearControl.AddressType = AddressType.Bit;
                }
                IsUseCursor = dataBlockNormalInfoDto.IsUseCursor;
                if (dataBlockNormalInfoDto.CursorVisibility != null)
                {
                    CursorVisibility = AddressInfo.FetchAsChild(dataBlockNormalInfoDto.CursorVisibility);
                }
                else
                {
                    CursorVisibility = AddressInfo.CreateAsChild();
                    CursorVisibility.AddressType = AddressType.Bit;
                }
                // CursorColor is taken from the DTO as is; the "Red" default from Child_Create
                // does not apply on fetch.
                CursorColor = dataBlockNormalInfoDto.CursorColor;
                if (dataBlockNormalInfoDto.CursorDataArea != null)
                {
                    CursorDataArea = AddressInfo.FetchAsChild(dataBlockNormalInfoDto.CursorDataArea);
                }
                else
                {
                    CursorDataArea = AddressInfo.CreateAsChild();
                    CursorDataArea.AddressType = AddressType.Word;
                }
                IsUseZoom = dataBlockNormalInfoDto.IsUseZoom;
                // IsTwoTouchZoom is copied with no check, matching the absence of any rule for it.
                IsTwoTouchZoom = dataBlockNormalInfoDto.IsTwoTouchZoom;
                IsRegisterControlZoom = dataBlockNormalInfoDto.IsRegisterControlZoom;
                if (dataBlockNormalInfoDto.RegisterControlZoom != null)
                {
                    RegisterControlZoom = AddressInfo.FetchAsChild(dataBlockNormalInfoDto.RegisterControlZoom);
                }
                else
                {
                    RegisterControlZoom = AddressInfo.CreateAsChild();
                    RegisterControlZoom.AddressType = AddressType.Word;
                }
            }

            //调用基类的执行方法。
            OnFetched();
        }

        /// <summary>
        /// 保存到dto  <see cref="DataBlockNormalInfoDto"/>。
        /// </summary>
        /// <param name="dataBlockNormalInfoDto">The data transfer object.</param>
        public void Save(DataBlockNormalInfoDto dataBlockNormalInfoDto)
        {
            // A null DTO fails before anything is written.
            if (dataBlockNormalInfoDto == null)
            {
                throw new ArgumentNullException("dataBlockNormalInfoDto");
            }

            //这里添加从当前对象的值到数据传输对象DataBlockNormalInfoDto的转换代码。
            dataBlockNormalInfoDto.SamplesCount = SamplesCount;
            // Scalars are written straight over the DTO. For each child object, the DTO's existing
            // child is reused and filled in place, and a new one is created only when the DTO slot
            // is null.
            dataBlockNormalInfoDto.Direction = Direction.ToDto();
            dataBlockNormalInfoDto.IsScrollBar = IsScrollBar;
            dataBlockNormalInfoDto.ScrollBarWidth = ScrollBarWidth;
            dataBlockNormalInfoDto.IsDelimitScreen = IsDelimitScreen;
            // A null mode box leaves the DTO's ModeBoxInfo slot unchanged, so a DTO that already
            // carries one keeps it.
            if (ModeBoxInfo != null)
            {
                if (dataBlockNormalInfoDto.ModeBoxInfo == null)
                {
                    dataBlockNormalInfoDto.ModeBoxInfo = new ModeBoxInfoDto();
                }
                ModeBoxInfo.Save(dataBlockNormalInfoDto.ModeBoxInfo);
            }
            dataBlockNormalInfoDto.IsStopControl = IsStopControl;
            // Addresses are saved whatever their switch says, so a disabled address still keeps
            // its value in the DTO.
            if (StopControl != null)
            {
                if (dataBlockNormalInfoDto.StopControl == null)
                {
                    dataBlockNormalInfoDto.StopControl = new AddressInfoDto();
                }
                StopControl.Save(dataBlockNormalInfoDto.StopControl);
            }
            dataBlockNormalInfoDto.IsClearControl = IsClearControl;
            if (ClearControl != null)
            {
                if (dataBlockNormalInfoDto.ClearControl == null)
                {
                    dataBlockNormalInfoDto.ClearControl = new AddressInfoDto();
                }
                ClearControl.Save(dataBlockNormalInfoDto.ClearControl);
            }
            dataBlockNormalInfoDto.IsUseCursor = IsUseCursor;
            if (CursorVisibility != null)
            {
                if (dataBlockNormalInfoDto.CursorVisibility == null)
                {
                    dataBlockNormalInfoDto.CursorVisibility = new AddressInfoDto();
                }
                CursorVisibility.Save(dataBlockNormalInfoDto.CursorVisibility);
            }
            dataBlockNormalInfoDto.CursorColor = CursorColor;
            if (CursorDataArea != null)
            {
                if (dataBlockNormalInfoDto.CursorDataArea == null)
                {
                    dataBlockNormalInfoDto.CursorDataArea = new AddressInfoDto();
                }
                CursorDataArea.Save(dataBlockNormalInfoDto.CursorDataArea);
            }
            dataBlockNormalInfoDto.IsUseZoom = IsUseZoom;
            // The zoom switches are written before the zoom address, in the same order Child_Fetch
            // reads them.
            dataBlockNormalInfoDto.IsTwoTouchZoom = IsTwoTouchZoom;
            dataBlockNormalInfoDto.IsRegisterControlZoom = IsRegisterControlZoom;
            if (RegisterControlZoom != null)
            {
                if (dataBlockNormalInfoDto.RegisterControlZoom == null)
                {
                    dataBlockNormalInfoDto.RegisterControlZoom = new AddressInfoDto();
                }
                RegisterControlZoom.Save(dataBlockNormalInfoDto.RegisterControlZoom);
            }
        }

    }
}
