/*
 * Wraps a graph as an editable document. It works on a clone of the graph, creates one undo/redo
 * session shared with the graph view model, and builds the view by binding that view model through
 * Caliburn.Micro. The model, design context, design surface and tool service all come from the
 * status view content the view model currently holds, so they follow it as the current status
 * changes. The outline is created lazily on first request and disposed together with the view
 * model.
 */
using Caliburn.Micro;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.UndoRedo;
using FenviDor.View;
using Reversible;
using Torvoto.Obdetor.Commons.Collections;

namespace FenviDor.HMI
{
    public class GraphViewContent : ViewContentBase<GraphInfo>, IGraphicsViewContent, IToolServiceHost, IUndoRedo, ICSharpCode.SharpDevelop.Gui.IOutlineContentHost
    {
        private readonly GraphViewModel _viewModel;
        private readonly GraphDesignerUndoRedoSession _undoRedoSession;
        private GraphOutLine _outLine;

        public GraphViewContent(GraphInfo graph)
            : base(ICSharpCode.SharpDevelop.FileService.GetOrCreateOpenedFile(graph.FileName, false))
        {
            // 延时编辑
            DelayEdit = true;

            // Cloning keeps edits off the passed-in graph; each status's GraphInfo then gets the
            // original file name, and the null-conditional check skips a null or empty status
            // list.
            Model = graph.Clone();
            if (Model.GraphStatuses?.Count > 0)
            {
                Model.GraphStatuses.ForEach(x => x.GraphInfo.UpdateFileName(graph.FileName));
            }
            
            TitleName = graph.Name;

            _undoRedoSession = new GraphDesignerUndoRedoSession();

            _viewModel = new GraphViewModel(Model, _undoRedoSession);
        }

        protected override object CreateView()
        {
            var view = _viewModel.GetView() as GraphView;
            ViewModelBinder.Bind(_viewModel, view, null);
            return view;
        }

        IGraphicContainer IGraphicsViewContent.Model
        {
            get { return _viewModel.CurrentGraphStatusViewContent.Model; }
        }

        public ICSharpCode.WpfDesign.DesignContext DesignContext
        {
            get { return _viewModel.CurrentGraphStatusViewContent.DesignContext; }
        }

        public ICSharpCode.WpfDesign.Designer.DesignSurface DesignSurface
        {
            get
            {
                return _viewModel.CurrentGraphStatusViewContent.DesignSurface;
            }
        }

        public ICSharpCode.WpfDesign.IToolService ToolService
        {
            get { return _viewModel.CurrentGraphStatusViewContent.ToolService; }
        }

        public override void Dispose()
        {
            _viewModel.Dispose();

            if (_outLine != null)
                _outLine.Dispose();

            base.Dispose();
        }

        public object OutlineContent
        {
            get
            {
                // Created once on first access; Dispose releases it only if it was created.
                return _outLine ?? (_outLine = new GraphOutLine(_viewModel));
            }
        }

        public UndoRedoSession UndoRedoSession
        {
            get { return _undoRedoSession; }
        }
    }
}
