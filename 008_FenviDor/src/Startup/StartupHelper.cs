namespace Startup
{
    /// <summary>
    /// The start-up hook that 008's builders and their closure classes call first in their
    /// constructors (ComponentConverter's holders, the segment builders). Its callers use no result
    /// and no state from it, so it does nothing.
    /// </summary>
    internal static class StartupHelper
    {
        public static void Warmup()
        {
        }
    }
}
