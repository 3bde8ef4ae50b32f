/*
 * Exposes a PDF model to the layout build as exactly one build item: the model, the build context
 * and the caller's offset are passed to PdfViewBuilder, and the result is paired with a fixed
 * numeric key.
 */
using System;
using System.Collections.Generic;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Parts.PDF;
using LayoutBuild;
using PdfViewBuilding;

namespace PdfPartBuilders
{
    internal class PdfPartBuilder : ILayoutBuildItems
    {
        private readonly PDFModel model;

        #region Constructors: Public

        public PdfPartBuilder([NotNull] PDFModel model)
        {
            // Rejecting null here keeps a missing model from surfacing only later, inside the
            // deferred build.
            if (model == null) throw new ArgumentNullException("model");

            
            this.model = model;

        }

        #endregion
        
        #region Public: Methods

        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(System.Windows.Vector offset, IBuildContext buildContext)
        {
            // Being an iterator, BuildPdfView runs only when the sequence is enumerated, and again
            // on each new enumeration.
            yield return new Tuple<uint, StructBase>(
                2561u,
                PdfViewBuilder.BuildPdfView(model, buildContext, offset));
        }

        #endregion
    }
}
