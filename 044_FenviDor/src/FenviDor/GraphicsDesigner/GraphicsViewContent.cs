/*
 * Hosts a graphics model in the WPF designer as an editable document view. The model's XAML is
 * loaded into a design surface, a GraphicsDesignerSession registers host services on it, and
 * derived classes supply the title, the clipboard parameters and optional hooks. Loading runs in a
 * fixed order: session, XAML, UI presentation, queued actions, DesignerLoaded, context menu, zoom,
 * undo/redo wiring and outline, and it ends by raising Loaded. Copy tags the clipboard with the
 * source file so pasting back into the same file is offset, and paste enforces per-page limits on
 * G-code editor and web camera components. Each undo history change marks the primary file dirty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using Caliburn.Micro;
using Csla.Core;
using DesignerCommands;
using DesignLayout;
using DesignOperations;
using EditCommands;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.GCodeEditor;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.VideoMediaPart;
using FenviDor.Components.Parts.WebCameraPart;
using FenviDor.Components.Parts.WindowSelectorPart;
using FenviDor.DAL;
using FenviDor.DBModel;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.GraphicsClipboard;
using FenviDor.GraphicsDesign.GraphicsClipboard.Addition;
using FenviDor.GraphicsDesigner.ControlSetting;
using FenviDor.GraphicsDesigner.Extensions.Zoom;
using FenviDor.GraphicsDesigner.GraphicsClipboard.Addition;
using FenviDor.GraphicsDesigner.MultiCopy;
using FenviDor.GraphicsDesigner.OutlineView;
using FenviDor.Services;
using FenviDor.UndoRedo;
using FenviDor.Utility;
using GraphicsCopy;
using GraphicsDesignHost;
using GraphicsPaste;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Commands;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.AddIn;
using ICSharpCode.WpfDesign.Designer;
using ICSharpCode.WpfDesign.Designer.Services;
using ICSharpCode.WpfDesign.Designer.Xaml;
using MultiCopyOperations;
using Reversible;
using GraphicTypes = FenviDor.Hmi.GraphicTypes;
using HMIConstants = FenviDor.Models.HMI.HMIConstants;
using HmiServices = FenviDor.Hmi.Services.HmiServices;
using IGraphicModel = FenviDor.Hmi.Components.IGraphicModel;
using OperationAttrib = FenviDor.Hmi.Components.Parts.NumericCharPart.OperationAttrib;

namespace FenviDor.GraphicsDesigner
{
    /// <summary>
    /// Derived views pass a model that can stream itself, reports its own and child changes, and
    /// exposes its top-level graphics through Graphicses; the model is fixed for the life of the
    /// view.
    /// </summary>
    public abstract class GraphicsViewContent<TModel>
        : WpfViewContent
        , IGraphicsViewContent
        , IToolServiceHost
        , IUndoRedo
        , IOutlineContentHost
        , ObraFenerCommands
        , IEditCommands
        where TModel : IGraphicContainer, INotifyPropertyChanged
        , IStreamSavable
        , INotifyChildChanged
    {
        /// <summary>
        /// Created lazily by OutlineContent; while it is null, LoadInternal skips both outline
        /// steps.
        /// </summary>
        private Outline outline;
        private readonly TModel _model;
        private GraphicsDesignerSession _session;
        /// <summary>
        /// Callbacks queued by RegisterWhenDesignerLoaded. The list is never cleared, so every call
        /// of LoadInternal runs all of them again, in the order they were added.
        /// </summary>
        private readonly IList<Action<DesignContext>> _actionWhenDesignerLoaded = new List<Action<DesignContext>>();
        /// <summary>
        /// Scratch counter for Paste: it is reset to zero, then checkGCodeEditorConunt adds the
        /// G-code editors found in the graphics about to be pasted, groups included.
        /// </summary>
        private int m_GCodeEditorCountForCopy;
        /// <summary>
        /// Scratch counter for Paste, filled by checkWebCamera with the web cameras in the graphics
        /// about to be pasted, groups included.
        /// </summary>
        private int g_CountForWebCameraCopyed;
        /// <summary>
        /// Created once in the constructor. Update attaches its HistoryChanged handler during
        /// loading, and Dispose detaches it.
        /// </summary>
        private readonly DesignerUndoRedoSession _undoRedoSession;

        /// <summary>
        /// A view of the model, shown for the opened file of the name; the model's property changes
        /// reach ModelPropertyChanged until Dispose.
        /// </summary>
        protected GraphicsViewContent([NotNull] TModel model, [NotNull] string fileName)
            : base(FileService.GetOrCreateOpenedFile(fileName, false))
        {
            // The null check runs only after the base constructor has already opened or created
            // the file entry for fileName.
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
            _model.PropertyChanged += new PropertyChangedEventHandler(ModelPropertyChanged);
            _undoRedoSession = new DesignerUndoRedoSession();
        }

        /// <summary>
        /// Abstract hook for the view title; this class never calls it itself.
        /// </summary>
        protected abstract void SetTitleName();

        /// <summary>
        /// Supplies the parameters that Paste hands to the clipboard when it turns the clipboard
        /// contents into graphics; the result must not be null.
        /// </summary>
        [NotNull]
        protected abstract GraphicsClipboardParameters GetGraphicsClipboardParameters();

        public TModel Model
        {
            get { return _model; }
        }

        /// <summary>
        /// Set to true only as the last step of LoadInternal, after Loaded has been raised, so
        /// Loaded handlers still read false.
        /// </summary>
        public bool IsLoaded
        {
            get { return isLoaded; }
            private set { isLoaded = value; }
        }


        private bool isLoaded;
        /// <summary>
        /// 表示设计器是否已经加载且IGraphicsViewContext已经初始化
        /// </summary>
        private EventHandler _loadedHandler;
        /// <summary>
        /// Hides the inherited Loaded event and is raised by OnLoaded once the designer, its
        /// services and GraphicsDesignContext are set up. Add and remove use a lock-free
        /// compare-and-swap loop, so concurrent subscribers do not lose each other's handlers.
        /// </summary>
        public new event EventHandler Loaded
        {
            add
            {
                var oldHandler = _loadedHandler;
                EventHandler currentHandler;
                do
                {
                    currentHandler = oldHandler;
                    var newHandler = (EventHandler)Delegate.Combine(currentHandler,
                                                                    value);
                    // The swap succeeds only if no other thread changed the field since it was
                    // read. Otherwise CompareExchange returns the newer delegate and the loop
                    // combines with that. Example: two threads both read null, one stores A, the
                    // other's swap fails, it rereads A and stores A+B.
                    oldHandler = Interlocked.CompareExchange(ref _loadedHandler,
                                      newHandler,
                                      currentHandler);
                }
                while (!ReferenceEquals(oldHandler, currentHandler));
            }
            remove
            {
                var oldHandler = _loadedHandler;
                EventHandler currentHandler;
                do
                {
                    currentHandler = oldHandler;
                    var newHandler = (EventHandler)Delegate.Remove(currentHandler,
                                                                   value);
                    // Same retry rule as add. Removing a handler that is not subscribed leaves the
                    // delegate unchanged, so the swap returns the same reference and the loop
                    // ends.
                    oldHandler = Interlocked.CompareExchange(ref _loadedHandler,
                                       newHandler,
                                       currentHandler);
                }
                while (!ReferenceEquals(oldHandler, currentHandler));
            }
        }


        /// <summary>
        /// Set by AddServices during loading and null until then, hence the CanBeNull mark on the
        /// property.
        /// </summary>
        private IGraphicsDesignContext graphicsDesignContext;
        [CanBeNull]
        public IGraphicsDesignContext GraphicsDesignContext
        {
            get { return graphicsDesignContext; }
            private set { graphicsDesignContext = value; }
        }

        /// <summary>
        /// Null until a design context exists, so focus goes to the design panel only after
        /// loading.
        /// </summary>
        public override object InitiallyFocusedControl
        {
            get { return base.DesignContext == null ? null : base.DesignContext.Services.DesignPanel; }
        }

        /// <summary>
        /// Empty hook attached to the model's PropertyChanged in the constructor; derived views
        /// override it to react to model edits.
        /// </summary>
        protected virtual void ModelPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {

        }

        /// <summary>
        /// Raised by the undo/redo session on each change to its history, so the primary file is
        /// marked dirty after every change that reaches the history.
        /// </summary>
        private void OnHistoryChanged(object sender, EventArgs e)
        {

            PrimaryFile.MakeDirty();
        }

        /// <summary>
        /// The stream argument is not read; the designer is fed from the model's own XAML instead.
        /// </summary>
        protected override void LoadInternal(OpenedFile file, Stream stream)
        {
            // The session must exist before base.LoadInternal, because AddServices, handed to the
            // loader through CustomSettings, calls _session.RegisterServices. A new session is
            // created on every load.
            _session = new GraphicsDesignerSession(Model, this, this, HmiServices.ProjectService.CurrentProject, Fs.DependencyResolver);

            // Detaches the previous tree from the outline before the design context is rebuilt.
            if (outline != null)
            {
                outline.Root = null;
            }

            // The memory stream is disposed as soon as the base loader has read it.
            using (var xamlStream = GetMemoryStream())
            {
                base.LoadInternal(file, xamlStream);
            }

            PerfLog.StartPerfLog("override.LoadInternal33===>", 0);
            // Needs the DesignContext and DesignSurface that base.LoadInternal produced, and runs
            // before the queued actions and DesignerLoaded.
            _session.InitUIPresentation(DesignContext, DesignSurface);
            PerfLog.EndPerfLog("override.LoadInternal33===>");

            foreach (var action in _actionWhenDesignerLoaded)
            {
                action(DesignContext);
            }
            // Counterpart of DesignerLoading, which AddServices calls before the session registers
            // its services.
            DesignerLoaded(GraphicsDesignContext);

            InitContextMenu();
            InitZoom();
            // Wires undo/redo to the new design context's services, so it must follow
            // base.LoadInternal.
            Update();

            // Refreshed only when OutlineContent has already created the outline; otherwise the
            // first access to OutlineContent fills it.
            if (outline != null)
            {
                UpdateOutline();
            }

            OnLoaded();
            IsLoaded = true;
        }

        private void OnLoaded()
        {
            var eh = _loadedHandler;
            if (eh != null)
                eh(this, EventArgs.Empty);
        }

        protected override void SaveInternal(OpenedFile file, Stream stream)
        {
            // Persists through the model's own Save rather than through the designer's XAML.
            Model.Save(stream);
            PrimaryFile.MakeDirty();
        }

        protected override void CustomSettings(XamlLoadSettings settings)
        {
            base.CustomSettings(settings);
            settings.DesignerAssemblies.Add(typeof(GraphicsViewContent<TModel>).Assembly);
            // The window and variables-label view contents build into this one library.
            settings.TypeFinder.RegisterAssembly(typeof(GraphicsViewContent<TModel>).Assembly);
            // AddServices is handed to the loader as a service registration callback, so it runs
            // against the design context that base.LoadInternal builds.
            settings.CustomServiceRegisterFunctions.Add(AddServices);
        }

        private void AddServices(DesignContext designContext)
        {
            // Wraps the design context together with the current DesignSurface. The same adapter
            // is stored in the property and registered as the IGraphicsDesignContext service, so
            // both give the same instance.
            GraphicsDesignContext = new DesignContextAdapters.GraphicsDesignContext(designContext, DesignSurface);

            designContext.Services.AddService(typeof(IGraphicsDesignContext),
                                    GraphicsDesignContext);

            // Derived views get DesignerLoading before the session's host services are registered.
            // DesignerLoaded comes later in LoadInternal, after the UI presentation and the queued
            // actions.
            DesignerLoading(GraphicsDesignContext);

            // 注册设计器的宿主服务
            _session.RegisterServices(designContext);
        }

        protected virtual void DesignerLoading(IGraphicsDesignContext designContext)
        {
        }

        protected virtual void DesignerLoaded(IGraphicsDesignContext designContext)
        {
        }

        /// <summary>
        /// Queued actions run during each load, after the session's UI presentation and before
        /// DesignerLoaded; an action added after a load waits for the next load.
        /// </summary>
        public void RegisterWhenDesignerLoaded(Action<DesignContext> action)
        {
            _actionWhenDesignerLoaded.Add(action);
        }

        /// <summary>
        /// The writer is flushed but not disposed, because disposing it would also close the
        /// returned MemoryStream. The stream is rewound, so the loader reads the text from its start.
        /// </summary>
        private System.Xml.Linq.XElement GetXaml()
        {
            return Model.GetViewXaml();
        }

        /// <summary>
        /// The caller owns the returned stream and must dispose it, as LoadInternal does with
        /// using.
        /// </summary>
        private Stream GetMemoryStream()
        {
            var xaml = GetXaml();
            var stream = new MemoryStream();
            // new StreamWriter(stream) writes UTF-8 without a byte order mark.
            var sw = new StreamWriter(stream);
            sw.Write(xaml.ToString());
            sw.Flush();
            stream.Position = 0;

            return stream;
        }


        #region Dispose

        public override void Dispose()
        {
            // Removing through a new delegate works because delegates with the same target and
            // method compare equal, so this detaches the handler the constructor added.
            _model.PropertyChanged -= new PropertyChangedEventHandler(ModelPropertyChanged);

            // Harmless if Update never ran, since removing a handler that is not attached does
            // nothing.
            _undoRedoSession.HistoryChanged -= OnHistoryChanged;

            _session.Dispose();

            base.Dispose();
        }
        #endregion


        protected virtual void InitContextMenu()
        {
        }


        #region Persisent

        private void Update()
        {
            // Subscribing before Init means any HistoryChanged raised during Init already reaches
            // OnHistoryChanged.
            _undoRedoSession.HistoryChanged += OnHistoryChanged;
            _undoRedoSession.Init(DesignContext.Services.GetService<UndoService>(),
                           ServiceContainerExtension.GetGraphicBinder(DesignContext.Services));
        }
        #endregion

        private void InitZoom()
        {
            // Two-way binding to the shared ZoomSettingInfo.Instance: zooming here writes back to
            // that one instance, and any other view bound to it follows.
            var zoomBinding = new Binding(ZoomSettingInfo.CurrentZoomProperty.Name)
            {
                Source = ZoomSettingInfo.Instance,
                Mode = BindingMode.TwoWay
            };
            var zoomControl = DesignSurface.ZoomControl;
            zoomControl.SetBinding(ZoomScrollViewer.CurrentZoomProperty, zoomBinding);
            // Zoom runs from 0.5 to 2 in steps of 0.25. Starting at 1, two steps down reach the
            // minimum and four steps up reach the maximum.
            zoomControl.MinimumZoom = 0.5;
            zoomControl.MaximumZoom = 2d;
            zoomControl.AlwaysShowZoomButtons = false;
            zoomControl.ZoomByStep = true;
            zoomControl.ZoomStep = 0.25;
        }

        /// <summary>
        /// Empty hook reached through ObraFenerCommands.NotifyDesignerDoubleClicked.
        /// </summary>
        protected virtual void OnDesignerDoubleClicked()
        {
        }

        #region IGraphicsViewContent Members

        IGraphicContainer IGraphicsViewContent.Model
        {
            get
            {
                return Model;
            }
        }
        /// <summary>
        /// Cut, copy, paste and delete availability all come from the core service of the current
        /// design context, so a loaded designer is required.
        /// </summary>
        public bool CanCut()
        {
            return ServiceContainerExtension.GetCoreService(DesignContext.Services).CanCut();
        }

        public void Cut()
        {
            // Copy runs first, so the clipboard holds the items before they are removed. Delete
            // may still remove nothing, as described there, which leaves only a copy.
            this.Copy();

            this.Delete();
        }

        public bool CanCopy()
        {
            return ServiceContainerExtension.GetCoreService(DesignContext.Services).CanCopy();
        }

        public void Copy()
        {
            // The clipboard entry carries the extra data from GetCurOrCopyAdditionalDatas; by
            // default that names this file, so IsPasteToSameDesigner can detect a paste back into
            // it.
            CopyGraphicsCommand.CopyGraphics(GetCurOrCopyAdditionalDatas());
        }

        /// <summary>
        /// 如果是设计器中右键打开的复制功能，需要Override此方法，返回当时右键的设计器附加数据（承载当时设计器的相关信息）.
        /// </summary>
        protected virtual IEnumerable<AdditionalData> GetCurOrCopyAdditionalDatas()
        {
            // The primary file name stored here is what IsPasteToSameDesigner later compares with
            // the target view's PrimaryFile.FileName.
            yield return new AdditionalData(typeof(DesignerAddition), new DesignerAddition
            {
                FileName = PrimaryFileName
            });
        }

        /// <summary>
        /// Builds copies of the selection in an X by Y grid chosen in a dialog. Nothing changes
        /// when the bounds cannot be computed, the view model has no data, or the dialog is
        /// cancelled.
        /// </summary>
        public void MultiCopy()
        {
            //从服务中获取当前选中的项之后转换成可用的格式
            var provider = ServiceContainerExtension.GetGraphicsProvider(DesignContext.Services);

            // The root item is excluded so only components on the page take part; the matching
            // graphics are then taken in ascending ZIndex order.
            var designItems = DesignContext.Services.Selection.SelectedItems.ExceptRootItem().ToArray();

            //获取已经选中的Graphic
            var selectedGraphics = designItems
                .Select(provider.GetGraphic).OfType<IGraphic>().OrderBy(x => x.ZIndex).ToArray();

            Rect bounds;
            // The union of the selected items' bounds is passed to the dialog model. If computing
            // it throws, the error is logged and shown and the command stops.
            try
            {
                bounds = LayoutExtensions.GetUnionBounds(designItems);
            }
            catch (Exception ex)
            {
                Fs.LoggingService.Error(ex);
                Fs.MessageService.ShowError(Fs.StringParser.Parse("${res:Designer_MultiCopyError}"));
                return;
            }

            //弹出对话框 取得X个数和Y个数
            var multiData = new MultiCopyViewModel(selectedGraphics,
                new Size(DesignItemExtension.GetEffectiveWidth(DesignContext.RootItem), DesignItemExtension.GetEffectiveHeight(DesignContext.RootItem)),
                new Size(HMIConstants.MaxScreenWidthInPixel, HMIConstants.MaxScreenHeightInPixel),
                bounds);

            // A null Model means no dialog data could be built for this selection, so no dialog is
            // shown.
            if (multiData.Model == null) return;

            // Operation-record bookkeeping is prepared before pasting: component data is loaded
            // for the paste command, and the per-page list of copy ids is emptied and then
            // refilled for this grid.
            if (IoC.Get<IWindowManager>().ShowDialog(multiData) == true)
            {
                //增加操作记录的复制功能
                GraphicsPasteCommand.ComponentRecords = OperationRecordDAL.GetAllOperationRecordComponentData();
                //清除操作记录中页面中存储的复制的存储id
                OperationRecordDAL.OperationRecordCopyIds.Clear();
                // X times Y is the total number of grid cells. For 3 by 2 that is 6, and
                // AddOperationRecordCopyIds adds records for 5 copies.
                AddOperationRecordCopyIds(selectedGraphics, multiData.Model.XCopyNum * multiData.Model.YCopyNum);
                MultiCopyOperation.Paste(designItems, multiData.Model, selectedGraphics);
            }
        }

        public bool CanMultiCopy()
        {
            // Enabled only when the core service reports an unlocked item in the selection.
            return ServiceContainerExtension.GetCoreService(DesignContext.Services).HasUnlockedSelection();
        }

        /// <summary>
        /// Opens the control-settings dialog for the selected components and saves all files of
        /// this view when it is accepted. The whole command is refused if any selected graphic is
        /// not of one of the types handled below.
        /// </summary>
        public void ControlSetting()
        {
            var provider = ServiceContainerExtension.GetGraphicsProvider(DesignContext.Services);
            var designItems = DesignContext.Services.Selection.SelectedItems.ExceptRootItem().ToArray();

            //获取已经选中的Graphic
            var selectedGraphics = designItems.Select(provider.GetGraphic).OfType<IGraphic>().OrderBy(x => x.ZIndex).ToArray();
            try
            {
                // The bounds result is discarded; the call only checks that the selection's bounds
                // can be computed, with the same error handling as MultiCopy.
                LayoutExtensions.GetUnionBounds(designItems);
            }
            catch (Exception ex)
            {
                Fs.LoggingService.Error(ex);
                Fs.MessageService.ShowError(Fs.StringParser.Parse("${res:Designer_MultiCopyError}"));
                return;
            }
            var selectedControlList = new List<IGraphic>();
            // Holds visibility names as strings; entries set to Collapsed switch those options off
            // in the dialog.
            var displayModel = new ControlDisplayModel();
            foreach (var item in selectedGraphics)
            {
                // Numeric/char components count only in numeric or character input mode; other
                // numeric components are skipped silently instead of refusing the command.
                var numeric = item as NumericCharInfo;
                if (numeric != null)
                {
                    if (numeric.NormalData.OperationAttrib == OperationAttrib.NumericInput
                        || numeric.NormalData.OperationAttrib == OperationAttrib.CharInput)
                    {
                        // The value is flipped and then restored, so it ends unchanged but its
                        // setter runs twice.
                        var useKeyboard = numeric.ControlSettingsData.UseKeyboard;
                        numeric.ControlSettingsData.UseKeyboard = !numeric.ControlSettingsData.UseKeyboard;
                        numeric.ControlSettingsData.UseKeyboard = useKeyboard;
                        selectedControlList.Add(item);
                    }
                }
                else if (item is SliderInfo || item is SlidingInfo
                    || item is SingleSelectorInfo || item is SwitchChangeInfo
                    || item is SwitchInfo || item is WindowSelectorInfo
                    || item is TableInfo || item is MediaPlayerInfo)
                {
                    selectedControlList.Add(item);
                }
                else if (item is RecipeDisplayInfo)
                {
                    // A recipe display in the selection hides six options: condition enable,
                    // sound, keyboard, security press, notification and keyboard focus. They stay
                    // hidden for the whole selection, not only for the recipe display.
                    selectedControlList.Add(item);
                    displayModel.CondEnable = Visibility.Collapsed.ToString();
                    displayModel.Sound = Visibility.Collapsed.ToString();
                    displayModel.KeyBoard = Visibility.Collapsed.ToString();
                    displayModel.SecurityPress = Visibility.Collapsed.ToString();
                    displayModel.Notific = Visibility.Collapsed.ToString();
                    displayModel.KeyboardFocus = Visibility.Collapsed.ToString();
                }
                else
                {
                    // Any other component type refuses the whole command, even when other selected
                    // components qualify.
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.Please.Select.Component.Information.With.Control.Settings}"));
                    return;
                }
            }
            // Reached when nothing qualified, for example a selection made only of numeric
            // components that are not in an input mode.
            if (selectedControlList.Count == 0)
            {
                Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.Please.Select.Component.Information.With.Control.Settings}"));
                return;
            }
            ControlSettingViewModel model = new ControlSettingViewModel(selectedControlList, displayModel);

            // A null Model means the view model found no data to edit for these components.
            if (model.Model == null)
            {
                Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.Please.Select.No.Data.Yet}"));
                return;
            }

            //如果控件设置对话框的结果为true，进行设置
            if (IoC.Get<IWindowManager>().ShowDialog(model) == true)
            {
                // Accepting the dialog saves every file of this view, so the new settings are
                // written at once.
                foreach (var file in Files)
                {
                    SaveFile.Save(file);
                }
            }
        }

        public bool CanControlSetting()
        {
            return ServiceContainerExtension.GetCoreService(DesignContext.Services).HasUnlockedSelection();
        }

        /// <summary>
        /// Virtual so derived views can change when paste is offered.
        /// </summary>
        public virtual bool CanPaste()
        {
            return ServiceContainerExtension.GetCoreService(DesignContext.Services).CanPaste();
        }

        /// <summary>
        /// Checks, in order, the project version, the clipboard contents, the G-code editor limit
        /// and the web camera limit. Each failed check shows a message and stops before anything is
        /// added.
        /// </summary>
        public void Paste()
        {
            var graphicsClipboard = DesignContext.Services.GetGraphicsClipboard();
            //在此处获取版本，做版本限制
            var projectAddition = graphicsClipboard.GetAdditionlData<IProjectAddition>();

            // Clipboard data without project data passes; data from a different product version is
            // refused.
            if (projectAddition != null && projectAddition.SoftwareVersion != Fs.ProductInformation.FullVersion)
            {
                Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:MismatchProjectVersionMessage}"));
                return;
            }

            IEnumerable<IGraphic> graphics;
            try
            {
                // ToList materialises the graphics once, so the counting, the offset and the paste
                // all work on the same objects.
                graphics = graphicsClipboard.GetGraphics(GetGraphicsClipboardParameters()).ToList();
            }
            catch (GraphicsClipboardException)
            {
                Fs.MessageService.ShowError(Fs.StringParser.Parse("${res:Designer_PasteFailed}"));
                return;
            }

            #region 检测是否用GCodeEditor控件数量超过限制
            // Counts in the active design context's graphics provider, not in this view's own
            // DesignContext.
            var graphicsProvider = ServiceContainerExtension.GetGraphicsProvider(ActiveGraphicsViewHelper.GetActiveDesignContext().Services);
            var gCodeEditorCount = 0;
            foreach (var item in graphicsProvider.Graphics)
            {
                if (item is GCodeEditorInfo)
                { gCodeEditorCount++; }
            }

            // Reset first because checkGCodeEditorConunt adds to the field recursively rather than
            // returning a total.
            m_GCodeEditorCountForCopy = 0;
            checkGCodeEditorConunt(graphics);
            // At most four G-code editors are allowed: with 3 present, pasting 1 gives 4 and
            // passes, while pasting 2 gives 5 and is refused. A paste that holds no editor is
            // never refused here.
            if (m_GCodeEditorCountForCopy != 0 && gCodeEditorCount + m_GCodeEditorCountForCopy > 4)
            {
                Fs.MessageService.ShowWarning(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.GCodeEditor.Count.Limit}"));
                return;
            }
            #endregion 检测是否用GCodeEditor控件数量超过限制

            #region 检测是否用Webcamera控件数量超过限制

            var cameraGraphicsProvider = ServiceContainerExtension.GetGraphicsProvider(ActiveGraphicsViewHelper.GetActiveDesignContext().Services);
            var webCameraCount = 0;
            foreach (var item in cameraGraphicsProvider.Graphics)
            {
                if (item is WebCameraInfo)
                {
                    webCameraCount++;
                }
            }

            // Reset first because checkWebCamera adds to the field recursively.
            g_CountForWebCameraCopyed = 0;
            checkWebCamera(graphics);
            // At most one web camera is allowed. Pasting one into a page without a camera passes,
            // pasting into a page that has one is refused, and a clipboard holding two cameras is
            // refused even on an empty page.
            if (g_CountForWebCameraCopyed != 0 && webCameraCount + g_CountForWebCameraCopyed > 1)
            {
                Fs.MessageService.ShowWarning(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Camera.Attention.The.maximum.number.of.camera.components.used.in.the.current.window.is}"));
                return;
            }
            #endregion 检测是否用Webcamera控件数量超过限制

            // The using block closes the wait dialog before any error is shown, which is why a
            // failure is only flagged inside it.
            var pasteFailed = false;
            using (var monitor = Fs.AsynchronousWaitDialog.ShowWaitDialog(Fs.StringParser.Parse("${res:Designer_PasteDialogCaption}"), false, false))
            {
                try
                {
                    monitor.Progress = double.NaN;
                    // When the clipboard came from this same file, the pasted graphics are shifted
                    // by 5 in both X and Y so they do not land exactly on their originals.
                    if (IsPasteToSameDesigner(graphicsClipboard))
                    {
                        LayoutExtensions.OffsetGraphics(graphics, new Vector(5d, 5d));
                    }
                    GraphicsPasteCommand.Paste2(DesignContext, graphics, false, monitor);
                }
                catch (GraphicsClipboardException)
                {
                    pasteFailed = true;
                }
            }

            if (pasteFailed)
            {
                Fs.MessageService.ShowError(Fs.StringParser.Parse("${res:Designer_PasteFailed}"));
            }
        }

        /// <summary>
        /// Adds each GCodeEditorInfo to m_GCodeEditorCountForCopy and descends into nested
        /// GroupGraphicInfo members at any depth; all other items are ignored.
        /// </summary>
        private void checkGCodeEditorConunt(IEnumerable<IGraphic> graphiccList)
        {
            foreach (var item in graphiccList)
            {
                if (item is GCodeEditorInfo)
                {
                    m_GCodeEditorCountForCopy++;
                    continue;
                }

                var graph = item as GroupGraphicInfo;
                if (graph == null) continue;
                checkGCodeEditorConunt(graph.Graphicses);
            }
        }

        /// <summary>
        /// Adds each WebCameraInfo to g_CountForWebCameraCopyed and descends into nested
        /// GroupGraphicInfo members at any depth.
        /// </summary>
        private void checkWebCamera(IEnumerable<IGraphic> graphiccList)
        {
            foreach (var item in graphiccList)
            {
                if (item is WebCameraInfo)
                {
                    g_CountForWebCameraCopyed++;
                    continue;
                }

                var graph = item as GroupGraphicInfo;
                if (graph == null) continue;
                checkWebCamera(graph.Graphicses);
            }
        }

        /// <summary>
        /// True only when the clipboard's DesignerAddition names this view's primary file. Missing
        /// addition data or an empty name counts as a different designer.
        /// </summary>
        protected virtual bool IsPasteToSameDesigner(IGraphicsClipboard clipboard)
        {
            var designerAdditionlData = clipboard.GetAdditionlData<DesignerAddition>();
            if (designerAdditionlData == null)
            {
                return false;
            }
            if (designerAdditionlData.FileName.IsNullOrEmpty())
            {
                return false;
            }
            // The stored name is converted through Torvoto.FileName before it is compared with
            // PrimaryFile.FileName.
            return (string)new Torvoto.FileName(designerAdditionlData.FileName) == PrimaryFile.FileName;
        }

        public bool CanDelete()
        {
            return ServiceContainerExtension.GetCoreService(DesignContext.Services).CanDelete();
        }

        /// <summary>
        /// Deletes the unlocked selected items only when every one of them has a parent. If the
        /// selection holds an unlocked item without a parent, such as the root, the loop returns
        /// and nothing is deleted.
        /// </summary>
        public void Delete()
        {
            try
            {
                foreach (var item in DesignContext.Services.Selection.SelectedItems.OnlyUnLockedItems().ToList())
                {
                    if (item == null || item.Parent != null)
                    {
                        continue;
                    }
                    return;
                }
                // Locked items are filtered out by OnlyUnLockedItems, so they stay on the page.
                DeleteItemsOperation.DeleteComponents(DesignContext.Services.Selection.SelectedItems.OnlyUnLockedItems().ToList());
            }
            catch
            {
            }
        }

        public void DeleteAll()
        {
            // Maps every top-level graphic of the model to its design item, so the list includes
            // items that are unselected or locked.
            DeleteItemsOperation.DeleteComponents(Model.Graphicses.Select(x => GetDesignItem(x)).ToList());
        }

        private DesignItem GetDesignItem(IGraphic graphic)
        {
            return DesignContext.Services.GetGraphicsProvider().GetDesignItem(graphic);
        }

        public bool CanSelectAll()
        {
            return true;
        }

        public void SelectAll()
        {
            // Only descendants whose view is currently Visible are taken, so hidden or collapsed
            // components are not selected.
            var allComponent = ICSharpCode.WpfDesign.Designer.DesignSurface.Descendants(DesignContext.RootItem).Where(t => t.View.Visibility == Visibility.Visible).ToList();
            ServiceContainerExtension.GetDocumentService(DesignContext.Services).ApplyToItems(allComponent);
            DesignContext.Services.Selection.SetSelectedComponents(allComponent);
        }

        public bool CanUnSelectAll()
        {
            return true;
        }

        public void UnSelectAll()
        {
            // Passing null clears the selection.
            DesignContext.Services.Selection.SetSelectedComponents(null);
        }

        /// <summary>
        /// Read from the current design context, so it needs a loaded designer.
        /// </summary>
        public IToolService ToolService
        {
            get
            {
                return DesignContext.Services.Tool;
            }
        }

        public UndoRedoSession UndoRedoSession
        {
            get { return _undoRedoSession; }
        }

        /// <summary>
        /// Explicit implementation that forwards the double-click notification to the virtual
        /// OnDesignerDoubleClicked.
        /// </summary>
        void ObraFenerCommands.NotifyDesignerDoubleClicked()
        {
            OnDesignerDoubleClicked();
        }
        #endregion

        #region IOutlineContentHost Members

        /// <summary>
        /// Created on first access and filled at once if the design context is ready; later loads
        /// refresh it in LoadInternal.
        /// </summary>
        public object OutlineContent
        {
            get
            {
                if (outline == null)
                {
                    outline = new Outline();
                    UpdateOutline();
                }
                return outline;
            }
        }

        private void UpdateOutline()
        {
            // If the surface, context or root is missing, the outline keeps the root it had, which
            // is null right after LoadInternal clears it.
            if (DesignSurface != null && DesignSurface.DesignContext != null &&
                DesignSurface.DesignContext.RootItem != null)
            {
                outline.Root = OutlineNode.Create(DesignSurface.DesignContext.RootItem);
                outline.Root.IsExpanded = true;
            }
        }
        #endregion

        /// <summary>
        /// Adds one record per eligible graphic for each of copyCount - 1 copies; for example, two
        /// eligible graphics with copyCount 4 give 6 records. Graphics with an empty UniqueId are
        /// skipped.
        /// </summary>
        private void AddOperationRecordCopyIds(IGraphic[] graphics, int copyCount)
        {
            for (int copyIndex = 0; copyIndex < copyCount - 1; copyIndex++)
            {
                foreach (var graphic in graphics)
                {
                    // The cast requires every selected graphic to also implement IGraphicModel.
                    var graphicModel = (IGraphicModel)graphic;
                    if (graphicModel.UniqueId == Guid.Empty)
                    {
                        continue;
                    }

                    // Switch-change, single selector, sliding and recipe display graphics always
                    // qualify. Every record stores the id, graphic type, name with id, display
                    // name and window id.
                    if (GraphicTypes.SwitchChange.Equals(graphicModel.GraphicType))
                    {
                        var switchChange = graphic as SwitchChangeInfo;
                        if (switchChange != null)
                        {
                            OperationRecordDAL.OperationRecordCopyIds.Add(new OperationRecordCopyInfo
                            {
                                ComponentId = switchChange.UniqueId.ToString(),
                                GraphicType = switchChange.GraphicType.ToString(),
                                Name = switchChange.ComponentNameWithId,
                                FullName = switchChange.DisplayName,
                                WindowId = switchChange.WindowId
                            });
                        }
                    }
                    else if (GraphicTypes.SingleSelector.Equals(graphicModel.GraphicType))
                    {
                        var singleSelector = graphic as SingleSelectorInfo;
                        if (singleSelector != null)
                        {
                            OperationRecordDAL.OperationRecordCopyIds.Add(new OperationRecordCopyInfo
                            {
                                ComponentId = singleSelector.UniqueId.ToString(),
                                GraphicType = singleSelector.GraphicType.ToString(),
                                Name = singleSelector.ComponentNameWithId,
                                FullName = singleSelector.DisplayName,
                                WindowId = singleSelector.WindowId
                            });
                        }
                    }
                    else if (GraphicTypes.Sliding.Equals(graphicModel.GraphicType))
                    {
                        var sliding = graphic as SlidingInfo;
                        if (sliding != null)
                        {
                            OperationRecordDAL.OperationRecordCopyIds.Add(new OperationRecordCopyInfo
                            {
                                ComponentId = sliding.UniqueId.ToString(),
                                GraphicType = sliding.GraphicType.ToString(),
                                Name = sliding.ComponentNameWithId,
                                FullName = sliding.DisplayName,
                                WindowId = sliding.WindowId
                            });
                        }
                    }
                    else if (GraphicTypes.RecipeDisplay.Equals(graphicModel.GraphicType))
                    {
                        var recipe = graphic as RecipeDisplayInfo;
                        if (recipe != null)
                        {
                            OperationRecordDAL.OperationRecordCopyIds.Add(new OperationRecordCopyInfo
                            {
                                ComponentId = recipe.UniqueId.ToString(),
                                GraphicType = recipe.GraphicType.ToString(),
                                Name = recipe.ComponentNameWithId,
                                FullName = recipe.DisplayName,
                                WindowId = recipe.WindowId
                            });
                        }
                    }
                    else if (GraphicTypes.Switch.Equals(graphicModel.GraphicType))
                    {
                        var switchInfo = graphic as SwitchInfo;
                        // A switch qualifies only when its settings exist and UseSwitch is on.
                        if (switchInfo != null && switchInfo.SwitchSettings != null && switchInfo.SwitchSettings.UseSwitch)
                        {
                            OperationRecordDAL.OperationRecordCopyIds.Add(new OperationRecordCopyInfo
                            {
                                ComponentId = switchInfo.UniqueId.ToString(),
                                GraphicType = switchInfo.GraphicType.ToString(),
                                Name = switchInfo.ComponentNameWithId,
                                FullName = switchInfo.DisplayName,
                                WindowId = switchInfo.WindowId
                            });
                        }
                    }
                    else if (GraphicTypes.NumericChar.Equals(graphicModel.GraphicType))
                    {
                        var numeric = graphic as NumericCharInfo;
                        // A numeric/char component qualifies only in character or numeric input
                        // mode.
                        if (numeric != null
                            && (numeric.NormalData.OperationAttrib == OperationAttrib.CharInput
                                || numeric.NormalData.OperationAttrib == OperationAttrib.NumericInput))
                        {
                            OperationRecordDAL.OperationRecordCopyIds.Add(new OperationRecordCopyInfo
                            {
                                ComponentId = numeric.UniqueId.ToString(),
                                GraphicType = numeric.GraphicType.ToString(),
                                Name = numeric.ComponentNameWithId,
                                FullName = numeric.DisplayName,
                                WindowId = numeric.WindowId
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The explicit interface members return the base class's design context and design
        /// surface.
        /// </summary>
        DesignContext IGraphicsViewContent.DesignContext
        {
            get
            {
                return base.DesignContext;
            }
        }

        DesignSurface IGraphicsViewContent.DesignSurface
        {
            get
            {
                return base.DesignSurface;
            }
        }
    }
}
