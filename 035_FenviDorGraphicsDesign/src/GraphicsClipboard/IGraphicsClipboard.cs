using System;
using System.Collections.Generic;
using Torvoto.Annotations;

namespace FenviDor.GraphicsDesign.GraphicsClipboard
{
    /// <summary>
    /// 画图剪贴板的基本功能接口.
    /// </summary>
    public interface IGraphicsClipboard
    {
        /// <summary>
        /// 获取当前剪贴板中是否有图形数据.
        /// </summary>
        bool HasGraphics
        {
            // Check this before GetGraphics, which never returns null but may yield no graphics.
            get;
        }

        /// <summary>
        /// 设置图形数据到剪贴板,不包含附加数据.
        /// </summary>
        /// <param name="graphs">
        /// The graphs.
        /// </param>
        void SetGraphics([NotNull] IEnumerable<IGraphic> graphs);

        /// <summary>
        /// 设置图形数据到剪贴板,包含附加数据.
        /// </summary>
        /// <param name="graphs">
        /// The graphs.
        /// </param>
        /// <param name="additionalDatas">
        /// The additional datas.
        /// </param>
        void SetGraphics([NotNull] IEnumerable<IGraphic> graphs, [NotNull] IEnumerable<AdditionalData> additionalDatas);

        /// <summary>
        /// 按参数从剪贴板中获取图形数据.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <returns>
        /// 返回按参数获取的图形数据.
        /// </returns>
		[NotNull]
	    IEnumerable<IGraphic> GetGraphics([NotNull] GraphicsClipboardParameters parameters);

        /// <summary>
        /// 获取剪贴板中保存的附加数据.
        /// </summary>
        /// <param name="dataType">
        /// The type of additionl data.
        /// </param>
        /// <returns>
        /// 返回附加数据,如果没有指定类型的附加数据,则返回null.
        /// </returns>
        [CanBeNull]
        object GetAdditionlData([NotNull] Type dataType);
    }
}
