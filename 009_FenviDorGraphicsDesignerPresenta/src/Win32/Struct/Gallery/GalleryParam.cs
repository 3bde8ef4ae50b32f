/*
 * Pairs a gallery's raw bounds with an ordered, initially empty list of items, each tagged with
 * its GraphicsType and able to generate native parameters.
 */
using System;
using System.Collections.Generic;
using System.Windows;


namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery
{
	public class GalleryParam
	{
		public Rect RawBounds
		{
			get;
			private set;
		}

		public IList<Tuple<GraphicsType, IGraphParamGenerator>> GraphItems
		{
			get;
			private set;
		}

		public GalleryParam(Rect rawBounds)
		{
			this.RawBounds = rawBounds;
			this.GraphItems = new List<Tuple<GraphicsType, IGraphParamGenerator>>();
		}
	}
}
