/*
 * Scale component model with normal settings and display settings, neither marked NotNull.
 */
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Address;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Hmi.Components.Graphicses.Scale
{
    public interface IScaleModel : IComponentModel
    {
        IScaleNormalModel NormalInfo { get; }
        IDisplaySettingModel DisplaySetting { get; }
    }

    /// <summary>
    /// A flag, plus max and min bounds, each pairing a ScaleValueType with its own address.
    /// </summary>
    public interface IScaleNormalModel
    {
        bool IsUseFlag { get; }
        ScaleValueType MaxValueType { get; }
        IWritableAddress MaxVariablesValue { get; }
        ScaleValueType MinValueType { get; }
        IWritableAddress MinVariablesValue { get; }
    }
}
