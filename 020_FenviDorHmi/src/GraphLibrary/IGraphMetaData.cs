namespace FenviDor.Hmi.GraphLibrary {
    using Torvoto.Annotations;
    using FenviDor.Validation;

    /// <summary>
    /// 图形对象（静态SVG和GIF图片）源信息
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public interface IGraphMetaData {
        /// <summary>
        /// 图形对象在图形编辑器内的实际名称，图形编辑器会将根据它来指定一个唯一名称给它。
        /// </summary>
        string ActualName { get; }

        /// <summary>
        /// 图形对象（动画）的显示名称。
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// 存储图形对象的FSVG或者XML文件的目录。
        /// <para>此路径后无根目录符号（如'/'或'\'）。</para>
        /// </summary>
        string FsvgDir { get; }

        /// <summary>
        /// 图形对象（动画）图片集合的根目录（不同目录之间不分隔）。
        /// <para>此路径后无根目录符号（如'/'或'\'）。</para>
        /// </summary>
        string ImagePath { get; }

        /// <summary>
        /// Path of the FSVG or XML file built from FsvgDir; FsvgDir has no trailing separator, so
        /// the file name must be joined with one.
        /// </summary>
        string GetFsvgPath();
    }
}
