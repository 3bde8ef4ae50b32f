/*
 * Splits conditional display settings into a graphic position and the rest, which holds the output
 * and condition settings.
 */
namespace FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition
{
    /// <summary>
    ///     表示带条件控制的显示设定的接口。
    /// </summary>
    public interface IDisplaySettingsWithConditionModel
    {
        IGraphicPosition Position
        {
            get;
        }

        IDisplaySettingsWithoutPositionData Settings
        {
            get;
        }
    }
}
