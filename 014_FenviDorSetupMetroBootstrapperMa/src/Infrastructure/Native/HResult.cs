namespace FenviDor.Setup.MetroBootstrapper.Main.Infrastructure.Native
{
    public static class HResult
    {
        /// <summary>
        /// An HRESULT succeeds when its severity bit is clear.
        /// </summary>
        public static bool Succeeded(int status)
        {
            return status >= 0;
        }
    }
}
