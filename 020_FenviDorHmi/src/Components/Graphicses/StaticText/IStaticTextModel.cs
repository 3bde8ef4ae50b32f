/*
 * Declares the static text component model, which is a component, a graphic and a commented item
 * at once. Its four sub-models are marked NotNull and hold the normal text settings, the display
 * settings, a lamp and the appearance switches.
 */
namespace FenviDor.Hmi.Components.Graphicses.StaticText
{
    using Torvoto.Annotations;
    using Components.Graphicses.DisplaySetting;
    using Components.Graphicses.LampForClosedGraph;

    /// <summary>
    ///     定义静态文本模型的接口。
    /// </summary>
    public interface IStaticTextModel : IComponentModel, IGraphicModel, IHasComment
    {
        [NotNull]
        IStaticTextNormalModel NormalInfo
        {
            get;
        }

        [NotNull]
        IDisplaySettingModel DisplaySetting
        {
            get;
        }

        [NotNull]
        ILampForClosedGraphModel Lamp
        {
            get;
        }

        [NotNull]
        IStaticTextAppearanceModel StaticTextAppearance
        {
            get;
        }
    }
}
