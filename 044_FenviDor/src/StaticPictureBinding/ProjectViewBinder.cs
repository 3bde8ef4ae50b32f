/*
 * Gives the designer's binder base the view model for a static picture shape: a
 * StaticPictureBinder built from the shape's info, its control and the project's graph library.
 */
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Binders;

namespace StaticPictureBinding
{
    class ProjectViewBinder : ProjectViewBinderBase<StaticPictureInfo, FenviDor.GraphicsDesigner.Presentation.Shapes.StaticPicture>
    {
        protected override object CreateViewModel(ICSharpCode.WpfDesign.DesignItem di, FenviDor.GraphicsDesigner.Presentation.Shapes.StaticPicture viewControl, StaticPictureInfo info,
            FenviDor.Project.FsProject fsProject) {
            return new StaticPictureBinder(info, viewControl, fsProject.GraphLib);
        }
    }
}
