/*
 * Declares the bar chart component model, which is a component, a graphic and a commented item at
 * once. It combines generic and extended bar settings, a dynamic graph and conditional display
 * settings. None of its members is marked NotNull.
 */
namespace FenviDor.Hmi.Components.Parts.BarPart
{
    using Components.Graphicses.DynamicGraph;
    using Components.Parts.BarPart.BarExtensional;
    using Components.Parts.BarPart.BarGeneric;
    using Components.Parts.DisplaySettingsWithCondition;

    /// <summary>
    ///     定义条形图的接口。
    /// </summary>
    public interface IBarModel : IComponentModel, IGraphicModel, IHasComment
    {
        IBarGenericModel Generic
        {
            get;
        }

        IBarExtensionalModel BarExtebsuonal
        {
            get;
        }

        IDynamicGraphModel DynamicGraphInfo
        {
            get;
        }

        IDisplaySettingsWithConditionModel DisplaySettings
        {
            get;
        }
    }
}
