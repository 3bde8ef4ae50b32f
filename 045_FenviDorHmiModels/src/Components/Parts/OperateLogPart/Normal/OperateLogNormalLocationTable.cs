/*
 * Names the location frames used to address parts of an operation-log part; identity frames pick a
 * property and index frames pick a table row.
 */
#region

using FenviDor.Locating;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal
{
    /// <summary>
    /// 操作日志位置表
    /// </summary>
    public class OperateLogNormalLocationTable
    {
        /// <summary>
        /// 帧
        /// </summary>
        public static IdentityLocationFrame BrowserAddress = new IdentityLocationFrame("BrowserAddress");

        /// <summary>
        /// 帧
        /// </summary>
        public static IdentityLocationFrame txt = new IdentityLocationFrame("txt");

        /// <summary>
        /// 帧
        /// </summary>
        [Torvoto.Annotations.NotNull]
        public static IdentityLocationFrame BrowseMode
        {
            // Unlike the static fields, this property builds a new frame on every read, so
            // matching it depends on how frames compare rather than on sharing one instance.
            get { return new IdentityLocationFrame("BrowseMode"); }
        }

        /// <summary>
        /// 帧
        /// </summary>
        public static IdentityLocationFrame dgMain = new IdentityLocationFrame("dgMain");

        /// <summary>
        /// 获取帧
        /// </summary>
        [Torvoto.Annotations.NotNull]
        public static IndexLocationFrame GetIndexLocationFrame(int index)
        {
            return new IndexLocationFrame(index);
        }
    }
}
