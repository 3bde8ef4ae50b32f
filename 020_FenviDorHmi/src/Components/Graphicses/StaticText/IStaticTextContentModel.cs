/*
 * Describes one language entry of a static text: its language number, its string, its font and
 * style, and where its label sits.
 */
namespace FenviDor.Hmi.Components.Graphicses.StaticText
{
    using Configurations.Language;
    using Font;

    /// <summary>
    ///     定义静态文本的多国语言设定的接口。
    /// </summary>
    public interface IStaticTextContentModel
    {
        /// <summary>
        ///     获取语言设定的编号。
        /// </summary>
        int LanguageSN
        {
            get;
        }

        /// <summary>
        ///     获取或设置设定中的字符串内容。
        /// </summary>
        string LabelContent
        {
            // LabelContent is the only settable member, so an entry's string can change while its
            // language number stays fixed.
            get; set;
        }

        INewFontWithFontStyleData FontStyleInfo
        {
            get;
        }

        IStaticTextTagPositionModel Position
        {
            get;
        }
    }
}
