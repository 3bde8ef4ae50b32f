/*
 * Holds the settings of a recipe function button part as a CSLA child object: twelve on/off flags
 * for the button's functions and display elements, the id of the recipe it works on, and its font
 * and position data. CreateAsChild builds it with every flag off, an empty recipe id and the
 * default font. FetchAsChild loads it from a RecipeFunctionButtonViewInfoDto plus a separately
 * passed recipe id, and Save copies all values back into a DTO. Handle lets a
 * FormulaItemUseChangeMessage switch the recipe id after loading.
 */
using System;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Font;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Utility;
using Newtonsoft.Json.Converters;

namespace FenviDor.Components.Parts
{
    /// <summary>
    /// 图元：按钮（独立配方）函数信息
    /// </summary>
    [Serializable]
    public class RecipeFunctionButtonViewInfo : XmlModelBase<RecipeFunctionButtonViewInfo>, IHandle<FormulaItemUseChangeMessage>
    {

      #region 属性

            #region 字块大小设置FontData

            /// <summary>
            /// Registered as a child relationship, so the font object's own edits raise
            /// ChildChanged here. Child_Create and both branches of Child_Fetch set it, but Save
            /// still skips it when it is null.
            /// </summary>
            public static readonly PropertyInfo<NewFontWithPostionData> FontDataProperty = RegisterProperty<NewFontWithPostionData>(c => c.FontData, RelationshipTypes.Child);

            public NewFontWithPostionData FontData
            {
                get { return GetProperty(FontDataProperty); }
                set { SetProperty(FontDataProperty, value); }
            }

            #endregion 字块大小设置FontData

            #region RecipeId属性

            /// <summary>
            /// Nullable, so null and Guid.Empty are different states. Child_Create sets Guid.Empty,
            /// FetchAsChild may pass null, and Handle only ever replaces it with a value.
            /// </summary>
            public static readonly PropertyInfo<Guid?> RecipeIdProperty =
                RegisterProperty<Guid?>(c => c.RecipeId);

            public Guid? RecipeId
            {
                get
                {
                    return GetProperty(RecipeIdProperty);
                }
                set
                {
                    SetProperty(RecipeIdProperty, value);
                }
            }
          
            #endregion //RecipeId属性

        #region 新增

        /// <summary>
        /// Each of the twelve flags from here down follows the same pattern. It is a registered
        /// bool property with no rules added in this class, set in Child_Create, read from the DTO
        /// in Child_Fetch and written back in Save.
        /// </summary>
        public static readonly PropertyInfo<bool> ButtonAddProperty =
            RegisterProperty<bool>(c => c.ButtonAdd);

        public bool ButtonAdd
        {
            get
            {
                return GetProperty(ButtonAddProperty);
            }
            set
            {
                SetProperty(ButtonAddProperty, value);
            }
        }



        #endregion //ButtonAdd属性

        #region 下载

        public static readonly PropertyInfo<bool> ButtonDownloadProperty =
            RegisterProperty<bool>(c => c.ButtonDownload);

        public bool ButtonDownload
        {
            get
            {
                return GetProperty(ButtonDownloadProperty);
            }
            set
            {
                SetProperty(ButtonDownloadProperty, value);
            }
        }
        #endregion //ButtonDownload属性

        #region 删除

        public static readonly PropertyInfo<bool> ButtonDeleteProperty =
            RegisterProperty<bool>(c => c.ButtonDelete);

        public bool ButtonDelete
        {
            get
            {
                return GetProperty(ButtonDeleteProperty);
            }
            set
            {
                SetProperty(ButtonDeleteProperty, value);
            }
        }
        #endregion //ButtonDelete属性

        #region 上传

        public static readonly PropertyInfo<bool> ButtonUploadProperty =
            RegisterProperty<bool>(c => c.ButtonUpload);

        public bool ButtonUpload
        {
            get
            {
                return GetProperty(ButtonUploadProperty);
            }
            set
            {
                SetProperty(ButtonUploadProperty, value);
            }
        }
        #endregion //ButtonUpload属性

        #region 修改

        public static readonly PropertyInfo<bool> ButtonModifyProperty =
            RegisterProperty<bool>(c => c.ButtonModify);

        public bool ButtonModify
        {
            get
            {
                return GetProperty(ButtonModifyProperty);
            }
            set
            {
                SetProperty(ButtonModifyProperty, value);
            }
        }
        #endregion //ButtonModify属性

        #region 标题

        public static readonly PropertyInfo<bool> TitleNameProperty =
            RegisterProperty<bool>(c => c.TitleName);

        /// <summary>
        /// TitleName holds a bool, not text; it is stored and copied like the button flags.
        /// </summary>
        public bool TitleName
        {
            get
            {
                return GetProperty(TitleNameProperty);
            }
            set
            {
                SetProperty(TitleNameProperty, value);
            }
        }
        #endregion //TitleName属性

        #region 查询

        public static readonly PropertyInfo<bool> ButtonQueryProperty =
            RegisterProperty<bool>(c => c.ButtonQuery);

        public bool ButtonQuery
        {
            get
            {
                return GetProperty(ButtonQueryProperty);
            }
            set
            {
                SetProperty(ButtonQueryProperty, value);
            }
        }
        #endregion //ButtonQuery属性
      
        #region 状态提示

        public static readonly PropertyInfo<bool> StatusPromptProperty =
            RegisterProperty<bool>(c => c.StatusPrompt);

        public bool StatusPrompt
        {
            get
            {
                return GetProperty(StatusPromptProperty);
            }
            set
            {
                SetProperty(StatusPromptProperty, value);
            }
        }

        #endregion //状态提示

        #region 保存

        public static readonly PropertyInfo<bool> ButtonSaveProperty =
          RegisterProperty<bool>(c => c.ButtonSave);

        /// <summary>
        /// ButtonSave is a stored flag of this object and has no link to the Save method below,
        /// which only copies it.
        /// </summary>
        public bool ButtonSave
        {
            get
            {
                return GetProperty(ButtonSaveProperty);
            }
            set
            {
                SetProperty(ButtonSaveProperty, value);
            }
        }
        #endregion //ButtonSave属性

        #region 导入配方

        public static readonly PropertyInfo<bool> ImportRecipeProperty =
          RegisterProperty<bool>(c => c.ImportRecipe);

        public bool ImportRecipe
        {
            get
            {
                return GetProperty(ImportRecipeProperty);
            }
            set
            {
                SetProperty(ImportRecipeProperty, value);
            }
        }

        #endregion //导入配方

        #region 复制

        public static readonly PropertyInfo<bool> ButtonCopyProperty =
          RegisterProperty<bool>(c => c.ButtonCopy);

        public bool ButtonCopy
        {
            get
            {
                return GetProperty(ButtonCopyProperty);
            }
            set
            {
                SetProperty(ButtonCopyProperty, value);
            }
        }
        #endregion //ButtonCopy属性

        #region 导出配方

        public static readonly PropertyInfo<bool> ExportRecipeProperty =
          RegisterProperty<bool>(c => c.ExportRecipe);

        public bool ExportRecipe
        {
            get
            {
                return GetProperty(ExportRecipeProperty);
            }
            set
            {
                SetProperty(ExportRecipeProperty, value);
            }
        }
        #endregion //导出配方

        #endregion 属性

        #region 工厂方法

            #region CreateAsChild

            public static RecipeFunctionButtonViewInfo CreateAsChild()
            {
                // Goes through DataPortal.CreateChild, which ends up in Child_Create below, so a
                // new object starts with the defaults set there.
                return DataPortal.CreateChild<RecipeFunctionButtonViewInfo>();
            }

            #endregion //CreateAsChild

        #endregion //工厂方法

        #region 数据传送门

            #region Child_Create

            /// <summary>
            /// Values are set with property checks bypassed, then base.Child_Create runs the
            /// business rules once the whole object is filled in.
            /// </summary>
            protected override void Child_Create()
            {
                using (BypassPropertyChecks)
                {
                    ButtonAdd = false;
                    ButtonDownload = false;
                    ButtonDelete = false;
                    ButtonUpload = false;
                    ButtonModify = false;
                    TitleName = false;
                    ButtonQuery = false;
                    StatusPrompt = false;
                    ButtonSave= false;
                    ImportRecipe = false;
                    ButtonCopy = false;
                    ExportRecipe = false;
                    // RecipeId starts as Guid.Empty rather than null, so a new object reports
                    // RecipeId.HasValue as true.
                    RecipeId = Guid.Empty;
                    // FontData is created before its font name is set, since the next line writes
                    // through FontData.FontWithStyle.Font.
                    FontData = new NewFontWithPostionData(NewFontWithPostionDto.Default());
                    // The font name comes from the current project's global configuration. With no
                    // current project the ?. yields null, and FontName is set to null.
                    FontData.FontWithStyle.Font.FontName = HmiServices.ProjectService.CurrentProject?.Services.GlobalConfigurationService.GetFontNameByFontLibType();
                }
                base.Child_Create();
            }

            #endregion //Child_Create

            #region Child_Fetch

            public static RecipeFunctionButtonViewInfo FetchAsChild(RecipeFunctionButtonViewInfoDto displaySettingsWithConditionInfoDto, Guid? recipeId)
            {
                // The recipe id travels beside the DTO rather than inside it, and
                // DataPortal.FetchChild passes both arguments on to Child_Fetch.
                return DataPortal.FetchChild<RecipeFunctionButtonViewInfo>(displaySettingsWithConditionInfoDto, recipeId);
            }

            /// <summary>
            /// Reached through FetchAsChild: DataPortal.FetchChild picks this private method by
            /// matching its two parameters. No business rules are run here.
            /// </summary>
            [UsedImplicitly]
            [Obfuscation(Exclude = true)]
            private void Child_Fetch(RecipeFunctionButtonViewInfoDto displaySettingsWithConditionInfoDto, Guid? recipeId)
            {
                // A null DTO throws before any property changes.
                if (displaySettingsWithConditionInfoDto == null)
                {
                    throw new ArgumentNullException("displaySettingsWithConditionInfoDto");
                }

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
                    ButtonSave= displaySettingsWithConditionInfoDto.ButtonSave;
                    ImportRecipe = displaySettingsWithConditionInfoDto.ImportRecipe;
                    ButtonCopy = displaySettingsWithConditionInfoDto.ButtonCopy;
                    ExportRecipe = displaySettingsWithConditionInfoDto.ExportRecipe;
                    // RecipeId comes from the recipeId argument, not from the DTO's own value, and
                    // the DTO's RecipeId is overwritten with that argument, so the caller's DTO
                    // changes too. For example, a DTO holding id A fetched with recipeId null ends
                    // with RecipeId null on both the DTO and this object.
                    displaySettingsWithConditionInfoDto.RecipeId = recipeId;
                    RecipeId = recipeId;
                    displaySettingsWithConditionInfoDto.RecipeId = recipeId;
                    // A DTO saved without font data falls back to the default font and the project
                    // font name, as in Child_Create. Otherwise a new NewFontWithPostionData is
                    // built from the stored font DTO.
                    if (displaySettingsWithConditionInfoDto.FontData != null)
                    {
                        FontData = new NewFontWithPostionData(displaySettingsWithConditionInfoDto.FontData);
                    }
                    else
                    {
                        FontData = new NewFontWithPostionData(NewFontWithPostionDto.Default());
                        FontData.FontWithStyle.Font.FontName = HmiServices.ProjectService.CurrentProject?.Services.GlobalConfigurationService.GetFontNameByFontLibType();
                    }
                }
            }

            #endregion //Child_Fetch

        #endregion //数据传送门

        #region 公共方法

            #region Save

            /// <summary>
            /// 保存数据
            /// </summary>
            /// <param name="recipeFunctionButtonViewInfoDto"></param>
            public void Save(RecipeFunctionButtonViewInfoDto recipeFunctionButtonViewInfoDto)
            {
                // A null DTO throws before anything is written; otherwise every value is written
                // into the caller's DTO in place.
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
                // RecipeId is written as is, so a null id clears the DTO's RecipeId.
                recipeFunctionButtonViewInfoDto.RecipeId = RecipeId;
                #region 字块大小设置FontData

                // With FontData null, the DTO's existing FontData is left untouched rather than
                // cleared. Otherwise FontData.SaveTo builds the DTO that replaces it.
                if (FontData != null)
                {
                    recipeFunctionButtonViewInfoDto.FontData = FontData.SaveTo();
                }

                #endregion 字块大小设置FontData
            }

            #endregion //Save

        #region 接口

        public void Handle(FormulaItemUseChangeMessage message)
        {
              // Only a message that carries a recipe id changes anything. RecipeId.HasValue false
              // leaves the current id in place, while any value, Guid.Empty included, replaces it
              // through SetProperty like any other edit.
              if (message.RecipeId.HasValue)
              {
                  RecipeId = message.RecipeId;                  
              }
        }

        #endregion 接口


        #endregion //公共方法
    }
}
