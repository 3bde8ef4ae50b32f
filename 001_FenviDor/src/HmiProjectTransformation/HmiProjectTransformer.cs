/*
 * Runs an HMI project conversion in the background. StartTransform hands Transform to
 * FenviDor.TaskExtensions.Run, and any exception is logged and reported through the request's
 * ErrorCallback. Transform loads the source project and source HMI file and resolves the target
 * and source HMI configurations. It then clears or creates an output folder named after the source
 * project, builds one shared HmiProjectConverter, and runs every injected IObjectTransformer
 * against it in parallel. Progress is the fraction of transformers that have finished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObjectTransformation;
using FdDevices;
using Repositories;
using DeviceManagement;
using Fd2000Conversion;
using ProjectConversion;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Transform.Fd2000;
using FenviDor.Hmi.Transform.Fd2000.Data;
using FenviDor.Workbench;

namespace HmiProjectTransformation {
    internal class HmiProjectTransformer : IDeviceRepository {
        private readonly IDeviceConfigurationService deviceConfigurationService;
        private readonly IStringParser stringParser;
        private readonly ILoggingService loggingService;
        private readonly IEnumerable<IObjectTransformer> transformers;
        private readonly DeviceManager deviceManager;

        /// <summary>
        /// Every dependency is required and rejected with ArgumentNullException when null, so later
        /// methods use the fields without checks.
        /// </summary>
        public HmiProjectTransformer([Torvoto.Annotations.NotNull] DeviceManager deviceManager, [Torvoto.Annotations.NotNull] IDeviceConfigurationService deviceConfigurationService, [Torvoto.Annotations.NotNull] IStringParser stringParser, [Torvoto.Annotations.NotNull] ILoggingService loggingService, [Torvoto.Annotations.NotNull] IEnumerable<IObjectTransformer> transformers) {
            if (deviceConfigurationService == null) { throw new System.ArgumentNullException("deviceConfigurationService"); }
            if (stringParser == null) { throw new System.ArgumentNullException("stringParser"); }
            if (loggingService == null) { throw new System.ArgumentNullException("loggingService"); }
            if (transformers == null) { throw new System.ArgumentNullException("transformers"); }
            if (deviceManager == null) { throw new System.ArgumentNullException("deviceManager"); }

            this.deviceConfigurationService = deviceConfigurationService;
            this.stringParser = stringParser;
            this.loggingService = loggingService;
            this.transformers = transformers;
            this.deviceManager = deviceManager;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Task StartTransform(ConversionRequest o) {
            // Exceptions from Transform are caught inside the lambda, logged with the full
            // exception, and passed to ErrorCallback carrying only ex.Message. This includes the
            // OperationCanceledException that Parallel.ForEach throws on cancellation.
            return (Task)FenviDor.TaskExtensions.Run(() => {
                try {
                    this.Transform(o);
                } catch(System.Exception ex) {
                    this.loggingService.Error("转换异常。", ex);
                    o.ErrorCallback.Invoke(new FenviDor.Asynchronous.Error(ex.Message, null));
                }
            });
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Transform(ConversionRequest o) {
            // Each stage writes a line to OutputCategory before it starts, so the output shows
            // which stage was reached when a failure occurs.
            o.OutputCategory.AppendLine("读取源工程数据。");

            string sourceProjectFileName = (string)o.SourceProjectFileName;
            var sourceProject = EvProject.LoadFromFile(sourceProjectFileName);

            o.OutputCategory.AppendLine("读取源HMI数据。");

            string sourceHmiFileName = (string)o.GetSourceHmiFileName();
            var sourceHmiProject = HmiProject.LoadFromFile(sourceHmiFileName);

            o.OutputCategory.AppendLine("读取目标HMI配置。");

            int targetHmiId = o.TargetHmiId;
            var targetHmiConfiguration = this.GetTargetHmiConfiguration(targetHmiId);

            o.OutputCategory.AppendLine("读取源HMI配置。");

            int sourceHmiId = o.GetSourceHmiId();

            // The source configuration is found through the source project's HMI list, while the
            // target configuration comes straight from the configuration service by id.
            var sourceHmiConfiguration = this.GetSourceHmiConfiguration(sourceProject, sourceHmiId);
            string projectName = sourceProject.Name;
            // Path.Combine appends the project name, so output always lands in a subfolder of the
            // requested directory.
            string targetDirectory = Path.Combine((string)o.TargetDirectory, projectName);

            // Loading and configuration lookups all run before this point, so a missing file or
            // configuration throws without touching the output folder. A clearing failure is
            // already reported, so the method just returns.
            if (this.ClearTargetDirectoryFailed(o, targetDirectory)) {
                return;
            }

            var transformationContext = new HmiProjectConverter(sourceProject, sourceHmiProject, sourceHmiId, sourceHmiConfiguration, targetHmiConfiguration, targetDirectory, o.ProgressMonitor, o.ErrorCallback, o.OutputCategory);
            // Lookups are built once, before any transformer runs, because all transformers read
            // the same context concurrently.
            transformationContext.BuildLookups();

            // The counter is shared by all worker threads, so it is only changed through
            // Interlocked.Increment.
            int finished = 0;
            var transformers = this.transformers.ToList();
            ParallelOptions parallelOptions = new ParallelOptions();
            parallelOptions.MaxDegreeOfParallelism = System.Environment.ProcessorCount;
            // Parallel.ForEach checks this token before starting further transformers.
            // Transformers already running are not interrupted by it.
            parallelOptions.CancellationToken = o.ProgressMonitor.CancellationToken;
            Parallel.ForEach(transformers, parallelOptions, transformer => {
                transformer.Transform(transformationContext);
                // With 4 transformers, the third to finish sets Progress to 3 / 4 = 0.75. With an
                // empty list the body never runs, so no division happens.
                o.ProgressMonitor.Progress = (double)System.Threading.Interlocked.Increment(ref finished) / transformers.Count;
            });
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ClearTargetDirectoryFailed(ConversionRequest o, string t) {
            try {
                FileHelper.ClearOrCreateDirectory(t);
            } catch(System.Exception ex) {
                this.loggingService.Error("清空转换目录失败。", ex);
                o.ErrorCallback.Invoke(new FenviDor.Asynchronous.Error("清空转换目录失败。", null));
                return true;
            }
            return false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private IHmiConfiguration GetTargetHmiConfiguration(int o) {
            var td = this.deviceConfigurationService.HmiProvider.TryGetConfig(o);
            if(td == null) {
                var ex = new InvalidOperationException(this.stringParser.Parse("${res:Trans_TargetHmiNotExistsException}"));
                ex.Data.Add("TargetHmiId", o);
                throw ex;
            }
            return (IHmiConfiguration)td;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private FdConfiguration GetSourceHmiConfiguration(EvProject o, int t) {
            // The HMI is chosen by ProjectId, but the device is then found by its SystemId. First
            // throws InvalidOperationException when no HMI matches t.
            var sourceHmi = o.Hmis.First(hmi => hmi.ProjectId == t);
            var td = this.deviceManager.FindBySystemId(sourceHmi.SystemId);
            if(td == null) {
                var ex = new InvalidOperationException(this.stringParser.Parse("${res:Trans_SourceHmiNotExistsException}"));
                ex.Data.Add("SourceHmiId", sourceHmi.SystemId);
                throw ex;
            }
            return (FdConfiguration)td;
        }
    }
}
