/*
 * Declares the runtime variants as named enum constants.
 */
namespace FenviDor.PatchUpdate
{
    public enum EnumRuntime
    {
        /// <summary>
        /// Listed first, so it is value zero and the default.
        /// </summary>
        None,
        A8,
        A53,
        ARM9,
        C200S,
        FBox,
        FBoxH500S,
        FBoxSS,
        H500S,
        Lite
    }
}
