/*
 * A polygon item whose vertex list starts empty and is filled through Points. GetGraphParam copies
 * the vertices at call time into a PolygonGraphParam and ignores the scale factors.
 */
using System.Collections.Generic;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery
{
	public class PolygonGraphItem : GraphParamGeneratorBase
	{
		private readonly List<TPoint> _points;

		public IList<TPoint> Points
		{
			get
			{
				return this._points;
			}
		}

		public PolygonGraphItem(DrawPrm drawPrm, TRect rect) : base(drawPrm, rect)
		{
			this._points = new List<TPoint>();
		}

		public override GraphParam GetGraphParam(double scaleX, double scaleY, TShadow? extendedShadow)
		{
			return new PolygonGraphParam(this, extendedShadow);
		}
	}
}
