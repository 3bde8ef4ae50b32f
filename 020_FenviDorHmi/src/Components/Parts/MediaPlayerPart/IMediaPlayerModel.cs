/*
 * Media player part model: shared component, graphic and comment members plus normal and
 * conditional display settings.
 */
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;

namespace FenviDor.Hmi.Components.Parts.MediaPlayerPart {
    public interface IMediaPlayerModel : IComponentModel, IGraphicModel, IHasComment {
        IMediaPlayerNormalModel NormalSettings { get; }
        IDisplaySettingsWithConditionModel DisplaySettings { get; }
    }
}
