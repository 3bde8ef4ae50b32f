/*
 * Holds the notification settings for one data transmission as a CSLA child object. For each of
 * the before and after sides it keeps an optional macro GUID, a bit address and a word address,
 * each with its own enable flag, plus a set flag and a value to write. Instances come from
 * CreateAsChild, which builds four empty typed addresses, or from FetchAsChild, which copies a
 * DTO; Save copies the state back into a caller's DTO. An address or macro is validated only while
 * its enable flag is on, and macro checks also need the object to be referenced. Init must run
 * after all four addresses exist, so that edits inside an address recheck the parent's rules.
 */
namespace FenviDor.Components.Parts.DataTransmissionPart
{
    using Csla;
    using Csla.Core;
    using Csla.Rules;
    using Csla.Rules.CommonRules;
    using Torvoto.Core;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.Reference;
    using FenviDor.Model;
    using FenviDor.Models.HMI;
    using FenviDor.Reference;
    using ICSharpCode.Core;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reflection;
    using System.Runtime.Serialization;

    /// <summary>
    /// 数据传送通知
    /// </summary>
    [Serializable]
    public class DataTransmissionNoticeInfo : XmlModelBase<DataTransmissionNoticeInfo>, IDataTransmissionNoticeModel
    {
        #region 属性元数据

        /// <summary>
        /// 接收前触发的宏的GUID标识符。
        /// </summary>
        public static readonly PropertyInfo<Guid> TriggerMacroBeforeProperty = RegisterProperty<Guid>(c => c.TriggerMacroBefore);

        /// <summary>
        /// 接收后触发的宏的GUID标识符。
        /// </summary>
        public static readonly PropertyInfo<Guid> TriggerMacroAfterProperty = RegisterProperty<Guid>(c => c.TriggerMacroAfter);

        /// <summary>
        /// 是否接收前触发该宏。
        /// </summary>
        public static readonly PropertyInfo<bool> IsTriggerMacroBeforeProperty = RegisterProperty<bool>(c => c.IsTriggerMacroBefore);

        /// <summary>
        /// 是否接收后触发该宏。
        /// </summary>
        public static readonly PropertyInfo<bool> IsTriggerMacroAfterProperty = RegisterProperty<bool>(c => c.IsTriggerMacroAfter);

        /// <summary>
        /// 是否写出位地址的值到接收前的位数据通知地址。
        /// </summary>
        public static readonly PropertyInfo<bool> IsNoticeBitAddressBeforeProperty = RegisterProperty<bool>(c => c.IsNoticeBitAddressBefore);

        /// <summary>
        /// 是否写出位地址的值到接收后的位数据通知地址。
        /// </summary>
        public static readonly PropertyInfo<bool> IsNoticeBitAddressAfterProperty = RegisterProperty<bool>(c => c.IsNoticeBitAddressAfter);

        /// <summary>
        /// 是否写出字地址的值到接收前的字数据通知地址。
        /// </summary>
        public static readonly PropertyInfo<bool> IsNoticeWordAddressBeforeProperty = RegisterProperty<bool>(c => c.IsNoticeWordAddressBefore);

        /// <summary>
        /// 是否写出字地址的值到接收后的字数据通知地址。
        /// </summary>
        public static readonly PropertyInfo<bool> IsNoticeWordAddressAfterProperty = RegisterProperty<bool>(c => c.IsNoticeWordAddressAfter);

        /// <summary>
        /// 接收前的位数据通知地址。
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> BeforeBitAddressProperty = RegisterProperty<AddressInfo>(c => c.BeforeBitAddress, RelationshipTypes.Child);

        /// <summary>
        /// 接收前的字数据通知地址。
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> BeforeWordAddressProperty = RegisterProperty<AddressInfo>(c => c.BeforeWordAddress, RelationshipTypes.Child);

        /// <summary>
        /// 接收后的位数据通知地址。
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AfterBitAddressProperty = RegisterProperty<AddressInfo>(c => c.AfterBitAddress, RelationshipTypes.Child);

        /// <summary>
        /// 接收后的字数据通知地址。
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AfterWordAddressProperty = RegisterProperty<AddressInfo>(c => c.AfterWordAddress, RelationshipTypes.Child);

        /// <summary>
        /// 收到前是否将该对象置1。
        /// </summary>
        public static readonly PropertyInfo<bool> IsSetOnBeforeProperty = RegisterProperty<bool>(c => c.IsSetOnBefore);

        /// <summary>
        /// 接收后是否将该对象置0。。
        /// </summary>
        public static readonly PropertyInfo<bool> IsSetOnAfterProperty = RegisterProperty<bool>(c => c.IsSetOnAfter);

        /// <summary>
        /// 写到接收前的给定值。
        /// </summary>
        public static readonly PropertyInfo<double> WriteValueBeforeProperty = RegisterProperty<double>(c => c.WriteValueBefore);

        /// <summary>
        /// 写到接收后的给定值 。
        /// </summary>
        public static readonly PropertyInfo<double> WriteValueAfterProperty = RegisterProperty<double>(c => c.WriteValueAfter);

        #endregion

        #region 属性

        /// <summary>
        /// 接收前触发的宏的GUID标识符。
        /// </summary>
        public Guid TriggerMacroBefore
        {
            // Guid.Empty means no macro is chosen. The TriggerMacroBefore rule reports that as an
            // error only while IsTriggerMacroBefore is on and the object is referenced.
            get { return GetProperty(TriggerMacroBeforeProperty); }
            set { SetProperty(TriggerMacroBeforeProperty, value); }
        }

        /// <summary>
        /// 接收后触发的宏的GUID标识符。
        /// </summary>
        public Guid TriggerMacroAfter
        {
            get { return GetProperty(TriggerMacroAfterProperty); }
            set { SetProperty(TriggerMacroAfterProperty, value); }
        }

        /// <summary>
        /// 是否接收前触发该宏。
        /// </summary>
        public bool IsTriggerMacroBefore
        {
            // Toggling this flag reruns the TriggerMacroBefore rule through the Dependency added
            // in AddBusinessRules. It also decides whether IsPropertyEffective treats the macro as
            // effective.
            get { return GetProperty(IsTriggerMacroBeforeProperty); }
            set { SetProperty(IsTriggerMacroBeforeProperty, value); }
        }

        /// <summary>
        /// 是否接收后触发该宏。
        /// </summary>
        public bool IsTriggerMacroAfter
        {
            get { return GetProperty(IsTriggerMacroAfterProperty); }
            set { SetProperty(IsTriggerMacroAfterProperty, value); }
        }

        /// <summary>
        /// 是否写出位地址的值到接收前的位数据通知地址。
        /// </summary>
        public bool IsNoticeBitAddressBefore
        {
            // Gates both the empty-abbreviation check on BeforeBitAddress and its reference
            // relation. The address itself is kept and saved even while this flag is off.
            get { return GetProperty(IsNoticeBitAddressBeforeProperty); }
            set { SetProperty(IsNoticeBitAddressBeforeProperty, value); }
        }

        /// <summary>
        /// 是否写出位地址的值到接收后的位数据通知地址。
        /// </summary>
        public bool IsNoticeBitAddressAfter
        {
            get { return GetProperty(IsNoticeBitAddressAfterProperty); }
            set { SetProperty(IsNoticeBitAddressAfterProperty, value); }
        }

        /// <summary>
        /// 是否写出字地址的值到接收前的字数据通知地址。
        /// </summary>
        public bool IsNoticeWordAddressBefore
        {
            get { return GetProperty(IsNoticeWordAddressBeforeProperty); }
            set { SetProperty(IsNoticeWordAddressBeforeProperty, value); }
        }

        /// <summary>
        /// 是否写出字地址的值到接收后的字数据通知地址。
        /// </summary>
        public bool IsNoticeWordAddressAfter
        {
            get { return GetProperty(IsNoticeWordAddressAfterProperty); }
            set { SetProperty(IsNoticeWordAddressAfterProperty, value); }
        }

        /// <summary>
        /// 接收前的位数据通知地址。
        /// </summary>
        public AddressInfo BeforeBitAddress
        {
            // The setter is private, so the address object is replaced only in Child_Create and
            // Child_Fetch. Callers edit it in place, and such edits do not go through this
            // property's SetProperty, which is why Init subscribes to the address's
            // PropertyChanged.
            get { return GetProperty(BeforeBitAddressProperty); }
            private set { SetProperty(BeforeBitAddressProperty, value); }
        }

        /// <summary>
        /// 接收前的字数据通知地址。
        /// </summary>
        public AddressInfo BeforeWordAddress
        {
            get { return GetProperty(BeforeWordAddressProperty); }
            private set { SetProperty(BeforeWordAddressProperty, value); }
        }

        /// <summary>
        /// 接收后的位数据通知地址。
        /// </summary>
        public AddressInfo AfterBitAddress
        {
            get { return GetProperty(AfterBitAddressProperty); }
            private set { SetProperty(AfterBitAddressProperty, value); }
        }

        /// <summary>
        /// 接收后的字数据通知地址。
        /// </summary>
        public AddressInfo AfterWordAddress
        {
            get { return GetProperty(AfterWordAddressProperty); }
            private set { SetProperty(AfterWordAddressProperty, value); }
        }

        /// <summary>
        /// 收到前是否将该对象置1。
        /// </summary>
        public bool IsSetOnBefore
        {
            // Stored and copied to and from the DTO as is; no rule in this class reads it.
            get { return GetProperty(IsSetOnBeforeProperty); }
            set { SetProperty(IsSetOnBeforeProperty, value); }
        }

        /// <summary>
        /// 接收后是否将该对象置0。。
        /// </summary>
        public bool IsSetOnAfter
        {
            get { return GetProperty(IsSetOnAfterProperty); }
            set { SetProperty(IsSetOnAfterProperty, value); }
        }

        /// <summary>
        /// 写到接收前的给定值。
        /// </summary>
        public double WriteValueBefore
        {
            // Any double is accepted, since no rule limits its range, and Save copies it
            // unchanged.
            get { return GetProperty(WriteValueBeforeProperty); }
            set { SetProperty(WriteValueBeforeProperty, value); }
        }

        /// <summary>
        /// 写到接收后的给定值 。
        /// </summary>
        public double WriteValueAfter
        {
            get { return GetProperty(WriteValueAfterProperty); }
            set { SetProperty(WriteValueAfterProperty, value); }
        }

        IWritableAddress IDataTransmissionNoticeModel.BeforeBitAddress
        {
            // Returns the same AddressInfo instance as the public property, only typed as
            // IWritableAddress for consumers of IDataTransmissionNoticeModel.
            get { return BeforeBitAddress; }
        }

        IWritableAddress IDataTransmissionNoticeModel.BeforeWordAddress
        {
            get { return BeforeWordAddress; }
        }

        IWritableAddress IDataTransmissionNoticeModel.AfterBitAddress
        {
            get { return AfterBitAddress; }
        }

        IWritableAddress IDataTransmissionNoticeModel.AfterWordAddress
        {
            get { return AfterWordAddress; }
        }
        #endregion

        #region 工厂方法
        /// <summary>
        /// Private, so instances are made only through the DataPortal factories, which run
        /// Child_Create or Child_Fetch.
        /// </summary>
        private DataTransmissionNoticeInfo()
        {
        }

        /// <summary>
        /// 创建 <see cref="DataTransmissionNoticeInfo"/> 类的新实例。
        /// </summary>
        /// <returns>
        ///     已创建的新对象。
        /// </returns>
        public static DataTransmissionNoticeInfo CreateAsChild()
        {
            // CreateChild marks the result as a child object and calls Child_Create to fill in the
            // four addresses.
            return DataPortal.CreateChild<DataTransmissionNoticeInfo>();
        }

        /// <summary>
        /// 独占创建对象时，将调用此方法。
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the private address setters run without authorization,
            // rule checks or change notifications while the object is still half built.
            using (BypassPropertyChecks)
            {
                BeforeBitAddress = AddressInfo.CreateAsChild();
                // Each new address gets its type at once: the two bit addresses get
                // AddressType.Bit and the two word addresses get AddressType.Word. Child_Fetch
                // uses the same types when a DTO lacks an address.
                BeforeBitAddress.AddressType = AddressType.Bit;
                BeforeWordAddress = AddressInfo.CreateAsChild();
                BeforeWordAddress.AddressType = AddressType.Word;
                AfterBitAddress = AddressInfo.CreateAsChild();
                AfterBitAddress.AddressType = AddressType.Bit;
                AfterWordAddress = AddressInfo.CreateAsChild();
                AfterWordAddress.AddressType = AddressType.Word;
                // Init comes last because it subscribes to all four addresses and would fail on
                // any one that is still null.
                Init();
            }
            // Called after the bypass block closes, so the base class works on a fully built
            // object with normal property checks restored.
            base.Child_Create();
        }
        #endregion

        #region 更新数据的接口实现

        /// <summary>
        /// 从数据库获取信息。
        /// </summary>
        protected override void OnFetched()
        {
            // Child_Fetch calls this after copying the DTO, so Init hooks up the addresses that
            // were just fetched or created.
            base.OnFetched();
            Init();
        }

        /// <summary>
        /// 当对象被引用时调用。
        /// </summary>
        /// <param name="projectContext">被引用的上下文。</param>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            // The macro rules return early while the object is not referenced. Becoming referenced
            // must therefore rerun them to surface missing or unknown macros.
            BusinessRules.CheckRules(TriggerMacroBeforeProperty);
            BusinessRules.CheckRules(TriggerMacroAfterProperty);
        }

        /// <summary>
        /// 当对象被解除引用时调用。
        /// </summary>
        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();
            // After unreferencing, the rerun makes the macro rules exit early, which drops any
            // macro errors left over from the referenced state.
            BusinessRules.CheckRules(TriggerMacroBeforeProperty);
            BusinessRules.CheckRules(TriggerMacroAfterProperty);
        }
        #endregion

        #region 序列化支持

        /// <summary>
        /// 反序列完毕后执行的方法。
        /// </summary>
        /// <param name="context"></param>
        protected override void OnDeserialized(StreamingContext context)
        {
            // Init runs again after deserialization so the deserialized object again rechecks its
            // address rules when an address changes.
            base.OnDeserialized(context);
            Init();
        }
        private void Init()
        {
            // Each handler reruns only the rules of the parent property that holds that address;
            // for example, a change inside AfterBitAddress rechecks AfterBitAddressProperty.
            BeforeBitAddress.PropertyChanged += BeforeBitAddress_PropertyChanged;
            BeforeWordAddress.PropertyChanged += BeforeWordAddress_PropertyChanged;
            AfterBitAddress.PropertyChanged += AfterBitAddress_PropertyChanged;
            AfterWordAddress.PropertyChanged += AfterWordAddress_PropertyChanged;
        }

        /// <summary>
        /// Any property change on the address triggers the check, whatever its name; the sender and
        /// event data are not inspected.
        /// </summary>
        private void AfterWordAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            BusinessRules.CheckRules(AfterWordAddressProperty);
        }

        private void AfterBitAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            BusinessRules.CheckRules(AfterBitAddressProperty);
        }

        private void BeforeWordAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            BusinessRules.CheckRules(BeforeWordAddressProperty);
        }

        private void BeforeBitAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            BusinessRules.CheckRules(BeforeBitAddressProperty);
        }
        #endregion

        #region 公共方法

        /// <summary>
        /// 通知所有属性已更改。
        /// </summary>
        public void Refresh()
        {
            // OnUnknownPropertyChanged raises one change notification that stands for all
            // properties, so bound views reread every value.
            OnUnknownPropertyChanged();
        }

        /// <summary>
        /// 检查所有业务规则。
        /// </summary>
        public void CheckRules()
        {
            // Runs every rule of the object, including the macro checks, which still add nothing
            // unless the object is referenced.
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// 检查指定属性的业务规则。
        /// </summary>
        /// <param name="property">要检查的属性。</param>
        public void CheckRules(IPropertyInfo property)
        {
            // Reruns only the rules attached to the given property, plus, through the Dependency
            // rules, those of any property declared as depending on it.
            BusinessRules.CheckRules(property);
        }
        #endregion

        #region 添加业务规则

        /// <summary>
        /// 添加验证规则。
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Dependency(flag, address) means a change of the flag reruns the address rule.
            // Switching IsNoticeBitAddressBefore on while BeforeBitAddress has an empty
            // abbreviation shows the error at once, and switching it off clears the error.
            BusinessRules.AddRule(new Dependency(IsNoticeBitAddressBeforeProperty, BeforeBitAddressProperty));
            AddBeforeBitAddressRule();
            BusinessRules.AddRule(new Dependency(IsNoticeWordAddressBeforeProperty, BeforeWordAddressProperty));
            AddBeforeWordAddressRule();

            BusinessRules.AddRule(new Dependency(IsNoticeBitAddressAfterProperty, AfterBitAddressProperty));
            AddAfterBitAddressRule();
            BusinessRules.AddRule(new Dependency(IsNoticeWordAddressAfterProperty, AfterWordAddressProperty));
            AddAfterWordAddressRule();

            // The same pattern applies to the macros: toggling a trigger flag rechecks its macro
            // GUID.
            BusinessRules.AddRule(new Dependency(IsTriggerMacroBeforeProperty, TriggerMacroBeforeProperty));
            BusinessRules.AddRule(new Dependency(IsTriggerMacroAfterProperty, TriggerMacroAfterProperty));
            AddTriggerMacroRules();
        }

        private void AddTriggerMacroRules()
        {
            Lambda rule = new Lambda(TriggerMacroBeforeProperty, c =>
            {
                // Throws if the rule runs against an object of another type instead of skipping
                // it.
                var info = c.Target as DataTransmissionNoticeInfo;
                if (info == null)
                {
                    throw new ArgumentNullException("info");
                }
                // The guards run in order. An unreferenced object or a disabled trigger passes
                // without error before ProjectContext is touched, so MacroService is consulted
                // only for a referenced object with its trigger on.
                if (!info.IsReferenced)
                {
                    return;
                }
                if (!info.IsTriggerMacroBefore)
                {
                    return;
                }
                // Worked case: with IsTriggerMacroBefore on, Guid.Empty gives the choose-a-macro
                // error on TriggerMacroBefore. A non-empty GUID that MacroService does not know
                // gives the missing-macro error, and a known GUID gives none.
                if (info.TriggerMacroBefore == Guid.Empty)
                {
                    c.AddErrorResult(TriggerMacroBeforeProperty,
                        StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.PleaseChooseAMacro}"));
                }
                else
                {
                    if (!info.ProjectContext.Services.MacroService.Exists(info.TriggerMacroBefore))
                    {
                        // This result names no property, so CSLA attaches it to the rule's primary
                        // property, TriggerMacroBefore.
                        c.AddErrorResult(StringParser.Parse("${res:引用的宏不存在。}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);

            // Mirrors the before rule for TriggerMacroAfter, gated by IsTriggerMacroAfter and the
            // same referenced check.
            rule = new Lambda(TriggerMacroAfterProperty, c =>
            {
                var info = c.Target as DataTransmissionNoticeInfo;
                if (info == null)
                {
                    throw new ArgumentNullException("info");
                }
                if (!info.IsReferenced)
                {
                    return;
                }
                if (!info.IsTriggerMacroAfter)
                {
                    return;
                }
                if (info.TriggerMacroAfter == Guid.Empty)
                {
                    c.AddErrorResult(TriggerMacroAfterProperty,
                        StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.PleaseChooseAMacro}"));
                }
                else
                {
                    if (!info.ProjectContext.Services.MacroService.Exists(info.TriggerMacroAfter))
                    {
                        c.AddErrorResult(StringParser.Parse("${res:引用的宏不存在。}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        private void AddBeforeBitAddressRule()
        {
            var rule = new Lambda(BeforeBitAddressProperty, t =>
            {
                // Unlike the macro rules, the address rules do not look at IsReferenced; they
                // apply whenever their flag is on.
                var info = (DataTransmissionNoticeInfo)t.Target;
                if (info.IsNoticeBitAddressBefore)
                {
                    // Only the abbreviation is checked. With IsNoticeBitAddressBefore on, a null
                    // or empty abbreviation gives the address-cannot-be-empty error; with the flag
                    // off, any address passes. BeforeBitAddress is dereferenced directly, relying
                    // on create and fetch having set it.
                    if (string.IsNullOrEmpty(info.BeforeBitAddress.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.AddressCannotBeEmpty}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        private void AddBeforeWordAddressRule()
        {
            // Same check for the before word address, gated by IsNoticeWordAddressBefore.
            var rule = new Lambda(BeforeWordAddressProperty, t =>
            {
                var info = (DataTransmissionNoticeInfo)t.Target;
                if (info.IsNoticeWordAddressBefore)
                {
                    if (string.IsNullOrEmpty(info.BeforeWordAddress.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.AddressCannotBeEmpty}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        private void AddAfterBitAddressRule()
        {
            // Same check for the after bit address, gated by IsNoticeBitAddressAfter.
            var rule = new Lambda(AfterBitAddressProperty, t =>
            {
                var info = (DataTransmissionNoticeInfo)t.Target;
                if (info.IsNoticeBitAddressAfter)
                {
                    if (string.IsNullOrEmpty(info.AfterBitAddress.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.AddressCannotBeEmpty}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        private void AddAfterWordAddressRule()
        {
            // Same check for the after word address, gated by IsNoticeWordAddressAfter.
            var rule = new Lambda(AfterWordAddressProperty, t =>
            {
                var info = (DataTransmissionNoticeInfo)t.Target;
                if (info.IsNoticeWordAddressAfter)
                {
                    if (string.IsNullOrEmpty(info.AfterWordAddress.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.ControlSettingsPropertyInfo.AddressCannotBeEmpty}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }
        #endregion

        #region 引用相关

        /// <summary>
        /// 初始化与引用相关的信息。
        /// </summary>
        /// <param name="referenceRelations">引用关系集合。</param>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Each relation pairs a referencing property with the flag that enables it and its
            // reference type: Address for the four addresses and MacroLib for the two macros. The
            // pairs match the flag mapping in IsPropertyEffective.
            referenceRelations.Add(new ReferenceRelationInfo(BeforeBitAddressProperty, IsNoticeBitAddressBeforeProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(AfterBitAddressProperty, IsNoticeBitAddressAfterProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(BeforeWordAddressProperty, IsNoticeWordAddressBeforeProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(AfterWordAddressProperty, IsNoticeWordAddressAfterProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(TriggerMacroBeforeProperty, IsTriggerMacroBeforeProperty, ReferenceTypes.MacroLib));
            referenceRelations.Add(new ReferenceRelationInfo(TriggerMacroAfterProperty, IsTriggerMacroAfterProperty, ReferenceTypes.MacroLib));
        }

        /// <summary>
        /// 检查指定属性是否在对象有效。
        /// </summary>
        /// <param name="property">要检查的对象属性。非空。</param>
        /// <returns>
        /// 如果属性有效返回true，否则返回false。
        /// </returns>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Comparison is by reference against the static PropertyInfo fields. A flag-gated
            // property counts as effective only while its flag is true; for example,
            // AfterWordAddressProperty with IsNoticeWordAddressAfter false returns false.
            if (property == BeforeBitAddressProperty)
            {
                return IsNoticeBitAddressBefore;
            }
            if (property == AfterBitAddressProperty)
            {
                return IsNoticeBitAddressAfter;
            }
            if (property == BeforeWordAddressProperty)
            {
                return IsNoticeWordAddressBefore;
            }
            if (property == AfterWordAddressProperty)
            {
                return IsNoticeWordAddressAfter;
            }
            if (property == TriggerMacroBeforeProperty)
            {
                return IsTriggerMacroBefore;
            }
            if (property == TriggerMacroAfterProperty)
            {
                return IsTriggerMacroAfter;
            }
            // Properties without an enable flag, such as WriteValueBefore or IsSetOnAfter, fall
            // through to the base class.
            return base.IsPropertyEffective(property);
        }
        #endregion

        #region 工厂方法
        /// <summary>
        /// 获取 <see cref="DataTransmissionNoticeInfo"/> 类的新实例。
        /// </summary>
        /// <param name="dataTransmissionNoticeInfoDto">对象的数据。</param>
        /// <returns>组件信息。</returns>
        public static DataTransmissionNoticeInfo FetchAsChild(DataTransmissionNoticeInfoDto dataTransmissionNoticeInfoDto)
        {
            // FetchChild passes the DTO to the private Child_Fetch and marks the result as a child
            // object.
            return DataPortal.FetchChild<DataTransmissionNoticeInfo>(dataTransmissionNoticeInfoDto);
        }

        /// <summary>
        /// 当对象从数据库被获取时调用此方法。
        /// </summary>
        /// <param name="dataTransmissionNoticeInfoDto">数据库行。</param>
        [Obfuscation]
        private void Child_Fetch(DataTransmissionNoticeInfoDto dataTransmissionNoticeInfoDto)
        {
            // A null DTO is rejected before any property is touched.
            if (dataTransmissionNoticeInfoDto == null)
            {
                throw new ArgumentNullException("dataTransmissionNoticeInfoDto");
            }
            // Inside BypassPropertyChecks the setters neither run rules nor raise change
            // notifications, so a half-copied state is never validated.
            using (BypassPropertyChecks)
            {
                TriggerMacroBefore = dataTransmissionNoticeInfoDto.TriggerMacroBefore;
                TriggerMacroAfter = dataTransmissionNoticeInfoDto.TriggerMacroAfter;
                IsTriggerMacroBefore = dataTransmissionNoticeInfoDto.IsTriggerMacroBefore;
                IsTriggerMacroAfter = dataTransmissionNoticeInfoDto.IsTriggerMacroAfter;
                IsNoticeBitAddressBefore = dataTransmissionNoticeInfoDto.IsNoticeBitAddressBefore;
                IsNoticeBitAddressAfter = dataTransmissionNoticeInfoDto.IsNoticeBitAddressAfter;
                IsNoticeWordAddressBefore = dataTransmissionNoticeInfoDto.IsNoticeWordAddressBefore;
                IsNoticeWordAddressAfter = dataTransmissionNoticeInfoDto.IsNoticeWordAddressAfter;
                // When the DTO holds no address, a new empty address of the matching type is created.
                // Init still needs a non-null address for each of the four.
                if (dataTransmissionNoticeInfoDto.BeforeBitAddress != null)
                {
                    // A fetched address keeps whatever type the DTO stored; only the fallback
                    // branch sets the type explicitly.
                    BeforeBitAddress = AddressInfo.FetchAsChild(dataTransmissionNoticeInfoDto.BeforeBitAddress);
                }
                else
                {
                    BeforeBitAddress = AddressInfo.CreateAsChild();
                    BeforeBitAddress.AddressType = AddressType.Bit;
                }
                if (dataTransmissionNoticeInfoDto.BeforeWordAddress != null)
                {
                    BeforeWordAddress = AddressInfo.FetchAsChild(dataTransmissionNoticeInfoDto.BeforeWordAddress);
                }
                else
                {
                    BeforeWordAddress = AddressInfo.CreateAsChild();
                    BeforeWordAddress.AddressType = AddressType.Word;
                }
                if (dataTransmissionNoticeInfoDto.AfterBitAddress != null)
                {
                    AfterBitAddress = AddressInfo.FetchAsChild(dataTransmissionNoticeInfoDto.AfterBitAddress);
                }
                else
                {
                    AfterBitAddress = AddressInfo.CreateAsChild();
                    AfterBitAddress.AddressType = AddressType.Bit;
                }
                if (dataTransmissionNoticeInfoDto.AfterWordAddress != null)
                {
                    AfterWordAddress = AddressInfo.FetchAsChild(dataTransmissionNoticeInfoDto.AfterWordAddress);
                }
                else
                {
                    AfterWordAddress = AddressInfo.CreateAsChild();
                    AfterWordAddress.AddressType = AddressType.Word;
                }
                IsSetOnBefore = dataTransmissionNoticeInfoDto.IsSetOnBefore;
                IsSetOnAfter = dataTransmissionNoticeInfoDto.IsSetOnAfter;
                WriteValueBefore = dataTransmissionNoticeInfoDto.WriteValueBefore;
                WriteValueAfter = dataTransmissionNoticeInfoDto.WriteValueAfter;
            }
            // OnFetched wires up the address handlers through Init. It must follow the copy
            // because Init dereferences all four addresses.
            OnFetched();
        }

        /// <summary>
        /// 保存属性值到数据传输对象。
        /// </summary>
        /// <param name="dataTransmissionNoticeInfoDto">要保存到的数据传输对象。</param>
        public void Save(DataTransmissionNoticeInfoDto dataTransmissionNoticeInfoDto)
        {
            if (dataTransmissionNoticeInfoDto == null)
            {
                throw new ArgumentNullException("dataTransmissionNoticeInfoDto");
            }
            // The caller supplies and owns the DTO; each scalar field is overwritten with the
            // current value.
            dataTransmissionNoticeInfoDto.TriggerMacroBefore = TriggerMacroBefore;
            dataTransmissionNoticeInfoDto.TriggerMacroAfter = TriggerMacroAfter;
            dataTransmissionNoticeInfoDto.IsTriggerMacroBefore = IsTriggerMacroBefore;
            dataTransmissionNoticeInfoDto.IsTriggerMacroAfter = IsTriggerMacroAfter;
            dataTransmissionNoticeInfoDto.IsNoticeBitAddressBefore = IsNoticeBitAddressBefore;
            dataTransmissionNoticeInfoDto.IsNoticeBitAddressAfter = IsNoticeBitAddressAfter;
            dataTransmissionNoticeInfoDto.IsNoticeWordAddressBefore = IsNoticeWordAddressBefore;
            dataTransmissionNoticeInfoDto.IsNoticeWordAddressAfter = IsNoticeWordAddressAfter;
            // A missing nested address DTO is created before the address saves into it, so a DTO
            // read without addresses gains them on save. A null address here leaves the DTO's
            // existing address entry untouched.
            if (BeforeBitAddress != null)
            {
                if (dataTransmissionNoticeInfoDto.BeforeBitAddress == null)
                {
                    dataTransmissionNoticeInfoDto.BeforeBitAddress = new AddressInfoDto();
                }
                BeforeBitAddress.Save(dataTransmissionNoticeInfoDto.BeforeBitAddress);
            }
            if (BeforeWordAddress != null)
            {
                if (dataTransmissionNoticeInfoDto.BeforeWordAddress == null)
                {
                    dataTransmissionNoticeInfoDto.BeforeWordAddress = new AddressInfoDto();
                }
                BeforeWordAddress.Save(dataTransmissionNoticeInfoDto.BeforeWordAddress);
            }
            if (AfterBitAddress != null)
            {
                if (dataTransmissionNoticeInfoDto.AfterBitAddress == null)
                {
                    dataTransmissionNoticeInfoDto.AfterBitAddress = new AddressInfoDto();
                }
                AfterBitAddress.Save(dataTransmissionNoticeInfoDto.AfterBitAddress);
            }
            if (AfterWordAddress != null)
            {
                if (dataTransmissionNoticeInfoDto.AfterWordAddress == null)
                {
                    dataTransmissionNoticeInfoDto.AfterWordAddress = new AddressInfoDto();
                }
                AfterWordAddress.Save(dataTransmissionNoticeInfoDto.AfterWordAddress);
            }
            // The set flags and write values are copied last, each independently, with no checks
            // or conversion.
            dataTransmissionNoticeInfoDto.IsSetOnBefore = IsSetOnBefore;
            dataTransmissionNoticeInfoDto.IsSetOnAfter = IsSetOnAfter;
            dataTransmissionNoticeInfoDto.WriteValueBefore = WriteValueBefore;
            dataTransmissionNoticeInfoDto.WriteValueAfter = WriteValueAfter;
        }
        #endregion
    }
}
