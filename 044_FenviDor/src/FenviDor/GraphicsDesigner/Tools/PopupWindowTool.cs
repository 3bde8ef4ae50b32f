/*
 * Creates popup window components in the graphics designer and stamps each new model with the
 * window type chosen on the tool beforehand. A shared instance is created on first use, and the
 * public constructor still allows separate instances.
 */
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.PopupWindowPart;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.PopupWindowPart;

using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.Services;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace FenviDor.GraphicsDesigner.Tools {
  public class PopupWindowTool : SettingFirstCreateComponentTool<PopupWindow> {
    static PopupWindowTool instance;

    public static PopupWindowTool Instance
    {
      get { return instance ?? (instance = new PopupWindowTool()); }
    }

    PopupWindowType popupWindowType;

    public PopupWindowType PopupWindowType
    {
      get { return popupWindowType; }
      set { popupWindowType = value; }
    }

    protected override IGraphic CreateModel()
    {
      var propertyInfo =
        (PopupWindowInfo.CreateAsChild(GenerateComponentId(typeof(PopupWindowInfo))));

      // The type is read only when the model is created, so PopupWindowType must be set before
      // creation. Changing it later does not affect models already built.
      propertyInfo.CommonInfo.WindowType = PopupWindowType;
      return propertyInfo;


    }

    public PopupWindowTool()
      : base() {
    }
  }
}
