/*
 * Holds a pie item's rectangle, angles and scale value with its draw parameters and builds a
 * PieGraphParam from them. The scale factors passed to GetGraphParam go unused.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery
{
	public class PieGraphItem : GraphParamGeneratorBase
	{
		public TArc Arc
		{
			get;
			private set;
		}

		public int Scale
		{
			get;
			private set;
		}

		public PieGraphItem(DrawPrm drawPrm, TRect rect, TArc arc, int scale) : base(drawPrm, rect)
		{
			this.Scale = scale;
			this.Arc = arc;
		}

		public override GraphParam GetGraphParam(double scaleX, double scaleY, TShadow? extendedShadow)
		{
			return new PieGraphParam(this, extendedShadow);
		}
	}
}
