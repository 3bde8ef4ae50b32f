/*
 * Provides one shared tool instance whose model factory reserves a GCodeEditor component id and
 * builds a child GCodeEditorInfo model from it.
 */
using FenviDor.Components.Parts.GCodeEditor;

using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
   /// <summary>
   /// GCode编辑器工具。
   /// </summary>
   public class GCodeEditorTool : SettingFirstCreateComponentTool<GCodeEditor>
   {
      private static GCodeEditorTool _instance;

      public static GCodeEditorTool Instance
      {
         get
         {
            if (_instance == null)
            {
               _instance = new GCodeEditorTool();
            }
            return _instance;
         }
      } 

      protected override FenviDor.GraphicsDesign.IGraphic CreateModel()
      {
         // The id comes from the active graphics view, so this throws when no graphics view is
         // active.
         var id = GenerateComponentId(typeof(GCodeEditor));
         return GCodeEditorInfo.CreateAsChild(id);
      }
   }
}
