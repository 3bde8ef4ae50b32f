/*
 * Holds the shared settings of a popup window part: the window type, the addresses that open,
 * locate and size the window, the title bar options and a title. An instance is built either fresh
 * through CreateAsChild, which fills in default child addresses, or from a DTO through
 * FetchAsChild, and Save writes the same fields back into a DTO. CSLA business rules check that
 * each address the current mode uses has an abbreviation, and that a fixed window number names an
 * existing window while the object is referenced. IsPropertyEffective and the reference relations
 * say which properties matter for the current WindowType and flags. Edits inside child addresses
 * trigger a rule re-check of the owning property.
 */
using System;
using System.Collections.Generic;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.PopupWindowPart;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.Common;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi;
using FenviDor.Hmi.Project;
using FenviDor.Model;
using ICSharpCode.Core;
using Torvoto;

namespace FenviDor.Components.Parts.PopupWindowPart
{
    /// <summary>
    /// <see cref="PopupWindowPartModel"/>的公共信息
    /// </summary>
    [Serializable]
    public class PopupWindowCommonInfo : XmlModelBase<PopupWindowCommonInfo>, IPopupWindowCommonModel
    {
        /// <summary>
        /// 窗口类型
        /// </summary>
        public static readonly PropertyInfo<PopupWindowType> WindowTypeProperty =
            RegisterProperty<PopupWindowType>(c => c.WindowType);

        /// <summary>
        /// 窗口类型
        /// </summary>
        public PopupWindowType WindowType
        {
            // Setting WindowType re-runs the rules of PopupWindowNumber, PopupWindowID, TriggerBit
            // and VariableWindowID through the Dependency rules added below, so errors follow the
            // chosen mode.
            get { return GetProperty(WindowTypeProperty); }
            set { SetProperty(WindowTypeProperty, value); }
        }

        #region 窗口ID

        /// <summary>
        /// 窗口ID
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> PopupWindowIDProperty =
            RegisterProperty<AddressInfo>(c => c.PopupWindowID, RelationshipTypes.Child);

        /// <summary>
        /// 窗口ID
        /// </summary>
        public AddressInfo PopupWindowID
        {
            // The setter is private, so the child instance is only replaced in Child_Create and
            // Child_Fetch; callers edit the returned AddressInfo in place. The property counts
            // only when WindowType is WordSetting.
            get { return GetProperty(PopupWindowIDProperty); }
            private set { SetProperty(PopupWindowIDProperty, value); }
        }

        #endregion

        #region 触发标志位

        /// <summary>
        /// 触发标志位
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> TriggerBitProperty =
            RegisterProperty<AddressInfo>(c => c.TriggerBit, RelationshipTypes.Child);

        /// <summary>
        /// 触发标志位
        /// </summary>
        public AddressInfo TriggerBit
        {
            // Created as a Bit address in Child_Create; required and effective only when
            // WindowType is BitTrigger.
            get { return GetProperty(TriggerBitProperty); }
            private set { SetProperty(TriggerBitProperty, value); }
        }

        #endregion

        /// <summary>
        /// 是否弹出窗口
        /// </summary>
        public static readonly PropertyInfo<bool> IsPopupOnProperty =
            RegisterProperty<bool>(c => c.IsPopupOn);

        /// <summary>
        /// 是否弹出窗口
        /// </summary>
        public bool IsPopupOn
        {
            // Defaults to true in Child_Create; no rule or reference relation reads it here, it is
            // only copied in fetch and save.
            get { return GetProperty(IsPopupOnProperty); }
            set { SetProperty(IsPopupOnProperty, value); }
        }

        /// <summary>
        /// 窗口编号
        /// </summary>
        public static readonly PropertyInfo<Guid> PopupWindowNumberProperty =
            RegisterProperty<Guid>(c => c.PopupWindowNumber);

        /// <summary>
        /// 窗口编号。
        /// </summary>
        /// <remarks>
        /// 使用窗口对象的验证是否为空。
        /// </remarks>
        public Guid PopupWindowNumber
        {
            // Validated by the PopupWindowNumber lambda only while referenced, in BitTrigger mode
            // with IsUseVariableWindowID off; an empty number or one the project's window manager
            // does not know yields an error.
            get { return GetProperty(PopupWindowNumberProperty); }
            set { SetProperty(PopupWindowNumberProperty, value); }
        }

        #region 是否使用变量弹出窗口

        /// <summary>
        /// 是否使用变量弹出窗口
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseVariableWindowIDProperty =
            RegisterProperty<bool>(c => c.IsUseVariableWindowID);

        /// <summary>
        /// 是否使用变量弹出窗口
        /// </summary>
        public bool IsUseVariableWindowID
        {
            // In BitTrigger mode this switches between the fixed PopupWindowNumber and the
            // VariableWindowID address; changing it re-runs both of their rules.
            get { return GetProperty(IsUseVariableWindowIDProperty); }
            set { SetProperty(IsUseVariableWindowIDProperty, value); }
        }

        #endregion

        #region 变量弹出窗口

        /// <summary>
        /// 变量弹出窗口
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> VariableWindowIDProperty =
            RegisterProperty<AddressInfo>(c => c.VariableWindowID, RelationshipTypes.Child);

        /// <summary>
        /// 变量弹出窗口
        /// </summary>
        public AddressInfo VariableWindowID
        {
            // Required and effective only when WindowType is BitTrigger and IsUseVariableWindowID
            // is true.
            get { return GetProperty(VariableWindowIDProperty); }
            private set { SetProperty(VariableWindowIDProperty, value); }
        }

        #endregion

        #region 是否带窗口控制条

        /// <summary>
        /// 是否带窗口控制条
        /// </summary>
        /// <remarks>
        /// 窗口控制条：带有标签和关闭按钮的栏，用于显示窗口标题和提供关闭按钮。
        /// </remarks>
        public static readonly PropertyInfo<bool> IsWithWindowControlBarProperty =
            RegisterProperty<bool>(c => c.IsWithWindowControlBar);

        /// <summary>
        /// 是否带窗口控制条
        /// </summary>
        public bool IsWithWindowControlBar
        {
            // Together with IsShowTitle this decides whether Title is effective; both must be
            // true.
            get { return GetProperty(IsWithWindowControlBarProperty); }
            set { SetProperty(IsWithWindowControlBarProperty, value); }
        }

        /// <summary>
        /// 是否显示关闭按钮
        /// </summary>
        public static readonly PropertyInfo<bool> IsCloseButtonProperty =
            RegisterProperty<bool>(c => c.IsCloseButton);

        /// <summary>
        /// 是否显示关闭按钮
        /// </summary>
        public bool IsCloseButton
        {
            // No rule, dependency or reference relation reads this flag; it is only loaded in
            // Child_Fetch and written in Save.
            get { return GetProperty(IsCloseButtonProperty); }
            set { SetProperty(IsCloseButtonProperty, value); }
        }

        #endregion

        #region 是否显示标题

        /// <summary>
        /// 是否显示标题
        /// </summary>
        public static readonly PropertyInfo<bool> IsShowTitleProperty =
            RegisterProperty<bool>(c => c.IsShowTitle);

        /// <summary>
        /// 是否显示标题。
        /// </summary>
        /// <remarks>
        /// 用于指示是否显示标签栏。
        /// </remarks>
        public bool IsShowTitle
        {
            // Title is effective only when both this and IsWithWindowControlBar are true.
            get { return GetProperty(IsShowTitleProperty); }
            set { SetProperty(IsShowTitleProperty, value); }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public static readonly PropertyInfo<TitleSettingInfo> TitleProperty =
            RegisterProperty<TitleSettingInfo>(c => c.Title);

        /// <summary>
        /// 标题
        /// </summary>
        public TitleSettingInfo Title
        {
            // Unlike the address properties, Title is registered without RelationshipTypes.Child,
            // and OnChildChanged has no branch for it, so edits inside it do not re-check rules
            // here.
            get { return GetProperty(TitleProperty); }
            private set { SetProperty(TitleProperty, value); }
        }

        #endregion

        #region 是否允许改变当前窗口的位置

        /// <summary>
        /// 是否允许调整窗口位置
        /// </summary>
        public static readonly PropertyInfo<bool> IsCanChangePositionProperty =
            RegisterProperty<bool>(c => c.IsCanChangePosition);

        /// <summary>
        /// 是否允许调整窗口位置
        /// </summary>
        public bool IsCanChangePosition
        {
            // Turning this on makes PositionAddress required; the Dependency rule re-validates
            // that address when the flag changes.
            get { return GetProperty(IsCanChangePositionProperty); }
            set { SetProperty(IsCanChangePositionProperty, value); }
        }

        /// <summary>
        /// 位置地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> PositionAddressProperty =
            RegisterProperty<AddressInfo>(c => c.PositionAddress, RelationshipTypes.Child);

        /// <summary>
        /// 位置地址
        /// </summary>
        public AddressInfo PositionAddress
        {
            // Defaults to a Word address spanning two registers; checked only while
            // IsCanChangePosition is true.
            get { return GetProperty(PositionAddressProperty); }
            private set { SetProperty(PositionAddressProperty, value); }
        }

        #endregion

        #region 是否允许调整当前窗口的大小

        /// <summary>
        /// 是否允许改变窗口尺寸
        /// </summary>
        /// <remarks>
        /// 当值为true时，可以根据配置的地址改变窗口的宽高。
        /// </remarks>
        public static readonly PropertyInfo<bool> IsCanChangeSizeProperty =
            RegisterProperty<bool>(c => c.IsCanChangeSize);

        /// <summary>
        /// 是否允许改变窗口尺寸
        /// </summary>
        /// <remarks>
        /// 当值为true时，可以根据配置的地址改变窗口的宽高。
        /// </remarks>
        public bool IsCanChangeSize
        {
            // Turning this on makes SizeAddress required; the Dependency rule re-validates that
            // address when the flag changes.
            get { return GetProperty(IsCanChangeSizeProperty); }
            set { SetProperty(IsCanChangeSizeProperty, value); }
        }

        /// <summary>
        /// 尺寸地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> SizeAddressProperty =
            RegisterProperty<AddressInfo>(c => c.SizeAddress, RelationshipTypes.Child);

        /// <summary>
        /// 尺寸地址
        /// </summary>
        public AddressInfo SizeAddress
        {
            // Defaults to a Word address spanning two registers; checked only while
            // IsCanChangeSize is true.
            get { return GetProperty(SizeAddressProperty); }
            private set { SetProperty(SizeAddressProperty, value); }
        }

        #endregion

        /// <summary>
        /// 业务规则检查
        /// </summary>
        public void CheckRules()
        {
            // Runs every rule registered in AddBusinessRules, including the window existence
            // check, which still returns early when the object is unreferenced.
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// 属性规则检查
        /// </summary>
        /// <see cref="BusinessRules.CheckRules(IPropertyInfo)"/>
        public void CheckRules(IPropertyInfo property)
        {
            // Runs only the rules attached to the given property, plus any rules CSLA runs through
            // Dependency rules.
            BusinessRules.CheckRules(property);
        }

        /// <summary>
        /// The private constructor forces creation through CreateAsChild or FetchAsChild, so the
        /// data portal always runs Child_Create or Child_Fetch.
        /// </summary>
        private PopupWindowCommonInfo() { }

        /// <summary>
        /// 创建子对象
        /// </summary>
        public static PopupWindowCommonInfo CreateAsChild()
        {
            // DataPortal.CreateChild constructs the object and invokes Child_Create, which
            // supplies the default child objects.
            return DataPortal.CreateChild<PopupWindowCommonInfo>();
        }

        /// <summary>
        /// 创建初始对象
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the defaults be assigned without running rules on each
            // set, so half-built state raises no errors.
            using (BypassPropertyChecks)
            {
                PopupWindowID = AddressInfo.CreateAsChild();
                TriggerBit = AddressInfo.CreateAsChild();
                // The trigger is a single bit, unlike the word-typed position and size addresses.
                TriggerBit.AddressType = AddressType.Bit;

                // No address type is set here, so VariableWindowID keeps whatever
                // AddressInfo.CreateAsChild gives it.
                VariableWindowID = AddressInfo.CreateAsChild();

                PositionAddress = AddressInfo.CreateAsChild();
                PositionAddress.AddressType = AddressType.Word;
                // Two word registers are reserved for the position by default.
                PositionAddress.RegCount = 2;

                SizeAddress = AddressInfo.CreateAsChild();
                SizeAddress.AddressType = AddressType.Word;
                // Two word registers are reserved for the size by default, the same as the
                // position.
                SizeAddress.RegCount = 2;

                Title = TitleSettingInfo.CreateAsChild();

                // A new part starts with IsPopupOn true; every other flag keeps its default.
                IsPopupOn = true;
            }

            // The base call runs after the defaults are in place, so anything it does sees
            // populated child addresses.
            base.Child_Create();
        }

        /// <summary>
        /// 添加业务规则
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // Address rules are registered first; each one returns no error for a mode that does
            // not use its address.
            AddAddressBusinessRules();

            // These Dependency rules re-run the PopupWindowNumber rule whenever the window type or
            // the variable-ID flag changes, since both decide whether a fixed number is needed.
            BusinessRules.AddRule(new Dependency(WindowTypeProperty, PopupWindowNumberProperty));
            BusinessRules.AddRule(new Dependency(IsUseVariableWindowIDProperty, PopupWindowNumberProperty));

            var lambda = new Lambda(PopupWindowNumberProperty,
                context =>
                    {
                        // A target that is not a PopupWindowCommonInfo throws instead of being
                        // silently skipped.
                        var info = context.Target as PopupWindowCommonInfo;

                        if (info == null) throw new ArgumentNullException("info");
                        // The window existence check needs the project context, so it is skipped
                        // until the object is referenced; OnReferenced and OnUnReferenced re-run
                        // this rule.
                        if (!info.IsReferenced) return;

                        // A fixed window number is needed only for bit triggering without a
                        // variable window ID. For example, WordSetting, or BitTrigger with
                        // IsUseVariableWindowID on, adds no error here.
                        if (info.WindowType == PopupWindowType.BitTrigger &&
                            !info.IsUseVariableWindowID)
                        {
                            // Either an empty number or one the window manager reports as missing
                            // gives the same localized error on PopupWindowNumber.
                            if (info.PopupWindowNumber.IsEmpty() ||
                                !info.ProjectContext.Services.WindowService.WindowManager.Exists(info.PopupWindowNumber))
                                context.AddErrorResult(PopupWindowNumberProperty,
                                    StringParser.Parse("${res:引用的窗口不存在}"));
                        }
                    });
            BusinessRules.AddRule(lambda);
        }

        private void AddAddressBusinessRules()
        {
            // One localized "address must not be empty" message, parsed once, is shared by all
            // five address rules below.
            var AddressIsNotEmpty =
                StringParser.Parse("${res:FenviDor.Components.Parts.HelpToolsPart.TimePieceFunction.ADDRESS_ISNOT_EMPTY}");

            // The window ID address is mandatory only in WordSetting mode; other modes leave it
            // unchecked even if empty.
            BusinessRules.AddRule(new Lambda(PopupWindowIDProperty, t =>
                {
                    var info = t.Target as PopupWindowCommonInfo;
                    if (info.WindowType == PopupWindowType.WordSetting &&
                        String.IsNullOrEmpty(info.PopupWindowID.Abbreviation))
                    {
                        t.AddErrorResult(AddressIsNotEmpty);
                    }
                }));

            // The trigger bit is mandatory only in BitTrigger mode.
            BusinessRules.AddRule(new Lambda(TriggerBitProperty, t =>
            {
                var info = t.Target as PopupWindowCommonInfo;
                if (info.WindowType == PopupWindowType.BitTrigger &&
                    String.IsNullOrEmpty(info.TriggerBit.Abbreviation))
                {
                    t.AddErrorResult(AddressIsNotEmpty);
                }
            }));

            // Both conditions must hold before the variable window ID is required: BitTrigger mode
            // and IsUseVariableWindowID on.
            BusinessRules.AddRule(new Lambda(VariableWindowIDProperty, t =>
                {
                    var info = t.Target as PopupWindowCommonInfo;
                    if (info.WindowType != PopupWindowType.BitTrigger ||
                        !info.IsUseVariableWindowID) return;


                    if (String.IsNullOrEmpty(info.VariableWindowID.Abbreviation))
                    {
                        t.AddErrorResult(AddressIsNotEmpty);
                    }
                }));

            // The position address is required only while position changes are enabled.
            BusinessRules.AddRule(new Lambda(PositionAddressProperty, t =>
                {
                    var info = t.Target as PopupWindowCommonInfo;
                    if (!info.IsCanChangePosition) return;

                    if (String.IsNullOrEmpty(info.PositionAddress.Abbreviation))
                    {
                        t.AddErrorResult(AddressIsNotEmpty);
                    }
                }));

            // The size address is required only while size changes are enabled.
            BusinessRules.AddRule(new Lambda(SizeAddressProperty, t =>
                {
                    var info = t.Target as PopupWindowCommonInfo;
                    if (!info.IsCanChangeSize) return;
                    if (String.IsNullOrEmpty(info.SizeAddress.Abbreviation))
                    {
                        t.AddErrorResult(AddressIsNotEmpty);
                    }
                }));

            // Toggling a flag re-validates its address. For example, switching IsCanChangeSize off
            // re-runs the SizeAddress rule, which now returns early and clears its error.
            BusinessRules.AddRule(new Dependency(IsCanChangePositionProperty, PositionAddressProperty));
            BusinessRules.AddRule(new Dependency(IsCanChangeSizeProperty, SizeAddressProperty));
            BusinessRules.AddRule(new Dependency(IsUseVariableWindowIDProperty, VariableWindowIDProperty));

            // A WindowType change re-checks all three mode-dependent addresses at once, since it
            // moves which of them are required.
            BusinessRules.AddRule(new Dependency(WindowTypeProperty,
                PopupWindowIDProperty,
                TriggerBitProperty,
                VariableWindowIDProperty));
        }

        /// <summary>
        /// 添加引用时触发的事件
        /// </summary>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);

            // The object is now referenced and has a project context, so the window existence
            // check can run for real.
            BusinessRules.CheckRules(PopupWindowNumberProperty);
        }

        /// <summary>
        /// 取消引用时触发的事件
        /// </summary>
        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();

            // Once unreferenced, the rule returns early, so this re-check removes any stale
            // window-not-found error.
            BusinessRules.CheckRules(PopupWindowNumberProperty);
        }

        /// <summary>
        /// 初始化引用关系
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // Each relation pairs a property with the properties that IsPropertyEffective reads
            // for it, plus the kind of reference it holds.
            referenceRelations.Add(new ReferenceRelationInfo(PopupWindowIDProperty, WindowTypeProperty,
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(TriggerBitProperty, WindowTypeProperty,
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(VariableWindowIDProperty,
                new IPropertyInfo[] {WindowTypeProperty, IsUseVariableWindowIDProperty},
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(PositionAddressProperty,
                IsCanChangePositionProperty,
                ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(SizeAddressProperty,
                IsCanChangeSizeProperty,
                ReferenceTypes.Address));
            // The window number is registered as an HMIWindow reference, controlled by the same
            // two properties its validation rule depends on.
            referenceRelations.Add(new ReferenceRelationInfo(PopupWindowNumberProperty,
                new IPropertyInfo[] { WindowTypeProperty, IsUseVariableWindowIDProperty },
                ReferenceTypes.HMIWindow));
            // Title is tied to the two title-bar flags but has no reference type.
            referenceRelations.Add(new ReferenceRelationInfo(TitleProperty,
                new IPropertyInfo[] { IsWithWindowControlBarProperty, IsShowTitleProperty },
                null));
        }

        /// <summary>
        /// 当子对象的属性值发生变动时触发的事件
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // Edits inside one of the five child addresses surface as a rule re-check and change
            // notice on the owning property, so errors such as an emptied abbreviation appear at
            // once.
            base.OnChildChanged(e);

            if (e.ChildObject == PopupWindowID)
            {
                CheckRulesAndNotifyChanged(PopupWindowIDProperty);
            }
            else if (e.ChildObject == VariableWindowID)
            {
                CheckRulesAndNotifyChanged(VariableWindowIDProperty);
            }
            else if (e.ChildObject == TriggerBit)
            {
                CheckRulesAndNotifyChanged(TriggerBitProperty);
            }
            else if (e.ChildObject == PositionAddress)
            {
                CheckRulesAndNotifyChanged(PositionAddressProperty);
            }
            else if (e.ChildObject == SizeAddress)
            {
                CheckRulesAndNotifyChanged(SizeAddressProperty);
            }
        }

        /// <summary>
        /// 获取当前属性是否有效的方法
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // For example, with WindowType BitTrigger and IsUseVariableWindowID true, TriggerBit
            // and VariableWindowID are effective while PopupWindowID and PopupWindowNumber are
            // not. These conditions match the ones the validation rules use.
            if (property == PopupWindowIDProperty) return WindowType == PopupWindowType.WordSetting;
            if (property == TriggerBitProperty) return WindowType == PopupWindowType.BitTrigger;
            if (property == VariableWindowIDProperty) return WindowType == PopupWindowType.BitTrigger && IsUseVariableWindowID;
            if (property == PositionAddressProperty) return IsCanChangePosition;
            if (property == SizeAddressProperty) return IsCanChangeSize;
            if (property == TitleProperty) return IsWithWindowControlBar && IsShowTitle;
            if (property == PopupWindowNumberProperty) return WindowType == PopupWindowType.BitTrigger && !IsUseVariableWindowID;
            // Properties not listed above fall back to the base class decision.
            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// 通过Dto对象创建对象
        /// </summary>
        public static PopupWindowCommonInfo FetchAsChild(PopupWindowCommonInfoDto popupWindowCommonInfoDto)
        {
            // DataPortal.FetchChild constructs the object and calls Child_Fetch with the DTO,
            // skipping Child_Create's defaults.
            return DataPortal.FetchChild<PopupWindowCommonInfo>(popupWindowCommonInfoDto);
        }

        /// <summary>
        /// 通过Dto对象创建对象
        /// </summary>
        /// <param name="popupWindowCommonInfoDto">Dto对象</param>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(PopupWindowCommonInfoDto popupWindowCommonInfoDto)
        {
            // A null DTO is rejected before any property is touched.
            if (popupWindowCommonInfoDto == null) throw new ArgumentNullException("popupWindowCommonInfoDto");

            // Loading under BypassPropertyChecks means no rules run while fields are partly set,
            // so the order of the assignments below has no effect on validation.
            using (BypassPropertyChecks)
            {
                WindowType = popupWindowCommonInfoDto.WindowType.FromDto();
                // A null child DTO leaves the matching property unassigned; the same pattern
                // applies to every child object below.
                if (popupWindowCommonInfoDto.PopupWindowID != null)
                {
                    PopupWindowID = AddressInfo.FetchAsChild(popupWindowCommonInfoDto.PopupWindowID);
                }
                if (popupWindowCommonInfoDto.TriggerBit != null)
                {
                    TriggerBit = AddressInfo.FetchAsChild(popupWindowCommonInfoDto.TriggerBit);
                }
                IsPopupOn = popupWindowCommonInfoDto.IsPopupOn;
                PopupWindowNumber = popupWindowCommonInfoDto.PopupWindowNumber;
                IsUseVariableWindowID = popupWindowCommonInfoDto.IsUseVariableWindowID;
                if (popupWindowCommonInfoDto.VariableWindowID != null)
                {
                    VariableWindowID = AddressInfo.FetchAsChild(popupWindowCommonInfoDto.VariableWindowID);
                }
                IsWithWindowControlBar = popupWindowCommonInfoDto.IsWithWindowControlBar;
                IsCloseButton = popupWindowCommonInfoDto.IsCloseButton;
                IsShowTitle = popupWindowCommonInfoDto.IsShowTitle;
                if (popupWindowCommonInfoDto.Title != null)
                {
                    Title = TitleSettingInfo.FetchAsChild(popupWindowCommonInfoDto.Title);
                }
                IsCanChangePosition = popupWindowCommonInfoDto.IsCanChangePosition;
                if (popupWindowCommonInfoDto.PositionAddress != null)
                {
                    PositionAddress = AddressInfo.FetchAsChild(popupWindowCommonInfoDto.PositionAddress);
                }
                IsCanChangeSize = popupWindowCommonInfoDto.IsCanChangeSize;
                if (popupWindowCommonInfoDto.SizeAddress != null)
                {
                    SizeAddress = AddressInfo.FetchAsChild(popupWindowCommonInfoDto.SizeAddress);
                }
            }
        }

        /// <summary>
        /// 保存属性到Dto对象
        /// </summary>
        public void Save(PopupWindowCommonInfoDto popupWindowCommonInfoDto)
        {
            // A null DTO is rejected before anything is written.
            if (popupWindowCommonInfoDto == null) throw new ArgumentNullException("popupWindowCommonInfoDto");

            // Save writes the same field set that Child_Fetch reads, so a saved DTO can be fetched
            // back into an equal object.
            popupWindowCommonInfoDto.WindowType = WindowType.ToDto();
            if (PopupWindowID != null)
            {
                // An existing child DTO is reused and updated in place; a new one is created only
                // when missing. A null model child leaves the DTO's entry as it was.
                if (popupWindowCommonInfoDto.PopupWindowID == null) 
                    popupWindowCommonInfoDto.PopupWindowID = new AddressInfoDto();
                PopupWindowID.Save(popupWindowCommonInfoDto.PopupWindowID);
            }
            if (TriggerBit != null)
            {
                if (popupWindowCommonInfoDto.TriggerBit == null) 
                    popupWindowCommonInfoDto.TriggerBit = new AddressInfoDto();
                TriggerBit.Save(popupWindowCommonInfoDto.TriggerBit);
            }
            popupWindowCommonInfoDto.IsPopupOn = IsPopupOn;
            popupWindowCommonInfoDto.PopupWindowNumber = PopupWindowNumber;
            popupWindowCommonInfoDto.IsUseVariableWindowID = IsUseVariableWindowID;
            if (VariableWindowID != null)
            {
                if (popupWindowCommonInfoDto.VariableWindowID == null) 
                    popupWindowCommonInfoDto.VariableWindowID = new AddressInfoDto();
                VariableWindowID.Save(popupWindowCommonInfoDto.VariableWindowID);
            }
            popupWindowCommonInfoDto.IsWithWindowControlBar = IsWithWindowControlBar;
            popupWindowCommonInfoDto.IsCloseButton = IsCloseButton;
            popupWindowCommonInfoDto.IsShowTitle = IsShowTitle;
            if (Title != null)
            {
                // Title follows the same pattern: the title DTO is reused when present and created
                // only when null.
                if (popupWindowCommonInfoDto.Title == null) 
                    popupWindowCommonInfoDto.Title = new TitleSettingInfoDto();
                Title.Save(popupWindowCommonInfoDto.Title);
            }
            popupWindowCommonInfoDto.IsCanChangePosition = IsCanChangePosition;
            if (PositionAddress != null)
            {
                if (popupWindowCommonInfoDto.PositionAddress == null) 
                    popupWindowCommonInfoDto.PositionAddress = new AddressInfoDto();
                PositionAddress.Save(popupWindowCommonInfoDto.PositionAddress);
            }
            popupWindowCommonInfoDto.IsCanChangeSize = IsCanChangeSize;
            if (SizeAddress != null)
            {
                if (popupWindowCommonInfoDto.SizeAddress == null) 
                    popupWindowCommonInfoDto.SizeAddress = new AddressInfoDto();
                SizeAddress.Save(popupWindowCommonInfoDto.SizeAddress);
            }
        }

        #region IPopupWindowCommonModel 成员

        /// <summary>
        /// These explicit interface members return the same child instances as the public
        /// properties, typed as IWritableAddress and ITitleSettingModel.
        /// </summary>
        IWritableAddress IPopupWindowCommonModel.PopupWindowID
        {
            get { return PopupWindowID; }
        }

        IWritableAddress IPopupWindowCommonModel.TriggerBit
        {
            get { return TriggerBit; }
        }

        IWritableAddress IPopupWindowCommonModel.VariableWindowID
        {
            get { return VariableWindowID; }
        }

        IWritableAddress IPopupWindowCommonModel.PositionAddress
        {
            get { return PositionAddress; }
        }

        IWritableAddress IPopupWindowCommonModel.SizeAddress
        {
            get { return SizeAddress; }
        }

        ITitleSettingModel IPopupWindowCommonModel.Title
        {
            get { return Title; }
        }

        #endregion
    }
}
