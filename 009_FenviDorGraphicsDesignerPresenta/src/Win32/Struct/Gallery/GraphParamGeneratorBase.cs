/*
 * Shared base for gallery items. It holds draw parameters and a rectangle fixed at construction
 * and makes each subclass build a GraphParam for given scales and an optional extended shadow.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery
{
	public abstract class GraphParamGeneratorBase : IGraphParamGenerator
	{
		public TRect Rect
		{
			get;
			private set;
		}

		public DrawPrm DrawPrm
		{
			get;
			private set;
		}

		protected GraphParamGeneratorBase(DrawPrm drawPrm, TRect rect)
		{
			this.DrawPrm = drawPrm;
			this.Rect = rect;
		}

		public abstract GraphParam GetGraphParam(double scaleX, double scaleY, TShadow? extendedShadow = default(TShadow?));
	}
}
