/*
 * Declares three update type constants as a plain enum.
 */
namespace FenviDor.PatchUpdate
{
    public enum EnumUpdateType
    {
        /// <summary>
        /// Value zero, so an unset update type reads as Online.
        /// </summary>
        Online,
        Local,
        Recovery
    }
}
