/*
 * Extends the text library item contract with a settable Guid id and name;
 * ITextLibraryAddition.GetItem returns items of this type by that id.
 */
using System;
using FenviDor.Hmi.TextLibrary;

namespace FenviDor.GraphicsDesign.GraphicsClipboard.Addition
{
	/// <summary>
	/// 表示文本库中的项的接口.
	/// </summary>
	public interface IAdditionTextLibraryItem : ITextLibraryItem
	{
        /// <summary>
        /// 获取或设置文本的id.
        /// </summary>
        Guid Id
        {
            get;
            set;
        }

        /// <summary>
        /// 获取或设置文本的名字.
        /// </summary>
        string Name
        {
            get;
            set;
        }
	}
}
