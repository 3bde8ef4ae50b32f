using System.ComponentModel;
using Torvoto.Annotations;
using Torvoto.Core;

namespace FenviDor.Components
{
	/// <summary>
	/// 窗体根节点的基类
	/// </summary>
	public abstract class RootWindowNodeBase : TreeNode
	{
		/// <summary>
		/// 请求子节点并返回 <see cref="System.ComponentModel.ICollectionView"/> ，该接口可用于数据绑定。
		/// </summary>
		/// <returns><see cref="System.ComponentModel.ICollectionView"/> </returns>
		[NotNull]
		public ICollectionView ChildrenCollection { get; protected set; }
	}
}
