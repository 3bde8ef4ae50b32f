/*
 * Holds one graphic container model, rejecting null when it is constructed, and exposes it through
 * a read-only property.
 */
using System;

namespace GraphicContainerHolders
{
	internal class ContainerHolder
	{
		private readonly FenviDor.GraphicsDesign.IGraphicContainer model;

		public ContainerHolder(FenviDor.GraphicsDesign.IGraphicContainer model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}
			this.model = model;
		}

		public FenviDor.GraphicsDesign.IGraphicContainer Model
		{
			get
			{
				return this.model;
			}
		}
	}
}
