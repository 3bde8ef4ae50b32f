/*
 * Holds a sector-ring model and, when asked, yields one outline record built from it, tagged with
 * a fixed number.
 */
namespace SectorRingShapes {
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Models.Components.Graphicses.SectorRing;
    
    
    internal class SectorRingVisualBuilder : OutlineGenerators.meDREUAZ6AtioGNVU4 {
        private readonly object sectorRingModel;
        
        public SectorRingVisualBuilder([NotNull] SectorRingModel model) {
            // A null model fails here at construction, so GenerateOutline never hands a null model
            // to the builder.
            if (model == null) {
                throw new ArgumentNullException("model");
            }
            
            sectorRingModel = model;
        }
        
        /// <summary>
        /// Runs lazily as an iterator: nothing is built until the sequence is enumerated, and each
        /// enumeration yields exactly one pair.
        /// </summary>
        public IEnumerable<Tuple<uint, zcBYrujOQjBgLJuqIwo.RecordBase>> GenerateOutline(Vector offset, YED5XZ7xeotkxJIEdY.BuildContext buildContext) {
            yield return new Tuple<uint, zcBYrujOQjBgLJuqIwo.RecordBase>(262u, (zcBYrujOQjBgLJuqIwo.RecordBase) uTQu97nYEfOfmTv5RLM.ShapeBuilder.tj3WNkelr2(sectorRingModel, buildContext, offset, null));
        }
    }
}
