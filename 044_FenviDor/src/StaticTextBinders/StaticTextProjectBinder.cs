namespace StaticTextBinders
{
    using System;
    using FenviDor.Components.Graphicses;
    using FenviDor.GraphicsDesigner.Binders;
    using FenviDor.GraphicsDesigner.Binders.Components;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;

    /// <summary>
    /// StaticTextProjectBinder, bind <see cref="FenviDor.GraphicsDesigner.Presentation.Shapes.StaticText"/> 
    /// and <see cref="FenviDor.Components.Graphicses.StaticTextInfo"/> to build <see cref="StaticTextViewModel"/>
    /// for view binding.
    /// </summary>
    internal class StaticTextProjectBinder :
        ProjectViewBinderBase<StaticTextInfo, StaticText>
    {
        /// <summary>
        /// Create the viewmodel of text.
        /// </summary>
        /// <param name="designItem">
        /// The design item.
        /// </param>
        /// <param name="view">
        /// The static text view.
        /// </param>
        /// <param name="model">
        /// The static text model.
        /// </param>
        /// <param name="project">
        /// The project.
        /// </param>
        /// <returns>
        /// The view binder of <see cref="StaticTextViewModel"/>;
        /// </returns>
        protected override object CreateViewModel(
            ICSharpCode.WpfDesign.DesignItem designItem,
            StaticText view,
            StaticTextInfo model,
            FenviDor.Project.FsProject project)
        {
            // The static text view model needs the language and text library services from the
            // project context, so a project without one cannot be bound.
            if (null == project.ProjectContext)
            {
                throw new InvalidOperationException("No project attached.");
            }

            // Arguments are passed to the container by constructor parameter name, so these
            // strings must match the StaticTextViewModel constructor's parameter names.
            return Torvoto.Infrastructure.IoC.Resolve<StaticTextViewModel>(
                "staticText", view,
                "staticTextInfo", model,
                "graphLibInfo", project.GraphLib,
                "languageConfigurationService", project.ProjectContext.Services.LanguageConfigurationService,
                "textLibraryService", project.ProjectContext.Services.TextLibraryService);
        }
    }
}
