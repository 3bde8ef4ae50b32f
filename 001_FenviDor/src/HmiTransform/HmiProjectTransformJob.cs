/*
 * Converts a source project's HMI data for a target HMI by running a set of configuration entries
 * in parallel against one shared converter. TransformAsync runs TransformInternal on a background
 * task, so that any exception is logged and passed to the request's ErrorCallback.
 * TransformInternal loads the project and HMI files and resolves both HMI configurations. It then
 * empties or creates an output folder named after the project and builds the converter's lookups
 * once. Every entry's Export then receives that same converter, and a shared counter drives the
 * progress monitor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Transform.Fd2000;
using FenviDor.Hmi.Transform.Fd2000.Data;
using FenviDor.Workbench;
using FenviDor.Hmi.Transform;
using Fd2000Conversion;
using ProjectConversion;
using ICSharpCode.AvalonEdit.Highlighting;

namespace HmiTransform
{
    /// <summary>
    /// Builds no state per call: each TransformAsync call creates its own converter, and only the
    /// injected services and the entry sequence are kept.
    /// </summary>
    internal class HmiProjectTransformJob : ISourceService
    {
        #region Fields
        private readonly IDeviceConfigurationService _deviceConfigurationService;
        private readonly IStringParser _stringParser;
        private readonly ILoggingService _loggingService;
        /// <summary>
        /// Enumerated once per transform into a list, so the count used for progress matches the
        /// entries actually run.
        /// </summary>
        private readonly IEnumerable<IConfigurationEntry> _transformers;
        #endregion

        #region Constructor(s)
        /// <summary>
        ///   Initializes a new instance of the <see cref = "HmiProjectTransformJob" /> class.
        /// </summary>
        /// <param name="deviceManager">The device manager.</param>
        /// <param name = "deviceConfigurationService">The device configuration service.</param>
        /// <param name = "stringParser">The string parser.</param>
        /// <param name = "loggingService">The logging service.</param>
        /// <param name = "transformers">A sequence of transfomers.</param>
        /// <exception cref = "System.ArgumentNullException">
        ///   <para><paramref name="deviceConfigurationService" /> is null.</para>
        ///   <para>- or -</para>
        ///   <para><paramref name="stringParser" /> is null.</para>
        ///   <para>- or -</para>
        ///   <para><paramref name="loggingService" /> is null.</para>
        ///   <para>- or -</para>
        ///   <para><paramref name="transformers" /> is null.</para>
        ///   <para>- or -</para>
        ///   <para><paramref name="deviceManager" /> is null.</para>
        /// </exception>
        public HmiProjectTransformJob(
            [NotNull] IDeviceManager deviceManager,
            [NotNull] IDeviceConfigurationService deviceConfigurationService,
            [NotNull] IStringParser stringParser,
            [NotNull] ILoggingService loggingService,
            [NotNull] IEnumerable<IConfigurationEntry> transformers)
        {
            // The null checks only guard; no service is called during construction.
            if (deviceConfigurationService == null)
                throw new ArgumentNullException("deviceConfigurationService");
            if (stringParser == null)
                throw new ArgumentNullException("stringParser");
            if (loggingService == null)
                throw new ArgumentNullException("loggingService");
            if (transformers == null)
                throw new ArgumentNullException("transformers");
            if (deviceManager == null)
                throw new ArgumentNullException("deviceManager");
            _deviceConfigurationService = deviceConfigurationService;
            _stringParser = stringParser;
            _loggingService = loggingService;
            _transformers = transformers;
            _deviceManager = deviceManager;
        }
        #endregion

        #region Public Methods
        /// <summary>
        ///   Asynchronously transform FD-2000 program data to EV program data.
        /// </summary>
        /// <param name = "parameter">Parameters to transform FD-2000 program data to EV program data.</param>
        /// <returns>
        ///   A task represents the asynchronous transform operation.
        /// </returns>
        public Task TransformAsync(ConversionRequest parameter)
        {
            // Errors never surface through the returned task; they go to the log and the
            // ErrorCallback, so the task completes normally even when the transform fails.
            return FenviDor.TaskExtensions.Run(() =>
                {
                    try
                    {
                        TransformInternal(parameter);
                    }
                    catch (Exception ex)
                    {
                        _loggingService.Error("转换异常。", ex);
                        // Only the message text is passed on. When an entry's Export throws,
                        // Parallel.ForEach wraps it in an AggregateException, so this text is the
                        // aggregate's message.
                        parameter.ErrorCallback.Invoke(new Error(ex.Message, null));
                    }
                });
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Runs in a fixed order: files are loaded and configurations resolved before the output
        /// folder is touched, so a missing file or HMI id throws before anything is deleted.
        /// </summary>
        private void TransformInternal(ConversionRequest parameter)
        {
            parameter.OutputCategory.AppendLine((RichText)"读取源工程数据。");
            var sourceProject = EvProject.LoadFromFile(parameter.SourceProjectFileName);

            parameter.OutputCategory.AppendLine((RichText)"读取源HMI数据。");
            var sourceHmi = HmiProject.LoadFromFile(parameter.GetSourceHmiFileName());

            parameter.OutputCategory.AppendLine((RichText)"读取目标HMI配置。");
            // Throws InvalidOperationException if the target HMI id has no configuration.
            var destHmiConfiguration = GetHmiConfiguration(parameter.TargetHmiId);

            parameter.OutputCategory.AppendLine((RichText)"读取源HMI配置。");
            // Throws if the project has no HMI with this project id or the device manager knows no
            // device for its system id.
            var sourceHmiConfiguration = SelectSourceHmiConfiguration(sourceProject, parameter.GetSourceHmiId());

            string sourceProjectFileName = sourceProject.Name;
            // The output folder is the target directory joined with the project name, for example
            // a target directory "out" and project "Line1" give "out/Line1".
            string imageRootPath = Path.Combine(parameter.TargetDirectory, sourceProjectFileName);

            try
            {
                FileHelper.ClearOrCreateDirectory(imageRootPath);
            }
            catch (Exception ex)
            {
                _loggingService.Error("清空转换目录失败。", ex);
                parameter.ErrorCallback.Invoke(new Error("清空转换目录失败。", null));
                // Returns without running any entry; the error is reported here rather than
                // rethrown to TransformAsync.
                return;
            }

            HmiProjectConverter transformationContext = new HmiProjectConverter(sourceProject, sourceHmi, parameter.GetSourceHmiId(), sourceHmiConfiguration, destHmiConfiguration, imageRootPath, parameter.ProgressMonitor, parameter.ErrorCallback, parameter.OutputCategory);
            // Must run before the entries start, because they all read the converter's lookups
            // concurrently.
            transformationContext.BuildLookups();
            int totalStepFinished = 0;
            var transformers = _transformers.ToList();
            // Cancelling the monitor's token makes Parallel.ForEach throw
            // OperationCanceledException, which reaches the catch in TransformAsync and is
            // reported as an error.
            Parallel.ForEach(transformers,
                new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount, CancellationToken = parameter.ProgressMonitor.CancellationToken },
                delegate(IConfigurationEntry transformer)
                {
                    transformer.Export(transformationContext);
                    // Interlocked keeps the count exact while entries finish on different threads.
                    // Dividing as double matters: with 4 entries, 3 finished gives 0.75, while
                    // integer division would give 0.
                    int finished = Interlocked.Increment(ref totalStepFinished);
                    parameter.ProgressMonitor.Progress = finished / (double)transformers.Count;
                });
        }

        private IHmiConfiguration GetHmiConfiguration(int id)
        {
            object hmiConfig = _deviceConfigurationService.HmiProvider.TryGetConfig(id);
            if (hmiConfig == null)
            {
                // The id goes into the exception's Data so it stays available beside the localized
                // message.
                var ex = new InvalidOperationException(_stringParser.Parse("${res:Trans_TargetHmiNotExistsException}"));
                ex.Data.Add("TargetHmiId", id);
                throw ex;
            }
            return (IHmiConfiguration)hmiConfig;
        }

        private FdConfiguration SelectSourceHmiConfiguration(EvProject project, int hmiId)
        {
            // First throws InvalidOperationException when no HMI in the project has this project
            // id.
            var hmi = project.Hmis.First(t => t.ProjectId == hmiId);
            object hmiConfig = _deviceManager.GetDeviceInfo(hmi.SystemId);
            if (hmiConfig == null)
            {
                var ex = new InvalidOperationException(_stringParser.Parse("${res:Trans_SourceHmiNotExistsException}"));
                ex.Data.Add("SourceHmiId", hmi.SystemId);
                throw ex;
            }
            // The device info is cast directly, so a non-null object of another type throws
            // InvalidCastException.
            return (FdConfiguration)hmiConfig;
        }

        private readonly IDeviceManager _deviceManager;

        #endregion
    }
}
