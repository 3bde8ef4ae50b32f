/*
 * Holds the editor-side model of the recipe display component and maps it to and from
 * RecipeDisplayInfoDto. RecipeDisplayModel combines several sections: normal setting, recipe
 * setting, table drawing, query, display settings, control settings and function-button data. Load
 * builds each section from its DTO part, and Save writes each non-null section back, with the base
 * component data handled last both ways. The function-button data is loaded through a child
 * data-portal fetch and is given the recipe id taken from the recipe-setting section. For that
 * reason the recipe setting must be loaded first. The static table supplies the tab location
 * frames used to address each section.
 */
using System;
using System.Reflection;
using ContinuousLinq;
using Csla;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons;
using FenviDor.Components.Common;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.Recipe;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Components.Parts.Recipe.Query;
using FenviDor.Hmi.Components.Parts.Recipe.RecipeSetting;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.Query;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Model;
using ComponentBaseModel = FenviDor.Hmi.Models.Components.ComponentBaseModel;

namespace FenviDor.Hmi.Models.Components.Parts.RecipePart
{
    /// <summary>
    /// Location frames, one per editor tab. Each property builds a new frame on every access and
    /// identifies its tab by a fixed name.
    /// </summary>
    public static class RecipeDisplayLocationTable
    {
        public static TabItemLocationFrame RecipeNormalSetting => new TabItemLocationFrame("RecipeNormalSetting");
        public static TabItemLocationFrame RecipeSetting => new TabItemLocationFrame("RecipeSetting");
        public static TabItemLocationFrame RecipeQuery => new TabItemLocationFrame("RecipeQuery");
        public static TabItemLocationFrame TableDrawing => new TabItemLocationFrame("TableDrawing");
        public static TabItemLocationFrame DisplaySettings => new TabItemLocationFrame("DisplaySettings");
        public static TabItemLocationFrame ControlSettings => new TabItemLocationFrame("ControlSettings");
    }

    /// <summary>
    /// A child business object built on registered properties; every public property reads and
    /// writes through its registered PropertyInfo.
    /// </summary>
    public class RecipeFunctionButtonData : XmlModelBase<RecipeFunctionButtonData>
    {
        #region Property

        /// <summary>
        /// Registered as a child relationship, so the font object is treated as a child of this
        /// object rather than as a plain value.
        /// </summary>
        public static readonly PropertyInfo<NewFontWithPostionData> FontDataProperty =
            RegisterProperty<NewFontWithPostionData>(c => c.FontData, RelationshipTypes.Child);
        /// <summary>
        /// 字体对象
        /// </summary>
        public NewFontWithPostionData FontData {
            get { return GetProperty(FontDataProperty); }
            set { SetProperty(FontDataProperty, value); }
        }

        /// <summary>
        /// 配方Id
        /// </summary>
        public static readonly PropertyInfo<Guid?> RecipeIdProperty =
            RegisterProperty<Guid?>(c => c.RecipeId);
        /// <summary>
        /// Nullable; it holds whatever id the loader passes in, which may be null.
        /// </summary>
        public Guid? RecipeId
        {
            get { return GetProperty(RecipeIdProperty); }
            set { SetProperty(RecipeIdProperty, value); }
        }
        
        /// <summary>
        /// Twelve visibility flags. Each one maps one-to-one to the DTO field of the same name in
        /// Child_Fetch and in Save, so a new flag needs a registration, a property and lines in
        /// both methods.
        /// </summary>
        public static readonly PropertyInfo<bool> ButtonAddProperty = RegisterProperty<bool>(c => c.ButtonAdd);
        public static readonly PropertyInfo<bool> ButtonDownloadProperty = RegisterProperty<bool>(c => c.ButtonDownload);
        public static readonly PropertyInfo<bool> ButtonDeleteProperty = RegisterProperty<bool>(c => c.ButtonDelete);
        public static readonly PropertyInfo<bool> ButtonUploadProperty = RegisterProperty<bool>(c => c.ButtonUpload);
        public static readonly PropertyInfo<bool> ButtonModifyProperty = RegisterProperty<bool>(c => c.ButtonModify);
        public static readonly PropertyInfo<bool> TitleNameProperty = RegisterProperty<bool>(c => c.TitleName);
        public static readonly PropertyInfo<bool> ButtonQueryProperty = RegisterProperty<bool>(c => c.ButtonQuery);
        public static readonly PropertyInfo<bool> StatusPromptProperty = RegisterProperty<bool>(c => c.StatusPrompt);
        public static readonly PropertyInfo<bool> ButtonSaveProperty = RegisterProperty<bool>(c => c.ButtonSave);
        public static readonly PropertyInfo<bool> ImportRecipeProperty = RegisterProperty<bool>(c => c.ImportRecipe);
        public static readonly PropertyInfo<bool> ButtonCopyProperty = RegisterProperty<bool>(c => c.ButtonCopy);
        public static readonly PropertyInfo<bool> ExportRecipeProperty = RegisterProperty<bool>(c => c.ExportRecipe);


        public bool ButtonAdd
        {
            get { return GetProperty(ButtonAddProperty); }
            set { SetProperty(ButtonAddProperty, value); }
        }

        public bool ButtonDownload
        {
            get { return GetProperty(ButtonDownloadProperty); }
            set { SetProperty(ButtonDownloadProperty, value); }
        }

        public bool ButtonDelete
        {
            get { return GetProperty(ButtonDeleteProperty); }
            set { SetProperty(ButtonDeleteProperty, value); }
        }

        public bool ButtonUpload
        {
            get { return GetProperty(ButtonUploadProperty); }
            set { SetProperty(ButtonUploadProperty, value); }
        }

        public bool ButtonModify
        {
            get { return GetProperty(ButtonModifyProperty); }
            set { SetProperty(ButtonModifyProperty, value); }
        }
        public bool TitleName
        {
            get { return GetProperty(TitleNameProperty); }
            set { SetProperty(TitleNameProperty, value); }
        }

        public bool ButtonQuery
        {
            get { return GetProperty(ButtonQueryProperty); }
            set { SetProperty(ButtonQueryProperty, value); }
        }

        public bool StatusPrompt
        {
            get { return GetProperty(StatusPromptProperty); }
            set { SetProperty(StatusPromptProperty, value); }
        }
        public bool ButtonSave
        {
            get { return GetProperty(ButtonSaveProperty); }
            set { SetProperty(ButtonSaveProperty, value); }
        }

        public bool ImportRecipe
        {
            get { return GetProperty(ImportRecipeProperty); }
            set { SetProperty(ImportRecipeProperty, value); }
        }

        public bool ButtonCopy
        {
            get { return GetProperty(ButtonCopyProperty); }
            set { SetProperty(ButtonCopyProperty, value); }
        }

        public bool ExportRecipe
        {
            get { return GetProperty(ExportRecipeProperty); }
            set { SetProperty(ExportRecipeProperty, value); }
        }

        #endregion

        #region Factory Method

        /// <summary>
        /// Goes through the data portal, which calls Child_Fetch with the same two arguments.
        /// Constructing the object directly would skip loading.
        /// </summary>
        public static RecipeFunctionButtonData FetchAsChild(RecipeFunctionButtonViewInfoDto displaySettingsWithConditionInfoDto, Guid? recipeId)
        {
            return DataPortal.FetchChild<RecipeFunctionButtonData>(displaySettingsWithConditionInfoDto, recipeId);
        }

        /// <summary>
        /// Called by the data portal, not by code in this document.
        /// </summary>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(RecipeFunctionButtonViewInfoDto displaySettingsWithConditionInfoDto, Guid? recipeId)
        {
            if (displaySettingsWithConditionInfoDto == null)
            {
                throw new ArgumentNullException("displaySettingsWithConditionInfoDto");
            }
            // Property checks are bypassed while loading, so assigning the stored values does not
            // go through the checks that setters normally run.
            using (BypassPropertyChecks)
            {
                ButtonAdd = displaySettingsWithConditionInfoDto.ButtonAdd;
                ButtonDownload = displaySettingsWithConditionInfoDto.ButtonDownload;
                ButtonDelete = displaySettingsWithConditionInfoDto.ButtonDelete;
                ButtonUpload = displaySettingsWithConditionInfoDto.ButtonUpload;
                ButtonModify = displaySettingsWithConditionInfoDto.ButtonModify;
                TitleName = displaySettingsWithConditionInfoDto.TitleName;
                ButtonQuery = displaySettingsWithConditionInfoDto.ButtonQuery;
                StatusPrompt = displaySettingsWithConditionInfoDto.StatusPrompt;
                ButtonSave = displaySettingsWithConditionInfoDto.ButtonSave;
                ImportRecipe = displaySettingsWithConditionInfoDto.ImportRecipe;
                ButtonCopy = displaySettingsWithConditionInfoDto.ButtonCopy;
                ExportRecipe = displaySettingsWithConditionInfoDto.ExportRecipe;
                // The recipe id is written into the incoming DTO as well as onto this object, so
                // both hold the caller's id after loading.
                displaySettingsWithConditionInfoDto.RecipeId = recipeId;
                RecipeId = recipeId;
                displaySettingsWithConditionInfoDto.RecipeId = recipeId;
                // A DTO with no font gets the default font-with-position, with the font name
                // replaced by the one the current project's global configuration gives for its
                // font library type.
                if (displaySettingsWithConditionInfoDto.FontData != null)
                {
                    FontData = new NewFontWithPostionData(displaySettingsWithConditionInfoDto.FontData);
                }
                else
                {
                    FontData = new NewFontWithPostionData(FenviDor.Font.NewFontWithPostionDto.Default());
                    FontData.FontWithStyle.Font.FontName = HmiServices.ProjectService.CurrentProject?.Services.GlobalConfigurationService.GetFontNameByFontLibType();
                }
            }
        }

        #endregion

        #region Save

        /// <summary>
        /// Copies every flag and the recipe id into the given DTO. The font is written only when
        /// present, so a null FontData leaves any font the DTO already holds unchanged.
        /// </summary>
        public void Save(RecipeFunctionButtonViewInfoDto recipeFunctionButtonViewInfoDto)
        {
            if (recipeFunctionButtonViewInfoDto == null)
            {
                throw new ArgumentNullException("recipeFunctionButtonViewInfoDto");
            }

            recipeFunctionButtonViewInfoDto.ButtonAdd = ButtonAdd;
            recipeFunctionButtonViewInfoDto.ButtonDownload = ButtonDownload;
            recipeFunctionButtonViewInfoDto.ButtonDelete = ButtonDelete;
            recipeFunctionButtonViewInfoDto.ButtonUpload = ButtonUpload;
            recipeFunctionButtonViewInfoDto.ButtonModify = ButtonModify;
            recipeFunctionButtonViewInfoDto.TitleName = TitleName;
            recipeFunctionButtonViewInfoDto.ButtonQuery = ButtonQuery;
            recipeFunctionButtonViewInfoDto.StatusPrompt = StatusPrompt;
            recipeFunctionButtonViewInfoDto.ButtonSave = ButtonSave;
            recipeFunctionButtonViewInfoDto.ImportRecipe = ImportRecipe;
            recipeFunctionButtonViewInfoDto.ButtonCopy = ButtonCopy;
            recipeFunctionButtonViewInfoDto.ExportRecipe = ExportRecipe;
            recipeFunctionButtonViewInfoDto.RecipeId = RecipeId;
            if (FontData != null)
            {
                recipeFunctionButtonViewInfoDto.FontData = FontData.SaveTo();
            }
        }
        #endregion
    }

    /// <summary> 配方数据框图地址长度发生变化消息
    /// 
    /// </summary>
    public class RecipeHiddenAddressLengthChangedMessage
    {
        public Guid RecipeId { get; set; }
    }

    /// <summary> 配方数据框图地址长度发生变化消息
    ///
    /// </summary>
    public class RecipeQueryAddressLengthChangedMessage
    {
        public Guid RecipeId { get; set; }
    }


    /// <summary>
    /// The section properties are plain auto-properties. A section can be null when the DTO lacked
    /// it, except RecipeSetting and DisplaySettings, which LoadCore always assigns.
    /// </summary>
    [Serializable]
    public class RecipeDisplayModel : ComponentBaseModel, IRecipeDisplayModel
    {
        /// <summary>普通设置
        /// 普通设置
        /// </summary>
        public FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData.RecipeNormalData RecipeNormalSetting { get; set; }

        /// <summary>数据配置
        /// 数据配置
        /// </summary>
        public FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig.RecipeSettingData RecipeSetting { get; set; }

        /// <summary>表格绘制
        ///
        /// </summary>
        public TableDrawingModel TableDrawing { get; set; }

        /// <summary>配方查询
        ///
        /// </summary>
        public FenviDor.Hmi.Models.Components.Parts.RecipePart.Query.RecipeQueryData RecipeQuery { get; set; }

        /// <summary>控制设置
        ///
        /// </summary>
        public FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel ControlSettings { get; set; }

        /// <summary>显示设置
        ///
        /// </summary>
        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        /// <summary>
        /// 配方功能提示按钮数据
        /// </summary>
        public RecipeFunctionButtonData RecipeFunctionButton { get; set; }

        #region Load Save

        /// <summary>
        /// This hides the base Load with a recipe-specific version. A null DTO throws before any
        /// model is created.
        /// </summary>
        [NotNull]
        public new static RecipeDisplayModel Load(RecipeDisplayInfoDto recipeDisplayInfoDto)
        {
            if (recipeDisplayInfoDto == null)
            {
                throw new ArgumentNullException("recipeDisplayInfoDto");
            }
            var result = new RecipeDisplayModel();
            result.LoadCore(recipeDisplayInfoDto);
            return result;
        }

        /// <summary>
        /// Only the sections present in the DTO are loaded; the others keep their default of null,
        /// except the recipe setting and the display settings, which fall back to defaults.
        /// The base part is loaded last, after all sections.
        /// </summary>
        private void LoadCore(RecipeDisplayInfoDto recipeDisplayInfoDto)
        {
            if (recipeDisplayInfoDto.RecipeNormalSetting != null)
            {
                RecipeNormalSetting = new RecipeNormalData(recipeDisplayInfoDto.RecipeNormalSetting);
            }
            if (recipeDisplayInfoDto.RecipeSetting != null)
            {
                RecipeSetting = new RecipeSettingData(recipeDisplayInfoDto.RecipeSetting);
            }
            else
            {
                RecipeSetting = new RecipeSettingData();
            }
            if (recipeDisplayInfoDto.TableDrawingInfo != null)
            {
                TableDrawing = TableDrawingModel.Load(recipeDisplayInfoDto.TableDrawingInfo);
            }
            if (recipeDisplayInfoDto.DisplaySettings != null)
            {
                DisplaySettings = DisplaySettingsWithConditionModel.Load(recipeDisplayInfoDto.DisplaySettings);
            }
            else
            {
                // A default position and no display condition, as a new recipe display has.
                DisplaySettings = DisplaySettingsWithConditionModel.Load(new DisplaySettingsWithConditionInfoDto
                {
                    Version = 3,
                    Position = GraphicsPositionDto.Default(),
                    Settings = new DisplaySettingsWithoutPositionDto { ConditionControl = new ConditionControlDto() }
                });
            }
            if (recipeDisplayInfoDto.RecipeQuery != null)
            {
                RecipeQuery = new RecipeQueryData(recipeDisplayInfoDto.RecipeQuery);
            }
            if (recipeDisplayInfoDto.ControlSettings != null)
            {
                ControlSettings = ControlSettingsPropertyModel.Load(recipeDisplayInfoDto.ControlSettings);
            }

            // RecipeSetting is already set at this point, either from the DTO or as a new default,
            // so reading its RecipeId cannot fail on a null section. For example, if the DTO has
            // no recipe setting but does have button info, the buttons receive the id carried by
            // the default RecipeSettingData. Without button info, RecipeFunctionButton stays null.
            if (recipeDisplayInfoDto.ButtonViewInfo != null)
            {
                RecipeFunctionButton = RecipeFunctionButtonData.FetchAsChild(recipeDisplayInfoDto.ButtonViewInfo, RecipeSetting.RecipeId);
            }

            base.LoadCore(recipeDisplayInfoDto);
        }

        /// <summary>
        /// Returns the same DTO it was given. Sections that are null on the model leave the
        /// matching DTO parts as they were.
        /// </summary>
        public RecipeDisplayInfoDto Save(RecipeDisplayInfoDto recipeDisplayInfoDto)
        {
            if (recipeDisplayInfoDto == null)
            {
                throw new ArgumentNullException("recipeDisplayInfoDto");
            }

            // Normal setting, recipe setting and query follow one pattern: the DTO slot receives
            // the new object returned by SaveTo.
            if (RecipeNormalSetting != null)
            {
                if (recipeDisplayInfoDto.RecipeNormalSetting == null)
                {
                    recipeDisplayInfoDto.RecipeNormalSetting = new RecipeNormalDto();
                }
                recipeDisplayInfoDto.RecipeNormalSetting = RecipeNormalSetting.SaveTo();
            }
            if (RecipeSetting != null)
            {
                if (recipeDisplayInfoDto.RecipeSetting == null)
                {
                    recipeDisplayInfoDto.RecipeSetting = new RecipeSettingDto();
                }
                recipeDisplayInfoDto.RecipeSetting = RecipeSetting.SaveTo();
            }

            // Table drawing, display settings, control settings and function buttons follow
            // another pattern: Save writes into the existing DTO object, which is created first if
            // missing.
            if (TableDrawing != null)
            {
                if (recipeDisplayInfoDto.TableDrawingInfo == null)
                {
                    recipeDisplayInfoDto.TableDrawingInfo = new TableDrawingInfoDto();
                }
                TableDrawing.Save(recipeDisplayInfoDto.TableDrawingInfo);
            }
            if (RecipeQuery != null)
            {
                if (recipeDisplayInfoDto.RecipeQuery == null)
                {
                    recipeDisplayInfoDto.RecipeQuery = new RecipeQueryDto();
                }
                recipeDisplayInfoDto.RecipeQuery = RecipeQuery.SaveTo();
            }
            if (DisplaySettings != null)
            {
                if (recipeDisplayInfoDto.DisplaySettings == null)
                {
                    recipeDisplayInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(recipeDisplayInfoDto.DisplaySettings);
            }

            if (ControlSettings != null)
            {
                if (recipeDisplayInfoDto.ControlSettings == null)
                {
                    recipeDisplayInfoDto.ControlSettings = new ControlSettingsPropertyInfoDto();
                }
                ControlSettings.Save(recipeDisplayInfoDto.ControlSettings);
            }
            if (RecipeFunctionButton != null)
            {
                if (recipeDisplayInfoDto.ButtonViewInfo == null)
                {
                    recipeDisplayInfoDto.ButtonViewInfo = new RecipeFunctionButtonViewInfoDto();
                }
                RecipeFunctionButton.Save(recipeDisplayInfoDto.ButtonViewInfo);
            }
            // The base component data is written after all sections.
            base.Save(recipeDisplayInfoDto);
            return recipeDisplayInfoDto;
        }

        #endregion


        #region Component Level Implementation

        /// <summary>
        /// Fixed type, used to identify this component as a recipe display.
        /// </summary>
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.RecipeDisplay; }
        }

        /// <summary>
        /// The component's position lives in the display settings. LoadCore assigns that section in
        /// both branches, so a loaded model has a position source.
        /// </summary>
        public override IGraphicPosition Position
        {
            get { return DisplaySettings.Position; }
        }

        /// <summary>
        /// The explicit interface members return the same section objects typed as their
        /// interfaces. Those that LoadCore may leave null can also be null here.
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

        IDisplaySettingsWithConditionModel IRecipeDisplayModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        IRecipeQuery IRecipeDisplayModel.RecipeQuery
        {
            get { return RecipeQuery; }
        }
        IControlSettingsPropertyModel IRecipeDisplayModel.ControlSettings
        {
            get { return ControlSettings; }
        }


        #endregion
    }
}
