/*
 * Adapts an ellipse model to the switch-part layout contract by handing the stored model, offset,
 * state colors and build context to EllipseStructFactory and yielding one tagged structure.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Graphicses.Ellipse;
using GraphicParts;
using Graphics.EllipseBuilder;


namespace EllipseStructures
{
    internal class EllipseStructBuilder : ISwitchPartLayout
    {
        private readonly object model;

        #region : /

        public EllipseStructBuilder([NotNull]EllipseModel model)
        {
            // The null check at construction lets Build forward the model without testing it
            // again.
            if (model == null) throw new ArgumentNullException("model");
            this.model = model;
        }

        #endregion : /

        #region :
        #region : #region : BuildsWithOffset
        public IEnumerable<Tuple<uint, StructBase>> Build(Vector offset, double width, double height, GraphStateModel extendedColor, IBuildContext buildContext)
        {
            // Yield return defers the factory call until the result is enumerated, so each
            // enumeration calls the factory again.
            yield return new Tuple<uint, StructBase>(260u, EllipseStructFactory.BuildEllipseStruct(model, buildContext, offset, extendedColor));
        }

        #endregion : #region : BuildsWithOffset

        #endregion : 
    }
}
