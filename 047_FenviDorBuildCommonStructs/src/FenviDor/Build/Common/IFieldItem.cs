using System.Collections.Generic;

namespace FenviDor.Build.Common
{
	/// <summary>
	/// One decoded field in the tree: its type, name, value, file offset and links to parent and
	/// child nodes.
	/// </summary>
	public interface IFieldItem
	{
		/// <summary>
		/// 数据类型
		/// </summary>
		string Type { get; }

		/// <summary>
		/// 说明
		/// </summary>
		string Description { get; }

		/// <summary>
		/// 名称
		/// </summary>
		string Name { get; }

		/// <summary>
		/// 值
		/// </summary>
		object Value { get; }

		/// <summary>
		/// 差异值
		/// </summary>
		object DiffValue { get; set; }

		/// <summary>
		/// 在文件里的Offset
		/// </summary>
		int Offset { get; }

		/// <summary>
		/// 父节点
		/// </summary>
		StructNode ParentNode { get; }

		/// <summary>
		/// 子节点
		/// </summary>
		StructNode RelationNode { get; }

		/// <summary>
		/// 详细信息
		/// </summary>
		string Detail { get; }

		/// <summary>
		/// 说明
		/// </summary>
		string Explanation { get; }

		/// <summary>
		/// 搜索信息
		/// </summary>
		IList<ISearchInfo> SearchInfos { get; }

		/// <summary>
		/// 设置父节点
		/// </summary>
		/// <param name="parentNode">父结点</param>
		void SetParentNode(StructNode parentNode);

		bool IsColorDiff { get; set; }
	}
}
