/*
 * Creates scale components whose style comes from the tool's ScaleType. Arc and circle styles are
 * marked as equal-sized, and a newly committed arc scale is selected for editing.
 */
using FenviDor.Components.Graphicses;
using URect = System.Windows.Rect;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.Services;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Tools {
  public class ScaleTool : ComplatedShowSettingToolBase<Scale>
  {
    static ScaleTool instance;

    public static ScaleTool Instance 
    {
      get { return instance ?? (instance=new ScaleTool()); }
    }

    ScaleType scaleType;

    public ScaleType ScaleType 
    {
      get { return scaleType; }
      set {
        // Assigning the current value returns early, so IsSameSize is recomputed only when the
        // type actually changes.
        if (scaleType==value) {
          return;
        }

        scaleType = value;
        // For example, Arc or Circle gives true and any other type gives false.
        IsSameSize = scaleType == ScaleType.Arc ||
                     scaleType == ScaleType.Circle;

      }
    }

    protected override IGraphic CreateModel()
    {
      var scaleInfo = (ScaleInfo.CreateAsChild(GenerateComponentId(typeof(ScaleInfo))));
      var scaleNormalInfo = (scaleInfo.NormalInfo);
      scaleNormalInfo.ScaleType = ScaleType;

      return scaleInfo;
    }

    protected override void OnCommited(DesignItem createdItem)
    {
      // Only arc scales are passed to the edit selection service after commit; this override does
      // nothing for other types.
      if (ScaleType == ScaleType.Arc) {

        createdItem.Services.GetService<IEditSelectionService>().SetSelectedComponent(createdItem);    
      }
    }

    protected override Scale CreateGraphic()
    {
      return new Scale();
    }
  }
}
