/*
 * Copies the selected design items to the graphics clipboard together with context from the HMI
 * project. The static Copy builds a command from the current selection and shared services, then
 * runs Execute. Execute resolves each selected item to a graphic and reads device, project, text
 * library, graph library and language configuration data from the project. It wraps each of these
 * in AdditionalData keyed by its type and appends the caller's entries. It then hands clones of
 * the graphics and this data to the clipboard, reporting a clipboard failure as an error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torvoto.Annotations;

using Torvoto.Services;

using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.GraphicsClipboard;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.GraphicsClipboard.Addition;
using FenviDor.Hmi.Project;
using FenviDor.Services;

using ICSharpCode.WpfDesign;

using SelectionServices;


namespace GraphicsClipboardCopy
{
    /// <summary>
    /// 복사 작업을 수행합니다.
    /// </summary>
    internal class GraphicsCopyCommand
        : CommandBase
    {
        private readonly IMessageService messageService;
        private readonly IStringParser stringParser;

        private readonly IEnumerable<AdditionalData> additionalDatas;


        /// <summary>
        /// Copies the current selection at once; the given entries are placed after the built-in
        /// ones.
        /// </summary>
        public static void Copy(IEnumerable<AdditionalData> additionalDatas)
        {
            new GraphicsCopyCommand(GetCurrentSelection(), additionalDatas, Fs.MessageService, Fs.StringParser).Execute();
        }


        private static IEnumerable<IGraphic> CreateOnlyCloneGraphic(IEnumerable<IGraphic> graphics)
        {
            // Select is lazy, so cloning happens only when the clipboard enumerates the result; a
            // null graphic stays null, and a clone that is not an IGraphic becomes null through
            // the as cast.
            return graphics.Select(graphic => null != graphic ? graphic.Clone() as IGraphic : null);
        }



        public GraphicsCopyCommand(ICollection<DesignItem> selectedComponents, [NotNull] IEnumerable<AdditionalData> additionalDatas, [NotNull] IMessageService messageService, [NotNull] IStringParser stringParser)
            : base(selectedComponents)
        {
            if (additionalDatas == null) throw new ArgumentNullException("additionalDatas");
            if (messageService == null) throw new ArgumentNullException("messageService");
            if (stringParser == null) throw new ArgumentNullException("stringParser");

            this.additionalDatas = additionalDatas;
            this.messageService = messageService;
            this.stringParser = stringParser;
        }


        public override void Execute()
        {
            // With an empty selection nothing is copied and the clipboard keeps its contents.
            if(this.GetSelectedComponents().Count <= 0) return;


            var provider = this.GetDesignContext().Services.GetGraphicsProvider();
            // ToArray queries the provider once per item, so the library additions and the cloning
            // all see the same graphic instances.
            var graphics = this.GetSelectedComponents().Select(provider.GetGraphic).ToArray();

            // Without a project the copy is abandoned silently.
            var project = (IHmiProject)ServiceContainerExtension.GetModelAccessor(this.GetDesignContext().Services).GetModel().ProjectContext;
            if (project == null) return;


            var localId = project.Services.DeviceService.GetLocalDeviceId();
            var recipeId = project.Services.DeviceService.GetRecipeDeviceId();
            var deviceTypes = project.Services.DeviceService.GetDeviceTypes();
            // Maps each core info Id to its DeviceId; ToDictionary throws if two entries share an
            // Id.
            var deviceCoreInfos =
                project.Services.DeviceService.GetDeviceCoreInfos()
                    .ToDictionary(deviceCoreInfo => deviceCoreInfo.Id, deviceCoreInfo => deviceCoreInfo.DeviceId);

            var deviceAddition = new DeviceAddition(localId, recipeId, deviceTypes, deviceCoreInfos);
            var projectAddition = new ProjectAddition((string)project.ProjectInformation.FileName, Fs.ProductInformation.FullVersion);
            var textLibraryAddition = new TextLibraryAddition(graphics, project);
            var graphLibraryAddition = new GraphLibraryAddition(graphics, project);
            var languageConfigAddition = new LanguageConfigurationAddition(project);


            var graphicses = CreateOnlyCloneGraphic(graphics);

            try
            {
                // The caller's extra entries follow the five built-in ones.
                this.GetDesignContext().Services.GetGraphicsClipboard().SetGraphics(graphicses, new[] { new AdditionalData(typeof(DeviceAddition), deviceAddition), new AdditionalData(typeof(ProjectAddition), projectAddition), new AdditionalData(typeof (TextLibraryAddition), textLibraryAddition), new AdditionalData(typeof(GraphLibraryAddition), graphLibraryAddition), new AdditionalData(typeof(LanguageConfigurationAddition), languageConfigAddition) }.Concat(this.additionalDatas));
            }
            catch (GraphicsClipboardException)
            {
                // Only clipboard failures are caught; any other exception from SetGraphics
                // propagates to the caller.
                this.messageService.ShowError(this.stringParser.Parse("${res:Designer_CopyFailed}"));
            }
        }

    }

}
