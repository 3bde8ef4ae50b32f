/*
 * Wraps a DiskCurveModel as a drawable part whose geometry is produced by a factory call that
 * receives the stored model, the build context and the offset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Parts.DiskCurvePart;

namespace App.DiskCurves
{
    class DiskCurveGeometry : l7FH2g4lRJ9Qs14VO7Q.DrawablePartBase
    {
        readonly DiskCurveModel model;

        public DiskCurveGeometry([NotNull] DiskCurveModel model)
        {
            // Rejects null at construction, so BuildGeometry never hands a null model to the
            // factory.
            if (model == null) throw new ArgumentNullException("model");

            this.model = model;
        }

        public override IEnumerable<Tuple<uint, PuKu6qm2rx3nNioqEP8.GeometryElement>> BuildGeometry(Vector offset, aSYtpXyPQuji2Uldr6.ServiceContext buildContext)
        {
            // As an iterator, this yields exactly one tuple and runs the factory only when the
            // sequence is enumerated, again on each enumeration.
            yield return new Tuple<uint, PuKu6qm2rx3nNioqEP8.GeometryElement>(1796, F1UuIU6Nb42WyBOVjrc.DiskCurveFactory.oOh7DGwv4f(this.model, buildContext, offset));
        }
    }
}
