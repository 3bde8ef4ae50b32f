// The importer's own contracts, with the members their callers use (HmiProjectTransformJob, DtoExporter,
// ParallelWindowExporter, UnityRegister, HmiWindowConverter, Fd2000TransformHandler).
using System.Threading.Tasks;
using Fd2000Conversion;
using FenviDor.Asynchronous;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Transform.Fd2000.Data;
using FenviDor.Workbench;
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
    ///     Checks a legacy project file before it is converted, writing what it finds to the output category.
    /// </summary>
    internal interface IDataChecker
    {
        bool ValidateHmis(string hmiFullName, IOutputCategory outputCategory);
    }

    /// <summary>
    ///     Converts and saves one legacy window.
    /// </summary>
    internal interface ILayoutService
    {
        void Export(global::FenviDor.Hmi.Transform.Fd2000.Data.Window window, HmiProjectConverter context, IProgressMonitor progressMonitor);
    }

    /// <summary>
    ///     Converts a legacy part of one type into a graphic; registered under that part type's name,
    ///     a window's parts of a type with no converter are left out.
    /// </summary>
    internal abstract class PartGraphicsBase
    {
        public abstract GraphicsBaseDto Transform(Part part, HmiProjectConverter context);
    }

    /// <summary>
    ///     Converts a legacy drawing of one type into a graphic; registered under that drawing type's name.
    /// </summary>
    internal abstract class DrawHandler
    {
        public abstract GraphicsBaseDto Transform(Draw draw, HmiProjectConverter context);
    }
}
