/*
 * Reads the remote segment as one relative reference to a RemotePrmLibFrm, which the factory
 * creates new for the read.
 */
using Torvoto.Core.Useful;

namespace FenviDor.Build.Common.Structs
{
	class RemoteSeg : StructBase
    {
		public RemotePrmLibFrm _rmts;

		public override void GenerateStructNode(System.IO.BinaryReader reader, StructNode node, GenerateContext context)
		{
			base.GenerateStructNode(reader, node, context);

			reader.ReadRelativeData(StartReadPosition, node, context, () =>
			{
				return new RemotePrmLibFrm();
			}, "_rmts", "_rmts", "->RemotePrmLibFrm", "_rmts");
		}
	}
}
