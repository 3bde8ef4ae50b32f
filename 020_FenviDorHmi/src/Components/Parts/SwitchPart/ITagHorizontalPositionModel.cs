/*
 * Writable horizontal placement of tag text: an alignment and a double Margin.
 */
namespace FenviDor.Hmi.Components.Parts.SwitchPart
{
    public interface ITagHorizontalPositionModel
    {
        #region Properties

        TagHorizontalAlignmentType TagHorizontalAlignmentType { get; set; }

        double Margin { get; set; }

        #endregion
    }
}
