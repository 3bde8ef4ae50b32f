/*
 * Provides an abstract WPF designer view over a graphics model and implements the designer's
 * clipboard, multi-copy, control-setting, selection, delete, undo/redo, outline and double-click
 * commands through the design context's services. LoadInternal creates a GraphicsDesignerExtension
 * and feeds the base loader XAML built from GetXaml. During that load,
 * _RegisterDesignerContextAsService (added in CustomSettings) creates GraphicsDesignContext and
 * calls _designerExtension.RegisterServices, so the extension has to exist before base loading
 * starts. After the base load, the code initializes the designer and runs the queued _actions,
 * then sets up the context menu, zoom, undo/redo and outline, raises Loaded and sets IsLoaded.
 * Paste enforces a limit of four G-code editors and one web camera, counting pasted graphics
 * recursively through groups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Caliburn.Micro;
using ClipboardCommands;
using Csla.Core;
using DoubleClickNotifications;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.DAL;
using FenviDor.DBModel;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.GraphicsClipboard;
using FenviDor.GraphicsDesign.GraphicsClipboard.Addition;
using FenviDor.GraphicsDesigner.ControlSetting;
using FenviDor.GraphicsDesigner.GraphicsClipboard.Addition;
using FenviDor.GraphicsDesigner.MultiCopy;
using FenviDor.GraphicsDesigner.OutlineView;
using GraphicsClipboardCopy;
using GraphicsDesignerHost;
using GraphicsPaste;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Commands;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.AddIn;
using ICSharpCode.WpfDesign.Designer;
using ICSharpCode.WpfDesign.Designer.Xaml;
using ICSharpCode.WpfDesign.Designer.Services;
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
using FenviDor.GraphicsDesigner.Extensions.Zoom;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services;
using FenviDor.UndoRedo;
using FenviDor.Utility;
using Reversible;

namespace FenviDor.GraphicsDesigner {
    /// <summary>
    /// TModel must be a graphic container that reports property and child changes and can write
    /// itself to a stream; SaveInternal relies on that last ability to persist the file.
    /// </summary>
    public abstract class GraphicsViewContent<TModel>: WpfViewContent, IGraphicsViewContent, IToolServiceHost, IUndoRedo, IOutlineContentHost, ObraFenerDoubleClickCommands, IClipboardCommands
        where TModel : IGraphicContainer, INotifyPropertyChanged, IStreamSavable, INotifyChildChanged {
        protected abstract void SetTitleName();
        /// <summary>
        /// Paste passes the result straight to clipboard.GetGraphics, so implementations must
        /// return an instance.
        /// </summary>
        [NotNull]
        protected abstract GraphicsClipboardParameters GetGraphicsClipboardParameters();

        /// <summary>
        /// Created lazily by OutlineContent; while it is non-null, LoadInternal clears its root
        /// before reloading and rebuilds it afterwards.
        /// </summary>
        private Outline _outline;
        /// <summary>
        /// Created anew on each LoadInternal, used by the service-registration callback, and
        /// released in Dispose.
        /// </summary>
        private GraphicsDesignerExtension _designerExtension;
        /// <summary>
        /// Scratch counter for CountGCodeEditors; Paste resets it to zero before each count because
        /// the method only increments.
        /// </summary>
        private int _gCodeEditorCount;
        /// <summary>
        /// Scratch counter for CountWebCameras, reset by Paste in the same way.
        /// </summary>
        private int _webCameraCount;
        /// <summary>
        /// One session for the view's lifetime; SetupUndoRedoSession ties it to the designer's
        /// UndoService, and its HistoryChanged marks the file dirty.
        /// </summary>
        private readonly DesignerUndoRedoSession _sessionUndoRedo = new DesignerUndoRedoSession();

        public TModel Model { get; }
        /// <summary>
        /// Set only after Loaded has been raised, so Loaded handlers still read false here.
        /// </summary>
        public bool IsLoaded { get; private set; }

        /// <summary>
        /// A view of the model, shown for the opened file of the name; the model's property changes
        /// reach ModelPropertyChanged until Dispose.
        /// </summary>
        protected GraphicsViewContent([NotNull] TModel model, [NotNull] string fileName)
            : base(FileService.GetOrCreateOpenedFile(fileName, false)) {
            // The base constructor has already obtained the opened file by the time this check
            // runs.
            if (model == null) throw new ArgumentNullException(nameof(model));
            Model = model;
            // Unsubscribed in Dispose.
            Model.PropertyChanged += ModelPropertyChanged;
        }

        public event EventHandler Loaded;

        /// <summary>
        /// Stays null until the designer's service registration runs during the first load.
        /// </summary>
        [CanBeNull]
        #pragma warning disable CS0436 // 类型与导入的类型冲突
        public IGraphicsDesignContext GraphicsDesignContext { get; private set; }
        #pragma warning restore CS0436 // 类型与导入的类型冲突

        /// <summary>
        /// Yields null while no design context exists yet.
        /// </summary>
        public override object InitiallyFocusedControl => DesignContext?.Services.DesignPanel;

        protected virtual void ModelPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs) { }

        /// <summary>
        /// Any change to the undo history, including an undo or redo, marks the primary file as
        /// modified.
        /// </summary>
        private void HistoryChanged(object sender, EventArgs e) {
            PrimaryFile.MakeDirty();
        }

        protected override void LoadInternal(OpenedFile file, Stream stream) {
            // Built on every load with the current project, before the base load invokes the
            // registration callback that uses it.
            _designerExtension = new GraphicsDesignerExtension(Model, this, this, HmiServices.ProjectService.CurrentProject,
                Fs.DependencyResolver);
            // Empties the outline tree so it does not show nodes of the old root during reload;
            // SetupOutline refills it further down.
            if (_outline != null)
            {
                _outline.Root = null;
            }
            // The incoming stream is ignored and XAML generated from the model is loaded instead;
            // the using block disposes the memory stream once the base load is done.
            using (Stream aaa = CreateStreamForLoading()) 
                base.LoadInternal(file, aaa);

            PerfLog.StartPerfLog("override.LoadInternal33===>", 0);
            // Needs DesignContext and DesignSurface, which exist only after the base load.
            _designerExtension.InitializeDesigner(DesignContext, DesignSurface);
            PerfLog.EndPerfLog("override.LoadInternal33===>");

            // Every registered action runs on each load, in registration order, because the list
            // is never cleared.
            foreach (var action in _actions)
            {
                action(DesignContext);
            }
            // Subclass hook; it runs after the queued actions and before the menu, zoom, undo and
            // outline setup.
            DesignerLoaded(GraphicsDesignContext);
            InitContextMenu();
            SetupZoom();
            // Needs the UndoService and change-group recorder that the loaded design context
            // provides.
            SetupUndoRedoSession();
            if (_outline != null)
            {
                SetupOutline();
            }
            // Listeners are notified before IsLoaded flips to true.
            RaiseLoaded();
            IsLoaded = true;
        }

        private void RaiseLoaded() {
            Loaded?.Invoke(this, EventArgs.Empty);
        }

        protected override void SaveInternal(OpenedFile file, Stream stream) {
            // Writes the model itself, not the designer's XAML, to the output stream.
            Model.Save(stream);
            PrimaryFile.MakeDirty();
        }

        /// <summary>
        /// Registers this assembly and the design-surface assembly with the XAML type finder so
        /// their types resolve, and queues the context registration to run while services are set
        /// up.
        /// </summary>
        protected override void CustomSettings(XamlLoadSettings settings) {
            base.CustomSettings(settings);
            settings.TypeFinder.RegisterAssembly(typeof(GraphicsViewContent<TModel>).Assembly);
            settings.DesignerAssemblies.Add(typeof(GraphicsViewContent<TModel>).Assembly);
            settings.TypeFinder.RegisterAssembly(typeof(GraphicsDesignSurface).Assembly);
            settings.CustomServiceRegisterFunctions.Add(_RegisterDesignerContextAsService);
        }

        /// <summary>
        /// Callbacks queued by RegisterWhenDesignerLoaded and replayed by LoadInternal after each
        /// load.
        /// </summary>
        private readonly IList<Action<DesignContext>> _actions = new List<Action<DesignContext>>();

        /// <summary>
        /// Wraps the fresh DesignContext and registers the wrapper as a service under its concrete
        /// type, so later lookups of that type find it. DesignerLoading then sees the context
        /// before the extension adds its services.
        /// </summary>
        private void _RegisterDesignerContextAsService(DesignContext a)
        {
            GraphicsDesignContext = new GraphicsDesignHost.GraphicsDesignContext(a, DesignSurface);
            a.Services.AddService(typeof(GraphicsDesignHost.GraphicsDesignContext), GraphicsDesignContext);

            DesignerLoading(GraphicsDesignContext);

            _designerExtension.RegisterServices(a);
        }

        protected virtual void DesignerLoading(IGraphicsDesignContext designContext) { }
        protected virtual void DesignerLoaded(IGraphicsDesignContext designContext) { }

        /// <summary>
        /// An action added after a load first runs at the next load.
        /// </summary>
        public void RegisterWhenDesignerLoaded(Action<DesignContext> action)
        {
            _actions.Add(action);
        }


        /// <summary>
        /// Writes the XAML text into a MemoryStream. The writer is left undisposed because
        /// disposing it would also close the stream the caller still reads.
        /// </summary>
        private Stream CreateStreamForLoading() {
            var xElem = GetXaml();
            var stream = new MemoryStream();
            var streamWriter = new StreamWriter(stream);
            streamWriter.Write(xElem.ToString());
            streamWriter.Flush();
            return stream;
        }

        /// <summary>
        /// Detaches the model handler and releases the designer before base disposal, and detaches
        /// the undo history handler last.
        /// </summary>
        public override void Dispose() {
            var designContext = Model ;
            if (designContext != null) designContext.PropertyChanged -= ModelPropertyChanged;
            _designerExtension.ReleaseDesigner();
            base.Dispose();
            _sessionUndoRedo.HistoryChanged -= HistoryChanged;
        }

        protected virtual void InitContextMenu()
        {
            
        }

        private void SetupUndoRedoSession()
        {
            _sessionUndoRedo.HistoryChanged += HistoryChanged;
            _sessionUndoRedo.Init(DesignContext.Services.GetService<UndoService>(),
                DesignContext.Services.ChangeGroupRecorder());
        }

        /// <summary>
        /// Binds the zoom two-way to the shared ZoomSettingInfo.Instance, so every view bound this
        /// way shows and changes one common zoom level.
        /// </summary>
        private void SetupZoom()
        {
            var current = new Binding(ZoomSettingInfo.CurrentZoomProperty.Name)
            {
                Source = ZoomSettingInfo.Instance,
                Mode = BindingMode.TwoWay,
            };
            // The cast throws if the surface's zoom control is not a ZoomScrollViewer.
            var zoomControl = (ZoomScrollViewer)DesignSurface.ZoomControl;
            zoomControl.SetBinding(ZoomScrollViewer.CurrentZoomProperty, current);
            // With a range of 0.5 to 2 and a step of 0.25, the zoom moves through seven levels:
            // 0.5, 0.75, 1, 1.25, 1.5, 1.75 and 2.
            zoomControl.MinimumZoom = 0.5;
            zoomControl.MaximumZoom = 2;
            zoomControl.AlwaysShowZoomButtons = false;
            zoomControl.ZoomByStep = true;
            zoomControl.ZoomStep = 0.25;
        }

        /// <summary>
        /// Subclass hook, reached only through the explicit NotifyDesignerDoubleClicked
        /// implementation below.
        /// </summary>
        protected virtual void OnDesignerDoubleClicked()
        {
            
        }
        #region IGraphicsViewContent member

        IGraphicContainer IGraphicsViewContent.Model => Model;

        DesignContext IGraphicsViewContent.DesignContext => DesignContext;

        DesignSurface IGraphicsViewContent.DesignSurface => DesignSurface;

        #endregion

        #region IClipboardCommands member

        public bool CanCut() {
            return DesignContext.Services.Designer().CanCut();
        }

        /// <summary>
        /// Delete removes only unlocked items, so locked items in the selection are copied but stay
        /// on the surface.
        /// </summary>
        public void Cut() {
            Copy();
            Delete();
        }

        public bool CanCopy() {
            return DesignContext.Services.Designer().CanCopy();
        }

        public void Copy() {
            // Attaches the extra data from GetCurOrCopyAdditionalDatas to the copied graphics.
            GraphicsCopyCommand.Copy(GetCurOrCopyAdditionalDatas());
        }

        /// <summary>
        /// The default supplies the source file name, which IsPasteToSameDesigner reads back on
        /// paste; overrides can yield further entries.
        /// </summary>
        protected virtual IEnumerable<AdditionalData> GetCurOrCopyAdditionalDatas()
        {
            yield return new AdditionalData(typeof (DesignerAddition), new DesignerAddition()
            {
                FileName = (string)PrimaryFileName,
            }); 
        }

        /// <summary>
        /// Duplicates the selected graphics in a grid chosen in a dialog, sized against the root's
        /// effective size and the maximum screen size.
        /// </summary>
        public void MultiCopy() {
            var gp = DesignContext.Services.GetGraphicsProvider();
            // The root item is excluded so only placed components are copied.
            var selectedItems = DesignContext.Services.Selection.SelectedItems.ExceptRootItem().ToArray();
            // Items without a graphic are dropped by OfType, and the rest are ordered by ZIndex so
            // copies keep their stacking order.
            IGraphic[] selectedGs = selectedItems.Select(gp.GetGraphic).OfType<IGraphic>().OrderBy(x => x.ZIndex).ToArray();
            Rect boundingBox;
            try {
                // A failure to measure the selection aborts with a logged error and a message
                // instead of opening the dialog.
                boundingBox = BoundsHelpers.BoundsCalculator.GetBoundingBox(selectedItems);
            }
            catch (Exception exception) {
                Fs.LoggingService.Error(exception);
                Fs.MessageService.ShowError(Fs.StringParser.Parse("${res:Designer_MultiCopyError}"));
                return;
            }

            MultiCopyViewModel vm = new MultiCopyViewModel(selectedGs,
                new Size(DesignItemExtension.GetEffectiveWidth(DesignContext.RootItem),
                    DesignItemExtension.GetEffectiveHeight(DesignContext.RootItem)),
                new Size(HMIConstants.MaxScreenWidthInPixel,
                    HMIConstants.MaxScreenHeightInPixel),
                boundingBox);
            // With no model, the dialog is not shown at all.
            if (vm.Model == null) {
                return;
            }
            bool? res = IoC.Get<IWindowManager>().ShowDialog(vm);
            if (res == true) {
                // Reloads the record component map and clears the shared copy-id list before new
                // entries are recorded for this multi-copy.
                PasteGraphicsCommand.RecordComponentMap = OperationRecordDAL.GetAllOperationRecordComponentData();
                OperationRecordDAL.OperationRecordCopyIds.Clear();
                // The copy count is columns times rows; for example 3 by 2 gives 6, and
                // RecordOperationCopies then makes five passes over the graphics.
                RecordOperationCopies(selectedGs, vm.Model.XCopyNum * vm.Model.YCopyNum);
                MultiCopyHelper.CopyGraphics(selectedItems, vm.Model, selectedGs);
            }
        }

        public bool CanMultiCopy() {
            return DesignContext.Services.Designer().CanMultiCopy();
        }

        /// <summary>
        /// Opens the control-settings dialog for the selected components, and only if every
        /// selected graphic is of a supported type.
        /// </summary>
        public void ControlSetting() {

            var gp = DesignContext.Services.GetGraphicsProvider();
            var selectedItems = DesignContext.Services.Selection.SelectedItems.ExceptRootItem().ToArray();
            var infs = selectedItems.Select(gp.GetGraphic).OfType<IGraphic>().OrderBy(x => x.ZIndex).ToArray();

            try {
                // The bounding box is computed only to check the selection; a failure stops with
                // the same error message that MultiCopy uses.
                BoundsHelpers.BoundsCalculator.GetBoundingBox(selectedItems);
            } catch (Exception exception) {
                Fs.LoggingService.Error(exception);
                Fs.MessageService.ShowError(Fs.StringParser.Parse("${res:Designer_MultiCopyError}"));
                return;
            }

            List<IGraphic> ControlSettingItems = new List<IGraphic>();
            var displayModel = new ControlDisplayModel();
            for (int i = 0; i < infs.Length; i++)
            {
                var graphic = infs[i];
                var numericChar = graphic as NumericCharInfo;
                if (numericChar != null)
                {
                    // Numeric characters qualify only with an operation-record or record-preset
                    // attribute; others are skipped without a message.
                    if (numericChar.NormalData.OperationAttrib == OperationAttrib.OperationRecord
                        || numericChar.NormalData.OperationAttrib == OperationAttrib.RecordPresetValues)
                    {
                        // The flag is flipped and then restored, so its final value is the one it
                        // started with.
                        bool useKeyboard = numericChar.ControlSettingsData.UseKeyboard;
                        numericChar.ControlSettingsData.UseKeyboard = !numericChar.ControlSettingsData.UseKeyboard;
                        numericChar.ControlSettingsData.UseKeyboard = useKeyboard;
                        ControlSettingItems.Add(graphic);
                    }
                    continue;
                }
                if (graphic is SliderInfo)
                {
                    ControlSettingItems.Add(graphic);
                    continue;
                }
                if (graphic is SlidingInfo)
                {
                    ControlSettingItems.Add(graphic);
                    continue;
                }
                if (graphic is SingleSelectorInfo)
                {
                    ControlSettingItems.Add(graphic);
                    continue;

                }
                if (graphic is SwitchChangeInfo)
                {
                    ControlSettingItems.Add(graphic);
                    continue;

                }
                if (graphic is SwitchInfo)
                {
                    ControlSettingItems.Add(graphic);
                    continue;

                }
                if (graphic is WindowSelectorInfo)
                {
                    ControlSettingItems.Add(graphic);
                    continue;

                }
                if (graphic is TableInfo)
                {
                    ControlSettingItems.Add(graphic);
                    continue;

                }
                if (graphic is MediaPlayerInfo)
                {
                    ControlSettingItems.Add(graphic);
                    continue;
                }
                // A recipe display collapses six options in the single shared displayModel. One
                // recipe display in a mixed selection therefore hides those options for the whole
                // dialog.
                if (graphic is RecipeDisplayInfo)
                {
                    ControlSettingItems.Add(graphic);
                    displayModel.CondEnable = Visibility.Collapsed.ToString();
                    displayModel.Sound = Visibility.Collapsed.ToString();
                    displayModel.KeyBoard = Visibility.Collapsed.ToString();
                    displayModel.SecurityPress = Visibility.Collapsed.ToString();
                    displayModel.Notific = Visibility.Collapsed.ToString();
                    displayModel.KeyboardFocus = Visibility.Collapsed.ToString();
                    continue;
                }
                // The first graphic of an unsupported type cancels the whole command, even if
                // earlier ones qualified.
                Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.Please.Select.Component.Information.With.Control.Settings}"));
                return;
            }
            // Reached when the only selected graphics were numeric characters without a recording
            // attribute, or when nothing was selected.
            if (ControlSettingItems.Count == 0)
            {
                Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.Please.Select.Component.Information.With.Control.Settings}"));
                return;
            }

            var tt = new ControlSettingViewModel(ControlSettingItems, displayModel);
            if (tt.Model == null)
            {
                Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.Please.Select.No.Data.Yet}"));
                return;
            }
            bool? res = IoC.Get<IWindowManager>().ShowDialog(tt);
            if (res == true)
            {
                // Confirming the dialog saves every file opened in this view.
                foreach (var openedFile in Files)
                {
                    SaveFile.Save(openedFile);
                }
            }
        }

        public bool CanControlSetting() {
            // Uses the same designer condition as multi-copy.
            return DesignContext.Services.Designer().CanMultiCopy();
        }

        public virtual bool CanPaste() {
            return DesignContext.Services.Designer().CanPaste();
        }

        public void Paste() {
           
                // Checks in order: version match, readable graphics, G-code editor limit, camera
                // limit; only then does it paste under a wait dialog.
                IGraphicsClipboard clipboard = DesignContext.Services.GetGraphicsClipboard();
                var project = clipboard.GetAdditionlData<IProjectAddition>();
                // Clipboard content carrying project data from a different software version is
                // rejected before any graphics are read.
                if (project != null && project.SoftwareVersion != Fs.ProductInformation.FullVersion) {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:MismatchProjectVersionMessage}"));
                    return;
                }

                IList<IGraphic> graphics;
                try {
                    graphics = clipboard.GetGraphics(GetGraphicsClipboardParameters()).ToList();
                }
                catch (GraphicsClipboardException) {
                    Fs.MessageService.ShowError(Fs.StringParser.Parse("${res:Designer_PasteFailed}"));
                    return;
                }

                // Existing graphics are counted in the active design context's provider, while
                // pasting targets this view's DesignContext.
                var gp = ActiveGraphicsViewHelper.GetActiveDesignContext().Services.GetGraphicsProvider();

                int gCodeEditorNum = 0;
                foreach (var graphic in gp.Graphics) {
                    if (graphic is GCodeEditorInfo) {
                        gCodeEditorNum++;
                    }
                }
                _gCodeEditorCount = 0;
                CountGCodeEditors(graphics);
                // At most four G-code editors are allowed; for example 3 existing plus 2 pasted
                // gives 5 and is refused. A paste with no editors skips the check.
                if (_gCodeEditorCount != 0 && gCodeEditorNum + _gCodeEditorCount > 4) {
                    Fs.MessageService.ShowWarning(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.GCodeEditor.Count.Limit}"));
                    return;
                }

                int cameraNum = 0;
                var it = gp.Graphics.GetEnumerator();
                while (it.MoveNext()) {
                    if (it.Current is WebCameraInfo) {
                        cameraNum++;
                    }
                }
                it.Dispose();
                _webCameraCount = 0;
                CountWebCameras(graphics);
                // At most one camera is allowed; one existing plus one pasted gives 2 and is
                // refused.
                if (_webCameraCount != 0 && cameraNum + _webCameraCount > 1) {
                    Fs.MessageService.ShowWarning(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Camera.Attention.The.maximum.number.of.camera.components.used.in.the.current.window.is}"));
                    return;
                }

                bool inCanel = false;
                IProgressMonitor monitor = Fs.AsynchronousWaitDialog.ShowWaitDialog(Fs.StringParser.Parse("${res:Designer_PasteDialogCaption}"), false, false);
                try
                {
                    // Progress is set to NaN before pasting, so no fraction is reported.
                    monitor.Progress = double.NaN;
                    if (IsPasteToSameDesigner(clipboard))
                    {
                        // A paste into the file it was copied from is shifted by 5 units right and
                        // down, so the copies do not sit exactly on the originals.
                        BoundsHelpers.BoundsCalculator.MoveBy(graphics, new Vector(5, 5));
                    }
                    PasteGraphicsCommand.Paste2(DesignContext, graphics, false, monitor);

                }
                catch (GraphicsClipboardException)
                {
                    // Only clipboard exceptions are turned into the failure message; other
                    // exceptions propagate after the finally block disposes the wait dialog.
                    inCanel = true;
                }finally
                {
                    monitor?.Dispose();
                }

                if (inCanel)
                {
                    Fs.MessageService.ShowError(Fs.StringParser.Parse("${res:Designer_PasteFailed}"));
                    return;
                }
        }

        /// <summary>
        /// Counts editors at any depth by recursing into groups; an editor itself is not descended
        /// into.
        /// </summary>
        private void CountGCodeEditors(IEnumerable<IGraphic> graphics) {
            foreach (var graphic in graphics) {
                if (graphic is GCodeEditorInfo) {
                    _gCodeEditorCount++;
                    continue;
                }
                var group = graphic as GroupGraphicInfo;
                if (group != null) {
                    CountGCodeEditors(group.Graphicses);
                }
            }
        }

        /// <summary>
        /// Same recursive walk as CountGCodeEditors, for cameras.
        /// </summary>
        private void CountWebCameras(IEnumerable<IGraphic> graphics) {
            foreach (var graphic in graphics) {
                if (graphic is WebCameraInfo) {
                    _webCameraCount++;
                    continue;
                }
                var group = graphic as GroupGraphicInfo;
                if (group != null) {
                    CountWebCameras(group.Graphicses);
                }
            }
        }

        public bool CanDelete() {
            return DesignContext.Services.Designer().CanDelete();
        }

        public void Delete() {
            try {
                // If any unlocked selected item has no parent, which the root has, nothing is
                // deleted at all.
                foreach (var item in DesignContext.Services.Selection.SelectedItems.OnlyUnLockedItems().ToList()) {
                    if (item != null && item.Parent == null) {
                        return;
                    }
                }
                // The selection is queried again here, and any exception from the removal is
                // swallowed by the empty catch.
                ElementOperations.DesignItemDeleter.RemoveGraphics(DesignContext.Services.Selection.SelectedItems.OnlyUnLockedItems().ToList());
            }
            catch {
            }
        }

        /// <summary>
        /// Ignores the selection and maps every top-level model graphic to its design item for
        /// removal.
        /// </summary>
        public void DeleteAll() {
            ElementOperations.DesignItemDeleter.RemoveGraphics(
                Model.Graphicses.Select(GetDesignItem).ToList());
        }

        private DesignItem GetDesignItem(IGraphic graphic) {
            return DesignContext.Services.GetGraphicsProvider().GetDesignItem(graphic);
        }

        public bool CanSelectAll() {
            return true;
        }

        public void SelectAll() {
            // Only items whose view is Visible are selected; collapsed or hidden components are
            // left out.
            var selectedComponents = ICSharpCode.WpfDesign.Designer.DesignSurface.Descendants(DesignContext.RootItem).Where(t=>t.View.Visibility == Visibility.Visible).ToList();  //只选择显示的内容
            // The selection tracker is told about the items before they become the selection.
            DesignContext.Services.SelectionTracker().Track(selectedComponents);
            DesignContext.Services.Selection.SetSelectedComponents(selectedComponents);
        }

        public bool CanUnSelectAll() {
            return true;
        }

        public void UnSelectAll() {
            // Passing null clears the selection.
            DesignContext.Services.Selection.SetSelectedComponents(null);
        }
        #endregion

        #region IUndoRedo member

        public IToolService ToolService => DesignContext.Services.Tool;

        public UndoRedoSession UndoRedoSession => _sessionUndoRedo;

        #endregion

        #region ObraFenerDoubleClickCommands

        void ObraFenerDoubleClickCommands.NotifyDesignerDoubleClicked()
        {
            OnDesignerDoubleClicked();
        }

        #endregion

        #region IOutlineContentHost interface

        /// <summary>
        /// Created on first access; if the designer has not loaded yet, the root stays empty until
        /// LoadInternal calls SetupOutline.
        /// </summary>
        public object OutlineContent {
            get {
                if (_outline == null) {
                    _outline = new Outline();
                    SetupOutline();
                }
                return _outline;
            }
        }

        private void SetupOutline() {

            // Skips building the tree while the surface, context or root item is still missing.
            if (DesignSurface != null && DesignSurface.DesignContext != null && DesignSurface.DesignContext.RootItem != null)
            {
                _outline.Root = OutlineNode.Create(DesignSurface.DesignContext.RootItem);
                _outline.Root.IsExpanded = true;
            }
        }

        #endregion
        
        #region paste and copy

        /// <summary>
        /// Adds one copy record per eligible graphic for each extra copy. Every pass repeats the
        /// original's ids, so 2 eligible graphics with copyNum 4 give 6 entries, and a copyNum of 0
        /// or 1 adds none.
        /// </summary>
        private void RecordOperationCopies(IGraphic[] graphics, int copyNum) {
            for (int i = 0; i < copyNum - 1; i++)
            {
                IGraphic[] selectedGs = graphics;
                for (var cIdx = 0; cIdx < selectedGs.Length; cIdx++) {
                    var item = selectedGs[cIdx];
                    // Graphics without an id are skipped.
                    if (item.UniqueId == Guid.Empty) {
                        continue;
                    }
                    // Each branch requires both the declared graphic type and the runtime class to
                    // match before recording.
                    if (GraphicTypes.SwitchChange.Equals(item.GraphicType) && item is SwitchChangeInfo i22) {
                        OperationRecordCopyInfo switchChangeCopyInfo =
                            new OperationRecordCopyInfo();
                        switchChangeCopyInfo.Name = i22.ComponentNameWithId;
                        switchChangeCopyInfo.FullName = i22.DisplayName;
                        switchChangeCopyInfo.GraphicType = i22.GraphicType.ToString();
                        switchChangeCopyInfo.WindowId = i22.WindowId;
                        switchChangeCopyInfo.ComponentId = i22.UniqueId.ToString();
                        OperationRecordDAL.OperationRecordCopyIds.Add(switchChangeCopyInfo);

                    }
                    else if (GraphicTypes.SingleSelector.Equals(item.GraphicType) && item is SingleSelectorInfo i2) {
                        OperationRecordCopyInfo singleSelectorCopyInfo =
                            new OperationRecordCopyInfo();
                        singleSelectorCopyInfo.Name = i2.ComponentNameWithId;
                        singleSelectorCopyInfo.FullName = i2.DisplayName;
                        singleSelectorCopyInfo.GraphicType = i2.GraphicType.ToString();
                        singleSelectorCopyInfo.WindowId = i2.WindowId;
                        singleSelectorCopyInfo.ComponentId = i2.UniqueId.ToString();
                        OperationRecordDAL.OperationRecordCopyIds.Add(singleSelectorCopyInfo);
                    }
                    else if (GraphicTypes.Sliding.Equals(item.GraphicType) && item is SlidingInfo i3) {
                        OperationRecordCopyInfo slidingCopyInfo =
                            new OperationRecordCopyInfo();
                        slidingCopyInfo.Name = i3.ComponentNameWithId;
                        slidingCopyInfo.FullName = i3.DisplayName;
                        slidingCopyInfo.GraphicType = i3.GraphicType.ToString();
                        slidingCopyInfo.WindowId = i3.WindowId;
                        slidingCopyInfo.ComponentId = i3.UniqueId.ToString();
                        OperationRecordDAL.OperationRecordCopyIds.Add(slidingCopyInfo);
                    }
                    else if (GraphicTypes.RecipeDisplay.Equals(item.GraphicType) && item is RecipeDisplayInfo i4) {
                        OperationRecordCopyInfo recipeCopyInfo = new OperationRecordCopyInfo();
                        recipeCopyInfo.Name = i4.ComponentNameWithId;
                        recipeCopyInfo.FullName = i4.DisplayName;
                        recipeCopyInfo.GraphicType = i4.GraphicType.ToString();
                        recipeCopyInfo.WindowId = i4.WindowId;
                        recipeCopyInfo.ComponentId = i4.UniqueId.ToString();
                        OperationRecordDAL.OperationRecordCopyIds.Add(recipeCopyInfo);
                    }
                    else if (GraphicTypes.Switch.Equals(item.GraphicType) && item is SwitchInfo i5) {
                        // Switches are recorded only when their settings exist and enable the
                        // switch.
                        if (i5.SwitchSettings != null && i5.SwitchSettings.UseSwitch) {
                            OperationRecordCopyInfo switchCopyInfo = new OperationRecordCopyInfo();
                            switchCopyInfo.Name = i5.ComponentNameWithId;
                            switchCopyInfo.FullName = i5.DisplayName;
                            switchCopyInfo.GraphicType = i5.GraphicType.ToString();
                            switchCopyInfo.WindowId = i5.WindowId;
                            switchCopyInfo.ComponentId = i5.UniqueId.ToString();
                            OperationRecordDAL.OperationRecordCopyIds.Add(switchCopyInfo);
                        }
                    }
                    else if (GraphicTypes.NumericChar.Equals(item.GraphicType) && item is NumericCharInfo i6) {

                        // Numeric characters are recorded only with the operation-record or
                        // record-preset attribute, the same rule ControlSetting applies.
                        if (i6.NormalData.OperationAttrib == OperationAttrib.OperationRecord
                            || i6.NormalData.OperationAttrib == OperationAttrib.RecordPresetValues) {

                            OperationRecordCopyInfo numericCharCopyInfo = new OperationRecordCopyInfo();
                            numericCharCopyInfo.Name = i6.ComponentNameWithId;
                            numericCharCopyInfo.FullName = i6.DisplayName;
                            numericCharCopyInfo.GraphicType = i6.GraphicType.ToString();
                            numericCharCopyInfo.WindowId = i6.WindowId;
                            numericCharCopyInfo.ComponentId = i6.UniqueId.ToString();
                            OperationRecordDAL.OperationRecordCopyIds.Add(numericCharCopyInfo);

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns false when the clipboard has no designer data or the data has no file name.
        /// Otherwise it compares the normalized path of the stored name with this view's primary
        /// file name.
        /// </summary>
        protected virtual bool IsPasteToSameDesigner(IGraphicsClipboard clipboard) {
            var designer = clipboard.GetAdditionlData<DesignerAddition>();
            if (designer == null) return false;
            if (designer.FileName.IsNullOrEmpty()) return false;
            return (string)(PathName)new FileName(designer.FileName) == this.PrimaryFile.FileName;
        }

        #endregion
    }
}
