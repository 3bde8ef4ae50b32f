/*
 * Converts a project chosen in a browser dialog by handing one of its HMIs to the source service's
 * asynchronous transform. Transform runs the steps in order. It writes the chosen file as indented
 * UTF-8 XML into a temp folder, validates that copy and reads its HMI entries. It then asks the
 * user to pair one source HMI with one configured target HMI, and StartTransform runs the
 * conversion. One output category, created in the constructor, collects the validation output, the
 * conversion errors and the final result line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Caliburn.Micro;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Transform.Fd2000.Data;
using FenviDor.Hmi.Transform.Fd2000.UserInterface;
using FenviDor.View;
using FenviDor.Workbench;
using ProjectConversion;
using FenviDor.Hmi.Transform;

namespace Fd2000TransformTool
{
    internal class Fd2000TransformHandler
    {
        private readonly IMessageService messageService;

        private readonly IWindowManager windowManager;

        private readonly IDeviceConfigurationService deviceConfigurationService;

        private readonly IStringParser stringParser;

        private readonly IDeviceManager deviceManager;

        private readonly IDataChecker dataChecker;

        private readonly ISourceService transformationLogic;

        private readonly IStatusBarService statusBarService;

        /// <summary>
        /// Cleared at the start of each validation pass, so it only holds output from the latest
        /// run.
        /// </summary>
        private readonly IOutputCategory outputCategory;

        public Fd2000TransformHandler([NotNull] IMessageService messageService, [NotNull] IWindowManager windowManager, [NotNull] IDeviceConfigurationService deviceConfigurationService, [NotNull] IStringParser stringParser, [NotNull] IDeviceManager deviceManager, [NotNull] IOutputPad outputPad, [NotNull] IDataChecker dataChecker, [NotNull] ISourceService transformationLogic, [NotNull] IStatusBarService statusBarService)
        {
            if (messageService == null)
                throw new ArgumentNullException("messageService");
            if (windowManager == null)
                throw new ArgumentNullException("windowManager");
            if (deviceConfigurationService == null)
                throw new ArgumentNullException("deviceConfigurationService");
            if (stringParser == null)
                throw new ArgumentNullException("stringParser");
            if (deviceManager == null)
                throw new ArgumentNullException("deviceManager");
            if (outputPad == null)
                throw new ArgumentNullException("outputPad");
            if (dataChecker == null)
                throw new ArgumentNullException("dataChecker");
            if (transformationLogic == null)
                throw new ArgumentNullException("transformationLogic");
            if (statusBarService == null)
                throw new ArgumentNullException("statusBarService");

            this.messageService = messageService;
            this.windowManager = windowManager;
            this.deviceConfigurationService = deviceConfigurationService;
            this.stringParser = stringParser;
            this.deviceManager = deviceManager;
            this.dataChecker = dataChecker;
            this.transformationLogic = transformationLogic;
            this.statusBarService = statusBarService;
            // outputPad is used only here; the handler keeps just the category it returns.
            outputCategory = outputPad.GetOrCreateCategory(stringParser.Parse("${res:OutputPad_TransformCategoryName}"));
        }

        #region transforming

        /// <summary>
        /// Returns early, with nothing converted, if the user cancels either dialog, validation
        /// fails or the file lists no HMI. Exceptions thrown while preparing are shown as handled
        /// errors rather than passed to the caller.
        /// </summary>
        public void Transform()
        {
            TransformationBrowserViewModel browserViewModel = new TransformationBrowserViewModel(messageService, stringParser);
            browserViewModel.DisplayName = stringParser.Parse("${res:Trans_TransformationBrowserDialogTitle}");
            bool? browserResult = windowManager.ShowDialog(browserViewModel, null, WindowManagerSettings.GetNoResizeFixedWidthDialogSettings(380.0));
            if (browserResult == true)
            {
                try
                {
                    // Validation and parsing read this temp copy, not the file the user picked.
                    string sourceProjectFileName = ConvertToXmlFile(browserViewModel.Model.SourceProjectFileName);
                    outputCategory.Clear();
                    if (!dataChecker.ValidateHmis(sourceProjectFileName, outputCategory))
                    {
                        outputCategory.AppendLine(stringParser.Parse("${res:Trans_FD2000_Output_Failed}"));
                        // Brings the output pad forward so the validation messages that explain
                        // the failure are visible.
                        outputCategory.SafeActive(true);
                        return;
                    }
                    IList<FenviDor.Hmi.Transform.Fd2000.Data.Hmi> hmis = ParseHmis(sourceProjectFileName);
                    // Zero means the HMIs element exists but has no HMI children; a missing HMIs
                    // element throws instead and is caught below.
                    if (hmis.Count == 0)
                    {
                        messageService.ShowMessage(stringParser.Parse("${res:Trans_FD2000_HmiNotExists}"), null);
                        return;
                    }
                    // The source list can be empty even when hmis is not, because GetSourceHmis
                    // drops HMIs whose system id has no device.
                    SelecteHmiViewModel selectViewModel = new SelecteHmiViewModel(GetSourceHmis(hmis), GetTargetHmis());
                    selectViewModel.DisplayName = stringParser.Parse("${res:Trans_FD2000_SelectHmiDialog_Title}");
                    if (windowManager.ShowDialog(selectViewModel, null, WindowManagerSettings.GetNoResizeFixedWidthDialogSettings(250.0)) == true)
                    {
                        outputCategory.SafeActive(true);
                        // Only subscribes to the conversion; the result is reported later by the
                        // callbacks in StartTransform.
                        StartTransform(sourceProjectFileName, browserViewModel, selectViewModel);
                    }
                }
                catch (Exception ex)
                {
                    messageService.ShowHandledException(ex, stringParser.Parse("${res:Trans_TransformFailedMessage}"));
                }
            }
        }

        /// <summary>
        /// hasError is captured by the callbacks and shared between them. For example, two Error
        /// items write two error lines and set the flag, so completion writes the failed line and
        /// shows an error box instead of the success message.
        /// </summary>
        private void StartTransform(string sourceProjectFileName, TransformationBrowserViewModel browserViewModel, SelecteHmiViewModel viewModel)
        {
            bool hasError = false;
            // The HMI project path uses the directory of the original file, not the temp copy. For
            // example, a source in C:\p with HMI 3 selected gives C:\p\HMI3\HMI3.whe.
            ReactiveExtensions.Subscribe<Error>(
                ReactiveExtensions.ObserveOnUiThread<Error>(
                    ReactiveExtensions.CreateObservable<Error>(
                        (monitor, action) => transformationLogic.TransformAsync(new ConversionRequest(
                            sourceProjectFileName,
                            GetHmiProjectFileName(Path.GetDirectoryName(browserViewModel.Model.SourceProjectFileName), viewModel.SelectedSourceHmi.Key),
                            browserViewModel.Model.TargetDirectory,
                            viewModel.SelectedSourceHmi.Key,
                            viewModel.SelectedTargetHmi.Key,
                            monitor,
                            action,
                            outputCategory)),
                        statusBarService.CreateProgressMonitor(default(CancellationToken)))),
                error =>
                {
                    hasError = true;
                    outputCategory.AppendLine(stringParser.Format("${res:Trans_FD2000_Output_Error}", new object[] { error.Message }));
                },
                ex => messageService.ShowHandledException(ex, stringParser.Parse("${res:Trans_TransformFailedMessage}")),
                () =>
                {
                    if (!hasError)
                    {
                        outputCategory.AppendLine(stringParser.Parse("${res:Trans_FD2000_Output_Successful}"));
                        messageService.ShowMessage(stringParser.Parse("${res:Trans_TransformSuccessfulMessage}"), stringParser.Parse("${res:Trans_TransformSuccessfulDialogTitle}"));
                    }
                    else
                    {
                        outputCategory.AppendLine(stringParser.Parse("${res:Trans_FD2000_Output_Failed}"));
                        messageService.ShowError(stringParser.Parse("${res:Trans_TransformFailedMessage}"));
                    }
                });
        }

        private static IList<FenviDor.Hmi.Transform.Fd2000.Data.Hmi> ParseHmis(string fileName)
        {
            XElement root;
            // With the resolver set to null, external resources referenced by the document are not
            // fetched, though DTD markup is still parsed.
            XmlReaderSettings settings = new XmlReaderSettings { XmlResolver = null, DtdProcessing = DtdProcessing.Parse };
            using (XmlReader reader = XmlReader.Create(fileName, settings))
            {
                root = XDocument.Load(reader).Root;
            }
            if (root == null)
            {
                throw new ArgumentNullException("rootElement");
            }
            // Expects root/HMIs/HMI elements with integer ProjectID and SystemID attributes. The
            // int cast throws ArgumentNullException for a missing attribute and FormatException
            // for a non-integer one.
            XElement hmisElement = root.Element("HMIs");
            if (hmisElement == null)
            {
                throw new ArgumentNullException("hmisElement");
            }
            return hmisElement.Elements("HMI").Select(element => new FenviDor.Hmi.Transform.Fd2000.Data.Hmi { ProjectId = (int)element.Attribute("ProjectID"), SystemId = (int)element.Attribute("SystemID") }).ToList();
        }

        /// <summary>
        /// Lazily evaluated, so the device lookups run when the dialog enumerates the list. For
        /// example, ProjectId 3 on a device named Panel gives key 3 and text "HMI3-Panel"; HMIs
        /// with no device are skipped silently.
        /// </summary>
        private IEnumerable<KeyValuePair<int, string>> GetSourceHmis(IEnumerable<FenviDor.Hmi.Transform.Fd2000.Data.Hmi> hmis)
        {
            return hmis
                .Select(hmi => new { hmi, hmiDevice = deviceManager.GetDeviceInfo(hmi.SystemId) })
                .Where(item => item.hmiDevice != null)
                .Select(item => new KeyValuePair<int, string>(item.hmi.ProjectId, "HMI" + item.hmi.ProjectId.ToString() + "-" + item.hmiDevice.Name));
        }

        private IEnumerable<KeyValuePair<int, string>> GetTargetHmis()
        {
            // Keys are config ids and become SelectedTargetHmi.Key. ToDictionary throws if two
            // configs share an id.
            return deviceConfigurationService.HmiProvider.GetConfigs().ToDictionary(config => config.Id, config => config.Name);
        }

        #endregion

        #region transform data

        /// <summary>
        /// For example, C:\p\Plant.xml becomes &lt;temp&gt;\FD2000Transform\Plant\Plant.xml. The
        /// folder name comes from the file name, so two runs on files with the same name reuse the
        /// same folder, which FileHelper.ClearOrCreateDirectory prepares before writing.
        /// </summary>
        private static string ConvertToXmlFile(string sourceFileName)
        {
            string targetFileName;
            string tempPath = Path.GetTempPath();
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(sourceFileName);
            // Path.GetFileNameWithoutExtension and Path.GetFileName return null only for a null
            // path, so these checks fire only when no source file name was set.
            if (fileNameWithoutExtension == null)
            {
                throw new ArgumentNullException("fileNameWithoutExtension");
            }
            string name = Path.GetFileName(sourceFileName);
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            string targetDirectory = Path.Combine(tempPath, "FD2000Transform", fileNameWithoutExtension);
            targetFileName = Path.Combine(targetDirectory, name);
            FileHelper.ClearOrCreateDirectory(targetDirectory);
            // The writer creates the target file before the source is loaded, so a source that
            // fails to load leaves an empty or partial file behind.
            XmlTextWriter writer = new XmlTextWriter(targetFileName, Encoding.UTF8);
            try
            {
                writer.Formatting = Formatting.Indented;
                XmlDocument document = new XmlDocument();
                // External resources referenced by the source are not resolved while it is loaded.
                document.XmlResolver = null;
                document.Load(sourceFileName);
                document.WriteTo(writer);
            }
            finally
            {
                // Disposing in finally closes the file handle even when Load throws, so the next
                // run can clear the folder.
                writer.Dispose();
            }
            return targetFileName;
        }

        private static string GetHmiProjectFileName(string directory, int projectId)
        {
            string hmiName = "HMI" + projectId;
            // For example, directory C:\p and projectId 12 give C:\p\HMI12\HMI12.whe.
            return Path.Combine(directory, hmiName, hmiName + ".whe");
        }

        #endregion
    }
}
