// The importer's own contracts, declared nowhere in the sources: written from their callers
// (HmiProjectTransformJob, DtoExporter, ParallelWindowExporter, UnityRegister) with the members they call.
using System.Threading.Tasks;
using Fd2000Conversion;
using FenviDor.Asynchronous;
using ProjectConversion;

namespace FenviDor.Hmi.Transform
{
    /// <summary>
    ///     One step of a conversion (project file, text library, windows, ...), run on the shared context.
    /// </summary>
    internal interface IConfigurationEntry
    {
        void Export(HmiProjectConverter context);
    }

    /// <summary>
    ///     Runs a whole conversion of a legacy project.
    /// </summary>
    internal interface ISourceService
    {
        Task TransformAsync(ConversionRequest parameter);
    }

    /// <summary>
    ///     Finds the device of a legacy HMI by its system id; null when the id is unknown.
    /// </summary>
    internal interface IDeviceManager
    {
        FdConfiguration GetDeviceInfo(int systemId);
    }

    /// <summary>
    ///     Converts and saves one legacy window.
    /// </summary>
    internal interface ILayoutService
    {
        void Export(global::FenviDor.Hmi.Transform.Fd2000.Data.Window window, HmiProjectConverter context, IProgressMonitor progressMonitor);
    }
}
