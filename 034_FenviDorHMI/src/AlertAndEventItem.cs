/*
 * Holds one alert or event entry of an HMI project as a CSLA child business object, covering its
 * urgency, text source, buzzer and audio settings, three optional actions, trigger conditions and
 * string-table selection. New items come from CreateAsChild, which fills defaults, and stored
 * items from FetchAsChild, which upgrades the DTO by its Version number and then copies it in.
 * Save writes the state back into a DTO supplied by the caller and stamps it Version 8. Lambda
 * rules registered in AddBusinessRules check the audio file, text item, label text, trigger
 * conditions and string ID, and most of them read other properties too, so PropertyHasChanged and
 * OnChildChanged rerun the dependent rule when those inputs change. Rules that consult project
 * services rerun when the item is referenced into or removed from a project, and
 * IsPropertyEffective plus the reference relations tie each library reference to the property that
 * switches it on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using ICSharpCode.Core;

using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Audio;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Project;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Model;
using FenviDor.Components.Text;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Text;

namespace FenviDor.HMI
{
    /// <summary>
    /// 指定报警事件 - 明细(AlertAndEventItem)。
    /// </summary>
    [Serializable]
    public class AlertAndEventItem : XmlModelBase<AlertAndEventItem>, ILocationDescriptor, INotifyPropertyChanged ,IAlertAndEventItemModel
    {
        #region Business Properties

        /// <summary>
        /// Id gets a fresh Guid in Child_Create, and a DTO whose Version is below 6 gets a new Guid
        /// before copying, so each item fetched from such a DTO receives an identity the DTO did
        /// not carry.
        /// </summary>
        private static readonly PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(c => c.Id);

        /// <summary>
        /// Id
        /// </summary>
        public Guid Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        /// <summary>
        /// SN is copied one-to-one between the object and its DTO, with no default and no rule
        /// here.
        /// </summary>
        private static readonly PropertyInfo<int> SNProperty = RegisterProperty<int>(c => c.SN);
        /// <summary>
        /// Gets or sets the serial number.
        /// 序列号。
        /// </summary>
        /// <value>The serial number.</value>
        public int SN
        {
            get { return GetProperty(SNProperty); }
            set { SetProperty(SNProperty, value); }
        }

        /// <summary>
        /// Child_Create keeps a positive group number and uses 1 otherwise, e.g. 3 stays 3 while 0
        /// or -2 become 1; Fetch copies the DTO value unchanged.
        /// </summary>
        private static readonly PropertyInfo<int> GroupSerialIdProperty = RegisterProperty<int>(c => c.GroupSerialId);
        /// <summary>
        /// Gets or sets the group serial id.
        /// 所属组编号。
        /// </summary>
        /// <value>The group serial id.</value>
        public int GroupSerialId
        {
            get { return GetProperty(GroupSerialIdProperty); }
            set { SetProperty(GroupSerialIdProperty, value); }
        }

        /// <summary>
        /// 紧急级别
        /// </summary>
        public static readonly PropertyInfo<UrgencyLevelType> UrgencyLevelTypeProperty = RegisterProperty<UrgencyLevelType>(c => c.UrgencyLevelType);
        /// <summary>
        /// 紧急级别
        /// </summary>
        public UrgencyLevelType UrgencyLevelType
        {
            get { return GetProperty(UrgencyLevelTypeProperty); }
            set { SetProperty(UrgencyLevelTypeProperty, value); }
        }

        /// <summary>
        /// 使用文本或常量
        /// </summary>
        public static readonly PropertyInfo<TextUsingType> UsingTypeProperty = RegisterProperty<TextUsingType>(c => c.UsingType);
        /// <summary>
        /// 使用文本或文字
        /// </summary>
        public TextUsingType UsingType
        {
            // UsingType picks the text source: TextLib makes TextItemID effective, StringTable
            // makes StringIdType and the string-table fields effective and saved, and Tag requires
            // a label for LanguageSN. Changing it reruns the TextItemID and StringIdType rules.
            get { return GetProperty(UsingTypeProperty); }
            set { SetProperty(UsingTypeProperty, value); }
        }

        /// <summary>
        /// 标签集 ID
        /// </summary>
        public static readonly PropertyInfo<Guid> TextItemIDProperty = RegisterProperty<Guid>(c => c.TextItemID);
        /// <summary>
        /// 标签集 ID
        /// </summary>
        public Guid TextItemID
        {
            // TextItemID must be non-empty while UsingType is TextLib, and when a project is
            // attached its text library must also contain it.
            get { return GetProperty(TextItemIDProperty); }
            set { SetProperty(TextItemIDProperty, value); }
        }

        /// <summary>
        /// ItemStatusID
        /// </summary>
        public static readonly PropertyInfo<int> TextItemStatusIDProperty = RegisterProperty<int>(c => c.TextItemStatusID);
        /// <summary>
        /// ItemStatusID
        /// </summary>
        public int TextItemStatusID
        {
            get { return GetProperty(TextItemStatusIDProperty); }
            set { SetProperty(TextItemStatusIDProperty, value); }
        }

        /// <summary>
        /// 报警名称(多语言)
        /// </summary>
        public static readonly PropertyInfo<LableTextCollection> LableTextCollectionProperty = RegisterProperty<LableTextCollection>(c => c.LableTextCollection);
        /// <summary>
        /// 报警名称(多语言)
        /// </summary>
        public LableTextCollection LableTextCollection
        {
            // The Tag rule looks up the entry keyed by LanguageSN in this collection, and edits
            // inside the collection rerun that rule through OnChildChanged.
            get { return GetProperty(LableTextCollectionProperty); }
            set { SetProperty(LableTextCollectionProperty, value); }
        }

        /// <summary>
        /// 当前语言编码
        /// </summary>
        public static readonly PropertyInfo<int> LanguageSNProperty = RegisterProperty<int>(c => c.LanguageSN);
        /// <summary>
        /// 当前语言编码
        /// </summary>
        public int LanguageSN
        {
            // LanguageSN starts at 1 and selects which label entry the Tag rule checks, e.g. with
            // LanguageSN 2 only the entry keyed 2 needs a non-empty value; changing it reruns that
            // rule.
            get { return GetProperty(LanguageSNProperty); }
            set { SetProperty(LanguageSNProperty, value); }
        }

        private static readonly PropertyInfo<bool> IsBuzzerProperty = RegisterProperty<bool>(c => c.IsBuzzer);
        /// <summary>
        /// 蜂鸣器
        /// </summary>
        public bool IsBuzzer
        {
            get { return GetProperty(IsBuzzerProperty); }
            set { SetProperty(IsBuzzerProperty, value); }
        }

        private static readonly PropertyInfo<int> DurationProperty = RegisterProperty<int>(c => c.Duration);
        /// <summary>
        /// 蜂鸣器持续时间(单位:秒)
        /// </summary>
        public int Duration
        {
            // Child_Create sets Duration to 10; Fetch and Save copy it with no range check.
            get { return GetProperty(DurationProperty); }
            set { SetProperty(DurationProperty, value); }
        }

        private static readonly PropertyInfo<bool> IsSustainProperty = RegisterProperty<bool>(c => c.IsSustain);
        /// <summary>
        /// 蜂鸣器持续鸣响
        /// </summary>
        public bool IsSustain
        {
            get { return GetProperty(IsSustainProperty); }
            set { SetProperty(IsSustainProperty, value); }
        }

        private static readonly PropertyInfo<bool> IsSongProperty = RegisterProperty<bool>(c => c.IsSong);
        /// <summary>
        /// 是否制定音乐
        /// </summary>
        public bool IsSong
        {
            // Turning IsSong on or off reruns the AudioFileId rule, and IsSong alone decides
            // whether AudioFileId is effective.
            get { return GetProperty(IsSongProperty); }
            set { SetProperty(IsSongProperty, value); }
        }

        /// <summary>
        /// 音频ID
        /// </summary>
        public static readonly PropertyInfo<Guid> AudioFileIdProperty = RegisterProperty<Guid>(c => c.AudioFileId);
        /// <summary>
        /// 音频ID
        /// </summary>
        public Guid AudioFileId
        {
            // AudioFileId is checked only while IsSong is true: an empty Guid is an error, and
            // with a project attached the audio service must also know the ID.
            get { return GetProperty(AudioFileIdProperty); }
            set { SetProperty(AudioFileIdProperty, value); }
        }

        private static readonly PropertyInfo<string> SongPathProperty = RegisterProperty<string>(c => c.SongPath);
        /// <summary>
        /// 指定报警音乐路径
        /// </summary>
        public string SongPath
        {
            get { return GetProperty(SongPathProperty); }
            set { SetProperty(SongPathProperty, value); }
        }

        private static readonly PropertyInfo<AlertAndEventAction> BeforeActionProperty = RegisterProperty<AlertAndEventAction>(c => c.BeforeAction);
        /// <summary>
        /// 出现动作
        /// 报警出现时的动作
        /// </summary>
        public AlertAndEventAction BeforeAction
        {
            // Each of the three action slots is null when the item is created with createAction
            // false or fetched from a DTO whose slot is null, and Save then leaves that DTO slot
            // as it was.
            get { return GetProperty(BeforeActionProperty); }
            set { SetProperty(BeforeActionProperty, value); }
        }

        private static readonly PropertyInfo<AlertAndEventAction> AfterActionProperty = RegisterProperty<AlertAndEventAction>(c => c.AfterAction);
        /// <summary>
        /// 解除动作
        /// 报警解除时的动作
        /// </summary>
        public AlertAndEventAction AfterAction
        {
            get { return GetProperty(AfterActionProperty); }
            set { SetProperty(AfterActionProperty, value); }
        }

        private static readonly PropertyInfo<AlertAndEventAction> RestoreActionProperty = RegisterProperty<AlertAndEventAction>(c => c.RestoreAction);
        /// <summary>
        /// 恢复动作
        /// 报警解除并复位时的动作
        /// </summary>
        public AlertAndEventAction RestoreAction
        {
            get { return GetProperty(RestoreActionProperty); }
            set { SetProperty(RestoreActionProperty, value); }
        }

        /// <summary>
        /// 报警条件
        /// </summary>
        public static readonly PropertyInfo<GraphicsVisibilityConditionCollection> TriggerConditionCollectionProperty = RegisterProperty<GraphicsVisibilityConditionCollection>(c => c.TriggerConditionCollection,RelationshipTypes.Child);
        
        /// <summary>
        /// 报警条件
        /// </summary>
        public GraphicsVisibilityConditionCollection TriggerConditionCollection
        {
            // Registered with RelationshipTypes.Child, so edits inside the collection reach
            // OnChildChanged. The private setter is used only by Child_Create and Child_Fetch, and
            // the rule for this property requires at least one condition.
            get { return GetProperty(TriggerConditionCollectionProperty); }
            private set { SetProperty(TriggerConditionCollectionProperty, value); }
        }
        private static readonly PropertyInfo<bool> UseBackgroundProperty = RegisterProperty<bool>(c => c.UseBackground);
        /// <summary>
        /// 报警消息框背景色
        /// </summary>
        public bool UseBackground
        {
            get { return GetProperty(UseBackgroundProperty); }
            set { SetProperty(UseBackgroundProperty, value); }
        }

        private static readonly PropertyInfo<string> BackgroundColorProperty = RegisterProperty<string>(c => c.BackgroundColor);
        /// <summary>
        /// 报警消息框背景色
        /// </summary>
        public string BackgroundColor
        {
            // Child_Create defaults the color to White, and DTOs below Version 1 are forced to
            // White; UseBackground is forced to false for DTOs below Version 2.
            get { return GetProperty(BackgroundColorProperty); }
            set { SetProperty(BackgroundColorProperty, value); }
        }

        private static readonly PropertyInfo<bool> IsLoopProperty = RegisterProperty<bool>(c => c.IsLoop);
        /// <summary>
        /// 循环显示条目
        /// </summary>
        public bool IsLoop
        {
            // IsLoop starts false on create and is forced to false for DTOs below Version 4.
            get { return GetProperty(IsLoopProperty); }
            set { SetProperty(IsLoopProperty, value); }
        }

        /// <summary>
        /// 选择状态
        /// </summary>
        public static readonly PropertyInfo<bool> IsCheckedProperty = RegisterProperty<bool>(c => c.IsChecked);
        /// <summary>
        /// 选择状态
        /// </summary>
        public bool IsChecked
        {
            get { return GetProperty(IsCheckedProperty); }
            set { SetProperty(IsCheckedProperty, value); }
        }

        /// <summary>
        /// 语言无关
        /// </summary>
        public static readonly PropertyInfo<bool> IsLanguageIndependentProperty = RegisterProperty<bool>(c => c.IsLanguageIndependent);
        /// <summary>
        /// 语言无关
        /// </summary>
        public bool IsLanguageIndependent
        {
            // Forced to false for DTOs below Version 5; no rule in this class reads it.
            get { return GetProperty(IsLanguageIndependentProperty); }
            set { SetProperty(IsLanguageIndependentProperty, value); }
        }

        /// <summary>
        /// 字符库表名
        /// </summary>
        public static readonly PropertyInfo<string> SelectedStringTableNameProperty = RegisterProperty<string>(c => c.SelectedStringTableName);
        /// <summary>
        /// 字符库表名
        /// </summary>
        public string SelectedStringTableName
        {
            get
            {
                // A change here reruns the StringIdType rule, and Save writes this name only while
                // UsingType is StringTable.
                return GetProperty(SelectedStringTableNameProperty);
            }
            set
            {
                SetProperty(SelectedStringTableNameProperty, value);
            }
        }

        /// <summary>
        /// 字符串表ID类型
        /// </summary>
        public static readonly PropertyInfo<VariableType> StringIdTypeProperty = RegisterProperty<VariableType>(c => c.StringIdType);
        /// <summary>
        /// 字符串表ID类型
        /// </summary>
        public VariableType StringIdType
        {
            get
            {
                // The StringIdType rule carries every string-table check: with Variable the
                // address must name a device, and with Constant SelectedStringId must not be -1.
                return GetProperty(StringIdTypeProperty);
            }
            set
            {
                SetProperty(StringIdTypeProperty, value);
            }
        }

        /// <summary>
        /// 选择的字符ID
        /// </summary>
        public static readonly PropertyInfo<int> SelectedStringIdProperty = RegisterProperty<int>(c => c.SelectedStringId);
        /// <summary>
        /// 选择的字符ID
        /// </summary>
        public int SelectedStringId
        {
            get
            {
                // The Constant check treats -1 as no string chosen; Save writes this ID only for
                // StringTable with a Constant ID type, and a change reruns the StringIdType rule.
                return GetProperty(SelectedStringIdProperty);
            }
            set
            {
                SetProperty(SelectedStringIdProperty, value);
            }
        }

        /// <summary>
        /// 选择的字符ID地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> SelectedStringIdAddressProperty = RegisterProperty<AddressInfo>(c => c.SelectedStringIdAddress);
        /// <summary>
        /// 选择的字符ID地址
        /// </summary>
        public AddressInfo SelectedStringIdAddress
        {
            get
            {
                // Always non-null after Child_Create or Child_Fetch, with DataTypeIsVisible turned
                // off in both; a change inside it reruns the StringIdType rule through
                // OnChildChanged.
                return GetProperty(SelectedStringIdAddressProperty);
            }
            set
            {
                SetProperty(SelectedStringIdAddressProperty, value);
            }
        }

        /// <summary>
        /// 需要使用的字符库表名
        /// </summary>
        public static readonly PropertyInfo<string> SelectedTableNameProperty = RegisterProperty<string>(c => c.SelectedTableName);
        /// <summary>
        /// 需要使用的字符库表名
        /// </summary>
        public string SelectedTableName
        {
            get
            {
                // Starts as an empty string. Fetch always copies it, but Save writes it only under
                // StringTable.
                return GetProperty(SelectedTableNameProperty);
            }
            set
            {
                SetProperty(SelectedTableNameProperty, value);
            }
        }

        /// <summary>
        /// 条件类型
        /// </summary>
        public static readonly PropertyInfo<StateConditionType> ConditionTypeProperty = RegisterProperty<StateConditionType>(c => c.ConditionType);
        /// <summary>
        /// 条件类型
        /// </summary>
        public StateConditionType ConditionType
        {
            get
            {
                // Starts as Range on create and is stored in the DTO under StateConditionTypeDto.
                return GetProperty(ConditionTypeProperty);
            }
            set
            {
                SetProperty(ConditionTypeProperty, value);
            }
        }

        /// <summary>
        /// 报警位
        /// </summary>
        public static readonly PropertyInfo<int> BitOffsetProperty = RegisterProperty<int>(c => c.BitOffset);
        /// <summary>
        /// 报警位
        /// </summary>
        public int BitOffset
        {
            get
            {
                // BitOffset has no default or rule here and passes straight through Fetch and
                // Save.
                return GetProperty(BitOffsetProperty);
            }
            set
            {
                SetProperty(BitOffsetProperty, value);
            }
        }

        /// <summary>
        /// 报警条件值等于报警内存位值
        /// </summary>
        public static readonly PropertyInfo<bool> IsNegativeLogicProperty = RegisterProperty<bool>(c => c.IsNegativeLogic);
        /// <summary>
        /// 报警条件值等于报警内存位值
        /// </summary>
        public bool IsNegativeLogic
        {
            get
            {
                // Like BitOffset, this flag has no default or rule here and is copied as is in
                // both directions.
                return GetProperty(IsNegativeLogicProperty);
            }
            set
            {
                SetProperty(IsNegativeLogicProperty, value);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The private constructor leaves construction to the data portal, so instances come only
        /// from CreateAsChild or FetchAsChild.
        /// </summary>
        private AlertAndEventItem() { }

        /// <summary>
        /// Create AlertAndEventItem as Child
        /// </summary>
        public static AlertAndEventItem CreateAsChild(int groupSerialId, bool createAction = true,bool isSelectRange = false)
        {
            // The data portal routes the three arguments to the Child_Create overload whose
            // parameters match them.
            return DataPortal.CreateChild<AlertAndEventItem>(groupSerialId, createAction,isSelectRange);
        }

        
        [Obfuscation, UsedImplicitly]
        private void Child_Create(int groupSerialId, bool createAction, bool isSelectRange)
        {
            // Bypassing property checks keeps each assignment below from running business rules
            // and raising change notices one at a time while the defaults are only partly set.
            using (BypassPropertyChecks)
            {
                Id = Guid.NewGuid();
                GroupSerialId = groupSerialId > 0 ? groupSerialId : 1;
                LableTextCollection = FenviDor.HMI.LableTextCollection.CreateAsChild();
                LanguageSN = 1;
                Duration = 10;
                // With createAction false all three actions stay null; the IAlertAndEventItemModel
                // members then return null and Save skips those slots.
                BeforeAction = createAction ? AlertAndEventAction.CreateAsChild() : null;
                AfterAction = createAction ? AlertAndEventAction.CreateAsChild() : null;
                RestoreAction = createAction? AlertAndEventAction.CreateAsChild() : null;
                TriggerConditionCollection = GraphicsVisibilityConditionCollection.CreateAsChild();
                BackgroundColor = "White";
                IsLoop = false;
                UrgencyLevelType = UrgencyLevelType.LOW_LEVEL;
                UsingType = TextUsingType.Tag;
                StringIdType = VariableType.Constant;
                // The address is always created here, even though it matters only for a
                // StringTable item with a Variable ID type, so later code can use it without a
                // null check.
                SelectedStringIdAddress = AddressInfo.CreateAsChild();
                SelectedStringIdAddress.DataTypeIsVisible = false;
                SelectedTableName = "";
                ConditionType = StateConditionType.Range;
            }

            // Called after the bypass block closes, so the base creation step sees the item with
            // every default already in place.
            base.Child_Create();
        }

        #endregion

        #region ValidationRules
        /// <summary>
        /// Each Lambda is bound to one property but reads others as well, and PropertyHasChanged,
        /// OnChildChanged and the reference callbacks rerun the bound property's rule when those
        /// inputs change.
        /// </summary>
        protected override void AddBusinessRules ()
		{
			base.AddBusinessRules ();

            BusinessRules.AddRule(new Lambda(AudioFileIdProperty ,t => 
            {
                var item = t.Target as AlertAndEventItem;

                // With IsSong off the audio rule reports nothing, whatever AudioFileId holds.
                if (!item.IsSong)
                {
                    return;
                }
                if(item.IsSong)
                {
                    if(item.AudioFileId == Guid.Empty)
                    {
                        // This error is added without naming a property, so it attaches to the
                        // rule's primary property, AudioFileId.
                        t.AddErrorResult(AlertAndEventItemChecker.AudioCannotBeEmpty);
                    }
                    else
                    {
                        // Without a ProjectContext the existence lookup is skipped, so only the
                        // empty-ID check applies until the item is referenced into a project.
                        if(item.ProjectContext != null)
                        {
                            IReadonlyAudioService  audioService = item.ProjectContext.Services.AudioService;

                            if(!audioService.Exists(item.AudioFileId))
                            {
                                t.AddErrorResult(AudioFileIdProperty, AlertAndEventItemChecker.AudioNotExsit);
                            }
                        }
                    }
                }
            }));

            BusinessRules.AddRule(new Lambda(TextItemIDProperty, t =>
            {
                var item = t.Target as AlertAndEventItem;

                // The whole check applies only to TextLib; under Tag or StringTable any
                // TextItemID, including an empty one, passes.
                if (item.UsingType == TextUsingType.TextLib)
                {
                    if (item.TextItemID.IsEmpty())
                    {
                        t.AddErrorResult(TextItemIDProperty, AlertAndEventItemChecker.TextItemCannotBeEmpty);
                    }
                    else
                    {
                        if (item.ProjectContext != null)
                        {
                            if (!item.ProjectContext.Services.TextLibService.TextItemExists(item.TextItemID))
                            {
                                t.AddErrorResult(TextItemIDProperty, AlertAndEventItemChecker.TextItemNotExsit);
                            }
                        }
                    }
                }

            }));
            BusinessRules.AddRule(new Lambda(UsingTypeProperty, t =>
            {
                var item = t.Target as AlertAndEventItem;

                if (item.UsingType == TextUsingType.Tag)
                {
                    // The null-conditional makes a missing entry for LanguageSN count the same as
                    // an empty value, e.g. labels keyed only 1 with LanguageSN 2 produce the
                    // error.
                    if (string.IsNullOrEmpty(item.LableTextCollection.GetItemByKey(item.LanguageSN)?.Value))
                    {
                        t.AddErrorResult(UsingTypeProperty, StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchWordFuncInfo.AddASCIIConstantNull}"));
                    }
                }
            }));
            BusinessRules.AddRule(new Lambda(TriggerConditionCollectionProperty, t =>
            {
                // An empty trigger list is an error, so an item must have at least one condition
                // to be valid.
                if ((t.Target as AlertAndEventItem).TriggerConditionCollection.Count==0)
                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TriggerAndBreak.ConditionOne}"));
            }));
            BusinessRules.AddRule(new Lambda(StringIdTypeProperty, t =>
            {
                AlertAndEventItem item = t.Target as AlertAndEventItem;
                // Both string-table checks run only under StringTable, and StringIdType decides
                // which of the two applies.
                if (item.UsingType==TextUsingType.StringTable)
                {
                    if(item.StringIdType==VariableType.Variable)
                    {

                        // An address whose DeviceId is the empty Guid counts as unset, the same as
                        // a null address.
                        if (item.SelectedStringIdAddress == null || item.SelectedStringIdAddress.DeviceId==Guid.Empty)
                        {
                            t.AddErrorResult(StringIdTypeProperty, StringParser.Parse("${res:FenviDor.Models.HMI.AddressInfoError}"));
                        }
                    }
                }
                if (item.UsingType == TextUsingType.StringTable)
                {
                    if (item.StringIdType == VariableType.Constant)
                    {

                        // Under Constant, an ID of -1 is the only value rejected; every other
                        // number passes.
                        if (item.SelectedStringId== -1)
                        {
                            t.AddErrorResult(StringIdTypeProperty, StringParser.Parse("${res:StringTable.ErrorMessage.StringIdNotExists}"));
                        }
                    }
                }
            }));		
		}
	

        /// <summary>
        /// 关联对象发生改变参照规则运行时回调的方法。
        /// </summary>
        /// <param name="e">The <see cref="Csla.Core.ChildChangedEventArgs" /> instance containing the event data.</param>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // The reference comparison finds which child raised the event, and each child is
            // mapped to the rule that reads it rather than to its own property.
            if (TriggerConditionCollection == e.ChildObject)
            {
                CheckRulesAndNotifyChanged(TriggerConditionCollectionProperty);
            }
            if (LableTextCollection == e.ChildObject)
            {
                CheckRulesAndNotifyChanged(UsingTypeProperty);
            }
            if(SelectedStringIdAddress==e.ChildObject)
            {
                CheckRulesAndNotifyChanged(StringIdTypeProperty);
            }

        }

        /// <summary>
        /// 属性发生改变参照规则运行时回调的方法。
        /// </summary>
        /// <param name="property">The property.</param>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            
            // Each changed input is routed to the rule that reads it: IsSong to the audio rule,
            // UsingType to the text-item and string-ID rules, LanguageSN to the Tag label rule.
            if(property.Equals(IsSongProperty))
            {
                CheckRulesAndNotifyChanged(AudioFileIdProperty);
            }
            else if(property.Equals(UsingTypeProperty))
            {
                CheckRulesAndNotifyChanged(TextItemIDProperty);
                CheckRulesAndNotifyChanged(StringIdTypeProperty);
            }
            else if(property.Equals(LanguageSNProperty))
            {
                CheckRulesAndNotifyChanged(UsingTypeProperty);
            }
            else if (property==SelectedStringTableNameProperty)
            {
                // A table name change reruns the StringIdType rule as well.
                CheckRulesAndNotifyChanged(StringIdTypeProperty);
            }
            else if(property.Equals(SelectedStringIdProperty))
            {
                CheckRulesAndNotifyChanged(StringIdTypeProperty);
            }
        }

        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);

            // ProjectContext is now available, so the rules that query the project's audio and
            // text services run again with it.
            BusinessRules.CheckRules(AudioFileIdProperty);
            BusinessRules.CheckRules(TextItemIDProperty);
            BusinessRules.CheckRules(StringIdTypeProperty);
            BusinessRules.CheckRules(SelectedStringIdAddressProperty);
        }

        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();

            // Rerunning after removal lets rules that skip project lookups when there is no
            // context drop errors those lookups produced.
            BusinessRules.CheckRules(AudioFileIdProperty);
            BusinessRules.CheckRules(TextItemIDProperty);
            BusinessRules.CheckRules(StringIdTypeProperty);
            BusinessRules.CheckRules(SelectedStringIdAddressProperty);

        }

        #endregion

        #region Reference Relations

        protected override void InitializeReferenceRelations (IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations (referenceRelations);
           
            // Each entry pairs a property holding a library reference with the property that, as
            // in IsPropertyEffective, decides whether it applies: TextItemID and StringIdType with
            // UsingType, AudioFileId with IsSong.
            referenceRelations.Add(new ReferenceRelationInfo(TextItemIDProperty, UsingTypeProperty, ReferenceTypes.TextLib));
            referenceRelations.Add(new ReferenceRelationInfo(AudioFileIdProperty, IsSongProperty, ReferenceTypes.AudioLib));
            referenceRelations.Add(new ReferenceRelationInfo(StringIdTypeProperty, UsingTypeProperty, ReferenceTypes.TextLib));
        }

        #endregion

        #region Property Effective
        /// <summary>
        /// Determines whether the property is effective.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns><c>true</c> if the property is effective; otherwise, <c>false</c>.</returns>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // For example, with UsingType Tag both TextItemID and StringIdType report false; any
            // property not listed here falls through to the base decision.
            if( property == TextItemIDProperty)
            {
                return UsingType == TextUsingType.TextLib;
            }
            if( property == AudioFileIdProperty)
            {
                return IsSong;
            }
            if(property == StringIdTypeProperty)
            {
                return UsingType == TextUsingType.StringTable;
            }

            return base.IsPropertyEffective(property);
        }
        #endregion

        #region ILocationDescriptor Impl
        string ILocationDescriptor.Location
        {
            // Returns the same localized resource string for every item as its location label.
            get { return StringParser.Parse("${res:条目明细}"); }
        }
        #endregion

        #region IModel Impl
        IEnumerable<IGraphicsConditionModel> IAlertAndEventItemModel.TriggerConditionCollection
        {
            // The explicit interface members hand out the child objects themselves under their
            // interface types; the action members may return null.
            get { return this.TriggerConditionCollection; }
        }

        IAlertAndEventActionModel IAlertAndEventItemModel.BeforeAction
        {
            get { return this.BeforeAction; }
        }

        IAlertAndEventActionModel IAlertAndEventItemModel.AfterAction
        {
            get { return this.AfterAction; }
        }

        IAlertAndEventActionModel IAlertAndEventItemModel.RestoreAction
        {
            get { return this.RestoreAction; }
        }
        #endregion

        #region Serialization

        public static AlertAndEventItem FetchAsChild(AlertAndEventItemDto alertAndEventItemDto)
        {
            // The data portal passes the DTO to Child_Fetch on a new instance built with the
            // private constructor.
            return DataPortal.FetchChild<AlertAndEventItem>(alertAndEventItemDto);
        }

        
        [Obfuscation, UsedImplicitly]
        private void Child_Fetch(AlertAndEventItemDto alertAndEventItemDto)
        {            
            // A null DTO is rejected before any upgrade step touches it.
            if (alertAndEventItemDto == null)
                throw new ArgumentNullException("alertAndEventItemDto");

            //老版本兼容
            if(alertAndEventItemDto.Version < 1)
            {
                // The upgrade steps are cumulative thresholds applied to the DTO itself before
                // copying: a Version 0 DTO passes through all seven, a Version 5 DTO only the Id
                // and UsingType steps, and Version 7 or higher none.
                alertAndEventItemDto.BackgroundColor = "White";
            }
            //老版本兼容
            if (alertAndEventItemDto.Version < 2)
            {
                alertAndEventItemDto.UseBackground = false;
            }
            //老版本兼容
            if (alertAndEventItemDto.Version < 3)
            {
                // UseValueReg is reset on the DTO but never copied into this object.
                alertAndEventItemDto.UseValueReg = false;
            }
            //老版本兼容
            if (alertAndEventItemDto.Version < 4)
            {
                alertAndEventItemDto.IsLoop = false;
            }
            //老版本兼容
            if (alertAndEventItemDto.Version < 5)
            {
                alertAndEventItemDto.IsLanguageIndependent = false;
            }
            //老版本兼容
            if (alertAndEventItemDto.Version < 6)
            {
                // The new Guid is written into the DTO first and reaches Id through the copy
                // further down.
                alertAndEventItemDto.Id = Guid.NewGuid();
            }
            //老版本兼容
            if (alertAndEventItemDto.Version < 7)
            {
                // UsingType comes from IsUseTextLib here: true gives TextLib and false gives Tag,
                // so this step never produces StringTable.
                alertAndEventItemDto.UsingType = alertAndEventItemDto.IsUseTextLib ? TextUsingTypeDto.TextLib : TextUsingTypeDto.Tag;
            }
            // Bypassing checks again keeps the copy from running rules against a partly loaded
            // item.
            using (BypassPropertyChecks)
            {
                SN = alertAndEventItemDto.SN;
                GroupSerialId = alertAndEventItemDto.GroupSerialId;
                UrgencyLevelType = alertAndEventItemDto.UrgencyLevelType.FromDto();
                UsingType = alertAndEventItemDto.UsingType.FromDto();
                TextItemID = alertAndEventItemDto.TextItemID;
                TextItemStatusID = alertAndEventItemDto.TextItemStatusID;
                // A null child DTO leaves the matching property at its unset value instead of
                // building an empty child; the three actions and the trigger list follow the same
                // pattern below.
                if (alertAndEventItemDto.LableTextCollection != null)
                {
                    LableTextCollection = FenviDor.HMI.LableTextCollection.FetchAsChild(alertAndEventItemDto.LableTextCollection);
                }
                LanguageSN = alertAndEventItemDto.LanguageSN;
                IsBuzzer = alertAndEventItemDto.IsBuzzer;
                Duration = alertAndEventItemDto.Duration;
                IsSustain = alertAndEventItemDto.IsSustain;
                IsSong = alertAndEventItemDto.IsSong;
                AudioFileId = alertAndEventItemDto.AudioFileId;
                SongPath = alertAndEventItemDto.SongPath;
                if (alertAndEventItemDto.BeforeAction != null)
                {
                    BeforeAction = AlertAndEventAction.FetchAsChild(alertAndEventItemDto.BeforeAction);
                }
                if (alertAndEventItemDto.AfterAction != null)
                {
                    AfterAction = AlertAndEventAction.FetchAsChild(alertAndEventItemDto.AfterAction);
                }
                if (alertAndEventItemDto.RestoreAction != null)
                {
                    RestoreAction = AlertAndEventAction.FetchAsChild(alertAndEventItemDto.RestoreAction);
                }                
                if (alertAndEventItemDto.TriggerConditionCollection != null)
                {
                    TriggerConditionCollection = GraphicsVisibilityConditionCollection.FetchAsChild(alertAndEventItemDto.TriggerConditionCollection);
                }
                BackgroundColor = alertAndEventItemDto.BackgroundColor;
                UseBackground = alertAndEventItemDto.UseBackground;
                IsLoop = alertAndEventItemDto.IsLoop;
                IsLanguageIndependent = alertAndEventItemDto.IsLanguageIndependent;
                // Id is copied only after the Version 6 step, so DTOs below it yield the Guid
                // generated above.
                Id = alertAndEventItemDto.Id;
                SelectedStringTableName= alertAndEventItemDto.SelectedStringTableName;
                StringIdType= alertAndEventItemDto.StringIdType.FromDto();
                SelectedStringId = alertAndEventItemDto.SelectedStringId;
                // Unlike the other children, a missing address is replaced by a fresh one, so
                // SelectedStringIdAddress is never null after a fetch.
                if(alertAndEventItemDto.SelectedStringIdAddress==null)
                {
                    SelectedStringIdAddress = AddressInfo.CreateAsChild();
                }
                else
                {
                    SelectedStringIdAddress = AddressInfo.FetchAsChild(alertAndEventItemDto.SelectedStringIdAddress);
                }
                // Applied after either branch so fetched addresses match created ones in hiding
                // the data type.
                SelectedStringIdAddress.DataTypeIsVisible = false;
                SelectedTableName = alertAndEventItemDto.SelectedTableName;
                ConditionType = alertAndEventItemDto.StateConditionTypeDto.FromDto();
                BitOffset = alertAndEventItemDto.BitOffset;
                IsNegativeLogic= alertAndEventItemDto.IsNegativeLogic;
            }
        }

        /// <summary>
        /// Fills the DTO passed in, reusing its existing child DTOs and creating new ones only
        /// where they are missing; a null DTO throws before anything is written.
        /// </summary>
        public void Save(AlertAndEventItemDto alertAndEventItemDto) 
        {
            if (alertAndEventItemDto == null)
                throw new ArgumentNullException("alertAndEventItemDto");

            alertAndEventItemDto.SN = SN;
            alertAndEventItemDto.GroupSerialId = GroupSerialId;
            alertAndEventItemDto.UrgencyLevelType = UrgencyLevelType.ToDto();
            alertAndEventItemDto.UsingType = UsingType.ToDto();
            alertAndEventItemDto.TextItemID = TextItemID;
            alertAndEventItemDto.TextItemStatusID = TextItemStatusID;
            if (LableTextCollection != null)
            {
                if (alertAndEventItemDto.LableTextCollection == null)
                {
                    // The list is sized from the current label count before the collection writes
                    // its entries into it.
                    alertAndEventItemDto.LableTextCollection = new System.Collections.Generic.List<LableTextInfoDto>(LableTextCollection.Count);
                }
                LableTextCollection.Save(alertAndEventItemDto.LableTextCollection);
            }
            alertAndEventItemDto.LanguageSN = LanguageSN;
            alertAndEventItemDto.IsBuzzer = IsBuzzer;
            alertAndEventItemDto.Duration = Duration;
            alertAndEventItemDto.IsSustain = IsSustain;
            alertAndEventItemDto.IsSong= IsSong;
            alertAndEventItemDto.AudioFileId = AudioFileId;
            alertAndEventItemDto.SongPath = SongPath;
            if (BeforeAction != null)
            {
                if (alertAndEventItemDto.BeforeAction == null)
                {
                    alertAndEventItemDto.BeforeAction = new AlertAndEventActionDto();
                }
                BeforeAction.Save(alertAndEventItemDto.BeforeAction);
            }
            if (AfterAction != null)
            {
                if (alertAndEventItemDto.AfterAction == null)
                {
                    alertAndEventItemDto.AfterAction = new AlertAndEventActionDto();
                }
                AfterAction.Save(alertAndEventItemDto.AfterAction);
            }
            if (RestoreAction != null)
            {
                if (alertAndEventItemDto.RestoreAction == null)
                {
                    alertAndEventItemDto.RestoreAction = new AlertAndEventActionDto();
                }
                RestoreAction.Save(alertAndEventItemDto.RestoreAction);
            }
            
            if (TriggerConditionCollection != null)
            {
                if (alertAndEventItemDto.TriggerConditionCollection == null)
                {
                    // The same pattern as the label list: the list is created only when absent and
                    // sized from the condition count before the collection saves into it.
                    alertAndEventItemDto.TriggerConditionCollection = new System.Collections.Generic.List<GraphicsVisibilityConditionInfoDto>(TriggerConditionCollection.Count);
                }
                TriggerConditionCollection.Save(alertAndEventItemDto.TriggerConditionCollection);
            }
            alertAndEventItemDto.BackgroundColor = BackgroundColor;
            alertAndEventItemDto.UseBackground = UseBackground;
            alertAndEventItemDto.IsLoop = IsLoop;
            alertAndEventItemDto.IsLanguageIndependent = IsLanguageIndependent;
            alertAndEventItemDto.Id = Id;
            // Stamping Version 8 means a later Fetch skips every upgrade step, since all of them
            // apply only below Version 7.
            alertAndEventItemDto.Version = 8;
            // String-table fields are written only under StringTable, and otherwise the DTO keeps
            // whatever values it already held for them. Within that branch Constant writes only
            // SelectedStringId and Variable writes only the address.
            if(UsingType==TextUsingType.StringTable)
            {
                alertAndEventItemDto.SelectedStringTableName= SelectedStringTableName;
                alertAndEventItemDto.StringIdType=StringIdType.ToDto();
                if (StringIdType== VariableType.Constant)
                {
                    alertAndEventItemDto.SelectedStringId= SelectedStringId;
                }
                else
                {
                    if(alertAndEventItemDto.SelectedStringIdAddress == null)
                    {
                        alertAndEventItemDto.SelectedStringIdAddress = new AddressInfoDto();
                    }
                    SelectedStringIdAddress.Save(alertAndEventItemDto.SelectedStringIdAddress);
                }
                alertAndEventItemDto.SelectedTableName = SelectedTableName;
            }
            // The condition type, bit offset and negative-logic flag are written for every item,
            // regardless of UsingType.
            alertAndEventItemDto.StateConditionTypeDto = ConditionType.ToDto();
            alertAndEventItemDto.BitOffset = BitOffset;
            alertAndEventItemDto.IsNegativeLogic = IsNegativeLogic;
        }

        #endregion
    }
}
