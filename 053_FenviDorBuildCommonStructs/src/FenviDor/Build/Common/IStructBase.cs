/*
 * Declares how a struct writes itself to a binary writer with a write context, optionally
 * reporting progress to a monitor.
 */
using System.IO;
using Torvoto.Annotations;
using FenviDor.Asynchronous;

namespace FenviDor.Build.Common
{
    public partial interface IStructBase
    {
        void Write([NotNull]BinaryWriter writer, [NotNull]WriteContext context);

        void Write([NotNull]BinaryWriter writer, [NotNull]WriteContext context, [NotNull]IProgressMonitor progressMonitor);
    }
}
