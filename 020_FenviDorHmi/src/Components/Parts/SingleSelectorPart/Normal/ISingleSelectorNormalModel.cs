using Torvoto.Annotations;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.SingleSelectorPart.Normal
{
	#region ISingleSelectorNormalModel
	/// <summary>
	/// WriteAddress is used only when IsReadAndWriteAddressDifferent is true; WriteControlAddress
	/// goes with IsWriteControlEnable.
	/// </summary>
	public interface ISingleSelectorNormalModel
	{
		/// <summary>
		/// Gets or sets 是否读写地址不一样
		/// </summary>
		/// <value>是否读写地址不一样</value>
		bool IsReadAndWriteAddressDifferent { get; }

		/// <summary>
		/// Switches on WriteControlAddress.
		/// </summary>
		bool IsWriteControlEnable { get; }

		/// <summary>
		/// Gets or sets 读地址
		/// </summary>
		/// <value>读地址</value>
		IWritableAddress ReadAddress { get; }

		/// <summary>
		/// Gets or sets 写地址
		/// </summary>
		/// <value>写地址</value>
		IWritableAddress WriteAddress { get; }

		/// <summary>
		/// Gets or sets 授权读写地址
		/// </summary>
		/// <value>授权读写地址</value>
		IWritableAddress AuthorizedReadWriteAddress { get; }

		/// <summary>
		/// Gets or sets 写控制地址
		/// </summary>
		/// <value>写控制地址</value>
		IWritableAddress WriteControlAddress { get; }

        /// <summary>
        /// Gets or sets 数据源(类型)
        /// </summary>
        /// <value>数据源</value>
        DataSourceRootType DataSourceRootType { get; }

        /// <summary>
        /// Gets or sets 取样ID
        /// </summary>
        /// <value>取样ID</value>
        System.Guid? SampleId { get; }

        /// <summary>
        /// Gets or sets 是否进入地址
        /// </summary>
        /// <value>是否进入地址</value>
        bool IsEnterAddress { get; }

        /// <summary>
        /// Gets or sets 进入地址
        /// </summary>
        /// <value>进入地址</value>
        IWritableAddress DataSourceAddress { get; }
    }
	#endregion
}
