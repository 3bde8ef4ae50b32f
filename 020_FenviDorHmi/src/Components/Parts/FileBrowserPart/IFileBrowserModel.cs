/*
 * Defines the file browser part's model, which joins the shared component, graphic and comment
 * contracts with normal settings and conditional display settings.
 */
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;

namespace FenviDor.Hmi.Components.Parts.FileBrowserPart {
    public enum FileBrowserFontType {
        BitmapFont,
        VectorFont
    }

    public interface IFileBrowserModel : IComponentModel, IGraphicModel, IHasComment {
        IFileBrowserNormalModel NormalInfo { get; }
        IDisplaySettingsWithConditionModel DisplaySettings { get; }
    }
}
