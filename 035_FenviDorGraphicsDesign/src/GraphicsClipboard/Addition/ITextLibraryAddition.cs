using System;
using Torvoto.Annotations;

namespace FenviDor.GraphicsDesign.GraphicsClipboard.Addition
{
    /// <summary>
    /// 文本库附加数据的接口.
    /// </summary>
    public interface ITextLibraryAddition
    {
        /// <summary>
        /// 按id获取文本库中的项.
        /// </summary>
        /// <param name="id">
        /// 要获取的文本的id.
        /// </param>
        [CanBeNull]
        IAdditionTextLibraryItem GetItem(Guid id);
    }
}
