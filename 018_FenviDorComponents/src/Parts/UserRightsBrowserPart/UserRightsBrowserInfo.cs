/*
 * Holds the design-time model of a user rights browser graphic as a CSLA child object with four
 * child parts: table styling, general settings, query settings and display settings. New instances
 * get defaults in Child_Create, loaded ones are rebuilt from a DTO in Child_Fetch, and Save writes
 * the parts back into a DTO, creating missing DTO sections as needed. Size, position and lock
 * state live in DisplaySettings.Position. The UI relation methods translate between those values
 * and the WPF Width, Height, Canvas.Left, Canvas.Top and design-time lock properties.
 * GetViewXamlNode and GetXamlAttributeName decide how the view is written as XAML.
 */
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Csla;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.QueryProperty;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;

namespace FenviDor.Components.Parts.UserRightsBrowserPart
{
	/// <summary>
	/// 以资料形式显示 控件 信息。
	/// </summary>
	[Serializable]
    [ResourceKeyAttribute("FenviDor.Components.Parts.UserRightsBrowserPart.BrowserTitle")] 
	public class UserRightsBrowserInfo : ComponentBase<UserRightsBrowserInfo>, IUpdatableComponent, IUserRightsBrowserModel
    {
        /// <summary>
        /// XML namespace of the designer's shape elements; it names the root view element, is bound
        /// to the fsSharps prefix, and qualifies the lock attribute.
        /// </summary>
        private static readonly XNamespace PresentationNamespace = XNamespace.Get("http://schemas.designer.example/xaml/presentation");

        /// <summary>
        /// Standard WPF presentation namespace, written as the default xmlns of the view element.
        /// </summary>
        private static readonly XNamespace WindowsXamlNamespace = XNamespace.Get("http://schemas.microsoft.com/winfx/2006/xaml/presentation");

        /// <summary>
		/// 获取此模型的图形类型。
		/// </summary>
		public override GraphicType GraphicType
		{
			get { return GraphicTypes.UserRightsBrowser; }
		
		}
		
		  #region [属性]

        #region TableDrawing
		/// <summary>
		/// Registered as a CSLA child, so the table styling object is parented to this component
		/// and its state counts toward this object's dirty and valid status; the same holds for the
		/// other three registered parts.
		/// </summary>
		public static readonly PropertyInfo<TableDrawingInfo> TableDrawingProperty = RegisterProperty<TableDrawingInfo>(c => c.TableDrawing, RelationshipTypes.Child);
		
		public TableDrawingInfo TableDrawing
		{
			get { return GetProperty(TableDrawingProperty); }

            // The setters are private, so the parts are only replaced in Child_Create and
            // Child_Fetch, and outside callers edit the child objects in place.
            private set { SetProperty(TableDrawingProperty, value); }
        }
        #endregion


        #region UserRightsNormalPropertyInfo
		public static readonly PropertyInfo<UserRightsNormalPropertyInfo> UserRightsNormalPropertyInfoProperty = RegisterProperty<UserRightsNormalPropertyInfo>(c => c.UserRightsNormalPropertyInfo, RelationshipTypes.Child);
		
		public UserRightsNormalPropertyInfo UserRightsNormalPropertyInfo
        {
			get { return GetProperty(UserRightsNormalPropertyInfoProperty); }

            private set { SetProperty(UserRightsNormalPropertyInfoProperty, value); }
        }
        #endregion

        #region UserRightQueryPropertyInfo
		public static readonly PropertyInfo<UserRightQueryPropertyInfo> UserRightQueryPropertyInfoProperty = RegisterProperty<UserRightQueryPropertyInfo>(c => c.UserRightQueryPropertyInfo, RelationshipTypes.Child);
		
		public UserRightQueryPropertyInfo UserRightQueryPropertyInfo
		{
			get { return GetProperty(UserRightQueryPropertyInfoProperty); }

            private set { SetProperty(UserRightQueryPropertyInfoProperty, value); }
        }
        #endregion

        #region DisplaySettings
		public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty = RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);
		
		public DisplaySettingsWithConditionModelInfo DisplaySettings
		{
			get { return GetProperty(DisplaySettingsProperty); }

            private set { SetProperty(DisplaySettingsProperty, value); }
        }
        #endregion

        #endregion



        /// <summary>
        /// 获取用于编辑图形外观属性的位置信息。
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            // Reads through DisplaySettings, so it requires DisplaySettings to have been set by
            // Child_Create or by a fetched DTO that contains it; the UI mapping methods below have
            // the same requirement.
            get { return DisplaySettings.Position; }
        }

        /// <summary>
        /// 获取此对象视图的类型。
        /// </summary>
        public override Type ViewType
        {
            // Its Name also becomes the local name of the root XAML element built by
            // GetViewXamlNode.
            get { return typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.UserRightsBrowser); }
        }

        #region IUserRightsBrowserModel 成员

        /// <summary>
        /// 获取用户权限相关属性。
        /// </summary>
        IUserRightQueryPropertyModel IUserRightsBrowserModel.UserRightQueryPropertyInfo
        {
            // The explicit interface members expose the concrete parts only through their model
            // interfaces to code that works with IUserRightsBrowserModel.
            get { return UserRightQueryPropertyInfo; }
        }

        /// <summary>
        /// 获取外观设置。
        /// </summary>
        IDisplaySettingsWithConditionModel IUserRightsBrowserModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        /// <summary>
        /// 获取常规用户权限相关属性。
        /// </summary>
        IUserRightsNormalPropertyModel IUserRightsBrowserModel.UserRightsNormalPropertyInfo
        {
            get { return UserRightsNormalPropertyInfo; }
        }


        #endregion

        /// <summary>
        /// 获取一个能够表示该图形所对应的XML元素。
        /// </summary>
        /// <returns>一个表示该图形XML元素。</returns>
        protected override XElement GetViewXamlNode()
        {
            // Builds an empty root element, for example UserRightsBrowser in the presentation
            // namespace, declaring that namespace under the fsSharps prefix and the WPF namespace
            // as the default, so LINQ to XML writes the element with the fsSharps prefix.
            return new XElement(
                 PresentationNamespace + ViewType.Name,
                 new XAttribute(XNamespace.Xmlns + "fsSharps", PresentationNamespace.NamespaceName),
                 new XAttribute(XNamespace.None + "xmlns", WindowsXamlNamespace.NamespaceName)
                );
        }

		/// <summary>
		/// 创建子对象。
		/// </summary>
		/// <param name="componentId">组件标识。</param>
		/// <returns>创建的对象实例。</returns>
		public static UserRightsBrowserInfo CreateAsChild(int componentId)
		{
			// Creates a new child through the CSLA data portal, passing componentId to the
			// matching create handler.
			return DataPortal.CreateChild<UserRightsBrowserInfo>(componentId);
		}

		/// <summary>
		/// 创建子对象。
		/// </summary>
		protected override void Child_Create()
		{
			//此方法必须添加到Bypass块中。
			using (BypassPropertyChecks)
			{
				//设置表格样式。
				this.TableDrawing = TableDrawingInfo.CreateAsChild();
				// New browsers start with a white title background; fetched ones keep the saved
				// value.
				this.TableDrawing.TitleBackgroundColor = "White";

				//创建显示设置条件。
				DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
				UserRightsNormalPropertyInfo = UserRightsNormalPropertyInfo.CreateAsChild();

				this.UserRightQueryPropertyInfo = UserRightQueryPropertyInfo.CreateAsChild();

			}
			// The base initialization runs last, so all four parts already exist when it executes.
			base.Child_Create();
		}
		/// <summary>
		/// 获取<see cref="UIPropertyRelation"/>映射业务属性。
        /// </summary>
        /// <param name="relations">要添加关联的集合。</param>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
		{
            // Width and height map to the element's FrameworkElement size.
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.WidthProperty, FrameworkElement.WidthProperty));
			relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.HeightProperty, FrameworkElement.HeightProperty));

            //根据情况设置Left和Top。
			relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.XProperty, Canvas.LeftProperty, true));
			relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.YProperty, Canvas.TopProperty, true));
			// The lock state is paired with a design-time attached property; SetUIPropertyValue
			// and GetUIPropertyValue match this relation by UIProperty, not by ModelProperty.
			relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));
			// Base relations are added after these, so this component's entries come first in the
			// collection.
			base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// 设置UI属性的值。
        /// </summary>
        /// <param name="relation">业务属性和UI属性之间的关联关系。</param>
        /// <param name="value">UI属性的值。</param>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
		{
			//映射宽度和高度。
			if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
			{
				// Converts through the string form so any boxed number or numeric string works: a
				// value of 120.5 becomes "120.5" and parses back to 120.5. A null value throws.
				DisplaySettings.Position.Width = Double.Parse(value.ToString());
				// Each handled relation returns early, so the base implementation only sees
				// relations this class does not map.
				return;
			}
			if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
			{
				DisplaySettings.Position.Height = Double.Parse(value.ToString());
				return;
			}

			//根据情况设置Left和Top。
			if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
			{
				DisplaySettings.Position.X = Double.Parse(value.ToString());
				return;
			}
			if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
			{
				DisplaySettings.Position.Y = Double.Parse(value.ToString());
				return;
			}

			if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
			{
				// Boolean.Parse accepts "True" or "False" in any letter case and throws on any
				// other text.
				DisplaySettings.Position.IsLocked = Boolean.Parse(value.ToString());
				return;
			}
			base.SetUIPropertyValue(relation, value);
		}

		/// <summary>
		/// 获取UI属性的值。
		/// </summary>
		/// <param name="relation">业务属性和UI属性之间的关联关系。</param>
		/// <returns>业务属性的值。</returns>
		public override object GetUIPropertyValue(UIPropertyRelation relation)
		{
			//映射宽度和高度。
			if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
			{
				// Mirrors SetUIPropertyValue: values come boxed from DisplaySettings.Position, as
				// double for size and coordinates and bool for the lock.
				return DisplaySettings.Position.Width;
			}
			if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
			{
				return DisplaySettings.Position.Height;
			}
			if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
			{
				return DisplaySettings.Position.X;
			}
			if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
			{
				return DisplaySettings.Position.Y;
			}
			if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
			{
				return DisplaySettings.Position.IsLocked;
			}
			return base.GetUIPropertyValue(relation);
		}

		/// <summary>
		/// 获取此业务属性关联的XAML属性的名称。
		/// </summary>
		/// <param name="relation">属性关联。</param>
		/// <returns>属性名称。</returns>
		protected override XName GetXamlAttributeName(UIPropertyRelation relation)
		{
			if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
				// Moves the base attribute name into the presentation namespace, so the lock is
				// written as a prefixed attribute. This relies on the base name having no
				// namespace, because XName.ToString would otherwise put the namespace in braces in
				// front of the local name.
				return PresentationNamespace + base.GetXamlAttributeName(relation).ToString();
			}
			return base.GetXamlAttributeName(relation);
		}
		#region [GENERATED CODE NOT ALLOWED TO MODIFY]
		/// <summary>
		/// Child Fetch --USING CUSTOM
		/// </summary>
		/// <param name="userRightsBrowserInfoDto">The data transfer object.</param>
		/// <returns></returns>
		public static UserRightsBrowserInfo FetchAsChild(UserRightsBrowserInfoDto userRightsBrowserInfoDto)
		{
            // Rebuilds an existing component from its DTO via the data portal, which calls
            // Child_Fetch.
            return DataPortal.FetchChild<UserRightsBrowserInfo>(userRightsBrowserInfoDto);
		}
		
		/// <summary>
		/// 加载
		/// </summary>
		[UsedImplicitly]
        [System.Reflection.Obfuscation]
		private void Child_Fetch(UserRightsBrowserInfoDto userRightsBrowserInfoDto)
		{
			if (userRightsBrowserInfoDto == null)
            { 
                throw new ArgumentNullException("userRightsBrowserInfoDto");
            }
			
			using(BypassPropertyChecks)
			{
				// A null DTO section leaves the matching part unset rather than creating a default
				// one as Child_Create does.
				if (userRightsBrowserInfoDto.TableDrawing != null)
				{
					TableDrawing = TableDrawingInfo.FetchAsChild(userRightsBrowserInfoDto.TableDrawing);
				}
				if (userRightsBrowserInfoDto.UserRightsNormalPropertyInfo != null)
				{
					UserRightsNormalPropertyInfo = UserRightsNormalPropertyInfo.FetchAsChild(userRightsBrowserInfoDto.UserRightsNormalPropertyInfo);
				}
				if (userRightsBrowserInfoDto.UserRightQueryPropertyInfo != null)
				{
                    UserRightQueryPropertyInfo = Parts.UserRightsBrowserPart.UserRightQueryPropertyInfo.FetchAsChild(userRightsBrowserInfoDto.UserRightQueryPropertyInfo);
				}
            	if (userRightsBrowserInfoDto.DisplaySettings != null)
				{
					// Passes the same false argument that Child_Create uses, so fetched and new
					// display settings are built alike.
					DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(userRightsBrowserInfoDto.DisplaySettings, false);
				}
			
			}
			// Base fields load after the parts, in the same order Save uses, which also calls the
			// base last.
			base.Child_Fetch(userRightsBrowserInfoDto);
		}
		
		/// <summary>
		/// 保存
		/// </summary>
		public UserRightsBrowserInfoDto Save(UserRightsBrowserInfoDto userRightsBrowserInfoDto)
		{
			if(userRightsBrowserInfoDto == null)
            { 
                throw new ArgumentNullException("userRightsBrowserInfoDto");
            }
			
			// Null parts are skipped, leaving their DTO sections as they were; an existing DTO
			// section is reused and overwritten rather than replaced.
			if (TableDrawing != null)
			{
				if (userRightsBrowserInfoDto.TableDrawing == null)
				{
					userRightsBrowserInfoDto.TableDrawing = new TableDrawingInfoDto();
				}
                TableDrawing.Save(userRightsBrowserInfoDto.TableDrawing);
			}
			if (UserRightsNormalPropertyInfo != null)
			{
				if (userRightsBrowserInfoDto.UserRightsNormalPropertyInfo == null)
				{
					userRightsBrowserInfoDto.UserRightsNormalPropertyInfo = new UserRightsNormalPropertyInfoDto();
				}
                UserRightsNormalPropertyInfo.Save(userRightsBrowserInfoDto.UserRightsNormalPropertyInfo);
			}
			if (UserRightQueryPropertyInfo != null)
			{
				if (userRightsBrowserInfoDto.UserRightQueryPropertyInfo == null)
				{
					userRightsBrowserInfoDto.UserRightQueryPropertyInfo = new UserRightQueryPropertyInfoDto();
				}
                UserRightQueryPropertyInfo.Save(userRightsBrowserInfoDto.UserRightQueryPropertyInfo);
			}
			if (DisplaySettings != null)
			{
				if (userRightsBrowserInfoDto.DisplaySettings == null)
				{
					userRightsBrowserInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
				}
                DisplaySettings.Save(userRightsBrowserInfoDto.DisplaySettings);
			}
			
  
    		base.Save(userRightsBrowserInfoDto);
			// Returns the same DTO instance that was passed in, now filled.
			return userRightsBrowserInfoDto;
		}
		#endregion

        #region IUpdatableComponent

        /// <summary>
        /// 更新Icon
        /// </summary>
        protected override void UpdateIconKeyCore()
        {
            // Every instance uses the same fixed icon resource key, whatever its settings.
            IconKey = "Icon.FenviDor.UserRights";
        }

        #endregion //IUpdatableComponent

	}
}
