/*
 * Two click styles for items: double-click or single-click.
 */
namespace FenviDor.AddressBrowser.Action
{
    public enum ClickWay
    {
        DoubleClick,   // 选中双击
        SingleClick    // 单击
    }
}
