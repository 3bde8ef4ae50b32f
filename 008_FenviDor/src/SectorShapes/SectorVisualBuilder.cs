/*
 * Holds a sector model and yields one outline record for it, tagged with a fixed number.
 */
namespace SectorShapes {
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Models.Components.Graphicses.Sector;
    
    
    internal class SectorVisualBuilder : OutlineGenerators.meDREUAZ6AtioGNVU4 {
        private readonly object sectorModel;
        
        public SectorVisualBuilder([NotNull] SectorModel model) {
            // Rejecting null here means the factory call in GenerateOutline always receives a
            // model.
            if (model == null) {
                throw new ArgumentNullException("model");
            }
            
            sectorModel = model;
        }
        
        /// <summary>
        /// The factory call happens only when the sequence is enumerated, and again on every new
        /// enumeration, so each pass builds a fresh record.
        /// </summary>
        public IEnumerable<Tuple<uint, zcBYrujOQjBgLJuqIwo.RecordBase>> GenerateOutline(Vector offset, YED5XZ7xeotkxJIEdY.BuildContext buildContext) {
            yield return new Tuple<uint, zcBYrujOQjBgLJuqIwo.RecordBase>(262u, (zcBYrujOQjBgLJuqIwo.RecordBase) ABerJJnWU9yxof4PgPP.ShapeFactory.g2ZW7TLeA9(sectorModel, buildContext, offset, null));
        }
    }
}
