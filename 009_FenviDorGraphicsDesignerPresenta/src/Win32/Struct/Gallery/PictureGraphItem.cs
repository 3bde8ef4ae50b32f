/*
 * Holds a picture item: encoded image bytes, whether alpha is used and an optional transparent
 * colour, plus the base draw parameters and rectangle. GetGraphParam passes the scale factors on
 * to PicGraphParam, unlike the arc, pie, polygon and rectangle items.
 */
using System.Drawing;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery
{
	public class PictureGraphItem : GraphParamGeneratorBase
	{
		public byte[] ImageData
		{
			get;
			private set;
		}

		public bool UseAlpha
		{
			get;
			private set;
		}

		public Color? TransparentColor
		{
			get;
			private set;
		}

		public PictureGraphItem(DrawPrm drawPrm, TRect rect, byte[] imageData, bool useAlpha, Color? transparentColor) : base(drawPrm, rect)
		{
			this.ImageData = imageData;
			this.UseAlpha = useAlpha;
			this.TransparentColor = transparentColor;
		}

		public override GraphParam GetGraphParam(double scaleX, double scaleY, TShadow? extendedShadow = default(TShadow?))
		{
			return new PicGraphParam(this, scaleX, scaleY, extendedShadow);
		}
	}
}
