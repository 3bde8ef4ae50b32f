/*
 * Models one entry shown by the user rights browser: whether it is used, its default index,
 * language, localized titles, a text-library reference, its rights type and a default string. New
 * entries start enabled with an empty title collection, and Child_Fetch and Save copy every field
 * between the object and its DTO. TitleDescriptionId is declared as a text-library reference that
 * only applies while IsUse is true. A validation rule, a dependency on IsUse and the reference
 * hooks keep its error state in step with that flag and with whether the entry is referenced.
 */
using System;
using ICSharpCode.Core;
using System.Collections.Generic;
using Torvoto.Annotations;
using Csla;
using Csla.Core;
using Csla.Rules.CommonRules;
using FenviDor.Reference;
using Csla.Rules;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Model;
using Torvoto;

namespace FenviDor.Components.Parts.UserRightsBrowserPart
{
	/// <summary>
	/// 资料形式显示--中各条子内容
	/// </summary>
	[Serializable]
	public class UserRightsItem : XmlModelBase<UserRightsItem>, IUserRightsItemModel
	{
		#region 业务属性
		
		#region IsUse
		/// <summary>
		/// IsUse gates the text-library reference: it decides whether TitleDescriptionId is
		/// validated, treated as effective and tracked as a reference.
		/// </summary>
		public static readonly PropertyInfo<bool> IsUseProperty = RegisterProperty<bool>(c => c.IsUse);
		
		public bool IsUse
		{
			get { return GetProperty(IsUseProperty); }

            set { SetProperty(IsUseProperty, value); }
        }
        #endregion
        #region DefaultIndex
        /// <summary>
		/// 默认下标
		/// </summary>
		public static readonly PropertyInfo<int> DefaultIndexProperty = RegisterProperty<int>(c => c.DefaultIndex);
		
		/// <summary>
		/// 默认下标
		/// </summary>
		public int DefaultIndex
		{
			get { return GetProperty(DefaultIndexProperty); }

            set { SetProperty(DefaultIndexProperty, value); }
        }
        #endregion
        #region Language
		public static readonly PropertyInfo<string> LanguageProperty = RegisterProperty<string>(c => c.Language);
		
		public string Language
		{
			get { return GetProperty(LanguageProperty); }

            set { SetProperty(LanguageProperty, value); }
        }
        #endregion
        #region LanguageName
		public static readonly PropertyInfo<string> LanguageNameProperty = RegisterProperty<string>(c => c.LanguageName);
		
		public string LanguageName
		{
			get { return GetProperty(LanguageNameProperty); }

            set { SetProperty(LanguageNameProperty, value); }
        }
        #endregion
        #region TitleDescribeCollection
		public static readonly PropertyInfo<LocalizedTitleDescriptionCollection> TitleDescribeCollectionProperty = RegisterProperty<LocalizedTitleDescriptionCollection>(c => c.TitleDescribeCollection);
		
		public LocalizedTitleDescriptionCollection TitleDescribeCollection
		{
			get { return GetProperty(TitleDescribeCollectionProperty); }

            set { SetProperty(TitleDescribeCollectionProperty, value); }
        }
        #endregion
        #region TitleDescriptionId
		/// <summary>
		/// Identifier of the referenced text-library entry; validated only while the entry is
		/// referenced and IsUse is true.
		/// </summary>
		public static readonly PropertyInfo<System.Guid> TitleDescriptionIdProperty = RegisterProperty<System.Guid>(c => c.TitleDescriptionId);
		
		public System.Guid TitleDescriptionId
		{
			get { return GetProperty(TitleDescriptionIdProperty); }

            set { SetProperty(TitleDescriptionIdProperty, value); }
        }
        #endregion
        #region UserRightsType
		public static readonly PropertyInfo<UserRightsTypes> UserRightsTypeProperty = RegisterProperty<UserRightsTypes>(c => c.UserRightsType);
		
		public UserRightsTypes UserRightsType
		{
			get { return GetProperty(UserRightsTypeProperty); }

            set { SetProperty(UserRightsTypeProperty, value); }
        }
        #endregion

        #endregion
        #region DefaultString
		public static readonly PropertyInfo<string> DefaultStringProperty = RegisterProperty<string>(c => c.DefaultString);
		
		public string DefaultString
		{
			get { return GetProperty(DefaultStringProperty); }

            set { SetProperty(DefaultStringProperty, value); }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// The constructor is private, so instances come only from CreateAsChild or FetchAsChild
        /// through the CSLA data portal.
        /// </summary>
        private UserRightsItem(){}
		
		/// <summary>
		/// 创建
		/// </summary>
		public static UserRightsItem CreateAsChild()
		{ 
		    return DataPortal.CreateChild<UserRightsItem>();
		}

		/// <summary>
		/// 创建
		/// </summary>
		protected override void Child_Create()
		{
			using (BypassPropertyChecks)
			{
				// New entries are enabled by default, so their title reference is validated as
				// soon as the entry is referenced.
				IsUse=true;
				// Starting with an empty collection means Save writes a title dictionary for every
				// new entry.
				TitleDescribeCollection = LocalizedTitleDescriptionCollection.CreateAsChild();
			}
			base.Child_Create();
		}

		#endregion

		/// <summary>
		/// 添加业务对象的业务规则
		/// </summary>
		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();
            // Changing IsUse reruns the TitleDescriptionId rules, so turning the entry off clears
            // its reference errors and turning it on checks the reference again.
            BusinessRules.AddRule(new Dependency(IsUseProperty, TitleDescriptionIdProperty));
            //新增验证指定属性的引用属性项规则。
			BusinessRules.AddRule(new Lambda(TitleDescriptionIdProperty, c => 
			{
			   var info = c.Target as UserRightsItem;
			   if (info == null)
			   {
			       throw new ArgumentNullException("info");
			   }
			   // Unreferenced entries produce no errors, and neither do entries with IsUse false.
			   if (!info.IsReferenced)
			   {
			       return;
			   }
			   if (info.IsUse)
			   {
				   // Example: a referenced entry with IsUse true and an empty identifier gets the
				   // selection error and stops here, so the existence lookup is never made with an
				   // empty identifier.
				   if (info.TitleDescriptionId.IsEmpty())
					{
						// The message is wrapped as a resource key and resolved through
						// StringParser's ${res:...} lookup.
						c.AddErrorResult(TitleDescriptionIdProperty, StringParser.Parse("${res:" + "请选择一个文本库条目。" + "}"));
						return;
					}
				   // Asks the project's text library service whether the referenced entry still
				   // exists.
				   if(!info.ProjectContext.Services.TextLibService.TextItemExists(info.TitleDescriptionId))
					{
						c.AddErrorResult(TitleDescriptionIdProperty, StringParser.Parse("${res:" + "引用的文本库条目不存在。" + "}"));
					}
			   }
			   return;
			}));
        }
		/// <summary>
        /// 引用属性项目中属性项时执行。
        /// </summary>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            // After base.OnReferenced runs, PropertyHasChanged reruns the TitleDescriptionId rules
            // and raises its change notification, so an empty or missing reference shows up at
            // once.
            base.OnReferenced(projectContext);
            //属性项目引用属性项后，属性项目引用发生变化，需要进行规则验证。
			this.PropertyHasChanged(TitleDescriptionIdProperty);
        }
        /// <summary> 
        /// 属性项目中引用属性项被取消后执行。
        /// </summary> 
        protected override void OnUnReferenced()
        {
            // Unlike OnReferenced, this only reruns the rules via CheckRules, without marking the
            // property changed.
            base.OnUnReferenced();
            //属性项目取消引用属性项后，属性项目引用发生变化，需要进行规则验证。
			BusinessRules.CheckRules(TitleDescriptionIdProperty);
        }

        /// <summary>
        /// 在派生类中重写，以初始化属性存储的引用关系。
        /// </summary>
        /// <param name="referenceRelations">
        /// 注意：
        /// 添加兼属性时，需要考虑类型的限制。
        /// </param>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
			// Registers TitleDescriptionId as a text-library reference controlled by IsUse,
			// matching the gate used by the validation rule and IsPropertyEffective.
			referenceRelations.Add(new ReferenceRelationInfo(TitleDescriptionIdProperty,IsUseProperty,ReferenceTypes.TextLib));
        }

        /// <summary>
        /// 设置指定属性是否有效。
        /// </summary>
        /// <param name="property">属性信息。</param>
        /// <remarks>
        /// 默认情况下，所有属性都有效，此方法仅供派生类重写，进行扩展使用。
        /// </remarks>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == TitleDescriptionIdProperty)
            {
                // An entry with IsUse false reports its title reference as not in effect; every
                // other property falls through to the base.
                return IsUse;
            }
            return base.IsPropertyEffective(property);
        }

		#region [GENERATED CODE NOT ALLOWED TO MODIFY]
		/// <summary>
		/// Child Fetch --USING CUSTOM
		/// </summary>
		/// <param name="userRightsItemDto">The data transfer object.</param>
		/// <returns></returns>
		public static UserRightsItem FetchAsChild(UserRightsItemDto userRightsItemDto)
		{
		    // Builds an entry from its DTO through the data portal, which invokes the private
		    // Child_Fetch.
		    return DataPortal.FetchChild<UserRightsItem>(userRightsItemDto);
		}

		/// <summary>
		/// 加载
		/// </summary>
		[UsedImplicitly]
		[System.Reflection.Obfuscation]
		private void Child_Fetch(UserRightsItemDto userRightsItemDto)
		{
			if (userRightsItemDto == null)
			{
				throw new ArgumentNullException("userRightsItemDto");
			}

			using (BypassPropertyChecks)
			{
																{
					// Scalar fields are copied as-is inside BypassPropertyChecks, so no rules or
					// change notifications run while loading.
					IsUse = userRightsItemDto.IsUse;
				}
				{															{
					DefaultIndex = userRightsItemDto.DefaultIndex;
				}
				}
				{															{
					Language = userRightsItemDto.Language;
				}
				}
				{															{
					LanguageName = userRightsItemDto.LanguageName;
				}
				}
				{															
					// A null title collection in the DTO leaves TitleDescribeCollection untouched.
					if (userRightsItemDto.TitleDescribeCollection != null)
					{
						TitleDescribeCollection = LocalizedTitleDescriptionCollection.FetchAsChild(userRightsItemDto.TitleDescribeCollection);
					}
				}
				{															{
					TitleDescriptionId = userRightsItemDto.TitleDescriptionId;
				}
				}
				{															{
					// The DTO carries its own rights-type representation, converted here with
					// FromDto and back with ToDto in Save.
					UserRightsType = UserRightsTypesExtension.FromDto(userRightsItemDto.UserRightsType);
				}
				}
				{															{
					DefaultString = userRightsItemDto.DefaultString;
				}
				}
			}
		}
		
		/// <summary>
		/// 保存
		/// </summary>
        public void Save(UserRightsItemDto userRightsItemDto)
		{
		    if (userRightsItemDto == null)
		    {
		        throw new ArgumentNullException("userRightsItemDto");
		    }
																						userRightsItemDto.IsUse = IsUse;
									   
																						userRightsItemDto.DefaultIndex = DefaultIndex;
									   
																						userRightsItemDto.Language = Language;
									   
																						userRightsItemDto.LanguageName = LanguageName;
									   
												if (TitleDescribeCollection != null)
				{
					if (userRightsItemDto.TitleDescribeCollection == null)
					{
						// A new title dictionary is presized to the current title count; an
						// existing one is reused and filled by TitleDescribeCollection.Save.
						userRightsItemDto.TitleDescribeCollection = new Dictionary<int, string>(TitleDescribeCollection.Count);
					}
					TitleDescribeCollection.Save(userRightsItemDto.TitleDescribeCollection);
				}
															userRightsItemDto.TitleDescriptionId = TitleDescriptionId;
									   
												userRightsItemDto.UserRightsType = UserRightsType.ToDto();
														   													userRightsItemDto.DefaultString = DefaultString;
									   
		}
		#endregion
		}
}
