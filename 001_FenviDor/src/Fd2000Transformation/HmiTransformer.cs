/*
 * Runs one HMI transformation for a project file chosen by the user. Run shows a browser dialog,
 * copies the chosen project file into a temp folder, checks the copy and reads its HMI entries. It
 * then asks the user to pick a source HMI, shown only if its system id resolves to a device, and a
 * target HMI configuration. StartTransformation hands the request to the source service as an
 * observable and reports each error and the final outcome. The output category is the shared
 * state: the constructor creates it, each run clears it, and the dialogs, checker and transform
 * request all write to it.
 */
namespace Fd2000Transformation
{
    using Caliburn.Micro;
    using DdCuDYVREVdKD0dniQ9;
    using Torvoto;
    using Torvoto.Annotations;
    using Torvoto.Services;
    using FenviDor.Asynchronous;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Hmi.Transform.Fd2000.Data;
    using FenviDor.Hmi.Transform.Fd2000.UserInterface;
    using FenviDor.View;
    using FenviDor.Workbench;
    using kDVLpDle1lJnflFjIh;
    using PaQeNTgCwh74NeuLxE;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;
    using YvkIuO7jVLgTrD3rV8;

    /// <summary>
    /// Dialogs and view models are created fresh on each Run call; only the injected services and
    /// the output category last between runs.
    /// </summary>
    internal class HmiTransformer
    {
        readonly IMessageService messageService;
        readonly IWindowManager windowManager;
        readonly IDeviceConfigurationService deviceConfigurationService;
        readonly IStringParser stringParser;
        readonly IDeviceManager deviceManager;
        readonly IDataChecker dataChecker;
        readonly ISourceService transformationLogic;
        readonly IStatusBarService statusBarService;
        /// <summary>
        /// Created once in the constructor and cleared by Run before each check, so each run's
        /// messages start from an empty category.
        /// </summary>
        readonly IOutputCategory outputCategory;

        /// <summary>
        /// Every dependency is null-checked before any field is assigned. outputPad is not stored;
        /// it is used only to fetch or create the output category.
        /// </summary>
        public HmiTransformer(
            [NotNull] IMessageService messageService,
            [NotNull] IWindowManager windowManager,
            [NotNull] IDeviceConfigurationService deviceConfigurationService,
            [NotNull] IStringParser stringParser,
            [NotNull] IDeviceManager deviceManager,
            [NotNull] IOutputPad outputPad,
            [NotNull] IDataChecker dataChecker,
            [NotNull] ISourceService transformationLogic,
            [NotNull] IStatusBarService statusBarService)
        {
            if (messageService == null)
            {
                throw new ArgumentNullException("messageService");
            }

            if (windowManager == null)
            {
                throw new ArgumentNullException("windowManager");
            }

            if (deviceConfigurationService == null)
            {
                throw new ArgumentNullException("deviceConfigurationService");
            }

            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }

            if (deviceManager == null)
            {
                throw new ArgumentNullException("deviceManager");
            }

            if (outputPad == null)
            {
                throw new ArgumentNullException("outputPad");
            }

            if (dataChecker == null)
            {
                throw new ArgumentNullException("dataChecker");
            }

            if (transformationLogic == null)
            {
                throw new ArgumentNullException("transformationLogic");
            }

            if (statusBarService == null)
            {
                throw new ArgumentNullException("statusBarService");
            }

            this.messageService = messageService;
            this.windowManager = windowManager;
            this.deviceConfigurationService = deviceConfigurationService;
            this.stringParser = stringParser;
            this.deviceManager = deviceManager;
            this.dataChecker = dataChecker;
            this.transformationLogic = transformationLogic;
            this.statusBarService = statusBarService;

            // The category name comes from a resource key, so the parser resolves it before the
            // output pad looks up or creates the category.
            this.outputCategory = outputPad.GetOrCreateCategory(stringParser.Parse("${res:OutputPad_TransformCategoryName}"));
        }

        public void Run()
        {
            TransformationBrowserViewModel browserViewModel = new TransformationBrowserViewModel(this.messageService, this.stringParser);
            browserViewModel.DisplayName = this.stringParser.Parse("${res:Trans_TransformationBrowserDialogTitle}");

            // ShowDialog returns a nullable bool, and anything other than true is treated as
            // cancel; that includes null, when the dialog closes without a result.
            bool? result = this.windowManager.ShowDialog(browserViewModel, null, WindowManagerSettings.GetNoResizeFixedWidthDialogSettings(380));
            if (result != true)
            {
                return;
            }

            try
            {
                // The check and the HMI loading work on this temp copy. GetHmiFilePath later uses
                // the folder of the original file chosen in the dialog.
                string projectFileCopy = CopyProjectFileToTemp(browserViewModel.Model.SourceProjectFileName);

                this.outputCategory.Clear();

                // When i4KjUKyqgJ returns false, a failure line is appended and the output pad is
                // activated so the checker's messages can be seen. The HMI selection dialog is
                // never shown.
                if (!this.dataChecker.i4KjUKyqgJ(projectFileCopy, this.outputCategory))
                {
                    this.outputCategory.AppendLine(this.stringParser.Parse("${res:Trans_FD2000_Output_Failed}"));
                    this.outputCategory.SafeActive(true);
                    return;
                }

                IList<Hmi> hmis = LoadHmis(projectFileCopy);

                // This counts raw HMI elements. Entries that GetSourceHmis later drops for having
                // no device are not counted here, so the selection list can still be empty.
                if (hmis.Count == 0)
                {
                    this.messageService.ShowMessage(this.stringParser.Parse("${res:Trans_FD2000_HmiNotExists}"), null);
                    return;
                }

                SelecteHmiViewModel selectViewModel = new SelecteHmiViewModel(GetSourceHmis(hmis), GetTargetHmis());
                selectViewModel.DisplayName = this.stringParser.Parse("${res:Trans_FD2000_SelectHmiDialog_Title}");

                result = this.windowManager.ShowDialog(selectViewModel, null, WindowManagerSettings.GetNoResizeFixedWidthDialogSettings(250));
                if (result != true)
                {
                    return;
                }

                // The output is activated before the transform starts so that error lines show up
                // as they arrive.
                this.outputCategory.SafeActive(true);

                StartTransformation(projectFileCopy, browserViewModel, selectViewModel);
            }
            catch (Exception ex)
            {
                // This catches failures from copying, checking, loading and dialog setup. Errors
                // raised through the observable in StartTransformation go to that method's own
                // callbacks instead.
                this.messageService.ShowHandledException(ex, this.stringParser.Parse("${res:Trans_TransformFailedMessage}"));
            }
        }

        void StartTransformation(string sourceProjectFileName, TransformationBrowserViewModel browserViewModel, SelecteHmiViewModel viewModel)
        {
            // The closures capture this flag. Each Error notification sets it, and the completion
            // callback reads it. So several errors give several output lines but only one failure
            // dialog.
            bool hasError = false;

            // The monitor gets a default cancellation token, so no cancellation source is passed
            // from here.
            IProgressMonitor monitor = this.statusBarService.CreateProgressMonitor(default(System.Threading.CancellationToken));
            // oHJjc82WyR receives the temp copy path and the .whe path built from the original
            // project folder. It also receives the target directory, the source project id and the
            // target config Id. Notifications are observed on the UI thread, so the handlers can
            // write to the output and open message boxes.
            ReactiveExtensions.Subscribe<Error>(
                ReactiveExtensions.ObserveOnUiThread<Error>(
                    ReactiveExtensions.CreateObservable<Error>(
                        (progressMonitor, action) => this.transformationLogic.oHJjc82WyR(new TransformRequest(
                            sourceProjectFileName,
                            GetHmiFilePath(Path.GetDirectoryName(browserViewModel.Model.SourceProjectFileName), viewModel.SelectedSourceHmi.Key),
                            browserViewModel.Model.TargetDirectory,
                            viewModel.SelectedSourceHmi.Key,
                            viewModel.SelectedTargetHmi.Key,
                            progressMonitor,
                            action,
                            this.outputCategory)),
                        monitor)),
                error =>
                {
                    hasError = true;
                    this.outputCategory.AppendLine(this.stringParser.Format("${res:Trans_FD2000_Output_Error}", error.Message));
                },
                ex => this.messageService.ShowHandledException(ex, this.stringParser.Parse("${res:Trans_TransformFailedMessage}")),
                () =>
                {
                    // The success path runs only when the observable completed without a single
                    // Error notification.
                    if (hasError)
                    {
                        this.outputCategory.AppendLine(this.stringParser.Parse("${res:Trans_FD2000_Output_Failed}"));
                        this.messageService.ShowError(this.stringParser.Parse("${res:Trans_TransformFailedMessage}"));
                    }
                    else
                    {
                        this.outputCategory.AppendLine(this.stringParser.Parse("${res:Trans_FD2000_Output_Successful}"));
                        this.messageService.ShowMessage(this.stringParser.Parse("${res:Trans_TransformSuccessfulMessage}"), this.stringParser.Parse("${res:Trans_TransformSuccessfulDialogTitle}"));
                    }
                });
        }

        /// <summary>
        /// A missing root or HMIs element throws ArgumentNullException, which Run shows through its
        /// catch. The reader parses DTDs and has no resolver.
        /// </summary>
        static IList<Hmi> LoadHmis(string projectFileName)
        {
            XDocument document;
            using (XmlReader reader = XmlReader.Create(projectFileName, new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null }))
            {
                document = XDocument.Load(reader);
            }

            var rootElement = document.Root;
            if (rootElement == null)
            {
                throw new ArgumentNullException("rootElement");
            }
            var hmisElement = rootElement.Element((XName)"HMIs");
            if (hmisElement == null)
            {
                throw new ArgumentNullException("hmisElement");
            }
            // Each HMI child becomes an Hmi. The explicit int cast on an XAttribute throws
            // ArgumentNullException when the attribute is missing and FormatException when it is
            // not an integer. ToList reads all entries before the document goes out of scope.
            return hmisElement.Elements((XName)"HMI").Select(element =>
            {
                Hmi hmi = new Hmi();

                hmi.ProjectId = (int)element.Attribute((XName)"ProjectID");

                hmi.SystemId = (int)element.Attribute((XName)"SystemID");

                return hmi;
            }).ToList();
        }

        /// <summary>
        /// Each pair is keyed by project id and labelled "HMI&lt;id&gt;-&lt;device name&gt;". For
        /// example, ProjectID 2 whose system id resolves to a device named Panel gives (2,
        /// "HMI2-Panel"). An HMI for which UZGjM98kDG returns null is left out. The query is
        /// deferred, so the device lookups run each time the result is enumerated.
        /// </summary>
        IEnumerable<KeyValuePair<int, string>> GetSourceHmis(IEnumerable<Hmi> hmis)
        {
            return hmis.Select(hmi => new
            {
                hmi = hmi,
                hmiDevice = this.deviceManager.UZGjM98kDG(hmi.SystemId)
            })
                    .Where(entry => entry.hmiDevice != null)
                    .Select(entry => new KeyValuePair<int, string>(entry.hmi.ProjectId, "HMI" + entry.hmi.ProjectId + "-" + entry.hmiDevice.Name));
        }

        IEnumerable<KeyValuePair<int, string>> GetTargetHmis()
        {
            // Configs are keyed by Id and labelled by Name. A duplicate Id makes ToDictionary
            // throw ArgumentException, which reaches Run's catch.
            return this.deviceConfigurationService.HmiProvider.GetConfigs().ToDictionary(hmiConfig => hmiConfig.Id, hmiConfig => hmiConfig.Name);
        }

        /// <summary>
        /// For "D:\Projects\Plant.xml" the copy is "&lt;temp&gt;\FD2000Transform\Plant\Plant.xml".
        /// That folder is cleared or created on each call, so runs on projects with the same file
        /// name reuse it.
        /// </summary>
        static string CopyProjectFileToTemp(string projectFileName)
        {
            string tempPath = Path.GetTempPath();

            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(projectFileName);
            if (fileNameWithoutExtension == null)
            {
                throw new ArgumentNullException("fileNameWithoutExtension");
            }

            string name = Path.GetFileName(projectFileName);
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            string fd2000TransformationDirectoryFullName = Path.Combine(tempPath, "FD2000Transform", fileNameWithoutExtension);
            string copyFileName = Path.Combine(fd2000TransformationDirectoryFullName, name);
            FileHelper.ClearOrCreateDirectory(fd2000TransformationDirectoryFullName);

            // The file is not copied byte for byte. It is loaded as an XmlDocument with no
            // resolver and written back as indented UTF-8.
            using (XmlTextWriter xmlTextWriter = new XmlTextWriter(copyFileName, Encoding.UTF8))
            {
                xmlTextWriter.Formatting = Formatting.Indented;
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(projectFileName);
                document.WriteTo(xmlTextWriter);
            }

            return copyFileName;
        }

        /// <summary>
        /// For directory "D:\Projects" and projectId 3 this gives "D:\Projects\HMI3\HMI3.whe".
        /// </summary>
        static string GetHmiFilePath(string directory, int projectId)
        {
            string hmiName = "HMI" + projectId;
            return Path.Combine(directory, hmiName, hmiName + ".whe");
        }
    }
}
