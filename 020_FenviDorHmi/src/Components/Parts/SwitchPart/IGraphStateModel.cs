
/*
 * Per-state look of a switch graphic: border color, fill, flags that allow changing border and
 * fill, and shadow settings, with colors and shadow offsets held as strings.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public interface IGraphStateModel
    {
        #region Properties

        string BorderColor { get; }

        IGraphicsFillModel Fill { get; }

        bool CanChangeBorder { get; }

        bool CanChangeFill { get; }

        bool UseShadowEffects { get; }

        string ShadowColor { get; }

        string ShadowOffsetX { get; }

        string ShadowOffsetY { get; }

        #endregion
    }
}
