/*
 * Wraps an EllipseModel as a drawable part whose geometry comes from a factory call given the
 * stored model, the build context, the offset and a null fourth argument.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Graphicses.Ellipse;

namespace App.Ellipses
{
    class EllipseGeometry : l7FH2g4lRJ9Qs14VO7Q.DrawablePartBase
    {
        private readonly EllipseModel model;

        public EllipseGeometry([NotNull] EllipseModel model)
        {
            // Checked here, so every later BuildGeometry call has a non-null model.
            if (model == null) throw new ArgumentNullException("model");

            this.model = model;
        }

        public override IEnumerable<Tuple<uint, PuKu6qm2rx3nNioqEP8.GeometryElement>> BuildGeometry(Vector offset, aSYtpXyPQuji2Uldr6.ServiceContext buildContext)
        {
            // Yields one tuple lazily; the factory runs only when the caller enumerates, and again
            // on each enumeration.
            yield return new Tuple<uint, PuKu6qm2rx3nNioqEP8.GeometryElement>(0x104, lPbqEn6oFKXKo1nNtMS.EllipseFactory.N9G7wgwfOy(this.model, buildContext, offset, null));
        }
    }
}
