/*
 * Registers the build-related menu commands and, for each opened project, runs a background worker
 * that initializes the build service with the project's file and then processes queued build items
 * one at a time. Project load and close events share three fields with the worker: the file name,
 * an open flag and the current worker thread. The worker polls the queue about once a second while
 * idle and keeps the queue's busy and running flags up to date. It stops when the project closes,
 * when the stop flag is set, or when a later load replaces it.
 */
using Torvoto;
using FenviDor;
using FenviDor.Build;
using FenviDor.Build.Commands;
using FenviDor.Hmi.Services;
using FenviDor.Project;
using FenviDor.Utility;
using ICSharpCode.Core.Presentation;
using System;
using System.Threading;

namespace BuildStartup
{
    class BuildInitializationTask : IInitializationTask
    {
        /// <summary>
        /// Set on each project load and cast to FileName when the worker starts.
        /// </summary>
        private Object projectFileName;
        /// <summary>
        /// Cleared on closing; the worker checks it only between items, so a running item still
        /// finishes.
        /// </summary>
        private Boolean isProjectOpen;
        /// <summary>
        /// The worker compares this with itself on every pass, so a newer load makes the older
        /// worker leave its loop.
        /// </summary>
        private volatile Thread buildThread;

        public void Execute()
        {
            MenuService.RegisterKnownCommand("Build", new BuildCommand());
            MenuService.RegisterKnownCommand("ReBuild", new ReBuildCommand());
            MenuService.RegisterKnownCommand("Clean", new CleanCommand());
            MenuService.RegisterKnownCommand("Download", new DownloadCommand());
            MenuService.RegisterKnownCommand("Package", new PackageCommand());
            MenuService.RegisterKnownCommand("Upload", new UploadCommand());
            MenuService.RegisterKnownCommand("OffLineSimulate", new OffLineSimulateCommand());
            MenuService.RegisterKnownCommand("OnLineSimulate", new OnLineSimulateCommand());
            MenuService.RegisterKnownCommand("Decrypt", new DecryptCommand());
            MenuService.RegisterKnownCommand("ClearMemeory", new ClearMemoryCommand());
            MenuService.RegisterKnownCommand("CloudDownload", new CloudDownloadCommand());
            MenuService.RegisterKnownCommand("CloudUpload", new CloudUploadCommand());
            MenuService.RegisterKnownCommand("DataConverEdit", new DataConverEditCommand());
            MenuService.RegisterKnownCommand("Filing", new FilingCommand());
            // These events drive the worker; nothing is built before a project has loaded.
            FsProjectService.ProjectLoaded += this.OnProjectLoaded;
            FsProjectService.ProjectClosing += this.OnProjectClosing;
            // The timer started here is ended by the worker once Init has succeeded.
            PerfLog.StartPerfLog("BuildInitializationTask", 0);
        }

        private void OnProjectLoaded(object a, FsProjectEventArgs b)
        {
            this.isProjectOpen = true;
            this.projectFileName = b.Project.FileName;
            // Every project load starts its own worker thread, which waits for the previous one to end.
            Thread previous = this.buildThread;
            // Because buildThread is reassigned first, the old worker exits, and its finally
            // resets the queue flags before the new Init runs.
            this.buildThread = new Thread(() =>
            {
                if (previous != null)
                    previous.Join();
                this.BuildThreadProc();
            });
            this.buildThread.Start();
        }

        private void OnProjectClosing(object a, FsProjectEventArgs b)
        {
            // The worker may still sleep up to one second before it sees this flag.
            this.isProjectOpen = false;
        }

        private void BuildThreadProc()
        {
            // Init is inside this try, so if Init throws, the flags below are still reset.
            try
            {
                ((BuildService)BuildService.Instance).Init((FileName)this.projectFileName);
                BuildQueueService.IsBuildThreadRunning = true;
                PerfLog.EndPerfLog("BuildInitializationTask");
                while (this.isProjectOpen && this.buildThread == Thread.CurrentThread)
                {
                    if (FSStatus.IsFSStop)
                        break;

                    // A null item means the queue is empty.
                    BuildItem buildItem = (BuildItem)BuildQueueService.GetBuildItem();
                    if (null == buildItem)
                    {
                        if (false != BuildQueueService.IsBusy)
                            BuildQueueService.IsBusy = false;
                        // An item queued just after this poll waits up to 1000 ms.
                        Thread.Sleep(1000);
                        continue;
                    }
                    try
                    {
                        if (true != BuildQueueService.IsBusy)
                            BuildQueueService.IsBusy = true;
                        ((BuildService)BuildService.Instance).BuildItemHandler((BuildItem)buildItem);
                    }
                    catch (Exception ex)
                    {
                        ((BuildService)BuildService.Instance).HandleException(ex);
                    }
                    finally
                    {
                        // The item is removed even when its handler throws.
                        BuildQueueService.RemoveBuildItem(buildItem);
                    }
                }
            }
            catch (Exception ex)
            {
                ((BuildService)BuildService.Instance).HandleException(ex);
            }
            finally
            {
                // Runs on every exit path, so the queue is never left marked busy or running.
                BuildQueueService.IsBusy = false;
                BuildQueueService.IsBuildThreadRunning = false;
                ((BuildService)BuildService.Instance).RefreshRuleServices();
            }
        }
    }
}
