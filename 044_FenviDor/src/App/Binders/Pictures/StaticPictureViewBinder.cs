/*
 * Binds a static picture design item to a view model built from its info, the picture and the
 * project's graphics library.
 */
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Components.Graphicses;
using FenviDor.HMI;
using FenviDor.Project;

namespace App.Binders.Pictures
{
    class StaticPictureViewBinder : ProjectViewBinderBase<StaticPictureInfo, StaticPicture>
    {
        protected override object CreateViewModel(
            ICSharpCode.WpfDesign.DesignItem designItem, StaticPicture picture, StaticPictureInfo info, FsProject project)
        {
            // The project supplies only its GraphLib to the view model.
            return new PictureViewModel(info, picture, project.GraphLib);
        }
    }
}
