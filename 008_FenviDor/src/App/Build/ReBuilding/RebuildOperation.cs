/*
 * Rebuilds a project. The public ReBuild resets cached build state and shared flags on the calling
 * thread, activates the output pad, then opens a wait dialog whose callback runs the private
 * asynchronous ReBuild. That method cleans the output folders beside the project file and, if
 * cleaning succeeds, asks BuildCacheLoader to build the project, with errors going to a callback.
 * IsReBuilding is raised before any work and is lowered either on the output-pad failure path or
 * by the action given to Subscribe once the run is observed on the UI thread.
 */
using System;
using System.Threading.Tasks;

using CleanOperations;
using AsyncStateMachines;
using Torvoto;
using FenviDor.Asynchronous;
using FenviDor.Build;
using FenviDor.Build.Common;
using FenviDor.Build.Operations;
using FenviDor.Project;
using FenviDor.Workbench;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using ProjectPacking;

namespace App.Build.ReBuilding
{
	internal class RebuildOperation : IRebuildOperation
    {
        private readonly IBuildMessageService _buildMessageService;
        private readonly IDependencyResolver _dependencyResolver;
        private readonly IAsynchronousWaitDialog _asynchronousWaitDialog;
        private readonly IStringParser _stringParser;
        private readonly IMessageService _messageService;
        private readonly IFileSystem _fileSystem;

        private bool _isReBuilding;

        public RebuildOperation([NotNull] IBuildMessageService buildMessageService,
                                [NotNull] IDependencyResolver dependencyResolver,
                                [NotNull] IAsynchronousWaitDialog asynchronousWaitDialog,
                                [NotNull] IStringParser stringParser,
                                [NotNull] IMessageService messageService,
                                [NotNull] IFileSystem fileSystem)
        {
            if (buildMessageService == null)
                throw new ArgumentNullException("buildMessageService");
            if (dependencyResolver == null)
                throw new ArgumentNullException("dependencyResolver");
            if (asynchronousWaitDialog == null)
                throw new ArgumentNullException("asynchronousWaitDialog");
            if (stringParser == null)
                throw new ArgumentNullException("stringParser");
            if (messageService == null)
                throw new ArgumentNullException("messageService");
            if (fileSystem == null)
                throw new ArgumentNullException("fileSystem");
            _buildMessageService = buildMessageService;
            _dependencyResolver = dependencyResolver;
            _asynchronousWaitDialog = asynchronousWaitDialog;
            _stringParser = stringParser;
            _messageService = messageService;
            _fileSystem = fileSystem;
        }

        #region IRebuildOperation 成员

        /// <summary>
        /// Callers read this to learn whether a rebuild is under way; only this class changes it.
        /// </summary>
        public bool IsReBuilding
        {
            get { return _isReBuilding; }
            private set { _isReBuilding = value; }
        }

        public void ReBuild(FileName projectFileName )
        {
            if ( projectFileName == null )
            {
                throw new ArgumentNullException("projectFileName");
            }
            // Build cache state and the shared string table are reset before the flags are raised;
            // BuildCacheLoader is resolved from the container on each of these calls.
            _dependencyResolver.Resolve<BuildCacheLoader>().ClearBinOnModelChange();
            _dependencyResolver.Resolve<BuildCacheLoader>().UpdateBuildModeState(false);
            UsefulExtension.UsedStringTableDic.Clear();
            IsReBuilding = true;
            // Static flag shared with FsProjectService; it is set together with IsReBuilding and
            // cleared again on the output-pad failure path below.
            FsProjectService.IsExecuteClear = true;

            // Earlier build messages are cleared before the output pad is activated, so the
            // messages that follow belong to this rebuild.
            _buildMessageService.Clear();
            try
            {
                // If the output pad cannot be activated, the user sees a message and no rebuild
                // starts; IsReBuilding and the clear flag are reset on this path.
                ProjectPacker.ActivateOutputPad(_buildMessageService);
            }
            catch (Exception)
            {
                _messageService.ShowMessage("激活输出Pad失败，请重新尝试。", null);
                IsReBuilding = false;
                FsProjectService.IsExecuteClear = false;
                return;
            }

            // The dialog title is a resource reference resolved by the string parser; the final
            // true argument is passed to the dialog service as is.
            _asynchronousWaitDialog.ShowWaitDialogForAsyncOperation(_stringParser.Parse("${res:Build_ReBuildDialogTitle}"),
                                                                    monitor =>
                                                                    {
                                                                        // Wraps the private ReBuild as a function of a
                                                                        // monitor and an error callback, so CreateObservable
                                                                        // can supply both from the dialog's monitor.
                                                                        Func<IProgressMonitor, Action<Error>, Task> func =
                                                                          (rebuildMonitor, action) =>
                                                                          ReBuild(projectFileName, rebuildMonitor, action);
                                                                        // The result is observed on the UI thread before
                                                                        // Subscribe, which gets the message service and the
                                                                        // action that lowers IsReBuilding.
                                                                        func.CreateObservable(monitor)
                                                                         .ObserveOnUiThread()
                                                                         .Subscribe(_messageService, () => IsReBuilding = false);
                                                                    },true);
        }

        #endregion

        /// <summary>
        /// An IOException while cleaning is handed to errorCallback and the build is skipped; other
        /// exceptions from cleaning are not caught here and leave the returned task faulted.
        /// </summary>
        private async Task ReBuild([NotNull] FileName fileName, [NotNull] IProgressMonitor progressMonitor, [NotNull] Action<Error> errorCallback)
        {
            try
            {
                // Cleans output folders under the project file's parent directory; for
                // C:\Proj\a.proj that is C:\Proj.
                CleanOperation.CleanOutputFolders(fileName.GetParentDirectory(), _stringParser, _buildMessageService, _fileSystem);
            }
            catch (System.IO.IOException ex)
            {
                errorCallback(new Error(exception: ex));
                return;
            }
            await _dependencyResolver.Resolve<BuildCacheLoader>().BuildProjectAsync(fileName, progressMonitor, errorCallback);
        }
    }
}
