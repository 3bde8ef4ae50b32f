/*
 * Runs an HMI project conversion on a background task. It loads the source project and HMI data,
 * resolves the target and source HMI configurations, and empties or creates an output folder named
 * after the source project. It then builds one shared TransformationContext and runs every
 * registered transformer against it in parallel, updating progress as each one finishes.
 * Exceptions from this work are caught, logged and handed as an Error to the request's jbVLZbFnN.
 * If the output folder cannot be prepared, the run stops early after reporting that.
 */
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Transform.Fd2000.Data;
using ICSharpCode.AvalonEdit.Highlighting;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace HmiTransformation
{
    /// <summary>
    /// 转换器。
    /// </summary>
    internal class HmiProjectTransformer : TransformBase
    {
        private readonly IDeviceConfigurationService m_DeviceConfigurationService;
        private readonly IStringParser m_StringParser;
        private readonly ILoggingService m_LoggingService;
        /// <summary>
        /// Enumerated once per run, in TransformCore, by copying it into a list.
        /// </summary>
        private readonly IEnumerable<Transformer> m_Transformers;
        private readonly HmiDeviceManager m_DeviceManager;

        /// <summary>
        /// 初始化 HmiProjectTransformer 类的新实例。
        /// </summary>
        /// <param name="deviceConfigurationService">界面设备设置服务。</param>
        /// <param name="stringParser">字符串解析器。</param>
        /// <param name="loggingService">日志记录服务。</param>
        /// <param name="deviceManager">设备管理器。</param>
        /// <param name="transformers">转换器集合。</param>
        public HmiProjectTransformer(
            [NotNull] HmiDeviceManager deviceManager,
            [NotNull] IDeviceConfigurationService deviceConfigurationService,
            [NotNull] IStringParser stringParser,
            [NotNull] ILoggingService loggingService,
            [NotNull] IEnumerable<Transformer> transformers)
        {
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

            m_DeviceConfigurationService = deviceConfigurationService;
            m_StringParser = stringParser;
            m_LoggingService = loggingService;
            m_Transformers = transformers;
            m_DeviceManager = deviceManager;
        }

        /// <summary>
        /// 转换。
        /// </summary>
        /// <param name="parameter">参数。</param>
        /// <returns>任务。</returns>
        public Task TransformAsync(TransformRequest parameter)
        {
            // The catch also covers cancellation. A cancelled token makes Parallel.ForEach throw
            // OperationCanceledException, which is reported through jbVLZbFnN like any other
            // failure.
            Task task = FenviDor.TaskExtensions.Run(() =>
            {
                try
                {
                    TransformCore(parameter);
                }
                catch (Exception ex)
                {
                    m_LoggingService.Error("转换异常。", ex);

                    // Only the exception message reaches the request. The full exception goes to
                    // the log on the line above.
                    parameter.jbVLZbFnN(new Error(ex.Message, null));
                }
            });

            return task;
        }

        /// <summary>
        /// 转换。
        /// </summary>
        /// <param name="o">传递给工作线程的参数。</param>
        private void TransformCore([NotNull] TransformRequest o)
        {
            // A status line is appended before each loading step. If a step throws, the last line
            // shown tells which stage stopped.
            o.c0QcCbetv.AppendLine((RichText)"读取源工程数据。");

            EvProject sourceDataProject = EvProject.LoadFromFile(o.SourceProjectFileName);

            o.c0QcCbetv.AppendLine((RichText)"读取源HMI数据。");

            HmiProject hmiProject = HmiProject.LoadFromFile(o.rxeeRTkY9());

            o.c0QcCbetv.AppendLine((RichText)"读取目标HMI配置。");

            IHmiConfiguration targetHmiConfiguration = GetTargetHmiConfiguration(o.TargetHmiId);

            o.c0QcCbetv.AppendLine((RichText)"读取源HMI配置。");

            // h2W4TTqp0() is the source HMI project id. It is matched against ProjectId in
            // GetSourceHmiProject.
            SourceHmiConfiguration sourceHmiProject = GetSourceHmiProject(sourceDataProject, o.h2W4TTqp0());

            // For example, a TargetDirectory of "out" and a project named "Line1" give "out\Line1"
            // on Windows.
            string targetDirectory = Path.Combine(o.TargetDirectory, sourceDataProject.Name);

            // A true result means the error was already logged and reported, so the method returns
            // without throwing.
            if (WriteIdentification(o, targetDirectory))
                return;

            // The context carries the request's FkmOIg7gV, jbVLZbFnN and c0QcCbetv, so
            // transformers report through the same request.
            TransformationContext transformationContext = new TransformationContext(sourceDataProject, hmiProject, o.h2W4TTqp0(), sourceHmiProject, targetHmiConfiguration, targetDirectory, o.FkmOIg7gV, o.jbVLZbFnN, o.c0QcCbetv);

            // Called exactly once, before any transformer runs.
            transformationContext.CBuVFT7UT();

            int finished = 0;

            // Copying to a list fixes the count used as the progress denominator.
            List<Transformer> transformers = m_Transformers.ToList();

            // The token lets a cancellation stop the scheduling of transformers that have not
            // started yet.
            ParallelOptions parallelOptions = new ParallelOptions()
            {
                MaxDegreeOfParallelism = Environment.ProcessorCount,
                CancellationToken = o.FkmOIg7gV.CancellationToken
            };

            Parallel.ForEach(transformers, parallelOptions, transformer =>
            {
                transformer.EEjb5LrsVb(transformationContext);

                // Interlocked.Increment keeps the counter correct across threads. For example,
                // with 4 transformers, the third to finish sets progress to 3 / 4 = 0.75, whatever
                // its position in the list. With no transformers the body never runs, so progress
                // is not touched.
                o.FkmOIg7gV.Progress = (double)Interlocked.Increment(ref finished) / transformers.Count;
            });
        }

        /// <summary>
        /// 清空转换目录。
        /// </summary>
        /// <param name="o">参数。</param>
        /// <param name="directory">转换目录。</param>
        /// <returns>清空失败时为 true，否则为 false。</returns>
        private bool WriteIdentification([NotNull] TransformRequest o, string directory)
        {
            try
            {
                FileHelper.ClearOrCreateDirectory(directory);
            }
            catch (Exception ex)
            {
                // The exception details go only to the log. The request receives a fixed message.
                m_LoggingService.Error("清空转换目录失败。", ex);

                o.jbVLZbFnN(new Error("清空转换目录失败。", null));

                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取目标 HMI 配置。
        /// </summary>
        /// <param name="hmiId">HMI 标识。</param>
        /// <returns>Hmi 配置。</returns>
        /// <exception cref="InvalidOperationException"><paramref name="hmiId"/> 对应的 HMI 配置不存在。</exception>
        private IHmiConfiguration GetTargetHmiConfiguration(int hmiId)
        {
            // A null result from TryGetConfig is turned into the exception below.
            IHmiConfiguration hmiConfiguration =
                (IHmiConfiguration)m_DeviceConfigurationService.HmiProvider.
                    TryGetConfig(hmiId);

            if (hmiConfiguration == null)
            {
                InvalidOperationException exception =
                    new InvalidOperationException(
                        m_StringParser.Parse("${res:Trans_TargetHmiNotExistsException}"));

                // Data records the requested id under "TargetHmiId". The message text comes from
                // the resource key parsed by m_StringParser.
                exception.Data.Add("TargetHmiId", hmiId);

                throw exception;
            }

            return hmiConfiguration;
        }

        /// <summary>
        /// 获取源 HMI 工程。
        /// </summary>
        /// <param name="project">源工程。</param>
        /// <param name="sourceHmiProjectId">源 HMI 标识。</param>
        /// <returns>源 HMI 工程。</returns>
        /// <exception cref="InvalidOperationException"><paramref name="sourceHmiProjectId"/> 指定的源 HMI 工程不存在。</exception>
        private SourceHmiConfiguration GetSourceHmiProject(EvProject project, int sourceHmiProjectId)
        {
            // First throws InvalidOperationException with its own message when no Hmi has this
            // ProjectId, before the resource-based check below is reached.
            Hmi hmi = project.Hmis.First(p => p.ProjectId == sourceHmiProjectId);

            // The device manager is queried by the HMI's SystemId, not by the project id used to
            // find it.
            var sourceHmiProject = m_DeviceManager.mp7bi9UGAR(hmi.SystemId);

            if (sourceHmiProject == null)
            {
                InvalidOperationException exception =
                    new InvalidOperationException(
                        m_StringParser.Parse("${res:Trans_SourceHmiNotExistsException}"));

                exception.Data.Add("SourceHmiId", hmi.SystemId);

                throw exception;
            }
            return (SourceHmiConfiguration)sourceHmiProject;
        }
    }
}
