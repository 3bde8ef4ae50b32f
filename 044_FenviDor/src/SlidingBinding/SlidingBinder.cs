using FenviDor.GraphicsDesigner.Presentation.Shapes;
using Model = FenviDor.Components.Parts.SlidingPart.SlidingInfo;
using FenviDor.Project;
namespace SlidingBinding
{
    /// <summary>
    /// Represent a model of binding.
    /// </summary>
    internal class SlidingBinder : FenviDor.GraphicsDesigner.Binders.ProjectViewBinderBase<Model, Sliding>
    {
        /// <summary>
        /// Create a model of view binder.
        /// </summary>
        /// <param name="designItem">a design item.</param>
        /// <param name="viewBinder">a object that be used to bind design item.</param>
        /// <param name="modelObject">a model of reality.</param>
        /// <param name="project">a project from which the shape is taken.</param>
        protected override object CreateViewModel(ICSharpCode.WpfDesign.DesignItem designItem, Sliding viewBinder, Model modelObject, FsProject project)
        {
            // The view model receives the project's graphics library, which has to be a
            // GraphLibInfo or the cast throws; a null library is passed on as null.
            return new SlidingViewModel(viewBinder, modelObject, (FenviDor.HMI.GraphLibInfo)project.GraphLib);
        }
    }
}
