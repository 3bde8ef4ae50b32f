/*
 * Models a title-bar setting: its type, an optional text library entry ID, the per-language
 * content items, and a background color option. It is loaded from and saved to DTOs through the
 * CSLA child data portal. When Type is TextLib, a lambda rule validates TextLibID against the
 * project's text library service, but only while the object is referenced and IsNeedCheckRule is
 * true. Dependency rules rerun that check when Type or IsNeedCheckRule changes, and OnReferenced
 * and OnUnReferenced rerun it when the reference state changes. Fetch fills defaults for DTOs
 * below version 1, and Save stamps version 1.
 */
namespace FenviDor.Models.HMI {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using FenviDor.Hmi;
    using Csla;
    using Csla.Core;
    using Csla.Rules.CommonRules;
    using Torvoto.Annotations;
    using FenviDor.Model;
    using FenviDor.Hmi.Project;
    using FenviDor.Hmi.Reference;
    using FenviDor.Reference;
    using ICSharpCode.Core;

    /// <summary>
    /// 标题栏设置信息
    /// </summary>
    [Serializable]
    public class TitleSettingInfo : XmlModelBase<TitleSettingInfo>, ITitleSettingModel
    {
        #region 公共属性 标题栏设置信息

        /// <summary>
        /// 设置类型
        /// </summary>
        public TitleSettingType Type
        {
            get
            {
                return GetProperty(TypeProperty);
            }
            set
            {
                SetProperty(TypeProperty, value);
            }
        }

        /// <summary>
        /// 文本库的唯一标识
        /// </summary>
        public Guid TextLibID
        {
            get
            {
                return GetProperty(TextLibIDProperty);
            }
            set
            {
                SetProperty(TextLibIDProperty, value);
            }
        }

        /// <summary>
        /// 标题栏设置内容信息
        /// </summary>
        public TitleSettingContentInfoCollection TitleSettingContentInfos
        {
            get
            {
                return GetProperty(TitleSettingContentInfosProperty);
            }
            set
            {
                SetProperty(TitleSettingContentInfosProperty, value);
            }
        }

        /// <summary>
        /// 是否需要检查规则,可见属性,包含IsReferenced状态
        /// 检查指当修改TextLibID之后进行规则检查
        /// </summary>
        public bool IsNeedCheckRule
        {
            get
            {
                return GetProperty(IsNeedCheckRuleProperty);
            }
            set
            {
                SetProperty(IsNeedCheckRuleProperty, value);
            }
        }

        /// <summary>
        /// 是否使用背景颜色
        /// </summary>
        public bool IsUseBackgroundColor
        {
            get
            {
                return GetProperty(IsUseBackgroundColorProperty);
            }
            set
            {
                SetProperty(IsUseBackgroundColorProperty, value);
            }
        }


        /// <summary>
        /// 背景颜色
        /// </summary>
        public string BackgroundColor
        {
            get
            {
                return GetProperty(BackgroundColorProperty);
            }
            set
            {
                SetProperty(BackgroundColorProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// Returns the same collection, typed as a sequence of ITitleSettingContentModel. It is
        /// null when a fetched DTO carried no content list.
        /// </summary>
        IEnumerable<ITitleSettingContentModel> ITitleSettingModel.TitleSettingContentInfos { get { return TitleSettingContentInfos; } }

        #region 构造器
        private TitleSettingInfo()
        { }

        /// <summary>
        /// 创建作为子的对象。
        /// </summary>
        /// <returns>指定类型的对象。</returns>
        public static TitleSettingInfo CreateAsChild()
        {
            return DataPortal.CreateChild<TitleSettingInfo>();
        }
        #endregion

        #region 数据门户

        #region Create

        /// <summary>
        ///  执行对象的初始化
        /// </summary>
        protected override void Child_Create()
        {
            // A new setting starts with the Label type, rule checking turned on, an empty content
            // collection, and the background color turned off but holding the default color
            // string.
            using (BypassPropertyChecks)
            {
                IsNeedCheckRule = true;
                Type = TitleSettingType.Label;
                TitleSettingContentInfos = TitleSettingContentInfoCollection.CreateAsChild();
                IsUseBackgroundColor = false;
                BackgroundColor = "#FFC0C8C0";
            }
            /* 调用基类的 Create 方法 */
            base.Child_Create();
        }

        #endregion

        /// <summary>
        /// 添加业务规则
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // This Dependency makes a change to Type rerun the TextLibID rules. Switching to
            // TextLib adds the text library error if it applies, and switching away clears it,
            // because the lambda then adds nothing.
            var rule = new Dependency(TypeProperty, TextLibIDProperty);
            BusinessRules.AddRule(rule);
            // IsNeedCheckRule gets the same dependency, so CheckTextLibIdRule(true) validates the
            // current TextLibID at once.
            rule = new Dependency(IsNeedCheckRuleProperty, TextLibIDProperty);
            BusinessRules.AddRule(rule);
            var textLibIDRule = new Lambda(TextLibIDProperty,
                    t =>
                    {
                        var info = t.Target as TitleSettingInfo;
                        if (info == null) throw new ArgumentNullException("info");
                        // Objects that are not referenced are not validated, so an unused setting
                        // that points to a missing text entry shows no error.
                        if (!info.IsReferenced) return;//不是引用对象返回

                        //TitleSetting类型为UseLibText时，需要检查，Txt文本引用检查 （左边为文本引用）
                        if (info.Type == TitleSettingType.TextLib && info.IsNeedCheckRule)
                        {
                            // An empty ID produces the "select a text entry" error and skips the
                            // service lookup.
                            if (GuidExtension.IsEmpty(info.TextLibID))
                            {
                                t.AddErrorResult(StringParser.Parse("${res:请选择一个文本条目！}"));
                                return;
                            }

                            //检查引用的文本库条目是否存在的业务规则 (过滤查找，确保性能)
                            if (!info.ProjectContext.Services.TextLibService.TextItemExists(
                                    info.TextLibID ))
                            {
                                // This error is attached to TextLibIDProperty. For example, Type
                                // TextLib, checking on, and a non-empty ID that TextItemExists
                                // reports as absent all lead here.
                                t.AddErrorResult(TextLibIDProperty,StringParser.Parse("${res:引用的文本库条目不存在。}"));}
                        }
                    });

            BusinessRules.AddRule(textLibIDRule);
        }

        /// <summary>
        /// 当前对象被引用时触发调用
        /// </summary>
        /// <param name="projectContext">工程上下文对象</param>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            // The base call runs first. TextLibID is then rechecked, because the rule's outcome
            // depends on IsReferenced and the rule reads ProjectContext.
            base.OnReferenced(projectContext);
            //检查规则
            BusinessRules.CheckRules(TextLibIDProperty);
        }

        /// <summary>
        /// 当前对象被取消引用时触发的方法
        /// </summary>
        protected override void OnUnReferenced()
        {
            // A recheck after unreferencing recomputes any TextLibID result that depended on the
            // referenced state.
            base.OnUnReferenced();
            //检查规则
            BusinessRules.CheckRules(TextLibIDProperty);
        }

        /// <summary>
        /// 初始化引用关系
        /// </summary>
        /// <param name="referenceRelations">引用关系集合</param>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            // After the base relations, TextLibID is recorded as a TextLib-kind reference paired
            // with TypeProperty.
            base.InitializeReferenceRelations(referenceRelations);
            //引用关系配置

            referenceRelations.Add(new ReferenceRelationInfo(
                    TextLibIDProperty, TypeProperty, ReferenceTypes.TextLib
                    ));
        }

        /// <summary>
        /// TextLibID is effective only when Type is TextLib; for example, Type Label makes it
        /// ineffective. Every other property defers to the base.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            //当Type为非UseLibText时，TextLib为无效
           if (property == TextLibIDProperty)
               return Type == TitleSettingType.TextLib;
            return base.IsPropertyEffective(property);
        }

        #region Fetch

        /// <summary>
        /// 根据传递过来的标题栏设置信息对象Dto创建标题栏设置信息对象
        /// </summary>
        /// <param name="titleSettingInfoDto">标题栏设置信息对象Dto</param>
        /// <returns>标题栏设置信息对象</returns>
        public static TitleSettingInfo FetchAsChild(TitleSettingInfoDto titleSettingInfoDto)
        {
            return DataPortal.FetchChild<TitleSettingInfo>(titleSettingInfoDto);
        }

        /// <summary>
        /// 根据传递过来的标题栏设置信息对象Dto创建标题栏设置信息对象
        /// </summary>
        /// <param name="titleSettingInfoDto">标题栏设置信息对象Dto</param>
        [System.Reflection.Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(TitleSettingInfoDto titleSettingInfoDto)
        {
            // A version below 1 marks a DTO without background settings. Both background fields
            // are overwritten on the caller's DTO itself before being copied. For example, a
            // version 0 DTO loads with the background turned off and the default color, whatever
            // color it held.
            if (titleSettingInfoDto == null) throw new System.ArgumentNullException("titleSettingInfoDto");
            //旧版本没有背景颜色设置，使用默认值
            if (titleSettingInfoDto.Version < 1)
            {
                titleSettingInfoDto.IsUseBackgroundColor = false;
                titleSettingInfoDto.BackgroundColor = "#FFC0C8C0";
            }
            using (BypassPropertyChecks)
            {

                // Checking is turned back on at every load, regardless of an earlier
                // CheckTextLibIdRule(false).
                IsNeedCheckRule = true;
                Type = titleSettingInfoDto.Type.FromDto();

                TextLibID = titleSettingInfoDto.TextLibID;

                // If the DTO has no content list, TitleSettingContentInfos stays null.
                // Child_Create is different: it always creates a collection. Save skips a null
                // collection.
                if (titleSettingInfoDto.TitleSettingContentInfos != null)
                {
                    TitleSettingContentInfos = TitleSettingContentInfoCollection.FetchAsChild(titleSettingInfoDto.TitleSettingContentInfos);
                }

                IsUseBackgroundColor = titleSettingInfoDto.IsUseBackgroundColor;
                BackgroundColor = titleSettingInfoDto.BackgroundColor;
            }
        }
        #endregion

        #region Save

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="titleSettingInfoDto">标题栏设置信息对象Dto</param>
        public void Save(TitleSettingInfoDto titleSettingInfoDto)
        {
            if (titleSettingInfoDto == null) throw new System.ArgumentNullException("titleSettingInfoDto");
            // Type and TextLibID are written whatever the type is, so a TextLibID set earlier is
            // still saved while Type is Label.
            titleSettingInfoDto.Type = Type.ToDto();
            titleSettingInfoDto.TextLibID = TextLibID;

            if (this.TitleSettingContentInfos != null)
            {
                // A new list is sized to the item count. An existing list is appended to by the
                // collection's Save, not replaced.
                if (titleSettingInfoDto.TitleSettingContentInfos == null)
                    titleSettingInfoDto.TitleSettingContentInfos = new List<TitleSettingContentInfoDto>(this.TitleSettingContentInfos.Count);
                this.TitleSettingContentInfos.Save(titleSettingInfoDto.TitleSettingContentInfos);
            }

            titleSettingInfoDto.IsUseBackgroundColor = IsUseBackgroundColor;
            // The background values are written before the version is stamped 1. That stamp makes
            // the next Child_Fetch use them instead of the defaults.
            titleSettingInfoDto.BackgroundColor = BackgroundColor;

            //设置版本号
            titleSettingInfoDto.Version = 1;

        }
        #endregion

        #endregion

        #region 属性定义 标题栏设置信息
        /// <summary>
        /// 设置类型
        /// </summary>
        public static readonly PropertyInfo<TitleSettingType> TypeProperty = RegisterProperty<TitleSettingType>(c => c.Type);
        /// <summary>
        /// 文本库的唯一标识
        /// </summary>
        public static readonly PropertyInfo<Guid> TextLibIDProperty = RegisterProperty<Guid>(c => c.TextLibID);
        /// <summary>
        /// 标题栏设置内容信息
        /// </summary>
        public static readonly PropertyInfo<TitleSettingContentInfoCollection> TitleSettingContentInfosProperty = RegisterProperty<TitleSettingContentInfoCollection>(c => c.TitleSettingContentInfos, relationship: RelationshipTypes.Child);
        /// <summary>
        /// 记录规则判断标识
        /// 默认为true,如果不想检查，则设置此属性为false
        /// </summary>
        public static readonly PropertyInfo<bool> IsNeedCheckRuleProperty = RegisterProperty<bool>(c => c.IsNeedCheckRule);

        /// <summary>
        /// 是否使用背景颜色
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseBackgroundColorProperty = RegisterProperty<bool>(c => c.IsUseBackgroundColor);
        /// <summary>
        /// 背景颜色
        /// </summary>
        public static readonly PropertyInfo<string> BackgroundColorProperty = RegisterProperty<string>(c => c.BackgroundColor);

        #endregion


        #region 辅助方法

        /// <summary>
        /// 当执行是记录操作时，赋值为true,当执行的是还原操作是赋值为false，目的避免APB引起的规则检查对应
        /// </summary>
        /// <param name="isRecordOperation">是否执行记录操作</param>
        public void CheckTextLibIdRule(bool isRecordOperation)
        {
            // Setting IsNeedCheckRule reruns the TextLibID rule through the dependency. True
            // validates the current ID; false makes the rule skip its checks and so clears its
            // error.
            IsNeedCheckRule = isRecordOperation;
        }


        #endregion
    }
}
