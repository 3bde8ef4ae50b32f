/*
 * Starts a project download from a UI call: it marks the operation busy, clears build messages and
 * shows a wait dialog while an asynchronous chain runs. The chain resolves a project downloader, a
 * remote build downloader and a directory validator from the dependency resolver and runs them in
 * that order, stopping at the first that returns false. All steps report problems through one
 * shared error callback. The resulting Error stream is observed on the UI thread and subscribed
 * with the message service, and the action given to Subscribe resets IsDownloading. After all
 * three steps succeed, progress is set to 100 and a build tool runs on the folder's bin directory.
 */
#region Using Directives

using System;
using System.Threading.Tasks;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Build;
using FenviDor.Build.Operations;
using FenviDor.Hmi;
using FenviDor.Options;
using FenviDor.Workbench;

#endregion Using Directives

internal class ProjectDownloadOperation : IDownloadOperation
{
    [NotNull]
    private readonly IBuildMessageService buildMessageService;

    [NotNull]
    private readonly IDependencyResolver dependencyResolver;

    [NotNull]
    private readonly IAsynchronousWaitDialog waitDialog;

    [NotNull]
    private readonly IStringParser stringParser;

    [NotNull]
    private readonly IMessageService messageService;

    [NotNull]
    private readonly IHmiProductInformation productInformation;

    [NotNull]
    private readonly ICultureOptions cultureOptions;

    /// <summary>
    /// Gets a value indicating whether a download is running.
    /// </summary>
    public bool IsDownloading { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProjectDownloadOperation"/> class.
    /// </summary>
    /// <param name="buildMessageService">The build message service.</param>
    /// <param name="dependencyResolver">The dependency resolver.</param>
    /// <param name="asynchronousWaitDialog">The asynchronous wait dialog.</param>
    public ProjectDownloadOperation([NotNull] IBuildMessageService buildMessageService, [NotNull] IDependencyResolver dependencyResolver, 
        [NotNull] IAsynchronousWaitDialog asynchronousWaitDialog, [NotNull] IStringParser stringParser, [NotNull] IMessageService messageService,
        [NotNull] IHmiProductInformation hmiProductInformation, [NotNull] ICultureOptions cultureOptions)
    {
        // Every dependency is checked before any field is assigned, so a null argument throws
        // before anything is stored.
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

        if (hmiProductInformation == null)
        {
            throw new ArgumentNullException("hmiProductInformation");
        }

        if (cultureOptions == null)
        {
            throw new ArgumentNullException("cultureOptions");
        }

        this.dependencyResolver = dependencyResolver;
        waitDialog = asynchronousWaitDialog;
        this.stringParser = stringParser;
        this.messageService = messageService;
        productInformation = hmiProductInformation;
        this.cultureOptions = cultureOptions;
        this.buildMessageService = buildMessageService;
    }

    /// <summary>
    /// Downloads the specified project file name.
    /// </summary>
    /// <param name="projectFileName">Name of the project file.</param>
    public void Download([NotNull] FileName projectFileName)
    {
        if (projectFileName == null)
        {
            throw new ArgumentNullException("projectFileName");
        }

        // Set before the dialog opens and cleared only by the action passed to Subscribe, so it
        // stays true for the whole asynchronous chain.
        IsDownloading = true;
        // Messages from an earlier run are removed before DownloadErrors.Xl6t7aVuwG receives the
        // service, so this run starts from an empty list.
        buildMessageService.Clear();
        DownloadErrors.Xl6t7aVuwG(buildMessageService);
        // The lambda receives t from the dialog and passes it to CreateObservable, whose monitor
        // and action become the progress monitor and error callback of the private Download
        // overload.
        waitDialog.ShowWaitDialogForAsyncOperation(stringParser.Parse("${res:Build_DownloadDialogTitle}"), (t) =>
            ReactiveExtensions.CreateObservable<Error>(
                (monitor, action) => Download(projectFileName, monitor, action), t)
            .ObserveOnUiThread().Subscribe(messageService, () => IsDownloading = false));
    }

    /// <summary>
    /// Downloads the specified project file name.
    /// </summary>
    /// <param name="projectFileName">Name of the project file.</param>
    /// <param name="progressMonitor">The progress monitor.</param>
    /// <param name="errorCallback">The error callback.</param>
    private async Task Download([NotNull] FileName projectFileName, [NotNull] IProgressMonitor progressMonitor, [NotNull] Action<Error> errorCallback)
    {
        // If DownloadErrors.i2FtW4i2Pf returns false for the callback, nothing is downloaded and
        // no later step runs.
        if (!DownloadErrors.i2FtW4i2Pf(errorCallback))
        {
            return;
        }

        // The project download gets a subtask weighted 0.8 of the monitor; a false result ends the
        // chain before the remote build step.
        if(await dependencyResolver.Resolve<IProjectDownloader>().YBtWiBjaA(projectFileName, progressMonitor.CreateSubTask(0.8), errorCallback) == false)
        {
            return;
        }

        // The project file's parent directory is the folder every remaining step works on.
        var hmiFolderName = projectFileName.GetParentDirectory();
        // Unlike the first step, this one receives the whole monitor rather than a subtask.
        if (await dependencyResolver.Resolve<IRemoteBuildDownloader>().tiULtwjr0M(hmiFolderName, errorCallback, progressMonitor) == false)
        {
            return;
        }

        // This check is synchronous; a false result skips both the final progress update and the
        // tool run.
        if (dependencyResolver.Resolve<IDirectoryValidator>().i2rtlAlvDv(hmiFolderName, errorCallback) == false)
        {
            return;
        }

        // Reached only when all three steps returned true.
        progressMonitor.Progress = 100;
        Clear(hmiFolderName, errorCallback);
    }

    /// <summary>
    /// Runs the tools on the bin folder of the specified directory.
    /// </summary>
    /// <param name="directoryName">The directory whose bin folder is processed.</param>
    /// <param name="errorCallback">The error callback.</param>
    private void Clear(DirectoryName directoryName, Action<Error> errorCallback)
    {
        // The path is quoted so spaces survive; for a folder C:\My Hmi the argument is -d "C:\My
        // Hmi\bin".
        var errorResult = BuildToolRunner.C5JSu08ZpK(
                string.Format("-d \"{0}\\bin\"", directoryName),
                stringParser,
                productInformation.ValneNixName,
                cultureOptions);
        // A null result means the tool reported no error; otherwise the Error goes to the same
        // callback the earlier steps used.
        if (errorResult != null)
        {
            errorCallback(errorResult);
        }
    }
}
