namespace ScaleBinders
{
    using FenviDor.Components.Graphicses;
    using FenviDor.GraphicsDesigner.Binders;
    using FenviDor.GraphicsDesigner.Binders.Components;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    /// <summary>
    /// ScaleProjectBinder, bind <see cref="FenviDor.GraphicsDesigner.Presentation.Shapes.Scale"/> 
    /// and <see cref="FenviDor.Components.Graphicses.ScaleInfo"/> to build <see cref="ScaleViewModel"/>
    /// for view binding.
    /// </summary>
    internal class ScaleProjectBinder :
        ProjectViewBinderBase<ScaleInfo, Scale>
    {
        /// <summary>
        /// Create the viewmodel of scale.
        /// </summary>
        /// <param name="designItem">
        /// The design item.
        /// </param>
        /// <param name="view">
        /// The scale view.
        /// </param>
        /// <param name="model">
        /// The scale model.
        /// </param>
        /// <param name="project">
        /// The project.
        /// </param>
        /// <returns>
        /// The view binder of <see cref="ScaleViewModel"/>;
        /// </returns>
        protected override object CreateViewModel(
            ICSharpCode.WpfDesign.DesignItem designItem,
            Scale view,
            ScaleInfo model,
            FenviDor.Project.FsProject project)
        {
            // The design item and project are not needed for a scale; the view model only takes
            // the view and the model.
            return new ScaleViewModel(view, model);
        }
    }
}
