/*
 * Connects designer Table shapes to TableInfo models by returning, for each view and model the
 * base binder passes in, a TableViewModel that wires their bindings.
 */
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using TableViewModels;

namespace TableBinders
{
    class TableProjectViewBinder : ProjectViewBinderBase<TableInfo, Table>
    {
        public TableProjectViewBinder()
        {
        }

        protected override object CreateViewModel(ICSharpCode.WpfDesign.DesignItem designItem, Table view, TableInfo model, FenviDor.Project.FsProject project)
        {
            return new TableViewModel(view, model);
        }
    }
}
