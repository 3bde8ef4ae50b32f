/*
 * Registers the build menu's commands by name, then starts a background worker on each project
 * load that works through the build queue until the project closes, the stop status is set, or a
 * later load replaces it. The load handler sets the open flag, stores the project file name and
 * bumps a shared generation counter before starting the thread. Each worker keeps its own copy of
 * that generation and checks it against the shared counter on every pass. Closing only clears the
 * flag, so the worker exits on its next check, up to about a second later when the queue is empty.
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

namespace BuildMenu
{
    class BuildMenuInitializer : IInitializationTask
    {
        public void Execute()
        {
            MenuService.RegisterKnownCommand("Build", new BuildCommand());
            MenuService.RegisterKnownCommand("Package", new PackageCommand());
            MenuService.RegisterKnownCommand("Clean", new CleanCommand());
            MenuService.RegisterKnownCommand("ReBuild", new ReBuildCommand());
            MenuService.RegisterKnownCommand("Download", new DownloadCommand());
            MenuService.RegisterKnownCommand("OnLineSimulate", new OnLineSimulateCommand());
            MenuService.RegisterKnownCommand("OffLineSimulate", new OffLineSimulateCommand());
            MenuService.RegisterKnownCommand("Filing", new FilingCommand());
            MenuService.RegisterKnownCommand("ClearMemeory", new ClearMemoryCommand());
            MenuService.RegisterKnownCommand("Decrypt", new DecryptCommand());
            MenuService.RegisterKnownCommand("Upload", new UploadCommand());
            MenuService.RegisterKnownCommand("DataConverEdit", new DataConverEditCommand());

            MenuService.RegisterKnownCommand("CloudUpload", new CloudUploadCommand());
            MenuService.RegisterKnownCommand("CloudDownload", new CloudDownloadCommand());

            FsProjectService.ProjectLoaded += new EventHandler<FsProjectEventArgs>(FsProjectService_ProjectLoaded);
            FsProjectService.ProjectClosing += new EventHandler<FsProjectEventArgs>(FsProjectService_ProjectClosing);

            // The timer started here is ended by the worker once BuildService.Init returns.
            PerfLog.StartPerfLog("BuildInitializationTask", 0);

        }

        /// <summary>
        /// Holds the most recently loaded project's file name, which the worker casts to FileName
        /// for Init.
        /// </summary>
        object obj = null;

        bool item = false;

        /// <summary>
        /// Volatile so that workers see increments made by the thread raising ProjectLoaded.
        /// Example: after two loads, the first worker holds 1 while this is 2, so it leaves its
        /// loop and skips the reset in its finally block.
        /// </summary>
        volatile int generation = 0;

        /// <summary>
        /// Each thread gets its own copy, set first thing in the worker lambda before the queue
        /// loop reads it.
        /// </summary>
        [ThreadStatic]
        static int workerGeneration;

        void FsProjectService_ProjectLoaded(object sender, FsProjectEventArgs e)
        {
            item = true;
            // The new value is captured in gen before the thread starts, so the worker records the
            // generation of its own load.
            int gen = ++generation;

            obj = e.Project.FileName;

            new Thread(() => { workerGeneration = gen; BuildQueueHandler(); }).Start();
        }

        void FsProjectService_ProjectClosing(object sender, FsProjectEventArgs e)
        {
            item = false;
        }

        private void BuildQueueHandler()
        {
            try
            {
                // Init is inside the try, so if it throws, the flags below are still reset.
                BuildService.Instance.Init((FileName)obj);
                BuildQueueService.IsBuildThreadRunning = true;

                PerfLog.EndPerfLog("BuildInitializationTask");

                while (item && workerGeneration == generation)
                {
                    if (FSStatus.IsFSStop)
                        break;

                    BuildItem buildItem = BuildQueueService.GetBuildItem();

                    // When the queue is empty, IsBusy is cleared and the worker polls again after
                    // one second.
                    if (buildItem == null)
                    {
                        if (BuildQueueService.IsBusy)
                            BuildQueueService.IsBusy = false;

                        Thread.Sleep(1000);
                    }
                    else
                    {
                        try
                        {
                            if (!BuildQueueService.IsBusy)
                                BuildQueueService.IsBusy = true;

                            BuildService.Instance.BuildItemHandler(buildItem);
                        }
                        catch (Exception e)
                        {
                            BuildService.Instance.HandleException(e);
                        }
                        finally
                        {
                            // Removal runs whether or not handling threw, after the exception has
                            // been passed to HandleException.
                            BuildQueueService.RemoveBuildItem(buildItem);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                BuildService.Instance.HandleException(e);
            }
            finally
            {
                // These are reset however the loop ends, including by an exception, unless a newer
                // worker has taken over.
                if (workerGeneration == generation)
                {
                    BuildQueueService.IsBusy = false;
                    BuildQueueService.IsBuildThreadRunning = false;
                    BuildService.Instance.RefreshBuildContext();
                }
            }
        }
    }
}
