/*
 * Creates rectangle components, picking the model factory by designer mode and supplying the drawn
 * shape and a localized group name.
 */
using FenviDor.Components.Graphicses;
using System.Windows;
using ICSharpCode.WpfDesign;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Tools {
  public class RectangleTool : SingleStepGraphicToolBase<Rectangle>{
    static RectangleTool instance;
    
    /// <summary>
    /// Created on first access and reused afterwards; the public constructor can still make other
    /// instances.
    /// </summary>
    public static RectangleTool Instance {
      get {
        return instance ?? (instance =new RectangleTool());
      }
    }

    protected override IGraphic CreateModel()
    {
      var componentId = GenerateComponentId(typeof(RectangleInfo));
      
      // Graph-library designing gets its own model variant, and every other mode falls through to
      // the regular child model below.
      if (DesignPanel.Context.Services.GetDesignerOptions().IsGraphDesigner) {
        return RectangleInfo.CreateAsChildForGraphLib(componentId);
      }
      return RectangleInfo.CreateAsChild(componentId);
    }

    protected override Rectangle CreateGraphic() {
      return new Rectangle();
    }

    protected override string GroupName
    {
      // The resource text is resolved through StringParser on every read.
      get { return StringParser.Parse("${res:绘制矩形}"); }
    }


    public RectangleTool() : base() {
      
    }
  }
}
