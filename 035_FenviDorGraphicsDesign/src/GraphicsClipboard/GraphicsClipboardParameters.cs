/*
 * Carries the designer's width, height and type as values fixed at construction, without any
 * checks, for IGraphicsClipboard.GetGraphics to read graphics by.
 */
namespace FenviDor.GraphicsDesign.GraphicsClipboard
{
	public class GraphicsClipboardParameters
	{
		public double DesignerWidth { get; private set; }
		public double DesignerHeight { get; private set; }
		public DesignerType DesignerType { get; private set; }

		public GraphicsClipboardParameters(double designerWidth, double designerHeight, DesignerType designerType)
		{
			DesignerWidth = designerWidth;
			DesignerHeight = designerHeight;
			DesignerType = designerType;
		}
	}
}
