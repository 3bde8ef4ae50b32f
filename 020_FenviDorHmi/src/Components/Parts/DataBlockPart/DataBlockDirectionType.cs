/*
 * Four data block directions, numbered 0 to 3; LeftToRight is the default.
 */
namespace FenviDor.Hmi.Components.Parts.DataBlockPart
{
    /// <summary>
    ///     数据块方向
    /// </summary>
    public enum DataBlockDirectionType
    {
        LeftToRight = 0,
        RightToLeft = 1,
        UpToDown = 2,
        DownToUp = 3
    }
}
