/*
 * Contract for transforming a window's combo box items within a transform context, reporting
 * progress through the given monitor.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Transform.Fd2000.Data;
using FenviDor.Asynchronous;

namespace FenviDor.Hmi.Transform
{
    internal interface IHmiFd2000ComboBoxItemsTransformer
    {
        void Transform([NotNull] Window window, [NotNull] TransformContext context, [NotNull] IProgressMonitor progressMonitor);
    }
}
