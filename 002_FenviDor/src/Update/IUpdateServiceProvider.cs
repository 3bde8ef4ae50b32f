/*
 * Supplies an IUpdateService that may be null, as its CanBeNull annotation marks, so callers must
 * check it before use.
 */
using Torvoto.Annotations;

namespace FenviDor.Update
{
    public interface IUpdateServiceProvider
    {
        [CanBeNull]
        IUpdateService UpdateService { get; }
    }
}
