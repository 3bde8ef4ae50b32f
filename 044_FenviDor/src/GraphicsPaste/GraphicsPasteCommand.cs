/*
 * Pastes a set of graphics into the root item of a design context as one grouped operation, then
 * selects the pasted items. CheckData first prepares the data, unless bind-update mode is on: it
 * runs a clipboard paste operation and copies imported picture files into the project folder.
 * PasteCore then takes each graphic in z-order, gives it a fresh component id, adds it to the root
 * container, and pastes its view XAML into the design. It registers the resulting design items
 * with the root and group registries at z-indices above the current maximum. Operation-record
 * settings are carried from the static ComponentRecords map to the pasted controls through the
 * shared lists in OperationRecordDAL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Xaml;
using Designer.Core;
using GraphicsClipboardPaste;
using Torvoto.FsDataException;
using FenviDor;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.Services;
using FenviDor.DAL;
using FenviDor.DBModel;
using FenviDor.Hmi;
using FenviDor.Hmi.Services;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Device;

namespace GraphicsPaste
{
    /// <summary>
    /// An operation that pastes graphics into the root of the current design.
    /// </summary>
    internal class GraphicsPasteCommand : DesignOperationBase
    {
        /// <summary>
        /// The sequence is enumerated more than once, by ClipboardPasteOperation, by the loop in
        /// CheckData and by ToArray in PasteCore, so a lazy sequence is evaluated each time.
        /// </summary>
        private readonly IEnumerable<IGraphic> _graphicsToPaste;
        /// <summary>
        /// Returned by GetTitleKey as the title of the operation.
        /// </summary>
        private readonly string _label;
        /// <summary>
        /// When true, CheckData returns at once, so no clipboard paste operation runs and no
        /// picture files are copied.
        /// </summary>
        private readonly bool _bindUpdate;
        /// <summary>
        /// May be null, in which case PasteCore reports no progress.
        /// </summary>
        private readonly IProgressMonitor _progressMonitor;

        /// <summary>
        /// Static map from a copied component id to its record settings, shared by every instance;
        /// this class only reads it, and only the first entry of each list is used.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<FenviDor.DBModel.RecordComponentInfo>> ComponentRecords = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<FenviDor.DBModel.RecordComponentInfo>>();

        /// <summary>
        /// Pastes the graphics into the given design context.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Paste2(object context, global::System.Collections.Generic.IEnumerable<IGraphic> graphicsToPaste, bool bindUpdate = false, [global::Torvoto.Annotations.CanBeNull] IProgressMonitor progressMonitor = null) {
            // The context is cast to DesignContext afterwards, so an object of another type fails
            // with an InvalidCastException rather than an argument exception.
            if (context == null) {
                throw new global::System.ArgumentNullException("context");
            }
            if (graphicsToPaste == null) {
                throw new global::System.ArgumentNullException("graphicsToPaste");
            }
            // Uses the constructor that supplies the default label, and runs the paste at once.
            new GraphicsPasteCommand((DesignContext) context, graphicsToPaste, bindUpdate, progressMonitor).Execute4();
        }

        /// <summary>
        /// Pastes the graphics into the given design context under the given label.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void PasteWithName(object context, global::System.Collections.Generic.IEnumerable<IGraphic> graphicsToPaste, object label) {
            // Neither argument is checked here: a null graphics sequence is rejected by the
            // constructor, and the label cast throws InvalidCastException for a non-string object
            // while a null label stays null.
            new GraphicsPasteCommand((DesignContext) context, graphicsToPaste, (string) label).Execute4();
        }

        /// <summary>
        /// Creates a new GraphicsPasteCommand instance.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GraphicsPasteCommand(DesignContext context, IEnumerable<IGraphic> graphicsToPaste, bool bindUpdate = false, [global::Torvoto.Annotations.CanBeNull] IProgressMonitor progressMonitor = null) : this(context, graphicsToPaste, "${res:粘贴}", bindUpdate, progressMonitor) {
        }

        /// <summary>
        /// Creates a new GraphicsPasteCommand instance.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GraphicsPasteCommand(DesignContext context, IEnumerable<IGraphic> graphicsToPaste, string label, bool bindUpdate = false, [global::Torvoto.Annotations.CanBeNull] IProgressMonitor progressMonitor = null) : base(context) {
            if (graphicsToPaste == null) {
                throw new ArgumentNullException("graphicsToPaste");
            }
            // Only the reference is stored, so any change made to the source sequence before
            // Execute4 runs shows up in the paste.
            _graphicsToPaste = graphicsToPaste;
            _label = label;
            _bindUpdate = bindUpdate;
            _progressMonitor = progressMonitor;
        }

        /// <summary >执行粘贴 </summary >
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Execute4() {
            // Without a context the call does nothing, and no group is opened.
            if (Context() == null) {
                return;
            }
            // PasteCore does not run directly but is passed to RunInGroup from the base class.
            RunInGroup(new Action(PasteCore));
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PasteCore() {
            // Either of these two exception types shows its message and ends the paste before any
            // graphic is added, while any other exception propagates to the caller.
            try {
                CheckData();
            } catch (DeviceNotFoundException ex) {
                var messageService = Fs.MessageService;
                var message = ex.Message;
                messageService.ShowMessage(message, null);
                return;
            } catch (FsProjectVersionMismatchException ex) {
                var messageService = Fs.MessageService;
                var message = ex.Message;
                messageService.ShowMessage(message, null);
                return;
            }
            // The sequence is materialized once, so the count used for progress and the ordering
            // in the loop come from the same snapshot; an empty input ends here.
            IGraphic[] graphicsToPasteArray = _graphicsToPaste.ToArray();
            if (graphicsToPasteArray.Length == 0) {
                return;
            }
            DesignContext context = Context();
            IGraphicsProvider graphicsProvider = context.Services.GetGraphicsProvider();
            // New z-indices start just above this maximum: with a maximum of 5 and three pasted
            // items, they are registered at 6, 7 and 8.
            int zindex = ServiceContainerExtension.GetGraphicsLayerService(context.Services).GetMaxZIndex();
            XamlDesignContext dc = context as XamlDesignContext;
            IGraphicContainer target = graphicsProvider.GetGraphic(context.RootItem) as IGraphicContainer;
            // This check and the one below come after CheckData, so any picture files it copied
            // stay in place even if nothing is pasted.
            if (dc == null) {
                return;
            }
            if (target == null) {
                return;
            }
            IRootGraphicRegistry globalContainer = ServiceContainerExtension.GetRootGraphicRegistry(context.Services);
            IGroupGraphicRegistry container = ServiceContainerExtension.GetGroupGraphicRegistry(context.Services);
            IComponentIdGenerator idGenerator = ServiceContainerExtension.GetComponentIdGenerator(context.Services);
            List<DesignItem> selectedItems = new List<DesignItem>();
            // Progress is the fraction of top-level graphics handled; with 4 graphics it goes
            // 0.25, 0.5, 0.75, 1.0.
            double progressMax = graphicsToPasteArray.Length;
            double progressValue = 0;
            // The counter counts pasted design items rather than graphics, because one graphic's
            // XAML can yield several items.
            int index = 1;
            // Clearing every IsUsed flag lets each copy record be matched at most once during this
            // paste.
            foreach (OperationRecordCopyInfo info in OperationRecordDAL.OperationRecordCopyIds) {
                info.IsUsed = false;
            }
            // Ascending z-order makes lower graphics get lower new z-indices, which keeps their
            // relative stacking.
            IEnumerator<IGraphic> graphics = graphicsToPasteArray.OrderBy(x => x.ZIndex).GetEnumerator();
            try {
                while (graphics.MoveNext()) {
                    IGraphic oldGraphicView = graphics.Current;
                    // The new id and display name are set before GetViewXaml is called, and before
                    // the graphic joins the root container.
                    UpdateComponent(oldGraphicView, idGenerator);
                    target.Graphicses.Add(oldGraphicView);
                    string xamls = oldGraphicView.GetViewXaml().ToString();
                    // The pasted items are ordered by their own z-index, so the index counter runs
                    // through them from the bottom up.
                    var paste = dc.XamlEditAction.Paste(xamls, context.RootItem).OrderBy(x => DesignItemExtension.GetZIndex(x));
                    foreach (DesignItem item in paste) {
                        // The checked sum throws an OverflowException instead of wrapping if
                        // zindex plus index passes int.MaxValue.
                        globalContainer.RegisterRootGraphic(oldGraphicView, item, checked(zindex + index));
                        // Items with collection content are groups, and their children are
                        // registered recursively with the group registry.
                        if (DesignItemExtension.HasCollectionContent(item)) {
                            RegistGroupGraphic(oldGraphicView, item, container, idGenerator);
                        }
                        selectedItems.Add(item);
                        index++;
                    }
                    if (_progressMonitor != null) {
                        ++progressValue;
                        _progressMonitor.Progress = progressValue / progressMax;
                    }
                    // Copy records are matched only after the graphic has been pasted and
                    // registered.
                    CompareAndSaveCopyOperationRecord(oldGraphicView, ComponentRecords);
                }
            } finally {
                // The enumerator is disposed in finally, so it is released even when a paste step
                // throws.
                if (graphics != null) {
                    graphics.Dispose();
                }
            }
            // Every design item produced by this paste is passed to the selection service.
            context.Services.Selection.SetSelectedComponents(selectedItems);
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CheckData() {
            if (_bindUpdate) {
                return;
            }
            new ClipboardPasteOperation(_graphicsToPaste, ServiceContainerExtension.GetDesignContext(Context().Services)).Paste();
            foreach (var g in _graphicsToPaste) {
                // Only static pictures with a non-empty import path are looked at.
                var graphic = g as StaticPictureInfo;
                if (graphic != null) {
                    var directoryName = (string) HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;
                    if (!string.IsNullOrEmpty(graphic.NormalInfo.ImageImportPath)) {
                        // A copy is made when the import file is gone or its path does not contain
                        // the project directory as a substring, a case-sensitive test.
                        if (!System.IO.File.Exists(graphic.NormalInfo.ImageImportPath) || !graphic.NormalInfo.ImageImportPath.Contains(directoryName)) {
                            var fileName = System.IO.Path.GetFileName(graphic.NormalInfo.ImageImportPath);
                            // With a project directory P and an import path ending in a.png, the
                            // target is P\HMI\Lib\ImportImage\a.png.
                            var picPath = System.IO.Path.Combine(directoryName, "HMI", "Lib", "ImportImage", fileName);
                            var dir = System.IO.Path.Combine(directoryName, "HMI", "Lib", "ImportImage");
                            if (!System.IO.Directory.Exists(dir)) {
                                System.IO.Directory.CreateDirectory(dir);
                            }
                            // A file of the same name already in the folder is kept and not
                            // overwritten, and the graphic's import path is not changed here.
                            if (!System.IO.File.Exists(picPath)) {
                                System.IO.File.Copy(graphic.NormalInfo.ImageImportPath, picPath);
                            }
                        }
                    }
                }
            }
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RegistGroupGraphic(IGraphic graphic, DesignItem designItem, IGroupGraphicRegistry registry, IComponentIdGenerator idGenerator) {
            // Recursion stops at any graphic that is not a container or any design item without
            // collection content.
            IGraphicContainer groupContainer = graphic as IGraphicContainer;
            if (groupContainer == null) {
                return;
            }
            if (!DesignItemExtension.HasCollectionContent(designItem)) {
                return;
            }
            // ToDictionary throws on duplicate item ids, and the lookup below throws
            // KeyNotFoundException for a child that has no design item with its UniqueId.
            Dictionary<Guid, DesignItem> itemsById = designItem.ContentProperty.CollectionElements.ToDictionary(x => DesignItemExtension.GetItemId(x));
            foreach (IGraphic child in groupContainer.Graphicses.OrderBy(x => x.ZIndex)) {
                DesignItem childItem = itemsById[child.UniqueId];
                // The child is looked up by its UniqueId first, then given a fresh component id.
                UpdateComponent(child, idGenerator);
                registry.RegisterGroupGraphic(groupContainer, child, childItem);
                // Nested groups are walked depth-first, each child in z-order.
                RegistGroupGraphic(child, childItem, registry, idGenerator);
            }
        }

        /// <summary >粘贴图形更换Id </summary >
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateComponent(IGraphic graphic, IComponentIdGenerator idGenerator) {
            // Graphics that are not IUpdatableComponent keep their ids unchanged.
            IUpdatableComponent component = graphic as IUpdatableComponent;
            if (component == null) {
                return;
            }
            // The id comes from the generator for the graphic's runtime type, and the display name
            // is then refreshed.
            component.SetComponentId(idGenerator.GenerateId(graphic.GetType()));
            component.UpdateDisplayName();
        }

        /// <summary >原始图形与复制记录进行比较和赋值 </summary >
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CompareAndSaveCopyOperationRecord(IGraphic graphic, Dictionary<string, List<RecordComponentInfo>> copyInfo) {
            // A graphic qualifies only with a non-empty UniqueId and one of the listed types:
            // switches only when UseSwitch is on, numeric/char displays only in numeric or char
            // input mode, and groups only when NeedAdd finds a qualifying member.
            bool needAdd = false;
            string graphicType = graphic.GraphicType.ToString();
            if (graphic.UniqueId != Guid.Empty && GraphicTypes.SwitchChange.Equals(graphic.GraphicType)) {
                needAdd = true;
            } else if (graphic.UniqueId != Guid.Empty && GraphicTypes.SingleSelector.Equals(graphic.GraphicType)) {
                needAdd = true;
            } else if (graphic.UniqueId != Guid.Empty && GraphicTypes.Sliding.Equals(graphic.GraphicType)) {
                needAdd = true;
            } else if (graphic.UniqueId != Guid.Empty && GraphicTypes.RecipeDisplay.Equals(graphic.GraphicType)) {
                needAdd = true;
            } else if (graphic.UniqueId != Guid.Empty && GraphicTypes.Switch.Equals(graphic.GraphicType)) {
                SwitchInfo info = graphic as SwitchInfo;
                if (info != null && info.SwitchSettings != null && info.SwitchSettings.UseSwitch) {
                    needAdd = true;
                }
            } else if (graphic.UniqueId != Guid.Empty && GraphicTypes.NumericChar.Equals(graphic.GraphicType)) {
                NumericCharInfo info = graphic as NumericCharInfo;
                if (info != null && (info.NormalData.OperationAttrib == OperationAttrib.NumericInput || info.NormalData.OperationAttrib == OperationAttrib.CharInput)) {
                    needAdd = true;
                }
            } else if (graphic.UniqueId != Guid.Empty && GraphicTypes.Group.Equals(graphic.GraphicType)) {
                needAdd = NeedAdd(graphic);
            }
            if (needAdd) {
                // A group is not recorded itself; each member is re-checked and recorded on its
                // own, including members of nested groups.
                if (GraphicTypes.Group.Equals(graphic.GraphicType)) {
                    var groupGraphic = graphic as GroupGraphicInfo;
                    if (groupGraphic != null) {
                        foreach (var gg in groupGraphic.Graphicses) {
                            CompareAndSaveCopyOperationRecord(gg, copyInfo);
                        }
                    }
                } else {
                    // The scan picks the first unused record of the same graphic type whose
                    // ComponentId is a key in the map. For a Sliding graphic, the first unused
                    // Sliding record with a known id has its enable, change-recording and
                    // description settings copied into a paste record keyed by the pasted
                    // graphic's UniqueId.
                    foreach (var r in OperationRecordDAL.OperationRecordCopyIds) {
                        if (!r.IsUsed && (graphicType == r.GraphicType) && copyInfo.ContainsKey(r.ComponentId)) {
                            List<RecordComponentInfo> copyInfoList = copyInfo[r.ComponentId];
                            // A null list is skipped and the scan goes on, but an empty list makes
                            // the index below throw ArgumentOutOfRangeException.
                            if (copyInfoList != null) {
                                RecordComponentInfo info = copyInfoList[0];
                                var recordPaste = new OperationRecordPasteInfo();
                                recordPaste.IsEnable = info.Enable;
                                recordPaste.IsRecordChange = info.IsRecordChanges;
                                recordPaste.Description = info.Description;

                                recordPaste.ComponentId = graphic.UniqueId.ToString();
                                OperationRecordDAL.OperationRecordPasteInfos.Add(recordPaste);
                                r.IsUsed = true; //Guid只能粘贴一次
                                // Leaving the loop here means one graphic consumes at most one
                                // copy record.
                                break;
                            }
                        }
                    }
                }
            }
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool NeedAdd(IGraphic graphic) {
            GroupGraphicInfo group = graphic as GroupGraphicInfo;
            if (group != null) {
                foreach (var g in group.Graphicses) {
                    if (g.UniqueId != Guid.Empty && GraphicTypes.SwitchChange.Equals(g.GraphicType)) {
                        return true;
                    } else if (g.UniqueId != Guid.Empty && GraphicTypes.SingleSelector.Equals(g.GraphicType)) {
                        return true;
                    } else if (g.UniqueId != Guid.Empty && GraphicTypes.Sliding.Equals(g.GraphicType)) {
                        return true;
                    } else if (g.UniqueId != Guid.Empty && GraphicTypes.RecipeDisplay.Equals(g.GraphicType)) {
                        return true;
                    } else if (g.UniqueId != Guid.Empty && GraphicTypes.Switch.Equals(g.GraphicType)) {
                        SwitchInfo info = g as SwitchInfo;
                        if (info != null && info.SwitchSettings != null && info.SwitchSettings.UseSwitch) {
                            return true;
                        }
                    } else if (g.UniqueId != Guid.Empty && GraphicTypes.NumericChar.Equals(g.GraphicType)) {
                        NumericCharInfo info = g as NumericCharInfo;
                        if (info != null && (info.NormalData.OperationAttrib == OperationAttrib.NumericInput || info.NormalData.OperationAttrib == OperationAttrib.CharInput)) {
                            return true;
                        }
                    } else if (g.UniqueId != Guid.Empty && GraphicTypes.Group.Equals(g.GraphicType)) {
                        // A nested group with a qualifying control ends the scan; otherwise the
                        // scan goes on to the siblings listed after it.
                        if (NeedAdd(g)) {
                            return true;
                        }
                    }
                }
            }

            // No member of the group, at any nesting depth, qualifies.
            return false;
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override string GetTitleKey() {
            // The shorter constructor, which Paste2 uses, supplies a fixed resource key here;
            // PasteWithName passes its own label.
            return _label;
        }
    }
}
