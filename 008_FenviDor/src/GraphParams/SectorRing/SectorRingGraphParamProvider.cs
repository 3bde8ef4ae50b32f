namespace GraphParams.SectorRing
{
    internal class SectorRingGraphParamProvider : global::GalleryStrategies.GraphicParamStrategy
    {
        public override global::System.Collections.Generic.IEnumerable<global::System.Tuple<global::FenviDor.GraphicsDesigner.Presentation.Win32.GraphicsType, global::FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery.IGraphParamGenerator>> CreateParamGenerators(global::FenviDor.GraphicsDesign.IGraphic graphic, global::System.Windows.Vector offset, global::FenviDor.Components.Parts.SwitchPart.GraphStateInfo extendedColor)
        {
            global::FenviDor.Components.Graphicses.SectorRingInfo sectorRing = CastGraphic<global::FenviDor.Components.Graphicses.SectorRingInfo>(graphic);
            yield return global::PieBuilders.PieGraphBuilder.CreatePieGalleryItem(sectorRing, offset, extendedColor);
        }
    }
}
