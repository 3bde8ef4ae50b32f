/*
 * Exposes two read-only switches of a static text's style: appearance and text image.
 */
namespace FenviDor.Hmi.Components.Graphicses.StaticText
{
    /// <summary>
    ///     定义静态文本样式的接口。
    /// </summary>
    public interface IStaticTextAppearanceModel
    {
        bool IsEnableAppearance { get; }

        bool IsEnableTextImage { get; }
    }
}
