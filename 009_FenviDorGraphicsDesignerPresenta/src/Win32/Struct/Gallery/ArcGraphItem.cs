/*
 * Keeps an arc's draw parameters, rectangle and angles and produces an ArcGraphParam from them.
 * The scale arguments are not used.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery
{
	public class ArcGraphItem : GraphParamGeneratorBase
	{
		public TArc Arc
		{
			get;
			private set;
		}

		public ArcGraphItem(DrawPrm drawPrm, TRect rect, TArc arc) : base(drawPrm, rect)
		{
			Arc = arc;
		}

		public override GraphParam GetGraphParam(double scaleX = 1.0, double scaleY = 1.0, TShadow? extendedShadow = default(TShadow?))
		{
			return new ArcGraphParam(this, extendedShadow);
		}
	}
}
