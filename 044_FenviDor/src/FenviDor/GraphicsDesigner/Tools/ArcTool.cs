/*
 * Supplies the ellipse-based tool that draws arcs. It exposes one lazily created instance, makes a
 * new Arc shape for drawing, takes its group name from a localized resource, and builds the
 * backing model in one of two forms depending on the designer options.
 */
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using System.Runtime.CompilerServices;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class ArcTool : EllipseGraphicsToolBase < Arc>
    {
        private static ArcTool instance;
        public static ArcTool Instance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Reuses the stored instance when one exists, otherwise creates it and stores it.
                return instance = instance ?? (new ArcTool());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override Arc CreateGraphic() {
            return new Arc();
        }

        protected override string GroupName {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                // StringParser replaces the ${res:...} token with the resource text for that key.
                return StringParser.Parse("${res:绘制圆弧}");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override IGraphic CreateModel() {
            // The id is generated once before the branch, so both model forms receive an id taken
            // for ArcInfo.
            int id = GenerateComponentId(typeof (ArcInfo));
            // When the designer is running as the graph designer, the arc is created in its
            // graph-library form.
            if (DesignPanel.Context.Services.GetDesignerOptions().IsGraphDesigner) {
                return ArcInfo.CreateAsChildForGraphLib(id);
            }
            return ArcInfo.CreateAsChild(id);
        }
    }
}
