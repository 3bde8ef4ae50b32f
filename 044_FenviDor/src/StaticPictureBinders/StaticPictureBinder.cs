/*
 * Supplies the static-picture component's view model to the designer binding. It hands the view
 * model the project's graphics library, which is combined with the model into the picture source.
 */
using System.Windows;
using Caliburn.Micro;
using FenviDor.Components;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components.StaticPicturePart;
using FenviDor.HMI;
using FenviDor.Project;
using ICSharpCode.WpfDesign;
using Microsoft.Win32;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ContinuousLinq;
using StaticPictureViewModels;

namespace StaticPictureBinders
{
    internal class StaticPictureBinder
        : ProjectViewBinderBase<StaticPictureInfo, StaticPicture>
    {
        protected override object CreateViewModel(DesignItem designItem, StaticPicture view, StaticPictureInfo model, FsProject project)
        {
            var graphLib = project.GraphLib;
            // The model comes before the view here, the reverse of the other binders. The
            // constructor throws ArgumentNullException if the project has no graphics library.
            return new StaticPictureViewModel(model, view, graphLib);
        }
    }
}
