/*
 * Writable vertical placement of tag text: an alignment and a double Margin.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public interface ITagVerticalPositionModel
    {
        #region Properties

        TagVerticalAlignmentType TagVerticalAlignmentType { get; set; }

        double Margin { get; set; }

        #endregion
    }
}
