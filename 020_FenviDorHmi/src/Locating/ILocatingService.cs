using System;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Project;

namespace FenviDor.Locating
{
    /// <summary>
    /// Takes a location of the project and hands it to the service that owns its root frame.
    /// </summary>
    public interface ILocatingService
    {
        bool IsLocating { get; set; }

        void Attach([NotNull] IHmiProject project);

        bool CanLocate([NotNull] Location location);

        [NotNull]
        Task Locate([NotNull] Location location, CancellationToken token, Action<Error> errorCallback, LocatingOption option = LocatingOption.None);
    }
}
