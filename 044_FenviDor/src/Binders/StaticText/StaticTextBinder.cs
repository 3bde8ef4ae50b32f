/*
 * Builds the view model for StaticText shapes. It first checks that the project has a context,
 * then resolves a StaticTextViewModel from the IoC container with the view, its StaticTextInfo
 * model and two services taken from that context.
 */
using System;
using System.Windows;

using ICSharpCode.WpfDesign;

using Torvoto.Infrastructure;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;

namespace Binders.StaticText
{
    class StaticTextBinder : ProjectViewBinderBase<StaticTextInfo, FenviDor.GraphicsDesigner.Presentation.Shapes.StaticText>
    {
        protected override object CreateViewModel(DesignItem designItem, FenviDor.GraphicsDesigner.Presentation.Shapes.StaticText view, StaticTextInfo model, FsProject project)
        {
            // Both services are read through ProjectContext, so a project without one stops here
            // with a clear message rather than failing later in the argument list.
            if (project.ProjectContext == null) throw new InvalidOperationException("No project attached.");

            // The names are staticText and staticTextInfo here, not the view and model names other
            // binders pass.
            return IoC.Resolve<StaticTextViewModel>(
                        "staticText", view,
                        "staticTextInfo", model,
                        "languageConfigurationService",
                                project.ProjectContext.Services.LanguageConfigurationService,
                        "textLibraryService",
                                project.ProjectContext.Services.TextLibraryService);
        }
    }
}
