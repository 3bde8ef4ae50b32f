/*
 * Holds a G-code editor component's parts: general settings, keyboard, font, extended properties
 * and display settings. It exposes them to checkers and to the address and location code through
 * explicit IGCodeEditorModels members. It also converts to and from GCodeEditorInfoDto. Load
 * creates each part only when its DTO section is non-null, then loads the base component data.
 * Save writes each non-null part back into a DTO the caller supplies and returns that same DTO.
 */
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.GCodeEditorPart;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.GCodeEditorPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.KeySet;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.FontSet;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet;
using FenviDor.Hmi.Models.Font;




namespace FenviDor.Hmi.Models.Components.Parts.GCodeEditor
{
    public class GCodeEditorModel : ComponentBaseModel, IGCodeEditorModels
    {
        #region Properties
        public GCodeEditorNormalModel CodeEditorNormalModel { get; set; }

        public NumericCharKeyBoardData KeyBoardData { get; set; }

        public NewFontWithPostionData FontData { get; set; }

        public ExtendedPropertiesModel ExtendedPropertiesModel { get; set; }

        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }
        #endregion

        #region Base And Interface
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.GCodeEditor; }
        }

        public override IGraphicPosition Position
        {
            get
            {
                // Position is read from the display settings, so reading it while DisplaySettings
                // is null throws a NullReferenceException.
                return DisplaySettings.Position;
            }
        }


        /// <summary>
        /// These explicit members return the concrete parts through their interfaces. Some names
        /// differ: NormalInfo maps to CodeEditorNormalModel, and ExtendedProperties maps to
        /// ExtendedPropertiesModel. Each may be null when the loaded DTO lacked that section.
        /// </summary>
        IDisplaySettingsWithConditionModel IGCodeEditorModels.DisplaySettings
        {
            get
            {
                return DisplaySettings;
            }
        }

        IGCodeEditorNormalModel IGCodeEditorModels.NormalInfo
        {
            get
            {
                return  CodeEditorNormalModel;
            }
        }

        INewFontWithPostion IGCodeEditorModels.FontData
        {
            get
            {
                return FontData;
            }
        }

        INumericCharKeyBoard IGCodeEditorModels.KeyBoardData
        {
            get
            {
                return KeyBoardData;
            }
        }

        IGCodeExtendedPropertiesModel IGCodeEditorModels.ExtendedProperties
        {
            get
            {
                return this.ExtendedPropertiesModel;
            }
        }
        #endregion
        #region Load and Save

        /// <summary>
        /// Builds a fresh model and fills it through the private LoadCore, so callers get a fully
        /// loaded instance.
        /// </summary>
        public static GCodeEditorModel Load(GCodeEditorInfoDto gCodeEditorInfoDto)
        {
            var model = new GCodeEditorModel();
            model.LoadCore(gCodeEditorInfoDto);
            return model;
        }

        private void LoadCore(GCodeEditorInfoDto gCodeEditorInfoDto)
        {
            // A missing section leaves its property null instead of creating a default, and Save
            // later skips it. A null DTO argument throws here.
            if (gCodeEditorInfoDto.GCodeEditorNormalInfo != null)
            {
                CodeEditorNormalModel = new GCodeEditorNormalModel(gCodeEditorInfoDto.GCodeEditorNormalInfo);
            }

            if (gCodeEditorInfoDto.KeyBoardData != null)
            {
                KeyBoardData = new NumericCharKeyBoardData(gCodeEditorInfoDto.KeyBoardData);
            }
            if (gCodeEditorInfoDto.FontData != null)
            {
                FontData = new NewFontWithPostionData(gCodeEditorInfoDto.FontData);
            }

            if (gCodeEditorInfoDto.ExtendedPropertiesInfo != null)
            {
                this.ExtendedPropertiesModel = new ExtendedPropertiesModel(gCodeEditorInfoDto.ExtendedPropertiesInfo);
            }

            if (gCodeEditorInfoDto.DisplaySettings != null)
            {
                DisplaySettings = DisplaySettingsWithConditionModel.Load(gCodeEditorInfoDto.DisplaySettings, false);
            }
            // The base class loads the common component data last, after every part has been set.
            base.LoadCore(gCodeEditorInfoDto);
        }

        public GCodeEditorInfoDto Save(GCodeEditorInfoDto gCodeEditorInfoDto)
        {
            // Like the other parts, the general settings are saved only when they were loaded.
            if (CodeEditorNormalModel != null)
            {
                gCodeEditorInfoDto.GCodeEditorNormalInfo = CodeEditorNormalModel.SaveTo();
            }

            if (KeyBoardData != null)
            {
                gCodeEditorInfoDto.KeyBoardData = KeyBoardData.SaveTo();
            }
            if (FontData != null)
            {
                gCodeEditorInfoDto.FontData = FontData.SaveTo();
            }

            if (this.ExtendedPropertiesModel != null)
            {
                gCodeEditorInfoDto.ExtendedPropertiesInfo = this.ExtendedPropertiesModel.SaveTo();
            }

            if (DisplaySettings != null)
            {
                // Display settings are saved into an existing DTO object rather than returned, so
                // one is created when absent. The other parts instead replace their section with
                // the result of SaveTo.
                if (gCodeEditorInfoDto.DisplaySettings == null)
                    gCodeEditorInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();

                this.DisplaySettings.Save(gCodeEditorInfoDto.DisplaySettings);
            }

            // Base data is written last, and the same DTO instance that was passed in is returned.
            base.Save(gCodeEditorInfoDto);
            return gCodeEditorInfoDto;
        }

        #endregion
    }
}
