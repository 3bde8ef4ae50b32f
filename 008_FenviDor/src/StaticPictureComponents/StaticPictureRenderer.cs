/*
 * Wraps a static picture model and yields zero or one tagged picture entry from ImageEntryFactory,
 * chosen by the model's picture origin.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BuildContexts;
using BuildPasses;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture;

namespace StaticPictureComponents
{
	internal class StaticPictureRenderer : IBuildPass
	{
		private readonly StaticPictureModel _model;

		public StaticPictureRenderer([NotNull] StaticPictureModel model)
		{
			// Rejecting null here lets GetPictureEntries read _model without further checks.
			if (model == null) throw new ArgumentNullException("model");

			_model = model;
		}

		/// <summary>
		/// Runs lazily, only when enumerated; an origin other than the two handled gives an empty
		/// sequence.
		/// </summary>
		public IEnumerable<Tuple<uint, MessageBase>> GetPictureEntries(
			Vector offset, IBuildContext buildContext)
		{
			var origin = _model.NormalInfo.PictureOrigin;

			if (origin == PictureOriginType.GraphicGroup)
				yield return new Tuple<uint, MessageBase>(271u,
					ImageEntryFactory.CreatePicturesEntry(_model, buildContext, offset));

			// Component pictures also pass the size taken from the model's position.
			if (origin == PictureOriginType.Component)
				yield return
					new Tuple<uint, MessageBase>(270u, ImageEntryFactory.CreateComponentPictureEntry(_model, buildContext,
						_model.NormalInfo.Position.GetSize(), offset));
		}
	}
}
