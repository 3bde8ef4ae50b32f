using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Data;

namespace FenviDor.Hmi.Components.Parts.SingleSelectorPart.Setting
{
	#region ISingleSelectorSettingModel
	public interface ISingleSelectorSettingModel
	{
		/// <summary>
		/// Gets or sets 是否多语言
		/// </summary>
		/// <value>是否多语言</value>
		bool IsLanguageIndependent { get; }

		/// <summary>
		/// Gets or sets 文本来源类型
		/// </summary>
		/// <value>文本来源类型</value>
		SingleSelectorTextSourceType TextSourceUsingType { get; }

		/// <summary>
		/// Gets or sets 文本语言
		/// </summary>
		/// <value>文本语言</value>
		int Language { get; }

		/// <summary>
		/// Gets or sets 文本库Id
		/// </summary>
		/// <value>文本库Id</value>
		Guid TextLibId { get; }

		/// <summary>
		/// Gets or sets 非法输入状态提示
		/// </summary>
		/// <value>非法输入状态提示</value>
		bool IsErrorNotice { get; }

		/// <summary>
		/// Gets or sets 非法输入状态提示地址
		/// </summary>
		/// <value>非法输入状态提示地址</value>
		IWritableAddress ErrorAddress { get; }

		/// <summary>
		/// Gets or sets 启用控制
		/// </summary>
		/// <value>启用控制</value>
		bool IsUseEnableControlAddress { get; }

		/// <summary>
		/// Gets or sets 启用控制地址
		/// </summary>
		/// <value>启用控制地址</value>
		IWritableAddress EnableControlAddress { get; }

		/// <summary>
		/// Gets 单选元件状态信息集合
		/// </summary>
		[NotNull]
		IEnumerable<ISingleSelectorStateModel> SingleSelectorStateInfos { get; }

		/// <summary>
		/// 获取指定Id的单选元件状态
		/// </summary>
		/// <param name="statusId">单选元件状态Id</param>
		/// <returns>指定Id的单选元件状态</returns>
		[NotNull]
		ISingleSelectorStateModel GetItemById(int statusId);

		/// <summary>
		/// Gets or sets 字体
		/// </summary>
		/// <value>字体</value>
		IFontModel FontInfo { get; }

        /// <summary>
        /// Held separately from DataSourceRootType in the normal model, so the two can differ.
        /// </summary>
        DataSourceRootType CurrentDataSourceRootType { get; }

        IDataModel ProjectDataInfo { get; }

        ICharAddressModel CharAddressInfo { get; }

        IWritableAddress RefreshAddress { get; }

        /// <summary>
        /// Tells the text decoding of CharAddressInfo whether to read the address as ASCII.
        /// </summary>
        bool IsAscii { get; }
	}
	#endregion
}
