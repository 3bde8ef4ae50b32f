/*
 * Runs a full rebuild of a project: it resets build cache and shared static state, marks a rebuild
 * as running, clears build messages and opens the output pad, then shows a wait dialog that cleans
 * the build folders and builds the project in the background. IsReBuilding turns true before any
 * background work starts. It turns false again if the output pad fails to open, or when the
 * observable subscription completes on the UI thread. Errors from the background work reach the UI
 * through the error callback given to the observable.
 */
using System;
using System.Threading.Tasks;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Build;
using FenviDor.Build.Common;
using FenviDor.Build.Operations;
using FenviDor.Project;
using FenviDor.Workbench;
using Torvoto.Infrastructure;
using ProjectPacking;
using AsyncStateMachines;
using BuildCleanup;

namespace RebuildOperations
{
    internal class RebuildOperation : IRebuildOperation
    {
        private readonly IBuildMessageService _buildMessageService;
        private readonly IDependencyResolver _dependencyResolver;
        private readonly IAsynchronousWaitDialog _asynchronousWaitDialog;
        private readonly IStringParser _stringParser;
        private readonly IMessageService _messageService;
        private readonly IFileSystem _fileSystem;

        /// <summary>
        /// Backing field for IsReBuilding, written only through its private setter.
        /// </summary>
        private bool _isReBuilding;

        /// <summary>
        /// Every dependency is checked for null here, so later code uses the fields without checks.
        /// </summary>
        public RebuildOperation([NotNull] IBuildMessageService buildMessageService, [NotNull] IDependencyResolver dependencyResolver,
            [NotNull] IAsynchronousWaitDialog asynchronousWaitDialog, [NotNull] IStringParser stringParser, [NotNull] IMessageService messageService,
            [NotNull] IFileSystem fileSystem)
        {
            if (buildMessageService == null)
            {
                throw new ArgumentNullException("buildMessageService");
            }
            if (dependencyResolver == null)
            {
                throw new ArgumentNullException("dependencyResolver");
            }
            if (asynchronousWaitDialog == null)
            {
                throw new ArgumentNullException("asynchronousWaitDialog");
            }
            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }
            if (messageService == null)
            {
                throw new ArgumentNullException("messageService");
            }
            if (fileSystem == null)
            {
                throw new ArgumentNullException("fileSystem");
            }

            _buildMessageService = buildMessageService;
            _dependencyResolver = dependencyResolver;
            _asynchronousWaitDialog = asynchronousWaitDialog;
            _stringParser = stringParser;
            _messageService = messageService;
            _fileSystem = fileSystem;
        }

        public bool IsReBuilding
        {
            get { return _isReBuilding; }
            private set { _isReBuilding = value; }
        }

        public void ReBuild(FileName projectFileName)
        {
            if (projectFileName == null)
            {
                throw new ArgumentNullException("projectFileName");
            }

            // Cache and static state are reset before anything can fail, so these resets stay in
            // place even when the output pad fails to open below.
            _dependencyResolver.Resolve<BuildCacheLoader>().ClearBinOnModelChange();
            _dependencyResolver.Resolve<BuildCacheLoader>().UpdateBuildModeState(false);
            UsefulExtension.UsedStringTableDic.Clear();
            IsReBuilding = true;
            FsProjectService.IsExecuteClear = true;
            _buildMessageService.Clear();

            // If the output pad cannot be opened, the user sees a message and both flags set above
            // are reset, so no wait dialog opens and IsReBuilding reads false again.
            try
            {
                ProjectPacker.ActivateOutputPad(_buildMessageService);
            }
            catch (Exception)
            {
                _messageService.ShowMessage("激活输出Pad失败，请重新尝试。", null);
                IsReBuilding = false;
                FsProjectService.IsExecuteClear = false;
                return;
            }

            // The wait dialog gets a factory that wraps RebuildProjectAsync in an observable of
            // Error; results are observed on the UI thread, the message service receives reported
            // errors, and the completion action clears IsReBuilding.
            _asynchronousWaitDialog.ShowWaitDialogForAsyncOperation(_stringParser.Parse("${res:Build_ReBuildDialogTitle}"),
                t => ReactiveExtensions.CreateObservable<Error>((monitor, errorCallback) => RebuildProjectAsync(projectFileName, monitor, errorCallback), t)
                    .ObserveOnUiThread().Subscribe(_messageService, () => IsReBuilding = false), true);
        }

        #region Private Functions
        
        /// <summary>
        /// Cleans the build folders under the project's parent directory, then builds; an
        /// IOException from cleaning is passed to errorCallback and the build is skipped, while
        /// other exceptions escape the returned task.
        /// </summary>
        private async Task RebuildProjectAsync([NotNull] FileName projectFileName, [NotNull] IProgressMonitor progressMonitor, [NotNull] Action<Error> errorCallback)
        {
            try
            {
                ProjectCleaner.CleanBuildFolders(projectFileName.GetParentDirectory(), _stringParser, _buildMessageService, _fileSystem);
            }
            catch (System.IO.IOException ex)
            {
                errorCallback(new Error(null, ex));
                return;
            }

            await _dependencyResolver.Resolve<BuildCacheLoader>().BuildProjectAsync(projectFileName, progressMonitor, errorCallback);
        }
        #endregion
    }
}
