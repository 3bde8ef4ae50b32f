/*
 * Creates single selector components and copies the state attribute type chosen on the tool into
 * each new model's normal settings. A shared instance is created the first time Instance is read.
 */
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SingleSelectorPart;

using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.Services;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace FenviDor.GraphicsDesigner.Tools {
  public class SingleSelectorTool : SettingFirstCreateComponentTool<SingleSelector> {
    static SingleSelectorTool instance;

    public static SingleSelectorTool Instance
    {
      get { return instance ?? (instance = new SingleSelectorTool()); }
    }

    StateAttribType stateAttribType;

    public StateAttribType StateAttribType
    {
      get { return stateAttribType; }
      set { stateAttribType = value; }
    }

    protected override IGraphic CreateModel()
    {
      var data = SingleSelectorInfo.CreateAsChild(GenerateComponentId(typeof(SingleSelectorInfo)), true);
      // Only the value current at creation is copied, so StateAttribType must be set before the
      // component is created.
      data.NormalInfo.StateAttribType = StateAttribType;
      return data;
    }

    public SingleSelectorTool()
      : base() {
    }
  }
}
