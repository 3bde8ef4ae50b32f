/*
 * Places a static text label with a top/bottom choice, a left/right choice and two margins of type
 * double. Every member can be set.
 */
namespace FenviDor.Hmi.Components.Graphicses.StaticText
{
    /// <summary>
    ///     定义静态文本位置设定的接口。
    /// </summary>
    public interface IStaticTextTagPositionModel
    {
        StaticTextLabelTopBottomPosition TopBottomPosition
        {
            get; set;
        }

        double LeftMargin
        {
            get; set;
        }

        StaticTextLabelLeftRightPosition LeftRightPosition
        {
            get; set;
        }

        double TopMargin
        {
            get; set;
        }
    }
}
