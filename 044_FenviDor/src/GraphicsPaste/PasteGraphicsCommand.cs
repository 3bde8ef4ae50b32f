/*
 * Pastes copied graphic models onto the current XAML design surface, and brings along the image
 * files and operation-record settings they depend on. Paste2 and PasteNamed build a command and
 * call Execute, which hands PasteGraphic to the base class's Do. PasteGraphic first copies
 * externally imported images into the project, unless pasteCurrentTime is set. It then takes each
 * graphic in ZIndex order, gives it a new component id, adds it to the root container and pastes
 * its XAML. The resulting design items are registered above the current top z-index, group
 * children are registered recursively, and progress is reported. Operation-record settings are
 * matched through the static RecordComponentMap and the shared OperationRecordDAL lists, whose
 * IsUsed flags are reset at the start of every paste.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.DAL;
using FenviDor.DBModel;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Services;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Xaml;
using ProjectPasting;
using Guid = System.Guid;
using NumericCharInfo = FenviDor.Components.Parts.NumericCharPart.NumericCharInfo;
using OperationAttrib = FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib;
using Path = System.IO.Path;
using StaticPictureInfo = FenviDor.Components.Graphicses.StaticPictureInfo;
using SwitchInfo = FenviDor.Components.Parts.SwitchPart.SwitchInfo;

#endregion

namespace GraphicsPaste
{
    /// <summary>
    /// Pastes a collection of graphics into a design context.
    /// </summary>
    internal class PasteGraphicsCommand : DesignItemOperation
    {
        /// <summary>
        /// The sequence is enumerated several times: by ProjectPasteHandler and the image loop in
        /// CopyImportImages, and again by ToArray in PasteGraphic. A lazy sequence is therefore
        /// re-evaluated on each pass.
        /// </summary>
        readonly IEnumerable<IGraphic> graphicsToPaste;
        /// <summary>
        /// Declared as object, but every constructor path stores a string, and GetDisplayName casts
        /// it back to string.
        /// </summary>
        readonly object description;
        /// <summary>
        /// When true, CopyImportImages returns at once, so neither ProjectPasteHandler nor the
        /// image copy runs.
        /// </summary>
        readonly bool pasteCurrentTime;
        /// <summary>
        /// Stored as object and cast back to IProgressMonitor when progress is reported; null means
        /// no progress is reported.
        /// </summary>
        readonly object progressMonitor;

        /// <summary>
        /// Static, so it is shared by every paste command. It is keyed by the ComponentId of an
        /// OperationRecordCopyInfo, and UpdateViewRecordId reads only the first entry of each list.
        /// Nothing in this class fills it.
        /// </summary>
        public static Dictionary<string, List<RecordComponentInfo>> RecordComponentMap = new Dictionary<string, List<RecordComponentInfo>>();

        /// <summary>
        /// Pastes the IGraphic collection into the design context
        /// </summary>
        /// <param name="context">The design context where the graphics should be copied into</param>
        /// <param name="graphicsToPaste">The IGraphic collection</param>
        /// <param name="pasteCurrentTime"></param>
        /// <param name="progressMonitor"></param>
        public static void Paste2(object context, IEnumerable<IGraphic> graphicsToPaste, bool pasteCurrentTime = false, [CanBeNull] IProgressMonitor progressMonitor = null)
        {
            // Paste2 checks both arguments before the cast, while PasteNamed checks neither. A
            // context that is not a DesignContext throws InvalidCastException at the cast below.
            if (context == null)
                throw new ArgumentNullException("context");
            if (graphicsToPaste == null)
                throw new ArgumentNullException("graphicsToPaste");

            // The command is executed immediately after it is constructed.
            new PasteGraphicsCommand((DesignContext)context, graphicsToPaste, pasteCurrentTime, progressMonitor)
                .Execute();
        }

        /// <summary>
        /// Pastes the IGraphic collection into the design context with the given description
        /// </summary>
        /// <param name="context"></param>
        /// <param name="graphicsToPaste"></param>
        /// <param name="description"></param>
        public static void PasteNamed(object context, IEnumerable<IGraphic> graphicsToPaste, object description)
        {
            // A non-string description throws InvalidCastException here. This path always imports
            // images (pasteCurrentTime is false) and reports no progress.
            new PasteGraphicsCommand((DesignContext)context, graphicsToPaste, (string)description, false, null).Execute();
        }

        /// <summary>
        /// Pastes the IGraphic collection into the design context
        /// </summary>
        /// <param name="context">The design context where the graphics should be copied into</param>
        /// <param name="graphicsToPaste">The IGraphic collection</param>
        /// <param name="pasteCurrentTime"></param>
        /// <param name="progressMonitor"></param>
        public PasteGraphicsCommand(DesignContext context, IEnumerable<IGraphic> graphicsToPaste, bool pasteCurrentTime = false, [CanBeNull] IProgressMonitor progressMonitor = null)
            : this(context, graphicsToPaste, "${res:粘贴}", pasteCurrentTime, progressMonitor)
        {
        }

        /// <summary>
        /// Pastes the IGraphic collection into the design context
        /// </summary>
        /// <param name="context">The design context where the graphics should be copied into</param>
        /// <param name="graphicsToPaste">The IGraphic collection</param>
        /// <param name="description">The description to indicate this action</param>
        /// <param name="pasteCurrentTime"></param>
        /// <param name="progressMonitor"></param>
        public PasteGraphicsCommand(DesignContext context, IEnumerable<IGraphic> graphicsToPaste, string description, bool pasteCurrentTime = false, [CanBeNull] IProgressMonitor progressMonitor = null)
            : base(context)
        {
            // Only graphicsToPaste is validated here; a null context is passed straight to the
            // base constructor.
            if (graphicsToPaste == null)
                throw new ArgumentNullException("graphicsToPaste");

            this.graphicsToPaste = graphicsToPaste;
            this.description = description;
            this.pasteCurrentTime = pasteCurrentTime;
            this.progressMonitor = progressMonitor;
        }

        /// <summary>
        /// Give a description for this item
        /// </summary>
        protected override string GetDisplayName()
        {
            // Returns the "${res:粘贴}" resource string unless a description was supplied through
            // PasteNamed or the second constructor.
            return (string)description;
        }

        public override void Execute()
        {
            // With no design context the command does nothing, and the delegate is never handed to
            // Do.
            if (GetDesignContext() == null)
                return;

            Do(PasteGraphic);
        }

        /// <summary>
        /// Core of this action
        /// </summary>
        private void PasteGraphic()
        {
            // Image import runs before anything is added to the surface. A DeviceNotFoundException
            // or FsProjectVersionMismatchException shows its message and aborts the whole paste,
            // while any other exception propagates.
            try
            {
                CopyImportImages();
            }
            catch (DeviceNotFoundException dnfe)
            {
                Fs.MessageService.ShowMessage(dnfe.Message, null);
                return;
            }
            catch (Torvoto.FsDataException.FsProjectVersionMismatchException pvme)
            {
                Fs.MessageService.ShowMessage(pvme.Message, null);
                return;
            }

            // Taking a snapshot fixes the count used for progress. An empty set returns here, but
            // only after the image import step has already run.
            var graphicsToPaste = this.graphicsToPaste.ToArray();
            if (graphicsToPaste.Length == 0)
                return;

            var designContext = (DesignContext)GetDesignContext();
            var services = designContext.Services;
            var view = (IGraphicsProvider)services.GetGraphicsProvider();
            // New design items receive zIndex + 1, zIndex + 2 and so on, which places them above
            // everything already on the layer. For example, with a current maximum of 10, three
            // pasted items get 11, 12 and 13.
            int zIndex = ((IGraphicsLayerService)ServiceContainerExtension.GetGraphicsLayerService(services)).GetMaxZIndex();
            var context = designContext as XamlDesignContext;
            var graphicContainer = view.GetGraphic(designContext.RootItem) as IGraphicContainer;
            // Both of these silent returns happen after CopyImportImages, so the image files may
            // already have been copied even though nothing is pasted.
            if (context == null)
                return;
            if (graphicContainer == null)
                return;

            var registry = (IRootGraphicRegistry)ServiceContainerExtension.GetRootGraphicRegistry(services);
            var groupRegistry = (IGroupGraphicRegistry)ServiceContainerExtension.GetGroupGraphicRegistry(services);
            var componentIdGenerator = (IComponentIdGenerator)ServiceContainerExtension.GetComponentIdGenerator(services);

            List<DesignItem> processedItems = new List<DesignItem>();
            // Kept as doubles so that indexBack / total is a fraction. With 4 graphics, progress
            // goes 0.25, 0.5, 0.75, 1.0.
            double total = graphicsToPaste.Length;
            double indexBack = 0;
            // Counts design items, not graphics, so a graphic whose XAML pastes as several items
            // uses several consecutive z-index slots.
            int index = 1;

            // Resetting the flags lets each copy record be matched at most once within this paste
            // call.
            foreach (OperationRecordCopyInfo copyInfo in OperationRecordDAL.OperationRecordCopyIds)
            {
                copyInfo.IsUsed = false;
            }

            // 从场景中copy图元的集合
            var list = graphicsToPaste.OrderBy(gra => gra.ZIndex);

            // Ordering by ZIndex makes lower graphics paste first and keeps their relative
            // stacking under the new z-indices.
            foreach (var g in list)
            {
                // Runs before the graphic is added and before GetViewXaml is called, so the XAML
                // is generated from the updated model.
                UpdateId(g, componentIdGenerator);
                graphicContainer.Graphicses.Add(g);
                var design = context.XamlEditAction.Paste(g.GetViewXaml().ToString(), designContext.RootItem);

                // Every design item produced by one graphic's XAML is registered against that same
                // graphic model.
                foreach (var item in design.OrderBy(p => DesignItemExtension.GetZIndex(p)))
                {
                    registry.RegisterRootGraphic(g, item, zIndex + index);
                    if (DesignItemExtension.HasCollectionContent(item))
                    {
                        // 递归创建组合图元中所有子图元
                        RegisterGroupChildren(g, item, groupRegistry, componentIdGenerator);
                    }
                    processedItems.Add(item);
                    index++;
                }

                // Progress advances once per graphic, not once per design item.
                if (progressMonitor != null)
                {
                    indexBack++;
                    ((IProgressMonitor)progressMonitor).Progress = indexBack / total;
                }

                // Runs once per top-level graphic; group children are handled by recursion inside
                // UpdateViewRecordId.
                UpdateViewRecordId(g, RecordComponentMap);
            }

            // 选中新拷贝的图元
            services.Selection.SetSelectedComponents(processedItems);
        }

        /// <summary>
        /// Copies images imported from outside the project into the project folder
        /// </summary>
        private void CopyImportImages()
        {
            if (pasteCurrentTime)
                return;

            // ProjectPasteHandler receives the whole collection. Any exception it or the loop
            // below throws reaches PasteGraphic, where only the two caught kinds are turned into
            // messages.
            new ProjectPasteHandler(graphicsToPaste, (IGraphicsDesignContext)ServiceContainerExtension.GetGraphicsDesignContext(((DesignContext)GetDesignContext()).Services)).Paste();

            // Only top-level items are inspected, so static pictures nested inside groups are not
            // visited by this loop.
            foreach (var graphicsChild in graphicsToPaste)
            {
                StaticPictureInfo info = graphicsChild as StaticPictureInfo;
                if (info == null)
                    continue;

                var projectDirectory = ((IHmiProjectService)HmiServices.ProjectService).CurrentProject.ProjectInformation.ProjectDirectory;
                var dir = (string)projectDirectory;

                // The path must be non-empty and must exist; otherwise that picture is skipped.
                if (string.IsNullOrEmpty(info.NormalInfo.ImageImportPath))
                    continue;

                if (!File.Exists(info.NormalInfo.ImageImportPath))
                    continue;

                // This is a substring test, so any path containing the project directory string is
                // treated as already inside the project.
                if (info.NormalInfo.ImageImportPath.Contains(dir))
                    continue;

                var sourceImageFile = info.NormalInfo.ImageImportPath;
                var imageFileName = Path.GetFileName(info.NormalInfo.ImageImportPath);

                // 样本图片路径在画面方案工程【HMI/Lib/ImportImage】中
                var sampleImageFileName = Path.Combine((string)projectDirectory, "HMI", "Lib", "ImportImage", imageFileName);
                var dirSample = Path.Combine((string)projectDirectory, "HMI", "Lib", "ImportImage");
                if (!Directory.Exists(dirSample))
                {
                    Directory.CreateDirectory(dirSample);
                }

                // An existing file with the same name is kept. If two different sources share a
                // file name, the first one copied is the one that remains.
                if (File.Exists(sampleImageFileName))
                    continue;

                // File.Copy without the overwrite flag; the existence check above keeps it from
                // hitting an existing target.
                File.Copy(sourceImageFile, sampleImageFileName);
            }
        }

        /// <summary>
        /// 注册组合图元中的子图元
        /// </summary>
        /// <param name="currGrahic"></param>
        /// <param name="currItem"></param>
        /// <param name="registry"></param>
        /// <param name="componentIdGenerator"></param>
        private void RegisterGroupChildren(IGraphic currGrahic, DesignItem currItem, IGroupGraphicRegistry registry, IComponentIdGenerator componentIdGenerator)
        {
            // Pairs each child model with its pasted design item by id and recurses through nested
            // groups. ToDictionary throws on duplicate design-item ids, and the lookup below
            // throws KeyNotFoundException if a child's UniqueId has no matching design item.
            var container = currGrahic as IGraphicContainer; // 当前图元
            if (container == null)
                return;
            if (!DesignItemExtension.HasCollectionContent(currItem))
                return;
            var itemIds = currItem.ContentProperty.CollectionElements.ToDictionary(p => DesignItemExtension.GetId(p));
            // Children are registered in ZIndex order, mirroring the order used for top-level
            // graphics.
            foreach (var child in container.Graphicses.OrderBy(p => p.ZIndex))
            {
                // The lookup happens before UpdateId, and it uses UniqueId, not the component id.
                DesignItem item = itemIds[child.UniqueId];

                UpdateId(child, componentIdGenerator);

                // 注册组合图元中子图元
                registry.RegisterGroupGraphic(container, child, item);

                // 递归遍历
                RegisterGroupChildren(child, item, registry, componentIdGenerator);
            }
        }

        /// <summary>
        /// Finds the first unused copy record for this graphic and turns it into a paste record.
        /// SwitchChange, SingleSelector, Sliding and RecipeDisplay always qualify. Switch qualifies
        /// only when UseSwitch is on, NumericChar only with one of the two listed OperationAttrib
        /// values, and Group when ContainAppearAnimitonRecord finds a qualifying descendant. Every
        /// branch requires a non-empty UniqueId.
        /// </summary>
        private void UpdateViewRecordId(IGraphic graphic, Dictionary<string, List<RecordComponentInfo>> recordComponentInfosById)
        {
            bool isApeear = false;
            // This string form is compared with copyInfo.GraphicType when matching records.
            string graphicType = graphic.GraphicType.ToString();
            if (graphic.UniqueId != Guid.Empty &&
                GraphicTypes.SwitchChange.Equals(graphic.GraphicType))
            {
                isApeear = true;
            }
            else if (graphic.UniqueId != Guid.Empty && GraphicTypes.SingleSelector.Equals(graphic.GraphicType))
            {
                isApeear = true;
            }
            else if (graphic.UniqueId != Guid.Empty && GraphicTypes.Sliding.Equals(graphic.GraphicType))
            {
                isApeear = true;
            }
            else if (graphic.UniqueId != Guid.Empty && GraphicTypes.RecipeDisplay.Equals(graphic.GraphicType))
            {
                isApeear = true;
            }
            else if (graphic.UniqueId != Guid.Empty && GraphicTypes.Switch.Equals(graphic.GraphicType))
            {
                SwitchInfo switchInfo = graphic as SwitchInfo;
                if (switchInfo != null && switchInfo.SwitchSettings != null && switchInfo.SwitchSettings.UseSwitch)
                {
                    isApeear = true;
                }
            }
            else if (graphic.UniqueId != Guid.Empty && GraphicTypes.NumericChar.Equals(graphic.GraphicType))
            {
                NumericCharInfo numericCharInfo = graphic as NumericCharInfo;
                if(numericCharInfo != null && 
                  (numericCharInfo.NormalData.OperationAttrib == OperationAttrib.直接显示 || numericCharInfo.NormalData.OperationAttrib == OperationAttrib.循环位测定))
                {
                    isApeear = true;
                }
            }
            else if (graphic.UniqueId != Guid.Empty && GraphicTypes.Group.Equals(graphic.GraphicType))
            {
                isApeear = ContainAppearAnimitonRecord(graphic);
            }

            if (isApeear)
            {
                // A qualifying group produces no record of its own; each direct child is re-tested
                // by the same rules.
                if (GraphicTypes.Group.Equals(graphic.GraphicType))
                {
                    GroupGraphicInfo subGroupInfo = graphic as GroupGraphicInfo;
                    if (subGroupInfo != null)
                    {
                        foreach (var subGro in subGroupInfo.Graphicses)
                        {
                            UpdateViewRecordId(subGro, recordComponentInfosById);
                        }
                    }
                }
                else
                {
                    // Scans records in list order and takes the first one that is unused, has a
                    // matching type string and whose ComponentId is in the map. For example, with
                    // Sliding records A then B, the first pasted Sliding graphic gets A's settings
                    // and the second gets B's.
                    foreach(OperationRecordCopyInfo copyInfo in OperationRecordDAL.OperationRecordCopyIds)
                    {
                        if(!copyInfo.IsUsed)
                        {
                            if(graphicType == copyInfo.GraphicType)
                            {
                                if(recordComponentInfosById.ContainsKey(copyInfo.ComponentId))
                                {
                                    List<RecordComponentInfo> recordComponentInfos = recordComponentInfosById[copyInfo.ComponentId];
                                    // A null list is skipped, but an empty list throws
                                    // ArgumentOutOfRangeException at the index below.
                                    if(recordComponentInfos != null)
                                    {
                                        var recordInfo = recordComponentInfos[0];
                                        OperationRecordPasteInfo operationRecordPasteInfo = new OperationRecordPasteInfo();
                                        operationRecordPasteInfo.IsEnable = recordInfo.Enable;
                                        operationRecordPasteInfo.IsRecordChange = recordInfo.IsRecordChanges;
                                        operationRecordPasteInfo.Description = recordInfo.Description;
                                        // The new record is tied to the pasted graphic's UniqueId,
                                        // not to the source component's id.
                                        operationRecordPasteInfo.ComponentId = graphic.UniqueId.ToString();
                                        OperationRecordDAL.OperationRecordPasteInfos.Add(operationRecordPasteInfo);
                                        copyInfo.IsUsed = true;
                                        // Returning here means each graphic consumes at most one
                                        // copy record.
                                        return;
                                    }
                                }
                        
                            }
                       }
                    }
                }
              }
        }

        /// <summary>
        /// Returns true as soon as any direct child, or any descendant inside nested groups, meets
        /// the same criteria UpdateViewRecordId applies. A non-group graphic returns false.
        /// </summary>
        private bool ContainAppearAnimitonRecord(IGraphic graphic)
        {
            GroupGraphicInfo groupInfo = graphic as GroupGraphicInfo;
            if(groupInfo == null)
            {
                return false;
            }
            foreach (IGraphic subGraph in groupInfo.Graphicses)
            {
                if (subGraph.UniqueId != Guid.Empty && GraphicTypes.SwitchChange.Equals(subGraph.GraphicType))
                {
                    return true;
                }
                if (subGraph.UniqueId != Guid.Empty && GraphicTypes.SingleSelector.Equals(subGraph.GraphicType))
                {
                    return true;
                }
                if (subGraph.UniqueId != Guid.Empty && GraphicTypes.Sliding.Equals(subGraph.GraphicType))
                {
                    return true;
                }
                if (subGraph.UniqueId != Guid.Empty && GraphicTypes.RecipeDisplay.Equals(subGraph.GraphicType))
                {
                    return true;
                }
                if (subGraph.UniqueId != Guid.Empty && GraphicTypes.Switch.Equals(subGraph.GraphicType))
                {
                    SwitchInfo switchInfo = subGraph as SwitchInfo;
                    if (switchInfo != null && switchInfo.SwitchSettings != null && switchInfo.SwitchSettings.UseSwitch)
                    {
                        return true;
                    }
                    // A Switch or NumericChar child that fails its extra condition moves straight
                    // on to the next sibling.
                    continue;
                }
                if (subGraph.UniqueId != Guid.Empty && GraphicTypes.NumericChar.Equals(subGraph.GraphicType))
                {
                    NumericCharInfo numericCharInfo = subGraph as NumericCharInfo;
                    if (numericCharInfo != null &&
                      (numericCharInfo.NormalData.OperationAttrib == OperationAttrib.直接显示 || numericCharInfo.NormalData.OperationAttrib == OperationAttrib.循环位测定))
                    {
                        return true;
                    }
                    continue;
                }
                if (subGraph.UniqueId != Guid.Empty && GraphicTypes.Group.Equals(subGraph.GraphicType))
                {
                    // The search is depth-first, and the first qualifying nested group ends it.
                    if (ContainAppearAnimitonRecord(subGraph))
                    {
                        return true;
                    }
                }
            }
            return false;

        }

        /// <summary>
        /// 更新componentId值
        /// </summary>
        /// <param name="graphicModel"></param>
        /// <param name="componentIdGenerator"></param>
        private void UpdateId(IGraphic graphicModel, IComponentIdGenerator componentIdGenerator)
        {
            // Only models implementing IUpdatableComponent get a new id; any other graphic is left
            // unchanged. The generator is asked for an id based on the model's runtime type.
            IUpdatableComponent component = graphicModel as IUpdatableComponent;
            if (component != null)
            {
                // 在新窗口上生成一个新的componentId
                component.SetComponentId(componentIdGenerator.GenerateId(graphicModel.GetType()));

                // The display name is refreshed only after the new component id has been set.
                component.UpdateDisplayName();
            }
        }
    }
}
