/*
 * Supplies the sector-ring drawing tool as one shared instance that gives the ellipse tool base
 * both a data model and the SectorRing shape drawn on the canvas. The model is built under a newly
 * generated component id. Which factory builds it depends on the designer options, and the group
 * name comes from a resource key.
 */
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class SectorRingTool : EllipseGraphicsToolBase<SectorRing>
    {
        private static SectorRingTool _instance;

        public static SectorRingTool Instance
        {
            get { return _instance ?? (_instance = new SectorRingTool()); }
        }

        protected override global::FenviDor.GraphicsDesign.IGraphic CreateModel()
        {
            var id = GenerateComponentId(typeof(global::FenviDor.Components.Graphicses.SectorRingInfo));
            // In graph-designer mode the same id goes to the graph-library factory, not the
            // ordinary child factory, so the model is created for that library.
            if (DesignPanel.Context.Services.GetDesignerOptions().IsGraphDesigner)
            {
                return global::FenviDor.Components.VectorComponentBase<global::FenviDor.Components.Graphicses.SectorRingInfo>.CreateAsChildForGraphLib(id);
            }
            return global::FenviDor.Components.Graphicses.SectorRingInfo.CreateAsChild(id);
        }

        protected override SectorRing CreateGraphic()
        {
            return new SectorRing();
        }

        protected override string GroupName
        {
            get
            {
                return ICSharpCode.Core.StringParser.Parse("${res:绘制扇环}");
            }
        }
    }
}
