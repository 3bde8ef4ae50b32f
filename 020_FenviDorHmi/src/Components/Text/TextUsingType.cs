namespace FenviDor.Hmi.Components.Text
{
    /// <summary>
    ///     文字设置方式
    /// </summary>
    public enum TextUsingType
    {
        /// <summary>
        ///     无特殊设置
        /// </summary>
        None = 0,

        /// <summary>
        ///     文本库
        /// </summary>
        TextLib = 1,

        /// <summary>
        ///     按字位取文本
        /// </summary>
        Tag = 2,

        /// <summary>
        ///     按字位取文本（多国语言）
        /// </summary>
        StringTable = 3,

        // Read by 017's LocalizedTextsInfo: a text typed in for each language.
        LocalizedLanguageList = 4,
    }
}
