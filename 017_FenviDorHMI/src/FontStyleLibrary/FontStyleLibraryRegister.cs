/*
 * Project service registrar for the font style library. It first requires all three arguments to
 * be non-null. It then resolves the library service, attaches it to the project's font style
 * library data and adds it to the service container under IFontStyleLibraryService.
 */
using Torvoto.Infrastructure;
using FenviDor.Hmi.Services;
using FenviDor.Project;
using FenviDor.Hmi.Project;

namespace FenviDor.Hmi.FontStyleLibrary
{
    public class FontStyleLibraryRegister : IHmiProjectServiceRegister
    {
        public void Register(FsServiceContainer serviceContainer, FsProject project, IHmiProject hmiProject)
        {
            if (serviceContainer == null)
            {
                throw new System.ArgumentNullException(nameof(serviceContainer));
            }

            if (project == null)
            {
                throw new System.ArgumentNullException(nameof(project));
            }

            if (hmiProject == null)
            {
                throw new System.ArgumentNullException(nameof(hmiProject));
            }

            // Attach runs before the service is published, because the service's collections stay
            // null until it is attached.
            var fontStyleLibraryService = IoC.Resolve<FontStyleLibraryService>();
            fontStyleLibraryService.Attach(project.FontStyleLibData);

            serviceContainer.AddService(typeof(IFontStyleLibraryService), fontStyleLibraryService);
        }
    }
}
