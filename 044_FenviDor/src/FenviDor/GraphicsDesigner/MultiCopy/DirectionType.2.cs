/*
 * Names eight combinations of axis order and positive or negative direction.
 */
namespace FenviDor.GraphicsDesigner.MultiCopy
{
	public enum DirectionType
	{
		XPosYPos,
		XPosYNeg,
		XNegYPos,
		XNegYNeg,
		YPosXPos,
		YPosXNeg,
		YNegXPos,
		YNegXNeg,
	}
}
