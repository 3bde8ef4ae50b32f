/*
 * Hooks WPF drag-and-drop events on a designer context's design panel and forwards them to a
 * DragDropHandler that previews and then commits or aborts inserting the dragged data.
 * OnRefreshing builds a fresh handler and attaches five event handlers to the panel, and OnReset
 * detaches them. DragEnter asks the handler whether it can take the data and, if so, starts the
 * drag. DragOver then updates the position, and DragLeave or Drop end the drag; all three act only
 * while isDragging is set. For the length of an active drag the pointer tool is restored, adorner
 * hit testing is switched off and the scroll viewer behavior runs. The small static helpers each
 * cast untyped objects to their concrete types and make one call.
 */
using System;
using System.Windows;
using App.DirtyTracking;
using Designer.DragDrop;
using ScrollTracking;
using Torvoto.Services;
using FenviDor;
using FenviDor.Services;
using FenviDor.GraphicsDesigner.Operations;
using DragDropEffects = System.Windows.DragDropEffects;
using IDataObject = System.Windows.IDataObject;

namespace DragDropBehaviors
{
    using System.Runtime.CompilerServices;
    
    internal class DragDropBehavior : DirtyTrackingBase
    {
        /// <summary>
        /// Stored as Object and cast back to DesignContext by the static helpers on every use; the
        /// constructor guarantees it is non-null.
        /// </summary>
        private readonly Object designContext;
        /// <summary>
        /// Passed to BeginDrag and EndDrag, which cast it to ScrollViewerBehavior. A null value is
        /// accepted here and only fails when a drag starts, where OnDragEnter's catch reports it.
        /// </summary>
        private readonly Object scrollViewerBehavior;
        /// <summary>
        /// Created in OnRefreshing before any drag event is attached, so the attached event methods
        /// find it set; each refresh replaces it with a new instance.
        /// </summary>
        private object dragDropHandler;
        /// <summary>
        /// True from a successful StartDragging until StopDragging; DragOver, DragLeave and Drop
        /// ignore their events while it is false.
        /// </summary>
        private bool isDragging;

        public DragDropBehavior(ICSharpCode.WpfDesign.DesignContext designContext, ScrollViewerBehavior scrollViewerBehavior)
        {
            // Throws before anything is stored, so a constructed instance never holds a null
            // context.
            if (designContext == null) throw new ArgumentNullException("designContext");
            this.designContext = designContext;
            this.scrollViewerBehavior = scrollViewerBehavior;
        }
        
        /// <summary>
        /// Creates the handler first and only then subscribes to the panel events, looking the
        /// panel up afresh from the context's services for each subscription. GiveFeedback is
        /// attached through the panel viewed as a UIElement, the type that declares that event.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnRefreshing()
        {
            this.dragDropHandler = new DragDropHandler(((ICSharpCode.WpfDesign.DesignContext) (designContext)));
            DragDropBehavior.AddDragEnterHandler(DragDropBehavior.GetDesignPanel(DragDropBehavior.GetServices(designContext)), new DragEventHandler(this.OnDragEnter));
            DragDropBehavior.AddDragLeaveHandler(DragDropBehavior.GetDesignPanel(DragDropBehavior.GetServices(designContext)), new DragEventHandler(this.OnDragLeave));
            DragDropBehavior.AddDragOverHandler(DragDropBehavior.GetDesignPanel(DragDropBehavior.GetServices(designContext)), new DragEventHandler(this.OnDragOver));
            DragDropBehavior.AddDropHandler(DragDropBehavior.GetDesignPanel(DragDropBehavior.GetServices(designContext)), new DragEventHandler(this.OnDrop));
            DragDropBehavior.AddGiveFeedbackHandler(DragDropBehavior.GetDesignPanel(DragDropBehavior.GetServices(designContext)) as UIElement, new GiveFeedbackEventHandler(this.OnGiveFeedback));
        }
        
        /// <summary>
        /// Unsubscribes the same five handlers. C# removes a delegate by matching target and
        /// method, so the new delegate instances built here detach the ones added in OnRefreshing.
        /// dragDropHandler and isDragging are left unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnReset()
        {
            DragDropBehavior.RemoveDragEnterHandler(DragDropBehavior.GetDesignPanel(DragDropBehavior.GetServices(designContext)), new DragEventHandler(this.OnDragEnter));
            DragDropBehavior.RemoveDragLeaveHandler(DragDropBehavior.GetDesignPanel(DragDropBehavior.GetServices(designContext)), new DragEventHandler(this.OnDragLeave));
            DragDropBehavior.RemoveDragOverHandler(DragDropBehavior.GetDesignPanel(DragDropBehavior.GetServices(designContext)), new DragEventHandler(this.OnDragOver));
            DragDropBehavior.RemoveDropHandler(DragDropBehavior.GetDesignPanel(DragDropBehavior.GetServices(designContext)), new DragEventHandler(this.OnDrop));
            DragDropBehavior.RemoveGiveFeedbackHandler(DragDropBehavior.GetDesignPanel(DragDropBehavior.GetServices(designContext)) as UIElement, new GiveFeedbackEventHandler(this.OnGiveFeedback));
        }
        
        /// <summary>
        /// Only data the handler reports it can drop starts a drag. If StartDragging swallows a
        /// DragDropDataNotReadedException, the event is still marked handled but isDragging stays
        /// false, so the following DragOver, DragLeave and Drop are ignored. Any other exception,
        /// including one from CanDrop or from the steps after BeginDragFromData, goes to
        /// ReportException and leaves the event unhandled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDragEnter(object sender, DragEventArgs e)
        {
            try
            {
                if (DragDropBehavior.CanAcceptData(dragDropHandler, DragDropBehavior.GetDragData(e)))
                {
                    this.StartDragging(e);
                    DragDropBehavior.SetHandled(e, true);
                }
            }
            catch (Exception exception)
            {
                DragDropBehavior.ReportException(exception);
            }
        }
        
        /// <summary>
        /// While dragging, each move sets the drag effect and passes the pointer position to the
        /// handler. When CanStartActiveTool returns true the effect is Move, otherwise Copy; only a
        /// Move effect changes the cursor in OnGiveFeedback.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDragOver(object sender, DragEventArgs e)
        {
            try
            {
                if (isDragging)
                {
                    DragDropBehavior.SetEffects(e, (DragDropBehavior.IsCopyOperation(dragDropHandler) ? DragDropEffects.Move : DragDropEffects.Copy));
                    // The position is taken relative to the root item's view. For example, a
                    // pointer 40 units right of and 15 below that view's top-left corner gives
                    // (40, 15).
                    DragDropBehavior.UpdateInsertionPoint(dragDropHandler, DragDropBehavior.GetDropPosition(e, DragDropBehavior.GetView(DragDropBehavior.GetRootItem(designContext))));
                    DragDropBehavior.SetHandled(e, true);
                }
            }
            catch (Exception exception)
            {
                DragDropBehavior.ReportException(exception);
            }
        }
        
        /// <summary>
        /// Leaving the panel mid-drag aborts the handler's active tool, then restores adorner hit
        /// testing, stops the scroll behavior and clears the flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDragLeave(object sender, DragEventArgs e)
        {
            try
            {
                if (isDragging)
                {
                    DragDropBehavior.HideInsertionIndicator(dragDropHandler);
                    this.StopDragging();
                    DragDropBehavior.SetHandled(e, true);
                }
            }
            catch (Exception exception)
            {
                DragDropBehavior.ReportException(exception);
            }
        }
        
        /// <summary>
        /// A drop commits the handler's active tool first and then runs the same StopDragging
        /// cleanup as DragLeave.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDrop(object sender, DragEventArgs e)
        {
            try
            {
                if (isDragging)
                {
                    DragDropBehavior.ResetDropState(dragDropHandler);
                    this.StopDragging();
                    DragDropBehavior.SetHandled(e, true);
                }
            }
            catch (Exception exception)
            {
                DragDropBehavior.ReportException(exception);
            }
        }
        
        /// <summary>
        /// WPF raises GiveFeedback on the drag source, so this handler runs only for drags that
        /// start from this panel. Only when the effect is Move does it mark the event handled, turn
        /// off default cursors and set the SizeAll cursor; for any other effect WPF keeps its own
        /// cursors. It has no try/catch, so its failures are not routed to ReportException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            if (DragDropBehavior.GetEffects(e) == DragDropEffects.Move)
            {
                DragDropBehavior.SetHandled(e, true);
                DragDropBehavior.SetUseDefaultCursors(e, false);
                DragDropBehavior.SetMouseCursor(DragDropBehavior.GetMoveCursor());
            }
        }
        
        /// <summary>
        /// Both tool values are typed object here, so != compares them by reference. The pointer
        /// tool is assigned only when it is not already current. The tool service is looked up from
        /// the context on every access.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RestorePointerTool()
        {
            if (DragDropBehavior.GetCurrentTool(DragDropBehavior.GetTool(DragDropBehavior.GetServices(designContext))) != DragDropBehavior.GetPointerTool(DragDropBehavior.GetTool(DragDropBehavior.GetServices(designContext)))){
                DragDropBehavior.SetCurrentTool(DragDropBehavior.GetTool(DragDropBehavior.GetServices(designContext)), DragDropBehavior.GetPointerTool(DragDropBehavior.GetTool(DragDropBehavior.GetServices(designContext))));
            }
        }
        
        /// <summary>
        /// Order matters: the handler begins the drag from the data first. Only if that succeeds
        /// are the pointer tool restored, adorner hit testing disabled, the scroll behavior started
        /// and isDragging set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartDragging(DragEventArgs e)
        {
            try
            {
                DragDropBehavior.PerformDrop(dragDropHandler, DragDropBehavior.GetDropPosition(e, DragDropBehavior.GetView(DragDropBehavior.GetRootItem(designContext))), DragDropBehavior.GetDragData(e));
            }
            catch (DragDropDataNotReadedException ex)
            {
                if (DragDropBehavior.GetDataType(ex) == DragDropDataType.Copy)
                {
                    DragDropBehavior.ShowMessage(DragDropBehavior.ParseString(DragDropBehavior.GetStringParser(), "${res:PasteFailedMessage}"), DragDropBehavior.ParseString(DragDropBehavior.GetStringParser(), "${res:PasteFailedTitle}"), MessageBoxButton.OK, MessageBoxImage.Hand);
                }
                
                DragDropBehavior.LogError(DragDropBehavior.GetLoggingService(), "Get drag-drop data failed.", ex);
                return;
            }
            
            this.RestorePointerTool();
            this.DisableAdornerHitTest();
            DragDropBehavior.BeginDrag(scrollViewerBehavior);
            isDragging = true;
        }
        
        /// <summary>
        /// Undoes StartDragging's adorner and scroll changes and clears the flag; the tool switched
        /// to the pointer is not switched back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StopDragging()
        {
            this.EnableAdornerHitTest();
            DragDropBehavior.EndDrag(scrollViewerBehavior);
            isDragging = false;
        }
        
        /// <summary>
        /// Both toggles write IsAdornerLayerHitTestVisible on the design panel, which is looked up
        /// from the context's services each time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnableAdornerHitTest()
        {
            DragDropBehavior.SetAdornerHitTestVisible(DragDropBehavior.GetDesignPanel(DragDropBehavior.GetServices(designContext)), true);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DisableAdornerHitTest()
        {
            DragDropBehavior.SetAdornerHitTestVisible(DragDropBehavior.GetDesignPanel(DragDropBehavior.GetServices(designContext)), false);
        }
        
        /// <summary>
        /// Each static helper below takes and returns object and casts to the concrete WPF or
        /// designer type inside. A value of the wrong type throws InvalidCastException at that
        /// cast, and a null target throws when its member is used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object context)
        {
            return ((ICSharpCode.WpfDesign.DesignContext) (context)).Services;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDesignPanel(object services)
        {
            return ((ICSharpCode.WpfDesign.ServiceContainer) (services)).DesignPanel;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddDragEnterHandler(object panel, object handler)
        {
            ((ICSharpCode.WpfDesign.ObraFenPanel) (panel)).DragEnter += (DragEventHandler) (handler);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddDragLeaveHandler(object panel, object handler)
        {
            ((ICSharpCode.WpfDesign.ObraFenPanel) (panel)).DragLeave += (DragEventHandler) (handler);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddDragOverHandler(object panel, object handler)
        {
            ((ICSharpCode.WpfDesign.ObraFenPanel) (panel)).DragOver += (DragEventHandler) (handler);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddDropHandler(object panel, object handler)
        {
            ((ICSharpCode.WpfDesign.ObraFenPanel) (panel)).Drop += (DragEventHandler) (handler);
        }
        
        /// <summary>
        /// The element arrives through an "as UIElement" conversion, so a panel that is not a
        /// UIElement reaches here as null and fails on the subscription.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddGiveFeedbackHandler(object element, object handler)
        {
            ((UIElement) (element)).GiveFeedback += (GiveFeedbackEventHandler) (handler);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveDragEnterHandler(object panel, object handler)
        {
            ((ICSharpCode.WpfDesign.ObraFenPanel) (panel)).DragEnter -= (DragEventHandler) (handler);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveDragLeaveHandler(object panel, object handler)
        {
            ((ICSharpCode.WpfDesign.ObraFenPanel) (panel)).DragLeave -= (DragEventHandler) (handler);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveDragOverHandler(object panel, object handler)
        {
            ((ICSharpCode.WpfDesign.ObraFenPanel) (panel)).DragOver -= (DragEventHandler) (handler);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveDropHandler(object panel, object handler)
        {
            ((ICSharpCode.WpfDesign.ObraFenPanel) (panel)).Drop -= (DragEventHandler) (handler);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveGiveFeedbackHandler(object element, object handler)
        {
            ((UIElement) (element)).GiveFeedback -= (GiveFeedbackEventHandler) (handler);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDragData(object args)
        {
            return ((DragEventArgs) (args)).Data;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool CanAcceptData(object handler, object data)
        {
            return ((DragDropHandler) (handler)).CanDrop(((IDataObject) (data)));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetHandled(object args, bool handled)
        {
            ((RoutedEventArgs) (args)).Handled = handled;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ReportException(object exception)
        {
            ICSharpCode.WpfDesign.Designer.DragDropExceptionHandler.RaiseUnhandledException(((Exception) (exception)));
        }
        
        /// <summary>
        /// OnDragOver maps a true result to Move and a false one to Copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsCopyOperation(object handler)
        {
            return ((DragDropHandler) (handler)).CanStartActiveTool();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEffects(object args, DragDropEffects effects)
        {
            ((DragEventArgs) (args)).Effects = effects;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRootItem(object context)
        {
            return ((ICSharpCode.WpfDesign.DesignContext) (context)).RootItem;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetView(object item)
        {
            return ((ICSharpCode.WpfDesign.DesignItem) (item)).View;
        }
        
        /// <summary>
        /// GetPosition returns the point in the coordinate space of the given element, here the
        /// root item's view.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Point GetDropPosition(object args, object relativeTo)
        {
            return ((DragEventArgs) (args)).GetPosition(((IInputElement) (relativeTo)));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void UpdateInsertionPoint(object handler, Point position)
        {
            ((DragDropHandler) (handler)).UpdateDragPosition(position);
        }
        
        /// <summary>
        /// Called only from OnDragLeave, before StopDragging.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void HideInsertionIndicator(object handler)
        {
            ((DragDropHandler) (handler)).AbortActiveTool();
        }
        
        /// <summary>
        /// Called only from OnDrop; it commits the active tool begun through BeginDragFromData.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetDropState(object handler)
        {
            ((DragDropHandler) (handler)).CommitActiveTool();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DragDropEffects GetEffects(object args)
        {
            return ((GiveFeedbackEventArgs) (args)).Effects;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetUseDefaultCursors(object args, bool useDefaultCursors)
        {
            ((GiveFeedbackEventArgs) (args)).UseDefaultCursors = useDefaultCursors;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetMoveCursor()
        {
            return System.Windows.Input.Cursors.SizeAll;
        }
        
        /// <summary>
        /// Returns the result of Mouse.SetCursor, which OnGiveFeedback ignores.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool SetMouseCursor(object cursor)
        {
            return System.Windows.Input.Mouse.SetCursor(((System.Windows.Input.Cursor) (cursor)));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTool(object services)
        {
            return ((ICSharpCode.WpfDesign.ServiceContainer) (services)).Tool;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCurrentTool(object toolService)
        {
            return ((ICSharpCode.WpfDesign.IToolService) (toolService)).CurrentTool;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPointerTool(object toolService)
        {
            return ((ICSharpCode.WpfDesign.IToolService) (toolService)).PointerTool;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCurrentTool(object toolService, object tool)
        {
            ((ICSharpCode.WpfDesign.IToolService) (toolService)).CurrentTool = ((ICSharpCode.WpfDesign.ITool) (tool));
        }
        
        /// <summary>
        /// Called from StartDragging on DragEnter to begin the handler's drag at the given position
        /// with the dragged data; StartDragging catches a DragDropDataNotReadedException from here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void PerformDrop(object handler, Point position, object data)
        {
            ((DragDropHandler) (handler)).BeginDragFromData(position, ((IDataObject) (data)));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DragDropDataType GetDataType(object exception)
        {
            return ((DragDropDataNotReadedException) (exception)).DataType;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStringParser()
        {
            return Fs.StringParser;
        }
        
        /// <summary>
        /// The text is cast to string before parsing, so a non-string argument throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ParseString(object parser, object text)
        {
            return ((IStringParser) (parser)).Parse(((string) (text)));
        }
        
        /// <summary>
        /// Returns the button the user chose; StartDragging ignores the result and passes OK with a
        /// Hand icon.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static MessageBoxResult ShowMessage(object message, object caption, MessageBoxButton buttons, MessageBoxImage image)
        {
            return Torvoto.Presentation.Services.MessageService.Show(((string) (message)), ((string) (caption)), buttons, image);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLoggingService()
        {
            return Fs.LoggingService;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void LogError(object loggingService, object message, object exception)
        {
            ((ILoggingService) (loggingService)).Error(message, ((Exception) (exception)));
        }
        
        /// <summary>
        /// BeginDrag runs only after BeginDragFromData succeeds, and EndDrag only from
        /// StopDragging, which is reached only while isDragging is true; together they bracket one
        /// drag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BeginDrag(object scrollBehavior)
        {
            ((ScrollViewerBehavior) (scrollBehavior)).Start();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EndDrag(object scrollBehavior)
        {
            ((ScrollViewerBehavior) (scrollBehavior)).Stop();
        }
        
        /// <summary>
        /// Set false by StartDragging and true by StopDragging.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetAdornerHitTestVisible(object panel, bool visible)
        {
            ((ICSharpCode.WpfDesign.ObraFenPanel) (panel)).IsAdornerLayerHitTestVisible = visible;
        }
    }
}
