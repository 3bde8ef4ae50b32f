/*
 * Names the two click gestures: a double click and a single click.
 */
namespace FenviDor.AddressBrowser.Action
{
    /// <summary>
    /// 单击，双击
    /// </summary>
    public enum ClickWay
    {
        DoubleClick,
        SingleClick
    }
}
