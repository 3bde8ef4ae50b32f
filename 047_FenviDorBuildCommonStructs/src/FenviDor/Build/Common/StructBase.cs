namespace FenviDor.Build.Common
{
    using System;
    using System.IO;
    using Torvoto.Annotations;

    /// <summary>
    /// 熟知结构段到对象的模型转换器，列出熟知结构段的属性。
    /// </summary>
    internal class StructBase : IStructBase
    {
        /// <summary>
        /// Gets the start read position of this struct node.
        /// </summary>
        protected long StartReadPosition { get; private set; }

        /// <summary>
        /// Gets the Reader object that read this struct node.
        /// </summary>
        protected BinaryReader Reader { get; private set; }

        /// <summary>
        /// Gets the struct node that has been read for this object.
        /// </summary>
        protected StructNode Node { get; private set; }

        /// <summary>
        /// Gets the analyzing context.
        /// </summary>
        protected GenerateContext Context { get; private set; }

        /// <summary>
        /// Generate struct node from binary file.
        /// 读取调用子结构段的结构头，子结构段的应用等一系列相关操作
        /// </summary>
        /// <param name="reader">The reader to generate from.</param>
        /// <param name="node">The node to generate struct node.</param>
        /// <param name="context">The generate context.</param>
        public virtual void GenerateStructNode([NotNull]BinaryReader reader, [NotNull]StructNode node, [NotNull]GenerateContext context)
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

            StartReadPosition = reader.BaseStream.Position;
            Reader = reader;
            Node = node;
            // The node keeps a back-reference to the object that parsed it.
            Node.Source = this;
            Context = context;
        }
    }
}
