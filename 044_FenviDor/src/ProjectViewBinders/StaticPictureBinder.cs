/*
 * Connects a StaticPicture shape in the designer to its StaticPictureInfo model. It creates a view
 * model that also gets the project's graphics library, which gallery-based pictures need.
 */
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;
using ICSharpCode.WpfDesign;

namespace ProjectViewBinders {
    class StaticPictureBinder : ProjectViewBinderBase<StaticPictureInfo, StaticPicture> {
        protected override object CreateViewModel(DesignItem designItem, StaticPicture view,
            StaticPictureInfo dataModel, FsProject project) {
            return new global::StaticPictureBinding.StaticPictureBinder(dataModel, view, project.GraphLib);
        }
    }
}
