/*
 * Something that can navigate to a location. Locate runs as a Task, can be cancelled through the
 * token, and takes a callback that receives Error values.
 */
using System.Threading.Tasks;

namespace FenviDor.Hmi.Locating {
    using System;
    using System.Threading;

    using Torvoto.Annotations;
    using FenviDor.Asynchronous;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface ILocator {
        [NotNull]
        Task Locate([NotNull] LocatingContext locatingContext, CancellationToken token, [NotNull] Action<Error> errorCallback);
    }
}
