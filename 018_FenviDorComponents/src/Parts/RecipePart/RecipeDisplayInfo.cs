/*
 * Models a recipe display part on a graphics design surface as a CSLA child business object. It is
 * built either with default sections by Child_Create or from a RecipeDisplayInfoDto by
 * Child_Fetch, and Save writes the sections back into the same dto shape, each section handled on
 * its own. Size, location and lock state live in DisplaySettings.Position, and the UI relation
 * overrides carry these values between that Position and the designer's WPF properties. It also
 * exposes its sections through IRecipeDisplayModel, emits the root XAML element of its view, and
 * raises a RecipeSetting change when a localized text inside a recipe item changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.Recipe;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Components.Parts.Recipe.RecipeSetting;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.Query;
using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.Components.Parts.RecipePart
{
    /// <summary>
    /// Seven registered child sections make up the part; only ControlSettings and ButtonViewInfo
    /// have public setters, and the other five are assigned only inside this class during create or
    /// fetch.
    /// </summary>
    [Serializable]
    [ResourceKey("RecipeDataDisplay")]
    public class RecipeDisplayInfo : ComponentBase<RecipeDisplayInfo>, IRecipeDisplayModel
    {
        #region 业务属性声明

        /// <summary>
        /// Norma定义属性
        /// </summary>
        public RecipeNormalData RecipeNormalSetting
        {
            get
            {
                return GetProperty(RecipeNormalSettingProperty);
            }
            private set
            {
                SetProperty(RecipeNormalSettingProperty, value);
            }
        }

        /// <summary>
        /// Each section is registered with RelationshipTypes.Child, so CSLA treats its value as
        /// part of this object's graph and its change events bubble up to OnChildChanged.
        /// </summary>
        public static readonly PropertyInfo<RecipeNormalData> RecipeNormalSettingProperty =
            RegisterProperty<RecipeNormalData>(c => c.RecipeNormalSetting,RelationshipTypes.Child);
        
        public RecipeSettingData RecipeSetting
        {
            get
            {
                return GetProperty(RecipeSettingProperty);
            }
            private set
            {
                SetProperty(RecipeSettingProperty, value);
            }
        }

        public static readonly PropertyInfo<RecipeSettingData> RecipeSettingProperty =
            RegisterProperty<RecipeSettingData>(c => c.RecipeSetting, RelationshipTypes.Child);

        public TableDrawingInfo TableDrawing
        {
            get
            {
                return GetProperty(TableDrawingProperty);
            }
            private set 
            {
                SetProperty(TableDrawingProperty, value);
            }
        }

        public static readonly PropertyInfo<TableDrawingInfo> TableDrawingProperty =
            RegisterProperty<TableDrawingInfo>(c => c.TableDrawing, RelationshipTypes.Child);
        
        /// <summary>
        /// Norma界面功能属性
        /// </summary>
        public RecipeQueryData RecipeQuery
        {
            get
            {
                return GetProperty(RecipeQueryProperty);
            }
            private set
            {
                SetProperty(RecipeQueryProperty, value);
            }
        }

        #region ButtonSettings

        public static readonly PropertyInfo<RecipeQueryData> RecipeQueryProperty =
            RegisterProperty<RecipeQueryData>(c => c.RecipeQuery, RelationshipTypes.Child);

        public ControlSettingsPropertyInfo ControlSettings
        {
            get
            {
                return GetProperty(ControlSettingsProperty);
            }
            set
            {
                SetProperty(ControlSettingsProperty, value);
            }
        }

        public static readonly PropertyInfo<ControlSettingsPropertyInfo> ControlSettingsProperty =
            RegisterProperty<ControlSettingsPropertyInfo>(c => c.ControlSettings, RelationshipTypes.Child);

        /// <summary>
        /// Norma的显示处理
        /// </summary>
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            private set
            {
                SetProperty(DisplaySettingsProperty, value);
            }
        }

        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty =
            RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);

        #endregion

        #endregion

        #region 绘制关联设置声明

        /// <summary>
        /// 位置信息
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            // Throws if DisplaySettings is null. Child_Create and Child_Fetch always set it.
            get { return DisplaySettings.Position; }
        }

        /// <summary>
        /// 视图类型信息
        /// </summary>
        public override Type ViewType
        {
            // This type's Name becomes the element name of the root node that GetViewXamlNode
            // builds.
            get { return typeof(RecipeDisplay);}
        }

        /// <summary>
        /// 按钮配置
        /// </summary>
        public RecipeFunctionButtonViewInfo ButtonViewInfo
        {
            get
            {
                return GetProperty(ButtonViewInfoProperty);
            }
            set
            {
                SetProperty(ButtonViewInfoProperty, value);
            }
        }

        public static readonly PropertyInfo<RecipeFunctionButtonViewInfo> ButtonViewInfoProperty =
            RegisterProperty<RecipeFunctionButtonViewInfo>(c => c.ButtonViewInfo, RelationshipTypes.Child);
        #endregion

        public override GraphicType GraphicType
        {
            get { return GraphicTypes.RecipeDisplay; }
        }

        #region IRecipeDisplayModel インターフェース

        /// <summary>
        /// Each explicit interface member returns the same concrete child object as the class
        /// property, typed as the interface and offered as a getter only.
        /// </summary>
        IRecipeNormalSetting IRecipeDisplayModel.RecipeNormalSetting
        {
            get { return RecipeNormalSetting; }
        }

        IRecipeSetting IRecipeDisplayModel.RecipeSetting
        {
            get { return RecipeSetting; }
        }

        ITableDrawingModel IRecipeDisplayModel.TableDrawing
        {
            get { return TableDrawing; }
        }

        FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition.IDisplaySettingsWithConditionModel IRecipeDisplayModel.DisplaySettings
        {
            get { return DisplaySettings;}
        }

        FenviDor.Hmi.Components.Parts.Recipe.Query.IRecipeQuery IRecipeDisplayModel.RecipeQuery
        {
            get { return RecipeQuery; }
        }

        FenviDor.Hmi.Components.Parts.ControlSetting.IControlSettingsPropertyModel IRecipeDisplayModel.ControlSettings
        {
            get { return ControlSettings; }
        }

        #endregion

        #region 工厂方法

        /// <summary>
        /// Creates a new instance through the CSLA data portal and passes componentId as the create
        /// argument.
        /// </summary>
        public static RecipeDisplayInfo CreateAsChild(int componentId)
        {
            return DataPortal.CreateChild<RecipeDisplayInfo>(componentId);
        }

        protected override void Child_Create()
        {
            // Assignments inside BypassPropertyChecks skip CSLA authorization and business-rule
            // checks, so setting the defaults does not run rules for each property.
            using (BypassPropertyChecks)
            {
                // DisplaySettings is created first because Position lives inside it; the default
                // size is 500 by 360, and the false flag matches the one Child_Fetch passes.
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
                DisplaySettings.Position.Width = 500;
                DisplaySettings.Position.Height = 360;

                // The table starts with a white title background and with both row and column
                // split lines shown.
                TableDrawing = TableDrawingInfo.CreateAsChild();
                TableDrawing.TitleBackgroundColor = "White";
                TableDrawing.UseRowSplitLine = true;
                TableDrawing.UseColumnSplitLine = true;

                // The normal, recipe setting and query sections are plain objects built with new
                // rather than through the data portal.
                RecipeNormalSetting = new RecipeNormalData();
                RecipeSetting = new RecipeSettingData();
                RecipeQuery = new RecipeQueryData();
                ControlSettings = ControlSettingsPropertyInfo.CreateAsChild();
                ButtonViewInfo = RecipeFunctionButtonViewInfo.CreateAsChild();
            }

            // The base creation step runs only after every child section has been assigned.
            base.Child_Create();
        }

        /// <summary>
        /// Rebuilds an instance from a transfer object through the CSLA data portal, which hands
        /// the dto to the private Child_Fetch below.
        /// </summary>
        public static RecipeDisplayInfo FetchAsChild(RecipeDisplayInfoDto dto)
        {
            return DataPortal.FetchChild<RecipeDisplayInfo>(dto);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(RecipeDisplayInfoDto dto)
        {
            // Only parts present in the transfer object replace what the model holds. A null
            // section leaves that property unset here, except for the display settings, the
            // recipe setting and the buttons, which fall back to defaults.
            if (dto == null) throw new ArgumentNullException("dto");

            using (BypassPropertyChecks)
            {
                // For example, a dto that holds only ButtonViewInfo gives a default
                // DisplaySettings, a default RecipeSetting whose RecipeId is passed to the
                // buttons, and table, normal, query and control sections left at their default.
                if (dto.DisplaySettings != null)
                {
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(dto.DisplaySettings, false);
                }
                else
                {
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
                }

                if (dto.TableDrawingInfo != null)
                    TableDrawing = TableDrawingInfo.FetchAsChild(dto.TableDrawingInfo);

                if (dto.RecipeNormalSetting !=null)
                    RecipeNormalSetting = new RecipeNormalData(dto.RecipeNormalSetting);

                if (dto.RecipeSetting != null)
                    RecipeSetting = new RecipeSettingData(dto.RecipeSetting);
                else
                    RecipeSetting = new RecipeSettingData();

                if (dto.RecipeQuery != null)
                    RecipeQuery = new RecipeQueryData(dto.RecipeQuery);

                if (dto.ControlSettings != null)
                    ControlSettings = ControlSettingsPropertyInfo.FetchAsChild(dto.ControlSettings);

                // RecipeSetting must be read before this point because its RecipeId is handed to
                // the buttons. If the transfer object had no recipe setting, a default one is used.
                if (dto.ButtonViewInfo != null)
                    ButtonViewInfo = RecipeFunctionButtonViewInfo.FetchAsChild(dto.ButtonViewInfo,RecipeSetting.RecipeId);
                else
                    ButtonViewInfo = RecipeFunctionButtonViewInfo.CreateAsChild();
            }
            // The base fetch reads the dto's shared data only after all the recipe sections are in
            // place.
            base.Child_Fetch(dto);
        }

        /// <summary>
        /// Fills the caller's dto in place and returns that same object; a null section here leaves
        /// the dto's matching value as it was, and a missing dto section is created before it is
        /// written.
        /// </summary>
        public RecipeDisplayInfoDto Save(RecipeDisplayInfoDto dto)
        {
            if (dto == null) throw new ArgumentNullException("dto");

            if (DisplaySettings != null)
            {
                if (dto.DisplaySettings == null)
                    dto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();

                DisplaySettings.Save(dto.DisplaySettings);
            }

            if (TableDrawing != null)
            {
                if (dto.TableDrawingInfo == null)
                    dto.TableDrawingInfo = new TableDrawingInfoDto();

                TableDrawing.Save(dto.TableDrawingInfo);
            }

            if (RecipeNormalSetting != null)
            {
                if(dto.RecipeNormalSetting == null)
                    dto.RecipeNormalSetting = new RecipeNormalDto();

                // The normal, recipe setting and query sections replace the dto's value with the
                // object returned by SaveTo, while the other sections write into the dto object
                // already present.
                dto.RecipeNormalSetting = RecipeNormalSetting.SaveTo();
            }

            if (RecipeSetting != null)
            {
                if (dto.RecipeSetting == null)
                    dto.RecipeSetting = new RecipeSettingDto();

                dto.RecipeSetting = RecipeSetting.SaveTo();
            }

            if (RecipeQuery != null)
            {
                if (dto.RecipeQuery == null)
                    dto.RecipeQuery = new RecipeQueryDto();

                dto.RecipeQuery = RecipeQuery.SaveTo();
            }
            
            if (ControlSettings != null)
            {
                if (dto.ControlSettings == null)
                    dto.ControlSettings = new ControlSettingsPropertyInfoDto();

                ControlSettings.Save(dto.ControlSettings);
            }

            if (ButtonViewInfo != null)
            {
                if (dto.ButtonViewInfo == null)
                    dto.ButtonViewInfo = new RecipeFunctionButtonViewInfoDto();

                ButtonViewInfo.Save(dto.ButtonViewInfo);
            }

            // The base class writes its shared fields last, after every recipe section.
            base.Save(dto);

            return dto;
        }
        #endregion

        # region 重写基类方法
        /// <summary>
        /// Builds an empty root element named after ViewType in the component XAML namespace,
        /// declaring that namespace under the fsSharps prefix and the standard WPF presentation
        /// namespace as the default.
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            return new XElement(
               XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + (ViewType.Name),
               new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.com/xaml/presentation"),
               new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

         /// <summary>
         /// Pairs the position model properties with WPF Width, Height, Canvas.Left, Canvas.Top and
         /// the designer lock property; the last three pairs pass true as a third argument, which
         /// width and height do not.
         /// </summary>
         protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
         {
             relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.WidthProperty, FrameworkElement.WidthProperty));
             relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.HeightProperty, FrameworkElement.HeightProperty));
             relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.XProperty, Canvas.LeftProperty,true));
             relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.YProperty, Canvas.TopProperty,true));
             relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));

             base.AddUiPropertiesRelation(relations);
         }

        /// <summary>
        /// Size and location are matched on the model property and the lock on the UI property;
        /// each matched value goes through ToString and is then parsed, so a double 120.5 and the
        /// string "120.5" both set Width to 120.5.
        /// </summary>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                // double.Parse uses the current culture, so the text form of the value must follow
                // that culture's decimal separator.
                DisplaySettings.Position.Width = double.Parse(value.ToString());
                return;
            }

            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                DisplaySettings.Position.Height = double.Parse(value.ToString());
                return;
            }

            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
            {
                DisplaySettings.Position.X = double.Parse(value.ToString());
                return;
            }

            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
            {
                DisplaySettings.Position.Y = double.Parse(value.ToString());
                return;
            }

            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                // bool.Parse accepts "True" or "false" in any letter case; any other text throws a
                // FormatException.
                DisplaySettings.Position.IsLocked = bool.Parse(value.ToString());
                return;
            }

            // Relations that match none of the five position cases are handled by the base class.
            base.SetUIPropertyValue(relation, value);
        }

        /// <summary>
        /// Mirrors SetUIPropertyValue: the same five relations are read from
        /// DisplaySettings.Position and returned boxed, and every other relation is handled by the
        /// base class.
        /// </summary>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
                return DisplaySettings.Position.Width;

            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
                return DisplaySettings.Position.Height;

            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
                return DisplaySettings.Position.X;

            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
                return DisplaySettings.Position.Y;

            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
                return DisplaySettings.Position.IsLocked;
            return base.GetUIPropertyValue(relation);
        }

         /// <summary>
         /// Only the lock attribute is placed in the component namespace that GetViewXamlNode
         /// declares; every other attribute keeps the name the base class gives it.
         /// </summary>
         protected override XName GetXamlAttributeName(UIPropertyRelation relation)
         {
             if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
                 return XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();

             return base.GetXamlAttributeName(relation);
         }

        /// <summary>
        /// 更新图标Key值。
        /// </summary>
        protected override void UpdateIconKeyCore()
        {
            // The icon key is fixed and does not depend on any state of the part.
            IconKey = "Icon.FenviDor.FormulaTran";
        }

        /// <summary>
        /// 更新显示名称。
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            // The display name is just ComponentNameWithId, with nothing appended.
            var displayText = new StringBuilder();
            displayText.Append(ComponentNameWithId);
            DisplayName = displayText.ToString();
        }
         
        /// <summary>
        /// Re-raises a RecipeSetting change when a LocalizedLanguageData child changes its Text and
        /// that object is held in some recipe item's LocalizedLanguageList, so listeners bound to
        /// RecipeSetting see edits to item texts.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
         {
             base.OnChildChanged(e);

             if (e.PropertyChangedArgs != null)
             {
                 if (e.PropertyChangedArgs.PropertyName == "Text")
                 {
                     var childObj = e.ChildObject as LocalizedLanguageData;
                     // RecipeSetting itself is not null-checked because both Child_Create and
                     // Child_Fetch assign it; a Text change on any other kind of child is ignored.
                     if (childObj != null && RecipeSetting.RecipeItemSettingList != null)
                     {
                         if(RecipeSetting.RecipeItemSettingList.Any(recipeItem => recipeItem.LocalizedLanguageList.Contains(childObj)))
                             OnPropertyChanged(RecipeSettingProperty.Name);
                     }
                 }
             }
         }
         
         #endregion
    }
}
