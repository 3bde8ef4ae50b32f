/*
 * UseExist is 0 and so is the default; CustomSet is 1.
 */
namespace FenviDor.Hmi.Components.Parts.DataBlockPart
{
    /// <summary>
    ///     表示数据块上下限的获得方式。计划用在数据块组件和数据块绘图组件中。
    /// </summary>
    public enum DataBlockScaleMinMaxType
    {
        UseExist = 0,
        CustomSet = 1
    }
}
