/*
 * The common base for every parsed structure. It validates the reader, node and context. It
 * records where reading began and links the node back to this object through Node.Source.
 * Subclasses call it first in tree mode and use StartReadPosition as the origin for relative
 * offsets. Because it throws on a null node, database-mode overrides skip it and set
 * StartReadPosition themselves.
 */
using System;
using System.IO;
using FenviDor.Spy.Common.DAL;
using Torvoto.Annotations;
namespace FenviDor.Build.Common
{
    /// <summary>
    /// 数据结构框架.
    /// </summary>
    public partial class StructBase : IStructBase
    {

        /// <summary>
        /// Gets or sets 开始读的位置.
        /// </summary>
        protected long StartReadPosition { get; set; }

        /// <summary>
        /// Gets 读取器.
        /// </summary>
        protected BinaryReader Reader { get; private set; }

        /// <summary>
        /// Gets 节点.
        /// </summary>
        protected StructNode Node { get; private set; }

        /// <summary>
        /// Gets 上下文.
        /// </summary>
        protected GenerateContext Context { get; private set; }

        /// <summary>
        /// GenerateStructNode.
        /// </summary>
        /// <param name="reader">BinaryReader.</param> 
        /// <param name="node">StructNode.</param> 
        /// <param name="context">GenerateContext.</param> 
        /// <param name="parentId">Parent ID.</param>
        public virtual void GenerateStructNode([NotNull] BinaryReader reader, [NotNull] StructNode node, [NotNull] GenerateContext context, string parentId = null)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // The start position is captured before the subclass reads anything, so the offsets it
            // reads later are measured from the structure's first byte.
            this.StartReadPosition = reader.BaseStream.Position;
            this.Reader = reader;
            this.Node = node;
            // Setting Source lets code that holds only the tree node find the structure that
            // filled it.
            this.Node.Source = this;
            this.Context = context;
        }
    }
}
