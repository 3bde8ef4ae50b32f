/*
 * Registers project operation services and a shutdown hook once the workbench has initialized.
 * Execute subscribes to two events. Each time the HMI project service raises ProjectLoaded,
 * OnProjectLoaded resolves eight operation types from the Unity container and adds them to that
 * project's service collection. When the workbench unloads, OnWorkbenchUnloaded calls hUKhRBBvxo
 * on the GUI launcher and logs any exception it throws. The constructor injects all dependencies
 * and stores them in read-only fields.
 */
using App.Downloads;
using BuildCleanup;
using BuildOperations;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Build.Operations;
using FenviDor.Hmi.Project;
using ICSharpCode.SharpDevelop.Gui;
using Unity;
using Packaging;
using RebuildOperations;
using Simulation;
using System;
using UploadOperations;

namespace Hmi.WorkbenchStartup
{
    /// <summary>
    /// 工作台初始化后的任务
    /// </summary>
    class HmiWorkbenchInitializer : FenviDor.Workbench.IWorkbenchInitializedTask
    {
        /// <summary>
        /// Used only by the unload handler, which runs after the workbench has finished.
        /// </summary>
        readonly GuiLauncher _guiProcessManager;
        readonly ILoggingService _loggingService;
        readonly IHmiProjectService _hmiProjectService;
        readonly IUnityContainer _container;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="guiProcessManager">gui进程管理器</param>
        /// <param name="loggingService">日志服务</param>
        /// <param name="hmiProjectService">Hmi项目服务</param>
        /// <param name="container">容器</param>
        public HmiWorkbenchInitializer([NotNull] GuiLauncher guiProcessManager, [NotNull] ILoggingService loggingService, [NotNull] IHmiProjectService hmiProjectService, [NotNull] IUnityContainer container)
        {
            // Each dependency is rejected here, so the event handlers that run later never see a
            // null field.
            if (guiProcessManager == null)
                throw new ArgumentNullException("guiProcessManager");

            if (loggingService == null)
                throw new ArgumentNullException("loggingService");

            if (hmiProjectService == null)
                throw new ArgumentNullException("hmiProjectService");

            if (container == null)
                throw new ArgumentNullException("container");

            _guiProcessManager = guiProcessManager;
            _loggingService = loggingService;
            _hmiProjectService = hmiProjectService;
            _container = container;
        }

        /// <summary>
        /// 执行
        /// </summary>
        public void Execute()
        {
            // Each call to Execute adds another subscription to both events, so every handler runs
            // once per Execute call.
            WorkbenchSingleton.WorkbenchUnloaded += OnWorkbenchUnloaded;// 监听退出

            _hmiProjectService.ProjectLoaded += OnProjectLoaded;
        }

        void OnProjectLoaded(object sender, HmiProjectEventArgs e)
        {
            // Each operation is added under its own concrete type, so a consumer must look it up
            // with that exact type.
            var hmiProject = e.Project;

            hmiProject.Services.AddService(typeof(ProjectBuildOperation), _container.Resolve<ProjectBuildOperation>());
            hmiProject.Services.AddService(typeof(RebuildOperation), _container.Resolve<RebuildOperation>());
            hmiProject.Services.AddService(typeof(ProjectCleaner), _container.Resolve<ProjectCleaner>());
            hmiProject.Services.AddService(typeof(ProjectDownloadOperation), _container.Resolve<ProjectDownloadOperation>());
            hmiProject.Services.AddService(typeof(PackageOperation), _container.Resolve<PackageOperation>());
            hmiProject.Services.AddService(typeof(UploadOperation), _container.Resolve<UploadOperation>());
            hmiProject.Services.AddService(typeof(SimulateOperation), _container.Resolve<SimulateOperation>());
            hmiProject.Services.AddService(typeof(CloudDownloadOperation), _container.Resolve<CloudDownloadOperation>());
        }

        void OnWorkbenchUnloaded(object sender, EventArgs e)
        {
            try
            {
                // Wrapped in try/catch so a failure here is logged and does not escape the
                // WorkbenchUnloaded event during shutdown.
                _guiProcessManager.hUKhRBBvxo();
            }
            catch (Exception ex)
            {
                _loggingService.Error("退出时关闭gui失败", ex);
            }
        }
    }
}
