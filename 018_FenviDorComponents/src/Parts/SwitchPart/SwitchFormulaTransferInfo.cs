/*
 * A serializable CSLA child object for one switch action that copies a formula between the formula
 * library and a PLC address, with the direction set by FormulaTransfer. It is built by
 * CreateAsChild (new, empty child addresses) or FetchAsChild (loaded from a DTO), and it is
 * written back with Save. Edits to the three child AddressInfo objects reach this object through
 * handlers bound in BindEvents and through OnChildChanged. Those paths re-run the validation rules
 * and call SetContent, which rebuilds Content and ShortContent from formula lookups done through
 * AppService. The two formula-rename handlers share oldName and must arrive as a Changing then
 * Changed pair.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Core;
using Torvoto.Obdetor.Commons.Windows.Converters;
using Torvoto.Services;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using FenviDor.Services.Fs;
using Reversible;
using FormulaInfo = FenviDor.HMI.Formula.FormulaInfo;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// 配方传送切换功能。
    /// </summary>
    [Serializable]
    public class SwitchFormulaTransferInfo : SwitchActionListItemBase<SwitchFormulaTransferInfo>,
        IHandle<FormulaNameChangingMessage>,
        IHandle<FormulaNameChangedMessage>,
        IHandle<FormulaChangedMessage>,
        ISwitchFormulaTransferModel
    {
        #region Dependency Properties

        /// <summary>
        /// 触发的动作，在此类中无实际含义，但对应不同功能在模型中的属性名称不同。
        /// </summary>
        public static readonly PropertyInfo<SwitchActionType> ActionProperty =
            RegisterProperty<SwitchActionType>(c => c.Action);
        /// <summary>
        /// Action的实际值。
        /// </summary>
        public override SwitchActionType Action
        {
            // Action is not in the PropertyHasChanged list below, so setting it does not rebuild
            // Content; it is only stored and round-tripped through Child_Fetch and Save.
            get { return GetProperty(ActionProperty); }
            set { SetProperty(ActionProperty, value); }
        }

        /// <summary>
        /// 配方传送类型。
        /// </summary>
        public static readonly PropertyInfo<SwitchFormulaTransferType> FormulaTransferProperty =
            RegisterProperty<SwitchFormulaTransferType>(d => d.FormulaTransfer);
        /// <summary>
        /// FormulaTransfer的实际值。
        /// </summary>
        public SwitchFormulaTransferType FormulaTransfer
        {
            // Changing the direction rebuilds Content through PropertyHasChanged. It also re-runs
            // the four address and formula rules, because each of them is tied to this property by
            // a Dependency rule.
            get { return GetProperty(FormulaTransferProperty); }
            set { SetProperty(FormulaTransferProperty, value); }
        }

        /// <summary>
        /// 源配方地址。
        /// </summary>
        public static readonly PropertyInfo<Guid> FormulaSourceAddressProperty =
            RegisterProperty<Guid>(d => d.FormulaSourceAddress);
        /// <summary>
        /// FormulaSourceAddress的实际值。
        /// </summary>
        public Guid FormulaSourceAddress
        {
            // Holds the id of the source formula, and Guid.Empty means none is chosen. A change
            // also raises a notification for FormulaSourceAddressWordCount, which is computed from
            // this id.
            get { return GetProperty(FormulaSourceAddressProperty); }
            set { SetProperty(FormulaSourceAddressProperty, value); }
        }

        /// <summary>
        /// 源配方长度。
        /// </summary>
        public string FormulaSourceAddressWordCount
        {
            get
            {
                // The length is looked up again on every read and is never cached. The result is
                // empty text when no formula is chosen or the lookup yields null, and otherwise
                // the length as text, so a formula of length 20 gives "20".
                if (FormulaSourceAddress != Guid.Empty)
                {
                    FormulaInfo formulaInfo = AppService.Invoke<FormulaInfo>("HMI.GetFormulaById", new object[] { FormulaSourceAddress });

                    return formulaInfo == null ? string.Empty : formulaInfo.NormalInfo.FormulaLength.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// PLC地址。
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> PLCAddressProperty =
            RegisterProperty<AddressInfo>(c => c.PLCAddress, RelationshipTypes.Child);
        /// <summary>
        /// PLCAddress的实际值。
        /// </summary>
        public AddressInfo PLCAddress
        {
            get { return GetProperty(PLCAddressProperty); }
            // The setter is private, so only Child_Create and Child_Fetch replace the child. Edits
            // are made on the AddressInfo itself and come back through PLCAddress_PropertyChanged
            // and OnChildChanged.
            private set { SetProperty(PLCAddressProperty, value); }
        }

        /// <summary>
        /// 源PLC地址。
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> PLCSourceAddressProperty =
            RegisterProperty<AddressInfo>(c => c.PLCSourceAddress, RelationshipTypes.Child);
        /// <summary>
        /// PLCSourceAddress的实际值。
        /// </summary>
        public AddressInfo PLCSourceAddress
        {
            get { return GetProperty(PLCSourceAddressProperty); }
            // The setter is private for the same reason as PLCAddress. This address is read only
            // when FormulaTransfer is PLCToFormula.
            private set { SetProperty(PLCSourceAddressProperty, value); }
        }

        /// <summary>
        /// 目的配方地址。
        /// </summary>
        public static readonly PropertyInfo<Guid> FormulaAddressProperty =
            RegisterProperty<Guid>(d => d.FormulaAddress);
        /// <summary>
        /// FormulaAddress的实际值。
        /// </summary>
        public Guid FormulaAddress
        {
            // Holds the id of the target formula for PLCToFormula, and Guid.Empty means none is
            // chosen. Its word-count companion is refreshed in PropertyHasChanged.
            get { return GetProperty(FormulaAddressProperty); }
            set { SetProperty(FormulaAddressProperty, value); }
        }

        /// <summary>
        /// 目的配方长度。
        /// </summary>
        public string FormulaAddressWordCount
        {
            get
            {
                // This mirrors FormulaSourceAddressWordCount for the target formula id, and gives
                // empty text for an empty id or a null lookup.
                if (FormulaAddress != Guid.Empty)
                {
                    FormulaInfo formulaInfo = AppService.Invoke<FormulaInfo>("HMI.GetFormulaById", new object[] { FormulaAddress });

                    return formulaInfo == null ? string.Empty : formulaInfo.NormalInfo.FormulaLength.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// 是否使用通知地址。
        /// </summary>
        public static readonly PropertyInfo<bool> IsNoticeAddressProperty =
            RegisterProperty<bool>(d => d.IsNoticeAddress);
        /// <summary>
        /// IsNoticeAddress的实际值。
        /// </summary>
        public bool IsNoticeAddress
        {
            get { return GetProperty(IsNoticeAddressProperty); }
            // IsNoticeAddress decides whether NoticeAddress is validated, is counted as effective,
            // and is added to Content.
            set { SetProperty(IsNoticeAddressProperty, value); }
        }

        /// <summary>
        /// 通知地址。
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> NoticeAddressProperty =
            RegisterProperty<AddressInfo>(c => c.NoticeAddress, RelationshipTypes.Child);
        /// <summary>
        /// 通知地址。
        /// </summary>
        public AddressInfo NoticeAddress
        {
            get { return GetProperty(NoticeAddressProperty); }
            // Unlike the two PLC addresses, this child keeps its data type visible, and its
            // handler never hides it.
            private set { SetProperty(NoticeAddressProperty, value); }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// 功能。
        /// </summary>
        public override SwitchFunctionType Function
        {
            // The setter drops any value, so Function always reads as FormulaTransfer whatever
            // code assigns to it.
            get { return SwitchFunctionType.FormulaTransfer; }
            set { /* Do nothing */}
        }

        /// <summary>
        /// 动作内容。
        /// </summary>
        public static readonly PropertyInfo<string> ContentProperty =
            RegisterProperty<string>(p => p.Content);
        /// <summary>
        /// 动作内容。
        /// </summary>
        public override string Content
        {
            // Content is the long description. SetContent overwrites it only when its branch finds
            // the formula, so otherwise it keeps its previous value, which may be the value loaded
            // from the DTO.
            get { return GetProperty(ContentProperty); }
            set { SetProperty(ContentProperty, value); }
        }

        /// <summary>
        /// 动作简称。
        /// </summary>
        public static readonly PropertyInfo<string> ShortContentProperty =
            RegisterProperty<string>(p => p.ShortContent);
        /// <summary>
        /// 动作简称。
        /// </summary>
        public override string ShortContent
        {
            // ShortContent is the compact description, and SetContent assigns it on every call,
            // even when only the direction prefix is known.
            get { return GetProperty(ShortContentProperty); }
            set { SetProperty(ShortContentProperty, value); }
        }

        #region ISwitchFormulaTransferModel显式实现

        /// <summary>
        /// PLC地址。
        /// </summary>
        IWritableAddress ISwitchFormulaTransferModel.PLCAddress
        {
            // The interface members hand out the same AddressInfo children, typed as
            // IWritableAddress.
            get { return PLCAddress; }
        }

        /// <summary>
        /// 源PLC地址。
        /// </summary>
        IWritableAddress ISwitchFormulaTransferModel.PLCSourceAddress
        {
            get { return PLCSourceAddress; }
        }

        /// <summary>
        /// 通知地址。
        /// </summary>
        IWritableAddress ISwitchFormulaTransferModel.NoticeAddress
        {
            get { return NoticeAddress; }
        }

        #endregion

        /// <summary>
        /// 更新动作描述。
        /// </summary>
        public override void UpdateContent()
        {
            // UpdateContent is a public entry point that only delegates to SetContent. It runs
            // outside BypassPropertyChecks, so the Content setters take their normal path.
            SetContent();
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// oldName carries a formula's name from the Changing message to the Changed message.
        /// NonSerialized and NotUndoable keep it out of serialization and CSLA undo snapshots, and
        /// the Changed handler resets it to empty every time.
        /// </summary>
        [NonSerialized, NotUndoable]
        private string oldName = string.Empty;

        #endregion
        #region Constructors

        /// <summary>
        /// The constructor is private, so instances come only from DataPortal through CreateAsChild
        /// or FetchAsChild.
        /// </summary>
        private SwitchFormulaTransferInfo()
        {
        }

        /// <summary>
        /// 工厂方法（用于子对象）。
        /// <remarks>请使用工厂方法，而不是直接通过New来创建对象。</remarks>
        /// </summary>
        /// <returns>SwitchFormulaTransferInfo对象。</returns>
        public static SwitchFormulaTransferInfo CreateAsChild()
        {
            // DataPortal.CreateChild builds the instance and runs Child_Create on it.
            return DataPortal.CreateChild<SwitchFormulaTransferInfo>();
        }

        /// <summary>
        ///  工厂方法（用于子对象）,初始化子对象。
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks makes these assignments skip rule checks and
            // PropertyHasChanged. That is why SetContent is called explicitly at the end instead
            // of being triggered by the setters.
            using (BypassPropertyChecks)
            {
                PLCAddress = AddressInfo.CreateAsChild();
                // Both PLC-side addresses use the PLC hardware address type and hide the data
                // type. The change handlers set DataTypeIsVisible back to false after every edit.
                PLCAddress.AddressType = AddressType.PlcHardwareAddress;
                PLCAddress.DataTypeIsVisible = false;

                PLCSourceAddress = AddressInfo.CreateAsChild();
                PLCSourceAddress.AddressType = AddressType.PlcHardwareAddress;
                PLCSourceAddress.DataTypeIsVisible = false;

                NoticeAddress = AddressInfo.CreateAsChild();
                // The notice address uses its own hardware address type and keeps the default data
                // type visibility.
                NoticeAddress.AddressType = AddressType.NoticeHardwareAddress;

                // BindEvents must follow the three assignments above, because it subscribes to
                // each child and would fail on an unset one.
                BindEvents();

                // A new object has no formula ids, so both switch branches in SetContent are
                // skipped. ShortContent then becomes only the direction text followed by a colon.
                SetContent();
            }
            // The base creation step runs last, so it sees the fully built children.
            base.Child_Create();
        }

        #endregion

        /// <summary>
        /// 重写方法，在子类中对Fetch进行了处理之后调用。
        /// </summary>
        protected override void OnFetched()
        {
            // Child_Fetch calls OnFetched after it has loaded every field, so the handlers attach
            // to the children that were just fetched.
            base.OnFetched();

            BindEvents();
            // The descriptions are rebuilt from the current formula library instead of trusting
            // the stored text. The bypass keeps these assignments from running rules or
            // PropertyHasChanged.
            using (BypassPropertyChecks)
            {
                SetContent();
            }
        }

        /// <summary>
        /// 子类重写此方法，在反序列化之后进行初始化工作。
        /// </summary>
        /// <param name="context">序列化内容。</param>
        protected override void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            // Deserialized objects get their handlers bound again, as new and fetched ones do.
            // SetContent is not called here, so the deserialized Content and ShortContent stay as
            // they were.
            base.OnDeserialized(context);

            BindEvents();
        }

        /// <summary>
        /// 子类重写此方法，在被某个项目引用上时进行初始化工作。
        /// </summary>
        /// <param name="projectContext">当前引用该对象的项目。</param>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            // The two formula rules return early while IsReferenced is false. Becoming referenced
            // is therefore what first lets them report a missing or nonexistent formula.
            base.OnReferenced(projectContext);

            // 重新检查地址有效性
            BusinessRules.CheckRules(FormulaSourceAddressProperty);
            BusinessRules.CheckRules(FormulaAddressProperty);
        }

        /// <summary>
        /// 子类重写此方法，在被某个项目取消引用时进行初始化工作。
        /// </summary>
        protected override void OnUnReferenced()
        {
            // Re-running the rules after unreferencing clears any earlier formula errors, because
            // the rules now return early without adding a result.
            base.OnUnReferenced();

            // 重新检查地址有效性
            BusinessRules.CheckRules(FormulaSourceAddressProperty);
            BusinessRules.CheckRules(FormulaAddressProperty);
        }

        /// <summary>
        /// Each call adds one subscription to each current child. The method is called once per
        /// create, fetch or deserialize path.
        /// </summary>
        private void BindEvents()
        {
            PLCAddress.PropertyChanged += PLCAddress_PropertyChanged;
            PLCSourceAddress.PropertyChanged += PLCSourceAddress_PropertyChanged;
            NoticeAddress.PropertyChanged += NoticeAddress_PropertyChanged;
        }

        protected override void OnChildChanged(Csla.Core.ChildChangedEventArgs e)
        {
            // Children are matched by reference, and each one is mapped back to the property that
            // owns it. PropertyHasChanged then rebuilds the content and triggers the rules that
            // depend on that property. A child that matches none of the three only reaches the
            // base method.
            if (e.ChildObject != null)
            {
                if (e.ChildObject == PLCSourceAddress)
                {
                    PropertyHasChanged(PLCSourceAddressProperty);
                }
                else if (e.ChildObject == PLCAddress)
                {
                    PropertyHasChanged(PLCAddressProperty);
                }
                else if (e.ChildObject == NoticeAddress)
                {
                    PropertyHasChanged(NoticeAddressProperty);
                }
            }

            base.OnChildChanged(e);
        }

        /// <summary>
        /// 属性值改变。
        /// </summary>
        /// <param name="property">属性信息。</param>
        protected override void PropertyHasChanged(Csla.Core.IPropertyInfo property)
        {
            // The two word-count properties are computed rather than stored, so they need explicit
            // notifications when the formula ids they read from change.
            if (property.Name == FormulaAddressProperty.Name)
            {
                OnPropertyChanged("FormulaAddressWordCount");
            }
            if (property.Name == FormulaSourceAddressProperty.Name)
            {
                OnPropertyChanged("FormulaSourceAddressWordCount");
            }

            // These are the seven inputs that SetContent reads. Content and ShortContent are not
            // in the list, so SetContent's own assignments do not call back into SetContent.
            if (property == FormulaTransferProperty ||
                property == FormulaSourceAddressProperty || property == PLCAddressProperty ||
                property == PLCSourceAddressProperty || property == FormulaAddressProperty ||
                property == IsNoticeAddressProperty || property == NoticeAddressProperty)
            {
                SetContent();
            }

            // The base call runs after SetContent, so listeners notified for the property already
            // see the rebuilt descriptions.
            base.PropertyHasChanged(property);
        }

        #region 地址属性委托

        private void PLCAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on the child hides the data type again, re-checks the PLCAddress
            // rule and rebuilds the text. It then raises PropertyChanged for PLCAddressProperty so
            // that bindings on this object refresh.
            PLCAddress.DataTypeIsVisible = false;
            BusinessRules.CheckRules(PLCAddressProperty);
            SetContent();
            OnPropertyChanged(PLCAddressProperty);
        }

        private void PLCSourceAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This mirrors PLCAddress_PropertyChanged for the source PLC address used by
            // PLCToFormula.
            PLCSourceAddress.DataTypeIsVisible = false;
            BusinessRules.CheckRules(PLCSourceAddressProperty);
            SetContent();
            OnPropertyChanged(PLCSourceAddressProperty);
        }

        private void NoticeAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Unlike the two PLC handlers, this one leaves DataTypeIsVisible untouched, which
            // matches Child_Create.
            BusinessRules.CheckRules(NoticeAddressProperty);
            SetContent();
            OnPropertyChanged(NoticeAddressProperty);
        }

        #endregion

        #region 摘要通知
        /// <summary>
        /// 更新内容。
        /// </summary>
        public void SetContent()
        {
            // ShortContent is the direction text, a colon and a comma-separated triple. For
            // FormulaToPLC with formula name "A", PLC abbreviation "D100" and length 10, the
            // triple is "RP_A,D100,10". Content is a resource prefix, "RP_A", the device plus
            // abbreviation, and "10".
            StringBuilder sb = new StringBuilder();
            sb.Append(ResourceEnumTextConverter.Instance.Convert(FormulaTransfer));
            sb.Append(":");

            switch (FormulaTransfer)
            {
                case SwitchFormulaTransferType.FormulaToPLC:
                    // Both a chosen formula and non-empty device text are required. Without them,
                    // Content keeps its old value and ShortContent gets only the prefix.
                    if (Guid.Empty != FormulaSourceAddress && !string.IsNullOrEmpty(PLCAddress.DeviceAndAbbreviation))
                    {
                        // When the lookup yields null, both descriptions stay as they are in this
                        // branch, apart from the prefix in ShortContent.
                        FormulaInfo formulaInfo = AppService.Invoke<FormulaInfo>("HMI.GetFormulaById", new object[] { FormulaSourceAddress });

                        if (formulaInfo != null)
                        {
                            // FormulaSourceAddressWordCount runs a second lookup of the same id to
                            // get the length.
                            Content = string.Format("{0} {1} {2} {3}",
                                StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchFormulaTransferView.FormulaToPLC}"),
                                "RP_" + formulaInfo.NormalInfo.Name,
                                PLCAddress.DeviceAndAbbreviation,
                                FormulaSourceAddressWordCount);
                            // The short form uses Abbreviation without the device part, while
                            // Content uses DeviceAndAbbreviation.
                            sb.AppendFormat("{0},{1},{2}",
                                "RP_" + formulaInfo.NormalInfo.Name,
                                PLCAddress.Abbreviation,
                                FormulaSourceAddressWordCount);

                            // The notice address is appended only to Content, never to
                            // ShortContent, and only when it is enabled and has device text.
                            if (IsNoticeAddress && !string.IsNullOrEmpty(NoticeAddress.DeviceAndAbbreviation))
                            {
                                Content += string.Format(" {0} {1}", StringParser.Parse("${res:通知}"), NoticeAddress.DeviceAndAbbreviation);
                            }
                        }
                    }
                    break;
                case SwitchFormulaTransferType.PLCToFormula:
                    // This mirrors the FormulaToPLC branch with the order reversed: PLC source
                    // first, then "RP_" and the target formula name, then the target length.
                    if (Guid.Empty != FormulaAddress && !string.IsNullOrEmpty(PLCSourceAddress.DeviceAndAbbreviation))
                    {
                        FormulaInfo formulaInfo = AppService.Invoke<FormulaInfo>("HMI.GetFormulaById", new object[] { FormulaAddress });

                        if (formulaInfo != null)
                        {
                            Content = string.Format("{0} {1} {2} {3}",
                                StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchFormulaTransferView.PLCToFormula}"),
                                PLCSourceAddress.DeviceAndAbbreviation,
                                "RP_" + formulaInfo.NormalInfo.Name,
                                FormulaAddressWordCount);
                            sb.AppendFormat("{0},{1},{2}",
                                PLCSourceAddress.Abbreviation,
                                "RP_" + formulaInfo.NormalInfo.Name,
                                FormulaAddressWordCount);
                            if (IsNoticeAddress && !string.IsNullOrEmpty(NoticeAddress.DeviceAndAbbreviation))
                            {
                                Content += string.Format(" {0} {1}", StringParser.Parse("${res:通知}"), NoticeAddress.DeviceAndAbbreviation);
                            }
                        }
                    }
                    break;
                // Any other transfer type leaves Content untouched and sets ShortContent to the
                // prefix alone.
                default:
                    break;
            }
            // ShortContent is assigned on every path, even when no branch added details.
            ShortContent = sb.ToString();
        }
        #endregion

        #region 数据验证

        /// <summary>
        /// 正式添加规则。
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // Each Dependency makes a change to FormulaTransfer re-run the rule of the paired
            // property. A change of direction therefore moves errors between fields. For example,
            // switching to PLCToFormula clears a PLCAddress error and may raise one on
            // PLCSourceAddress if its abbreviation is empty.
            BusinessRules.AddRule(new Dependency(FormulaTransferProperty, PLCAddressProperty));
            AddPLCAddressRule();

            BusinessRules.AddRule(new Dependency(FormulaTransferProperty, FormulaSourceAddressProperty));
            AddFormulaSourceAddressRule();

            BusinessRules.AddRule(new Dependency(FormulaTransferProperty, PLCSourceAddressProperty));
            AddPLCSourceAddressRule();

            BusinessRules.AddRule(new Dependency(FormulaTransferProperty, FormulaAddressProperty));
            AddFormulaAddressRule();

            // NoticeAddress depends on IsNoticeAddress, so turning notices off clears its error.
            BusinessRules.AddRule(new Dependency(IsNoticeAddressProperty, NoticeAddressProperty));
            AddNoticeAddressRule();
        }

        private void AddPLCAddressRule()
        {
            Lambda r = new Lambda(
                PLCAddressProperty,
                t =>
                {
                    var info = t.Target as SwitchFormulaTransferInfo;
                    // The PLC destination is required only for FormulaToPLC. The test is equality
                    // with string.Empty, so only an empty-string abbreviation adds the error.
                    if (info.FormulaTransfer == SwitchFormulaTransferType.FormulaToPLC)
                    {
                        if (info.PLCAddress.Abbreviation == string.Empty)
                        {
                            t.AddErrorResult(PLCAddressProperty, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchFormulaTransferView.AddressNull}"));
                        }
                    }
                });

            BusinessRules.AddRule(r);
        }

        private void AddPLCSourceAddressRule()
        {
            Lambda r = new Lambda(
                PLCSourceAddressProperty,
                t =>
                {
                    var info = t.Target as SwitchFormulaTransferInfo;
                    // The PLC source is required only for PLCToFormula, and it is tested the same
                    // way as PLCAddress.
                    if (info.FormulaTransfer == SwitchFormulaTransferType.PLCToFormula)
                    {
                        if (info.PLCSourceAddress.Abbreviation == string.Empty)
                        {
                            t.AddErrorResult(PLCSourceAddressProperty, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchFormulaTransferView.AddressNull}"));
                        }
                    }
                });

            BusinessRules.AddRule(r);
        }

        private void AddNoticeAddressRule()
        {
            Lambda r = new Lambda(
                NoticeAddressProperty,
                t =>
                {
                    var info = t.Target as SwitchFormulaTransferInfo;
                    // AddErrorResult is called without a property, so the error attaches to the
                    // rule's primary property, NoticeAddressProperty.
                    if (info.IsNoticeAddress && info.NoticeAddress.Abbreviation == string.Empty)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchFormulaTransferView.AddressNull}"));
                    }
                });

            BusinessRules.AddRule(r);
        }

        private void AddFormulaSourceAddressRule()
        {
            Lambda r = new Lambda(
                FormulaSourceAddressProperty,
                t =>
                {
                    var info = t.Target as SwitchFormulaTransferInfo;

                    // A target of another type makes the as-cast yield null, and the rule throws
                    // instead of validating.
                    if (info == null)
                    {
                        throw new ArgumentNullException("info");
                    }

                    // Unreferenced objects skip this rule entirely. OnReferenced and
                    // OnUnReferenced re-run it when that state changes.
                    if (!info.IsReferenced)
                    {
                        return;
                    }

                    if (info.FormulaTransfer != SwitchFormulaTransferType.FormulaToPLC)
                    {
                        return;
                    }

                    // The empty id is checked first and returns, so there is at most one error and
                    // Exists is never asked about Guid.Empty.
                    if (info.FormulaSourceAddress == Guid.Empty)
                    {
                        t.AddErrorResult(FormulaSourceAddressProperty, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchFormulaTransferView.FormulaNull}"));
                        return;
                    }

                    // Existence is checked through the project's FormulaService, whereas
                    // SetContent and the word counts look formulas up through AppService.
                    if (!info.ProjectContext.Services.FormulaService.Exists(info.FormulaSourceAddress))
                    {
                        t.AddErrorResult(FormulaSourceAddressProperty, StringParser.Parse("${res:引用的配方不存在}"));
                    }
                });

            BusinessRules.AddRule(r);
        }

        private void AddFormulaAddressRule()
        {
            Lambda r = new Lambda(
                FormulaAddressProperty,
                t =>
                {
                    // This mirrors the source-formula rule: it runs only when referenced and for
                    // PLCToFormula, and checks FormulaAddress first for empty and then for
                    // existence.
                    var info = t.Target as SwitchFormulaTransferInfo;
                    
                    if (info == null)
                    {
                        throw new ArgumentNullException("info");
                    }

                    if (!info.IsReferenced)
                    {
                        return;
                    }

                    if (info.FormulaTransfer != SwitchFormulaTransferType.PLCToFormula)
                    {
                        return;
                    }

                    if (info.FormulaAddress == Guid.Empty)
                    {
                        t.AddErrorResult(FormulaAddressProperty, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchFormulaTransferView.FormulaNull}"));
                        return;
                    }

                    if (!info.ProjectContext.Services.FormulaService.Exists(info.FormulaAddress))
                    {
                        t.AddErrorResult(FormulaAddressProperty, StringParser.Parse("${res:引用的配方不存在}"));
                        return;
                    }
                });

            BusinessRules.AddRule(r);
        }

        #endregion

        #region IHandle实现

        /// <summary>
        /// 处理FormulaNameChangingMessage消息。
        /// </summary>
        /// <param name="message">FormulaNameChangingMessage。</param>
        public void Handle(FormulaNameChangingMessage message)
        {
            // The handler records the name being changed only when it equals the name of the
            // formula this action currently uses for its direction. For example, a source formula
            // named "Mix" and a message naming "Mix" set oldName to "Mix".
            switch (FormulaTransfer)
            {
                case SwitchFormulaTransferType.FormulaToPLC:
                    FormulaInfo formulaInfo = AppService.Invoke<FormulaInfo>("HMI.GetFormulaById", new object[] { FormulaSourceAddress });
                    if (formulaInfo != null && message.Name == formulaInfo.NormalInfo.Name)
                    {
                        oldName = message.Name;
                    }
                    break;
                case SwitchFormulaTransferType.PLCToFormula:
                    FormulaInfo targetFormulaInfo = AppService.Invoke<FormulaInfo>("HMI.GetFormulaById", new object[] { FormulaAddress });
                    if (targetFormulaInfo != null && message.Name == targetFormulaInfo.NormalInfo.Name)
                    {
                        oldName = message.Name;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 处理FormulaNameChangedMessage消息。
        /// </summary>
        /// <param name="message">FormulaNameChangedMessage。</param>
        public void Handle(FormulaNameChangedMessage message)
        {
            // The try/finally clears oldName on every path, including exceptions, so each Changed
            // message only acts on a name recorded by the Changing message just before it.
            try
            {
                switch (FormulaTransfer)
                {
                    case SwitchFormulaTransferType.FormulaToPLC:
                        FormulaInfo formulaInfo = AppService.Invoke<FormulaInfo>("HMI.GetFormulaById", new object[] { FormulaSourceAddress });
                        // A match means the looked-up formula still carries the recorded name. Its
                        // name is set to the new one before SetContent, so the descriptions show
                        // the new name.
                        if (formulaInfo != null && oldName == formulaInfo.NormalInfo.Name)
                        {
                            formulaInfo.NormalInfo.Name = message.Name;
                            SetContent();
                        }
                        break;
                    case SwitchFormulaTransferType.PLCToFormula:
                        FormulaInfo targetFormulaInfo = AppService.Invoke<FormulaInfo>("HMI.GetFormulaById", new object[] { FormulaAddress });
                        if (targetFormulaInfo != null && oldName == targetFormulaInfo.NormalInfo.Name)
                        {
                            targetFormulaInfo.NormalInfo.Name = message.Name;
                            SetContent();
                        }
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                oldName = string.Empty;
            }
        }

        /// <summary>
        /// 处理FormulaChangedMessage消息。
        /// </summary>
        /// <param name="message">FormulaChangedMessage。</param>
        public void Handle(FormulaChangedMessage message)
        {
            // The message's contents are not inspected, so every formula change rebuilds this
            // action's descriptions.
            SetContent();
        }

        #endregion

        #region 引用情况管理

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            // Each formula or address property is paired with the switch property that governs it:
            // FormulaTransfer for the four direction-dependent ones and IsNoticeAddress for the
            // notice address. This is the same pairing that IsPropertyEffective applies.
            base.InitializeReferenceRelations(referenceRelations);

            // 配方配置引用
            referenceRelations.Add(new ReferenceRelationInfo(
                FormulaSourceAddressProperty,
                FormulaTransferProperty,
                ReferenceTypes.Formula));

            // 地址配置引用
            referenceRelations.Add(new ReferenceRelationInfo(
                PLCAddressProperty,
                FormulaTransferProperty,
                ReferenceTypes.Address));

            // 地址配置引用
            referenceRelations.Add(new ReferenceRelationInfo(
                PLCSourceAddressProperty,
                FormulaTransferProperty,
                ReferenceTypes.Address));

            // 配方配置引用
            referenceRelations.Add(new ReferenceRelationInfo(
                FormulaAddressProperty,
                FormulaTransferProperty,
                ReferenceTypes.Formula));

            // 地址配置引用
            referenceRelations.Add(new ReferenceRelationInfo(
                NoticeAddressProperty,
                IsNoticeAddressProperty,
                ReferenceTypes.Address));
        }

        #endregion

        #region 属性生效情况

        /// <summary>
        /// 判断指定属性是否有效。
        /// </summary>
        /// <param name="property">属性。</param>
        /// <returns>指定属性是否有效。</returns>
        public override bool IsPropertyEffective(Csla.Core.IPropertyInfo property)
        {
            // With FormulaTransfer set to PLCToFormula, FormulaSourceAddress and PLCAddress are
            // not effective, while PLCSourceAddress and FormulaAddress are. NoticeAddress follows
            // IsNoticeAddress, and every other property is decided by the base class.
            if (FormulaSourceAddressProperty == property)
            {
                return FormulaTransfer == SwitchFormulaTransferType.FormulaToPLC;
            }

            if (PLCAddressProperty == property)
            {
                return FormulaTransfer == SwitchFormulaTransferType.FormulaToPLC;
            }

            if (PLCSourceAddressProperty == property)
            {
                return FormulaTransfer == SwitchFormulaTransferType.PLCToFormula;
            }

            if (FormulaAddressProperty == property)
            {
                return FormulaTransfer == SwitchFormulaTransferType.PLCToFormula;
            }

            if (NoticeAddressProperty == property)
            {
                return IsNoticeAddress;
            }

            return base.IsPropertyEffective(property);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// 工厂方法（用于子对象）。
        /// </summary>
        /// <param name="switchFormulaTransferInfoDto">切换对象传输对象。</param>
        /// <returns>SwitchFormulaTransferInfo对象。</returns>
        public static SwitchFormulaTransferInfo FetchAsChild(SwitchFormulaTransferInfoDto switchFormulaTransferInfoDto)
        {
            // DataPortal.FetchChild creates the instance and runs Child_Fetch with the DTO.
            return DataPortal.FetchChild<SwitchFormulaTransferInfo>(switchFormulaTransferInfoDto);
        }

        /// <summary>
        /// 利用传输对象对子对象字段进行赋值。
        /// </summary>
        /// <param name="switchFormulaTransferInfoDto">SwitchFormulaTransferInfoDto。</param>
        [System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
        private void Child_Fetch(SwitchFormulaTransferInfoDto switchFormulaTransferInfoDto)
        {
            if (switchFormulaTransferInfoDto == null)
            {
                throw new ArgumentNullException("switchFormulaTransferInfoDto");
            }

            // Fields are loaded under the bypass so that PropertyHasChanged does not call
            // SetContent on half-loaded state.
            using (BypassPropertyChecks)
            {
                Action = switchFormulaTransferInfoDto.Action.FromDto();
                FormulaTransfer = switchFormulaTransferInfoDto.FormulaTransfer.FromDto();

                FormulaSourceAddress = switchFormulaTransferInfoDto.FormulaSourceAddress;

                // When the DTO has no PLC address, this property is not assigned here.
                // Child_Create is not run on the fetch path.
                if (switchFormulaTransferInfoDto.PLCAddress != null)
                {
                    PLCAddress = AddressInfo.FetchAsChild(switchFormulaTransferInfoDto.PLCAddress);
                }

                if (switchFormulaTransferInfoDto.PLCSourceAddress != null)
                {
                    PLCSourceAddress = AddressInfo.FetchAsChild(switchFormulaTransferInfoDto.PLCSourceAddress);
                }

                FormulaAddress = switchFormulaTransferInfoDto.FormulaAddress;

                IsNoticeAddress = switchFormulaTransferInfoDto.IsNoticeAddress;

                if (switchFormulaTransferInfoDto.NoticeAddress != null)
                {
                    NoticeAddress = AddressInfo.FetchAsChild(switchFormulaTransferInfoDto.NoticeAddress);
                }

                // The stored descriptions are loaded first. OnFetched then always replaces
                // ShortContent, and replaces Content when its branch finds the formula.
                Content = switchFormulaTransferInfoDto.Content;

                ShortContent = switchFormulaTransferInfoDto.ShortContent;
            }

            // The base fetch runs before OnFetched, so base fields are loaded before the handlers
            // are bound and the content is rebuilt.
            base.Child_Fetch(switchFormulaTransferInfoDto);
            OnFetched();
        }

        /// <summary>
        /// 保存数据。
        /// </summary>
        /// <param name="switchFormulaTransferInfoDto">SwitchFormulaTransferInfoDto。</param>
        public void Save(SwitchFormulaTransferInfoDto switchFormulaTransferInfoDto)
        {
            // Save fills a DTO supplied by the caller rather than creating one.
            if (switchFormulaTransferInfoDto == null)
            {
                throw new ArgumentNullException("switchFormulaTransferInfoDto");
            }

            switchFormulaTransferInfoDto.Action = Action.ToDto();
            switchFormulaTransferInfoDto.FormulaTransfer = FormulaTransfer.ToDto();

            switchFormulaTransferInfoDto.FormulaSourceAddress = FormulaSourceAddress;

            if (PLCAddress != null)
            {
                // An existing nested DTO is reused and a new one is created only when it is
                // missing; the child's Save then fills it. A null child leaves the DTO's nested
                // value as it was.
                if (switchFormulaTransferInfoDto.PLCAddress == null)
                {
                    switchFormulaTransferInfoDto.PLCAddress = new AddressInfoDto();
                }

                PLCAddress.Save(switchFormulaTransferInfoDto.PLCAddress);
            }

            if (PLCSourceAddress != null)
            {
                if (switchFormulaTransferInfoDto.PLCSourceAddress == null)
                {
                    switchFormulaTransferInfoDto.PLCSourceAddress = new AddressInfoDto();
                }

                PLCSourceAddress.Save(switchFormulaTransferInfoDto.PLCSourceAddress);
            }

            switchFormulaTransferInfoDto.FormulaAddress = FormulaAddress;

            switchFormulaTransferInfoDto.IsNoticeAddress = IsNoticeAddress;

            if (NoticeAddress != null)
            {
                if (switchFormulaTransferInfoDto.NoticeAddress == null)
                {
                    switchFormulaTransferInfoDto.NoticeAddress = new AddressInfoDto();
                }

                NoticeAddress.Save(switchFormulaTransferInfoDto.NoticeAddress);
            }

            // The descriptions saved are the ones SetContent last built, or the loaded values
            // where it left them unchanged.
            switchFormulaTransferInfoDto.Content = Content;

            switchFormulaTransferInfoDto.ShortContent = ShortContent;

            // The base fields are written last, into the same DTO.
            base.Save(switchFormulaTransferInfoDto);
        }
        #endregion
    }
}
