/*
 * A document view for editing one HMI window in the graphics designer. Loading enables the
 * window's reference against the project before the base designer load, then attaches an
 * auto-recover service. Once the designer has loaded, the window background template is bound to a
 * WindowViewModel, and a command is wired that opens the window pointed to by the selected
 * component. Dispose tears these down in a fixed order and deletes all components. Locate follows
 * a queue of location frames to select a component or show window settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Caliburn.Micro;
using ContinuousLinq.WeakEvents;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Basic;
using FenviDor.Components;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.GraphicsClipboard;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Commands;
using FenviDor.GraphicsDesigner.Conditions;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.GraphicsDesigner.Services;
using FenviDor.HMI.Designer;
using FenviDor.HMI.Window.AutoRecover;
using FenviDor.HMI.Window.Commands;
using FenviDor.HMI.Window.Designer;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Project;
using FenviDor.Services;
using FenviDor.UndoRedo;
using FenviDor.Utility;
using ICSharpCode.Core.Presentation;
using ICSharpCode.SharpDevelop;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Xaml;
using FenviDor.HMI.Window;
using FsDataException = Torvoto.FsDataException;

namespace FenviDor.HMI.Window
{
	public class HMIWindowViewContent:DesignerViewContent<HMIWindowInfo>, IHandle<ActiveContentChangedEventArg>{
		readonly IHmiProject _project;
		WindowViewModel _windowViewModel;
		WindowAutoRecoverService _windowAutoRecoverService;
		private IEventAggregator eventAggregator;

		#region ctors
		
		/// <summary>
		/// Subscribes to the event aggregator at once, so active-content messages reach Handle from
		/// construction on; project must not be null.
		/// </summary>
		public HMIWindowViewContent(HMIWindowInfo window, [NotNull] IHmiProject project)
			:base(window,(string)window.ConfigFileName)
		{
			if (project == null) throw new ArgumentNullException("project");
			_project = project;
			eventAggregator = IoC.Get<IEventAggregator>();
			eventAggregator.Subscribe(this);
		}
	
		#endregion

        protected override void LoadInternal(OpenedFile file, Stream stream)
        {
            //此处如果引用直接引发异常，而不提示相应的“加载出错的窗体”。
            //不能创建实例，会让资源管理器定位窗口时直接让Sharpdevelop崩溃。
            if (Model.IsReferenced)
					throw new InvalidOperationException("The window with id of " + Model.UniqueId + " is already referenced.");
			
			// Any load failure is passed on to the caller.
			using (new HmiWindowDiagnostic("Window Loaded."))
			{
				try
				{
					using (new HmiWindowDiagnostic("Window Reference enabled."))
					{
						// PerfLog brackets only the EnableReference call, so its time is recorded
						// apart from the rest of the load.
						PerfLog.StartPerfLog("EnableReference===>",0);
						Model.EnableReference(_project);
						PerfLog.EndPerfLog("EnableReference===>");
					}
					//这个会刷新PropertyGrid。并且要求Refrence必须已经Enable
					base.LoadInternal(file, stream);

					// Auto-recover is attached only after the base load has succeeded.
					_windowAutoRecoverService = new WindowAutoRecoverService(this, _project.Services.AutoRecoverService, Fs.LoggingService);
					_windowAutoRecoverService.Attach();

					Fs.LoggingService.Info("Loaded components count:" + Model.Graphicses.Count);
				}
				catch (Exception exception)
				{
					// A missing-DLL error is rethrown at once and leaves the reference enabled.
					// Any other failure disables the reference first, so that a later load is not
					// refused by the IsReferenced check above.
					if (exception is FsDataException.FsDllNotFoundException)
						throw exception;
					if (Model.IsReferenced)
						Model.DisableReference();
					throw;
				}	
			}
		}

        protected override void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.ModelPropertyChanged(sender, e);
			// An empty property name means all properties changed, so the title is refreshed then
			// as well as when IdWithType changes.
			if (e.PropertyName == HMIWindowInfo.IdWithTypeProperty.Name || e.PropertyName == "")
				SetTitleName();
		}

		protected override void SetTitleName()
		{
			TitleName = Model.FullName;
		}

		protected override void OnDesignerDoubleClicked()
		{
			HMIWindowService.HMIWindowInfoEdit(Model);
		}

		public override bool CanPaste()
		{
			// Paste is possible only when a designer is loaded and its clipboard is a vector
			// clipboard that holds graphics.
			if (DesignContext == null) return false;
			var clip = DesignContext.Services.GetGraphicsClipboard() as IVectorGraphicsClipboard;
			return clip != null && clip.HasGraphics;
		}

		protected override GraphicsClipboardParameters GetGraphicsClipboardParameters()
		{
			// Pasted graphics get the window's width and height, and the Window designer type, as
			// their context.
			return new GraphicsClipboardParameters(Model.Position.Width,Model.Position.Height,DesignerType.Window);
		}

		protected override void InitContextMenu()
		{
			base.InitContextMenu();
			// Each context-menu request on the surface shows the window designer menu from its
			// add-in tree path, placed at the element that was clicked.
			DesignSurface.ContextMenuOpening += (sender, e) =>
			{
				MenuService.ShowContextMenu(e.OriginalSource as UIElement, DesignSurface, "/AddIns/WindowDesigner/ContextMenu");
			};
		}

		protected override void CustomSettings(XamlLoadSettings settings)
		{
			base.CustomSettings(settings);
			// Adds this assembly to the designer assemblies used when the XAML is loaded.
			settings.DesignerAssemblies.Add(typeof(HMIWindowViewContent).Assembly);
		}

		protected override void DesignerLoading(IGraphicsDesignContext designContext)
		{
			base.DesignerLoading(designContext);
			// Registers a window-specific property-setting handler and a WindowModel wrapper in
			// the design context, keyed by type, so they can be looked up through its services.
			designContext.Services.AddService(typeof(IHandleSetProperties), new WindowHandleSetProperties(Model));
			designContext.Services.AddService(typeof(WindowModel), new WindowModel(Model));
		}

		protected override void DesignerLoaded(IGraphicsDesignContext designContext)
		{
			base.DesignerLoaded(designContext);

			// The background binding and the command binding are set up only once the base
			// designer load is done, since both work on the design surface.
			BindWindow();

			designContext.DesignSurface.CommandBindings.Add(new CommandBinding(WindowCommands.SwitchToTargetWindow,
				SwitchToTargetWindow, CanSwitchToTargetWindow));
		}

		private void CanSwitchToTargetWindow(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanSwitchToTargetWindow();
			e.Handled = true;
			// Besides answering CanExecute, each query stores its result in
			// SwitchToTargetWindowEvaluator.
			SwitchToTargetWindowEvaluator.setIsSwirchToTarget(e.CanExecute);
		}

		private void SwitchToTargetWindow(object sender, ExecutedRoutedEventArgs e)
		{
			// Opens the first window id of the selected component. This relies on
			// CanSwitchToTargetWindow having found at least one id; with none, First throws.
			HMIWindowService.OpenHMIWindowById(GetWindows(GetSelectedComponent()).First(), false);
			e.Handled = true;
		}

		private bool CanSwitchToTargetWindow()
		{
			if (DesignContext == null) return false;

			var component = GetSelectedComponent();

			return component != null && HasWindows(component);
		}

		/// <summary>
		/// A group selection takes priority over the primary selection. Either one is mapped to its
		/// graphic object, and null is returned when nothing is selected.
		/// </summary>
		private object GetSelectedComponent()
		{
			var gs = DesignContext.Services.GetRequiredService<IGraphicsProvider>();
			var selecteditem = DesignContext.Services.GetRequiredService<IGroupSelectionService>().SelectedItem;
			if (selecteditem != null)
				return gs.GetGraphic(selecteditem);
			var primaryItem = DesignContext.Services.Selection.PrimarySelection;
			if (primaryItem != null)
			{
				return gs.GetGraphic(primaryItem);
			}
			return null;
		}

		private static bool HasWindows(object graphics)
		{
			return GetWindows(graphics).Any();
		}

		private static IEnumerable<Guid> GetWindows(object graphics)
		{
			// Only graphics that implement IContainWindows can point to windows; anything else,
			// including null, yields an empty sequence.
			var containWindows = graphics as IContainWindows;
			if (containWindows == null) return Enumerable.Empty<Guid>();
			return containWindows.GetWindowsIds();
		}

		private void BindWindow()
		{
			// Takes the current project from FsProjectService, not the _project field.
			var project = FsProjectService.CurrentProject;
			_windowViewModel = new WindowViewModel(Model,project,HmiServices.WindowDesignerOptions);
			// The background template comes from the surface resources, gets the view model as
			// DataContext and is placed in the background layer.
			var windowtemplate = DesignSurface.FindResource(WindowResources.WindowBackgroundKey)as FrameworkElement;
			windowtemplate.DataContext = _windowViewModel;
		
			DesignSurface.BackgroundLayer.Content = windowtemplate;
		}

		public override void Dispose()
		{
		    // The order matters. The base designer is disposed first, then the view model and
		    // auto-recover service, then DeleteAll removes the components, and last the undo
		    // history and collected weak-event entries are cleared. Any exception is caught and
		    // discarded, so Dispose does not throw.
		    try
		    {
		        using (new HmiWindowDiagnostic("Window UnLoaded."))
		        {
		            using (new HmiWindowDiagnostic("Designer Disposed."))
		            {
		                base.Dispose();
		            }
		            using (new HmiWindowDiagnostic("Window Reference disabled.")) { }

		            _windowViewModel?.Dispose();
		            _windowAutoRecoverService?.Dettach();

		            DeleteAll(); //这句会自动发出ComponentDeleted事件，十分重要 首先要删掉其他的东西，尤其是对Reference的引用，否则再也无法发生对Reference Disabled的事件了
		            UndoRedoSession?.ClearEdits();
					WeakPropertyChangedEventManager.RemoveCollectedEntries();
				}
            }
		    catch
		    {
                //safe
		    }
		}

        /// <summary>
        /// Reads frames from locatingContext in order. An identity frame chooses between a
        /// component and the window settings; for a component, a ComponentLocationFrame with its id
        /// follows. With no frames left, it finishes at once, and an unknown frame throws
        /// NotRecognizedLocationFrameException.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback, LocatingOption option = LocatingOption.None)
        {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");
            if (errorCallback == null) throw new ArgumentNullException("errorCallback");

            if (!locatingContext.HasFrame)
                return TaskExtensions.FromResult();

            var frame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (frame == WindowLocationTable.Graphics)
            {
                var componentId = locatingContext.Dequeue<ComponentLocationFrame>().ComponentId;
                var targetComponent = Model.Find(componentId);
                // A component id that is not in the model throws instead of completing the task.
                if (targetComponent == null)
                    throw new InvalidOperationException(string.Format("can not find the component:{0}.", componentId));

                // The component is selected even under NoSelection, which only stops the step down
                // into its settings.
                DesignContext.Services.GetGraphicsSelectionService().SelectGraphics(targetComponent, false, true);
                if (option == LocatingOption.NoSelection)
                    return TaskExtensions.FromResult();

                var designItem = DesignContext.Services.GetGraphicsProvider().GetDesignItem(targetComponent);
                // The remaining frames are passed on so the component's own settings can be
                // located.
                return SettingOperation.Locate(targetComponent, locatingContext, token, errorCallback, designItem);
            }

            if (frame == WindowLocationTable.Properites)
            {
                if (option == LocatingOption.NoSelection)
                    return TaskExtensions.FromResult();
                return HMIWindowService.LocateSettings(Model,locatingContext, token, errorCallback);
            }

            throw new NotRecognizedLocationFrameException(frame);
        }

		public void Handle(ActiveContentChangedEventArg args)
		{
			// When the undo config asks for steps to reset, any change of active content clears
			// the current undo session, whichever view became active.
			if (UndoRedoConfigManager.Instance.Config.ResetStep)
				UndoRedoService.CurrentSession?.ClearEdits();
		}
	}
}
