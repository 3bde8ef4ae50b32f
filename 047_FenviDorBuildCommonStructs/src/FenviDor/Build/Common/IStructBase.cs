/*
 * Contract for types that read their fields from a BinaryReader into a StructNode.
 */
using System.IO;
using Torvoto.Annotations;

namespace FenviDor.Build.Common
{
	public interface IStructBase
	{
		void GenerateStructNode([NotNull] BinaryReader reader, [NotNull] StructNode node, [NotNull] GenerateContext context);
	}
}
