/*
 * A rectangle item needing only the base rectangle and draw parameters. It produces a
 * RectGraphParam and ignores the scale factors.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery
{
	public class RectGraphItem : GraphParamGeneratorBase
	{
		public RectGraphItem(DrawPrm drawPrm, TRect rect) : base(drawPrm, rect)
		{
		}

		public override GraphParam GetGraphParam(double scaleX, double scaleY, TShadow? extendedShadow)
		{
			return new RectGraphParam(this, extendedShadow);
		}
	}
}
