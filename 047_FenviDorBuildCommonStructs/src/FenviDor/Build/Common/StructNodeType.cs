namespace FenviDor.Build.Common
{
	public enum StructNodeType
	{
		/// <summary>
		/// 空节点
		/// </summary>
		None,

		/// <summary>
		/// 二进制数据
		/// </summary>
		BinaryData
	}
}
