/*
 * Copies the selected design items to the graphics clipboard and records which operable components
 * were copied. Execute4 resolves each affected design item to its graphic through the context's
 * graphics provider and sorts them by ZIndex. It walks them, recursing into groups, to rebuild the
 * static OperationRecordDAL.OperationRecordCopyIds list, then hands lazily cloned graphics plus
 * device, project, text-library, graph-library and language additions to the clipboard. The static
 * CopyGraphics entry builds a command from GetContainerItems and Fs services, while the
 * constructor lets callers pass those dependencies directly. Clipboard failures are shown as an
 * error message rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.WpfDesign;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Components;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.DAL; 
using FenviDor.DBModel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Services;
using FenviDor;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.GraphicsClipboard;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.GraphicsClipboard.Addition;
using FenviDor.Services;
using App.Placement;
using GraphicsPaste;

namespace GraphicsCopy
{
    /// <summary>
    /// <see cref="DesignItem"/> 列表的复制逻辑。
    /// </summary>
    /// <remarks>
    /// 这里的复制逻辑尽量与任何作用域无关，包括所依赖的服务都应在构造函数中提供。
    /// </remarks>
    internal class CopyGraphicsCommand : NudgeOperation
    {
        /// <summary>
        /// Extra clipboard payloads supplied by the caller; they are appended after the five
        /// built-in additions in Execute4.
        /// </summary>
        private readonly IEnumerable<AdditionalData> _additionalDatas;
        private readonly IMessageService _messageService;
        private readonly IStringParser _stringParser;

        /// <summary>
        /// 执行 DesignItem 的复制。
        /// </summary>
        public static void CopyGraphics(IEnumerable<AdditionalData> additionalDatas)
        {
            // Builds the command from the current container items and the Fs services and runs it
            // at once; nothing is returned, and a clipboard failure surfaces only as an error
            // message.
            new CopyGraphicsCommand(GetContainerItems(), additionalDatas, Fs.MessageService, Fs.StringParser).Execute4();
        }

        private static IEnumerable<IGraphic> Clone(IEnumerable<IGraphic> graphics)
        {
            // Select is deferred, so cloning happens only when the result is enumerated; null
            // entries stay null, and every non-null graphic must implement ICloneable or the cast
            // throws InvalidCastException.
            return graphics.Select(graphic => graphic != null ? ((ICloneable)graphic).Clone() as IGraphic : null);
        }

        /// <summary>
        /// designItems goes to the base unchecked here; the other three dependencies are required
        /// and throw ArgumentNullException when null, so a constructed command always holds them.
        /// </summary>
        public CopyGraphicsCommand(ICollection<DesignItem> designItems, [NotNull] IEnumerable<AdditionalData> additionalDatas, [NotNull] IMessageService messageService, [NotNull] IStringParser stringParser)
            : base(designItems)
        {
            #region Code Contracts

            if (additionalDatas == null)
                throw new ArgumentNullException("additionalDatas");

            if (messageService == null)
                throw new ArgumentNullException("messageService");

            if (stringParser == null)
                throw new ArgumentNullException("stringParser");

            #endregion

            _additionalDatas = additionalDatas;
            _messageService = messageService;
            _stringParser = stringParser;
        }

        public override void Execute4()
        {
            // An empty selection is a no-op: no records are cleared or added and the clipboard is
            // untouched.
            if (AffectedElements2().Count <= 0)
                return;

            var provider = Context().Services.GetGraphicsProvider();

            // If any single item has no parent, the whole copy is abandoned before any shared
            // state is touched; the item is not merely skipped.
            foreach (var designItem in AffectedElements2())
            {
                if (designItem.Parent == null)
                    return;
            }

            // OrderBy is stable and ascending, so the clipboard receives graphics back to front
            // and items with equal ZIndex keep their selection order. Example: ZIndex values 3, 1,
            // 2 come out as 1, 2, 3.
            var graphics = AffectedElements2().Select(provider.GetGraphic).OrderBy(g => g.ZIndex).ToArray();

            // Snapshot of all stored operation-record component data, published on the static
            // GraphicsPasteCommand.ComponentRecords before the copy list is rebuilt.
            GraphicsPasteCommand.ComponentRecords = OperationRecordDAL.GetAllOperationRecordComponentData();
            OperationRecordDAL.OperationRecordCopyIds.Clear(); //先清除已经拷贝的操作记录ID，以防再次备份的时候有问题
            // Records are gathered from the original graphics, not the clones, and stay in place
            // even if the method later returns because no project context exists.
            foreach (var graphic in graphics)
            {
                ProcessCopyGraphics(graphic);
            }

            var graphicsClone = Clone(graphics);

            var hmiProject = ServiceContainerExtension.GetStorageService(Context().Services).Project.ProjectContext;
            // Without a project context the additions cannot be built, so the clipboard is left as
            // it was.
            if (hmiProject == null)
                return;

            var deviceService = hmiProject.Services.DeviceService;
            // Maps each device core info's Id to its DeviceId; ToDictionary throws
            // ArgumentException if two entries share an Id.
            var deviceAddition = new DeviceAddition(
                deviceService.GetLocalDeviceId(),
                deviceService.GetRecipeDeviceId(),
                deviceService.GetDeviceTypes(),
                deviceService.GetDeviceCoreInfos().ToDictionary(Device => Device.Id, Device => Device.DeviceId)
            );
            // Stamps the clipboard data with the project file name and the full product version
            // from Fs.ProductInformation.
            var projectAddition = new ProjectAddition((string)hmiProject.ProjectInformation.FileName, Fs.ProductInformation.FullVersion);
            // The text and graph library additions are built from the uncloned graphics together
            // with the project.
            var textLibraryAddition = new TextLibraryAddition(graphics, hmiProject);
            var graphLibraryAddition = new GraphLibraryAddition(graphics, hmiProject);
            var languageConfigurationAddition = new LanguageConfigurationAddition(hmiProject);

            try
            {
                // The five built-in additions come first, each keyed by its own type, followed by
                // the caller's entries; the deferred clone runs only when the graphics sequence is
                // enumerated.
                Context().Services.GetGraphicsClipboard().SetGraphics(
                    graphicsClone,
                    new[]
                    {
                        new AdditionalData(typeof (DeviceAddition), deviceAddition),
                        new AdditionalData(typeof (ProjectAddition), projectAddition),
                        new AdditionalData(typeof (TextLibraryAddition), textLibraryAddition),
                        new AdditionalData(typeof (GraphLibraryAddition), graphLibraryAddition),
                        new AdditionalData(typeof (LanguageConfigurationAddition), languageConfigurationAddition),
                    }.Concat(_additionalDatas)
                );
            }
            catch (GraphicsClipboardException)
            {
                // Only GraphicsClipboardException becomes a localized error message; any other
                // exception from SetGraphics propagates to the caller.
                _messageService.ShowError(_stringParser.Parse("${res:Designer_CopyFailed}"));
            }
        }
        /// <summary>
        /// Appends one OperationRecordCopyInfo to the shared static list for each recordable
        /// component and recurses into groups. The type checks are separate ifs, not else-ifs, so
        /// each graphic is tested against every type.
        /// </summary>
        private void ProcessCopyGraphics(IGraphic graphics)
        {
            // A graphic with an empty UniqueId is skipped entirely; for a group this also skips
            // all of its children.
            if (graphics.UniqueId == Guid.Empty)
                return;
           if(FenviDor.Hmi.GraphicTypes.SwitchChange.Equals(graphics.GraphicType))
            {
                var switchChangeInfo = graphics as SwitchChangeInfo;
                if (switchChangeInfo != null)
                {
                    // Each record stores UniqueId and GraphicType as strings, plus
                    // ComponentNameWithId, DisplayName and WindowId; the same shape repeats for
                    // every type below.
                    var oRCopyInfo = new OperationRecordCopyInfo();
                    oRCopyInfo.ComponentId = switchChangeInfo.UniqueId.ToString();
                    oRCopyInfo.GraphicType = switchChangeInfo.GraphicType.ToString();
                    oRCopyInfo.Name = switchChangeInfo.ComponentNameWithId;
                    oRCopyInfo.FullName = switchChangeInfo.DisplayName;
                    oRCopyInfo.WindowId = switchChangeInfo.WindowId;
                    OperationRecordDAL.OperationRecordCopyIds.Add(oRCopyInfo);
                }
            }
            if (FenviDor.Hmi.GraphicTypes.SingleSelector.Equals(graphics.GraphicType))
            {
                var singleSelectorInfo = graphics as SingleSelectorInfo;
                if (singleSelectorInfo!=null)
                {
                    var oRCopyInfo = new OperationRecordCopyInfo();
                    oRCopyInfo.ComponentId = singleSelectorInfo.UniqueId.ToString();
                    oRCopyInfo.GraphicType = singleSelectorInfo.GraphicType.ToString();
                    oRCopyInfo.Name = singleSelectorInfo.ComponentNameWithId;
                    oRCopyInfo.FullName = singleSelectorInfo.DisplayName;
                    oRCopyInfo.WindowId = singleSelectorInfo.WindowId;
                    OperationRecordDAL.OperationRecordCopyIds.Add(oRCopyInfo);
                }
            }
            if (FenviDor.Hmi.GraphicTypes.Sliding.Equals(graphics.GraphicType))
            {
                var slidingInfo = graphics as SlidingInfo;
                if (slidingInfo!=null)
                {
                    var oRCopyInfo = new OperationRecordCopyInfo();
                    oRCopyInfo.ComponentId = slidingInfo.UniqueId.ToString();
                    oRCopyInfo.GraphicType = slidingInfo.GraphicType.ToString();
                    oRCopyInfo.Name = slidingInfo.ComponentNameWithId;
                    oRCopyInfo.FullName = slidingInfo.DisplayName;
                    oRCopyInfo.WindowId = slidingInfo.WindowId;
                    OperationRecordDAL.OperationRecordCopyIds.Add(oRCopyInfo);
                }
            }
            if (FenviDor.Hmi.GraphicTypes.RecipeDisplay.Equals(graphics.GraphicType))
            {
                var recipeDisplayInfo = graphics as FenviDor.Components.Parts.RecipePart.RecipeDisplayInfo;
                if (recipeDisplayInfo!=null)
                {
                    var oRCopyInfo = new OperationRecordCopyInfo();
                    oRCopyInfo.ComponentId = recipeDisplayInfo.UniqueId.ToString();
                    oRCopyInfo.GraphicType = recipeDisplayInfo.GraphicType.ToString();
                    oRCopyInfo.Name = recipeDisplayInfo.ComponentNameWithId;
                    oRCopyInfo.FullName = recipeDisplayInfo.DisplayName;
                    oRCopyInfo.WindowId = recipeDisplayInfo.WindowId;
                    OperationRecordDAL.OperationRecordCopyIds.Add(oRCopyInfo);
                }
            }
            if (FenviDor.Hmi.GraphicTypes.Switch.Equals(graphics.GraphicType))
            {
                var switchInfo = graphics as SwitchInfo;
                // A switch is recorded only when it has settings and UseSwitch is true; otherwise
                // it is left out of the list.
                if (switchInfo!=null && switchInfo.SwitchSettings!=null && switchInfo.SwitchSettings.UseSwitch)
                {
                    var oRCopyInfo = new OperationRecordCopyInfo();
                    oRCopyInfo.ComponentId = switchInfo.UniqueId.ToString();
                    oRCopyInfo.GraphicType = switchInfo.GraphicType.ToString();
                    oRCopyInfo.Name = switchInfo.ComponentNameWithId;
                    oRCopyInfo.FullName = switchInfo.DisplayName;
                    oRCopyInfo.WindowId = switchInfo.WindowId;
                    OperationRecordDAL.OperationRecordCopyIds.Add(oRCopyInfo);
                }
            }
            if (FenviDor.Hmi.GraphicTypes.NumericChar.Equals(graphics.GraphicType))
            {
                var numericCharInfo = graphics as NumericCharInfo;
                // A numeric element is recorded only when it takes input (numeric or character
                // input); displays need no logging. NormalData is not null-checked here.
                if (numericCharInfo!=null &&
                    (numericCharInfo.NormalData.OperationAttrib == FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.NumericInput ||
                     numericCharInfo.NormalData.OperationAttrib == FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib.CharInput))
                {
                    var oRCopyInfo = new OperationRecordCopyInfo();
                    oRCopyInfo.ComponentId = numericCharInfo.UniqueId.ToString();
                    oRCopyInfo.GraphicType = numericCharInfo.GraphicType.ToString();
                    oRCopyInfo.Name = numericCharInfo.ComponentNameWithId;
                    oRCopyInfo.FullName = numericCharInfo.DisplayName;
                    oRCopyInfo.WindowId = numericCharInfo.WindowId;
                    OperationRecordDAL.OperationRecordCopyIds.Add(oRCopyInfo);
                }
            }
            if (FenviDor.Hmi.GraphicTypes.Group.Equals(graphics.GraphicType))
            {
                var groupGraphicInfo = graphics as GroupGraphicInfo;
                if (groupGraphicInfo != null)
                {
                    // The group itself gets no record; each child is processed recursively, so
                    // nested groups are flattened. Example: a group holding a sliding part and a
                    // numeric part with neither input attribute yields one record, for the sliding
                    // part.
                    foreach (var grahicsItem in groupGraphicInfo.Graphicses)
                    {
                        ProcessCopyGraphics(grahicsItem);
                    }
                }
            }
        }
    }
}
