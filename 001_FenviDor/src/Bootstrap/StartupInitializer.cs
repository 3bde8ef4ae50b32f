/*
 * Forces a one-time startup step: the first access to StartupInitializer runs its static
 * constructor, which calls RunStartup and so StartupHelper.Warmup.
 */
using FenviDor.Models.HMI;

namespace Bootstrap
{
    static class StartupInitializer
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static StartupInitializer()
        {
            RunStartup();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static internal void RunStartup()
        {
            Startup.StartupHelper.Warmup();
        }
    }
}
