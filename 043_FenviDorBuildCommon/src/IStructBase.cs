using System.IO;
using Torvoto.Annotations;

namespace FenviDor.Build.Common
{
    /// <summary>
    /// 结构体（类）必须实现的接口
    /// </summary>
    public partial interface IStructBase
    {
        /// <summary>
        /// 生成每个结构节点
        /// 节点基本结构为
        /// |字段类型/字段名/长度|是否需要关联数据|字段值/......?/......?
        /// |..........................................................  |节点的说明、信息..？
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="node"></param>
        /// <param name="context"></param>
        /// <param name="parentId"></param>
        void GenerateStructNode([NotNull]BinaryReader reader, [NotNull] StructNode node, [NotNull] GenerateContext context, string parentId = null);
    }
}
