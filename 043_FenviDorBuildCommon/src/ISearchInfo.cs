namespace FenviDor.Build.Common
{
    /// <summary>
    /// 字段关联信息，数据的格式由具体关联的类型决定
    /// 如：某个字段关联了画面或图符号
    /// </summary>
    public interface ISearchInfo
    {
        /// <summary>
        /// Tells how to interpret Data; each SearchType implies its own data format.
        /// </summary>
        SearchType SearchType { get; }
        /// <summary>
        /// 类似关联着比如说中文图符号，画面还有代码,生成类型根据类型type,
        /// 那个if语句，如果能把这个找到的图符号，画面信息生成一个
        /// </summary>
        object Data { get; }          
    }

    /// <summary>
    /// Kinds of resources a field can reference, used to index and look up cross-references.
    /// </summary>
    public enum SearchType
    {
        /// <summary>
        /// 寄存器
        /// </summary>
        Register=0,
        /// <summary>
        /// 图符号
        /// </summary>
        Gallery = 1,
        /// <summary>
        /// 图片
        /// </summary>
        Pic = 2,
        /// <summary>
        /// 文本
        /// </summary>
        Text = 3,
        /// <summary>
        /// 配方
        /// </summary>
        Rcp = 4,
        /// <summary>
        /// 声音文件
        /// </summary>
        Audio = 5,
        /// <summary>
        /// 字库 TrueTypeFont
        /// </summary>
        TtFont = 6,
        /// <summary>
        /// 字库 PictureFont
        /// </summary>
        PicFont = 7,
        /// <summary>
        /// 地址
        /// </summary>
        Address = 8,
        /// <summary>
        /// 串口
        /// </summary>
        Com = 9,
        /// <summary>
        /// 图符号状态
        /// </summary>
        GalleryState = 10
    }
}
