/*
 * Keeps a recovery record for one attached HMI project and rewrites it to disk on a one-shot timer
 * that re-arms itself after each tick. Attach resolves the project's recovery paths, prepares the
 * auto-recover folder, saves an initial RecoverInformation and starts the timer. Dettach needs a
 * prior Attach, because it uses the timer and wait handle created there; it waits for the timer to
 * be disposed, then deletes the folder. On each tick with auto-recover enabled, the save time is
 * stamped, the record is saved, and RequestRecovering is raised on success. A small status type
 * holds one flag.
 */
using System;
using System.IO;
using System.Threading;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Hmi.Project;
using ProjectPaths;
using RecoveryInfo;
using FileHelper = Torvoto.FileHelper;

namespace FenviDor.Hmi.AutoRecover
{
    /// <summary>
    /// 画面自动恢复服务。
    /// </summary>
    public class HmiAutoRecoverService : IHmiAutoRecoverService
    {
        private readonly IAutoRecoverOptions autoRecoverOptions;

        private readonly ILoggingService loggingService;

        /// <summary>
        /// Set only at the end of Attach and not reset by Dettach, so any second Attach on the same
        /// instance throws.
        /// </summary>
        private bool attached;

        /// <summary>
        /// 自动保存的计时器。
        /// </summary>
        private Timer autoSaveTimer;

        private RecoverInformation autoRecoverSchema;

        private IHmiProject hmiProject;

        private string recoverFilePath;

        /// <summary>
        /// Signalled by Timer.Dispose(WaitHandle) once pending callbacks have finished; Dettach
        /// blocks on it.
        /// </summary>
        private ManualResetEvent waitTimeout;

        private string directory;

        /// <summary>
        /// 向外部提供请求恢复工程。
        /// </summary>
        public IHmiRecoverInformation RecoverInformation => autoRecoverSchema;

        /// <summary>
        /// 画面自动保存的目录。
        /// </summary>
        public string Directory
        {
            get => directory;
            private set => directory = value;
        }

        /// <summary>
        /// 请求恢复的事件回调。
        /// </summary>
        public event EventHandler RequestRecovering;

        public HmiAutoRecoverService([NotNull] IAutoRecoverOptions autoRecoverOptions, [NotNull] ILoggingService loggingService)
        {
            if (autoRecoverOptions == null) throw new ArgumentNullException(nameof(autoRecoverOptions));
            if (loggingService == null) throw new ArgumentNullException(nameof(loggingService));

            this.autoRecoverOptions = autoRecoverOptions;
            this.loggingService = loggingService;
        }

        /// <summary>
        /// 附加到一个工程上。
        /// </summary>
        public void Attach([NotNull] IHmiProject project)
        {
            if (project == null) throw new ArgumentNullException(nameof(project));
            if (attached) throw new InvalidOperationException("The HmiAutoRecover already attached.");

            hmiProject = project;

            Directory = RecoveryPaths.GetProjectRecoveryPath(project.ProjectInformation.Name);
            recoverFilePath = RecoveryPaths.GetRecoveryFilePath(project.ProjectInformation.Name);

            FileHelper.ClearOrCreateDirectory(RecoveryPaths.GetAutoRecoverPath(project.ProjectInformation.Name));

            var recoverInformation = new RecoverInformation
            {
                ProjectLocation = (string)project.ProjectInformation.ProjectDirectory,
                ProjectName = project.ProjectInformation.Name
            };

            // Saving right away means a recovery file exists before the first tick, with SavedTime
            // not yet stamped.
            recoverInformation.Save(recoverFilePath);

            autoRecoverSchema = recoverInformation;

            waitTimeout = new ManualResetEvent(false);
            // Period -1 disables periodic firing, so the timer fires once after GetInterval
            // milliseconds and WriteSchemaToDisk re-arms it.
            autoSaveTimer = new Timer(WriteSchemaToDisk, null, GetInterval(), -1);

            attached = true;
        }

        /// <summary>
        /// 从工程取消自动恢复。
        /// </summary>
        public void Dettach()
        {
            // Because the wait handle is passed here, the WaitOne below returns only after any
            // running WriteSchemaToDisk has completed, so cleanup does not overlap a save.
            autoSaveTimer.Dispose(waitTimeout);

            loggingService.Debug("Wait auto recover timer to be disposed.");

            waitTimeout.WaitOne();
            waitTimeout.Dispose();
            autoSaveTimer = null;
            waitTimeout = null;

            loggingService.Debug("Auto recover timer disposed.");

            var autoRecoverFolder = RecoveryPaths.GetAutoRecoverPath(hmiProject.ProjectInformation.Name);

            if (System.IO.Directory.Exists(autoRecoverFolder))
            {
                System.IO.Directory.Delete(autoRecoverFolder, true);
            }
        }

        /// <summary>
        /// 当自动保存计时器触发时执行的操作。
        /// </summary>
        private void WriteSchemaToDisk(object obj)
        {
            loggingService.Debug("Auto recover timer triggered.");

            if (autoRecoverOptions.UseAutoRecover)
            {
                // The previous time is kept so that a failed save can restore it, leaving
                // SavedTime matching the last record actually written.
                var temp = autoRecoverSchema.SavedTime;

                autoRecoverSchema.SavedTime = DateTime.Now;

                var result = false;
                try
                {
                    autoRecoverSchema.Save(recoverFilePath);
                    result = true;
                }
                catch (Exception e)
                {
                    loggingService.Error("Auto save recover config failed.", e);
                    autoRecoverSchema.SavedTime = temp;
                }

                if (result)
                {
                    // Raised only after a successful save, on the timer's thread-pool thread
                    // rather than the caller's.
                    OnRequestRecovering();
                }
            }

            // 重新设置计时器。
            try
            {
                // If Dettach disposed the timer while this callback ran, Change throws
                // ObjectDisposedException; ignoring it simply ends the save cycle.
                autoSaveTimer.Change(GetInterval(), -1);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void OnRequestRecovering()
        {
            RequestRecovering?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 画面自动保存的间隔。
        /// </summary>
        private int GetInterval()
        {
            // Interval is in minutes and clamped to 1..60: 0 gives 60,000 ms, 90 gives 3,600,000
            // ms, and 5 gives 5 × 60 × 1000 = 300,000 ms.
            if (autoRecoverOptions.Interval < 1)
            {
                return 60 * 1000;
            }

            if (autoRecoverOptions.Interval > 60)
            {
                return 60 * 60 * 1000;
            }

            return autoRecoverOptions.Interval * 60 * 1000;
        }
    }
}

namespace HmiAutoRecoverStatuses
{
    internal class HmiAutoRecoverStatus : FenviDor.Hmi.AutoRecover.IHmiAutoRecoverStatus
    {
        public HmiAutoRecoverStatus(bool needRecovering)
        {
            NeedRecovering = needRecovering;
        }

        /// <summary>
        /// Fixed by the constructor; the private setter is not called elsewhere in this type.
        /// </summary>
        public bool NeedRecovering { get; private set; }
    }
}
