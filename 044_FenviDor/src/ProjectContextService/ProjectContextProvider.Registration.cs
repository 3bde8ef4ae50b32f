using FenviDor.GraphicsDesign.Services;
using Torvoto.Infrastructure;

namespace ProjectContextService {
  partial class ProjectContextProvider {

    /// <summary>
    /// Registers the provider in the application's container, so that code without a design
    /// context at hand resolves the provider of the latest design session.
    /// </summary>
    private static void RegisterProvider(IProjectContextProvider provider){
      IoC.Resolver.Register<IProjectContextProvider>(provider);
    }
  }
}
