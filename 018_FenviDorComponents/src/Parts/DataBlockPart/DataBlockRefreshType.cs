/*
 * Whether a data block refreshes on a fixed cycle or on a trigger.
 */
namespace FenviDor.Components.Parts.DataBlockPart
{
    public enum DataBlockRefreshType
    {
        Cycle,
        Trigger
    }
}
