/*
 * Describes how a switch part's tag gets its text and how it is placed and drawn: the text source,
 * a text-library entry id, overflow and position flags, and four child objects for horizontal
 * position, vertical position, animation and per-state labels. Child_Create sets TextLib as the
 * source, turns overflow decisions on and adds fresh children. Child_Fetch rebuilds the object
 * from a TagPropertyInfoDto, and Save writes it back, creating any child DTOs that are missing. A
 * lambda rule on TextLibId runs again whenever the source type changes and when the object becomes
 * referenced or unreferenced. While the object is referenced and the source is TextLib, the rule
 * requires a chosen library entry that exists. IsPropertyEffective and the reference relations
 * make TextLibId and the state labels depend on the chosen source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Project;
using FenviDor.Model;
using FenviDor.Hmi.Reference;
using FenviDor.Reference;
using ICSharpCode.Core;
using FenviDor.Components.Graphicses;


namespace FenviDor.Components.Parts.SwitchPart
{
	/// <summary>
	/// 业务部件中的标签属性
	/// </summary>
	[Serializable]
	public class TagPropertyInfo:XmlModelBase<TagPropertyInfo>, ILanguageDependentSetting,ITagPropertyModel
	{
		#region 静态字段

		/// <summary>
		/// 标签文本来源类型 属性
		/// </summary>
		public static readonly Csla.PropertyInfo<TagTextSourceUsingType> TagTextSourceUsingTypeProperty =
				RegisterProperty<TagTextSourceUsingType>(c => c.TagTextSourceUsingType);


		/// <summary>
		/// 标签文本是否送文本序号和语言序号采纳决策 属性
		/// </summary>
		public static readonly Csla.PropertyInfo<bool> IsLanguageIndependentProperty =
				RegisterProperty<bool>(c => c.IsLanguageIndependent);

		/// <summary>
		/// 文本库Id 属性
		/// </summary>
        public static readonly Csla.PropertyInfo<Guid> TextLibIdProperty =
                RegisterProperty<Guid>(c => c.TextLibId);

        /// <summary>
        /// 标签文本是否溢出采纳决策 属性
        /// </summary>
        public static readonly Csla.PropertyInfo<bool> IsDecisionTagOverflowProperty =
                RegisterProperty<bool>(c => c.IsDecisionTagOverflow);

        /// <summary>
        /// 是否允许设置不同的水平和垂直位置属性
        /// </summary>
        public static readonly Csla.PropertyInfo<bool> IsAllowSettingDifferentPositionProperty =
                RegisterProperty<bool>(c => c.IsAllowSettingDifferentPosition);

        /// <summary>
        /// 水平标签信息 属性
        /// </summary>
        public static readonly Csla.PropertyInfo <TagHorizontalPositionInfo> TagHorizontalPositionProperty =
                RegisterProperty<TagHorizontalPositionInfo>(c => c.TagHorizontalPosition, RelationshipTypes.Child);

        /// <summary>
        /// 垂直标签的信息
        /// </summary>
        public static readonly Csla.PropertyInfo<TagVerticalPositionInfo> TagVerticalPositionProperty =
                RegisterProperty<TagVerticalPositionInfo>(c => c.TagVerticalPosition, RelationshipTypes.Child);


        /// <summary>
        /// 标签动画特性 属性
        /// </summary>
                    public static readonly Csla.PropertyInfo<GraphicsAnimation> GraphicsAnimationProperty =
                        RegisterProperty<GraphicsAnimation>(c => c.GraphicsAnimation,RelationshipTypes.Child);

        /// <summary>
        /// 特定标签状态信息 属性
        /// </summary>
        public static readonly Csla.PropertyInfo<TagStateInfoCollection> TagInfosProperty =
                RegisterProperty<TagStateInfoCollection>(c => c.TagStateInfos,RelationshipTypes.Child);



		#endregion

		#region 属性

		/// <summary>
		/// 标签文本来源类型（取值：未绑定 文本库 标签状态采纳）
		/// </summary>		
		public TagTextSourceUsingType TagTextSourceUsingType
		{
			get { return GetProperty(TagTextSourceUsingTypeProperty); }
			set { SetProperty(TagTextSourceUsingTypeProperty, value); }
		}


		/// <summary>
		/// 标签文本是否送文本序号和语言序号采纳决策
		/// </summary>		
		public bool IsLanguageIndependent
		{
			get { return GetProperty(IsLanguageIndependentProperty); }
			set { SetProperty(IsLanguageIndependentProperty, value); }
		}

		/// <summary>
		/// 文本库Id
		/// </summary>		
        public Guid TextLibId
		{
            get { return GetProperty(TextLibIdProperty); }
            set { SetProperty(TextLibIdProperty, value); }
		}

        /// <summary>
        /// 标签文本是否溢出采纳决策
        /// </summary>		
        public bool IsDecisionTagOverflow
        {
            get { return GetProperty(IsDecisionTagOverflowProperty); }
            set { SetProperty(IsDecisionTagOverflowProperty, value); }
        }

        /// <summary>
        /// 是否允许设置不同的水平和垂直位置
        /// </summary>		
        public bool IsAllowSettingDifferentPosition
        {
            get { return GetProperty(IsAllowSettingDifferentPositionProperty); }
            set { SetProperty(IsAllowSettingDifferentPositionProperty, value); }
        }

        /// <summary>
        /// 水平标签信息
        /// </summary>		
        public TagHorizontalPositionInfo TagHorizontalPosition
        {
            get { return GetProperty(TagHorizontalPositionProperty); }
            // The setter is private, so only Child_Create and Child_Fetch replace the child;
            // outside code edits the instance the getter returns.
            private set { SetProperty(TagHorizontalPositionProperty, value); }
        }
        ITagHorizontalPositionModel ITagPropertyModel.TagHorizontalPosition
        {
            // This explicit interface member returns the same child object, typed as
            // ITagHorizontalPositionModel for code that works through ITagPropertyModel.
            get { return TagHorizontalPosition; }
        }

        /// <summary>
        /// 垂直标签的信息 属性
        /// </summary>		
        public TagVerticalPositionInfo TagVerticalPosition
        {
            get { return GetProperty(TagVerticalPositionProperty); }
            // The setter is private, like the horizontal one: only creation and loading assign
            // this child.
            private set { SetProperty(TagVerticalPositionProperty, value); }
        }
        ITagVerticalPositionModel ITagPropertyModel.TagVerticalPosition
        {
            get { return TagVerticalPosition; }
        }

        /// <summary>
        /// 动画特性
        /// </summary>		
        public GraphicsAnimation GraphicsAnimation
        {
                get { return GetProperty(GraphicsAnimationProperty); }
                private set { SetProperty(GraphicsAnimationProperty, value);}
        }

        /// <summary>
        /// 特定标签状态信息
        /// </summary>		
        public TagStateInfoCollection TagStateInfos
        {
            get { return GetProperty(TagInfosProperty); }
            private set { SetProperty(TagInfosProperty, value); }
        }
        /// <summary>
        /// Child_Create and Child_Fetch both assign TagStateInfos, so the collection exists after
        /// either path. What comes back for an id that is not in it depends on
        /// TagStateInfoCollection.GetItemById.
        /// </summary>
        public ITagStateModel GetItemById(int statusId)
        {
            return TagStateInfos.GetItemById(statusId);
        }

        IEnumerable<ITagStateModel> ITagPropertyModel.TagStateInfos
        {
            get { return TagStateInfos; }
        }

      

        IReadonlyGraphicsAnimation ITagPropertyModel.GraphicsAnimation
        {
            get { return GraphicsAnimation; }
        }

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        TagPropertyInfo()
		{

		}

		/// <summary>
		/// 以子对象创建
		/// </summary>
		/// <returns></returns>
		public static TagPropertyInfo CreateAsChild()
		{
			// The data portal creates the instance and calls Child_Create, which fills in the
			// defaults and the empty children.
			return DataPortal.CreateChild<TagPropertyInfo>();
		}

		protected override void Child_Create()
		{
			using (BypassPropertyChecks)
			{
				// The default source is TextLib while TextLibId is still Guid.Empty, so once the
				// object is referenced the rule reports that a text entry must be chosen until one
				// is picked.
				TagTextSourceUsingType = TagTextSourceUsingType.TextLib;
			    IsDecisionTagOverflow = true;
                // Each child is made through its own CreateAsChild; for example, the horizontal
                // position starts at Center alignment with a margin of 0.
                this.TagHorizontalPosition = TagHorizontalPositionInfo.CreateAsChild();
                this.TagVerticalPosition=TagVerticalPositionInfo.CreateAsChild();
                this.GraphicsAnimation = GraphicsAnimation.CreateAsChild();
                this.TagStateInfos = TagStateInfoCollection.CreateAsChild();
			}
			// The base call runs the initial rule check after the children exist; the text-library
			// rule returns early here unless IsReferenced is already true.
			base.Child_Create();
		}

	    /// <summary>
	    /// BusinessRules is protected in CSLA, so this public method lets outside callers run every
	    /// rule again on demand.
	    /// </summary>
	    public  void  CheckRules()
        {
            this.BusinessRules.CheckRules();
        }

        #region 检验规则

        /// <summary>
        /// 增加检验规则
        /// </summary>
		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();

            // The Dependency rule makes a change to TagTextSourceUsingType re-run TextLibId's
            // rules. Switching to or away from TextLib therefore adds or clears the library error
            // without touching TextLibId itself.
            this.BusinessRules.AddRule(new Dependency(
                TagTextSourceUsingTypeProperty, TextLibIdProperty));

            this.AddTextLibRule();

		}

	    /// <summary>
	    /// 添加文本库检验规则
	    /// </summary>
	    private void AddTextLibRule()
	    {
            // The rule checks, in order: the object is referenced, the source is TextLib, an id is
            // chosen, and the entry exists in the project's text library. It stops at the first
            // failure and returns one error at most.
            var textLibRule = new Lambda(TextLibIdProperty, t =>
            {
                var info = t.Target as TagPropertyInfo;
                if (info == null)
                {
                    throw new ArgumentNullException("info");
                }

                // An unreferenced object is never validated, so an empty or unknown id raises no
                // error until the object is referenced.
                if (!info.IsReferenced)
                {
                    return;
                }

                if (info.TagTextSourceUsingType == TagTextSourceUsingType.TextLib)
                {
                    // When no entry is chosen the rule returns after this error, so the existence
                    // lookup is skipped.
                    if (info.TextLibId == Guid.Empty)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:请选择一个文本条目！}"));
                        return;
                    }

                    // Existence is checked only when a project context is present; without one,
                    // any non-empty id passes.
                    if ((info.ProjectContext != null &&
                        !info.ProjectContext.Services.TextLibService.TextItemExists(info.TextLibId)))
                    {
                        t.AddErrorResult(TextLibIdProperty,
                            StringParser.Parse("${res:引用的文本库条目不存在。}"));
                    }

                }
            });
            this.BusinessRules.AddRule(textLibRule);
	    }

	    /// <summary>
        /// 当被引用时的处理
        /// </summary>
        /// <param name="projectContext"></param>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            // The check runs after the base call, so the rule reads IsReferenced and
            // ProjectContext as OnReferenced leaves them, and an invalid entry is flagged at once.
            base.OnReferenced(projectContext);

            this.BusinessRules.CheckRules(TextLibIdProperty);
        }

        /// <summary>
        /// 当不被引用时
        /// </summary>
        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();
            // If IsReferenced is false after the base call, the rule returns with no result, which
            // clears any earlier text-library error on TextLibId.
            this.BusinessRules.CheckRules(TextLibIdProperty);
        }

	    #endregion


	    /// <summary>
	    /// Two relations are added, each tied to TagTextSourceUsingType: TextLibId points at a
	    /// text-library entry and TagStateInfos at text labels.
	    /// </summary>
	    protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            referenceRelations.Add(new ReferenceRelationInfo(TextLibIdProperty,
                TagTextSourceUsingTypeProperty, ReferenceTypes.TextLib));
            referenceRelations.Add(new ReferenceRelationInfo(TagInfosProperty,
                TagTextSourceUsingTypeProperty, ReferenceTypes.TextLabel));

        }

        
        /// <summary>
        /// Worked cases: with source None, neither TextLibId nor TagStateInfos is effective; with
        /// TextLib, both are; with any other source, only TagStateInfos is. Other properties are
        /// left to the base class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == TextLibIdProperty)
            {
                return this.TagTextSourceUsingType == TagTextSourceUsingType.TextLib;
            }

            if (property == TagInfosProperty)
            {
                return this.TagTextSourceUsingType != TagTextSourceUsingType.None;
            }

            return base.IsPropertyEffective(property);
        }
	    #region 加载/保存

		/// <summary>
		/// 加载业务部件属性
		/// </summary>
		/// <param name="tagPropertyInfoDto"></param>
		/// <returns></returns>
        public static TagPropertyInfo FetchAsChild(TagPropertyInfoDto tagPropertyInfoDto)
		{
			// The data portal passes the DTO to the private Child_Fetch, which throws
			// ArgumentNullException if it is null.
			return DataPortal.FetchChild<TagPropertyInfo>(tagPropertyInfoDto);
		}

        /// <summary>
        /// 数据加载
        /// </summary>
        /// <param name="tagPropertyInfoDto"></param>
        /// <exception cref="ArgumentNullException"></exception>
        [System.Reflection.Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(TagPropertyInfoDto tagPropertyInfoDto)
        {
            if (tagPropertyInfoDto == null)
            {
                throw new ArgumentNullException("tagPropertyInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // The scalar values are loaded first and the enum is converted with FromDto, all
                // inside the bypass block so loading marks nothing as edited.
                this.TagTextSourceUsingType = tagPropertyInfoDto.TagTextSourceUsingType.FromDto();
                this.TextLibId = tagPropertyInfoDto.TextLibId;
                this.IsDecisionTagOverflow = tagPropertyInfoDto.IsDecisionTagOverflow;
                this.IsAllowSettingDifferentPosition = tagPropertyInfoDto.IsAllowSettingDifferentPosition;
                // A null child DTO leaves that child unassigned. For example, a record without a
                // horizontal position loads with TagHorizontalPosition null, and Save then writes
                // no horizontal entry.
                if (tagPropertyInfoDto.TagHorizontalPosition != null)
                {

                    this.TagHorizontalPosition =
                        TagHorizontalPositionInfo.FetchAsChild(tagPropertyInfoDto.TagHorizontalPosition);
                }
                if (tagPropertyInfoDto.TagVerticalPosition != null)
                {

                    this.TagVerticalPosition = TagVerticalPositionInfo.FetchAsChild(tagPropertyInfoDto.TagVerticalPosition);
                }

                if (tagPropertyInfoDto.GraphicsAnimation != null)
                {
                    this.GraphicsAnimation = GraphicsAnimation.FetchAsChild(tagPropertyInfoDto.GraphicsAnimation);
                }
                if (tagPropertyInfoDto.TagStateInfos != null)
                {

                    this.TagStateInfos = TagStateInfoCollection.FetchAsChild(tagPropertyInfoDto.TagStateInfos);
                }
                else
                {
                    // A record without per-state labels gets an empty list, as in Child_Create.
                    this.TagStateInfos = TagStateInfoCollection.CreateAsChild();
                }
                this.IsLanguageIndependent = tagPropertyInfoDto.IsLanguageIndependent;

            }
        }

        /// <summary>
        /// 保存业务部件属性
        /// </summary>
        /// <param name="tagPropertyInfoDto"></param>
		/// <exception cref="System.ArgumentNullException"></exception>
        public void Save(TagPropertyInfoDto tagPropertyInfoDto)
        {
            // Save fills the caller's DTO in place and returns nothing.
            if (tagPropertyInfoDto == null)
            {
                throw new ArgumentNullException("tagPropertyInfoDto");
            }

            tagPropertyInfoDto.TagTextSourceUsingType = this.TagTextSourceUsingType.ToDto();

            tagPropertyInfoDto.TextLibId = TextLibId;
            tagPropertyInfoDto.IsDecisionTagOverflow = IsDecisionTagOverflow;
            tagPropertyInfoDto.IsAllowSettingDifferentPosition = IsAllowSettingDifferentPosition;

            if (this.TagHorizontalPosition != null)
            {
                // An existing child DTO is reused and a new one is made only when it is absent, so
                // saving again into the same DTO overwrites its values instead of replacing the
                // object.
                if (tagPropertyInfoDto.TagHorizontalPosition == null)
                {
                    tagPropertyInfoDto.TagHorizontalPosition = new TagHorizontalPositionInfoDto();
                }
                this.TagHorizontalPosition.Save(tagPropertyInfoDto.TagHorizontalPosition);

            }

            if (this.TagVerticalPosition != null)
            {
                if (tagPropertyInfoDto.TagVerticalPosition == null)
                {
                    tagPropertyInfoDto.TagVerticalPosition = new TagVerticalPositionInfoDto();
                }
                this.TagVerticalPosition.Save(tagPropertyInfoDto.TagVerticalPosition);
            }

            if (this.GraphicsAnimation != null)
            {
                if (tagPropertyInfoDto.GraphicsAnimation == null)
                {
                    tagPropertyInfoDto.GraphicsAnimation=new GraphicsAnimationDto();
                }
                this.GraphicsAnimation.Save(tagPropertyInfoDto.GraphicsAnimation);
            }
            if (this.TagStateInfos != null)
            {
                if (tagPropertyInfoDto.TagStateInfos == null)
                {
                    // A missing list is created with room for the current number of states;
                    // filling it is left to TagStateInfoCollection.Save.
                    tagPropertyInfoDto.TagStateInfos =
                        new List<TagStateInfoDto>(this.TagStateInfos.Count);
                }
                TagStateInfos.Save(tagPropertyInfoDto.TagStateInfos);

            }
            // IsLanguageIndependent is written last, after the children, just as Child_Fetch reads
            // it last.
            tagPropertyInfoDto.IsLanguageIndependent = this.IsLanguageIndependent;
        }



        #endregion


    }
}
