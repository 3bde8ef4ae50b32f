/*
 * Model contract for the G-code editor part: shared component, graphic and comment members plus
 * normal settings, positioned font data, the numeric/char keyboard, extended properties and
 * conditional display settings.
 */
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.NumericCharPart.KeySet;
using FenviDor.Hmi.Font;

namespace FenviDor.Hmi.Components.Parts.GCodeEditorPart {
    public interface IGCodeEditorModels : IComponentModel, IGraphicModel, IHasComment {
        IGCodeEditorNormalModel NormalInfo { get; }
        INewFontWithPostion FontData { get; }
        INumericCharKeyBoard KeyBoardData { get; }
        IGCodeExtendedPropertiesModel ExtendedProperties { get; }
        IDisplaySettingsWithConditionModel DisplaySettings { get; }
    }
}
