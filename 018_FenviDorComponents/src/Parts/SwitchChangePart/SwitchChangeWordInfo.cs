/*
 * Holds the settings of one word-type action for a value-switch control as a CSLA child business
 * object: scalar options such as action type, state count, language, text source and error
 * reporting, plus child objects for the state list, animation, error address, font and tag
 * positions. New instances come from CreateAsChild, which fills defaults in Child_Create. Stored
 * ones come from FetchAsChild, which copies a DTO in Child_Fetch, and Save writes the same fields
 * back into a DTO. Creation, fetch and deserialization all end in Init, which subscribes to the
 * error address so edits inside it re-run this object's rules. Validation ties the error address
 * to IsErrorNotice, and ties the text library id to the text source and to whether the object is
 * referenced in a project.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Core;
using FenviDor.Components.Rules;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart.Word;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using FenviDor.Components.Parts.SwitchPart;
using ICSharpCode.Core;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components;
using Torvoto.Obdetor.Commons;
using FenviDor.Hmi.Address;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    /// <summary>
    /// 值切换控件的值动作信息Model。
    /// </summary>
    [Serializable]
    public class SwitchChangeWordInfo : XmlModelBase<SwitchChangeWordInfo>, IObservableSwitchChangeTextModel, ISwitchChangeTextModel, ILanguageDependentSetting, ISwitchChangeWordModel
    {
        #region public properties

// ReSharper disable InconsistentNaming
        #region IsLanguageIndependent

        /// <summary>
        /// 存储<see cref="IsLanguageIndependent"/>的<see cref="PropertyInfo{T}"/>。
        /// </summary>
        public static readonly PropertyInfo<bool> IsLanguageIndependentProperty =
            RegisterProperty<bool>(
                c => c.IsLanguageIndependent);

        /// <summary>
        /// 获取或设置 显示语言状态是否不受当前工程的当前语言状态影响。
        /// </summary>
        /// <value>如果显示语言状态不受当前工程的当前语言状态影响，则为true，否则为false。</value>
        /// <exception cref="ValidationException"><see cref="IsLanguageIndependentProperty"/>不允许的值。</exception>
        public bool IsLanguageIndependent
        {
            // Like every property here, reads and writes go through the registered PropertyInfo.
            // In CSLA, SetProperty raises a change notification and runs the rules registered for
            // that property, except inside the BypassPropertyChecks blocks of Child_Create and
            // Child_Fetch.
            get { return GetProperty(IsLanguageIndependentProperty); }
            set { SetProperty(IsLanguageIndependentProperty, value); }
        }

        #endregion IsLanguageIndependent

        #region ActionType

        /// <summary>
        /// 存储<see cref="ActionType"/>的<see cref="PropertyInfo{T}"/>。
        /// </summary>
        public static readonly PropertyInfo<ActionType> ActionTypeProperty =
            RegisterProperty<ActionType>(
                c => c.ActionType);

        /// <summary>
        /// 获取或设置 操作类型。
        /// </summary>
        /// <value>操作类型。</value>
        /// <exception cref="ValidationException"><see cref="ActionTypeProperty"/>不允许的值。</exception>
        public ActionType ActionType
        {
            get { return GetProperty(ActionTypeProperty); }
            set { SetProperty(ActionTypeProperty, value); }
        }

        #endregion ActionType

        #region SwitchWordType

        /// <summary>
        /// 存储<see cref="SwitchWordType"/>的<see cref="PropertyInfo{T}"/>。
        /// </summary>
        public static readonly PropertyInfo<SwitchWordType> SwitchWordTypeProperty =
            RegisterProperty<SwitchWordType>(
                c => c.SwitchWordType);

        /// <summary>
        /// 获取或设置 切换标签。
        /// </summary>
        /// <value>切换标签。</value>
        /// <exception cref="ValidationException"><see cref="SwitchWordTypeProperty"/>不允许的值。</exception>
        public SwitchWordType SwitchWordType
        {
            get { return GetProperty(SwitchWordTypeProperty); }
            set { SetProperty(SwitchWordTypeProperty, value); }
        }

        #endregion SwitchWordType

        #region SwitchChangeTextSourceUsingType

        /// <summary>
        /// 存储<see cref="SwitchChangeTextSourceUsingType"/>的<see cref="PropertyInfo{T}"/>。
        /// </summary>
        public static readonly PropertyInfo<SwitchChangeTextSourceUsingType> SwitchChangeTextSourceUsingTypeProperty =
            RegisterProperty<SwitchChangeTextSourceUsingType>(
                c => c.SwitchChangeTextSourceUsingType);

        /// <summary>
        /// 获取或设置 文本来源。
        /// </summary>
        /// <value>文本来源。</value>
        /// <exception cref="ValidationException"><see cref="SwitchChangeTextSourceUsingTypeProperty"/>不允许的值。</exception>
        public SwitchChangeTextSourceUsingType SwitchChangeTextSourceUsingType
        {
            // Changing the text source re-runs the TextLibId rule through the Dependency added in
            // AddBusinessRules, because the library id is only checked while the source is
            // TextLib.
            get { return GetProperty(SwitchChangeTextSourceUsingTypeProperty); }
            set { SetProperty(SwitchChangeTextSourceUsingTypeProperty, value); }
        }

        #endregion SwitchChangeTextSourceUsingType

        #region IsNoCircle

        /// <summary>
        /// 存储<see cref="IsNoCircle"/>的<see cref="PropertyInfo{T}"/>。
        /// </summary>
        public static readonly PropertyInfo<bool> IsNoCircleProperty =
            RegisterProperty<bool>(
                c => c.IsNoCircle);

        /// <summary>
        /// 获取或设置 非循环运行
        /// </summary>
        /// <value>如果无循环则为true，否则为false。</value>
        /// <exception cref="ValidationException"><see cref="IsNoCircleProperty"/>不允许的值。</exception>
        public bool IsNoCircle
        {
            get { return GetProperty(IsNoCircleProperty); }
            set { SetProperty(IsNoCircleProperty, value); }
        }

        #endregion IsNoCircle

        #region States

        /// <summary>
        /// 存储<see cref="States"/>的<see cref="PropertyInfo{T}"/>。
        /// </summary>
        public static readonly PropertyInfo<int> StatesProperty =
            RegisterProperty<int>(
                c => c.States);

        /// <summary>
        /// 获取或设置 状态数
        /// </summary>
        /// <value>状态数</value>
        /// <exception cref="ValidationException"><see cref="StatesProperty"/>不允许的值。</exception>
        public int States
        {
            // Child_Create sets this to 2; AddBusinessRules registers no rule that bounds it, so
            // any int is stored as given.
            get { return GetProperty(StatesProperty); }
            set { SetProperty(StatesProperty,value); }
        }

        #endregion States

        #region Language

        /// <summary>
        /// 存储<see cref="Language"/>的<see cref="PropertyInfo{T}"/>。
        /// </summary>
        public static readonly PropertyInfo<int> LanguageProperty =
            RegisterProperty<int>(
                c => c.Language);

        /// <summary>
        /// 获取或设置 语言
        /// </summary>
        /// <value>语言</value>
        /// <exception cref="ValidationException"><see cref="LanguageProperty"/>不允许的值。</exception>
        public int Language
        {
            // Child_Create sets this plain int to 1. A LanguageIndependentRule is registered on
            // it, and a Dependency makes a change of IsLanguageIndependent re-run that rule.
            get { return GetProperty(LanguageProperty); }
            set { SetProperty(LanguageProperty,value); }
        }

        #endregion Language

        #region TextLibId

        /// <summary>
        /// 存储<see cref="TextLibId"/>的<see cref="PropertyInfo{T}"/>。
        /// </summary>
        public static readonly PropertyInfo<Guid> TextLibIdProperty =
            RegisterProperty<Guid>(
                c => c.TextLibId);

        /// <summary>
        /// 获取或设置 引用的文本库条目Id。
        /// </summary>
        /// <value>引用的文本库条目Id。</value>
        /// <exception cref="ValidationException"><see cref="TextLibIdProperty"/>不允许的值。</exception>
        public Guid TextLibId
        {
            // The TextLibId rule treats Guid.Empty as no entry selected and reports an error for
            // it, but only while the object is referenced and the text source is TextLib.
            get { return GetProperty(TextLibIdProperty); }
            set { SetProperty(TextLibIdProperty, value); }
        }

        #endregion TextLibId

        #region IsLableOverRun

        /// <summary>
        /// 存储<see cref="IsLableOverRun"/>的<see cref="PropertyInfo{T}"/>。
        /// </summary>
        public static readonly PropertyInfo<bool> IsLableOverRunProperty =
            RegisterProperty<bool>(
                c => c.IsLableOverRun);

        /// <summary>
        /// 文本超出容器长度自动换行
        /// </summary>
        /// <value>如果文本超出容器长度自动换行则为true，否则为false。</value>
        /// <exception cref="ValidationException"><see cref="IsLableOverRunProperty"/>不允许的值。</exception>
        public bool IsLableOverRun
        {
            get { return GetProperty(IsLableOverRunProperty); }
            set { SetProperty(IsLableOverRunProperty, value); }
        }

        #endregion IsLableOverRun

        #region SwitchChangeStateInfos

        /// <summary>
        /// 存储<see cref="SwitchChangeStateInfos"/>的<see cref="PropertyInfo{T}"/>。
        /// </summary>
        public static readonly PropertyInfo<SwitchChangeStateInfoCollection> SwitchChangeStateInfosProperty =
            RegisterProperty<SwitchChangeStateInfoCollection>(
                c => c.SwitchChangeStateInfos, RelationshipTypes.Child);

        /// <summary>
        /// 获取 值切换状态。
        /// </summary>
        /// <value>值切换状态。</value>
        public SwitchChangeStateInfoCollection SwitchChangeStateInfos
        {
            // The collection is assigned only in Child_Create or Child_Fetch, hence the private
            // setter, and it is registered as a Child relationship so CSLA treats it as part of
            // this object's graph. After Child_Fetch it stays unassigned when the DTO has no state
            // list, and Save then skips it.
            get { return GetProperty(SwitchChangeStateInfosProperty); }
            private set { SetProperty(SwitchChangeStateInfosProperty, value); }
        }

        /// <summary>
        /// The explicit ISwitchChangeTextModel members hand out the concrete child objects under
        /// narrower interface types, so interface consumers work without the concrete classes.
        /// </summary>
        IReadonlyGraphicsAnimation ISwitchChangeTextModel.GraphicsAnimation
        {
            get { return GraphicsAnimation; }
        }

        ITagVerticalPositionModel ISwitchChangeTextModel.TagVerticalPosition
        {
            get { return TagVerticalPosition; }
        }

        /// <summary>
        /// Returns the collection object itself, viewed as an enumerable of state models.
        /// </summary>
        IEnumerable<ISwitchChangeStateModel> ISwitchChangeTextModel.SwitchChangeStateInfos
        {
            get { return SwitchChangeStateInfos; }
        }

        /// <summary>
        /// Finds a state by its status id by delegating to the collection's GetItemById; what an
        /// unknown id yields is decided there.
        /// </summary>
        public ISwitchChangeStateModel GetItemById(int statusId)
        {
            return SwitchChangeStateInfos.GetItemById(statusId);
        }

        #endregion SwitchChangeStateInfos

        #region GraphicsAnimation

        /// <summary>
        /// 存储<see cref="GraphicsAnimation"/>的<see cref="PropertyInfo{T}"/>。
        /// </summary>
        public static readonly PropertyInfo<GraphicsAnimation> GraphicsAnimationProperty =
            RegisterProperty<GraphicsAnimation>(
                c => c.GraphicsAnimation, RelationshipTypes.Child);

        /// <summary>
        /// 获取 闪烁设置。
        /// </summary>
        /// <value>闪烁设置。</value>
        public GraphicsAnimation GraphicsAnimation
        {
            // The private setter confines replacement of the animation settings to Child_Create
            // and Child_Fetch; callers edit the existing instance.
            get { return GetProperty(GraphicsAnimationProperty); }
            private set { SetProperty(GraphicsAnimationProperty, value); }
        }

        #endregion GraphicsAnimation

        #region SwitchChangeIllegalInputType

        /// <summary>
        /// 存储<see cref="SwitchChangeIllegalInputType"/>的<see cref="PropertyInfo{T}"/>。
        /// </summary>
        public static readonly PropertyInfo<SwitchChangeIllegalInputType> SwitchChangeIllegalInputTypeProperty =
            RegisterProperty<SwitchChangeIllegalInputType>(
                c => c.SwitchChangeIllegalInputType);

        /// <summary>
        /// 获取或设置 当写入不存在的状态时操作。
        /// </summary>
        /// <value>当写入不存在的状态时操作。</value>
        /// <exception cref="ValidationException"><see cref="SwitchChangeIllegalInputTypeProperty"/>不允许的值。</exception>
        public SwitchChangeIllegalInputType SwitchChangeIllegalInputType
        {
            get { return GetProperty(SwitchChangeIllegalInputTypeProperty); }
            set { SetProperty(SwitchChangeIllegalInputTypeProperty, value); }
        }

        #endregion SwitchChangeIllegalInputType

        #region IsErrorNotice

        /// <summary>
        /// 存储<see cref="IsErrorNotice"/>的<see cref="PropertyInfo{T}"/>。
        /// </summary>
        public static readonly PropertyInfo<bool> IsErrorNoticeProperty =
            RegisterProperty<bool>(
                c => c.IsErrorNotice);

        /// <summary>
        /// 获取或设置 是否报错
        /// </summary>
        /// <value>如果报错则为true，否则为false。</value>
        /// <exception cref="ValidationException"><see cref="IsErrorNoticeProperty"/>不允许的值。</exception>
        public bool IsErrorNotice
        {
            // Toggling this re-runs the ErrorAddress rule through a Dependency. It also decides
            // whether IsPropertyEffective reports ErrorAddress as effective.
            get { return GetProperty(IsErrorNoticeProperty); }
            set { SetProperty(IsErrorNoticeProperty, value); }
        }

        #endregion IsErrorNotice

        #region ErrorAddress

        /// <summary>
        /// 存储<see cref="ErrorAddress"/>的<see cref="PropertyInfo{T}"/>。
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ErrorAddressProperty =
            RegisterProperty<AddressInfo>(
                c => c.ErrorAddress, RelationshipTypes.Child);

        /// <summary>
        /// 获取 报错偏移
        /// </summary>
        /// <value>报错偏移</value>
        public AddressInfo ErrorAddress
        {
            get { return GetProperty(ErrorAddressProperty); }
            private set { SetProperty(ErrorAddressProperty, value); }
        }

        /// <summary>
        /// Satisfies ISwitchChangeWordModel with the same AddressInfo instance, typed as
        /// IWritableAddress.
        /// </summary>
        IWritableAddress ISwitchChangeWordModel.ErrorAddress
        {
            get { return ErrorAddress; }
        }


        #endregion ErrorAddress

        #region FontInfo

        /// <summary>
        /// 存储<see cref="FontInfo"/>的<see cref="PropertyInfo{T}"/>。
        /// </summary>
        public static readonly PropertyInfo<FontInfo> FontInfoProperty =
            RegisterProperty<FontInfo>(
                c => c.FontInfo, RelationshipTypes.Child);

        /// <summary>
        /// 获取 字体。
        /// </summary>
        /// <value>字体。</value>
        public FontInfo FontInfo
        {
            // Always created in Child_Create; after a fetch it is assigned only when the DTO
            // carries font data.
            get { return GetProperty(FontInfoProperty); }
            private set { SetProperty(FontInfoProperty, value); }
        }

        #endregion FontInfo

        #region IsAllowSettingDifferentPosition

        /// <summary>
        /// 存储<see cref="IsAllowSettingDifferentPosition"/>的<see cref="PropertyInfo{T}"/>。
        /// </summary>
        public static readonly PropertyInfo<bool> IsAllowSettingDifferentPositionProperty =
            RegisterProperty<bool>(
                c => c.IsAllowSettingDifferentPosition);

        /// <summary>
        /// 获取或设置 是否允许设置不同的位置
        /// </summary>
        /// <value>如果允许设置不同的位置则为true，否则为false。</value>
        /// <exception cref="ValidationException"><see cref="IsAllowSettingDifferentPositionProperty"/>不允许的值。</exception>
        public bool IsAllowSettingDifferentPosition
        {
            get { return GetProperty(IsAllowSettingDifferentPositionProperty); }
            set { SetProperty(IsAllowSettingDifferentPositionProperty, value); }
        }

        #endregion IsAllowSettingDifferentPosition

        #region TagHorizontalPosition

        /// <summary>
        /// 存储<see cref="TagHorizontalPosition"/>的<see cref="PropertyInfo{T}"/>。
        /// </summary>
        public static readonly PropertyInfo<TagHorizontalPositionInfo> TagHorizontalPositionProperty =
            RegisterProperty<TagHorizontalPositionInfo>(
                c => c.TagHorizontalPosition, RelationshipTypes.Child);

        /// <summary>
        /// 获取 值切换标签水平方向位置。
        /// </summary>
        /// <value>值切换标签水平方向位置。</value>
        public TagHorizontalPositionInfo TagHorizontalPosition
        {
            get { return GetProperty(TagHorizontalPositionProperty); }
            private set { SetProperty(TagHorizontalPositionProperty, value); }
        }

        /// <summary>
        /// Exposes the horizontal position child through ISwitchChangeTextModel, in the same way as
        /// the vertical position above.
        /// </summary>
        ITagHorizontalPositionModel ISwitchChangeTextModel.TagHorizontalPosition
        {
            get { return TagHorizontalPosition; }
        }


        #endregion TagHorizontalPosition

        #region TagVerticalPosition

        /// <summary>
        /// 存储<see cref="TagVerticalPosition"/>的<see cref="PropertyInfo{T}"/>。
        /// </summary>
        public static readonly PropertyInfo<TagVerticalPositionInfo> TagVerticalPositionProperty =
            RegisterProperty<TagVerticalPositionInfo>(
                c => c.TagVerticalPosition, RelationshipTypes.Child);

        /// <summary>
        /// 获取 值切换标签垂直方向位置。
        /// </summary>
        /// <value>值切换标签垂直方向位置。</value>
        public TagVerticalPositionInfo TagVerticalPosition
        {
            get { return GetProperty(TagVerticalPositionProperty); }
            private set { SetProperty(TagVerticalPositionProperty, value); }
        }

        #endregion TagVerticalPosition
// ReSharper restore InconsistentNaming

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SwitchChangeWordInfo" /> class from being prevented.
        /// </summary>
        private SwitchChangeWordInfo()
        {
        }

        #endregion Constructors

        #region Factory Methods

        /// <summary>
        /// 从工厂创建一个<see cref="SwitchChangeWordInfo" />。
        /// </summary>
        /// <returns><see cref="SwitchChangeWordInfo" />对象，该对象拥有新创建的标识。</returns>
        public static SwitchChangeWordInfo CreateAsChild()
        {
            // Uses the CSLA data portal's child path, which builds the object through the private
            // constructor and then calls Child_Create. Because the constructor is private, callers
            // must use this factory or FetchAsChild.
            return DataPortal.CreateChild<SwitchChangeWordInfo>();
        }

        #endregion Factory Methods

        #region Data Access

        #region Create

        /// <summary>
        /// 创建一个新的<see cref="SwitchChangeWordInfo" />对象。
        /// </summary>
        protected override void Child_Create()
        {
            // Defaults are assigned with property checks bypassed, so no rule runs and no change
            // notification is raised while the object is half built. Rules are checked once
            // afterwards by base.Child_Create.
            using (BypassPropertyChecks)
            {
                // A new word info takes its text from the text library, has two states and
                // language 1, and wraps labels. TextLibId stays Guid.Empty until an entry is
                // chosen.
                SwitchChangeTextSourceUsingType = SwitchChangeTextSourceUsingType.TextLib;
                States = 2;
                Language = 1;
                IsLableOverRun = true;
            
                // Every child object is created here, so Init and Save find them all assigned on a
                // newly created instance.
                SwitchChangeStateInfos = SwitchChangeStateInfoCollection.CreateAsChild();
                GraphicsAnimation = GraphicsAnimation.CreateAsChild();
                ErrorAddress = AddressInfo.CreateAsChild();
                // The error address starts as a bit address; Child_Fetch applies the same default
                // when the DTO has no address.
                ErrorAddress.AddressType = AddressType.Bit;
                FontInfo = FontInfo.CreateAsChild();
                TagHorizontalPosition = TagHorizontalPositionInfo.CreateAsChild();
                TagVerticalPosition = TagVerticalPositionInfo.CreateAsChild();
                // Init must run after ErrorAddress is assigned, because it subscribes to that
                // instance's PropertyChanged event.
                Init();
            }
            // In CSLA the base Child_Create checks all business rules, so validation reflects the
            // defaults set above. For example, the ErrorAddress rule adds nothing, because
            // IsErrorNotice is still false.
            base.Child_Create();
        }

        /// <summary>
        /// 加载对象后调用。
        /// </summary>
        protected override void OnFetched()
        {
            // Child_Fetch calls this after copying the DTO, so the error address listener is
            // attached to the fetched or newly created address.
            base.OnFetched();
            Init();
        }

        protected override void OnDeserialized(StreamingContext context)
        {
            // Deserialization goes through neither Child_Create nor Child_Fetch, so Init is called
            // here to hook the error address of the restored object.
            base.OnDeserialized(context);
            Init();
        }

        protected override void OnReferenced(IHmiProject projectContext)
        {
            // The TextLibId rule returns early while the object is not referenced. Entering a
            // project therefore re-runs it, and it can now check the id against the project's text
            // library.
            base.OnReferenced(projectContext);
            BusinessRules.CheckRules(TextLibIdProperty);
        }

        protected override void OnUnReferenced()
        {
            // Leaving the project re-runs the same rule, which now returns early without a result,
            // so any earlier text library error no longer applies.
            base.OnUnReferenced();
            BusinessRules.CheckRules(TextLibIdProperty);
        }

        private void Init()
        {
            // Connects edits made inside the error address object to this object's validation.
            ErrorAddress.PropertyChanged += ErrorAddress_PropertyChanged;
        }

        private void ErrorAddress_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change inside the address, such as its type or abbreviation, is passed
            // on as a change of ErrorAddressProperty. The ErrorAddress rule, which reads IsValid
            // and Abbreviation, can then be evaluated against the new values.
            CheckRulesAndNotifyChanged(ErrorAddressProperty);
        }

        /// <summary>
        /// Public entry that re-runs every rule on this object, for callers that change data the
        /// rules read without going through a setter here.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        /// <summary>
        /// Each Dependency makes a change of its first property re-run the rules of its second.
        /// IsErrorNotice re-runs the error address check, the text source re-runs the library id
        /// check, and IsLanguageIndependent re-runs the language rule.
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new Dependency(IsErrorNoticeProperty, ErrorAddressProperty));
            AddErrorAddressRule();
            BusinessRules.AddRule(new Dependency(SwitchChangeTextSourceUsingTypeProperty, TextLibIdProperty));
            AddTextLibRule();
            BusinessRules.AddRule(new LanguageIndependentRule(LanguageProperty, IsLanguageIndependentProperty));
            BusinessRules.AddRule(new Dependency(IsLanguageIndependentProperty,LanguageProperty));
        }

        private void AddErrorAddressRule()
        {
            // This rule applies only when IsErrorNotice is true. An invalid address then gives one
            // error and stops; a valid address with a null or empty abbreviation gives another.
            // With IsErrorNotice false, no result is added, whatever the address holds.
            var rule = new Lambda(ErrorAddressProperty, t =>
                                                            {
                                                                var info = t.Target as SwitchChangeWordInfo;
                                                                // A target of any other type adds no result instead
                                                                // of failing.
                                                                if(info==null)
                                                                {
                                                                    return;
                                                                }
                                                                if(info.IsErrorNotice)
                                                                {
                                                                    if(!info.ErrorAddress.IsValid)
                                                                    {
                                                                        t.AddErrorResult(StringParser.Parse(
                                                                            "${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Error}"
                                                                            ));
                                                                        return;
                                                                    }
                                                                    if(string.IsNullOrEmpty(info.ErrorAddress.Abbreviation))
                                                                    {
                                                                        t.AddErrorResult(StringParser.Parse(
                                                                            "${res:FenviDor.Components.Parts.MovePart.MovePartNormal.Null}"
                                                                            ));
                                                                    }
                                                                }
                                                            });
            BusinessRules.AddRule(rule);
        }

        private void AddTextLibRule()
        {
            // Checks run in order. A non-referenced object, or a text source other than TextLib,
            // skips the check. Guid.Empty yields a missing-selection error. Otherwise, when a
            // project context exists, an id the project's text library service does not know
            // yields a not-found error.
            var rule = new Lambda(TextLibIdProperty, t =>
                                                         {
                                                             var info = t.Target as SwitchChangeWordInfo;
                                                             if (info == null)
                                                             {
                                                                 // Unlike the error address rule, a target of another
                                                                 // type throws here instead of returning quietly.
                                                                 throw new ArgumentNullException("info");
                                                             }
                                                             if(!info.IsReferenced)
                                                             {
                                                                 return;
                                                             }
                                                             if (info.SwitchChangeTextSourceUsingType !=
                                                                 SwitchChangeTextSourceUsingType.TextLib)
                                                             {
                                                                 return;
                                                             }
                                                             if(info.TextLibId==Guid.Empty)
                                                             {
                                                                 t.AddErrorResult(StringParser.Parse("${res:请选择一个文本条目！}"));
                                                                 return;                                                                     
                                                             }
                                                             // Without a project context the existence check is
                                                             // skipped. For example, a referenced object with
                                                             // TextLib source, a non-empty id and a null
                                                             // ProjectContext gets no error.
                                                             if (info.ProjectContext != null &&
                                                                 !info.ProjectContext.Services.TextLibService.
                                                                      TextItemExists(info.TextLibId))
                                                             {
                                                                 t.AddErrorResult(TextLibIdProperty,
                                                                                  StringParser.Parse("${res:引用的文本库条目不存在。}"));
                                                             }
                                                         });
            BusinessRules.AddRule(rule);
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Registers the library id as a text library reference paired with the text source
            // property, and the error address as an address reference paired with IsErrorNotice.
            // These are the same pairs that IsPropertyEffective tests.
            referenceRelations.Add(new ReferenceRelationInfo(TextLibIdProperty,
                                                             SwitchChangeTextSourceUsingTypeProperty,
                                                             ReferenceTypes.TextLib));
            referenceRelations.Add(new ReferenceRelationInfo(ErrorAddressProperty,IsErrorNoticeProperty,ReferenceTypes.Address));

        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // Reports whether a property currently matters: TextLibId only while the source is
            // TextLib, ErrorAddress only while IsErrorNotice is true. Any other property falls
            // back to the base answer. For example, with a non-TextLib source, TextLibId counts as
            // not effective even when it holds an id.
            if (property == TextLibIdProperty)
            {
                return SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.TextLib;
            }
            if (ErrorAddressProperty == property)
            {
                return IsErrorNotice;
            }
            return base.IsPropertyEffective(property);
        }
        #endregion Create

        #region Fetch

        /// <summary>
        /// 加载<see cref="SwitchChangeWordInfo" />对象。
        /// </summary>
        public static SwitchChangeWordInfo FetchAsChild(SwitchChangeWordInfoDto switchChangeWordInfoDto)
        {            
            // Uses the data portal's child fetch, which invokes the private Child_Fetch with this
            // DTO.
            return DataPortal.FetchChild<SwitchChangeWordInfo>(switchChangeWordInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(SwitchChangeWordInfoDto switchChangeWordInfoDto)
        {
            // A null DTO throws before any field is copied.
            if(switchChangeWordInfoDto==null)
            {
                throw new ArgumentNullException("switchChangeWordInfoDto");
            }
            // Fields are copied with checks bypassed, so no rule or notification fires per field,
            // and the order of assignments does not affect validation.
            using (BypassPropertyChecks)
            {
                 // Enum values arrive in DTO form and are converted with FromDto; Save uses ToDto
                 // for the reverse.
                 ActionType = switchChangeWordInfoDto.ActionType.FromDto();
                 SwitchWordType = switchChangeWordInfoDto.SwitchWordType.FromDto();
                 SwitchChangeTextSourceUsingType = switchChangeWordInfoDto.SwitchChangeTextSourceUsingType.FromDto();
                 IsNoCircle = switchChangeWordInfoDto.IsNoCircle;
                 States = switchChangeWordInfoDto.States;
                 Language = switchChangeWordInfoDto.Language;
                 TextLibId = switchChangeWordInfoDto.TextLibId;
                 IsLableOverRun = switchChangeWordInfoDto.IsLableOverRun;
                // Child objects are fetched only when the DTO carries them. A missing part leaves
                // that property unassigned, except ErrorAddress, which always receives an
                // instance.
                if (switchChangeWordInfoDto.SwitchChangeStateInfos != null)
                {
                    SwitchChangeStateInfos = SwitchChangeStateInfoCollection.FetchAsChild(switchChangeWordInfoDto.SwitchChangeStateInfos);
                }
                if (switchChangeWordInfoDto.GraphicsAnimation != null)
                {
                    GraphicsAnimation = GraphicsAnimation.FetchAsChild(switchChangeWordInfoDto.GraphicsAnimation);
                }
                 SwitchChangeIllegalInputType = switchChangeWordInfoDto.SwitchChangeIllegalInputType.FromDto();
                 IsErrorNotice = switchChangeWordInfoDto.IsErrorNotice;
                if (switchChangeWordInfoDto.ErrorAddress != null)
                {
                    ErrorAddress = AddressInfo.FetchAsChild(switchChangeWordInfoDto.ErrorAddress);
                }
                else
                {
                    // A DTO without an error address still gets a fresh bit address, because Init,
                    // called from OnFetched, subscribes to ErrorAddress and would throw on null.
                    ErrorAddress = AddressInfo.CreateAsChild();
                    ErrorAddress.AddressType = AddressType.Bit;
                }
                if (switchChangeWordInfoDto.FontInfo != null)
                {
                    FontInfo = FontInfo.FetchAsChild(switchChangeWordInfoDto.FontInfo);
                }
                 IsAllowSettingDifferentPosition = switchChangeWordInfoDto.IsAllowSettingDifferentPosition;
                if (switchChangeWordInfoDto.TagHorizontalPosition != null)
                {
                    TagHorizontalPosition = TagHorizontalPositionInfo.FetchAsChild(switchChangeWordInfoDto.TagHorizontalPosition);
                }
                if (switchChangeWordInfoDto.TagVerticalPosition != null)
                {
                    TagVerticalPosition = TagVerticalPositionInfo.FetchAsChild(switchChangeWordInfoDto.TagVerticalPosition);
                }
                 IsLanguageIndependent = switchChangeWordInfoDto.IsLanguageIndependent;
            }
            // Runs after the bypass block closes, so Init subscribes to the fully populated error
            // address.
            OnFetched();
        }

        /// <summary>
        /// Writes this object's state into an existing DTO, the reverse of Child_Fetch. Scalars are
        /// overwritten, and each assigned child is saved into the DTO's existing child object, with
        /// a new one created only when the DTO has none. An unassigned child here leaves the DTO's
        /// field as it was.
        /// </summary>
        public void Save(SwitchChangeWordInfoDto switchChangeWordInfoDto)
        {
            if(switchChangeWordInfoDto==null)
            {
                // A null DTO throws before anything is written.
                throw new ArgumentNullException("switchChangeWordInfoDto");
            }
            switchChangeWordInfoDto.ActionType = ActionType.ToDto();
            switchChangeWordInfoDto.SwitchWordType = SwitchWordType.ToDto();
            switchChangeWordInfoDto.SwitchChangeTextSourceUsingType = SwitchChangeTextSourceUsingType.ToDto();
            switchChangeWordInfoDto.IsNoCircle = IsNoCircle;
            switchChangeWordInfoDto.States = States;
            switchChangeWordInfoDto.Language = Language;
            switchChangeWordInfoDto.TextLibId = TextLibId;
            switchChangeWordInfoDto.IsLableOverRun = IsLableOverRun;
            if (SwitchChangeStateInfos != null)
            {
                if (switchChangeWordInfoDto.SwitchChangeStateInfos == null)
                {
                    // A new list is sized to the current state count; an existing list is passed
                    // to the collection's Save unchanged.
                    switchChangeWordInfoDto.SwitchChangeStateInfos = new List<SwitchChangeStateInfoDto>(SwitchChangeStateInfos.Count);
                }
                SwitchChangeStateInfos.Save(switchChangeWordInfoDto.SwitchChangeStateInfos);
            }
            if (GraphicsAnimation != null)
            {
                if (switchChangeWordInfoDto.GraphicsAnimation == null)
                {
                    switchChangeWordInfoDto.GraphicsAnimation = new GraphicsAnimationDto();
                }
                GraphicsAnimation.Save(switchChangeWordInfoDto.GraphicsAnimation);
            }
            switchChangeWordInfoDto.SwitchChangeIllegalInputType = SwitchChangeIllegalInputType.ToDto();
            switchChangeWordInfoDto.IsErrorNotice = IsErrorNotice;
            if (ErrorAddress != null)
            {
                if (switchChangeWordInfoDto.ErrorAddress == null)
                {
                    switchChangeWordInfoDto.ErrorAddress = new AddressInfoDto();
                }
                // The error address is saved even while IsErrorNotice is false, so its settings
                // survive a save and fetch round trip while error reporting is off.
                ErrorAddress.Save(switchChangeWordInfoDto.ErrorAddress);
            }
            if (FontInfo != null)
            {
                if (switchChangeWordInfoDto.FontInfo == null)
                {
                    switchChangeWordInfoDto.FontInfo = new FontInfoDto();
                }
                FontInfo.Save(switchChangeWordInfoDto.FontInfo);
            }
            switchChangeWordInfoDto.IsAllowSettingDifferentPosition = IsAllowSettingDifferentPosition;
            if (TagHorizontalPosition != null)
            {
                if (switchChangeWordInfoDto.TagHorizontalPosition == null)
                {
                    switchChangeWordInfoDto.TagHorizontalPosition = new TagHorizontalPositionInfoDto();
                }
                TagHorizontalPosition.Save(switchChangeWordInfoDto.TagHorizontalPosition);
            }
            if (TagVerticalPosition != null)
            {
                if (switchChangeWordInfoDto.TagVerticalPosition == null)
                {
                    switchChangeWordInfoDto.TagVerticalPosition = new TagVerticalPositionInfoDto();
                }
                TagVerticalPosition.Save(switchChangeWordInfoDto.TagVerticalPosition);
            }
            switchChangeWordInfoDto.IsLanguageIndependent = IsLanguageIndependent;
        }

        #endregion Fetch
        #endregion
    }
}
