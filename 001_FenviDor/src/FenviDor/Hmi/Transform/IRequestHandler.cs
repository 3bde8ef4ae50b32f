/*
 * Asynchronous contract for handling a Request; the argument and the returned Task are marked
 * not-null.
 */
namespace FenviDor.Hmi.Transform
{
    using System.Threading.Tasks;
    using Torvoto.Annotations;

    internal interface IRequestHandler
    {
        [NotNull]
        Task HandleAsync([NotNull] Request parameter);
    }
}
