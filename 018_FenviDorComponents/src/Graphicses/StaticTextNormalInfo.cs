/*
 * Holds the normal-state settings of a static text element as a CSLA child business object. These
 * cover display flags, where the text comes from (a text library entry or a string table), and
 * child objects for position, rotation, animation, tag position and per-language content.
 * Instances are built either by DoCreate with defaults or by Child_Fetch from a
 * StaticTextNormalInfoDto, and Save writes them back into a DTO stamped as version 3. Validation
 * runs through the rules registered in AddBusinessRules. The three nested rule classes return
 * early unless the object is referenced, so OnReferenced and OnUnReferenced recheck them.
 * UsingType decides which properties count as effective, which are saved, and when IsTextValid is
 * forced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Rules;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Graphicses.StaticText;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;
namespace FenviDor.Components.Graphicses
{
	/// <summary>
	/// 静态文本的正常状态。
	/// </summary>
	[Serializable]
	public class StaticTextNormalInfo : XmlModelBase<StaticTextNormalInfo>, ILanguageDependentSetting,IStaticTextNormalModel
	{
		#region 属性

		/// <summary>
		/// Backing field for IsScrollRange; Child_Fetch and Save copy it along with the other plain
		/// flags.
		/// </summary>
		public static readonly PropertyInfo<bool> isScrollRangeModeProperty =
			RegisterProperty<bool>(c => c.IsScrollRange);

		/// <summary>
		/// 简易模式。
		/// </summary>
		public bool IsScrollRange
		{
			get { return GetProperty(isScrollRangeModeProperty); }
			set { SetProperty(isScrollRangeModeProperty, value); }
		}

		public static readonly PropertyInfo<bool> UseGraphicsModeProperty =
			RegisterProperty<bool>(c => c.UseGraphicsMode);

		/// <summary>
		/// 使用图形模式。
		/// </summary>
		public bool UseGraphicsMode
		{
			get { return GetProperty(UseGraphicsModeProperty); }
			set { SetProperty(UseGraphicsModeProperty, value); }
		}

		public static readonly PropertyInfo<bool> IsLanguageIndependentProperty =
			RegisterProperty<bool>(c => c.IsLanguageIndependent);

		/// <summary>
		/// 独立于语言。
		/// </summary>
		public bool IsLanguageIndependent
		{
			get { return GetProperty(IsLanguageIndependentProperty); }
			set { SetProperty(IsLanguageIndependentProperty, value); }
		}

		public static readonly PropertyInfo<StaticTextUsingType> UsingTypeProperty =
			RegisterProperty<StaticTextUsingType>(c => c.UsingType);

		/// <summary>
		/// 使用类型。
		/// </summary>
		public StaticTextUsingType UsingType
		{
			get { return GetProperty(UsingTypeProperty); }
			set { SetProperty(UsingTypeProperty, value); }
		}

		/// <summary>
		/// Guid of the selected text library entry. TextLibIdRule checks it only while UsingType is
		/// TextLib and the object is referenced, and IsPropertyEffective treats it as ineffective
		/// in any other mode.
		/// </summary>
		public static readonly PropertyInfo<Guid> TextLibIdProperty =
			RegisterProperty<Guid>(c => c.TextLibId);

		/// <summary>
		/// 文本库别。
		/// </summary>
		public Guid TextLibId
		{
			get { return GetProperty(TextLibIdProperty); }
			set { SetProperty(TextLibIdProperty, value); }
		}

		/// <summary>
		/// Status number within the selected text library. A negative value means no status was
		/// chosen and makes TextStatusSnRule add an error; a freshly created object keeps the
		/// default 0.
		/// </summary>
		public static readonly PropertyInfo<int> TextStatusSNProperty =
			RegisterProperty<int>(c => c.TextStatusSN);

		/// <summary>
		/// 默认状态。
		/// </summary>
		public int TextStatusSN
		{
			get { return GetProperty(TextStatusSNProperty); }
			set { SetProperty(TextStatusSNProperty, value); }
		}


		/// <summary>
		/// Checks TextLibId against the project's text library service. Listing
		/// TextStatusSNProperty as an affected property makes a TextLibId change rerun the status
		/// rule as well, and that rule then sees whether this one left a broken entry.
		/// </summary>
		internal sealed class TextLibIdRule : CommonBusinessRule
		{
			public TextLibIdRule()
			{
				PrimaryProperty = TextLibIdProperty;
				AffectedProperties.Add(TextStatusSNProperty);
			}

			protected override void Execute(RuleContext context)
			{
				base.Execute(context);

				var info = context.Target as StaticTextNormalInfo;
				if (info == null)
				{
					throw new ArgumentNullException("info");
				}

				// Unreferenced objects are not validated here. The lookup below goes through
				// ProjectContext, and OnReferenced reruns this check once the object becomes
				// referenced.
				if (!info.IsReferenced)
				{
					return;
				}

				if (info.UsingType != StaticTextUsingType.TextLib)
				{
					return;
				}


				// An empty id and an id missing from the library's items produce different
				// messages, and only one of the two is added per run.
				if (info.TextLibId.IsEmpty())
				{
					context.AddErrorResult(TextLibIdProperty, StaticTextChecker.GetTextLibIdIsEmptyMessage());
				}
				else if (!info.ProjectContext.Services.TextLibraryService.Items.Contains(info.TextLibId))
				{
					context.AddErrorResult(TextLibIdProperty, StaticTextChecker.GetTextLibIdIsNotExistsMessage());
				}
			}
		}

		public static readonly PropertyInfo<int> LanguageSNProperty =
			RegisterProperty<int>(c => c.LanguageSN);

		/// <summary>
		/// 语言业务号。
		/// </summary>
		public int LanguageSN
		{
			get { return GetProperty(LanguageSNProperty); }
			set { SetProperty(LanguageSNProperty, value); }
		}

		public static readonly PropertyInfo<bool> DecisionLabelOverflowProperty =
			RegisterProperty<bool>(c => c.DecisionLabelOverflow);

		/// <summary>
		/// 由最大标签决定标签溢出。
		/// </summary>
		public bool DecisionLabelOverflow
		{
			get { return GetProperty(DecisionLabelOverflowProperty); }
			set { SetProperty(DecisionLabelOverflowProperty, value); }
		}

		public static readonly PropertyInfo<bool> AutoLineFeedProperty =
			RegisterProperty<bool>(c => c.AutoLineFeed);

		/// <summary>
		/// 自动换行。
		/// </summary>
		public bool AutoLineFeed
		{
			get { return GetProperty(AutoLineFeedProperty); }
			set { SetProperty(AutoLineFeedProperty, value); }
		}


		public static readonly PropertyInfo<bool> AllowSetLabelPositionProperty =
			RegisterProperty<bool>(c => c.AllowSetLabelPosition);

		/// <summary>
		/// 允许设定标签位置。
		/// </summary>
		public bool AllowSetLabelPosition
		{
			get { return GetProperty(AllowSetLabelPositionProperty); }
			set { SetProperty(AllowSetLabelPositionProperty, value); }
		}


		public static readonly PropertyInfo<GraphicsPosition> PositionProperty =
			RegisterProperty<GraphicsPosition>(c => c.Position, RelationshipTypes.Child);

		/// <summary>
		/// 位置。
		/// </summary>
		public GraphicsPosition Position
		{
			get { return GetProperty(PositionProperty); }
			private set { SetProperty(PositionProperty, value); }
		}


		public static readonly PropertyInfo<GraphicsRotate> RotateProperty =
			RegisterProperty<GraphicsRotate>(c => c.Rotate, RelationshipTypes.Child);

		public GraphicsRotate Rotate
		{
			get { return GetProperty(RotateProperty); }
			private set { SetProperty(RotateProperty, value); }
		}

		/// <summary>
		/// 动效。
		/// </summary>
		public static readonly PropertyInfo<GraphicsAnimation> AnimationProperty =
			RegisterProperty<GraphicsAnimation>(c => c.Animation, RelationshipTypes.Child);

		[NotNull]
		public GraphicsAnimation Animation
		{
			get { return GetProperty(AnimationProperty); }
			private set { SetProperty(AnimationProperty, value); }
		}

		public static readonly PropertyInfo<StaticTextTagPositionInfo> TagPositionProperty =
			RegisterProperty<StaticTextTagPositionInfo>(c => c.TagPosition, RelationshipTypes.Child);

		public StaticTextTagPositionInfo TagPosition
		{
			get { return GetProperty(TagPositionProperty); }
			private set { SetProperty(TagPositionProperty, value); }
		}

		public static readonly PropertyInfo<string> SelectedStringTableNameProperty =
			RegisterProperty<string>(c => c.SelectedStringTableName);

		public string SelectedStringTableName
		{
			get { return GetProperty(SelectedStringTableNameProperty); }
			set { SetProperty(SelectedStringTableNameProperty, value); }
		}

		public static readonly PropertyInfo<VariableType> StringIdTypeProperty = RegisterProperty<VariableType>(c => c.StringIdType);

		public VariableType StringIdType
		{
			get { return GetProperty(StringIdTypeProperty); }
			set { SetProperty(StringIdTypeProperty, value); }
		}

		/// <summary>
		/// Used only when UsingType is StringTable and StringIdType is Constant; the lambda rule in
		/// AddBusinessRules rejects -1.
		/// </summary>
		public static readonly PropertyInfo<int> SelectedStringIdProperty = RegisterProperty<int>(c => c.SelectedStringId);

		/// <summary>
		/// 文本组成绑定的Id
		/// </summary>
		public int SelectedStringId
		{
			get { return GetProperty(SelectedStringIdProperty); }
			set { SetProperty(SelectedStringIdProperty, value); }
		}

		/// <summary>
		/// Address that supplies the string id when StringIdType is Variable. Its DataTypeIsVisible
		/// is turned off on create and on fetch, and an address whose DeviceId is Guid.Empty is an
		/// error.
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> SelectedStringIdAddressProperty = RegisterProperty<AddressInfo>(c => c.SelectedStringIdAddress);
		public AddressInfo SelectedStringIdAddress
		{
			get { return GetProperty(SelectedStringIdAddressProperty); }
			set { SetProperty(SelectedStringIdAddressProperty, value); }
		}

		/// <summary>
		/// The explicit interface members expose the concrete collection, tag position and address
		/// through their interface types.
		/// </summary>
		IEnumerable<IStaticTextContentModel> IStaticTextNormalModel.StaticTextContentInfos
		{
			get { return StaticTextContentInfos; }
		}

		/// <summary>
		/// Add, Insert and TryGetItemById forward to the content collection. DoCreate always sets
		/// that collection, but Child_Fetch sets it only when the DTO carried a content list.
		/// </summary>
		public IStaticTextContentModel Add(IReadonlyLanguageConfigItem languageConfig)
		{
			return StaticTextContentInfos.Add(languageConfig);
		}

		public IStaticTextContentModel Insert(int index, IReadonlyLanguageConfigItem languageConfig)
		{
			return StaticTextContentInfos.Insert(index, languageConfig);
		}

		public IStaticTextContentModel TryGetItemById(int languageId)
		{
			return StaticTextContentInfos.TryGetItemById(languageId);
		}

		IStaticTextTagPositionModel IStaticTextNormalModel.TagPosition
		{
			get { return TagPosition; }
		}

		/// <summary>
		/// 静态文本集合
		/// </summary>
		public static readonly PropertyInfo<StaticTextContentInfoCollection> StaticTextContentInfosProperty = RegisterProperty
			<StaticTextContentInfoCollection>(c => c.StaticTextContentInfos, RelationshipTypes.Child);

		public StaticTextContentInfoCollection StaticTextContentInfos
		{
			get { return GetProperty(StaticTextContentInfosProperty); }
			private set { SetProperty(StaticTextContentInfosProperty, value); }
		}

		/// <summary>
		/// Registered with a default of true, so a new object counts as having valid text until
		/// SetIsTextValid says otherwise.
		/// </summary>
		public static readonly PropertyInfo<bool> IsTextValidProperty = RegisterProperty<bool>(c => c.IsTextValid, "IsTextValid", true);

		public bool IsTextValid
		{
			get { return GetProperty(IsTextValidProperty); }
			// The setter routes through SetIsTextValid, so an unchanged value is ignored and a
			// changed one reruns the IsTextValid rule.
			internal set { SetIsTextValid(value); }
		}
		IWritableAddress IStaticTextNormalModel.SelectedStringIdAddress
		{
			get { return SelectedStringIdAddress; }
		}

		/// <summary>
		/// Whether the text is always shown: its display setting's visibility (Always, rather than on a condition).
		/// LampAddressValueColorItemInfo sets it when a value colour is added to this text's lamp while its settings
		/// are open, so that the value shows.
		/// </summary>
		public bool IsVisable
		{
			get
			{
				var display = (Parent as StaticTextInfo)?.DisplaySettingInfo;
				return display != null && display.VisibilityType == FenviDor.Hmi.Components.Graphicses.VisibilityType.Always;
			}
			// Setting false does nothing, and so does any value when the parent is not a
			// StaticTextInfo or has no display setting; only true changes the visibility, and only
			// to Always.
			set
			{
				var display = (Parent as StaticTextInfo)?.DisplaySettingInfo;
				if (display != null && value)
				{
					display.VisibilityType = FenviDor.Hmi.Components.Graphicses.VisibilityType.Always;
				}
			}
		}

		#endregion

		#region 构造

		/// <summary>
		/// Private, so instances come only from the CreateAsChild and FetchAsChild factories
		/// through the DataPortal.
		/// </summary>
		private StaticTextNormalInfo()
		{

		}

		#endregion

		#region 工厂

		#region CreateAsChild
		public static StaticTextNormalInfo CreateAsChild()
		{
			return DataPortal.CreateChild<StaticTextNormalInfo>();
		}

		/// <summary>
		/// The language list goes to the Child_Create overload that throws on null; the
		/// parameterless CreateAsChild is the way to create without languages.
		/// </summary>
		public static StaticTextNormalInfo CreateAsChild(IEnumerable<ILanguageConfigItem> languageInfos)
		{
			return DataPortal.CreateChild<StaticTextNormalInfo>(languageInfos);
		}

		[Obfuscation, UsedImplicitly]
		private void Child_Create(IEnumerable<ILanguageConfigItem> languageInfos)
		{
			if (languageInfos == null)
				throw new ArgumentNullException("languageInfos");
			DoCreate(languageInfos);
		}

		/// <summary>
		/// 纯粹的DataPortal直接创建总是通过此方法。比如，DataPortal.New。
		/// </summary>
		protected override void Child_Create()
		{
			// Null here makes DoCreate build an empty content collection, unlike the overload that
			// throws on null.
			DoCreate(null);
		}

		/// <summary>
		/// 生成静态文本的正常状态
		/// </summary>
		/// <param name="languageInfos">
		/// 当前有效语言集合
		/// </param>
		void DoCreate(IEnumerable<ILanguageConfigItem> languageInfos)
		{
			// BypassPropertyChecks lets the setters, including the private child setters, assign
			// defaults without running rules for each property.
			using (BypassPropertyChecks)
			{
				Position = GraphicsPosition.CreateAsChild();
				Rotate = GraphicsRotate.CreateAsChild();
				// Defaults are: text comes from a text library, overflow is decided by the largest
				// label, and the string id is a constant. TextLibId stays an empty Guid and
				// TextStatusSN stays 0 until set.
				UsingType = StaticTextUsingType.TextLib;
				DecisionLabelOverflow = true;
				Animation = GraphicsAnimation.CreateAsChild();
				TagPosition = StaticTextTagPositionInfo.CreateAsChild();

				StaticTextContentInfos = languageInfos == null
					? StaticTextContentInfoCollection.CreateAsChild()
					: StaticTextContentInfoCollection.CreateAsChild(languageInfos);

				StringIdType = VariableType.Constant;
				SelectedStringIdAddress = AddressInfo.CreateAsChild();
				SelectedStringIdAddress.DataTypeIsVisible = false;
			}
			// Runs after the bypass block has closed, so the base creation step sees the fully
			// populated object.
			base.Child_Create();
		}

		#endregion

		#endregion

		#region 业务规则

		/// <summary>
		/// 添加验证静态文本正常和静态文本状态不能同时为空的业务规则
		/// </summary>
		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();

			// Whenever UsingType changes, this Dependency reruns the TextLibId, TextStatusSN and
			// IsTextValid rules, so switching between TextLib and StringTable adds or clears their
			// errors.
			BusinessRules.AddRule(new Dependency(UsingTypeProperty, TextLibIdProperty, TextStatusSNProperty, IsTextValidProperty));
			BusinessRules.AddRule(new TextLibIdRule());
			BusinessRules.AddRule(new TextStatusSnRule());
			BusinessRules.AddRule(new IsTextValidRule());

			// LanguageIndependentRule takes LanguageSN as its primary property and
			// IsLanguageIndependent as a second input; the Dependency below reruns LanguageSN
			// checks when the flag changes.
			BusinessRules.AddRule(new LanguageIndependentRule(LanguageSNProperty, IsLanguageIndependentProperty));
			BusinessRules.AddRule(new Dependency(IsLanguageIndependentProperty, LanguageSNProperty));

			// Both string-table checks report on StringIdTypeProperty even when the bad value is
			// the address or the id, which is why other changes call
			// CheckRulesAndNotifyChanged(StringIdTypeProperty). This lambda does not look at
			// IsReferenced. Example: StringTable with Constant and SelectedStringId -1 gives the
			// StringIdNotExists message. StringTable with Variable and an address whose DeviceId
			// is Guid.Empty gives the address error instead.
			BusinessRules.AddRule(new Lambda(StringIdTypeProperty, t =>
			{
				var itemInfo = t.Target as StaticTextNormalInfo;
				if (itemInfo.UsingType == StaticTextUsingType.StringTable && itemInfo.StringIdType == VariableType.Variable)
				{
					itemInfo.SelectedStringIdAddress.DataTypeIsVisible = false;
					if (itemInfo.SelectedStringIdAddress == null || itemInfo.SelectedStringIdAddress.DeviceId == Guid.Empty)
					{
						t.AddErrorResult(StringIdTypeProperty, StringParser.Parse("${res:FenviDor.Models.HMI.AddressInfoError}"));
					}
				}

				if (itemInfo.UsingType == StaticTextUsingType.StringTable && itemInfo.StringIdType == VariableType.Constant && itemInfo.SelectedStringId == -1)
				{
					t.AddErrorResult(StringIdTypeProperty, StringParser.Parse("${res:StringTable.ErrorMessage.StringIdNotExists}"));
				}
			}));
		}


		/// <summary>
		/// Registered after TextLibIdRule and skipped when the library id already has a broken
		/// rule, so an invalid library reports one error rather than a second one about its status.
		/// Example: with a valid TextLibId, a TextStatusSN of -1 gives the not-set message, while
		/// 4, if StatusExists rejects it for that library, gives the not-exists message.
		/// </summary>
		internal sealed class TextStatusSnRule : CommonBusinessRule
		{
			public TextStatusSnRule()
			{
				PrimaryProperty = TextStatusSNProperty;
			}

			protected override void Execute(RuleContext context)
			{
				base.Execute(context);

				var info = context.Target as StaticTextNormalInfo;
				if (info == null)
				{
					throw new ArgumentNullException("info");
				}

				if (!info.IsReferenced)
				{
					return;
				}

				if (info.UsingType != StaticTextUsingType.TextLib)
				{
					return;
				}

				if (!info.IsTextLibIdValid())
				{
					return;
				}

				if (info.TextStatusSN < 0)
				{
					context.AddErrorResult(TextStatusSNProperty, StaticTextChecker.GetTextStatusSnIsNotSettedMessage());
				}
				else if (!info.ProjectContext.Services.TextLibraryService.StatusExists(info.TextLibId, info.TextStatusSN))
				{
					context.AddErrorResult(TextStatusSNProperty, StaticTextChecker.GetTextStatusSnIsNotExistsMessage());
				}
			}
		}


		/// <summary>
		/// Adds the at-least-one-condition error when IsTextValid is false, but only for a
		/// referenced object whose library id has no broken rule; StringTable mode never gets this
		/// error. Unlike the other two rules, it calls base.Execute last, after any error has been
		/// added.
		/// </summary>
		internal sealed class IsTextValidRule : CommonBusinessRule
		{
			public IsTextValidRule() : base()
			{
				PrimaryProperty = IsTextValidProperty;
			}

			protected override void Execute(RuleContext context)
			{
				var info = context.Target as StaticTextNormalInfo;
				if (info == null)
				{
					throw new ArgumentNullException("staticTextNormalInfo");
				}

				if (!info.IsReferenced)
				{
					return;
				}

				if (!info.IsTextLibIdValid())
				{
					return;
				}

				if (info.UsingType == StaticTextUsingType.StringTable)
				{
					return;
				}

				if (!info.IsTextValid)
				{
					context.AddErrorResult(PrimaryProperty, StaticTextChecker.TextLeastOneCondition());
				}
				base.Execute(context);
			}
		}

		#endregion

		/// <summary>
		/// Reads the current broken-rule list instead of rechecking, so the answer depends on
		/// TextLibIdRule having already run in this rule pass or an earlier one.
		/// </summary>
		private bool IsTextLibIdValid()
		{
			return BrokenRulesCollection.All(t => t.Property != TextLibIdProperty.Name);
		}

		/// <summary>
		/// 初始化引用关系
		/// </summary>
		/// <param name="referenceRelations"></param>
		protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
		{
			base.InitializeReferenceRelations(referenceRelations);

			// Both relations pair a property with UsingTypeProperty under the TextLib reference
			// type, and they are added after the base has registered its own relations.
			referenceRelations.Add(new ReferenceRelationInfo(TextLibIdProperty, UsingTypeProperty, Hmi.Reference.ReferenceTypes.TextLib));
			referenceRelations.Add(new ReferenceRelationInfo(StringIdTypeProperty, UsingTypeProperty, Hmi.Reference.ReferenceTypes.TextLib));
		}

		/// <summary>
		/// 引用中才检查
		/// </summary>
		/// <param name="projectContext"></param>
		protected override void OnReferenced(IHmiProject projectContext)
		{
			base.OnReferenced(projectContext);
			// These properties are rechecked because the nested rules return early while
			// IsReferenced is false. TextStatusSN is reached as TextLibIdRule's affected property,
			// and StringIdType carries the string-table lambda.
			BusinessRules.CheckRules(TextLibIdProperty);
			BusinessRules.CheckRules(StringIdTypeProperty);
			BusinessRules.CheckRules(SelectedStringIdAddressProperty);
		}

		protected override void OnUnReferenced()
		{
			base.OnUnReferenced();

			// Rechecking the same properties on unreference lets the early IsReferenced returns
			// replace errors that were raised while the object was referenced.
			BusinessRules.CheckRules(TextLibIdProperty);
			BusinessRules.CheckRules(StringIdTypeProperty);
			BusinessRules.CheckRules(SelectedStringIdAddressProperty);
		}

		/// <summary>
		/// 属性值改变
		/// </summary>
		/// <param name="property"></param>
		protected override void PropertyHasChanged(IPropertyInfo property)
		{
			// The order around base.PropertyHasChanged differs by branch. For StringTable, the
			// UsingType rules run first and then IsTextValid is forced true. For other types,
			// IsTextValid is forced false before the base call, so the rules reached through the
			// UsingType Dependency already see false. Example: switching a referenced object with
			// a valid library id from StringTable to TextLib brings up the at-least-one-condition
			// error.
			if (property == UsingTypeProperty)
			{
				if (UsingType == StaticTextUsingType.StringTable)
				{
					base.PropertyHasChanged(property);
					SetIsTextValid(true);

					// Reruns the string-table lambda, which is keyed on StringIdTypeProperty, so a
					// mode switch adds or clears its errors.
					CheckRulesAndNotifyChanged(StringIdTypeProperty);
				}
				else
				{
					SetIsTextValid(false);
					base.PropertyHasChanged(property);

					CheckRulesAndNotifyChanged(StringIdTypeProperty);
				}
			}
			else if (property == SelectedStringTableNameProperty)
			{
				// A different table name can change whether the selected id is valid, so the
				// StringIdType checks run again.
				base.PropertyHasChanged(property);
				CheckRulesAndNotifyChanged(StringIdTypeProperty);
			}
			else
			{
				base.PropertyHasChanged(property);
			}

			
		}

		protected override void OnChildChanged(ChildChangedEventArgs e)
		{
			base.OnChildChanged(e);
			// This is a reference comparison, so only changes inside the string id address rerun
			// the StringIdType checks; for example, setting a DeviceId clears the empty-device
			// error.
			if(SelectedStringIdAddress == e.ChildObject)
				CheckRulesAndNotifyChanged(StringIdTypeProperty);
		}

		/// <summary>
		/// Effective means relevant under the current UsingType: TextLibId only with TextLib,
		/// StringIdType only with StringTable, and every other property defers to the base.
		/// </summary>
		public override bool IsPropertyEffective(IPropertyInfo property)
		{
			if (property == TextLibIdProperty)
			{
				return UsingType == StaticTextUsingType.TextLib;
			}
			if (property == StringIdTypeProperty)
			{
				return UsingType == StaticTextUsingType.StringTable;
			}
			return base.IsPropertyEffective(property);
		}

		#region XmlDataPortalHandle

		public static StaticTextNormalInfo FetchAsChild(StaticTextNormalInfoDto staticTextNormalInfoDto)
		{
			return DataPortal.FetchChild<StaticTextNormalInfo>(staticTextNormalInfoDto);
		}

		[Obfuscation, UsedImplicitly]
		private void Child_Fetch(StaticTextNormalInfoDto staticTextNormalInfoDto)
		{
			if (staticTextNormalInfoDto == null)
			{
				throw new ArgumentNullException("staticTextNormalInfoDto");
			}

			// Copies the DTO with property checks bypassed. Each child is fetched only when its
			// DTO part is present, so a missing part leaves that child unset; the string id
			// address is the exception and is created empty instead.
			using (BypassPropertyChecks)
			{
				IsScrollRange = staticTextNormalInfoDto.IsScrollRange;
				UseGraphicsMode = staticTextNormalInfoDto.UseGraphicsMode;
				UsingType = staticTextNormalInfoDto.UsingType.FromDto();
				TextLibId = staticTextNormalInfoDto.TextLibId;
				TextStatusSN = staticTextNormalInfoDto.TextStatusSN;

				LanguageSN = staticTextNormalInfoDto.LanguageSN;
				DecisionLabelOverflow = staticTextNormalInfoDto.DecisionLabelOverflow;
				AutoLineFeed = staticTextNormalInfoDto.AutoLineFeed;
				AllowSetLabelPosition = staticTextNormalInfoDto.AllowSetLabelPosition;

				if (staticTextNormalInfoDto.Position != null)
				{
					// For DTOs older than version 2, the position limits are overwritten on the
					// DTO itself before fetching: minimum width and height become 1 and the
					// maximums become unbounded.
					if(staticTextNormalInfoDto.Version<2)
					{
						//正常状态原本用于生成组合图形, 在改为用文本框表示后, 最大或最小宽高不能用默认值
						staticTextNormalInfoDto.Position.MinWidth = 1;
						staticTextNormalInfoDto.Position.MaxWidth = double.PositiveInfinity;
						staticTextNormalInfoDto.Position.MinHeight = 1;
						staticTextNormalInfoDto.Position.MaxHeight = double.PositiveInfinity;
					}
					Position = GraphicsPosition.FetchAsChild(staticTextNormalInfoDto.Position);
				}

				if (staticTextNormalInfoDto.Rotate != null)
				{ Rotate = GraphicsRotate.FetchAsChild(staticTextNormalInfoDto.Rotate); }
				if (staticTextNormalInfoDto.Animation != null)
				{ Animation = GraphicsAnimation.FetchAsChild(staticTextNormalInfoDto.Animation); }
				if (staticTextNormalInfoDto.TagPosition != null)
				{
					// Below version 1 the stored tag position is discarded and a default one is
					// fetched in its place; with no TagPosition in the DTO at all, the property
					// stays unset.
					if(staticTextNormalInfoDto.Version<1)
					{
						TagPosition = StaticTextTagPositionInfo.FetchAsChild(StaticTextTagPositionInfoDto.Default());
					}
					else
					{
						TagPosition = StaticTextTagPositionInfo.FetchAsChild(staticTextNormalInfoDto.TagPosition);
					}
				}	
				if (staticTextNormalInfoDto.StaticTextContentInfos != null)
				{
					StaticTextContentInfos = StaticTextContentInfoCollection.FetchAsChild(staticTextNormalInfoDto.StaticTextContentInfos);
				}
				IsLanguageIndependent = staticTextNormalInfoDto.IsLanguageIndependent;

				SelectedStringTableName = staticTextNormalInfoDto.SelectedStringTableName;
				StringIdType = staticTextNormalInfoDto.StringIdType.FromDto();
				SelectedStringId = staticTextNormalInfoDto.SelectedStringId;
				// A newly created address keeps AddressInfo's own DataTypeIsVisible value, and
				// only a fetched address has it turned off here.
				if (staticTextNormalInfoDto.SelectedStringIdAddress == null)
				{
					SelectedStringIdAddress = AddressInfo.CreateAsChild();
				}
				else
				{
					SelectedStringIdAddress = AddressInfo.FetchAsChild(staticTextNormalInfoDto.SelectedStringIdAddress);
					SelectedStringIdAddress.DataTypeIsVisible = false;
				}
			}
		}

		/// <summary>
		/// Writes into a caller-supplied DTO and creates child DTOs only where they are missing, so
		/// existing child DTO objects are reused. The version is always set to 3, which keeps
		/// Child_Fetch's below-1 and below-2 adjustments from running on reload.
		/// </summary>
		public void Save(StaticTextNormalInfoDto staticTextNormalInfoDto)
		{
			if (staticTextNormalInfoDto == null)
			{
				throw new ArgumentNullException("staticTextNormalInfoDto");
			}

			staticTextNormalInfoDto.Version = 3;
			staticTextNormalInfoDto.IsScrollRange = IsScrollRange;
			staticTextNormalInfoDto.UseGraphicsMode = UseGraphicsMode;
			staticTextNormalInfoDto.UsingType = UsingType.ToDto();
			staticTextNormalInfoDto.TextLibId = TextLibId;
			staticTextNormalInfoDto.TextStatusSN = TextStatusSN;
			staticTextNormalInfoDto.LanguageSN = LanguageSN;
			staticTextNormalInfoDto.DecisionLabelOverflow = DecisionLabelOverflow;
			staticTextNormalInfoDto.AutoLineFeed = AutoLineFeed;
			staticTextNormalInfoDto.AllowSetLabelPosition = AllowSetLabelPosition;
			if (Position != null)
			{
				if (staticTextNormalInfoDto.Position == null)
				{
					staticTextNormalInfoDto.Position = new GraphicsPositionDto();
				}
				Position.Save(staticTextNormalInfoDto.Position);
			}

			if (Rotate != null)
			{
				if (staticTextNormalInfoDto.Rotate == null)
				{ staticTextNormalInfoDto.Rotate = new GraphicsRotateDto(); }
				Rotate.Save(staticTextNormalInfoDto.Rotate);
			}

			if (staticTextNormalInfoDto.Animation == null)
			{ staticTextNormalInfoDto.Animation = new GraphicsAnimationDto(); }
			Animation.Save(staticTextNormalInfoDto.Animation);

			if (TagPosition != null)
			{
				if (staticTextNormalInfoDto.TagPosition == null)
				{
					staticTextNormalInfoDto.TagPosition = new StaticTextTagPositionInfoDto();
				}
				TagPosition.Save(staticTextNormalInfoDto.TagPosition);
			}

			if (StaticTextContentInfos != null)
			{
				if (staticTextNormalInfoDto.StaticTextContentInfos == null)
				{
					staticTextNormalInfoDto.StaticTextContentInfos = new List<StaticTextContentInfoDto>(StaticTextContentInfos.Count);
				}
				StaticTextContentInfos.Save(staticTextNormalInfoDto.StaticTextContentInfos);
			}

			staticTextNormalInfoDto.IsLanguageIndependent = IsLanguageIndependent;

			// String-table fields are written only in StringTable mode. Even then, only the
			// constant id or the address is written, depending on StringIdType; in TextLib mode
			// these DTO fields keep whatever they already held.
			if (UsingType == StaticTextUsingType.StringTable)
			{
				staticTextNormalInfoDto.SelectedStringTableName = SelectedStringTableName;
				staticTextNormalInfoDto.StringIdType = StringIdType.ToDto();
				if (StringIdType == VariableType.Constant)
				{
					staticTextNormalInfoDto.SelectedStringId = SelectedStringId;
				}
				else
				{
					if (staticTextNormalInfoDto.SelectedStringIdAddress == null)
					{
						staticTextNormalInfoDto.SelectedStringIdAddress = new AddressInfoDto();
					}
					SelectedStringIdAddress.Save(staticTextNormalInfoDto.SelectedStringIdAddress);
				}
			}
		}

		#endregion

		/// <summary>
		/// Public counterpart of the internal setter. An equal value returns early, so repeated
		/// calls with the same flag do nothing. LoadProperty stores the value without going through
		/// SetProperty, so the rule check and change notification are requested explicitly
		/// afterwards.
		/// </summary>
		public void SetIsTextValid(bool isTextValid)
		{
			if (IsTextValid == isTextValid)
				return;

			LoadProperty(IsTextValidProperty, isTextValid);

			CheckRulesAndNotifyChanged(IsTextValidProperty);
		}
	}
}
