/*
 * Declares the static picture component's model, which is a component, a graphic and a commented
 * item at once. It exposes three sub-models marked NotNull: the picture's normal info, a dynamic
 * graph and display settings. The file also defines where a picture can come from.
 */
namespace FenviDor.Hmi.Components.Graphicses.StaticPicture
{
    using Torvoto.Annotations;
    using Components.Graphicses.DisplaySetting;
    using Components.Graphicses.DynamicGraph;

    /// <summary>
    ///     定义静态图片模型的接口。
    /// </summary>
    public interface IStaticPictureModel : IComponentModel, IGraphicModel, IHasComment
    {
        [NotNull]
        Components.Graphicses.StaticPicture.StaticPictureNormal.IStaticPictureNormalModel StaticPictureNormal
        {
            get;
        }

        [NotNull]
        IDynamicGraphModel DynamicGraph
        {
            get;
        }

        [NotNull]
        IDisplaySettingModel DisplaySetting
        {
            get;
        }
    }

    /// <summary>
    ///     表示图片的来源的类型。
    /// </summary>
    public enum PictureOriginType
    {
        /// <summary>
        /// None is the zero value, so a default-initialized PictureOriginType means that no source
        /// is chosen.
        /// </summary>
        None = 0x00,
        /// <summary>
        ///     使用外部文件。
        /// </summary>
        File = 0x01,
        /// <summary>
        ///     使用图形库中的图片。
        /// </summary>
        GraphicsLibrary = 0x02
    }
}
