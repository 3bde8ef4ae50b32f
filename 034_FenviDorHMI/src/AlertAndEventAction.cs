/*
 * Holds one action of an alarm-and-event action set as a CSLA child business object: which of
 * macro, bit write, word write, window popup, print and email to perform, plus the target address,
 * window or macro for each. Objects are built either fresh through CreateAsChild, which runs
 * Child_Create defaults, or from a DTO through FetchAsChild and Child_Fetch, and are written back
 * with Save. Validation rules registered in AddBusinessRules check macro and window ids only while
 * the object is referenced by a project, so OnReferenced and OnUnReferenced re-run those rules.
 * IsPropertyEffective and InitializeReferenceRelations pair each target property with the flag
 * that enables it.
 */
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Window;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace FenviDor.HMI
{
    /// <summary>
    /// 报警与事件动作集内部动作细节。
    /// </summary>
    [Serializable]
    public class AlertAndEventAction : XmlModelBase<AlertAndEventAction>, ILocationDescriptor, INotifyPropertyChanged, IAlertAndEventActionModel
    {
        /// <summary>
        /// IsMacroProperty
        /// </summary>
        public static readonly PropertyInfo<bool> IsMacroProperty = RegisterProperty<bool>(c => c.IsMacro);

        /// <summary>
        /// 是否触发宏动作
        /// </summary>
        public bool IsMacro
        {
            // IsMacro gates the MacroID rule and the MacroLib reference relation; changing it does
            // not by itself re-run the MacroID rule here.
            get { return GetProperty(IsMacroProperty); }
            set { SetProperty(IsMacroProperty, value); }
        }

        /// <summary>
        /// MacroIDProperty
        /// </summary>
        public static readonly PropertyInfo<Guid> MacroIDProperty = RegisterProperty<Guid>(c => c.MacroID);

        /// <summary>
        /// 宏动作
        /// </summary>
        public Guid MacroID
        {
            // Validated only while referenced and IsMacro is set: an empty id reports
            // MacroCannotBeEmpty, and an unknown id reports MacroNotExsit.
            get { return GetProperty(MacroIDProperty); }
            set { SetProperty(MacroIDProperty, value); }
        }

        /// <summary>
        ///  IsBitAddrProperty
        /// </summary>
        public static readonly PropertyInfo<bool> IsBitAddrProperty = RegisterProperty<bool>(c => c.IsBitAddr);

        /// <summary>
        /// 是否触发位动作
        /// </summary>
        public bool IsBitAddr
        {
            // Turning this on is what makes the BitAddress rule report address errors, but only
            // when BitAddress itself is next checked.
            get { return GetProperty(IsBitAddrProperty); }
            set { SetProperty(IsBitAddrProperty, value); }
        }

        /// <summary>
        ///  BitValueProperty
        /// </summary>
        public static readonly PropertyInfo<SwitchType> BitValueProperty = RegisterProperty<SwitchType>(c => c.BitValue);

        /// <summary>
        /// 位值动作 
        /// </summary>
        public SwitchType BitValue
        {
            // New objects default to SwitchType.ON; fetched ones take the converted DTO value.
            get { return GetProperty(BitValueProperty); }
            set { SetProperty(BitValueProperty, value); }
        }

        /// <summary>
        ///  BitAddressProperty
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> BitAddressProperty = RegisterProperty<AddressInfo>(c => c.BitAddress);

        /// <summary>
        /// 位动作地址
        /// </summary>
        public AddressInfo BitAddress
        {
            // Created with AddressType.Bit in Child_Create; a fetched object keeps whatever the
            // DTO address carried.
            get { return GetProperty(BitAddressProperty); }
            set { SetProperty(BitAddressProperty, value); }
        }

        /// <summary>
        ///  IsWordAddrProperty
        /// </summary>
        public static readonly PropertyInfo<bool> IsWordAddrProperty = RegisterProperty<bool>(c => c.IsWordAddr);

        /// <summary>
        /// 是否触发字动作
        /// </summary>
        public bool IsWordAddr
        {
            get { return GetProperty(IsWordAddrProperty); }
            set { SetProperty(IsWordAddrProperty, value); }
        }

        /// <summary>
        /// 字值属性
        /// </summary>
        public static readonly PropertyInfo<double> WordValueProperty = RegisterProperty<double>(c => c.WordValue);

        /// <summary>
        /// 字动作值
        /// </summary>
        public double WordValue
        {
            // Stored as a double both here and in the DTO, with no range checked in this class.
            get { return GetProperty(WordValueProperty); }
            set { SetProperty(WordValueProperty, value); }
        }

        /// <summary>
        /// 字动作地址 
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> WordAddressProperty = RegisterProperty<AddressInfo>(c => c.WordAddress);

        /// <summary>
        /// 字动作地址
        /// </summary>
        public AddressInfo WordAddress
        {
            // The WordAddress rule forces AddressType.Word onto whatever address is assigned here.
            get { return GetProperty(WordAddressProperty); }
            set { SetProperty(WordAddressProperty, value); }
        }

        /// <summary>
        /// 是否弹出窗口属性。
        /// </summary>
        public static readonly PropertyInfo<bool> IsPopupWindowProperty = RegisterProperty<bool>(c => c.IsPopupWindow);

        /// <summary>
        /// 是否弹出窗口。
        /// </summary>
        public bool IsPopupWindow
        {
            // A Dependency rule re-runs the WindowId rule whenever this flag changes.
            get { return GetProperty(IsPopupWindowProperty); }
            set { SetProperty(IsPopupWindowProperty, value); }
        }

        /// <summary>
        /// 恢复正常时是否关闭窗口属性。
        /// </summary>
        public static readonly PropertyInfo<bool> IsCloseWindowWhenRestoreProperty = RegisterProperty<bool>(c => c.IsCloseWindowWhenRestore);

        /// <summary>
        /// 恢复正常时是否关闭窗口。
        /// </summary>
        public bool IsCloseWindowWhenRestore
        {
            get { return GetProperty(IsCloseWindowWhenRestoreProperty); }
            set { SetProperty(IsCloseWindowWhenRestoreProperty, value); }
        }

        /// <summary>
        /// WindowIdProperty
        /// </summary>
        public static readonly PropertyInfo<Guid> WindowIdProperty = RegisterProperty<Guid>(c => c.WindowId);

        /// <summary>
        /// WindowId
        /// </summary>
        public Guid WindowId
        {
            // Validated against basic windows only, and only while referenced with IsPopupWindow
            // set.
            get { return GetProperty(WindowIdProperty); }
            set { SetProperty(WindowIdProperty, value); }
        }

        /// <summary>
        ///  IsPrintProperty
        /// </summary>
        public static readonly PropertyInfo<bool> IsPrintProperty = RegisterProperty<bool>(c => c.IsPrint);

        /// <summary>
        /// 打印
        /// </summary>
        public bool IsPrint
        {
            get { return GetProperty(IsPrintProperty); }
            set { SetProperty(IsPrintProperty, value); }
        }

        /// <summary>
        /// IsTriggerEmailProperty
        /// </summary>
        public static readonly PropertyInfo<bool> IsTriggerEmailProperty = RegisterProperty<bool>(c => c.IsTriggerEmail);

        /// <summary>
        /// 触发邮件。
        /// </summary>
        public bool IsTriggerEmail
        {
            // Together with UseWindowAsAttachment, this decides whether AttachWindowId is
            // validated and counted as effective.
            get { return GetProperty(IsTriggerEmailProperty); }
            set { SetProperty(IsTriggerEmailProperty, value); }
        }

        /// <summary>
        /// GroupSerialIdProperty
        /// </summary>
        public static readonly PropertyInfo<int> GroupSerialIdProperty = RegisterProperty<int>(c => c.GroupSerialId);

        /// <summary>
        /// 动作组序号
        /// </summary>
        public int GroupSerialId
        {
            // New objects and DTOs older than version 1 both start at 1.
            get { return GetProperty(GroupSerialIdProperty); }
            set { SetProperty(GroupSerialIdProperty, value); }
        }

        /// <summary>
        /// 使用内容作为标题。
        /// </summary>
        public static readonly PropertyInfo<bool> UseContentAsTitleProperty = RegisterProperty<bool>(c => c.UseContentAsTitle);

        /// <summary>
        /// 是否使用内容作为标题。
        /// </summary>
        public bool UseContentAsTitle
        {
            get { return GetProperty(UseContentAsTitleProperty); }
            set { SetProperty(UseContentAsTitleProperty, value); }
        }

        /// <summary>
        /// 邮件标题。
        /// </summary>
        public static readonly PropertyInfo<string> EmailTitleProperty = RegisterProperty<string>(c => c.EmailTitle);

        /// <summary>
        /// 邮件标题。
        /// </summary>
        public string EmailTitle
        {
            get { return GetProperty(EmailTitleProperty); }
            set { SetProperty(EmailTitleProperty, value); }
        }

        /// <summary>
        /// 邮件内容。
        /// </summary>
        public static readonly PropertyInfo<string> EmailContentProperty = RegisterProperty<string>(c => c.EmailContent);

        /// <summary>
        /// 邮件内容。
        /// </summary>
        public string EmailContent
        {
            get { return GetProperty(EmailContentProperty); }
            set { SetProperty(EmailContentProperty, value); }
        }

        /// <summary>
        /// 使用窗体作为邮件附件。
        /// </summary>
        public static readonly PropertyInfo<bool> UseWindowAsAttachmentProperty = RegisterProperty<bool>(c => c.UseWindowAsAttachment);

        /// <summary>
        /// 是否使用窗体作为邮件附件。
        /// </summary>
        public bool UseWindowAsAttachment
        {
            // A Dependency rule re-runs the AttachWindowId rule when this flag changes.
            get { return GetProperty(UseWindowAsAttachmentProperty); }
            set { SetProperty(UseWindowAsAttachmentProperty, value); }
        }

        /// <summary>
        /// 邮件附件窗口ID。
        /// </summary>
        public static readonly PropertyInfo<Guid> AttachWindowIdProperty = RegisterProperty<Guid>(c => c.AttachWindowId);

        /// <summary>
        /// 邮件附件窗口ID。
        /// </summary>
        public Guid AttachWindowId
        {
            // Checked only when both IsTriggerEmail and UseWindowAsAttachment are true and the
            // object is referenced.
            get { return GetProperty(AttachWindowIdProperty); }
            set { SetProperty(AttachWindowIdProperty, value); }
        }

        /// <summary>
        /// 报警动作构造函数。
        /// </summary>
        private AlertAndEventAction()
        {
            /* Prevent direct creation */
        }

        /// <summary>
        /// 创建对象。
        /// </summary>
        /// <returns></returns>
        public static AlertAndEventAction CreateAsChild()
        {
            // Goes through the CSLA data portal so that Child_Create runs and the object is marked
            // as a child.
            return DataPortal.CreateChild<AlertAndEventAction>();
        }

        /// <summary>
        /// 初始化对象字段。
        /// </summary>
        protected override void Child_Create()
        {
            // Defaults are set with property checks bypassed so no rules fire on a half-built
            // object.
            using (BypassPropertyChecks)
            {
                BitValue = SwitchType.ON;
                // Each address is created as its own child and given its type up front, so the two
                // address rules never see null on a new object.
                BitAddress = AddressInfo.CreateAsChild();
                BitAddress.AddressType = AddressType.Bit;
                WordAddress = AddressInfo.CreateAsChild();
                WordAddress.AddressType = AddressType.Word;
                GroupSerialId = 1;
            }

            // The base call comes after the defaults are in place.
            base.Child_Create();
        }

        /// <summary>
        /// 属性改变通知方法
        /// </summary>
        /// <param name="propertyInfo"></param>
        public void CheckRulesAndNotifyChanged(IPropertyInfo propertyInfo)
        {
            // Republishes the protected CSLA method as public so outside code can re-run rules and
            // raise change notification for one property.
            base.CheckRulesAndNotifyChanged(propertyInfo);
        }

        protected override void AddBusinessRules()
        {
            // The base rules are added first; every rule below is attached to one property and
            // runs when that property is checked.
            base.AddBusinessRules();

            // 依赖属性的规则
            BusinessRules.AddRule(new Dependency(IsPopupWindowProperty, WindowIdProperty));//如果要弹出窗口

            // Like the IsPopupWindow dependency above, a change to the flag re-runs the rules of
            // the id it enables, so toggling a flag refreshes the id's errors.
            BusinessRules.AddRule(new Dependency(UseWindowAsAttachmentProperty, AttachWindowIdProperty));//如果使用窗体作为邮件附件

            // Reads state through the target object rather than the rule context, so it sees the
            // current values of IsMacro and the project services.
            BusinessRules.AddRule(new Lambda(MacroIDProperty, t =>
            {
                var alertAndEventAction = t.Target as AlertAndEventAction;
                if (alertAndEventAction == null)
                {
                    throw new ArgumentNullException("info");
                }

                // Unreferenced objects get no macro errors; OnReferenced re-runs this rule once a
                // project context exists.
                if (alertAndEventAction.IsReferenced == false)
                {
                    return;
                }

                if (alertAndEventAction.IsMacro)
                {
                    // Empty is checked before existence, so an empty id gets one error and never
                    // reaches the macro service lookup.
                    if (alertAndEventAction.MacroID.IsEmpty())
                    {
                        t.AddErrorResult(AlertAndEventActionChecker.MacroCannotBeEmpty);
                    }
                    else if (alertAndEventAction.ProjectContext.Services.MacroService.Exists(alertAndEventAction.MacroID) == false)
                    {
                        t.AddErrorResult(AlertAndEventActionChecker.MacroNotExsit);
                    }
                }
            }));

            // Unlike the macro and window rules, this one does not look at IsReferenced, so
            // address errors can show on unreferenced objects.
            BusinessRules.AddRule(new Lambda(BitAddressProperty, t =>
            {
                var alertAndEventAction = (AlertAndEventAction)t.Target;
                // A null address or a cleared IsBitAddr produces no error.
                if ((alertAndEventAction.BitAddress != null) && alertAndEventAction.IsBitAddr)
                {
                    // At most one error is added: an invalid address reports AddressNotCorrect and
                    // skips the empty-abbreviation check.
                    if (alertAndEventAction.BitAddress.IsValid == false)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.IndicatorPropertyInfo.AddressNotCorrect}"));
                    }
                    else if (String.IsNullOrEmpty(alertAndEventAction.BitAddress.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.IndicatorPropertyInfo.AddressCannotBeEmpty}"));
                    }
                }
            }));

            BusinessRules.AddRule(new Lambda(WordAddressProperty, t =>
            {
                var alertAndEventAction = (AlertAndEventAction)t.Target;
                if (alertAndEventAction.WordAddress != null)
                {
                    // The type is reset on every check, before the enabled test, so an assigned
                    // address reports Word even when IsWordAddr is off.
                    alertAndEventAction.WordAddress.AddressType = AddressType.Word;
                }
                if ((alertAndEventAction.WordAddress != null) && alertAndEventAction.IsWordAddr)
                {
                    // Same order as the bit rule: invalid first, then empty abbreviation, at most
                    // one error.
                    if (alertAndEventAction.WordAddress.IsValid == false)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.IndicatorPropertyInfo.AddressNotCorrect}"));
                    }
                    else if (String.IsNullOrEmpty(alertAndEventAction.WordAddress.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.IndicatorPropertyInfo.AddressCannotBeEmpty}"));
                    }
                }
            }));

            BusinessRules.AddRule(new Lambda(WindowIdProperty, t =>
            {
                var alertAndEventAction = t.Target as AlertAndEventAction;
                if (alertAndEventAction == null)
                {
                    throw new ArgumentNullException("info");
                }

                // Returning early adds no errors, so when OnUnReferenced re-runs this rule the
                // window errors drop away.
                if (alertAndEventAction.IsReferenced == false)
                {
                    return;
                }

                if (alertAndEventAction.IsPopupWindow == false)
                {
                    return;
                }

                // An empty id is reported even without a project context, because no lookup is
                // needed for it.
                if (alertAndEventAction.WindowId == Guid.Empty)
                {
                    t.AddErrorResult(AlertAndEventActionChecker.WindowCannotBeEmpty);
                }
                else if (alertAndEventAction.ProjectContext == null)
                {
                    // Without a project context there is no window manager to ask, so existence is
                    // not checked.
                    return;
                }
                else if (!alertAndEventAction.ProjectContext.Services.WindowService.WindowManager.Exists(WindowType.Basic, alertAndEventAction.WindowId))
                {
                    // Only basic windows count; an id that belongs to a window of another type is
                    // reported as missing.
                    t.AddErrorResult(AlertAndEventActionChecker.WindowNotExsit);
                }
            }));

            BusinessRules.AddRule(new Lambda(AttachWindowIdProperty, t =>
            {
                var alertAndEventAction = t.Target as AlertAndEventAction;
                if (alertAndEventAction == null)
                {
                    throw new ArgumentNullException("info");
                }

                if (alertAndEventAction.IsReferenced == false)
                {
                    return;
                }

                // Both email and attachment flags must be on; either one off skips every check
                // below.
                if ((alertAndEventAction.IsTriggerEmail == false) || (alertAndEventAction.UseWindowAsAttachment == false))
                {
                    return;
                }

                // An empty attachment window id is reported with the same message the popup window
                // rule uses.
                if (alertAndEventAction.AttachWindowId == Guid.Empty)
                {
                    t.AddErrorResult(AlertAndEventActionChecker.WindowCannotBeEmpty);
                }

                if (alertAndEventAction.ProjectContext == null)
                {
                    return;
                }

                // Looks the id up among basic windows through the project's window manager.
                if (!alertAndEventAction.ProjectContext.Services.WindowService.WindowManager.Exists(WindowType.Basic, alertAndEventAction.AttachWindowId))
                {
                    t.AddErrorResult(AlertAndEventActionChecker.WindowNotExsit);
                }
            }));
        }

        /// <summary>
        /// 当被引用的时候。
        /// </summary>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            // Re-checks the three rules that return early while unreferenced, after the base call,
            // so they see the state the base leaves behind.
            base.OnReferenced(projectContext);

            // 检查属性。
            BusinessRules.CheckRules(MacroIDProperty);
            BusinessRules.CheckRules(WindowIdProperty);
            BusinessRules.CheckRules(AttachWindowIdProperty);
        }

        /// <summary>
        /// 当不被引用的时候。
        /// </summary>
        protected override void OnUnReferenced()
        {
            // Re-running after unreferencing lets each of the three rules return early, leaving
            // those properties without errors.
            base.OnUnReferenced();

            // 检查属性。
            BusinessRules.CheckRules(MacroIDProperty);
            BusinessRules.CheckRules(WindowIdProperty);
            BusinessRules.CheckRules(AttachWindowIdProperty);
        }

        /// <summary>
        /// 初始化引用化关系。
        /// </summary>
        /// <param name="referenceRelations"></param>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // The first three relations name the flag that enables the reference; the two window
            // relations below carry no flag.
            referenceRelations.Add(new ReferenceRelationInfo(MacroIDProperty, IsMacroProperty, ReferenceTypes.MacroLib));
            referenceRelations.Add(new ReferenceRelationInfo(BitAddressProperty, IsBitAddrProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(WordAddressProperty, IsWordAddrProperty, ReferenceTypes.Address));
            // Both window ids point at HMI windows, one for the popup and one for the email
            // attachment.
            referenceRelations.Add(new ReferenceRelationInfo(WindowIdProperty, ReferenceTypes.HMIWindow));//开窗
            referenceRelations.Add(new ReferenceRelationInfo(AttachWindowIdProperty, ReferenceTypes.HMIWindow));//邮件附件窗体
        }

        /// <summary>
        /// 判断属性是否有效，如果无效，那么检查时，在输出结果中将不输出该错误。
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // For example, with IsTriggerEmail true and UseWindowAsAttachment false,
            // AttachWindowId is not effective, so its errors are left out of check output.
            if (property == MacroIDProperty)
            {
                return IsMacro;
            }

            if (BitAddressProperty == property)
            {
                return IsBitAddr;
            }

            if (WordAddressProperty == property)
            {
                return IsWordAddr;
            }

            if (WindowIdProperty == property)
            {
                // WindowId depends on IsPopupWindow alone; IsCloseWindowWhenRestore does not
                // affect it.
                return IsPopupWindow;
            }

            if (property == AttachWindowIdProperty)
            {
                return UseWindowAsAttachment && IsTriggerEmail;
            }

            // Any property not paired with a flag here falls back to the base decision.
            return base.IsPropertyEffective(property);
        }

        #region ILocationDescriptor实现

        string ILocationDescriptor.Location
        {
            // The location text is fixed and does not vary with this action's settings.
            get { return StringParser.Parse("{res:动作明细}"); }
        }

        #endregion

        #region IAlertAndEventActionModel实现

        /// <summary>
        /// Exposes the bit address through the narrower writable-address interface that the model
        /// interface needs.
        /// </summary>
        IWritableAddress IAlertAndEventActionModel.BitAddress
        {
            get { return BitAddress; }
        }

        IWritableAddress IAlertAndEventActionModel.WordAddress
        {
            get { return WordAddress; }
        }

        #endregion

        /// <summary>
        /// 从DTO获取配置
        /// </summary>
        /// <param name="alertAndEventActionDto"></param>
        /// <returns></returns>
        public static AlertAndEventAction FetchAsChild(AlertAndEventActionDto alertAndEventActionDto)
        {
            // Goes through the data portal, which calls Child_Fetch with this DTO.
            return DataPortal.FetchChild<AlertAndEventAction>(alertAndEventActionDto);
        }

        /// <summary>
        /// 由DTO反序列化获取对象。
        /// </summary>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(AlertAndEventActionDto alertAndEventActionDto)
        {
            // A null DTO is rejected before any state is touched.
            if (alertAndEventActionDto == null)
            {
                throw new ArgumentNullException("alertAndEventActionDto");
            }

            // DTOs older than version 1 get defaults for the email, attachment and group fields;
            // the passed DTO itself is changed.
            if (alertAndEventActionDto.Version < 1)
            {
                alertAndEventActionDto.IsTriggerEmail = false;
                alertAndEventActionDto.AttachWindowId = Guid.Empty;
                alertAndEventActionDto.GroupSerialId = 1;
            }

            // Values are loaded with checks bypassed, so no rules run during loading.
            using (BypassPropertyChecks)
            {
                IsMacro = alertAndEventActionDto.IsMacro;
                MacroID = alertAndEventActionDto.MacroID;
                IsBitAddr = alertAndEventActionDto.IsBitAddr;
                BitValue = alertAndEventActionDto.BitValue.FromDto();
                // A DTO without a bit address leaves BitAddress untouched by this method.
                if (alertAndEventActionDto.BitAddress != null)
                {
                    // Each DTO address becomes its own child AddressInfo through its fetch method.
                    BitAddress = AddressInfo.FetchAsChild(alertAndEventActionDto.BitAddress);
                }
                IsWordAddr = alertAndEventActionDto.IsWordAddr;
                WordValue = alertAndEventActionDto.WordValue;
                if (alertAndEventActionDto.WordAddress != null)
                {
                    WordAddress = AddressInfo.FetchAsChild(alertAndEventActionDto.WordAddress);
                }
                IsPopupWindow = alertAndEventActionDto.IsPopupWindow;
                IsCloseWindowWhenRestore = alertAndEventActionDto.IsCloseWindowWhenRestore;
                WindowId = alertAndEventActionDto.WindowId;
                IsPrint = alertAndEventActionDto.IsPrint;
                IsTriggerEmail = alertAndEventActionDto.IsTriggerEmail;
                GroupSerialId = alertAndEventActionDto.GroupSerialId;
                UseContentAsTitle = alertAndEventActionDto.UseContentAsTitle;
                EmailContent = alertAndEventActionDto.EmailContent;
                EmailTitle = alertAndEventActionDto.EmailTitle;
                UseWindowAsAttachment = alertAndEventActionDto.UseWindowAsAttachment;
                AttachWindowId = alertAndEventActionDto.AttachWindowId;
            }
        }

        /// <summary>
        /// 保存至DTO对象。
        /// </summary>
        public void Save(AlertAndEventActionDto alertAndEventActionDto)
        {
            // A null DTO is rejected before any field is written.
            if (alertAndEventActionDto == null)
            {
                throw new ArgumentNullException("alertAndEventActionDto");
            }

            alertAndEventActionDto.IsMacro = IsMacro;
            alertAndEventActionDto.MacroID = MacroID;
            alertAndEventActionDto.IsBitAddr = IsBitAddr;
            alertAndEventActionDto.BitValue = BitValue.ToDto();
            // A null BitAddress leaves whatever address the DTO already held.
            if (BitAddress != null)
            {
                // An existing DTO address object is reused and overwritten; one is created only
                // when absent.
                if (alertAndEventActionDto.BitAddress == null)
                {
                    alertAndEventActionDto.BitAddress = new AddressInfoDto();
                }

                BitAddress.Save(alertAndEventActionDto.BitAddress);
            }
            alertAndEventActionDto.IsWordAddr = IsWordAddr;
            alertAndEventActionDto.WordValue = WordValue;
            if (WordAddress != null)
            {
                if (alertAndEventActionDto.WordAddress == null)
                {
                    alertAndEventActionDto.WordAddress = new AddressInfoDto();
                }

                // The word address writes its own fields into the DTO's address object.
                WordAddress.Save(alertAndEventActionDto.WordAddress);
            }
            alertAndEventActionDto.IsPopupWindow = IsPopupWindow;
            alertAndEventActionDto.IsCloseWindowWhenRestore = IsCloseWindowWhenRestore;
            alertAndEventActionDto.WindowId = WindowId;
            alertAndEventActionDto.IsPrint = IsPrint;
            alertAndEventActionDto.IsTriggerEmail = IsTriggerEmail;
            alertAndEventActionDto.GroupSerialId = GroupSerialId;
            alertAndEventActionDto.UseContentAsTitle = UseContentAsTitle;
            alertAndEventActionDto.EmailContent = EmailContent;
            alertAndEventActionDto.EmailTitle = EmailTitle;
            alertAndEventActionDto.UseWindowAsAttachment = UseWindowAsAttachment;
            alertAndEventActionDto.AttachWindowId = AttachWindowId;

            // Stamping version 1 means a later Child_Fetch of this DTO keeps the saved email,
            // attachment and group values instead of resetting them.
            alertAndEventActionDto.Version = 1;
        }
    }
}
