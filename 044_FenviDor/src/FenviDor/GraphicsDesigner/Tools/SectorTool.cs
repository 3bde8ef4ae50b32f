/*
 * Creates sector components on the ellipse tool base. It chooses the graph-library or regular
 * model from the designer options and supplies the shape and a localized group name.
 */
using System.Windows;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.Services;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Tools {
  public class SectorTool : EllipseGraphicsToolBase<Sector>{
    static SectorTool instance;
    
    /// <summary>
    /// Created lazily on the first read; later reads return the same object.
    /// </summary>
    public static SectorTool Instance {
      get {
        return instance ?? (instance=new SectorTool());
      }
    }

    protected override IGraphic CreateModel()
    {
      var componentId = GenerateComponentId(typeof(SectorInfo));
      
      // When the designer runs in graph-library mode, the sector model comes from the
      // graph-library factory instead of the regular one.
      if (DesignPanel.Context.Services.GetDesignerOptions().IsGraphDesigner) {
        return SectorInfo.CreateAsChildForGraphLib(componentId);
      }
      return SectorInfo.CreateAsChild(componentId);
    }

    protected override Sector CreateGraphic() {
      return new Sector();
    }

    protected override string GroupName
    {
      get { return StringParser.Parse("${res:绘制扇形}"); }
    }

    public SectorTool() : base() {
      
    }
  }
}
