/*
 * An observable collection that starts filled with six ArrowStyleType values in a fixed order,
 * None first; the order of the Add calls is the order consumers see.
 */
using System.Collections.ObjectModel;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.Models.HMI
{
	public class ArrowStyleCollection : ObservableCollection<ArrowStyleType>
	{
		public ArrowStyleCollection()
		{
			Add(ArrowStyleType.None);
			Add(ArrowStyleType.DoubleDots);
			Add(ArrowStyleType.SingleDots);
			Add(ArrowStyleType.TriangleSolid);
			Add(ArrowStyleType.TriangleHollow);
			Add(ArrowStyleType.DoubleArrows);
		}
	}
}
